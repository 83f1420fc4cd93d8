// Stand-in for Xam.Plugin.DeviceInfo, which is not served here: the device id is this machine's own
// id (/etc/machine-id), as the phone's id is the phone's.
using System;
using System.IO;

namespace Plugin.DeviceInfo
{
    public class CrossDeviceInfo
    {
        public static CrossDeviceInfo Current { get; } = new CrossDeviceInfo();

        public string Id
        {
            get
            {
                foreach (var arquivo in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
                {
                    if (File.Exists(arquivo))
                        return File.ReadAllText(arquivo).Trim();
                }
                return Environment.MachineName;
            }
        }
    }
}
