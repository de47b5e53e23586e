/*
 * Puts one CryptoWrap Processor behind the ICryptography interface and forwards mounting,
 * dismounting, password changes, formatting and drive listing to it. Drive letters become drive
 * numbers by counting from 'A'. The credential-based mount overloads choose a custodial
 * two-password mount or a single-password mount from the credential type. Formats are packed into
 * CryptoProcess objects. These run either on the calling thread or on a BackgroundWorker, and the
 * worker's completion sends Completed or Failed to the handler stored in that process. Every
 * operation, including background formats, goes through the one Processor held in _processor.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.IO;

using Gfcs.Utilities;
using CryptoWrap;
using MeltaZo.Encrypto.ModelData;
namespace MeltaZo.Encrypto.Configuration.Engines
{
    public class WrapController : ICryptography
    {
        #region Fields

        /// <summary>
        /// The only Processor instance in the class. Background formats receive this same object on
        /// their worker thread, so its calls can overlap with calls made from the caller's thread.
        /// </summary>
        CryptoWrap.Processor _processor = new Processor();

        #endregion

        #region Methods

        #region ICryptography Members

        public DismountResult DismountVolume(string driveLetter, bool forceUnmount)
        {
            if (driveLetter == null)
            {
                throw new ArgumentNullException("driveLetter");
            }
            // Only the first character counts: "e:" becomes 'E', and 'E' - 0x41 gives 4. An empty
            // string has no first character, so driveLetter[0] throws IndexOutOfRangeException.
            driveLetter = driveLetter.ToUpper();
            int driveNumber = driveLetter[0] - 0x41;
            int result = _processor.UnmountVolume(driveNumber, forceUnmount);
            // The processor's integer is cast straight to the enum, so a code with no named
            // DismountResult member comes through as an unnamed value.
            return (DismountResult)result;
        }

        public MountResult MountVolume(string driveLetter, string vaultPath, MountOptionsManaged mountOptions, CompleteCredentials credentials)
        {
            if (vaultPath == null)
            {
                throw new ArgumentNullException("vaultPath");
            }
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }
            if (driveLetter == null)
            {
                throw new ArgumentNullException("driveLetter");
            }
            // Only the Custodial type takes the two-password path. Any other credential type
            // mounts with CurrentPassword alone.
            if (credentials.CredentialType == CredentialType.Custodial)
            {
                return this.CustodialMountVolume(driveLetter, vaultPath, credentials.CustodialCredential1.Password, credentials.CustodialCredential2.Password, mountOptions);
            }
            else
            {
                return this.MountVolume(driveLetter, vaultPath, credentials.CurrentPassword, mountOptions);
            }
        }

        /// <summary>
        /// Follows the same routing as the vault-path overload, but the device path comes from
        /// driveData.DriveName.
        /// </summary>
        public MountResult MountVolume(string driveLetter, AvailableDrive driveData, MountOptionsManaged mountOptions, CompleteCredentials credentials)
        {
            if (driveData == null)
            {
                throw new ArgumentNullException("driveData");
            }
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }
            if (driveLetter == null)
            {
                throw new ArgumentNullException("driveLetter");
            }

            if (credentials.CredentialType == CredentialType.Custodial)
            {
                return this.CustodialMountVolume(driveLetter, driveData.DriveName, credentials.CustodialCredential1.Password, credentials.CustodialCredential2.Password, mountOptions);
            }
            else
            {
                return this.MountVolume(driveLetter, driveData.DriveName, credentials.CurrentPassword, mountOptions);
            }
        }

        public MountResult MountVolume(string driveLetter, string devicePath, string password, MountOptionsManaged mountOptions)
        {
            if (driveLetter == null)
            {
                throw new ArgumentNullException("driveLetter");
            }

            // mountOptions is not checked for null. The default name is written into the caller's
            // own object, so it stays set on later calls that reuse that object. For example, a
            // devicePath of "D:\vaults\work.vlt" gives the name "work".
            if (string.IsNullOrEmpty(mountOptions.VolumeName))
            {
                mountOptions.VolumeName = Path.GetFileNameWithoutExtension(devicePath);
            }
            driveLetter = driveLetter.ToUpper();
            int driveNumber = driveLetter[0] - 0x41;
            int result = _processor.MountVolume(driveNumber, devicePath, password, false, false, mountOptions);

            // update the name of the drive if it was mounted in read/write mode
            if (!mountOptions.ReadOnly && (MountResult)result == MountResult.MountSuccess)
            {
                // apply the label
                DriveInfo[] drives = DriveInfo.GetDrives();
                // Drive roots look like "E:\", so a match needs only the first character. The
                // label goes on the first matching drive and the loop stops there. If setting
                // VolumeLabel throws, the exception reaches the caller even though the volume is
                // already mounted.
                foreach (DriveInfo drive in drives)
                {
                    if (!string.IsNullOrEmpty(drive.Name) && drive.Name[0] == driveLetter[0])
                    {
                        drive.VolumeLabel = mountOptions.VolumeName;
                        break;
                    }
                }
            }

            // The result is the mount code and does not depend on whether a label was applied.
            return (MountResult)result;
        }

        /// <summary>
        /// Unlike the single-password mount, this path sets no default volume name and no drive
        /// label. It only converts the letter and forwards the call.
        /// </summary>
        public MountResult CustodialMountVolume(string driveLetter, string devicePath, string custodialPassword1, string custodialPassword2, MountOptionsManaged mountOptions)
        {
            if (driveLetter == null)
            {
                throw new ArgumentNullException("driveLetter");
            }

            driveLetter = driveLetter.ToUpper();
            int driveNumber = driveLetter[0] - 0x41;
            int result = _processor.CustodialMountVolume(driveNumber, devicePath, custodialPassword1, custodialPassword2, false, mountOptions);
            return (MountResult)result;
        }

        public bool ChangePassword(AvailableDrive driveData, string oldPassword, string newPassword)
        {
            if (driveData == null)
            {
                throw new ArgumentNullException("driveData");
            }
            // Only a return code of 0 counts as success. Every other code becomes false, so the
            // specific failure reason is lost.
            int result = _processor.ChangeUserPassword(driveData.DriveName, oldPassword, newPassword);
            return result == 0;
        }

        public bool ChangePassword(string vaultPath, string oldPassword, string newPassword)
        {
            if (vaultPath == null)
            {
                throw new ArgumentNullException("vaultPath");
            }
            int result = _processor.ChangeUserPassword(vaultPath, oldPassword, newPassword);
            return result == 0;
        }

        /// <summary>
        /// No letter conversion or validation happens here. driveNo goes to the processor exactly
        /// as given.
        /// </summary>
        public void OpenExplorerWindow(int driveNo)
        {
            _processor.OpenVolumeExplorerWindow(driveNo);
        }

        public bool FormatDevice(AvailableDrive drive, FormatOptions formatOptions, CryptoOptions cryptoOptions, CompleteCredentials credentials, FormatStatusUpdate progressCallback)
        {
            // Runs on the calling thread and blocks until the format returns. The stage handler is
            // null, so no stage notice is raised, but progress still reaches progressCallback.
            FormatVolumeProcess process = new FormatVolumeProcess(progressCallback, null, drive, formatOptions, cryptoOptions, credentials);
            return (bool)process.Process(_processor);
        }

        public bool FormatVault(string vaultFile, ulong vaultSize, FormatOptions formatOptions, CryptoOptions cryptoOptions, CompleteCredentials credentials, FormatStatusUpdate progressCallback)
        {
            FormatVaultProcess process = new FormatVaultProcess(progressCallback, null, vaultFile, vaultSize, formatOptions, cryptoOptions, credentials);
            return (bool)process.Process(_processor);
        }

        public bool FormatDeviceAsync(AvailableDrive drive, FormatOptions formatOptions, CryptoOptions cryptoOptions, CompleteCredentials credentials, EventHandler<FormatDeviceStageChangeEventArgs> callback, FormatStatusUpdate progressCallback)
        {
            FormatVolumeProcess process = new FormatVolumeProcess(progressCallback, callback, drive, formatOptions, cryptoOptions, credentials);
            // The completion handler travels with its own process, so each background format
            // reports to the caller that started it, even while another one runs.
            // use a background worker to run the format
            BackgroundWorker worker = new BackgroundWorker();
            // worker_DoWork runs on a thread-pool thread and receives process as e.Argument.
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e) { worker_RunWorkerCompleted(process, e); };
            worker.RunWorkerAsync(process);

            // This always returns true once the worker is queued. The format result comes only
            // through the Completed or Failed stage notice, not through this return value.
            return true;
        }

        /// <summary>
        /// Works like FormatDeviceAsync: it returns true once the worker is queued, and the outcome
        /// arrives only through the stage handler passed in callback.
        /// </summary>
        public bool FormatVaultAsync(string vaultFile, ulong vaultSize, FormatOptions formatOptions, CryptoOptions cryptoOptions, CompleteCredentials credentials, EventHandler<FormatDeviceStageChangeEventArgs> callback, FormatStatusUpdate progressCallback)
        {
            FormatVaultProcess process = new FormatVaultProcess(progressCallback, callback, vaultFile, vaultSize, formatOptions, cryptoOptions, credentials);
            // use a background worker to run the format
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e) { worker_RunWorkerCompleted(process, e); };
            worker.RunWorkerAsync(process);

            return true;
        }

        /// <summary>
        /// Passes the timeout through unchanged and returns the processor's integer without
        /// interpreting it.
        /// </summary>
        public int DismountIdleVolumes(int maxVolumeIdleTimeout)
        {
            return _processor.DismountIdleVolumes(maxVolumeIdleTimeout);
        }


        public bool ForceDismountAll()
        {
            // Returns true unconditionally. Nothing from the processor call is examined.
            _processor.ForceDismountAll();
            return true;
        }


        #region FormatVolumeProcess

        /// <summary>
        /// sender is the finished format's process, which carries its caller's handler.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Completed is raised only when the format succeeded; a format that failed or threw
            // raises Failed, so the caller can tell the outcome from this notice.
            bool succeeded = e.Error == null && true.Equals(e.Result);
            // e.Error is tested first because reading e.Result throws when the worker failed.
            // true.Equals also returns false for a null result or a non-bool result, so both of
            // those cases report Failed.
            OnStageChanged(((CryptoProcess)sender)._formatCB, succeeded ? FormatStage.Completed : FormatStage.Failed);
        }

        /// <summary>
        /// An async caller may pass a null handler, and then the stage notice does nothing.
        /// </summary>
        void OnStageChanged(EventHandler<FormatDeviceStageChangeEventArgs> formatCallback, FormatStage stage)
        {
            if (formatCallback != null)
            {
                InvokeUtilities.InvokeEvent(formatCallback, this, new FormatDeviceStageChangeEventArgs(stage));
            }
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Only the two async format methods start this worker, and both pass a CryptoProcess.
            // Any exception thrown by Process is caught by BackgroundWorker and surfaces as
            // e.Error in the completion handler.
            CryptoProcess process = e.Argument as CryptoProcess;
            e.Result = process.Process(_processor);
        }

        /// <summary>
        /// Holds the progress callback and the stage handler. Each subclass stores the inputs for
        /// its operation, and its Process makes one Processor call and returns the result boxed as
        /// object, which becomes the worker's e.Result.
        /// </summary>
        abstract class CryptoProcess
        {
            protected FormatStatusUpdate _progressCB;
            /// <summary>
            /// This field is public because the outer class reads it in worker_RunWorkerCompleted,
            /// and a protected member of a nested class would not be reachable from there.
            /// </summary>
            public EventHandler<FormatDeviceStageChangeEventArgs> _formatCB;

            public CryptoProcess(FormatStatusUpdate progressCB, EventHandler<FormatDeviceStageChangeEventArgs> formatCB)
            {
                _progressCB = progressCB;
                _formatCB = formatCB;
            }

            public abstract object Process(Processor processor);
        }

        class FormatVolumeProcess : CryptoProcess
        {
            public AvailableDrive _drive;
            public FormatOptions _formatOptions;
            public CryptoOptions _cryptoOptions;
            public CompleteCredentials _completeCredentials;

            public FormatVolumeProcess(FormatStatusUpdate progressCB, EventHandler<FormatDeviceStageChangeEventArgs> formatCB, AvailableDrive drive, FormatOptions formatOptions, CryptoOptions cryptoOptions, CompleteCredentials completeCredentials)
                : base(progressCB, formatCB)
            {
                _drive = drive; _formatOptions = formatOptions; _cryptoOptions = cryptoOptions; _completeCredentials = completeCredentials;
            }

            public override object Process(Processor processor)
            {
                // The progress callback is handed to the format call itself, so progress updates
                // come from the processor while the format runs.
                return processor.FormatVolumeManaged(_drive, _formatOptions, _cryptoOptions, _completeCredentials, _progressCB);
            }
        }

        class FormatVaultProcess : CryptoProcess
        {
            public string _vaultPath;
            public ulong _vaultSize;
            public FormatOptions _formatOptions;
            public CryptoOptions _cryptoOptions;
            public CompleteCredentials _completeCredentials;

            public FormatVaultProcess(FormatStatusUpdate progressCB, EventHandler<FormatDeviceStageChangeEventArgs> formatCB, string vaultPath, ulong vaultSize, FormatOptions formatOptions, CryptoOptions cryptoOptions, CompleteCredentials completeCredentials)
                : base(progressCB, formatCB)
            {
                _vaultPath = vaultPath; _vaultSize = vaultSize; _formatOptions = formatOptions; _cryptoOptions = cryptoOptions; _completeCredentials = completeCredentials;
            }

            public override object Process(Processor processor)
            {
                // The vault file path and size are forwarded unchanged, together with the same
                // option and credential objects the caller supplied.
                return processor.FormatVaultManaged(_vaultPath, _vaultSize, _formatOptions, _cryptoOptions, _completeCredentials, _progressCB);
            }
        }
        #endregion FormatVolumeProcess

        #region Get Drives
        /// <summary>
        /// Fixed disks come first and floppies are appended after them. Each floppy is flagged
        /// IsFloppy before it is appended, and the returned list is the fixed-disk list itself with
        /// the floppies added.
        /// </summary>
        public List<AvailableDrive> GetEncryptableDrives()
        {
            List<AvailableDrive> fixdiskdrives = _processor.GetAvailableFixedDisks();
            List<AvailableDrive> floppydrives = _processor.GetAvailableFloppies();
            foreach(AvailableDrive drive in floppydrives)
            {
                drive.IsFloppy = true;
            }
            fixdiskdrives.AddRange(floppydrives);
            return fixdiskdrives;
        }

        /// <summary>
        /// Has the same body as GetEncryptableDrives. Each call fetches two new lists from the
        /// processor.
        /// </summary>
        public List<AvailableDrive> GetMountableDrives()
        {
            List<AvailableDrive> fixdiskdrives = _processor.GetAvailableFixedDisks();
            List<AvailableDrive> floppydrives = _processor.GetAvailableFloppies();
            foreach(AvailableDrive drive in floppydrives)
            {
                drive.IsFloppy = true;
            }
            fixdiskdrives.AddRange(floppydrives);
            return fixdiskdrives;
        }

        /// <summary>
        /// Sets IsDataView on every mounted disk. GetMountedDrives asks the same processor method
        /// but returns the entries without this flag set.
        /// </summary>
        public List<AvailableDrive> GetDataViewDrives()
        {
            List<AvailableDrive> availdrives = _processor.GetMountedDisks();
            foreach (AvailableDrive drive in availdrives)
            {
                drive.IsDataView = true;
            }
            return availdrives;
        }

        public List<AvailableDrive> GetMountedDrives()
        {
            return _processor.GetMountedDisks();
        }
        #endregion Get Drives

        #endregion ICryptography Members


        #endregion Methods
    }

    /// <summary>
    /// Carries the stage sent to format stage handlers. Stage is read-only, so the value set in the
    /// constructor is the one every listener sees.
    /// </summary>
    public class FormatDeviceStageChangeEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// The only constructor always overwrites this initial value, so AnalyzingFileSystem never
        /// reaches a listener through this default.
        /// </summary>
        private FormatStage _stage = FormatStage.AnalyzingFileSystem;

        #endregion

        #region Properties

        public FormatStage Stage
        {
            get { return _stage; }
        }

        #endregion

        public FormatDeviceStageChangeEventArgs(FormatStage stage)
        {
            _stage = stage;
        }
    }

}
