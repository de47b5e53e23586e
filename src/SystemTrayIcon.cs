using System;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration.Properties;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// The program's icon in the notification area, with Open and Exit.
    /// </summary>
    public class SystemTrayIcon : IDisposable
    {
        private readonly NotifyIcon _notifyIcon;
        private readonly ContextMenuStrip _menu;
        private SkinnedForm _owner;

        public SystemTrayIcon(SkinnedForm owner, string name)
        {
            _owner = owner;
            _menu = new ContextMenuStrip();
            _menu.Items.Add("&Open", null, Open_Click);
            _menu.Items.Add("E&xit", null, Exit_Click);

            _notifyIcon = new NotifyIcon();
            _notifyIcon.Icon = Resources.GaldaToIcon;
            _notifyIcon.Text = name;
            _notifyIcon.ContextMenuStrip = _menu;
            _notifyIcon.DoubleClick += Open_Click;
            _notifyIcon.Visible = true;
        }

        public void ShowBalloon(string title, string text, ToolTipIcon icon)
        {
            _notifyIcon.BalloonTipTitle = title;
            _notifyIcon.BalloonTipText = text;
            _notifyIcon.BalloonTipIcon = icon;
            _notifyIcon.ShowBalloonTip(5000);
        }

        /// <summary>
        /// Shows the main window. When it was closed, a new one is shown, which stays open and
        /// brings its own tray icon in place of this one. Only while it loads is the start read
        /// as plain, so that it does not close itself; closing it later keeps its tray icon.
        /// </summary>
        public void Open()
        {
            if (_owner == null || _owner.IsDisposed)
            {
                ProgramArguments.StartupHidden = false;
                Dispose();
                new SkinnedForm().Show();
                ProgramArguments.StartupHidden = true;
                return;
            }

            _owner.Show();
            _owner.WindowState = FormWindowState.Normal;
            _owner.Activate();
        }

        /// <summary>
        /// Removes the icon and ends the program.
        /// </summary>
        public void CloseApplication()
        {
            Dispose();
            Application.Exit();
        }

        public void LockInput(bool lockInterface)
        {
            _menu.Enabled = !lockInterface;
        }

        public void Dispose()
        {
            _notifyIcon.Visible = false;
            _notifyIcon.Dispose();
            _menu.Dispose();
        }

        private void Open_Click(object sender, EventArgs e)
        {
            Open();
        }

        private void Exit_Click(object sender, EventArgs e)
        {
            CloseApplication();
        }
    }
}
