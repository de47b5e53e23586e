namespace MeltaZo.Encrypto.Configuration
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Threading;
    using System.Windows.Forms;
    using Configuration.Components;
    using Configuration.Engines;
    using Configuration.Properties;
    using Configuration.WizardPages;
    using Gfcs;
    using Gfcs.Controls;
    using Gfcs.Drawing;
    using ModelData;
    using MountAgent;

    public class SkinnedForm : GraphicForm, CEInterface
    {
        #region Win32 Structure Definitions
        /// <summary>
        /// A windows style value to exclude the area of child windows when drawing
        /// </summary>
        private const int                   WS_CLIPCHILDREN                 = 0x02000000;

        /// <summary>
        /// A windows style value to allow the minnimize button to appear
        /// </summary>
        private const int                   WS_MINIMIZEBOX                  = 0x00020000;

        /// <summary>
        /// A windows style value to allow a maximize button to appear
        /// </summary>
        private const int                   WS_MAXIMIZEBOX                  = 0x00010000;

        /// <summary>
        /// A windows style value to have a system menu for this window
        /// </summary>
        private const int                   WS_SYSMENU                      = 0x00080000;

        /// <summary>
        /// The double click option that specifies a control should actually respond to a double click
        /// </summary>
        private const int                   CS_DBLCLKS                      = 0x0008;

        /// <summary>
        /// A windows message to indicate that a user is about to log off
        /// </summary>
        private const int                   WM_ENDSESSION                   = 0x0016;

        /// <summary>
        /// A message to indicate the power mode of the computer is changing 
        /// </summary>
        private const int                   WM_POWERBROADCAST               = 0x218;

        /// <summary>
        /// A message to indicate that the hardware configuration of the computer has changed
        /// </summary>
        private const int                   WM_DEVICECHANGE                 = 0x0219;

        /// <summary>
        /// A message to indicate that the power management system is about to suspend.
        /// </summary>
        private const int                   PBT_APMSUSPEND                  = 0x0004;

        /// <summary>
        /// The notification message for a device change event
        /// </summary>
        private const int                   DBT_DEVICEREMOVECOMPLETE        = 0x8004;

        /// <summary>
        /// A device or piece of media has been inserted and is now available
        /// </summary>
        private const int                   DBT_DEVICEARRIVAL               = 0x8000;

        /// <summary>
        /// Application wide message to say that a shutdown is requested
        /// </summary>
        private const int                   GALDATO_SHUTDOWN               = 0xCE86;
        
        /// <summary>
        /// A windows create class style to indicate that windows should drop a shadow around the window
        /// </summary>
        private const int                   CS_DROPSHADOW                   = 0x00020000;

        /// <summary>
        /// A windows param to determine if the screen saver is running
        /// </summary>
        private const int                   SPI_GETSCREENSAVERRUNNING       = 114;
        #endregion


        #region Member Variables

        /// <summary>
        /// An object that represents what will show up in the OS's system tray
        /// </summary>
        private SystemTrayIcon              _trayIcon;

        /// <summary>
        /// An object that contains methods and algorithms for detecting mounted and dismounted volumes
        /// </summary>
        private MountAgentCore              _coreMountAgent;
        
        /// <summary>
        /// A timer to determine when the AgentCore should perform a poll
        /// </summary>
        private System.Windows.Forms.Timer  _pollingTimer;

        /// <summary>
        /// A timer specifically to handle various detections and processing
        /// </summary>
        private System.Windows.Forms.Timer  _mountedVolumeOptionsTimer;
        

        private bool               _lockInterface  = false;

        private bool               previousScreenSaverState;

        private IContainer         components;

        private GraphicPanel       pnlMain;

        private GaldaToTitleBar   pnlTitleBar;

        private GaldaToToolBar    pnlToolBar;

        private GaldaToContent    galdaToContent;

        private SkinWizardHost     skinWizardHost1;
        #endregion

        /// <summary>
        /// DLL export to determine whether or not the screen saver is running on the OS
        /// </summary>
        /// <param name="uAction">SPI_GETSCREENSAVERRUNNING</param>
        /// <param name="uParam"></param>
        /// <param name="lpvParam">the bool value that needs the value plugged into it</param>
        /// <param name="flags">0 is all that is needed</param>
        /// <returns>bool success</returns>
        [DllImport("user32.dll", EntryPoint="SystemParametersInfo", CharSet=CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SystemParametersInfo (int uAction, int uParam, ref bool lpvParam, int flags);

        public static bool DropShadowSupported
        {
            get
            {
                return General.IsXPOrAbove;
            }
        }

    	public void Test()
    	{
            OperatingSystem os = Environment.OSVersion;
    	}

        public SkinnedForm()
        {
            #region Global Exception Trapping
            // Add the event handler for handling UI thread exceptions to the event.
            AppDomain.CurrentDomain.UnhandledException      += CurrentDomain_UnhandledException;
            // Both handlers are static and only trace the error. The UI-thread handler also keeps
            // Windows Forms from showing its default error dialog.
            Application.ThreadException                     += OnThreadUnhandledException;
            #endregion
            
            Icon = Resources.GaldaToIcon;
            // Under Mono the child controls load, and the wizard shows its first page, before
            // the form's OnLoad, so the wizard data is initialized from the license here too.
            WizardData.Instance.InitializeFromLicense(Capabilities.Instance);
            InitializeComponent();
            SetBaseFormGraphics();

            // The wizard host must know the toolbar and the content panel before any page
            // navigation happens.
            skinWizardHost1.SetToolBar(pnlToolBar, galdaToContent);

            // Instatiate the agent
            _coreMountAgent                                 = new MountAgentCore();
            _coreMountAgent.DriveStatusChanged             += MountAgent_DriveStatusChanged;

            // Spin up the polling timer (this is a hardware polling loop)
            _pollingTimer                                   = new System.Windows.Forms.Timer();
            // Hardware poll every 3 seconds. MountAgent_DriveStatusChanged pauses it while it
            // handles a change.
            _pollingTimer.Interval                          = 3000; // 3 seconds
            _pollingTimer.Tick                             += PollingTimer_Tick;
            _pollingTimer.Start();

            // Spin up the timer that checks the screen saver and idle dismount options
            _mountedVolumeOptionsTimer                      = new System.Windows.Forms.Timer();
            // The screen saver and idle timeout options are checked once a second. This timer
            // starts here, before the form is loaded.
            _mountedVolumeOptionsTimer.Interval             = 1000; // 1 second
            _mountedVolumeOptionsTimer.Tick                += _mountedVolumeOptionsTimer_Tick;
            _mountedVolumeOptionsTimer.Start();

            // Back references are set after InitializeComponent, which sets them to null.
            pnlTitleBar.SkinnedForm                         = this;
            galdaToContent.SkinnedForm                     = this;
            _lockInterface                                  = false;
        }

        #region Global Exception Handling

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            TraceUnhandledException(e.ExceptionObject);
        }

        private static void OnThreadUnhandledException(object sender, ThreadExceptionEventArgs e)
        {
            TraceUnhandledException(e.Exception);
        }

        /// <summary>
        /// Accepts any object, because non-CLS exceptions reach AppDomain handlers as objects not
        /// derived from Exception. A null object is logged as an empty string.
        /// </summary>
        private static void TraceUnhandledException(object exceptionObject)
        {
            try
            {
                var message = string.Empty;
                if (null != exceptionObject)
                {
                    message = string.Format(CultureInfo.InvariantCulture, "{0}", exceptionObject);
                }

                if (exceptionObject is Exception)
                {
                    Helpers.Tracer.TraceEvent(TraceEventType.Critical, 0, message);
                }
                else
                {
                    Helpers.Tracer.TraceEvent(TraceEventType.Critical, 0, "Non-exception error: " + message);
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Handles a timer tick event to poll for changes in device status
        /// </summary>
        /// <param name="sender">Object that generated the event</param>
        /// <param name="e">Provided event arguments</param>
        private void PollingTimer_Tick(object sender, EventArgs e)
        {
            _coreMountAgent.PollingCycle();
        }

        public void CheckStatus(object stateInfo)
        {
            _coreMountAgent.PollingCycle();
        }
        protected override void OnLoad(EventArgs e)
        {
            if (!String.IsNullOrEmpty(Encrypto.ApplicationName))
                Text = Encrypto.ApplicationName;
            pnlToolBar.ButtonClick              += pnlToolBar_ButtonClick;
            pnlToolBar.ButtonHoverEnter         += pnlToolBar_ButtonHoverEnter;
            pnlToolBar.ButtonHoverLeave         += pnlToolBar_ButtonHoverLeave;

            // Wizard data must be initialized from the license before any page or the splash
            // screen reads it.
            WizardData.Instance.InitializeFromLicense(Capabilities.Instance);
            if (Capabilities.Instance.License.Edition == ProductEdition.CoreNoCrypto)
            {
                // The splash screen is shown modally only for the CoreNoCrypto edition, before the
                // tray icon is created.
                using (var ss = new SplashScreen(false, 0))
                {
                    ss.ShowDialog();
                }
            }

            // Spin up the Systray icon
            _trayIcon = new SystemTrayIcon(this, Encrypto.ApplicationName);

            base.OnLoad(e);

            var res = Helpers.GetResourceManager(GetType());

            // Spin up the background thread that creates the engine
            var engineStartWorker = new BackgroundWorker();
            engineStartWorker.DoWork += worker_DoWork;
            // Touching Encrypto.Engine on a worker thread creates the engine singleton without
            // blocking the form's load. Handlers above also use Encrypto.Engine and may be the
            // first to reach it.
            engineStartWorker.RunWorkerAsync();

            // Handle hiding the window
            if (ProgramArguments.StartupHidden)
            {
                 Close();
            }
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // instantiate the main singleton to start the background thread.
            var engine = Encrypto.Engine;
        }

        protected override CreateParams CreateParams
        {
            [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode=true)]
            get
            {
                CreateParams cp         = base.CreateParams;
                // Allow the minimize button and the system menu, but no maximize button
                cp.Style                = WS_CLIPCHILDREN | WS_MINIMIZEBOX | WS_SYSMENU;
                // Add support for double clicking on the bar to maximize and restore the window
                cp.ClassStyle           = CS_DBLCLKS;
                // The drop shadow class style is added only where General.IsXPOrAbove is true.
                if (DropShadowSupported)
                {
                    cp.ClassStyle = cp.ClassStyle | CS_DROPSHADOW;
                }

                return cp;
            }
        }
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_ENDSESSION:
                    // Does the license call for dismounting on user log off?
                    if (Capabilities.Instance.License.DismountOnUserLogOff)
                        // dismount all the drives
                        Encrypto.Engine.ForceDismountAll();
                    break;

                case WM_POWERBROADCAST:
                    // If the user is supposed to dismount on the computer going to sleep, do so immediately
                    if ((m.WParam.ToInt32() == PBT_APMSUSPEND) && (Capabilities.Instance.License.DismountOnPowerSavingMode))
                        Encrypto.Engine.ForceDismountAll();
                    break;

                case WM_DEVICECHANGE:
                    // Removals are handled by checking every mounted container against the file
                    // system, not by decoding the device in lParam.
                    if (m.WParam.ToInt32() == DBT_DEVICEREMOVECOMPLETE)
                    {
                        DismountRemovedDrives();
                    }
                    else if (m.WParam.ToInt32() == DBT_DEVICEARRIVAL)
                    {
                        // Drive letter arrivals are not handled here because
                        // of the issues with windows and removable media flushing/autmount.
                    }
                    break;
                
                // Application-wide private message value. Any sender that posts it forces a full
                // dismount and exits through the tray icon.
                case GALDATO_SHUTDOWN:
                    ForceAppShutdown();
                    break;
            }
            // Every message, including those handled above, still reaches the base procedure, so
            // default processing of log-off, power and device messages is unchanged.
            base.WndProc (ref m);
        }

        private void DismountRemovedDrives()
        {
            var mountedDrives = Encrypto.Engine.GetMountedDrives();
            var containerPathPrefix = @"\??\";

            foreach (var mountedDrive in mountedDrives)
            {
                // Only drives whose name starts with the "\??\" prefix are file-backed containers.
                // The rest of the name is the container path; for "\??\C:\v.enc" it is "C:\v.enc".
                if (mountedDrive.DriveName.StartsWith(containerPathPrefix))
                {
                    var containerPath = mountedDrive.DriveName.Substring(containerPathPrefix.Length);

                    // A container file that no longer exists means its storage was removed, so the
                    // volume is dismounted.
                    if (!File.Exists(containerPath))
                    {
                        Encrypto.Engine.DismountVolume(mountedDrive.DriveLetter, true);
                    }
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            var rc = new Rectangle(0, 0, Width, Height);
            // Rounds the window corners with a 7-pixel radius. The region is rebuilt on every
            // resize so it matches the new size, and the old one is released.
            var path = ExtendedGraphics.GetRoundedRect(rc, 7);
            var oldRegion = Region;
            Region = new Region(path);
            path.Dispose();
            if (oldRegion != null)
                oldRegion.Dispose();
            base.OnResize(e);
        }

        void pnlToolBar_ButtonClick(object sender, EventArgs e)
        {
            if (_lockInterface)
                return;

            var control             = sender as Control;
            var button              = sender as ImageButton;
            var buttonData          = control.Tag as SecureToolbarButtonData;
            // Clears the hover cover before navigating, so the hover preview does not stay over
            // the real page.
            pnlToolBar_ButtonHoverLeave(sender, e);
            // Switching away from the selected button asks the current page whether it may be
            // left. If it refuses, the previous button is re-selected and navigation is abandoned.
            if (null != pnlToolBar.CurrentButton && button != pnlToolBar.CurrentButton)
            {
                if (skinWizardHost1.CurrentPage.RequireCancelOnClose())
                {
                    if (!skinWizardHost1.OnCanceling())
                    {
                        pnlToolBar.ClearToolbarSelectedButton(pnlToolBar.CurrentButton, false);
                        pnlToolBar.CurrentButton.Selected = true;
                        return;
                    }
                    else
                    {
                        pnlToolBar.ClearToolbarSelectedButton(button, false);
                    }
                }
                else
                {
                    pnlToolBar.ClearToolbarSelectedButton(button, false);
                }
            }

            // Assumes every toolbar button carries SecureToolbarButtonData in its Tag; a button
            // without it fails here.
            skinWizardHost1.NavigateTo(buttonData.ClickPageIndex);
            skinWizardHost1.ShowWizardButtons(buttonData.ShowWizardButtonsOnPageClick);
            pnlToolBar.CurrentButton            = button;
        }

        void pnlToolBar_ButtonHoverEnter(object sender, EventArgs e)
        {
            if (_lockInterface)
                return;

            var control             = sender as Control;
            var button              = control as ImageButton;
            var buttonData          = control.Tag as SecureToolbarButtonData;

            // Highlight the button
            if ((null != pnlToolBar.CurrentButton) && (pnlToolBar.CurrentButton != button))
            {
                pnlToolBar.CurrentButton.Selected = false;
            }
            // The hover preview is shown only over buttons that are not already the selected page.
            if (!button.Selected)
            {
                skinWizardHost1.AddCover(buttonData.HoverPage);
                skinWizardHost1.ShowWizardButtons(false);
                galdaToContent.SetTitle(buttonData.HoverPage.Title);
            }
        }
        void pnlToolBar_ButtonHoverLeave(object sender, EventArgs e)
        {
            if (_lockInterface)
                return;

            // The welcome page and the no-page state never show the wizard navigation buttons.
            if ((null == skinWizardHost1.CurrentPage) || (skinWizardHost1.CurrentPage.GetType() == typeof(WizardWelcome)))
            {
                skinWizardHost1.HideCover();
                skinWizardHost1.ShowWizardButtons(false);
            }
            else
            {
                skinWizardHost1.HideCover();
                skinWizardHost1.ShowWizardButtons(true);
            }
            var cursorPoint         = this.PointToClient(Cursor.Position);

            // The title is put back only once the cursor has left the toolbar, and only when a
            // page is shown. While moving between buttons, the next hover sets its own title.
            if (!pnlToolBar.Bounds.Contains(cursorPoint.X, cursorPoint.Y) && (null != skinWizardHost1.CurrentPage))
            {
                galdaToContent.SetTitle(skinWizardHost1.CurrentPage.Title);
            }
            // Re-selects the current button after the hover cleared it.
            if (null != pnlToolBar.CurrentButton)
            {
                pnlToolBar.CurrentButton.Selected   = true;
            }
        }

        private void SetBaseFormGraphics()
        {
            // Add the images immediately
            AddImage(GraphicFormImageLocation.TopLeft, Resources.TitlebarStaticLeft);
            AddImage(GraphicFormImageLocation.TopMiddle, Resources.TitlebarStaticMiddle);
            AddImage(GraphicFormImageLocation.TopRight, Resources.TitlebarStaticRight);
            AddImage(GraphicFormImageLocation.LeftMiddle, Resources.MasterLeftMiddle);
            AddImage(GraphicFormImageLocation.RightMiddle, Resources.MasterRightMiddle);
            
            // Tell it where to search for specific control button images
            AddBaseFormControlButton(ControlButtonType.Close,       @"exit");
            AddBaseFormControlButton(ControlButtonType.Maximize,    @"maximize");
            AddBaseFormControlButton(ControlButtonType.Minimize,    @"minimize");
            // Restore shares the maximize images.
            AddBaseFormControlButton(ControlButtonType.Restore,     @"maximize");
        }

        private void AddBaseFormControlButton(ControlButtonType controlButtonType, string imageBase)
        {
            // Each control button loads three embedded images named from the base; "exit" gives
            // "exit_default", "exit_press" and "exit_hover".
            var normalString    = String.Format(CultureInfo.InvariantCulture, "{0}_default", imageBase);
            var pressString     = String.Format(CultureInfo.InvariantCulture, "{0}_press", imageBase);
            var hoverString     = String.Format(CultureInfo.InvariantCulture, "{0}_hover", imageBase);
            var normalImage     = Helpers.GetEmbeddedResourceImage(normalString);
            var pressImage      = Helpers.GetEmbeddedResourceImage(pressString);
            var hoverImage      = Helpers.GetEmbeddedResourceImage(hoverString);
            AddButtonImages(controlButtonType, normalImage, pressImage, hoverImage);
        }


        /// <summary>
        /// Handles a drive status changed event raised from the MountAgentCore object
        /// </summary>
        /// <param name="sender">Object that generated the event</param>
        /// <param name="e">Provided event arguments</param>
        private void MountAgent_DriveStatusChanged(object sender, DeviceStatusChangedEventArgs e)
        {
            // Are we on the wrong thread?
            if (this.InvokeRequired)
            {
                // Delegate.
                var handler = new EventHandler<DeviceStatusChangedEventArgs>(MountAgent_DriveStatusChanged);
                // Re-enters this handler on the UI thread and returns, so the tray icon and the
                // wizard are only touched from the thread that owns them.
                Invoke(handler, new object[] { sender, e });
                return;
            }

            // Polling is paused while a mount or dismount runs, so a tick cannot start a second
            // cycle against the same drive. The finally block restarts the timer even on the early
            // return after a failed mount.
            _pollingTimer.Stop();
            try
            {
                var letter = new string(e.DriveLetter, 1);
                if (e.DeviceAction == DeviceAction.DriveInserted)
                {
                    // Mount failure, reported as false, cancels the insertion event. The form and
                    // the tray icon are passed so the mount can interact with the user.
                    if (!Encrypto.MountDrive(e.DevicePath, letter, false, this, _trayIcon))
                    {
                        // The mount did not succeed so cancel the drive insertion event
                        e.Cancel        = true;
                        return;
                    }
                }
                else if (e.DeviceAction == DeviceAction.DriveRemoving)
                {
                    // Dismount the volume 
                    DismountResult result = Encrypto.Engine.DismountVolume(letter, true);
                    // Any result other than Success is reported as a failure and cancels the
                    // removal.
                    if (DismountResult.Success == result)
                    {
                        // Dismount successful, notify the user via a balloon tip
                        var balloonMessage = String.Format(Resources.FormatDriveXDismounted, e.DriveLetter);
                        _trayIcon.ShowBalloon(Encrypto.ApplicationName, balloonMessage, ToolTipIcon.Info);
                    }
                    else
                    {
                        // Dismount was not successful, notify the user via a balloon tip
                        var balloonMessage = String.Format(Resources.FormatDriveXDismountFailed, e.DriveLetter);
                        _trayIcon.ShowBalloon(Encrypto.ApplicationName, balloonMessage, ToolTipIcon.Error);

                        // Cancel the drive removal event (the dismount did not succeed)
                        e.Cancel = true;
                    }
                }
            }
            finally
            {
                // Start the timer up again
                _pollingTimer.Start();
            }
        }

        private void _mountedVolumeOptionsTimer_Tick(object sender, EventArgs e)
        {
            if (Capabilities.Instance.License.DismountOnScreenSaver)
            {
                bool screenSaverState = false;
                  
                // Without user32 (Mono) the screen saver is never seen running.
                try { SystemParametersInfo(SPI_GETSCREENSAVERRUNNING, 0, ref screenSaverState, 0); }
                catch (EntryPointNotFoundException) { }
                catch (DllNotFoundException) { }
                // Dismounts only on the transition into the screen saver. The state seen on each
                // tick is remembered, so the next tick can detect a new start of the screen saver.
                if (screenSaverState && (!previousScreenSaverState))
                {
                    Encrypto.Engine.ForceDismountAll();
                    skinWizardHost1.ResetAllPageState();
                }
                previousScreenSaverState = screenSaverState;
            }

            if (Capabilities.Instance.License.DismountOnIdleTimeout)
            {
                // The timeout value comes from the license as given. Page state is reset only when
                // at least one volume was actually dismounted.
                var numberOfDismounts = Encrypto.Engine.DismountIdleVolumes(Capabilities.Instance.License.DismountOnIdleTimeoutValue);
                if (numberOfDismounts > 0)
                {
                    skinWizardHost1.ResetAllPageState();
                }
            }
        }

        private void SkinnedForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves the vault history on every close, including the close right after a hidden
            // start.
            WizardData.Instance.SaveVaultHistoryToRegistry();
        }

        /// <summary>
        /// Terminates the application; kills off all background tasks (e.g. basically kills it...boom).
        /// </summary>
        public void ForceAppShutdown()
        {
            // Errors from the dismount are swallowed so the tray icon still gets to close the
            // application.
            try
            {
                Encrypto.Engine.ForceDismountAll();
            }
            catch (Exception)
            {
            }

            // The tray icon exists only after OnLoad, so a shutdown message that arrives before
            // then only dismounts.
            if (_trayIcon != null)
            {
                _trayIcon.CloseApplication();
            }
        }

        public delegate void LockInputHandler(bool lockInterface);

        public void LockInput(bool lockInterface)
        {
            if (this.InvokeRequired)
            {
                // Marshals to the UI thread, because callers may lock input from worker threads.
                LockInputHandler handler = new LockInputHandler(LockInput);
                this.Invoke(handler, lockInterface);
                return;
            }

            pnlTitleBar.LockInput(lockInterface);
            pnlToolBar.Enabled = !lockInterface;
            pnlToolBar.LockInput(lockInterface);
            _trayIcon.LockInput(lockInterface);
            // The flag is set last. The toolbar handlers check it, so with input locked, clicks
            // and hovers are ignored even if an event still arrives.
            _lockInterface = lockInterface;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The timers would go on ticking on the closed window. After a plain start the tray
            // icon goes with the window, so that closing it ends the program. After a hidden start
            // the tray icon stays: it is the way back to a new window, and it disposes itself.
            if (disposing)
            {
                _pollingTimer.Dispose();
                _mountedVolumeOptionsTimer.Dispose();
                if (!ProgramArguments.StartupHidden)
                    _trayIcon.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            pnlMain                             = new GraphicPanel();
            skinWizardHost1                     = new SkinWizardHost();
            galdaToContent                     = new GaldaToContent();
            pnlToolBar                          = new GaldaToToolBar();
            pnlTitleBar                         = new GaldaToTitleBar();
            pnlMain.SuspendLayout();
            SuspendLayout();

            // pnlMain
            pnlMain.BackColor                   = Color.FromArgb(225, 225, 229);
            pnlMain.Controls.Add(skinWizardHost1);
            pnlMain.Controls.Add(galdaToContent);
            pnlMain.Controls.Add(pnlToolBar);
            pnlMain.Controls.Add(pnlTitleBar);
            pnlMain.Dock                        = DockStyle.Fill;
            pnlMain.GraphicStyle                = GraphicSkinStyle.Default;
            pnlMain.Location                    = new Point(0, 0);
            pnlMain.Name                        = "pnlMain";
            pnlMain.Size                        = new Size(800, 636);
            pnlMain.TabIndex                    = 0;

            // skinWizardHost1
            skinWizardHost1.Anchor              = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            skinWizardHost1.BackColor           = Color.FromArgb(235, 237, 249);
            skinWizardHost1.CancelButtonText    = null;
            skinWizardHost1.CloseButtonText     = null;
            skinWizardHost1.CloseButtonType     = CloseButtonType.Cancel;
            skinWizardHost1.DefaultTitle        = "";
            skinWizardHost1.FinishButtonText    = null;
            skinWizardHost1.Location            = new Point(97, 214);
            skinWizardHost1.Name                = "skinWizardHost1";
            skinWizardHost1.NextButtonText      = "&Next";
            skinWizardHost1.PreviousButtonText  = "&Previous";
            skinWizardHost1.Size                = new Size(605, 345);
            skinWizardHost1.TabIndex            = 3;

            // galdaToContent
            galdaToContent.Dock                = DockStyle.Fill;
            galdaToContent.Location            = new Point(0, 144);
            galdaToContent.Name                = "galdaToContent";
            galdaToContent.Size                = new Size(800, 492);
            galdaToContent.SkinnedForm         = null;
            galdaToContent.TabIndex            = 2;

            // pnlToolBar
            pnlToolBar.CurrentButton            = null;
            pnlToolBar.Dock                     = DockStyle.Top;
            pnlToolBar.Location                 = new Point(0, 90);
            pnlToolBar.MinimumSize              = new Size(320, 54);
            pnlToolBar.Name                     = "pnlToolBar";
            pnlToolBar.Size                     = new Size(800, 54);
            pnlToolBar.TabIndex                 = 1;
            pnlToolBar.TabStop                  = false;

            // pnlTitleBar
            pnlTitleBar.Dock                    = DockStyle.Top;
            pnlTitleBar.Location                = new Point(0, 0);
            pnlTitleBar.MinimumSize             = new Size(320, 90);
            pnlTitleBar.Name                    = "pnlTitleBar";
            pnlTitleBar.Size                    = new Size(800, 90);
            pnlTitleBar.SkinnedForm             = null;
            pnlTitleBar.TabIndex                = 0;
            pnlTitleBar.TabStop                 = false;

            // SkinnedForm
            AutoScaleMode                       = AutoScaleMode.Inherit;
            BackColor                           = Color.FromArgb(224, 224, 229);
            ClientSize                          = new Size(800, 636);
            Controls.Add(pnlMain);
            FormBorderStyle                     = FormBorderStyle.None;
            HelpButton                          = true;
            MinimumSize                         = new Size(800, 550);
            Name                                = "SkinnedForm";
            StartPosition                       = FormStartPosition.CenterScreen;
            FormClosing                        += SkinnedForm_FormClosing;
            pnlMain.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
