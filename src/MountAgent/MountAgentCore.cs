using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace MeltaZo.Encrypto.Configuration.MountAgent
{
    /// <summary>
    /// What happened to a removable drive.
    /// </summary>
    internal enum DeviceAction
    {
        DriveInserted,
        DriveRemoving
    }

    /// <summary>
    /// A removable drive that came or went; a handler sets Cancel when it could not act on it.
    /// </summary>
    internal class DeviceStatusChangedEventArgs : CancelEventArgs
    {
        public DeviceStatusChangedEventArgs(DeviceAction deviceAction, char driveLetter, string devicePath)
        {
            DeviceAction = deviceAction;
            DriveLetter = driveLetter;
            DevicePath = devicePath;
        }

        public DeviceAction DeviceAction { get; private set; }

        public char DriveLetter { get; private set; }

        public string DevicePath { get; private set; }
    }

    /// <summary>
    /// Watches the ready removable drives. Each polling cycle compares them with the last
    /// cycle's and raises DriveStatusChanged for each drive inserted or removed; the first
    /// cycle only records what is there.
    /// </summary>
    internal class MountAgentCore
    {
        private Dictionary<string, char> _lastDrives;

        public event EventHandler<DeviceStatusChangedEventArgs> DriveStatusChanged;

        public void PollingCycle()
        {
            Dictionary<string, char> drives = new Dictionary<string, char>();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.DriveType == DriveType.Removable && drive.IsReady && drive.Name.Length > 0)
                    drives[drive.Name] = drive.Name[0];
            }

            Dictionary<string, char> last = _lastDrives;
            _lastDrives = drives;
            if (last == null)
                return;

            foreach (KeyValuePair<string, char> drive in drives)
            {
                if (!last.ContainsKey(drive.Key))
                    OnDriveStatusChanged(new DeviceStatusChangedEventArgs(DeviceAction.DriveInserted, drive.Value, drive.Key));
            }
            foreach (KeyValuePair<string, char> drive in last)
            {
                if (!drives.ContainsKey(drive.Key))
                    OnDriveStatusChanged(new DeviceStatusChangedEventArgs(DeviceAction.DriveRemoving, drive.Value, drive.Key));
            }
        }

        private void OnDriveStatusChanged(DeviceStatusChangedEventArgs e)
        {
            EventHandler<DeviceStatusChangedEventArgs> handler = DriveStatusChanged;
            if (handler != null)
                handler(this, e);
        }
    }
}
