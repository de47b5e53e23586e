/*
 * Drives the main window's create-vault wizard end to end through the Ui helpers, checking pages,
 * button states and the vault file on disk. StartCreate, EnterPassPhrase and WaitForFormat each
 * act on or assert the host's current page, so a test calls them in wizard order: StartCreate,
 * pass phrases, Next, then WaitForFormat. Every test runs inside Ui.Run and InTempFolder, so the
 * vault lands in a fresh temp folder that is removed afterwards, and the path the wizard chose is
 * read back from WizardData.Instance. The tests that mount call ForceDismountAll before and after,
 * so the engine's mount table starts and ends empty.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Gfcs.Controls;
using MeltaZo.Encrypto.Configuration;
using MeltaZo.Encrypto.Configuration.Engines;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.ModelData;
using Xunit;

namespace Security.Tests
{
    public class CreateVaultTests
    {
        /// <summary>Create, the test's folder, name and size, Next: the main pass phrase page.</summary>
        private static void StartCreate(SkinnedForm form, string folder, int sizeMB)
        {
            // The toolbar's create button must open the create-vault page; IsType both checks this
            // and returns the page typed, so its boxes can be found by name.
            Ui.ClickToolbar(form, "btnCreate");
            var page = Assert.IsType<WizardEncryptCreateVault>(Ui.Host(form).CurrentPage);
            Ui.Find<FilePathTextBox>(page, "tbVaultFileFolder").Text = folder;
            Ui.Find<TextBox>(page, "tbVaultFileName").Text = "vault";
            // The size is in megabytes: the first test asks for 2 and later expects a file of 2 *
            // 1024 * 1024 bytes.
            Ui.Find<NumericUpDown>(page, "nudVaultSize").Value = sizeMB;
            Ui.Next(form);
            // Asserting the landing page here makes a wrong step fail inside the helper, before
            // the pass phrase helpers look for boxes that are not there.
            Assert.IsType<WizardGeneralCreatePassword>(Ui.Host(form).CurrentPage);
        }

        /// <summary>
        /// Verify defaults to the pass phrase through ??, so one argument types a matching pair and
        /// a second argument makes them differ; nothing is submitted, the caller presses Next.
        /// </summary>
        private static void EnterPassPhrase(SkinnedForm form, string passPhrase, string verify = null)
        {
            var page = Assert.IsType<WizardGeneralCreatePassword>(Ui.Host(form).CurrentPage);
            Ui.Find<TextBox>(page, "edtPassword").Text = passPhrase;
            Ui.Find<TextBox>(page, "edtVerifyPassword").Text = verify ?? passPhrase;
        }

        /// <summary>
        /// Used after the Next that starts a format; it fails if the host is on neither the
        /// progress page nor the success page, then polls until success or the time limit.
        /// </summary>
        private static void WaitForFormat(SkinnedForm form)
        {
            // A small format may be done before Next returns.
            Assert.True(Ui.Host(form).CurrentPage is WizardGeneralProgress || Ui.Host(form).CurrentPage is WizardEncryptFormattingSuccess);
            // Pump's result is asserted, so a format that never reaches the success page within
            // 30000 fails the test instead of hanging.
            Assert.True(Ui.Pump(() => Ui.Host(form).CurrentPage is WizardEncryptFormattingSuccess, 30000));
        }

        private static void InTempFolder(Action<string> test)
        {
            // Format "N" gives 32 hex digits with no hyphens, so each run gets its own folder.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The finally deletes the folder recursively, vault file included, even when the test
            // throws.
            try { test(folder); }
            finally { Directory.Delete(folder, true); }
        }

        [Fact]
        public void CreateFormatsTheVaultThenOffersTheMount()
        {
            Ui.Run(() => InTempFolder(folder =>
            {
                // Clears mounts left by earlier runs so that Single below sees only this vault.
                Encrypto.Engine.ForceDismountAll();
                Ui.SetLicense(ProductEdition.Home);
                using (SkinnedForm form = Ui.OpenMainWindow())
                {
                    StartCreate(form, folder, 2);
                    EnterPassPhrase(form, "Secret pass 1");
                    Ui.Next(form);
                    WaitForFormat(form);

                    string path = WizardData.Instance.VaultFile.Path;
                    Assert.Equal(folder, Path.GetDirectoryName(path));
                    // The vault file is exactly the requested size: 2 MB gives 2 * 1024 * 1024 =
                    // 2097152 bytes.
                    Assert.Equal(2L * 1024 * 1024, new FileInfo(path).Length);
                    // After a successful create the host's Next button reads &Mount; the ampersand
                    // marks its access key.
                    Assert.Equal("&Mount", Ui.HostButton(form, "btnNext").Text);
                    Assert.True(Ui.ToolBar(form).Enabled);
                    Ui.Next(form);
                    Assert.IsType<WizardMountSelectDriveLetter>(Ui.Host(form).CurrentPage);
                    ComboBox letters = Ui.Find<ComboBox>(Ui.Host(form).CurrentPage, "cmbDriveLetter");
                    // First throws if no drive letter shows as E:, which fails the test.
                    letters.SelectedItem = letters.Items.Cast<object>().First(i => i.ToString() == "E:");
                    Ui.Next(form);
                    Assert.IsType<WizardMountSuccessful>(Ui.Host(form).CurrentPage);
                    AvailableDrive mounted = Encrypto.Engine.GetMountedDrives().Single();
                    Assert.Equal("E:", mounted.DriveLetter);
                    // The engine reports the drive name as the vault's full path prefixed with
                    // \??\.
                    Assert.Equal(@"\??\" + path, mounted.DriveName);
                    Encrypto.Engine.ForceDismountAll();
                }
            }));
        }

        [Fact]
        public void ShortOrDifferingPassPhrasesKeepNextDisabledAndShowWhy()
        {
            Ui.Run(() => InTempFolder(folder =>
            {
                Ui.SetLicense(ProductEdition.Home);
                using (SkinnedForm form = Ui.OpenMainWindow())
                {
                    // Only the pass phrase page is exercised, so the size does not matter and
                    // nothing is formatted.
                    StartCreate(form, folder, 1);
                    var page = Ui.Host(form).CurrentPage;
                    Button next = Ui.HostButton(form, "btnNext");
                    Label count = Ui.Find<Label>(page, "lblPasswordCount");
                    Label mismatch = Ui.Find<Label>(page, "lblPasswordsDontMatch");

                    // Five characters is too short: Next stays off and the count label turns
                    // LightPink, while the equal boxes keep the mismatch label hidden.
                    EnterPassPhrase(form, "abc12");
                    Assert.False(next.Enabled);
                    Assert.Equal(Color.LightPink, count.BackColor);
                    Assert.False(mismatch.Visible);

                    // Six characters pass the length check (LightGreen), but the differing verify
                    // box shows the mismatch label and still keeps Next off.
                    EnterPassPhrase(form, "abc123", "abc124");
                    Assert.False(next.Enabled);
                    Assert.Equal(Color.LightGreen, count.BackColor);
                    Assert.True(mismatch.Visible);

                    // Only a long enough, matching pair enables Next.
                    EnterPassPhrase(form, "abc123");
                    Assert.True(next.Enabled);
                    Assert.False(mismatch.Visible);
                }
            }));
        }

        [Fact]
        public void CancelDuringTheFormatReachesTheCancelledPageAndLeavesNoVault()
        {
            Ui.Run(() => InTempFolder(folder =>
            {
                Ui.SetLicense(ProductEdition.Home);
                using (SkinnedForm form = Ui.OpenMainWindow())
                {
                    // 300 MB makes the format last long enough for the cancel to arrive while it
                    // is still running.
                    StartCreate(form, folder, 300);
                    EnterPassPhrase(form, "Secret pass 1");
                    Ui.Next(form);
                    string path = WizardData.Instance.VaultFile.Path;
                    ProgressBar bar = Ui.Find<ProgressBar>(Ui.Host(form).CurrentPage, "progressBar");
                    // Waiting for the bar to move proves the format has started before Cancel is
                    // clicked.
                    Assert.True(Ui.Pump(() => bar.Value > 0, 10000));
                    // While formatting, the toolbar and the Next and Previous buttons must all be
                    // disabled.
                    Assert.False(Ui.ToolBar(form).Enabled || Ui.HostButton(form, "btnNext").Enabled || Ui.HostButton(form, "btnPrevious").Enabled);

                    // The queued Yes answers the prompt that Cancel raises; Left being 0
                    // afterwards shows the answer was taken.
                    using (Answers answers = new Answers("Yes"))
                    {
                        Ui.HostButton(form, "btnCancel").PerformClick();
                        Assert.Equal(0, answers.Left);
                    }
                    // The cancelled format must delete its partial file and give the toolbar back.
                    Assert.True(Ui.Pump(() => !File.Exists(path) && Ui.ToolBar(form).Enabled, 10000));
                    // An extra pump lets the page finish updating before its labels are measured.
                    Ui.Pump(300);
                    var page = Assert.IsType<WizardEncryptFormatCancelled>(Ui.Host(form).CurrentPage);
                    foreach (string name in new[] { "lblFormatCancelled", "lblFormatCancelledMessage" })
                    {
                        Label label = Ui.Find<Label>(page, name);
                        Assert.True(label.Visible && label.Text.Length > 0, name);
                        // Each label must lie wholly inside the page; the message carries both
                        // rectangles for diagnosis.
                        Assert.True(page.ClientRectangle.Contains(label.Bounds), name + " at " + label.Bounds + " in " + page.ClientRectangle);
                    }
                }
            }));
        }

        [Fact]
        public void AFormatThatFailsShowsTheFormatFailedPage()
        {
            Ui.Run(() => InTempFolder(folder =>
            {
                Ui.SetLicense(ProductEdition.Home);
                using (SkinnedForm form = Ui.OpenMainWindow())
                {
                    StartCreate(form, folder, 1);
                    EnterPassPhrase(form, "Secret pass 1");
                    // With the folder gone the format cannot write its file, so the wizard lands
                    // on the cancelled page showing the VaultFormatFailed text.
                    Directory.Delete(folder);
                    Ui.Next(form);
                    Assert.True(Ui.Pump(() => Ui.Host(form).CurrentPage is WizardEncryptFormatCancelled, 10000));
                    Assert.Equal(Resources.VaultFormatFailed, Ui.Find<Label>(Ui.Host(form).CurrentPage, "lblFormatCancelledMessage").Text);
                    // Recreated so that InTempFolder's Directory.Delete finds the folder; deleting
                    // a missing folder throws.
                    Directory.CreateDirectory(folder);
                }
            }));
        }

        [Fact]
        public void CustodialPassPhrasesSetOnCreateMountTheVault()
        {
            Ui.Run(() => InTempFolder(folder =>
            {
                Encrypto.Engine.ForceDismountAll();
                // With these licence arguments the wizard asks about custodial pass phrases after
                // the main one.
                Ui.SetLicense(ProductEdition.Home, true, true);
                using (SkinnedForm form = Ui.OpenMainWindow())
                {
                    StartCreate(form, folder, 1);
                    EnterPassPhrase(form, "Main pass 1");
                    Ui.Next(form);
                    var query = Assert.IsType<WizardEncryptSetupCustodialQuery>(Ui.Host(form).CurrentPage);
                    Ui.Find<RadioButton>(query, "rbCustodialYes").Checked = true;
                    Ui.Next(form);
                    // The same pass phrase page is shown once per custodian, so EnterPassPhrase
                    // works for each.
                    EnterPassPhrase(form, "Custodian one");
                    Ui.Next(form);
                    EnterPassPhrase(form, "Custodian two");
                    Ui.Next(form);
                    WaitForFormat(form);
                    string path = WizardData.Instance.VaultFile.Path;

                    // Mounting needs both custodial pass phrases in the order they were set: the
                    // same one twice, or the two swapped, must not mount.
                    Assert.NotEqual(MountResult.MountSuccess, MountCustodial(path, "Custodian one", "Custodian one"));
                    Assert.NotEqual(MountResult.MountSuccess, MountCustodial(path, "Custodian two", "Custodian one"));
                    Assert.Equal(MountResult.MountSuccess, MountCustodial(path, "Custodian one", "Custodian two"));
                    Encrypto.Engine.ForceDismountAll();
                }
            }));
        }

        /// <summary>
        /// Builds custodial credentials with the main credential left unset and mounts at E: with
        /// default options, returning the engine's result.
        /// </summary>
        private static MountResult MountCustodial(string path, string first, string second)
        {
            CompleteCredentials credentials = new CompleteCredentials();
            credentials.CredentialType = CredentialType.Custodial;
            credentials.CustodialCredential1.Password = first;
            credentials.CustodialCredential2.Password = second;
            return Encrypto.Engine.MountVolume("E:", path, new MountOptionsManaged(), credentials);
        }
    }
}
