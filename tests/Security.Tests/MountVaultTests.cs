/*
 * Tests mounting vault files through the Mount wizard. WithFolder gives each test a fresh temp
 * folder and a Basic licence, and afterwards dismounts everything, deletes the folder and trims
 * the history. MakeVault formats a 64 KiB vault with one fixed pass phrase and can register it in
 * WizardData's shared VaultHistory. The other helpers open the mount page, find list rows by the
 * VaultHistory in their Tag, and step through the drive-letter page. Each test then checks the
 * engine's mounts, the wizard page reached and the history entry.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.ModelData;
using Xunit;

namespace Security.Tests
{
    public class MountVaultTests
    {
        /// <summary>
        /// The pass phrase of every vault made here; tests give it or a different string when they
        /// mount.
        /// </summary>
        private const string PassPhrase = "right pass phrase";

        /// <summary>Runs the body on the UI thread with a temp folder; cleans mounts, history and folder.</summary>
        private static void WithFolder(Action<string> body)
        {
            Ui.Run(() =>
            {
                // A GUID-named folder, so vaults from different tests or runs never share a path.
                string dir = Path.Combine(Path.GetTempPath(), "mount-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                // Starts with nothing mounted, so Listed and IsMounted see only this test's
                // vaults.
                Encrypto.Engine.ForceDismountAll();
                Ui.SetLicense(ProductEdition.Basic);
                try { body(dir); }
                finally
                {
                    Encrypto.Engine.ForceDismountAll();
                    // Recursive delete; it has to come before the trim below, because only then
                    // are the test's vault files gone.
                    Directory.Delete(dir, true);
                    // Drops the test's vaults, whose files are gone, from the history and the registry.
                    // (Mono's registry may not have written a key made this run to disk yet.)
                    try { WizardData.Instance.VaultHistory.TrimDeadVaults(); }
                    catch (IOException) { }
                }
            });
        }

        private static string MakeVault(string dir, string name, bool register)
        {
            string path = Path.Combine(dir, name + ".ces");
            CompleteCredentials credentials = new CompleteCredentials();
            credentials.MainCredential.Password = PassPhrase;
            // 64 * 1024 = 65536 bytes; the test fails at once if the format reports false.
            Assert.True(Encrypto.Engine.FormatVault(path, 64 * 1024, new FormatOptions(), new CryptoOptions(), credentials, null));
            if (register)
                WizardData.Instance.VaultHistory.RegisterVault(path, 64 * 1024, "");
            return path;
        }

        private static WizardMountVault OpenMountPage(SkinnedForm form)
        {
            Ui.ClickToolbar(form, "btnMount");
            // Clicks Mount on the toolbar and asserts the wizard moved to the vault-selection
            // page.
            return Assert.IsType<WizardMountVault>(Ui.Host(form).CurrentPage);
        }

        private static ListView VaultList(SkinnedForm form)
        {
            // Looks the list up on the current page, so it works only while a page holding
            // lvMountedVaultHistory is shown.
            return Ui.Find<ListView>(Ui.Host(form).CurrentPage, "lvMountedVaultHistory");
        }

        private static bool Listed(SkinnedForm form, string path)
        {
            // Rows are matched by the Path of the VaultHistory in their Tag, not by their text.
            return VaultList(form).Items.Cast<ListViewItem>().Any(i => ((VaultHistory)i.Tag).Path == path);
        }

        /// <summary>From the vault page with the vault selected: letter and pass phrase, then Mount.</summary>
        private static void MountSelected(SkinnedForm form, string letter, string passPhrase)
        {
            // The first Next leaves the vault page for the letter page, asserted below; the second
            // runs the mount.
            Ui.Next(form);
            WizardMountSelectDriveLetter page = Assert.IsType<WizardMountSelectDriveLetter>(Ui.Host(form).CurrentPage);
            // SelectedItem is set to a string such as "F:", so it must match the items' form in
            // the combo box.
            Ui.Find<ComboBox>(page, "cmbDriveLetter").SelectedItem = letter;
            Ui.Find<TextBox>(page, "edtPassword").Text = passPhrase;
            Ui.Next(form);
        }

        private static bool IsMounted(string letter, string path)
        {
            // A drive counts as this vault only if both the letter and the prefixed path match.
            return Encrypto.Engine.GetMountedDrives().Any(d => d.DriveLetter == letter && d.DriveName == @"\??\" + path);
        }

        [Fact]
        public void VaultFromTheHistoryMountsOnTheChosenLetterAndItsHistoryEntryIsUpdated()
        {
            WithFolder(dir =>
            {
                string path = MakeVault(dir, "History", false);
                // An entry from an earlier mount: another letter, an old date.
                WizardData.Instance.VaultHistory[path.Replace('/', '@')] = new VaultHistory("History", path, 64 * 1024, "Q:", "1/1/2000");
                using (SkinnedForm form = Ui.OpenMainWindow())
                {
                    OpenMountPage(form);
                    // Selecting the row; the 50 ms pump lets the page react before Ui.Next asserts
                    // that Next is enabled.
                    VaultList(form).Items.Cast<ListViewItem>().Single(i => ((VaultHistory)i.Tag).Path == path).Selected = true;
                    Ui.Pump(50);
                    MountSelected(form, "F:", PassPhrase);

                    Assert.IsType<WizardMountSuccessful>(Ui.Host(form).CurrentPage);
                    Assert.True(IsMounted("F:", path));
                    VaultHistory entry = WizardData.Instance.VaultHistory.FindVault(path);
                    Assert.Equal("F:", entry.DriveLetter);
                    // A successful mount must overwrite Q: with F: and stamp today's short date.
                    Assert.Equal(DateTime.Now.ToShortDateString(), entry.LastAccessDate);
                }
            });
        }

        [Fact]
        public void BrowsedVaultNotInTheHistoryIsAddedAndMounts()
        {
            WithFolder(dir =>
            {
                string path = MakeVault(dir, "Browsed", false);
                using (SkinnedForm form = Ui.OpenMainWindow())
                {
                    WizardMountVault page = OpenMountPage(form);
                    // The vault was never registered, so the list must not show it before
                    // browsing.
                    Assert.False(Listed(form, path));

                    // Browsing must succeed, add a history entry and select the new row, ready for
                    // MountSelected.
                    Assert.True(page.BrowseVault(path));
                    Ui.Pump(50);
                    Assert.NotNull(WizardData.Instance.VaultHistory.FindVault(path));
                    Assert.Equal(path, ((VaultHistory)VaultList(form).SelectedItems.Cast<ListViewItem>().Single().Tag).Path);
                    MountSelected(form, "G:", PassPhrase);

                    Assert.IsType<WizardMountSuccessful>(Ui.Host(form).CurrentPage);
                    Assert.True(IsMounted("G:", path));

                    // Next on the success page returns to Welcome, and the button text goes back
                    // from its success-page wording to Next.
                    Ui.Next(form); // Main
                    Assert.IsType<WizardWelcome>(Ui.Host(form).CurrentPage);
                    Assert.Equal(Resources.ButtonTextNext, Ui.HostButton(form, "btnNext").Text);
                }
            });
        }

        [Fact]
        public void WrongPassPhraseShowsInvalidCredentialsAndMountsNothing()
        {
            WithFolder(dir =>
            {
                string path = MakeVault(dir, "Wrong", false);
                using (SkinnedForm form = Ui.OpenMainWindow())
                {
                    Assert.True(OpenMountPage(form).BrowseVault(path));
                    // MountSelected still presses Next twice; the second press now ends on the
                    // failure page.
                    MountSelected(form, "F:", "not the pass phrase");

                    WizardMountFailure page = Assert.IsType<WizardMountFailure>(Ui.Host(form).CurrentPage);
                    // StartsWith allows extra text after the invalid-credentials message.
                    Assert.StartsWith(Resources.MessageInvalidCredentials, Ui.Find<Label>(page, "lblMessage").Text);
                    Assert.Empty(Encrypto.Engine.GetMountedDrives());
                }
            });
        }

        [Fact]
        public void MountedVaultIsNotListedAndBrowsingToItSaysItIsAlreadyMounted()
        {
            WithFolder(dir =>
            {
                // Registered and then mounted read-only at E: before the window opens, so the
                // mount page is built while the vault is in use.
                string path = MakeVault(dir, "Twice", true);
                Assert.Equal(MeltaZo.Encrypto.Configuration.Engines.MountResult.MountSuccess,
                    Encrypto.Engine.MountVolume("E:", path, PassPhrase, new MountOptionsManaged { ReadOnly = true }));
                using (SkinnedForm form = Ui.OpenMainWindow())
                {
                    WizardMountVault page = OpenMountPage(form);
                    // Though registered, a mounted vault must be left out of the list.
                    Assert.False(Listed(form, path));

                    // Browsing to it fails, shows the already-mounted label and keeps Next
                    // disabled.
                    Assert.False(page.BrowseVault(path));
                    Label error = Ui.Find<Label>(page, "lblVaultAlreadyMounted");
                    Assert.True(error.Visible);
                    Assert.Equal(Resources.ErrorVaultFileAlreadyMounted, error.Text);
                    Assert.False(Ui.HostButton(form, "btnNext").Enabled);
                }
            });
        }

        [Fact]
        public void HistorySavedOnCloseIsReadBackOnceForAPathWithSlashesAndCapitals()
        {
            WithFolder(dir =>
            {
                string path = MakeVault(dir, "SavedVault", true);
                // Opening and closing the main window is the step expected to save the history,
                // which the read-back below checks.
                SkinnedForm form = Ui.OpenMainWindow();
                form.Close();
                form.Dispose();

                // As at the next start: read back, then the vault is mounted and registered again.
                VaultList readBack = new VaultList();
                // A fresh VaultList reads the registry itself, apart from WizardData.Instance.
                readBack.ReadFromRegistry();
                Assert.NotNull(readBack.FindVault(path));
                // Registering the read-back vault again must update it and not add a second entry
                // for the same path.
                readBack.RegisterVault(path, 64 * 1024, "F:");
                Assert.Single(readBack.Values, v => v.Path == path);
            });
        }
    }
}
