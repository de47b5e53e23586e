/*
 * Holds the wizard's shared session state and the per-user history of known vault files.
 * WizardData is reached through Instance, whose first use loads the history from the registry and
 * drops entries whose files are gone. InitializeFromLicense then applies license limits and resets
 * per-run values. VaultList keys entries by vault path with separators turned into '@', the same
 * string used as the registry subkey name, and watches the folders of vaults read from the
 * registry so renames and deletions update the list. Watcher callbacks are posted to the creating
 * thread, and changes raise VaultAdded, VaultRemoved and VaultListChanged unless SuspendEvents
 * batches them.
 */
using System;
using System.Collections.Generic;

namespace MeltaZo.Encrypto.Configuration
{
    using Configuration.Engines;
    using Microsoft.Win32;
    using ModelData;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;

    internal class WizardData
    {
        private static WizardData _instance;
        /// <summary>
        /// Starts true and is recomputed from the license edition by InitializeFromLicense.
        /// </summary>
        private bool _mountOnlyMode = true;
        /// <summary>
        /// Six until InitializeFromLicense copies the license minimum.
        /// </summary>
        private int _minimumPasswordLength = 6;
        private FormatOptions _formatOptions = new FormatOptions();
        private CryptoOptions _cryptoOptions = new CryptoOptions();
        private MountOptionsManaged _mountOptions = new MountOptionsManaged();
        private CompleteCredentials _credentials = new CompleteCredentials();
        private CryptoVault _vaultFile;
        private string _password;
        private string _newPassword;
        private CredentialStage _credentialStage;
        /// <summary>
        /// One entry per credential type; InitializeFromLicense seeds three types and lets license
        /// items replace them.
        /// </summary>
        private Dictionary<CredentialType, CredentialItem> _credentialSettings = new Dictionary<CredentialType, CredentialItem>();
        private PersonalCredential _currentCredential;
        private bool _setupCustodial;
        private FlowPath _flowPath;
        private FlowType _flowType;
        private AvailableDrive _currentDrive;
        private string _defaultVaultFileName = "ce-vault";
        private VaultList _vaultHistoryList = new VaultList();
        /// <summary>
        /// One until replaced by the license default.
        /// </summary>
        private long _defaultVaultSizeMB = 1;
        private MountResult _mountResult;
        private bool _showCryptoFormatOptions;
        /// <summary>
        /// Read-once slot; see ActivePassword.
        /// </summary>
        private string _activePassword;

        /// <summary>
        /// The first access creates the shared instance and loads vault history. The constructor
        /// stays public, so an instance built directly starts with an empty history.
        /// </summary>
        public static WizardData Instance
        {
            get
            {
                if (null == _instance)
                {
                    _instance = new WizardData();
                    _instance.ReadVaultHistoryFromRegistry();
                }

                return _instance;
            }
        }

        public long DefaultVaultSizeMB
        {
            get { return _defaultVaultSizeMB; }
        }

        public bool ShowCryptoOptions
        {
            get { return _showCryptoFormatOptions; }
        }

        public CryptoVault VaultFile
        {
            get { return _vaultFile; }
            set { _vaultFile = value; }
        }

        /// <summary>
        /// A read hands back the stored value and clears the slot, so a second read without a new
        /// set returns an empty string.
        /// </summary>
        public string ActivePassword
        {
            get
            {
                string readResult = _activePassword;
                _activePassword = "";
                return readResult;
            }
            set
            {
                _activePassword = value;
            }

        }

        public string DefaultVaultFileName
        {
            get { return _defaultVaultFileName; }
            set {   _defaultVaultFileName = value; }
        }

        public MountResult MountResult
        {
            get { return _mountResult; }
            set { _mountResult = value; }
        }

        public bool MountOnlyMode
        {
            get { return _mountOnlyMode; }
            set { _mountOnlyMode = value; }
        }
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
        public string NewPassword
        {
            get { return _newPassword; }
            set { _newPassword = value; }
        }

        /// <summary>
        /// Returns the live dictionary, so callers' edits change the settings directly.
        /// </summary>
        public Dictionary<CredentialType, CredentialItem> CredentialSettings
        {
            get { return _credentialSettings; }
        }

        public int MinimumPasswordLength
        {
            get { return _minimumPasswordLength; }
            set { _minimumPasswordLength = value; }
        }

        public CredentialStage CredentialStage
        {
            get { return _credentialStage; }
            set { _credentialStage = value; }
        }

        public PersonalCredential CurrentCredential
        {
            get { return _currentCredential; }
            set { _currentCredential = value; }
        }


        public bool SetupCustodial
        {
            get { return _setupCustodial; }
            set { _setupCustodial = value; }
        }

        public FlowPath FlowPath
        {
            get { return _flowPath; }
            set { _flowPath = value; }
        }

        public FlowType FlowType
        {
            get { return _flowType; }
            set { _flowType = value; }
        }

        public AvailableDrive CurrentDrive
        {
            get
            {
                return _currentDrive;
            }
            set
            {
                _currentDrive = value;
            }
        }

        public FormatOptions FormatOptions
        {
            get { return _formatOptions; }
            set { _formatOptions = value; }
        }

        public MountOptionsManaged MountOptions
        {
            get { return _mountOptions; }
            set { _mountOptions = value; }
        }

        public CryptoOptions CryptoOptions
        {
            get { return _cryptoOptions; }
            set { _cryptoOptions = value; }
        }

        public CompleteCredentials Credentials
        {
            get { return _credentials; }
            set 
            { 
                _credentials = value; 
            }

        }

        /// <summary>
        /// Returns the live list, so subscribers attach to the same object that registry reads and
        /// watchers update.
        /// </summary>
        public VaultList VaultHistory
        {
            get { return _vaultHistoryList; }
        }

        public WizardData()
        {
        }

        /// <summary>
        /// Applies license settings and clears per-run state; vault history is left untouched.
        /// Until it runs, the field defaults above apply.
        /// </summary>
        public void InitializeFromLicense(Capabilities cap)
        {
            // default allowed credentials
            _credentialSettings[CredentialType.Password] = new CredentialItem(CredentialType.Password, true, true);
            _credentialSettings[CredentialType.SmartCard] = new CredentialItem(CredentialType.SmartCard, true, true);
            _credentialSettings[CredentialType.KeyFile] = new CredentialItem(CredentialType.KeyFile, true, true);

            // True only for the edition tested here, false for any other.
            _mountOnlyMode = (cap.License.Edition == ProductEdition.GaldaToExpress);
            // Licenses allowing vault tasks start in the vault flow, all others in the device
            // flow.
            _flowType = cap.License.AllowVaultTasks ? FlowType.Vault : FlowType.Device;

            // Runs after the defaults, so a license item replaces the default for its type. Types
            // the license omits keep their default, and extra types are added.
            foreach (CredentialItem item in cap.License.CredentialItems)
            {
                _credentialSettings[item.Type] = item; // update based on license
            }

            // default password setting
            _minimumPasswordLength = cap.License.MinimumPasswordLength;
            _defaultVaultFileName = cap.License.DefaultVaultFileName;

            _cryptoOptions.Encryption = cap.DefaultEncryption;
            _cryptoOptions.Hash = cap.DefaultHash;
            // Resets the per-run selections so a new run starts at the main password stage with no
            // vault, drive or password chosen.
            _vaultFile = null;
            _password  = string.Empty;
            _newPassword = string.Empty;
            _currentDrive = null;
            _credentialStage = CredentialStage.MainPassword;

            _defaultVaultSizeMB = cap.License.DefaultVaultSizeMB;
        }

        /// <summary>
        /// Loads entries, then drops those whose vault file no longer exists, deleting their
        /// registry subkeys too.
        /// </summary>
        public void ReadVaultHistoryFromRegistry()
        {
            _vaultHistoryList.ReadFromRegistry();
            _vaultHistoryList.TrimDeadVaults();
        }

        public void SaveVaultHistoryToRegistry()
        {
            _vaultHistoryList.WriteToRegistry();
        }

        public void MountVaultInformation(string name, string path, UInt64 size, string driveLetter, string lastAccessDate)
        {
            _vaultHistoryList.RegisterVault(path, size, driveLetter);
        }
    }

    /// <summary>
    /// Record of one known vault file, stored as string values in its own registry subkey. The size
    /// is written as a decimal string and parsed back.
    /// </summary>
    public class VaultHistory
    {
        private string _name;
        private string _path;
        private UInt64 _size;
        private string _driveLetter;
        private string _lastAccessDate;

        public VaultHistory(string name, string path, UInt64 size,
            string driveLetter, string lastAccessDate)
        {
            _name = name;

            // Rebuilds the path from its folder and file name. For a bare name such as "a.vlt" the
            // folder is empty and Combine returns "a.vlt".
            string dirPath = System.IO.Path.GetDirectoryName(path);
            string vaultFile = System.IO.Path.GetFileName(path);
            _path = System.IO.Path.Combine(dirPath, vaultFile);

            _size = size;
            _driveLetter = driveLetter;
            _lastAccessDate =lastAccessDate;

        }

        /// <summary>
        /// Returns null for any subkey that lacks one of the five values or whose size does not
        /// parse as an unsigned 64-bit number, and deletes that subkey so it is not read again.
        /// Exceptions are traced and also yield null.
        /// </summary>
        public static VaultHistory ReadFromRegistry(RegistryKey regParent, string subKeyName)
        {
            try
            {
                string name, path, sizeString, driveLetter, accessDate;
                // The subkey handle is closed by the end of this block, before any
                // DeleteSubKeyTree on it below.
                using (RegistryKey reg = regParent.CreateSubKey(subKeyName))
                {
                    name = (string)reg.GetValue("name", null);
                    path = (string)reg.GetValue("path", null);
                    sizeString = (string)reg.GetValue("size", null);
                    driveLetter = (string)reg.GetValue("driveLetter", null);
                    accessDate = (string)reg.GetValue("lastAccess", null);
                }
                UInt64 size;

                // For example, a size value of "12MB" fails TryParse, and the entry is dropped.
                if (null == name || null == path || null == sizeString ||
                    null == driveLetter || null == accessDate ||
                    !UInt64.TryParse(sizeString, out size))
                {
                    regParent.DeleteSubKeyTree(subKeyName);
                    return null;
                }

                return new VaultHistory(name, path, size, driveLetter, accessDate);

            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return null;
            }
          
        }

        /// <summary>
        /// Writes all five values and returns the still-open key, which the caller must close, as
        /// WriteToRegistry does.
        /// </summary>
        public RegistryKey CreateRegKey(RegistryKey regParent, string keyName)
        {
            RegistryKey regKey = regParent.CreateSubKey(keyName);
            regKey.SetValue("name", _name);
            regKey.SetValue("path", _path);
            regKey.SetValue("size", _size.ToString());
            regKey.SetValue("driveLetter", _driveLetter);
            regKey.SetValue("lastAccess", _lastAccessDate);
            return regKey;
        }

        public string Path
        {
            get { return _path; }
        }
        public UInt64 Size
        {
            get { return _size; }
        }
        public string LastAccessDate
        {
            get { return _lastAccessDate; }
        }
        public string DriveLetter
        {
            get { return _driveLetter; }
        }
    }

    public class VaultListChangedEventArgs : EventArgs
    {
        private VaultHistory _vaultItem;
        public VaultHistory Vault
        {
            get { return _vaultItem; }
        }
        public VaultListChangedEventArgs(VaultHistory vault)
        {
            _vaultItem = vault;
        }
    }

    public class VaultList : Dictionary<string, VaultHistory>
    {
        private bool _suspendEvents;
        /// <summary>
        /// Set when an add or remove happens while events are suspended, so resuming can raise one
        /// VaultListChanged.
        /// </summary>
        private bool _queuedChanges;

        public event EventHandler<VaultListChangedEventArgs> VaultRemoved;
        public event EventHandler<VaultListChangedEventArgs> VaultAdded;
        public event EventHandler VaultListChanged;

        /// <summary>
        /// Setting the current value does nothing. Turning suspension off with queued changes
        /// raises a single VaultListChanged. The VaultAdded and VaultRemoved events held back
        /// meanwhile are not replayed.
        /// </summary>
        public bool SuspendEvents
        {
            get { return _suspendEvents; }
            set
            {
                if (_suspendEvents == value)
                    return;
                _suspendEvents = value;
                if (_suspendEvents == false && _queuedChanges)
                {
                    _queuedChanges = false;
                    if (null != VaultListChanged)
                        VaultListChanged(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// One watcher per folder, keyed by folder path; several vaults in one folder share it.
        /// </summary>
        private Dictionary<string, FileSystemWatcher> _vaultWatchers = new Dictionary<string, FileSystemWatcher>();
        // Watcher events arrive on a pool thread; they are handed to the thread that made the list
        // (the UI thread), so the list and the registry change only there.
        private readonly SynchronizationContext _owner = SynchronizationContext.Current;
        /// <summary>
        /// Compared with the current thread to tell whether a watcher callback must be posted. If
        /// no SynchronizationContext existed at construction, _owner is null and callbacks run on
        /// the watcher's thread.
        /// </summary>
        private readonly int _ownerThreadId = Thread.CurrentThread.ManagedThreadId;
        /// <summary>
        /// OrdinalIgnoreCase keys match the case-insensitive handling of Windows paths.
        /// </summary>
        public VaultList()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>
        /// Adds each valid subkey under its own subkey name, replacing any in-memory entry with
        /// that key, and raises no added events. An exception stops the reading and keeps the
        /// entries already loaded.
        /// </summary>
        public void ReadFromRegistry()
        {
            try 
            {
                // CreateSubKey makes the key path on first run, so reading an empty history works.
                using (RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software",
                        RegistryKeyPermissionCheck.ReadWriteSubTree))
                using (RegistryKey regCms = reg.CreateSubKey("MeltaZo",
                         RegistryKeyPermissionCheck.ReadWriteSubTree))
                using (RegistryKey regCe = regCms.CreateSubKey("GaldaTo"))
                {
                    foreach (string keyValue in regCe.GetSubKeyNames())
                    {
                        VaultHistory vaultHist = VaultHistory.ReadFromRegistry(regCe, keyValue);
                        if (null == vaultHist)
                            continue;
                        this[keyValue] = vaultHist;

                        string vaultFolder = Path.GetDirectoryName(vaultHist.Path);

                        // set file monitoring to detect when a vault is renamed or deleted; a
                        // folder that is gone has nothing to watch, and its vaults are trimmed after
                        // reading
                        if (false == _vaultWatchers.ContainsKey(vaultFolder) && Directory.Exists(vaultFolder))
                        {
                            FileSystemWatcher vaultWatcher = new FileSystemWatcher(vaultFolder);
                            // FileName covers renames and deletions of files, which is all the
                            // handlers below react to.
                            vaultWatcher.NotifyFilter = NotifyFilters.FileName;
                            vaultWatcher.Deleted += VaultDeleted;
                            vaultWatcher.Renamed += VaultRenamed;
                            _vaultWatchers[vaultFolder] = vaultWatcher;
                            // Events are enabled only after both handlers are attached.
                            vaultWatcher.EnableRaisingEvents = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Linear scan by exact, case-sensitive string match on the stored path; returns the first
        /// match or null.
        /// </summary>
        private VaultHistory GetVault(string fullPath)
        {
            foreach (VaultHistory item in this.Values)
            {
                if (item.Path == fullPath)
                {
                    return item;
                }
            }

            return null;
        }

        private void VaultRenamed(object sender, RenamedEventArgs e)
        {
            if (_owner != null && Thread.CurrentThread.ManagedThreadId != _ownerThreadId)
            {
                // Re-enters this handler on the owner thread, where the thread check passes and
                // the body runs.
                _owner.Post(delegate { VaultRenamed(sender, e); }, null);
                return;
            }
            // Renames of files the list does not know, such as other files in a watched folder,
            // are ignored.
            VaultHistory vaultRenamed = GetVault(e.OldFullPath);
            if (null == vaultRenamed)
                return;

            SuspendEvents = true;
            RegisterVault(e.FullPath, vaultRenamed.Size, vaultRenamed.DriveLetter);
            TrimDeadVaults();
            SuspendEvents = false;
        }

        /// <summary>
        /// A deletion that matches a known vault trims every dead vault, not only that one. The
        /// finally block resumes events even if trimming throws, so later changes are not left
        /// suspended.
        /// </summary>
        private void VaultDeleted(object sender, FileSystemEventArgs e)
        {
            if (_owner != null && Thread.CurrentThread.ManagedThreadId != _ownerThreadId)
            {
                _owner.Post(delegate { VaultDeleted(sender, e); }, null);
                return;
            }
            VaultHistory vaultDeleted = GetVault(e.FullPath);
            if (null == vaultDeleted)
                return;

            SuspendEvents = true;
            try
            {
                TrimDeadVaults();
            }
            finally
            {
                SuspendEvents = false;
            }
        }

        /// <summary>
        /// A failure is traced and stops the writing of the remaining entries.
        /// </summary>
        public void WriteToRegistry()
        {
            try
            {
                using (RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software",
                        RegistryKeyPermissionCheck.ReadWriteSubTree))
                using (RegistryKey regCms = reg.CreateSubKey("MeltaZo",
                         RegistryKeyPermissionCheck.ReadWriteSubTree))
                using (RegistryKey regGaldato = regCms.CreateSubKey("GaldaTo"))
                {
                    // Entries are only written or overwritten here; removals are applied to the
                    // registry by TrimDeadVaults and RemoveVaultHistory.
                    foreach (string keyValue in this.Keys)
                    {
                        // The returned key is closed at once. Writing under the dictionary key
                        // keeps registry names and in-memory keys the same.
                        this[keyValue].CreateRegKey(regGaldato, keyValue).Close();
                    }
                }
            }  catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

        }

        /// <summary>
        /// Encodes the path the same way RegisterVault does and returns null when the key is
        /// unknown. Entries read from the registry are found only if their subkey name matches this
        /// encoding.
        /// </summary>
        public VaultHistory FindVault(string path)
        {
            string key = path.Replace('\\', '@').Replace('/', '@');

            if (ContainsKey(key))
            {
                return this[key];
            }

            return null;
        }

        /// <summary>
        /// Adds or replaces the entry for the encoded path. The name is the file name without
        /// extension ("C:\V\a.vlt" gives "a"), and the last access is today's short date in the
        /// current culture. VaultAdded is raised even when an entry is replaced, and only memory
        /// changes until WriteToRegistry runs.
        /// </summary>
        public VaultHistory RegisterVault(string path, UInt64 size, string driveLetter)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            string key = path.Replace('\\', '@').Replace('/', '@');

            VaultHistory result = new VaultHistory(name, path,
                size, driveLetter, DateTime.Now.ToShortDateString());
            this[key] = result;

            OnVaultAdded(result);

            return result;
        }

        public void RemoveVaultHistory(VaultHistory vault)
        {
            // The entry leaves memory and the registry, so it does not come back at the next start.
            string key = vault.Path.Replace('\\', '@').Replace('/', '@');

            // Only a key that was present is deleted from the registry and announced.
            // DeleteSubKeyTree with false does not throw when the subkey is missing.
            if (Remove(key))
            {
                using (RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software"))
                using (RegistryKey regCms = reg.CreateSubKey("MeltaZo"))
                using (RegistryKey regGaldato = regCms.CreateSubKey("GaldaTo"))
                    regGaldato.DeleteSubKeyTree(key, false);
                OnVaultRemoved(vault);
            }
        }

        /// <summary>
        /// Drops every entry whose file no longer exists, raising VaultRemoved for each and
        /// deleting its registry subkey. Registry errors are traced, but the in-memory removal
        /// stands.
        /// </summary>
        public void TrimDeadVaults()
        {
            using (RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software",
                    RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                using (RegistryKey regCms = reg.CreateSubKey("MeltaZo",
                         RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    using (RegistryKey regGaldato = regCms.CreateSubKey("GaldaTo"))
                    {
                        // Keys are copied first because removing from the dictionary while
                        // enumerating Keys throws InvalidOperationException.
                        List<string> keyList = new List<string>();
                        foreach (string keyValue in Keys)
                            keyList.Add(keyValue);

                        foreach (string keyValue in keyList)
                        {
                            // OnVaultRemoved runs handlers synchronously, and they may remove
                            // entries, so each key is checked again.
                            if (ContainsKey(keyValue))
                            {
                                VaultHistory vault = this[keyValue];

                                if (false == File.Exists(vault.Path))
                                {
                                    Remove(keyValue);
                                    // The event is raised before the subkey is deleted.
                                    OnVaultRemoved(vault);

                                    try
                                    {
                                        regGaldato.DeleteSubKeyTree(keyValue);
                                    }
                                    catch (ArgumentException argEx)
                                    {
                                        Trace.WriteLine(argEx.Message);
                                    }
                                    catch (System.Security.SecurityException secEx)
                                    {
                                        Trace.WriteLine(secEx.Message);
                                    }
                                    catch (UnauthorizedAccessException unauthEx)
                                    {
                                        Trace.WriteLine(unauthEx.Message);
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// While events are suspended, this only records that something changed; otherwise it
        /// raises VaultAdded, then VaultListChanged. Each handler is copied to a local before the
        /// null check, so an unsubscribe between the check and the call cannot leave it null.
        /// </summary>
        private void OnVaultAdded(VaultHistory vault)
        {
            if (_suspendEvents)
            {
                _queuedChanges = true;
                return;
            }

            EventHandler<VaultListChangedEventArgs> handler = VaultAdded;

            if (null != handler)
                handler(this, new VaultListChangedEventArgs(vault));

            EventHandler handlerListChanged = VaultListChanged;

            if (null != handlerListChanged)
                handlerListChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Same pattern as OnVaultAdded, raising VaultRemoved before VaultListChanged.
        /// </summary>
        private void OnVaultRemoved(VaultHistory vault)
        {
            if (_suspendEvents)
            {
                _queuedChanges = true;
                return;
            }

            EventHandler<VaultListChangedEventArgs> handler = VaultRemoved;

            if (null != handler)
                handler(this, new VaultListChangedEventArgs(vault));

            EventHandler handlerListChanged = VaultListChanged;

            if (null != handlerListChanged)
                handlerListChanged(this, EventArgs.Empty);
        }
    }
}
