// Stand-in for Windows' WMI port list (System.Management), which Mono does not implement.
// It holds only the members that Serial_receive calls for "Select * from Win32_SerialPort":
// one ManagementObject per serial port of this machine, as SerialPort.GetPortNames() lists
// them (Mono lists a linked port twice; it is one port). "DeviceId" is the device path that
// SerialPort opens; "Name" is a friendly name that contains that path.
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        public ManagementObjectSearcher(string queryString)
        {
        }

        public ManagementObjectCollection Get()
        {
            List<ManagementObject> ports = new List<ManagementObject>();
            foreach (string path in SerialPort.GetPortNames().Distinct())
            {
                ports.Add(new ManagementObject(path));
            }
            return new ManagementObjectCollection(ports);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        internal ManagementObject(string path)
        {
            properties["DeviceId"] = path;
            properties["Name"] = (path.Contains("USB") ? "USB Serial Port (" : "Communications Port (") + path + ")";
        }

        public object this[string propertyName]
        {
            get { return properties[propertyName]; }
        }
    }
}
