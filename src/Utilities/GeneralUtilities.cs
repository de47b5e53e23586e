/*
 * Static helpers for the configuration wizard. They pick a vault file through an open-file dialog,
 * turn the shared wizard state in WizardData.Instance into a description, format byte counts and
 * durations for display, and find a free vault file name. They also map partition types to labels,
 * test for administrator rights, and check passwords and the file system of a vault's drive. The
 * password helpers read the minimum length from WizardData.Instance. The size helper uses the
 * binary unit constants, and PartitionTypeToString uses the label constants at the end of the
 * class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Formatter;
using System.Security.Principal;
using System.Text;

namespace MeltaZo.Encrypto.Configuration.Utilities
{
    /// <summary>
    /// This module contains various utilities.
    /// </summary>
    public static class GeneralUtilities
    {
        #region Size Strings

        /// <summary>
        /// Binary units, each 1024 times the one before: a KB is 1024 bytes and a PB is 2^50 bytes.
        /// </summary>
        private const ulong BytesPerKb = 1024UL;
        private const ulong BytesPerMb = 1048576UL;
        private const ulong BytesPerGb = 1073741824UL;
        private const ulong BytesPerTb = 1099511627776UL;
        private const ulong BytesPerPb = 1125899906842624UL;

        #endregion Size Strings

        #region Default extension

        /// <summary>
        /// Extension without its leading dot; GenerateUniqueFileName adds the dot when it builds a
        /// path.
        /// </summary>
        public static string DefaultExtension
        {
            get { return "ces"; }
        }

        #endregion Default extension

        #region Select vault for browsing

        /// <summary>
        /// Selects an appropriate vault for mounting.
        /// </summary>
        public static string SelectVault()
        {
            // The dialog starts in the user's documents folder and accepts one existing file only.
            // It is disposed at the end of the block whether or not a file was chosen.
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "CE-Secure Vaults (*.ces)|*.ces";
                dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;
                dlg.DefaultExt = "ces";
                dlg.Multiselect = false;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    return dlg.FileName;
                }
            }

            // Reached when the dialog closes with anything but OK, so callers get null on cancel.
            return null;
        }

        #endregion Select vault for browsing

        #region CurrentDescription

        /// <summary>
        /// Returns the current description.
        /// </summary>
        public static string CurrentDescription
        {
            get
            {
                // The text depends on the flow path and, for encrypt, mount and dismount, on
                // whether the flow works on a device or on a vault. Settings uses a literal string
                // instead of a resource.
                switch (WizardData.Instance.FlowPath)
                {
                    case FlowPath.Encrypt:
                        if (WizardData.Instance.FlowType == FlowType.Device)
                        {
                            return Resources.MainFormatDevice;
                        }
                        return Resources.MainFormatVault;
                    case FlowPath.Mount:
                        if (WizardData.Instance.FlowType == FlowType.Device)
                        {
                            return Resources.MainMountDevice;
                        }
                        return Resources.MainMountVault;
                    case FlowPath.Dismount:
                        if (WizardData.Instance.FlowType == FlowType.Device)
                        {
                            return Resources.MainDismountDevice;
                        }
                        return Resources.MainDismountVault;
                    case FlowPath.Settings:
                        return "Configure Settings";
                    case FlowPath.ChangePassword:
                        return Resources.MainChangePassword;
                    default:
                        // Any flow path not listed here throws, so a new FlowPath value needs its
                        // own case.
                        throw new InvalidEnumArgumentException();
                }
            }
        }

        #endregion CurrentDescription

        #region ParseCasedName

        /// <summary>
        /// Parses a pascal or camel cased name into its constituent words.
        /// </summary>
        public static string ParseCasedName(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            StringBuilder text = new StringBuilder();

            for (int ii = 0; ii < name.Length; ii++)
            {
                char ch = name[ii];

                // A space goes before every upper-case letter except the first character, so
                // "FreeSpace" becomes "Free Space" and a run of capitals such as "NTFS" becomes "N
                // T F S". An empty name returns an empty string.
                if (Char.IsUpper(ch) && ii > 0)
                {
                    text.Append(' ');
                }

                text.Append(ch);
            }

            return text.ToString();
        }

        #endregion ParseCasedName

        #region GetSizeString

        /// <summary>
        /// Gets an appropriate size string.
        /// </summary>
        public static string GetSizeString(ulong bytes)
        {
            // Each unit has two steps. Above 99 of that unit, the whole count is shown after
            // integer division; from 1 up to 99 units, one decimal is shown. Each threshold is 99
            // times its unit, for example 111464090777419776 = 99 x 2^50.
            if (bytes > 111464090777419776UL)
            {
                return String.Format("{0} PB", bytes / BytesPerPb);
            }

            if (bytes >= BytesPerPb)
            {
                // The custom format keeps at most one decimal digit, rounded, and uses the current
                // culture's decimal separator, so 1.5 PB prints as "1.5 PB".
                return String.Format("{0:####.#} PB", bytes / (double)BytesPerPb);
            }

            if (bytes > 108851651149824UL)
            {
                return String.Format("{0} TB", bytes / BytesPerTb);
            }

            if (bytes >= BytesPerTb)
            {
                return String.Format("{0:####.#} TB", bytes / (double)BytesPerTb);
            }

            if (bytes > 106300440576UL)
            {
                return String.Format("{0} GB", bytes / BytesPerGb);
            }

            if (bytes >= BytesPerGb)
            {
                return String.Format("{0:####.#} GB", bytes / (double)BytesPerGb);
            }

            // For example, 104857600 bytes is 100 MB, above 99 MB, and prints as "100 MB", while
            // 1572864 bytes is 1.5 MB and prints as "1.5 MB".
            if (bytes > 103809024UL)
            {
                return String.Format("{0} MB", bytes / BytesPerMb);
            }

            if (bytes >= BytesPerMb)
            {
                return String.Format("{0:####.#} MB", bytes / (double)BytesPerMb);
            }

            // From 1025 bytes to just under 1 MB the count is whole kilobytes, rounded down, so
            // 1500 bytes prints as "1 KB". Exactly 1024 bytes falls through and prints as "1024
            // bytes".
            if (bytes > BytesPerKb)
            {
                return String.Format("{0} KB", bytes / BytesPerKb);
            }

            // Covers 0 to 1024 bytes.
            return String.Format("{0} bytes", bytes);
        }

        #endregion GetSizeString

        #region GetTimeString

        /// <summary>
        /// Gets an appropriate time string.
        /// </summary>
        public static string GetTimeString(ulong totalSeconds)
        {
            // Days are whole 24-hour periods and the other parts are remainders. For example,
            // 90061 seconds gives 1 day; 25 hours, leaving 1 hour; 1501 minutes, leaving 1 minute;
            // and 1 second. That prints as "1d 1h 1m 1s".
            ulong days = totalSeconds/86400UL;
            ulong hours = totalSeconds/3600UL;
            ulong hoursLeft = hours%24UL;
            ulong minutesLeft = (totalSeconds/60UL)%60UL;
            ulong secondsLeft = totalSeconds%60UL;

            if (days > 0UL)
            {
                return String.Format("{0}d ", days) + String.Format("{0}h {1}m {2}s", hoursLeft, minutesLeft, secondsLeft);
            }

            // Under a day the hours are always shown, so 65 seconds prints as "0h 1m 5s".
            return String.Format("{0}h {1}m {2}s", hoursLeft, minutesLeft, secondsLeft);
        }

        #endregion GetTimeString

        #region GenerateUniqueFileName

        /// <summary>
        /// Generates a unique file name based on an existing file name.
        /// </summary>
        public static string GenerateUniqueFileName(string folderPath, string fileName)
        {
            // The check looks for the name plus the default extension in the folder, but the
            // returned name has no extension.
            if (!File.Exists(String.Format("{0}.{1}", Path.Combine(folderPath, fileName), DefaultExtension)))
            {
                return fileName;
            }

            int alt = 2;

            // Numbers start at 2 and count up with no limit until a free name is found. If
            // "Vault.ces" and "Vault2.ces" exist, "Vault3" is returned. Only files that exist at
            // the moment of each check are seen.
            while (true)
            {
                string candidateName = fileName + alt;
                string candidatePath = String.Format("{0}.{1}", Path.Combine(folderPath, candidateName), DefaultExtension);

                if (!File.Exists(candidatePath))
                {
                    return candidateName;
                }

                ++alt;
            }
        }

        #endregion GenerateUniqueFileName

        #region PartitionTypeToString

        /// <summary>
        /// Gets a string representing a given partition type.
        /// </summary>
        public static string PartitionTypeToString(PartitionType partitionType)
        {
            // Free space is reported as unknown. Every type without a case falls through to the
            // default.
            switch (partitionType)
            {
                case PartitionType.FreeSpace:
                    return Unknown;
                case PartitionType.ExtDos:
                    return ExtDos;
                case PartitionType.Unformatted:
                    return Unformatted;
                case PartitionType.Dos12:
                    return Dos12;
                case PartitionType.Dos16:
                    return Dos16;
                case PartitionType.Dos32:
                    return Dos32;
                case PartitionType.Dell:
                    return Dell;
                case PartitionType.Config:
                    return Config;
                case PartitionType.HiddenDos:
                    return HiddenDos;
                case PartitionType.Ntfs:
                    return Ntfs;
                case PartitionType.HiddenNtfs:
                    return HiddenNtfs;
                case PartitionType.Powermag:
                    return Powermag;
                case PartitionType.HiddenCpm:
                    return HiddenCpm;
                case PartitionType.LinuxMinix:
                    return LinuxMinix;
                case PartitionType.LinuxSwap:
                    return LinuxSwap;
                case PartitionType.Novell:
                    return Novell;
                case PartitionType.EzDrive:
                    return EzDrive;
                case PartitionType.Os2Bm:
                    return Os2Bm;
                case PartitionType.Xenix:
                    return Xenix;
                case PartitionType.Unix:
                    return Unix;
                case PartitionType.Scramdisk:
                    return Scramdisk;
                case PartitionType.XoslFs:
                    return XoslFs;
                case PartitionType.InterMinix:
                    return InterMinix;
                case PartitionType.LinuxSwap2:
                    return LinuxSwap2;
                case PartitionType.Linux:
                    return Linux;
                case PartitionType.HiddenLinux:
                    return HiddenLinux;
                case PartitionType.NtfsVolumeSet:
                    return NtfsVolumeSet;
                case PartitionType.BsdOs:
                    return BsdOs;
                case PartitionType.Hibernation:
                    return Hibernation;
                case PartitionType.Bsd:
                    return Bsd;
                case PartitionType.MacOsX:
                    return MacOsX;
                case PartitionType.NetBsd:
                    return NetBsd;
                case PartitionType.MacOsXBoot:
                    return MacOsXBoot;
                case PartitionType.BsdiSwap:
                    return BsdiSwap;
                case PartitionType.HiddenLinuxSwap:
                    return HiddenLinuxSwap;
                case PartitionType.VmWare:
                    return VmWare;
                case PartitionType.VmWareSwap:
                    return VmWareSwap;
                case PartitionType.LinuxRaid:
                    return LinuxRaid;
                case PartitionType.WinNtHidden:
                    return WinNtHidden;
                default:
                    // Appends the numeric value of the type in parentheses, so an unlisted type
                    // still shows which value it had.
                    return string.Concat(Other, " (", (int) partitionType, ")");
            }
        }

        #endregion PartitionTypeToString

        #region IsCurrentUserAdministrator

        /// <summary>
        /// Evaluated anew on each access from the current Windows identity, which is disposed once
        /// the role check returns.
        /// </summary>
        public static bool IsCurrentUserAdministrator
        {
            get
            {
                // Check if current user is in Administrator group 
                using (WindowsIdentity selfID = WindowsIdentity.GetCurrent())
                {
                    WindowsPrincipal winPrincipal = new WindowsPrincipal(selfID);
                    return winPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
                }
            }
        }

        #endregion IsCurrentUserAdministrator

        #region Check password validity

        /// <summary>
        /// Accepts only printable ASCII, 0x20 (space) through 0x7E; a control character or any
        /// character from 0x7F up makes the password invalid. Null is invalid, but an empty string
        /// passes, so length must be checked separately.
        /// </summary>
        public static bool CheckPasswordValidity(string password)
        {
            if (password == null)
            {
                return false;
            }

            foreach (char ch in password)
            {
                if ((ch >= 0x7F) || (ch < 0x20))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion Check password validity

        #region Process the password count control

        /// <summary>
        /// Shows the editor's current length in the count box, formatted for the UI culture. The
        /// box turns green once the minimum length from WizardData is reached and pink below it.
        /// The colour reflects length only, while the return value also requires every character to
        /// pass CheckPasswordValidity. Null controls throw.
        /// </summary>
        public static bool ProcessPasswordCount(Control editor, Control countBox)
        {
            if (editor == null)
            {
                throw new ArgumentNullException("editor");
            }

            if (countBox == null)
            {
                throw new ArgumentNullException("countBox");
            }

            countBox.Text = editor.Text.Length.ToString(CultureInfo.CurrentUICulture);

            if (editor.Text.Length >= WizardData.Instance.MinimumPasswordLength)
            {
                countBox.BackColor = Color.LightGreen;
            }
            else
            {
                countBox.BackColor = Color.LightPink;
            }

            return (editor.Text.Length >= WizardData.Instance.MinimumPasswordLength) && CheckPasswordValidity(editor.Text);
        }

        #endregion Process the password count control

        #region DetermineTargetVaultDriveFormat

        /// <summary>
        /// Reads the name of the file system on the drive holding the vault, taking the first three
        /// characters as the root, such as C:\. Any failure while reading the drive gives
        /// "Unknown".
        /// </summary>
        public static string DetermineTargetVaultDriveFormat(string vaultFullPath)
        {
            // Substring runs before the try, so a null path or one shorter than three characters
            // throws to the caller.
            string rootPath = vaultFullPath.Substring(0, 3);

            string driveFormat;

            try
            {
                DriveInfo driveInfo = new DriveInfo(rootPath);
                driveFormat = driveInfo.DriveFormat;
            }
            catch (Exception)
            {
                // Every exception ends here, for example a drive that is not ready or a root that
                // names no drive.
                driveFormat = "Unknown";
            }

            return driveFormat;
        }

        #endregion DetermineTargetVaultDriveFormat

        #region Constants

        /// <summary>
        /// Labels returned by PartitionTypeToString; Unknown also serves free space.
        /// </summary>
        private const string Unknown = "Unknown";
        private const string ExtDos = "Extended";
        private const string Unformatted = "Unformatted";
        private const string Dos12 = "FAT12";
        private const string Dos16 = "FAT16";
        private const string Dos32 = "FAT32";
        private const string Dell = "Dell (spanning)";
        private const string Config = "Config/diagnostics";
        private const string HiddenDos = "Hidden FAT";
        private const string Ntfs = "NTFS";
        private const string HiddenNtfs = "Hidden NTFS";
        private const string Powermag = "PMagic recovery";
        private const string HiddenCpm = "Hidden NetWare";
        private const string LinuxMinix = "Linux/MINIX";
        private const string LinuxSwap = "SFS/LDM/Linux Swap";
        private const string Novell = "Novell";
        private const string EzDrive = "EZ-Drive";
        private const string Os2Bm = "OS/2 BM";
        private const string Xenix = "Xenix";
        private const string Unix = "UNIX";
        private const string Scramdisk = "Scramdisk";
        private const string XoslFs = "XOSL FS";
        private const string InterMinix = "MINIX";
        private const string LinuxSwap2 = "Linux Swap";
        private const string Linux = "Linux";
        private const string HiddenLinux = "Hidden Linux";
        private const string NtfsVolumeSet = "NTFS volume set";
        private const string BsdOs = "BSD/OS";
        private const string Hibernation = "Hibernation";
        private const string Bsd = "BSD";
        private const string MacOsX = "Mac OS-X";
        private const string NetBsd = "NetBSD";
        private const string MacOsXBoot = "Mac OS-X Boot";
        private const string BsdiSwap = "BSDI SBD/286 swap";
        private const string HiddenLinuxSwap = "Hidden Linux swap";
        private const string VmWare = "VMware";
        private const string VmWareSwap = "VMware swap";
        private const string LinuxRaid = "Linux RAID";
        private const string WinNtHidden = "WinNT hidden";
        /// <summary>
        /// Prefix for types with no case, followed by the numeric value in parentheses.
        /// </summary>
        private const string Other = "Other";

        #endregion Constants
    }
}
