using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace BLEConsole.Tests
{
    /// <summary>
    /// The stand-in dongle and the program, each in its own process, started as the README starts
    /// them, with the by-id folder in a temporary directory. Records are kept without their
    /// timestamp; Expect reads them in order.
    /// </summary>
    public sealed class Rig : IDisposable
    {
        static readonly string Root = FindRoot(AppContext.BaseDirectory);
        readonly string dir = Directory.CreateTempSubdirectory("ble").FullName;
        readonly List<string> records = new List<string>();
        int cursor;
        Process dongle, program;
        string culture;

        public string KeyLog => Path.Combine(dir, "keys.log");

        /// <summary>
        /// Starts the processes under that culture (LC_ALL).
        /// </summary>
        public Rig InCulture(string name)
        {
            culture = name;
            return this;
        }

        public Rig StartDongle(string options = "")
        {
            dongle = Start("python3", $"-u {Root}/stubs/bled112.py --dir {dir} {options}");
            Assert.StartsWith("ready", dongle.StandardOutput.ReadLine());
            return this;
        }

        public Rig StartProgram(params string[] args)
        {
            var config = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
            program = Start("dotnet", $"{Root}/src/BLEConsole/bin/{config}/net10.0/BLEConsole.dll {string.Join(" ", args)}");
            program.OutputDataReceived += (s, e) =>
            {
                if (e.Data == null) return;
                lock (records)
                {
                    records.Add(e.Data.Substring(e.Data.IndexOf('|') + 1));
                    Monitor.PulseAll(records);
                }
            };
            program.BeginOutputReadLine();
            return this;
        }

        /// <summary>
        /// Starts both and waits until the dongle has answered.
        /// </summary>
        public static Rig Ready(string options = "", params string[] args)
        {
            var rig = new Rig().StartDongle(options).StartProgram(args);
            rig.Expect(@"^version\|5\|");
            return rig;
        }

        public void Send(string line) => program.StandardInput.WriteLine(line);

        public void Trigger(string line) => dongle.StandardInput.WriteLine(line);

        /// <summary>
        /// The next record after the last one expected that matches the pattern.
        /// </summary>
        public Match Expect(string pattern, int seconds = 20)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            lock (records)
            {
                while (true)
                {
                    for (; cursor < records.Count; cursor++)
                    {
                        var match = Regex.Match(records[cursor], pattern);
                        if (match.Success)
                        {
                            cursor++;
                            return match;
                        }
                    }
                    var left = until - DateTime.Now;
                    Assert.True(left > TimeSpan.Zero, $"no record /{pattern}/ in:\n{string.Join("\n", records)}");
                    Monitor.Wait(records, left);
                }
            }
        }

        /// <summary>
        /// The records after the last one expected that match the pattern, once the program has
        /// run on for the given time.
        /// </summary>
        public string[] After(string pattern, int milliseconds)
        {
            Thread.Sleep(milliseconds);
            lock (records) return records.Skip(cursor).Where(x => Regex.IsMatch(x, pattern)).ToArray();
        }

        /// <summary>
        /// How many of all the records match the pattern.
        /// </summary>
        public int Sent(string pattern)
        {
            lock (records) return records.Count(x => Regex.IsMatch(x, pattern));
        }

        public int Exit()
        {
            program.StandardInput.Close();
            return WaitExit();
        }

        public int WaitExit()
        {
            Assert.True(program.WaitForExit(20000), "the program did not exit");
            program.WaitForExit();
            return program.ExitCode;
        }

        public void Dispose()
        {
            foreach (var p in new[] {program, dongle}.Where(x => x != null && !x.HasExited)) p.Kill(true);
            Directory.Delete(dir, true);
        }

        Process Start(string file, string arguments)
        {
            var info = new ProcessStartInfo(file, arguments)
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
            };
            info.Environment["BLE_SERIAL_BY_ID"] = dir;
            info.Environment["USER32_STUB_LOG"] = KeyLog;
            if (culture != null) info.Environment["LC_ALL"] = culture;
            var process = Process.Start(info);
            process.StandardInput.AutoFlush = true;
            process.BeginErrorReadLine();
            return process;
        }

        /// <summary>
        /// The records that the program's own code writes while the action runs in this process.
        /// </summary>
        public static string[] Records(Action action)
        {
            var writer = new StringWriter();
            lock (Root)
            {
                var console = Console.Out;
                Console.SetOut(writer);
                try
                {
                    action();
                }
                finally
                {
                    Console.SetOut(console);
                }
            }
            return writer.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(x => x.Substring(x.IndexOf('|') + 1).TrimEnd('\r')).ToArray();
        }

        static string FindRoot(string path) =>
            Directory.Exists(Path.Combine(path, "stubs")) ? path : FindRoot(Path.GetDirectoryName(path.TrimEnd('/')));
    }
}
