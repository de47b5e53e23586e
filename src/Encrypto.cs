/*
 * Holds the program-wide encryption engine and its display name, and unlocks a drive that has just
 * been inserted. MountDrive first shows a small modal prompt built in code. Unlock passes the
 * typed pass phrase straight to the engine, Encrypt... formats the drive through a dialog and then
 * mounts it with the pass phrase chosen there, and any other answer stops. The engine's mount
 * result then sets the return value and, when a tray icon is given, the balloon that is shown.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration.Engines;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.ModelData;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// The program's shared services: the encryption engine, its name, and the unlock of an
    /// inserted drive.
    /// </summary>
    public static class Encrypto
    {
        /// <summary>
        /// The true flag makes creation thread-safe: threads racing on first use wait, and only one
        /// WrapController is built.
        /// </summary>
        private static readonly Lazy<ICryptography> _engine = new Lazy<ICryptography>(() => new WrapController(), true);

        /// <summary>
        /// The one engine, made on first use from whichever thread gets there first.
        /// </summary>
        public static ICryptography Engine
        {
            get { return _engine.Value; }
        }

        public static string ApplicationName
        {
            get { return Resources.Title; }
        }

        /// <summary>
        /// Asks for the pass phrase of an inserted drive and mounts it at driveLetter. Encrypt...
        /// formats the drive first through IndividualEncryptDialog. Returns whether it mounted.
        /// </summary>
        public static bool MountDrive(string devicePath, string driveLetter, bool readOnly, SkinnedForm owner, SystemTrayIcon tray)
        {
            string passPhrase;
            DialogResult answer = AskPassPhrase(owner, driveLetter, out passPhrase);

            if (answer == DialogResult.Retry)
            {
                using (IndividualEncryptDialog dialog = new IndividualEncryptDialog(new AvailableDrive(driveLetter, devicePath)))
                {
                    // Only Yes from the format dialog goes on; any other answer leaves the drive
                    // unmounted.
                    if (dialog.ShowDialog(owner) != DialogResult.Yes)
                        return false;
                    // The pass phrase typed at the prompt is dropped in favour of the one set in
                    // the format dialog.
                    passPhrase = dialog.Password;
                }
            }
            else if (answer != DialogResult.OK)
            {
                // Cancel, and closing the prompt from its title bar, both end here without
                // touching the engine.
                return false;
            }

            MountOptionsManaged options = new MountOptionsManaged();
            options.DriveLetter = driveLetter;
            options.ReadOnly = readOnly;
            MountResult result = Engine.MountVolume(driveLetter, devicePath, passPhrase, options);
            // A plain success and a shared success both count as mounted; every other result is a
            // failure.
            bool mounted = result == MountResult.MountSuccess || result == MountResult.MountSuccessShared;

            // Without a tray icon the outcome is only returned, not shown.
            if (tray != null)
            {
                string message = String.Format(CultureInfo.CurrentCulture, mounted ? Resources.FormatDriveXMounted : Resources.FormatDriveXMountFailed, driveLetter);
                tray.ShowBalloon(ApplicationName, message, mounted ? ToolTipIcon.Info : ToolTipIcon.Error);
            }
            return mounted;
        }

        /// <summary>
        /// The modal prompt: OK is Unlock, Retry is Encrypt..., Cancel leaves the drive alone.
        /// </summary>
        private static DialogResult AskPassPhrase(IWin32Window owner, string driveLetter, out string passPhrase)
        {
            using (Form prompt = new Form())
            {
                Label label = new Label();
                TextBox edtPassword = new TextBox();
                Button btnUnlock = new Button();
                Button btnEncrypt = new Button();
                Button btnCancel = new Button();

                label.Location = new Point(12, 12);
                label.Size = new Size(360, 20);
                label.Text = String.Format(CultureInfo.CurrentCulture, "{0} {1}", Resources.TitleDeviceMount, driveLetter);
                edtPassword.Location = new Point(12, 38);
                edtPassword.Size = new Size(360, 20);
                edtPassword.PasswordChar = '*';
                btnUnlock.Location = new Point(135, 70);
                btnUnlock.Text = "&Unlock";
                btnUnlock.DialogResult = DialogResult.OK;
                btnEncrypt.Location = new Point(216, 70);
                btnEncrypt.Text = "&Encrypt...";
                btnEncrypt.DialogResult = DialogResult.Retry;
                btnCancel.Location = new Point(297, 70);
                btnCancel.Text = Resources.ButtonTextCancel;
                btnCancel.DialogResult = DialogResult.Cancel;

                prompt.Text = ApplicationName;
                prompt.ClientSize = new Size(384, 104);
                prompt.FormBorderStyle = FormBorderStyle.FixedDialog;
                prompt.MaximizeBox = false;
                prompt.MinimizeBox = false;
                prompt.StartPosition = FormStartPosition.CenterScreen;
                // Enter presses Unlock and Esc presses Cancel. Each button's DialogResult closes
                // the prompt with that value.
                prompt.AcceptButton = btnUnlock;
                prompt.CancelButton = btnCancel;
                prompt.Controls.AddRange(new Control[] { label, edtPassword, btnUnlock, btnEncrypt, btnCancel });

                DialogResult result = prompt.ShowDialog(owner);
                // The text is read before the using block disposes the form. ShowDialog only hides
                // the form, so the box still holds the typed text, and it is returned whatever the
                // answer was.
                passPhrase = edtPassword.Text;
                return result;
            }
        }
    }
}
