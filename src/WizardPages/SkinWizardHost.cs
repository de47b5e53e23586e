/*
 * Hosts a multi-page wizard inside a rounded user control: pages are registered once into a panel,
 * and the Next, Previous and Cancel buttons move between them by list index. InitializePages
 * registers every page and binds the first page of each flow to a toolbar button, so SetToolBar
 * must run before the control loads; NavigateTo later writes each page title into the same content
 * frame. Forward moves ask NextPage, which routes through GetNextVaultPage or GetNextDevicePage
 * using the shared WizardData state and may call the engine to mount, dismount or change a
 * password. Back moves pop a stack of page indexes recorded on forward moves. Cancelling can pause
 * a running format to confirm, then leads to a cancelled page or back to the welcome page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.IO;

using Gfcs;
using Gfcs.Controls;
using Gfcs.Drawing;

using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.Components;

namespace MeltaZo.Encrypto.Configuration.WizardPages
{
    /// <summary>
    /// A UserControl that owns the page panel and the three bottom buttons. Its navigation state is
    /// the current page, the history stack and two maps between pages, types and indexes; the
    /// routing methods read that state and the navigation methods change it.
    /// </summary>
    public class SkinWizardHost : UserControl
    {
        private IContainer components;
        private Button btnCancel;
        private Button btnNext;
        private Button btnPrevious;
        private GroupBox gbWizardButtonDivider;
        private Panel panelPageHost;

        /// <summary>
        /// Both references come from SetToolBar. SetBeginFlowPageIndex writes button data into the
        /// toolbar during InitializePages, and NavigateTo writes every page title into the content
        /// frame, so both must be set before OnLoad runs Initialize and Navigate.
        /// </summary>
        private GaldaToToolBar _toolBar;
        private GaldaToContent _contentFrame;
        /// <summary>
        /// Lets a WizardHostButton value index the matching Button. ConfigureHostButtons fills it
        /// in the constructor, and SetButtonEnabledState and SetButtonVisibleState read it.
        /// </summary>
        private Button[] _buttons;
        /// <summary>
        /// The page now shown. It stays null until the first Navigate from OnLoad, and NextPage
        /// uses that null to start at the welcome page.
        /// </summary>
        private SkinWizardPageBase _currentPage;
        /// <summary>
        /// Tracks the current role of btnCancel. CancelInternal reads it, and the Finish value
        /// makes cancelling skip the whole cancel path.
        /// </summary>
        private CloseButtonType _closeButtonType;
        private string _cancelButtonText;
        private string _closeButtonText;
        private string _finishButtonText;
        /// <summary>
        /// _mainPage is the child hidden while a cover is shown and made visible again by
        /// HideCover. _coverPage is the cover currently added, or null when none is shown.
        /// </summary>
        private Control _mainPage;
        private Control _coverPage;
        /// <summary>
        /// Maps each registered page to its GeneralPage value. CurrentIndex reads it and
        /// ResetAllPageState walks its keys. It is created in Initialize, so ClearAllPages cannot
        /// run before Initialize has created it.
        /// </summary>
        private Dictionary<SkinWizardPageBase, GeneralPage> _pageTypeByPage;
        /// <summary>
        /// Registered pages in registration order. A page's position in this list is the index that
        /// navigation, button states and the history stack all use.
        /// </summary>
        private Collection<SkinWizardPageBase> _pages = new Collection<SkinWizardPageBase>();
        /// <summary>
        /// Name/value properties. LoadExternalProperties fills it from the optional installdata.dat
        /// file when the control loads.
        /// </summary>
        private WizardPropertiesDictionary _properties = new WizardPropertiesDictionary();
        /// <summary>
        /// Title used when the current page has an empty Title. NavigateTo falls back to it and
        /// also passes it to the content frame.
        /// </summary>
        private string _defaultTitle = string.Empty;

        /// <summary>
        /// Designer setup must come first. ConfigureHostButtons copies the button references into
        /// _buttons, and before InitializeComponent those fields are still null.
        /// </summary>
        public SkinWizardHost()
        {
            InitializeComponent();
            ConfigureHostButtons();

        }

        /// <summary>
        /// Releases the designer container when disposing. Child controls, including the registered
        /// pages still in the panel, are disposed by the base Control implementation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.gbWizardButtonDivider = new System.Windows.Forms.GroupBox();
            this.panelPageHost = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(477, 292);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Location = new System.Drawing.Point(396, 292);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "&Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPrevious
            // 
            this.btnPrevious.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrevious.Location = new System.Drawing.Point(315, 292);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new System.Drawing.Size(75, 23);
            this.btnPrevious.TabIndex = 2;
            this.btnPrevious.Text = "&Previous";
            this.btnPrevious.UseVisualStyleBackColor = true;
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // gbWizardButtonDivider
            // 
            this.gbWizardButtonDivider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbWizardButtonDivider.Location = new System.Drawing.Point(7, 276);
            this.gbWizardButtonDivider.Name = "gbWizardButtonDivider";
            this.gbWizardButtonDivider.Size = new System.Drawing.Size(545, 10);
            this.gbWizardButtonDivider.TabIndex = 3;
            this.gbWizardButtonDivider.TabStop = false;
            // 
            // panelPageHost
            // 
            this.panelPageHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPageHost.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelPageHost.Location = new System.Drawing.Point(3, 3);
            this.panelPageHost.Name = "panelPageHost";
            this.panelPageHost.Size = new System.Drawing.Size(549, 267);
            this.panelPageHost.TabIndex = 4;
            // 
            // SkinWizardHost
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.Controls.Add(this.panelPageHost);
            this.Controls.Add(this.gbWizardButtonDivider);
            this.Controls.Add(this.btnPrevious);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnCancel);
            this.Name = "SkinWizardHost";
            this.Size = new System.Drawing.Size(555, 318);
            this.ResumeLayout(false);

        }

        #endregion

        #region Form Overrides

        /// <summary>
        /// At runtime the pages are built, external properties are loaded, and Navigate(true) with
        /// no current page lands on the welcome page through NextPage. In design mode that whole
        /// sequence is skipped, and only the cancel button setup below runs.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!this.DesignMode)
            {
                Initialize();

                LoadExternalProperties();

                Navigate(true);
            }
            // The cancel text is written directly because the CloseButtonType setter returns early
            // when the type is unchanged, so it may never have put this text on the button.
            btnCancel.Text = _cancelButtonText;
            btnCancel.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Clips the control to a rounded rectangle with corner radius 10 each time its size
        /// changes, so the rounded corners follow the new bounds.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            System.Drawing.Drawing2D.GraphicsPath grPath = ExtendedGraphics.GetRoundedRect(
                ClientRectangle, 10);

            // The old region is detached from the control before it is disposed, so the control
            // never holds a disposed region. The path is released once the new Region has been
            // built from it.
            Region oldRegion = this.Region;
            this.Region = null;
            if (oldRegion != null)
                oldRegion.Dispose();
            this.Region = new Region(grPath);
            grPath.Dispose();

            base.OnSizeChanged(e);
        }
        #endregion

        #region public methods

        /// <summary>
        /// Must be called before the control loads. InitializePages registers toolbar button data
        /// and NavigateTo sets titles through these two references, and either call fails while
        /// they are null.
        /// </summary>
        public void SetToolBar(GaldaToToolBar toolBar, GaldaToContent content)
        {
            _toolBar = toolBar;
            _contentFrame = content;
        }

        /// <summary>
        /// Returns the cover added by AddCover, or null after HideCover or before any cover is
        /// added.
        /// </summary>
        public Control GetCover()
        {
            return _coverPage;
        }



        /// <summary>
        /// Shows a cover that fills the whole control. The first child in the Controls collection
        /// is saved as the main page and hidden. A previous cover is removed only after the new one
        /// has been added, and the new cover replaces it as _coverPage.
        /// </summary>
        public void AddCover(UserControl cover)
        {
            cover.Dock = DockStyle.Fill;

            if (this.HasChildren)
                _mainPage = this.Controls[0];
            else
                _mainPage = null;

            this.Controls.Add(cover);
            if (_coverPage != null)
                this.Controls.Remove(_coverPage);
            _coverPage = cover;
            if (_mainPage != null)
                _mainPage.Visible = false;
        }

        /// <summary>
        /// Reverses AddCover. The saved main page becomes visible again, and the cover is removed
        /// from the controls and forgotten.
        /// </summary>
        public void HideCover()
        {
            if (_mainPage != null)
                _mainPage.Visible = true;

            this.Controls.Remove(_coverPage);
            _coverPage = null;

        }

        /// <summary>
        /// Indexes of pages left by forward navigation, most recent on top. PreviousPage pops it to
        /// go back and ClearHistory empties it. Example: Welcome (0) → MountVault (19) →
        /// MountSelectDriveLetter leaves [0, 19], so Previous returns to 19 and then to 0.
        /// </summary>
        private Stack<int> _pageHistory = new Stack<int>();

        /// <summary>
        /// Return the collection of current wizard pages.
        /// </summary>
        public Collection<SkinWizardPageBase> Pages
        {
            get
            {
                return _pages;
            }
        }

        /// <summary>
        /// Return the current active wizard page;
        /// </summary>
        public SkinWizardPageBase CurrentPage
        {
            get
            {
                return _currentPage;
            }

        }

        /// <summary>
        /// Return the current wizard page index.
        /// </summary>
        public GeneralPage CurrentIndex
        {
            // Looks up the current page's GeneralPage. With no current page the dictionary lookup
            // throws, so NextPage checks CurrentPage for null before reading this property.
            get
            {
                return _pageTypeByPage[_currentPage];
            }
        }

        /// <summary>
        /// Gets collection of dynamic wizard properties.
        /// </summary>
        public WizardPropertiesDictionary Properties
        {
            get
            {
                return _properties;
            }
        }

        /// <summary>
        /// Gets or sets the default string for the wizard host title.
        /// </summary>
        public string DefaultTitle
        {
            get
            {
                return _defaultTitle;
            }
            set
            {
                _defaultTitle = value;
            }
        }

        /// <summary>
        /// The Text value for the "Next" button.
        /// </summary>
        public string NextButtonText
        {
            // Reads and writes btnNext.Text directly. The Cancel, Close and Finish texts work
            // differently: they are stored in fields and reach the button only when
            // CloseButtonType changes.
            get
            {
                return btnNext.Text;
            }
            set
            {
                btnNext.Text = value;
            }
        }

        /// <summary>
        /// The Text value for the "Previous" button.
        /// </summary>
        public string PreviousButtonText
        {
            get
            {
                return btnPrevious.Text;
            }
            set
            {
                btnPrevious.Text = value;
            }
        }

        /// <summary>
        /// The Text value for the "Cancel" button.
        /// </summary>
        public string CancelButtonText
        {
            // The value is only stored here. The button shows it when CloseButtonType switches to
            // Cancel, or when OnLoad writes it.
            get
            {
                return _cancelButtonText;
            }
            set
            {
                _cancelButtonText = value;
            }
        }

        /// <summary>
        /// The Text value for the "Close" button.
        /// </summary>
        public string CloseButtonText
        {
            get
            {
                return _closeButtonText;
            }
            set
            {
                _closeButtonText = value;
            }
        }

        /// <summary>
        /// The Text value for the "Finish" button.
        /// </summary>
        public string FinishButtonText
        {
            get
            {
                return _finishButtonText;
            }
            set
            {
                _finishButtonText = value;
            }
        }

        /// <summary>
        /// The display text/behavior of the close button. When selected Cancel or Close, the text will be updated as well.
        /// </summary>
        public CloseButtonType CloseButtonType
        {
            get
            {
                return _closeButtonType;
            }
            set
            {
                // Because an unchanged value returns here, a new CancelButtonText, CloseButtonText
                // or FinishButtonText reaches the button only at the next change of type.
                if (_closeButtonType == value)
                    // no change required
                    return;

                // set the text and behavior based on the type
                _closeButtonType = value;
                // Cancel gives the button DialogResult.Cancel, while Close and Finish both give
                // DialogResult.OK, so a parent form shown as a dialog closes with that result when
                // btnCancel is clicked. The same click also runs CancelInternal.
                switch (_closeButtonType)
                {
                    case CloseButtonType.Cancel:
                        btnCancel.Text = _cancelButtonText;
                        btnCancel.DialogResult = DialogResult.Cancel;
                        break;

                    case CloseButtonType.Close:
                        btnCancel.Text = _closeButtonText;
                        btnCancel.DialogResult = DialogResult.OK;
                        break;

                    case CloseButtonType.Finish:
                        btnCancel.Text = _finishButtonText;
                        btnCancel.DialogResult = DialogResult.OK;
                        break;

                    default:
                        throw new InvalidEnumArgumentException("type", (int)value, typeof(CloseButtonType));
                }
            }
        }

        /// <summary>
        /// The page/type dictionary must exist before InitializePages, because its ClearAllPages
        /// call clears that dictionary. The button captions are loaded from resources before any
        /// page is shown. Calling Initialize again rebuilds every page with new instances.
        /// </summary>
        public void Initialize()
        {
            _pageTypeByPage = new Dictionary<SkinWizardPageBase, GeneralPage>();

            NextButtonText = MeltaZo.Encrypto.Configuration.Properties.Resources.ButtonTextNext;
            PreviousButtonText = MeltaZo.Encrypto.Configuration.Properties.Resources.ButtonTextPrevious;
            CancelButtonText = MeltaZo.Encrypto.Configuration.Properties.Resources.ButtonTextCancel;
            FinishButtonText = MeltaZo.Encrypto.Configuration.Properties.Resources.ButtonTextFinish;
            CloseButtonText = MeltaZo.Encrypto.Configuration.Properties.Resources.ButtonTextClose;

            InitializePages();
        }

        /// <summary>
        /// Each registration appends one page, so the order of these calls decides the indexes.
        /// ClearAllPages empties the list, Welcome becomes index 0, and the 37 registrations end
        /// with ChangePasswordFailure at index 36, the last page. CancelPage, OnCanceling and
        /// PreviousPage compare or cast indexes against GeneralPage values, so moving, adding or
        /// removing a registration changes which pages those checks match.
        /// </summary>
        void InitializePages()
        {
            ClearAllPages();

            // The explicit cast throws if the parent form is of another type. The format progress
            // page receives this interface.
            CEInterface ceInterface = (CEInterface)ParentForm;

            SetPageIndex(GeneralPage.Welcome, new WizardWelcome());

            SetPageIndex(GeneralPage.EncryptListDrives, new WizardGeneralSelectDevice(SelectDeviceType.Encryptable, false, false));
            SetPageIndex(GeneralPage.EncryptCryptoSettings, new WizardEncryptCryptoSettings());
            SetPageIndex(GeneralPage.EncryptDeviceValidation, new WizardEncryptDeviceValidation());
            SetPageIndex(GeneralPage.EncryptVaultValidation, new WizardEncryptVaultValidation());
            SetPageIndex(GeneralPage.EncryptCreatePassword, new WizardGeneralCreatePassword(CredentialType.Main));
            SetPageIndex(GeneralPage.EncryptCreateAdminPassword, new WizardGeneralCreatePassword(CredentialType.Admin));
            SetPageIndex(GeneralPage.EncryptSetupCustodial, new WizardEncryptSetupCustodialQuery());
            SetPageIndex(GeneralPage.EncryptCustodialPassword1, new WizardGeneralCreatePassword(CredentialType.Custodial, 1));
            SetPageIndex(GeneralPage.EncryptCustodialPassword2, new WizardGeneralCreatePassword(CredentialType.Custodial, 2));
            SetPageIndex(GeneralPage.EncryptFormatDevice, new WizardEncryptFormatDevice());
            SetPageIndex(GeneralPage.EncryptFormatVault, new WizardEncryptFormatVault());
            SetPageIndex(GeneralPage.EncryptFormatProgress, new WizardGeneralProgress(ceInterface));

            SetPageIndex(GeneralPage.EncryptFormattingSuccess, new WizardEncryptFormattingSuccess());
            SetPageIndex(GeneralPage.EncryptFormattingDeviceFailure, new WizardEncryptFormatCancelled(WizardEncryptFormatCancelled.FormatAbortType.Error));
            SetPageIndex(GeneralPage.EncryptFormattingVaultFailure, new WizardEncryptFormatCancelled(WizardEncryptFormatCancelled.FormatAbortType.Error));
            SetPageIndex(GeneralPage.EncryptFormatDeviceCancelled, new WizardEncryptFormatCancelled(WizardEncryptFormatCancelled.FormatAbortType.Cancel));
            SetPageIndex(GeneralPage.EncryptFormatVaultCancelled, new WizardEncryptFormatCancelled(WizardEncryptFormatCancelled.FormatAbortType.Cancel));


            // Basic edition binds the Create toolbar button to the upgrade page, used both as
            // start page and as flyover, and passes false for showWizardButtonOnPageClick. Other
            // editions get the create-vault page and its flyover. Either way EncryptCreateVault
            // keeps the same index, so routing does not change.
            if (Capabilities.Instance.License.Edition == ProductEdition.Basic)
                SetBeginFlowPageIndex(GeneralPage.EncryptCreateVault, new WizardUpdateToProfessionalPage(), SecureToolbarCode.Create, new WizardUpdateToProfessionalPage(), false);
            else
                SetBeginFlowPageIndex(GeneralPage.EncryptCreateVault, new WizardEncryptCreateVault(), SecureToolbarCode.Create, new WizardFlyoverEncryptVault(), true);

            // These flow starts use the shorter overload, which passes true for
            // showWizardButtonOnPageClick.
            SetBeginFlowPageIndex(GeneralPage.MountVault, new WizardMountVault(), SecureToolbarCode.Mount, new WizardFlyoverMountVault());
            SetBeginFlowPageIndex(GeneralPage.DismountListDrives, new WizardGeneralSelectDevice(SelectDeviceType.Mounted, false, false), SecureToolbarCode.Dismount, new WizardFlyoverDismountVault());
            SetBeginFlowPageIndex(GeneralPage.SystemSettings, new WizardSettingsMain(), SecureToolbarCode.Settings, new WizardFlyoverSettings());

            SetBeginFlowPageIndex(GeneralPage.ChangeVaultPassword, new WizardChangeVaultPassword(), SecureToolbarCode.ChangePassphrase, new WizardFlyoverChangePassphrase());


            // Mount Device/Vault
            SetPageIndex(GeneralPage.MountListDrives, new WizardGeneralSelectDevice(SelectDeviceType.Mountable, false, false));
            SetPageIndex(GeneralPage.MountSelectDriveLetter, new WizardMountSelectDriveLetter());
            SetPageIndex(GeneralPage.MountMainPassword, new WizardGeneralEnterMainPassword());
            // MountMainPassword and MountAdminPassword are two separate instances of the same page
            // class, registered under different types.
            SetPageIndex(GeneralPage.MountAdminPassword, new WizardGeneralEnterMainPassword());
            SetPageIndex(GeneralPage.MountCustodialPasswords, new WizardGeneralCustodialPasswordPrompt());
            SetPageIndex(GeneralPage.MountSuccess, new WizardMountSuccessful());
            SetPageIndex(GeneralPage.MountFailure, new WizardMountFailure());

            // dismount device/vault
            SetPageIndex(GeneralPage.DismountSuccess, new WizardDismountSuccess(MeltaZo.Encrypto.Configuration.Properties.Resources.TitleVaultLock, MeltaZo.Encrypto.Configuration.Properties.Resources.VaultDismountSuccess));
            // DismountFailure uses its own instance of the mount failure page class.
            SetPageIndex(GeneralPage.DismountFailure, new WizardMountFailure());

            // change password device/vault    
            SetPageIndex(GeneralPage.ChangePasswordListDrives, new WizardGeneralSelectDevice(SelectDeviceType.Mountable, true, false));
            SetPageIndex(GeneralPage.ChangePasswordChangePassword, new WizardChangePasswordChangePassword());
            SetPageIndex(GeneralPage.ChangePasswordDeviceSuccess, new WizardGeneralResult(WizardGeneralResultType.ChangePasswordDeviceSuccess));
            SetPageIndex(GeneralPage.ChangePasswordVaultSuccess, new WizardGeneralResult(WizardGeneralResultType.ChangePasswordVaultSuccess));
            SetPageIndex(GeneralPage.ChangePasswordFailure, new WizardGeneralResult(WizardGeneralResultType.ChangePasswordFailure));

        }

        #region Page Index Code

        /// <summary>
        /// Add a page to the collection of wizard pages.
        /// </summary>
        public int AddPage(SkinWizardPageBase page, GeneralPage pageType)
        {
            // Rejects null and any page already owned by a host, so each page object can be
            // registered only once. The page is hidden and docked before it joins the panel. Its
            // index is the list position it receives: with 5 pages already added, the new page
            // gets 5, and SetParentInternal hands it this host and that index.
            if (page == null)
                throw new ArgumentNullException("page");

            if (page.ParentHost != null)
                throw new GfcsException();

            _pageTypeByPage[page] = pageType;

            page.Visible = false;
            page.Dock = DockStyle.Fill;
            panelPageHost.Controls.Add(page);
            _pages.Add(page);
            int index = _pages.Count - 1;
            page.SetParentInternal(this, index);
            return index;
        }

        /// <summary>
        /// Reverse map from GeneralPage to list index, used by GetPageIndex for all routing.
        /// Registering a type twice would overwrite the earlier index, while both pages stay in
        /// _pages and the panel.
        /// </summary>
        Dictionary<GeneralPage, int> _pageIndexByType = new Dictionary<GeneralPage, int>();
        /// <summary>
        /// Sets the given page to the given index without checking to see if there are pages or collision indexes
        /// </summary>
        int SetPageIndex(GeneralPage pageType, SkinWizardPageBase page)
        {
            int index = AddPage(page, pageType);

            _pageIndexByType[pageType] = index;

            return index;

        }

        /// <summary>
        /// Clears all pages from the wizard.
        /// </summary>
        public void ClearAllPages()
        {
            // Empties all four page structures together, so neither map can point at a page that
            // is no longer listed. The navigation history and the current page are left as they
            // are.
            _pageTypeByPage.Clear();
            panelPageHost.Controls.Clear();
            _pages.Clear();
            _pageIndexByType.Clear();
        }

        /// <summary>
        /// Calls ResetState once on each registered page. Flyover pages are not keys of this map,
        /// so they are not reset here.
        /// </summary>
        public void ResetAllPageState()
        {
            foreach (SkinWizardPageBase page in _pageTypeByPage.Keys)
                page.ResetState();
        }

        /// <summary>
        /// Overload that passes true for showWizardButtonOnPageClick.
        /// </summary>
        int SetBeginFlowPageIndex(GeneralPage pageType, SkinWizardPageBase startPage, SecureToolbarCode toolbarCode, SkinWizardPageBase flyOverPage)
        {
            return SetBeginFlowPageIndex(pageType, startPage, toolbarCode, flyOverPage, true);
        }

        /// <summary>
        /// Registers the start page of a flow and ties a toolbar button to it. The button data
        /// carries the page's index, its flyover page and the flag. The flyover gets this host with
        /// index -1 because it is not added to _pages or the panel here. _toolBar must already be
        /// set.
        /// </summary>
        int SetBeginFlowPageIndex(GeneralPage pageType, SkinWizardPageBase startPage, SecureToolbarCode toolbarCode, SkinWizardPageBase flyOverPage, Boolean showWizardButtonOnPageClick)
        {
            int index = SetPageIndex(pageType, startPage);

            _toolBar.SetButtonData(toolbarCode, new SecureToolbarButtonData(index, flyOverPage, showWizardButtonOnPageClick));

            flyOverPage.SetParentInternal(this, -1);

            return index;
        }

        #endregion

        /// <summary>
        /// Every routing result goes through this lookup. A type that InitializePages never
        /// registered throws KeyNotFoundException.
        /// </summary>
        int GetPageIndex(GeneralPage pageType)
        {
            return _pageIndexByType[pageType];
        }
        #region Button state methods

        /// <summary>
        /// Indexes _buttons by the enum value, then recomputes which button the form's Enter key
        /// triggers.
        /// </summary>
        public void SetButtonEnabledState(WizardHostButton button, bool enabled)
        {
            _buttons[(int)button].Enabled = enabled;

            UpdateDefaultButtonState();
        }

        /// <summary>
        /// Only visibility changes here. The accept button is recomputed at the next call that
        /// updates an enabled state.
        /// </summary>
        public void SetButtonVisibleState(WizardHostButton button, bool visible)
        {
            _buttons[(int)button].Visible = visible;
        }

        /// <summary>
        /// Enables/disables the next button.
        /// </summary>
        public void EnableNextButton(bool enabled)
        {
            btnNext.Enabled = enabled;

            UpdateDefaultButtonState();
        }

        /// <summary>
        /// Enables/disables the back button.
        /// </summary>
        public void EnableBackButton(bool enabled)
        {
            btnPrevious.Enabled = enabled;

            UpdateDefaultButtonState();
        }

        /// <summary>
        /// Enables/disables the cancel button.
        /// </summary>
        public void EnableCancelButton(bool enabled)
        {
            btnCancel.Enabled = enabled;

            UpdateDefaultButtonState();
        }

        /// <summary>
        /// Sets the visibility of the buttons at the bottom of the wizard host.
        /// Note: This does NOT change the visibility of the cancel button.
        /// </summary>
        public void ShowWizardButtons(bool visible)
        {
            btnNext.Visible = visible;
            btnPrevious.Visible = visible;
            gbWizardButtonDivider.Visible = visible;
        }

        /// <summary>
        /// Sets the visibility of the cancel button at the bottom of the wizard host.
        /// </summary>
        public void ShowCancelButton(bool visible)
        {
            // Marshals to the UI thread when called from another thread. Invoke blocks the caller
            // until the button has been updated.
            if (this.InvokeRequired)
            {
                CancelButtonHandler del = new CancelButtonHandler(ShowCancelButton);
                this.Invoke(del, visible);
                return;
            }
            btnCancel.Visible = visible;
        }

        /// <summary>
        /// Matches the signature of ShowCancelButton so the method can be passed to Invoke.
        /// </summary>
        delegate void CancelButtonHandler(bool visible);

        #endregion

        /// <summary>
        /// Moves to the next page if the next button is enabled.
        /// </summary>
        public void NavigateNext()
        {
            // Programmatic Next honours the same gate as clicking the button, so a page that
            // disabled Next cannot be skipped this way.
            if (!btnNext.Enabled)
                return;

            Navigate(true);
        }

        public virtual void ResetDefaults()
        {
        }

        /// <summary>
        /// Moves to the previous page.
        /// </summary>
        public void NavigateBack()
        {
            // Does not check btnPrevious.Enabled. PreviousPage decides the target, including the
            // case where the history is empty.
            Navigate(false);
        }

        /// <summary>
        /// Clears the page navigation history.
        /// </summary>
        public void ClearHistory()
        {
            // After clearing, Previous falls back to the index just below the current page until a
            // forward move records history again.
            _pageHistory.Clear();
        }

        /// <summary>
        /// Moves the focus to the page host panel.
        /// </summary>
        public void FocusToPage()
        {
            // Gives the panel both keyboard focus and the ActiveControl role, so the page panel
            // becomes the active control within this host.
            panelPageHost.Focus();
            this.ActiveControl = panelPageHost;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Navigate asks the current page to validate before moving forward.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            Navigate(true);
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            Navigate(false);
        }

        /// <summary>
        /// Runs in addition to the DialogResult that CloseButtonType gave the button.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            CancelInternal();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Reads optional name/value settings from installdata.dat in the executable's folder. A
        /// missing file, an IO failure or malformed XML leaves Properties untouched, because
        /// loading fails before any value is set.
        /// </summary>
        private void LoadExternalProperties()
        {
            string exeDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            string configFile = Path.Combine(exeDirectory, "installdata.dat");
            if (!File.Exists(configFile))
                return;

            XmlDocument configXml = new XmlDocument();
            // With no resolver, external resources referenced by the file are not fetched while it
            // loads.
            configXml.XmlResolver = null;
            try
            {
                configXml.Load(configFile);
            }
            catch (IOException)
            {
                // just swallow the exception
                return;
            }
            catch (XmlException)
            {
                return;
            }


            // Each Settings/Properties/Property element passes its name and value attributes to
            // Properties, in document order.
            XmlNodeList properties = configXml.SelectNodes("Settings/Properties/Property");

            if (properties != null)
            {
                foreach (XmlElement node in properties)
                {
                    Properties.SetValue(node.GetAttribute("name"), node.GetAttribute("value"));
                }
            }
        }

        /// <summary>
        /// The form found by the first successful lookup, reused afterwards. It stays null until
        /// the control sits on a form.
        /// </summary>
        Form _hostForm;

        /// <summary>
        /// Enter triggers the first button that is both visible and enabled, checked in the order
        /// Next, Previous, Cancel; if none qualifies, the form gets no accept button. Before the
        /// control has a form, the method does nothing.
        /// </summary>
        private void UpdateDefaultButtonState()
        {
            if (_hostForm == null)
            {
                _hostForm = this.FindForm();
                if (_hostForm == null)
                    return;
            }

            if (btnNext.Visible && btnNext.Enabled)
                _hostForm.AcceptButton = btnNext;
            else if (btnPrevious.Visible && btnPrevious.Enabled)
                _hostForm.AcceptButton = btnPrevious;
            else if (btnCancel.Visible && btnCancel.Enabled)
                _hostForm.AcceptButton = btnCancel;
            else
                _hostForm.AcceptButton = null;
        }

        /// <summary>
        /// Call to perform normal cancel operation where WIZARD does teardown or navigation
        /// to the cancel page.
        /// </summary>
        public void CancelInternal()
        {
            // When the button reads Finish, cancelling only tells the current page it is being
            // left forwards and stays on it. No veto, cancel notification or navigation happens in
            // that case.
            if (_closeButtonType == CloseButtonType.Finish)
            {
                if (_currentPage != null)
                    _currentPage.OnNavigateAway(true);
                return;
            }

            // Two vetoes run in order: the host's OnCanceling, which may prompt during formatting,
            // and then the page's CanCancel. The page gets OnCancel only when both allow it.
            if (OnCanceling() == false)
                // cancel is being overriden
                return;

            if (_currentPage != null)
            {
                if (_currentPage.CanCancel() == false)
                    return;
            }

            if (_currentPage != null)
                _currentPage.OnCancel();

            // A CancelPage of -1 means the welcome page is already current, so nothing moves.
            // Otherwise the public NavigateTo hides the current page before showing the target,
            // and the toolbar selection is cleared.
            int pageIndex = this.CancelPage;

            if (pageIndex == -1)
                return;

            NavigateTo(pageIndex);

            if (_toolBar != null)
                _toolBar.ClearToolbarSelectedButton(null, false);
        }


        /// <summary>
        /// Shared by the buttons, NavigateNext and NavigateBack. The page validates (forward only),
        /// is hidden and is told it is being left before NextPage or PreviousPage runs.
        /// _currentPage still refers to it while the target is computed, so routing sees whatever
        /// it stored in WizardData on leaving. A failed CanValidate returns with nothing changed.
        /// </summary>
        protected void Navigate(bool next)
        {
            if (_currentPage != null)
            {
                // we're navigating from a valid page

                // check to see if the page is ready for navigation
                if (next && _currentPage.CanValidate() == false)
                    return;

                // hide the current page
                _currentPage.Visible = false;

                // notify the page that we're navigating away from it
                _currentPage.OnNavigateAway(next);
                if (next)
                {
                    // Only forward moves are recorded. Going back never pushes, so repeated
                    // Previous walks the stack down toward the first page visited.
                    _pageHistory.Push(_currentPage.Index);
                }
            }

            // The target is computed after the old page was notified. If the routing throws, the
            // old page has already been hidden and told it was left.
            int index;

            // determine the index of the page we want to navigate to
            if (next == true)
            {
                index = this.NextPage;
            }
            else
            {
                index = this.PreviousPage;
            }
            // navigate to the desired page
            NavigateTo(index, next);
        }

        /// <summary>
        /// Public entry used for jumps such as cancelling. It hides the current page without
        /// calling OnNavigateAway or recording history, then shows the target as a forward arrival.
        /// </summary>
        public void NavigateTo(int pageIndex)
        {
            if (_currentPage != null)
            {
                if (_currentPage.Visible)
                    _currentPage.Visible = false;
            }

            NavigateTo(pageIndex, true);
        }

        /// <summary>
        /// Navigate to the page at the given index.
        /// </summary>
        void NavigateTo(int pageIndex, bool next)
        {
            // Accepts only 0 to Count-1. With the 37 registered pages, an index of 37 or -1 throws
            // before any state changes.
            if (pageIndex < 0 || pageIndex >= _pages.Count)
                throw new ArgumentOutOfRangeException("pageIndex");

            _currentPage = _pages[pageIndex];

            // Puts a page back into the panel if something removed it after registration.
            if (_currentPage.Parent == null)
                panelPageHost.Controls.Add(_currentPage);

            // update previous/next button state
            btnPrevious.Enabled = (pageIndex > 0);
            // Button states follow list position, not routing. Next is disabled only at the last
            // index, 36, and Previous only at index 0 (Welcome). NextPage may still route
            // somewhere else.
            btnNext.Enabled = (pageIndex < (_pages.Count - 1));

            // determine if what the cancel button should be displayed as
            if (pageIndex == (_pages.Count - 1))
                // this is the last page
                CloseButtonType = CloseButtonType.Finish;
            else
            {
                // not the last page
                if (_closeButtonType != CloseButtonType.Cancel)
                    CloseButtonType = CloseButtonType.Cancel;
            }

            // Focus goes to Next before OnNavigatedTo, so a page that moves focus while it is
            // being shown keeps its choice.
            btnNext.Focus();

            // notify the page that we're navigating to it
            _currentPage.OnNavigatedTo(next);

            // make the page visible
            _currentPage.Visible = true;

            // set the title of the host
            if (_currentPage.Title.Length == 0)
            {
                // An empty page title falls back to DefaultTitle. Either way the host text is
                // mirrored into the content frame set by SetToolBar.
                this.Text = _defaultTitle;
                _contentFrame.SetTitle(this.Text);
            }
            else
            {
                this.Text = _currentPage.Title;
                _contentFrame.SetTitle(this.Text);
            }
        }

        /// <summary>
        /// Create the collection of buttons on the bottom of the control
        /// for easy indexing.
        /// </summary>
        void ConfigureHostButtons()
        {
            // Array slots are the WizardHostButton values, so Back, Next and Cancel must be 0 to 2
            // to fit the three slots.
            _buttons = new Button[3];
            _buttons[(int)WizardHostButton.Back] = btnPrevious;
            _buttons[(int)WizardHostButton.Next] = btnNext;
            _buttons[(int)WizardHostButton.Cancel] = btnCancel;
        }


        /// <summary>
        /// Cancelling while the format is running pauses the format first and asks the user. The
        /// answer is passed to EndPauseFormat, and true lets the cancel continue.
        /// </summary>
        public virtual Boolean OnCanceling()
        {
            // Only the format progress page is guarded. The format is paused, the user is asked
            // with No as the default button so Enter keeps formatting, and EndPauseFormat receives
            // the answer. On every other page the cancel goes ahead at once.
            if (this.CurrentPage.Index == (int)GeneralPage.EncryptFormatProgress)
            {
                bool wasCanceled = false;
                WizardGeneralProgress progressPage = (WizardGeneralProgress)CurrentPage;
                progressPage.BeginPauseFormat();

                if (!wasCanceled)
                {
                    string message = "Are you sure you wish to cancel the format?";
                    DialogResult result = MessageBox.Show(this, message, "Cancel", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                    wasCanceled = (result == DialogResult.Yes);
                }

                progressPage.EndPauseFormat(wasCanceled);

                return wasCanceled;
            }
            return true;
        }

        protected virtual Int32 CancelPage
        {
            get
            {
                // From the progress page, the cancelled page matching WizardData's FlowType is
                // chosen; for Device that is EncryptFormatDeviceCancelled at index 16. From any
                // page other than Welcome the target is Welcome. On Welcome, -1 tells
                // CancelInternal to stay. The enum values are returned directly as indexes.
                if (CurrentPage.Index == (int)GeneralPage.EncryptFormatProgress)
                {
                    return (WizardData.Instance.FlowType == FlowType.Device) ? (int)GeneralPage.EncryptFormatDeviceCancelled : (int)GeneralPage.EncryptFormatVaultCancelled;
                }
                else if (CurrentPage.Index != (int)GeneralPage.Welcome)
                    return (int)GeneralPage.Welcome;
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Forward routing for vault files, keyed by the GeneralPage of the page being left. Most
        /// cases only return an index. Some also change WizardData (current credential, cached
        /// password), clear the toolbar selection, or call the engine to mount, dismount or change
        /// a password, so each call has effects; Navigate makes one call per forward move.
        /// </summary>
        protected int GetNextVaultPage(GeneralPage currentPage)
        {
            // Which password pages appear depends on these three Active flags, read once at the
            // start of each call.
            bool mainActive = WizardData.Instance.CredentialSettings[CredentialType.Main].Active;
            bool adminActive = WizardData.Instance.CredentialSettings[CredentialType.Admin].Active;
            bool custodialActive = WizardData.Instance.CredentialSettings[CredentialType.Custodial].Active;


            switch (currentPage)
            {
                case GeneralPage.Welcome:
                    // The welcome page branches on the flow path chosen in WizardData. An unknown
                    // path throws InvalidOperationException.
                    switch (WizardData.Instance.FlowPath)
                    {
                        case FlowPath.Encrypt:
                            return GetPageIndex(GeneralPage.EncryptCreateVault);
                        case FlowPath.Mount:
                            return GetPageIndex(GeneralPage.MountVault);
                        case FlowPath.Dismount:
                            return GetPageIndex(GeneralPage.DismountListDrives);
                        case FlowPath.Settings:
                            return GetPageIndex(GeneralPage.SystemSettings);
                        case FlowPath.ChangePassword:
                            return GetPageIndex(GeneralPage.ChangeVaultPassword);
                        default:
                            throw new InvalidOperationException("Unhandled Flowpath:" + WizardData.Instance.FlowPath.ToString());
                    }

                case GeneralPage.EncryptCreateVault:
                    // Credential chain for a new vault: main, then admin, then custodial, skipping
                    // inactive ones, then formatting. Example: main off, admin and custodial on
                    // gives CreateVault → CreateAdminPassword → SetupCustodial. With all three off
                    // there is no next page and an exception is thrown. CurrentCredential starts
                    // as the main credential in every case.
                    WizardData.Instance.CurrentCredential = WizardData.Instance.Credentials.MainCredential;

                    if (mainActive)
                        return GetPageIndex(GeneralPage.EncryptCreatePassword);
                    else if (adminActive)
                        return GetPageIndex(GeneralPage.EncryptCreateAdminPassword);
                    else if (custodialActive)
                        return GetPageIndex(GeneralPage.EncryptSetupCustodial);
                    else
                        throw new InvalidOperationException("None of the credential types are active.");

                case GeneralPage.EncryptCreatePassword:
                    if (adminActive)
                        return GetPageIndex(GeneralPage.EncryptCreateAdminPassword);
                    else if (custodialActive)
                        return GetPageIndex(GeneralPage.EncryptSetupCustodial);
                    else
                        return GetPageIndex(GeneralPage.EncryptFormatProgress);

                case GeneralPage.EncryptCreateAdminPassword:
                    if (custodialActive)
                        return GetPageIndex(GeneralPage.EncryptSetupCustodial);
                    else
                        return GetPageIndex(GeneralPage.EncryptFormatProgress);

                case GeneralPage.EncryptSetupCustodial:
                    // Choosing custodial setup leads through both custodial password pages, and
                    // CurrentCredential is set to the credential each page edits before it is
                    // shown. Declining goes straight to format progress.
                    if (WizardData.Instance.SetupCustodial)
                    {
                        WizardData.Instance.CurrentCredential = WizardData.Instance.Credentials.CustodialCredential1;
                        return GetPageIndex(GeneralPage.EncryptCustodialPassword1);
                    }
                    else
                        return GetPageIndex(GeneralPage.EncryptFormatProgress);

                case GeneralPage.EncryptCustodialPassword1:
                    WizardData.Instance.CurrentCredential = WizardData.Instance.Credentials.CustodialCredential2;
                    return GetPageIndex(GeneralPage.EncryptCustodialPassword2);

                case GeneralPage.EncryptCustodialPassword2:
                    return GetPageIndex(GeneralPage.EncryptFormatProgress);

                case GeneralPage.EncryptCryptoSettings:
                    return GetPageIndex(GeneralPage.EncryptFormatVault);

                // Vault cancel and failure pages lead back to Welcome and clear the selected
                // toolbar button.
                case GeneralPage.EncryptFormatVaultCancelled:
                case GeneralPage.EncryptFormattingVaultFailure:
                    _toolBar.ClearToolbarSelectedButton(null, true);
                    return GetPageIndex(GeneralPage.Welcome);

                case GeneralPage.EncryptFormatProgress:
                    // The progress page reports the outcome. On failure the vault failure page
                    // follows. On success the main password is copied into ActivePassword when the
                    // license allows it, and the success page then leads into mounting at
                    // MountSelectDriveLetter.
                    if (((WizardGeneralProgress)CurrentPage).FormatFailed)
                        return GetPageIndex(GeneralPage.EncryptFormattingVaultFailure);
                    if (Capabilities.Instance.License.CacheEncryptPasswordForMounting)
                        WizardData.Instance.ActivePassword = WizardData.Instance.Credentials.MainCredential.Password;
                    return GetPageIndex(GeneralPage.EncryptFormattingSuccess);

                case GeneralPage.EncryptFormattingDeviceFailure:
                    return GetPageIndex(GeneralPage.Welcome);

                case GeneralPage.EncryptFormattingSuccess:
                    return GetPageIndex(GeneralPage.MountSelectDriveLetter);

                case GeneralPage.MountVault:
                    return GetPageIndex(GeneralPage.MountSelectDriveLetter);

                // After a drive letter is chosen, CredentialStage decides. The main stage mounts
                // at once with the main credential, the custodial stage asks for custodial
                // passwords, and any other stage throws.
                case GeneralPage.MountSelectDriveLetter:
                    {
                        CredentialStage stage = WizardData.Instance.CredentialStage;

                        if (stage == CredentialStage.MainPassword)
                        {
                            WizardData.Instance.CurrentCredential = WizardData.Instance.Credentials.MainCredential;
                            return AttemptMount(CredentialType.Main);
                        }
                        else if (stage == CredentialStage.CustodialPassword)
                        {
                            return GetPageIndex(GeneralPage.MountCustodialPasswords);
                        }
                        else
                            throw new InvalidEnumArgumentException();
                    }

                // Same stage dispatch as MountSelectDriveLetter, reached from the password page.
                case GeneralPage.MountMainPassword:
                    {
                        CredentialStage stage = WizardData.Instance.CredentialStage;

                        if (stage == CredentialStage.MainPassword)
                        {
                            WizardData.Instance.CurrentCredential = WizardData.Instance.Credentials.MainCredential;
                            return AttemptMount(CredentialType.Main);
                        }
                        else if (stage == CredentialStage.CustodialPassword)
                        {
                            return GetPageIndex(GeneralPage.MountCustodialPasswords);
                        }
                        else
                            throw new InvalidEnumArgumentException();
                    }

                // Custodial mounting starts from the first custodial credential. AttemptMount then
                // picks the success or failure page.
                case GeneralPage.MountCustodialPasswords:
                    WizardData.Instance.CurrentCredential = WizardData.Instance.Credentials.CustodialCredential1;
                    return AttemptMount(CredentialType.Custodial);


                case GeneralPage.MountSuccess:
                    _toolBar.ClearToolbarSelectedButton(null, true);
                    return GetPageIndex(GeneralPage.Welcome);
                case GeneralPage.MountFailure:
                    _toolBar.ClearToolbarSelectedButton(null, true);
                    return GetPageIndex(GeneralPage.Welcome);

                // Dismounting tries at most twice. Example: the first, unforced attempt returns
                // FailedLockedFiles, the user answers Yes, and a forced retry follows. Success
                // returns DismountSuccess, and any other result leaves the loop for
                // DismountFailure. Any other first failure, or a No answer, goes straight to
                // failure.
                case GeneralPage.DismountListDrives:
                    {
                        Boolean dismountForced = false;
                        MeltaZo.Encrypto.Configuration.Engines.DismountResult dismountResult;
                        while (true)
                        {
                            dismountResult = Encrypto.Engine.DismountVolume(WizardData.Instance.CurrentDrive.DriveLetter, dismountForced);

                            if (dismountResult == MeltaZo.Encrypto.Configuration.Engines.DismountResult.Success)
                                return GetPageIndex(GeneralPage.DismountSuccess);
                            else if (!dismountForced)
                            {
                                if (MeltaZo.Encrypto.Configuration.Engines.DismountResult.FailedLockedFiles == dismountResult)
                                {
                                    string message = "Volume contains files or folders being used by applications or system.\n\nForce lock?";
                                    // The default button is No, so pressing Enter does not force
                                    // the lock.
                                    DialogResult result = MessageBox.Show(this, message, "Volume Locked", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2);

                                    if (result != DialogResult.Yes)
                                        break;

                                    dismountForced = true;
                                }
                                else
                                    break;
                            }
                            else
                                break;
                        }

                        return GetPageIndex(GeneralPage.DismountFailure);
                    }


                case GeneralPage.DismountSuccess:
                    _toolBar.ClearToolbarSelectedButton(null, true);
                    return GetPageIndex(GeneralPage.Welcome);
                case GeneralPage.DismountFailure:
                    _toolBar.ClearToolbarSelectedButton(null, true);
                    return GetPageIndex(GeneralPage.Welcome);

                case GeneralPage.SystemSettings:
                    return GetPageIndex(GeneralPage.SystemSettings);

                case GeneralPage.ChangeVaultPassword:
                    {
                        // Changes the vault file's password from Password to NewPassword. The
                        // engine's boolean result picks the vault success page or the shared
                        // failure page.
                        bool passwordChanged = Encrypto.Engine.ChangePassword(WizardData.Instance.VaultFile.Path, WizardData.Instance.Password, WizardData.Instance.NewPassword);

                        return GetPageIndex(passwordChanged ? GeneralPage.ChangePasswordVaultSuccess : GeneralPage.ChangePasswordFailure);
                    }

                case GeneralPage.ChangePasswordChangePassword:
                    {
                        // The same change applied to the current drive, ending on the device
                        // success page when it works.
                        bool passwordChanged = Encrypto.Engine.ChangePassword(WizardData.Instance.CurrentDrive, WizardData.Instance.Password, WizardData.Instance.NewPassword);

                        return GetPageIndex(passwordChanged ? GeneralPage.ChangePasswordDeviceSuccess : GeneralPage.ChangePasswordFailure);
                    }

                case GeneralPage.ChangePasswordVaultSuccess:
                case GeneralPage.ChangePasswordDeviceSuccess:
                    _toolBar.ClearToolbarSelectedButton(null, true);
                    return GetPageIndex(GeneralPage.Welcome);

                case GeneralPage.ChangePasswordFailure:
                    _toolBar.ClearToolbarSelectedButton(null, true);
                    return GetPageIndex(GeneralPage.Welcome);
                // Leaving FormatVault leads to the progress page.
                case GeneralPage.EncryptFormatVault:
                    return GetPageIndex(GeneralPage.EncryptFormatProgress);
                default:
                    throw new InvalidEnumArgumentException("Page  " + currentPage.ToString() + " not handled for Vault Flow Type");
            }
        }

        /// <summary>
        /// Device counterpart of GetNextVaultPage, with the same GeneralPage keys. Encryption
        /// starts from a drive list and passes through crypto settings and FormatDevice, and
        /// mounting begins at the device list. Its result pages lead back to Welcome without
        /// clearing the toolbar selection, which the vault routing does clear.
        /// </summary>
        protected int GetNextDevicePage(GeneralPage currentPage)
        {
            bool mainActive = WizardData.Instance.CredentialSettings[CredentialType.Main].Active;
            bool adminActive = WizardData.Instance.CredentialSettings[CredentialType.Admin].Active;
            bool custodialActive = WizardData.Instance.CredentialSettings[CredentialType.Custodial].Active;
            bool allowCryptoSettings = true;



            switch (currentPage)
            {
                // Each flow path gets its device start page. Dismount and Settings use the same
                // start pages as in the vault routing.
                case GeneralPage.Welcome:
                    switch (WizardData.Instance.FlowPath)
                    {
                        case FlowPath.Encrypt:
                            return GetPageIndex(GeneralPage.EncryptListDrives);
                        case FlowPath.Mount:
                            return GetPageIndex(GeneralPage.MountListDrives);
                        case FlowPath.Dismount:
                            return GetPageIndex(GeneralPage.DismountListDrives);
                        case FlowPath.Settings:
                            return GetPageIndex(GeneralPage.SystemSettings);
                        case FlowPath.ChangePassword:
                            return GetPageIndex(GeneralPage.ChangePasswordListDrives);
                        default:
                            throw new InvalidOperationException("Unhandled Flowpath:" + WizardData.Instance.FlowPath.ToString());
                    }

                case GeneralPage.EncryptListDrives:
                    if (allowCryptoSettings)
                        return GetPageIndex(GeneralPage.EncryptCryptoSettings);
                    else
                        return GetPageIndex(GeneralPage.EncryptFormatDevice);

                case GeneralPage.EncryptCryptoSettings:
                    return GetPageIndex(GeneralPage.EncryptFormatDevice);

                // The credential chain continues to admin, then custodial; when neither is active
                // it moves on to crypto settings.
                case GeneralPage.EncryptCreatePassword:
                    if (adminActive)
                        return GetPageIndex(GeneralPage.EncryptCreateAdminPassword);
                    else if (custodialActive)
                        return GetPageIndex(GeneralPage.EncryptSetupCustodial);
                    else if (allowCryptoSettings)
                        return GetPageIndex(GeneralPage.EncryptCryptoSettings);
                    else
                        return GetPageIndex(GeneralPage.EncryptFormatDevice);

                case GeneralPage.EncryptCreateAdminPassword:
                    if (custodialActive)
                        return GetPageIndex(GeneralPage.EncryptSetupCustodial);
                    else if (allowCryptoSettings)
                        return GetPageIndex(GeneralPage.EncryptCryptoSettings);
                    else
                        return GetPageIndex(GeneralPage.EncryptFormatDevice);

                case GeneralPage.EncryptSetupCustodial:
                    if (WizardData.Instance.SetupCustodial)
                    {
                        WizardData.Instance.CurrentCredential = WizardData.Instance.Credentials.CustodialCredential1;
                        return GetPageIndex(GeneralPage.EncryptCustodialPassword1);
                    }
                    else if (allowCryptoSettings)
                        return GetPageIndex(GeneralPage.EncryptCryptoSettings);
                    else
                        return GetPageIndex(GeneralPage.EncryptFormatDevice);

                case GeneralPage.EncryptCustodialPassword1:
                    WizardData.Instance.CurrentCredential = WizardData.Instance.Credentials.CustodialCredential2;
                    return GetPageIndex(GeneralPage.EncryptCustodialPassword2);

                case GeneralPage.EncryptCustodialPassword2:
                    {
                        if (allowCryptoSettings)
                            return GetPageIndex(GeneralPage.EncryptCryptoSettings);
                        else
                            return GetPageIndex(GeneralPage.EncryptFormatDevice);
                    }

                case GeneralPage.EncryptFormatDevice:
                    return GetPageIndex(GeneralPage.EncryptFormatProgress);

                case GeneralPage.EncryptFormatDeviceCancelled:
                    _toolBar.ClearToolbarSelectedButton(null, true);
                    return GetPageIndex(GeneralPage.Welcome);

                case GeneralPage.EncryptFormatProgress:
                    // A device format failure goes to the device failure page. On success no
                    // password is cached, unlike in the vault routing.
                    if (((WizardGeneralProgress)CurrentPage).FormatFailed)
                        return GetPageIndex(GeneralPage.EncryptFormattingDeviceFailure);
                    return GetPageIndex(GeneralPage.EncryptFormattingSuccess);

                case GeneralPage.EncryptFormattingSuccess:
                    return GetPageIndex(GeneralPage.MountSelectDriveLetter);

                case GeneralPage.EncryptFormattingDeviceFailure:
                    return GetPageIndex(GeneralPage.Welcome);

                case GeneralPage.MountVault:
                    return GetPageIndex(GeneralPage.MountSelectDriveLetter);

                case GeneralPage.MountListDrives:
                    return GetPageIndex(GeneralPage.MountSelectDriveLetter);

                // After a drive letter is chosen, the device flow goes to the main password page
                // and does its stage dispatch there.
                case GeneralPage.MountSelectDriveLetter:
                    return GetPageIndex(GeneralPage.MountMainPassword);

                case GeneralPage.MountMainPassword:
                    {
                        CredentialStage stage = WizardData.Instance.CredentialStage;

                        if (stage == CredentialStage.MainPassword)
                        {
                            WizardData.Instance.CurrentCredential = WizardData.Instance.Credentials.MainCredential;
                            return AttemptMount(CredentialType.Main);
                        }
                        else if (stage == CredentialStage.CustodialPassword)
                        {
                            return GetPageIndex(GeneralPage.MountCustodialPasswords);
                        }
                        else
                            throw new Exception("Unhandled Credential stage:" + stage.ToString());
                    }

                case GeneralPage.MountCustodialPasswords:
                    WizardData.Instance.CurrentCredential = WizardData.Instance.Credentials.CustodialCredential1;
                    return AttemptMount(CredentialType.Custodial);

                case GeneralPage.MountSuccess:
                    return GetPageIndex(GeneralPage.Welcome);

                case GeneralPage.MountFailure:
                    return GetPageIndex(GeneralPage.Welcome);

                // The same two-attempt dismount as in the vault routing, including the prompt
                // before a forced retry.
                case GeneralPage.DismountListDrives:
                    {
                        Boolean dismountForced = false;
                        MeltaZo.Encrypto.Configuration.Engines.DismountResult dismountResult;

                        while (true)
                        {
                            dismountResult = Encrypto.Engine.DismountVolume(WizardData.Instance.CurrentDrive.DriveLetter, dismountForced);

                            if (dismountResult == MeltaZo.Encrypto.Configuration.Engines.DismountResult.Success)
                                return GetPageIndex(GeneralPage.DismountSuccess);
                            else if (!dismountForced)
                            {
                                if (MeltaZo.Encrypto.Configuration.Engines.DismountResult.FailedLockedFiles == dismountResult)
                                {
                                    string message = "Volume contains files or folders being used by applications or system.\n\nForce lock?";
                                    DialogResult result = MessageBox.Show(this, message, "Volume Locked", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2);

                                    if (result != DialogResult.Yes)
                                        break;

                                    dismountForced = true;
                                }
                                else
                                    break;
                            }
                            else
                                break;
                        }

                        return GetPageIndex(GeneralPage.DismountFailure);
                    }

                case GeneralPage.DismountSuccess:
                    return GetPageIndex(GeneralPage.Welcome);

                case GeneralPage.DismountFailure:
                    return GetPageIndex(GeneralPage.Welcome);

                //Settings flow path has not been implemented in Device format
                case GeneralPage.SystemSettings:
                    return GetPageIndex(GeneralPage.Welcome);

                case GeneralPage.ChangePasswordListDrives:
                    return GetPageIndex(GeneralPage.ChangePasswordChangePassword);

                // Changes the password of the current drive, and the result picks the device
                // success page or the failure page.
                case GeneralPage.ChangePasswordChangePassword:
                    {
                        bool passwordChanged = Encrypto.Engine.ChangePassword(WizardData.Instance.CurrentDrive, WizardData.Instance.Password, WizardData.Instance.NewPassword);

                        return GetPageIndex(passwordChanged ? GeneralPage.ChangePasswordDeviceSuccess : GeneralPage.ChangePasswordFailure);
                    }

                case GeneralPage.ChangePasswordDeviceSuccess:
                    return GetPageIndex(GeneralPage.Welcome);

                case GeneralPage.ChangePasswordFailure:
                    return GetPageIndex(GeneralPage.Welcome);

                default:
                    throw new InvalidEnumArgumentException("Page  " + currentPage.ToString() + " not handled for Device Flow Type");
            }
        }

        /// <summary>
        /// With no page yet, as on the first Navigate from OnLoad, it clears the toolbar selection
        /// and starts at Welcome. Otherwise it routes from the current page's GeneralPage according
        /// to the WizardData flow type; an unknown type throws.
        /// </summary>
        protected virtual Int32 NextPage
        {
            get
            {
                if (this.CurrentPage == null)
                {
                    _toolBar.ClearToolbarSelectedButton(null, true);
                    return GetPageIndex(GeneralPage.Welcome);
                }

                switch (WizardData.Instance.FlowType)
                {
                    case FlowType.Vault:
                        return GetNextVaultPage(CurrentIndex);
                    case FlowType.Device:
                        return GetNextDevicePage(CurrentIndex);
                    default:
                        throw new Exception("Unhandled Flowtype" + WizardData.Instance.FlowType.ToString());
                }
            }
        }

        protected virtual Int32 PreviousPage
        {
            get
            {
                // Page indexes are cast straight to GeneralPage here and in OnCanceling and
                // CancelPage. This only holds because InitializePages registers each page at
                // the index equal to its enum value.
                GeneralPage currentPage = (GeneralPage)CurrentPage.Index;

                switch (currentPage)
                {
                    //Come back from success mount, return back to DriveLetter selection, which forces
                    //a new mount process
                    case GeneralPage.EncryptFormattingSuccess:
                        return GetPageIndex(GeneralPage.Welcome);
                    default:
                        // With an empty history, the index just below the current page is used. On
                        // Welcome (0) that is -1, which NavigateTo rejects with
                        // ArgumentOutOfRangeException; btnPrevious is already disabled there.
                        if (_pageHistory.Count > 0)
                        {
                            return _pageHistory.Pop();
                        }
                        else
                        {
                            return _currentPage.Index - 1;
                        }
                }
            }
        }

        #endregion

        #region Mounting Code
        /// <summary>
        /// Mounts with the credentials gathered so far and returns the index of the success or
        /// failure page. MountSuccess and MountSuccessShared both count as success, and the engine
        /// result is kept in WizardData.MountResult.
        /// </summary>
        int AttemptMount(CredentialType credentialType)
        {
            // Tells the credential set which kind is being presented before the engine call.
            WizardData.Instance.Credentials.CredentialType = credentialType;

            if (WizardData.Instance.FlowType == FlowType.Device)
            {
                // The device flow mounts the selected drive at the chosen drive letter with the
                // current mount options.
                WizardData.Instance.MountResult = Encrypto.Engine.MountVolume(WizardData.Instance.MountOptions.DriveLetter,
                    WizardData.Instance.CurrentDrive, WizardData.Instance.MountOptions, WizardData.Instance.Credentials);
            }
            else if (WizardData.Instance.FlowType == FlowType.Vault)
            {
                // The vault flow clears VolumeName, then mounts the vault file at the chosen
                // letter.
                WizardData.Instance.MountOptions.VolumeName = string.Empty;

                WizardData.Instance.MountResult = Encrypto.Engine.MountVolume(WizardData.Instance.MountOptions.DriveLetter,
                    WizardData.Instance.VaultFile.Path, WizardData.Instance.MountOptions, WizardData.Instance.Credentials);
                if (WizardData.Instance.MountResult == MeltaZo.Encrypto.Configuration.Engines.MountResult.MountSuccess
                    || WizardData.Instance.MountResult == MeltaZo.Encrypto.Configuration.Engines.MountResult.MountSuccessShared)
                {
                    // After a successful vault mount, its file name, path, size in bytes, drive
                    // letter and today's short date string are recorded through
                    // MountVaultInformation.
                    FileInfo vFile = new FileInfo(WizardData.Instance.VaultFile.Path);
                    WizardData.Instance.MountVaultInformation(vFile.Name, WizardData.Instance.VaultFile.Path,
                        (UInt64)vFile.Length, WizardData.Instance.MountOptions.DriveLetter, DateTime.Now.ToShortDateString());
                }
            }
            if (WizardData.Instance.MountResult == MeltaZo.Encrypto.Configuration.Engines.MountResult.MountSuccess
                || WizardData.Instance.MountResult == MeltaZo.Encrypto.Configuration.Engines.MountResult.MountSuccessShared)
            {
                return GetPageIndex(GeneralPage.MountSuccess);
            }
            else
            {
                return GetPageIndex(GeneralPage.MountFailure);
            }
        }
        #endregion

    }
}
