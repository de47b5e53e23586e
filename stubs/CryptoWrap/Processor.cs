// Stand-in for the native encryption driver (CryptoWrap), which really encrypts and mounts
// volumes and is not rebuilt here. This class keeps a table of mounts in memory and does real
// work on the container files: it writes a header and fills them when formatting, checks pass
// phrases against that header when mounting, and rewrites it when the pass phrase changes.
// Nothing is encrypted and no drive appears in the system.
//
// Container header: the first HeaderSize (512) bytes of every vault file or device image.
//   offset  size  field
//        0     8  magic mark, ASCII "CWSTAND1"
//        8     4  header version (1), Int32 little-endian like every integer below
//       12     4  flags: bit 0 = custodial verifier 1 present, bit 1 = custodial verifier 2 present
//       16     4  encryption algorithm id ((int)CryptoOptions.Encryption, -1 when not given)
//       20     4  hash algorithm id ((int)CryptoOptions.Hash, -1 when not given)
//       24     4  file system format ((int)FormatOptions.Format.Value, -1 when not given)
//       28     4  reserved (0)
//       32    16  main salt (random; replaced when the pass phrase changes)
//       48    32  main verifier
//       80    16  custodial salt (random)
//       96    32  custodial verifier 1 (zero when absent)
//      128    32  custodial verifier 2 (zero when absent)
//      160   352  reserved (0)
// A verifier is PBKDF2 (Rfc2898DeriveBytes, HMAC-SHA1, 10000 iterations, 32 bytes) of the UTF-8
// pass phrase, salted with its salt followed by one role byte (0 main, 1 and 2 the custodians),
// so pass phrases are never stored. A null pass phrase counts as empty.

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using MeltaZo.Encrypto.ModelData;

namespace CryptoWrap
{
    public class Processor
    {
        #region Constants

        private const int HeaderSize = 512;
        private const int SectorSize = 512;
        private const int ChunkSize = 64 * 1024;
        private const int HeaderVersion = 1;
        private const int Iterations = 10000;
        private const int SaltSize = 16;
        private const int VerifierSize = 32;

        private const int OffsetMagic = 0;
        private const int OffsetVersion = 8;
        private const int OffsetFlags = 12;
        private const int OffsetEncryption = 16;
        private const int OffsetHash = 20;
        private const int OffsetFormat = 24;
        private const int OffsetMainSalt = 32;
        private const int OffsetMainVerifier = 48;
        private const int OffsetCustodialSalt = 80;
        private const int OffsetCustodial1Verifier = 96;
        private const int OffsetCustodial2Verifier = 128;

        private const int FlagCustodial1 = 1;
        private const int FlagCustodial2 = 2;

        private const byte RoleMain = 0;
        private const byte RoleCustodial1 = 1;
        private const byte RoleCustodial2 = 2;

        private const string DevicePrefix = @"\??\";
        private const string DeviceFolderVariable = "SECURITY_DEVICE_FOLDER";

        // Native codes, as MountResult and DismountResult read them.
        private const int MountFailed = 0;
        private const int MountSuccess = 1;
        private const int MountDriveTaken = -1;
        private const int MountFileMissing = -2;
        private const int MountAlreadyMounted = -3;

        private static readonly byte[] Magic = Encoding.ASCII.GetBytes("CWSTAND1");

        #endregion

        #region Mount table

        private class MountEntry
        {
            public string Path;
            public DateTime MountedUtc;
        }

        private static readonly object _mountLock = new object();

        // Shared by all instances: drive number (0 = A) to the mounted container.
        private static readonly Dictionary<int, MountEntry> _mounts = new Dictionary<int, MountEntry>();

        #endregion

        #region Properties

        /// <summary>
        /// The folder whose files stand in for the encryptable devices: the SECURITY_DEVICE_FOLDER
        /// environment variable, or ~/.security/devices when it is not set. Read on every call.
        /// </summary>
        public static string DeviceFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable(DeviceFolderVariable);
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".security"), "devices");
                }
                return folder;
            }
        }

        #endregion

        #region Mounting

        public int MountVolume(int driveNo, string devicePath, string password, bool cachePassword, bool sharedAccess, MountOptionsManaged mountOptions)
        {
            return Mount(driveNo, devicePath, header => VerifierMatches(header, OffsetMainSalt, OffsetMainVerifier, RoleMain, password));
        }

        public int CustodialMountVolume(int driveNo, string devicePath, string custodialPassword1, string custodialPassword2, bool cachePassword, MountOptionsManaged mountOptions)
        {
            return Mount(driveNo, devicePath, header =>
            {
                int flags = GetInt(header, OffsetFlags);
                if ((flags & FlagCustodial1) == 0 || (flags & FlagCustodial2) == 0)
                {
                    return false;
                }
                // Both are derived so the time taken does not tell which one was wrong.
                bool first = VerifierMatches(header, OffsetCustodialSalt, OffsetCustodial1Verifier, RoleCustodial1, custodialPassword1);
                bool second = VerifierMatches(header, OffsetCustodialSalt, OffsetCustodial2Verifier, RoleCustodial2, custodialPassword2);
                return first & second;
            });
        }

        public int UnmountVolume(int driveNo, bool force)
        {
            lock (_mountLock)
            {
                return _mounts.Remove(driveNo) ? 1 : 0;
            }
        }

        public void ForceDismountAll()
        {
            lock (_mountLock)
            {
                _mounts.Clear();
            }
        }

        /// <summary>
        /// Dismounts every volume mounted for at least the given number of minutes and returns how
        /// many were dismounted.
        /// </summary>
        public int DismountIdleVolumes(int timeout)
        {
            DateTime now = DateTime.UtcNow;
            TimeSpan limit = TimeSpan.FromMinutes(timeout);
            lock (_mountLock)
            {
                List<int> idle = new List<int>();
                foreach (KeyValuePair<int, MountEntry> pair in _mounts)
                {
                    if (now - pair.Value.MountedUtc >= limit)
                    {
                        idle.Add(pair.Key);
                    }
                }
                foreach (int driveNo in idle)
                {
                    _mounts.Remove(driveNo);
                }
                return idle.Count;
            }
        }

        public void OpenVolumeExplorerWindow(int driveNo)
        {
            Trace.WriteLine(string.Format("CryptoWrap stand-in: no explorer window to open for drive {0}.", DriveLetterOf(driveNo)));
        }

        private int Mount(int driveNo, string devicePath, Func<byte[], bool> passwordMatches)
        {
            string path = NormalizePath(devicePath);
            if (path == null || !File.Exists(path))
            {
                return MountFileMissing;
            }

            // Cheap checks first, so a taken drive or a mounted container costs no key derivation.
            int busy;
            lock (_mountLock)
            {
                busy = CheckFree(driveNo, path);
            }
            if (busy != MountSuccess)
            {
                return busy;
            }

            byte[] header = ReadHeader(path);
            if (header == null || !passwordMatches(header))
            {
                return MountFailed;
            }

            lock (_mountLock)
            {
                // Checked again: another thread may have mounted meanwhile.
                busy = CheckFree(driveNo, path);
                if (busy != MountSuccess)
                {
                    return busy;
                }
                _mounts[driveNo] = new MountEntry { Path = path, MountedUtc = DateTime.UtcNow };
            }
            return MountSuccess;
        }

        // Call holding _mountLock. MountSuccess when the drive number is free and the container
        // is not mounted anywhere.
        private static int CheckFree(int driveNo, string path)
        {
            if (driveNo < 0 || driveNo > 25 || _mounts.ContainsKey(driveNo))
            {
                return MountDriveTaken;
            }
            if (IsMountedLocked(path))
            {
                return MountAlreadyMounted;
            }
            return MountSuccess;
        }

        // Call holding _mountLock.
        private static bool IsMountedLocked(string path)
        {
            foreach (MountEntry entry in _mounts.Values)
            {
                if (string.Equals(entry.Path, path, PathComparison))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsMounted(string path)
        {
            lock (_mountLock)
            {
                return IsMountedLocked(path);
            }
        }

        #endregion

        #region Pass phrase

        public int ChangeUserPassword(string pathOrDevice, string oldPw, string newPw)
        {
            string path = NormalizePath(pathOrDevice);
            if (path == null || !File.Exists(path))
            {
                return -1;
            }
            byte[] header = ReadHeader(path);
            if (header == null || !VerifierMatches(header, OffsetMainSalt, OffsetMainVerifier, RoleMain, oldPw))
            {
                return -1;
            }

            byte[] salt = RandomBytes(SaltSize);
            Buffer.BlockCopy(salt, 0, header, OffsetMainSalt, SaltSize);
            byte[] verifier = DeriveVerifier(newPw, salt, RoleMain);
            Buffer.BlockCopy(verifier, 0, header, OffsetMainVerifier, VerifierSize);

            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                {
                    stream.Write(header, 0, HeaderSize);
                }
            }
            catch (IOException e)
            {
                Trace.WriteLine("CryptoWrap stand-in: cannot rewrite the header of " + path + ": " + e.Message);
                return -1;
            }
            catch (UnauthorizedAccessException e)
            {
                Trace.WriteLine("CryptoWrap stand-in: cannot rewrite the header of " + path + ": " + e.Message);
                return -1;
            }
            return 0;
        }

        #endregion

        #region Formatting

        /// <summary>
        /// Writes a vault file of size bytes (replacing any file there). Returns a boxed bool:
        /// false when the size cannot hold the header, the vault is mounted, the file cannot be
        /// written, or the progress callback returned 0 (the partial file is then deleted).
        /// </summary>
        public object FormatVaultManaged(string path, ulong size, FormatOptions formatOptions, CryptoOptions cryptoOptions, CompleteCredentials credentials, FormatStatusUpdate progressCallback)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }
            path = NormalizePath(path);
            if (path == null || size < HeaderSize || size > long.MaxValue || IsMounted(path))
            {
                return false;
            }

            byte[] header = BuildHeader(formatOptions, cryptoOptions, credentials);
            bool opened = false;
            bool completed = false;
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    opened = true;
                    completed = WriteContainer(stream, (long)size, header, formatOptions, progressCallback);
                }
            }
            catch (IOException e)
            {
                Trace.WriteLine("CryptoWrap stand-in: cannot write vault " + path + ": " + e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                Trace.WriteLine("CryptoWrap stand-in: cannot write vault " + path + ": " + e.Message);
            }

            if (opened && !completed)
            {
                // Only a file this call created or truncated is deleted.
                try
                {
                    File.Delete(path);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            return completed;
        }

        /// <summary>
        /// Formats the device image file drive.DriveName in place, keeping its length. Returns
        /// false when the file is missing, smaller than the header or mounted, cannot be written,
        /// or the progress callback returned 0. A cancelled format keeps the file, with its header
        /// sector cleared so the half-written container cannot be mounted.
        /// </summary>
        public bool FormatVolumeManaged(AvailableDrive drive, FormatOptions formatOptions, CryptoOptions cryptoOptions, CompleteCredentials credentials, FormatStatusUpdate progressCallback)
        {
            if (drive == null)
            {
                throw new ArgumentNullException("drive");
            }
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }
            string path = NormalizePath(drive.DriveName);
            if (path == null || !File.Exists(path) || IsMounted(path))
            {
                return false;
            }

            byte[] header = BuildHeader(formatOptions, cryptoOptions, credentials);
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.None))
                {
                    long length = stream.Length;
                    if (length < HeaderSize)
                    {
                        return false;
                    }
                    bool completed = WriteContainer(stream, length, header, formatOptions, progressCallback);
                    if (!completed)
                    {
                        stream.Position = 0;
                        stream.Write(new byte[HeaderSize], 0, HeaderSize);
                    }
                    return completed;
                }
            }
            catch (IOException e)
            {
                Trace.WriteLine("CryptoWrap stand-in: cannot format device " + path + ": " + e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                Trace.WriteLine("CryptoWrap stand-in: cannot format device " + path + ": " + e.Message);
            }
            return false;
        }

        // Writes the container from its start up to length bytes, in chunks ending on ChunkSize
        // boundaries of the file, the first chunk beginning with the header. A quick format fills
        // with zeros, a full one with random bytes. After each chunk the callback gets (sectors
        // written, total sectors); a result of 0 stops and returns false.
        private static bool WriteContainer(FileStream stream, long length, byte[] header, FormatOptions formatOptions, FormatStatusUpdate progressCallback)
        {
            bool quick = formatOptions != null && formatOptions.QuickFormat;
            long totalSectors = (length + SectorSize - 1) / SectorSize;
            byte[] buffer = new byte[ChunkSize];

            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                stream.Position = 0;
                long written = 0;
                while (written < length)
                {
                    int count = (int)Math.Min(ChunkSize - (written % ChunkSize), length - written);
                    if (!quick)
                    {
                        random.GetBytes(buffer);
                    }
                    if (written == 0)
                    {
                        Buffer.BlockCopy(header, 0, buffer, 0, HeaderSize);
                    }
                    stream.Write(buffer, 0, count);
                    if (written == 0 && quick)
                    {
                        Array.Clear(buffer, 0, HeaderSize);
                    }
                    written += count;

                    if (progressCallback != null)
                    {
                        stream.Flush();
                        long sector = (written + SectorSize - 1) / SectorSize;
                        if (progressCallback(sector, totalSectors) == 0)
                        {
                            return false;
                        }
                    }
                }
                stream.Flush();
            }
            return true;
        }

        private static byte[] BuildHeader(FormatOptions formatOptions, CryptoOptions cryptoOptions, CompleteCredentials credentials)
        {
            byte[] header = new byte[HeaderSize];
            Buffer.BlockCopy(Magic, 0, header, OffsetMagic, Magic.Length);
            PutInt(header, OffsetVersion, HeaderVersion);
            PutInt(header, OffsetEncryption, cryptoOptions != null ? (int)cryptoOptions.Encryption : -1);
            PutInt(header, OffsetHash, cryptoOptions != null ? (int)cryptoOptions.Hash : -1);
            PutInt(header, OffsetFormat, formatOptions != null && formatOptions.Format != null ? (int)formatOptions.Format.Value : -1);

            byte[] mainSalt = RandomBytes(SaltSize);
            Buffer.BlockCopy(mainSalt, 0, header, OffsetMainSalt, SaltSize);
            byte[] mainVerifier = DeriveVerifier(PasswordOf(credentials.MainCredential), mainSalt, RoleMain);
            Buffer.BlockCopy(mainVerifier, 0, header, OffsetMainVerifier, VerifierSize);

            byte[] custodialSalt = RandomBytes(SaltSize);
            Buffer.BlockCopy(custodialSalt, 0, header, OffsetCustodialSalt, SaltSize);
            int flags = 0;
            string custodial1 = PasswordOf(credentials.CustodialCredential1);
            if (custodial1.Length > 0)
            {
                flags |= FlagCustodial1;
                Buffer.BlockCopy(DeriveVerifier(custodial1, custodialSalt, RoleCustodial1), 0, header, OffsetCustodial1Verifier, VerifierSize);
            }
            string custodial2 = PasswordOf(credentials.CustodialCredential2);
            if (custodial2.Length > 0)
            {
                flags |= FlagCustodial2;
                Buffer.BlockCopy(DeriveVerifier(custodial2, custodialSalt, RoleCustodial2), 0, header, OffsetCustodial2Verifier, VerifierSize);
            }
            PutInt(header, OffsetFlags, flags);
            return header;
        }

        #endregion

        #region Drive lists

        public List<AvailableDrive> GetMountedDisks()
        {
            List<AvailableDrive> drives = new List<AvailableDrive>();
            lock (_mountLock)
            {
                List<int> numbers = new List<int>(_mounts.Keys);
                numbers.Sort();
                foreach (int driveNo in numbers)
                {
                    drives.Add(new AvailableDrive(DriveLetterOf(driveNo), DevicePrefix + _mounts[driveNo].Path));
                }
            }
            return drives;
        }

        public List<AvailableDrive> GetAvailableFixedDisks()
        {
            List<AvailableDrive> drives = new List<AvailableDrive>();
            string folder = DeviceFolder;
            if (!Directory.Exists(folder))
            {
                return drives;
            }
            string[] files;
            try
            {
                files = Directory.GetFiles(folder);
            }
            catch (IOException)
            {
                return drives;
            }
            catch (UnauthorizedAccessException)
            {
                return drives;
            }
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                drives.Add(new AvailableDrive(string.Empty, Path.GetFullPath(file)));
            }
            return drives;
        }

        public List<AvailableDrive> GetAvailableFloppies()
        {
            return new List<AvailableDrive>();
        }

        #endregion

        #region Helpers

        private static StringComparison PathComparison
        {
            get { return Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal; }
        }

        private static string DriveLetterOf(int driveNo)
        {
            return ((char)('A' + driveNo)).ToString() + ":";
        }

        // Strips a leading \??\ and makes the path full; null for a null or unusable path.
        private static string NormalizePath(string path)
        {
            if (path == null)
            {
                return null;
            }
            if (path.StartsWith(DevicePrefix, StringComparison.Ordinal))
            {
                path = path.Substring(DevicePrefix.Length);
            }
            if (path.Length == 0)
            {
                return null;
            }
            try
            {
                return Path.GetFullPath(path);
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (NotSupportedException)
            {
                return null;
            }
            catch (PathTooLongException)
            {
                return null;
            }
        }

        // The header of the file, or null when it is too short, unreadable or lacks the mark.
        private static byte[] ReadHeader(string path)
        {
            byte[] header = new byte[HeaderSize];
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    int read = 0;
                    while (read < HeaderSize)
                    {
                        int n = stream.Read(header, read, HeaderSize - read);
                        if (n <= 0)
                        {
                            return null;
                        }
                        read += n;
                    }
                }
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
            for (int i = 0; i < Magic.Length; i++)
            {
                if (header[OffsetMagic + i] != Magic[i])
                {
                    return null;
                }
            }
            if (GetInt(header, OffsetVersion) != HeaderVersion)
            {
                return null;
            }
            return header;
        }

        private static bool VerifierMatches(byte[] header, int saltOffset, int verifierOffset, byte role, string password)
        {
            byte[] salt = new byte[SaltSize];
            Buffer.BlockCopy(header, saltOffset, salt, 0, SaltSize);
            byte[] derived = DeriveVerifier(password, salt, role);
            int difference = 0;
            for (int i = 0; i < VerifierSize; i++)
            {
                difference |= derived[i] ^ header[verifierOffset + i];
            }
            return difference == 0;
        }

        private static byte[] DeriveVerifier(string password, byte[] salt, byte role)
        {
            byte[] roleSalt = new byte[salt.Length + 1];
            Buffer.BlockCopy(salt, 0, roleSalt, 0, salt.Length);
            roleSalt[salt.Length] = role;
            byte[] secret = Encoding.UTF8.GetBytes(password ?? string.Empty);
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(secret, roleSalt, Iterations))
            {
                return kdf.GetBytes(VerifierSize);
            }
        }

        private static string PasswordOf(PersonalCredential credential)
        {
            return credential == null || credential.Password == null ? string.Empty : credential.Password;
        }

        private static byte[] RandomBytes(int count)
        {
            byte[] bytes = new byte[count];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            return bytes;
        }

        private static void PutInt(byte[] buffer, int offset, int value)
        {
            for (int i = 0; i < 4; i++)
            {
                buffer[offset + i] = (byte)(value >> (8 * i));
            }
        }

        private static int GetInt(byte[] buffer, int offset)
        {
            int value = 0;
            for (int i = 0; i < 4; i++)
            {
                value |= buffer[offset + i] << (8 * i);
            }
            return value;
        }

        #endregion
    }
}
