using System;
using System.IO;
using System.Linq;
using BLEConsole.InputCommands;

namespace BLEConsole
{
	class Program
	{
		public static readonly string AppVersion = "0.1.131112";

		static BGLibTraceLogger Logger;
		private static bool quit;

		/// <summary>
		/// The Terminated handler only sets the quit flag; the read loop stops after the current
		/// line.
		/// </summary>
		static Program()
		{
			var bglib = new Bluegiga.BGLib();
			Logger = new BGLibTraceLogger(bglib);
			Dongle = new Dongle(bglib);
			Dongle.Session.Terminated += delegate { quit = true; };

			CommandManager = new CommandManager(Dongle);
		}

		private static CommandManager CommandManager { get; set; }
		private static Dongle Dongle { get; set; }

		static int Main(string[] args)
		{
			Dongle.Attach();
			// Exit code 5 means the dongle could not be attached.
			if (!Dongle.IsAttached) return 5;

			// Each call returns the index of the next argument, so the loop has no increment.
			for (var i = 0; i < args.Length; i = ProcessArguments(i, args))
			{
			}

			while (!quit)
			{
				try
				{
					var text = Console.ReadLine();
					if (text != null)
					{
						// Empty tokens from repeated spaces are filtered later in
						// ProcessArguments.
						args = text.Split(' ');
						Output.WriteReceived(args.Length, text);
					}
					else
					{
						// The end of standard input quits without running the last line again.
						quit = true;
						continue;
					}
				}
				catch (IOException)
				{
					// Redirected stdin terminated - quit
					quit = true;
					continue;
				}
				try
				{
					// ProcessArguments already returns the next index, so this loop has no
					// increment.
					for (var i = 0; i < args.Length; i = ProcessArguments(i, args))
					{
						//pass
					}
				}
				catch (Exception ex)
				{
					// A bad command, such as an unknown name making Enum.Parse throw, is logged
					// and the loop keeps reading.
					Output.Log("BLEConsole failed with exception: " + ex.Message, ErrorCodes.DebugLevel.Error);
				}
			}
			return 0;
		}

		private static int ProcessArguments(int i, System.Collections.Generic.ICollection<string> argsRaw)
		{
			var args = argsRaw.Where(x => !string.IsNullOrEmpty(x)).ToArray();
			// Past the last non-empty token, such as after empty tokens from repeated spaces,
			// returns the raw count, which ends the loop.
			if (i >= args.Length) return argsRaw.Count;

			var input = ParseInput(args[i]);
			Output.Log("received: " + input, ErrorCodes.DebugLevel.Trace);
			var command = CommandManager.GetCommand(input);
			// The command returns how many extra arguments it consumed; adding i + 1 gives the
			// next index.
			return command.Invoke(input, args) + i + 1;
		}

		public static Input ParseInput(string value)
		{
			// Case-sensitive; an unknown name throws ArgumentException.
			return (Input) Enum.Parse(typeof (Input), value);
		}
	}
}
