// Stand-in for Windows' System.Management (WMI), which this machine does not have. It answers the
// one query the program makes, Win32_SerialPort, with this machine's serial ports: the links in
// the folder that the BLE_SERIAL_BY_ID setting names (default /dev/serial/by-id), each with
// DeviceID = the link's path and Caption = its name. No folder, no ports.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        public ManagementObjectSearcher(string queryString)
        {
        }

        public IEnumerable<ManagementObject> Get()
        {
            var folder = Environment.GetEnvironmentVariable("BLE_SERIAL_BY_ID") ?? "/dev/serial/by-id";
            if (!Directory.Exists(folder))
            {
                return Enumerable.Empty<ManagementObject>();
            }
            return Directory.GetFiles(folder).OrderBy(x => x).Select(x => new ManagementObject(
                new Dictionary<string, object> {{"DeviceID", x}, {"Caption", Path.GetFileName(x)}})).ToList();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        private readonly IDictionary<string, object> properties;

        public ManagementObject(IDictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName]
        {
            get { return properties[propertyName]; }
        }
    }

    public class ManagementException : Exception
    {
    }
}
