/*
 * Drives the real main window on the shared UI thread with a Basic licence. The tests cover the
 * toolbar and its hover flyover, the tray icon left after closing, the bottom-left resize grip,
 * and the page Create shows on Basic. Each test sets the licence first, because
 * Capabilities.Instance is shared by every test in the run. Mouse input is simulated by calling
 * Control's protected On... methods through reflection; the grip test also moves the real cursor.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Gfcs.Controls;
using MeltaZo.Encrypto.Configuration;
using MeltaZo.Encrypto.ModelData;
using Xunit;

namespace Security.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void MainWindowOpensOnWelcomeWithFiveToolbarButtonsAndHoverShowsTheFlyover()
        {
            Ui.Run(() =>
            {
                Ui.SetLicense(ProductEdition.Basic);
                using (SkinnedForm form = Ui.OpenMainWindow())
                {
                    ImageButton[] buttons = Ui.ToolBar(form).Controls.OfType<ImageButton>().ToArray();
                    // The toolbar must hold these five image buttons in this order; buttons[1]
                    // below relies on Mount being second.
                    Assert.Equal(new[] { "Create", "Mount", "Dismount", "Change Passphrase", "Settings" }, buttons.Select(b => b.Text));

                    // Entering Mount lays a flyover cover over the host and leaving removes it;
                    // the Welcome page underneath stays current throughout.
                    Ui.Raise(buttons[1], "OnMouseEnter");
                    Assert.IsType<WizardFlyoverMountVault>(Ui.Host(form).GetCover());
                    Ui.Raise(buttons[1], "OnMouseLeave");
                    Assert.Null(Ui.Host(form).GetCover());
                    Assert.IsType<WizardWelcome>(Ui.Host(form).CurrentPage);
                }
            });
        }

        [Fact]
        public void ClosingThePlainStartWindowTakesItsTrayIconWhileAWindowOpenedFromTheTrayLeavesOne()
        {
            Ui.Run(() =>
            {
                Ui.SetLicense(ProductEdition.Basic);
                // Not in a using, because closing the window is what is under test.
                SkinnedForm form = Ui.OpenMainWindow();
                NotifyIcon icon = Ui.TrayIcon(form);
                form.Close();
                // After a plain close, the tray icon must no longer be visible.
                Assert.False(icon.Visible);

                // StartupHidden is static, so the finally resets it; otherwise later tests would
                // open hidden windows.
                ProgramArguments.StartupHidden = true;
                try
                {
                    // With StartupHidden set, the form must dispose itself soon after Show, which
                    // Pump waits up to 5 s to see, while its tray icon stays visible.
                    SkinnedForm hidden = new SkinnedForm();
                    hidden.Show();
                    Assert.True(Ui.Pump(() => hidden.IsDisposed));
                    Assert.True(Ui.TrayIcon(hidden).Visible);

                    // Opening from the tray creates another SkinnedForm, taken as the last entry
                    // in OpenForms.
                    Ui.Tray(hidden).Open();
                    SkinnedForm opened = Application.OpenForms.OfType<SkinnedForm>().Last();
                    Assert.True(Ui.Pump(() => Ui.Host(opened).CurrentPage is WizardWelcome));
                    opened.Close();
                    // Closing a tray-opened window keeps the icon, so the test disposes the tray
                    // itself to leave no icon behind.
                    Assert.True(Ui.TrayIcon(opened).Visible);
                    Ui.Tray(opened).Dispose();
                }
                finally
                {
                    ProgramArguments.StartupHidden = false;
                }
            });
        }

        [Fact]
        public void DraggingTheBottomLeftGripLeftWidensTheWindowToTheLeft()
        {
            Ui.Run(() =>
            {
                Ui.SetLicense(ProductEdition.Basic);
                using (SkinnedForm form = Ui.OpenMainWindow())
                {
                    // At x = 300, a point 100 px left of the window's edge is still on screen, at
                    // about x = 200.
                    form.Location = new Point(300, 20);
                    Ui.Pump(100);
                    Rectangle before = form.Bounds;
                    Control grip = Ui.Find<Control>(form, "picBottomLeftCorner");
                    // The event arguments below carry position 0,0, so the asserted 100 px
                    // widening has to come from Cursor.Position, placed 100 px left of the left
                    // edge.
                    Cursor.Position = new Point(before.Left - 100, before.Top + 600);
                    Ui.Pump(100);
                    MouseEventArgs press = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
                    // Runs down, move and up through Control's protected handlers, using the same
                    // arguments each time.
                    foreach (string method in new[] { "OnMouseDown", "OnMouseMove", "OnMouseUp" })
                        typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grip, new object[] { press });
                    Ui.Pump(100);
                    // Width grows by 100 while the right edge stays put, so the window grew to the
                    // left only.
                    Assert.Equal(before.Width + 100, form.Width);
                    Assert.Equal(before.Right, form.Right);
                }
            });
        }

        [Fact]
        public void CreateOnBasicEditionShowsTheUpgradePageWithNextDisabled()
        {
            Ui.Run(() =>
            {
                Ui.SetLicense(ProductEdition.Basic);
                using (SkinnedForm form = Ui.OpenMainWindow())
                {
                    // On Basic, Create must land on the upgrade page with Next disabled, so the
                    // wizard cannot go any further.
                    Ui.ClickToolbar(form, "btnCreate");
                    Assert.IsType<WizardUpdateToProfessionalPage>(Ui.Host(form).CurrentPage);
                    Assert.False(Ui.HostButton(form, "btnNext").Enabled);
                }
            });
        }
    }
}
