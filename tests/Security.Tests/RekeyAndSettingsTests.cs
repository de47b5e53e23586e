/*
 * Tests the Change Passphrase wizard and the idle-dismount settings. WithVault formats a 64 KiB
 * vault under A-phrase1, registers it with its real file length and opens the main window;
 * afterwards it removes that history entry, dismounts, resets the licence and deletes the folder.
 * Mounts tests a pass phrase by mounting at E: and dismounting at once, so it can be called
 * repeatedly. The last test edits CryptoWrap.Processor's private mount table to age one mount, so
 * the idle timer's choice shows up within seconds.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration;
using MeltaZo.Encrypto.Configuration.Engines;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.WizardPages;
using MeltaZo.Encrypto.ModelData;
using Xunit;

namespace Security.Tests
{
    public class RekeyAndSettingsTests
    {
        /// <summary>
        /// Runs the body with the main window open and a vault of pass phrase "A-phrase1" in the
        /// vault history; cleans up the mounts, the history, the folder and the licence.
        /// </summary>
        private static void WithVault(Action<SkinnedForm, string> body)
        {
            Ui.Run(() =>
            {
                Encrypto.Engine.ForceDismountAll();
                Ui.SetLicense(ProductEdition.Basic);
                // A GUID-named folder under the temp path holds this test's vault files.
                string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                Directory.CreateDirectory(dir);
                string vault = MakeVault(dir, "rekey", "A-phrase1");
                // Uses the real file length as the size; the returned entry is kept so that the
                // finally removes exactly this entry.
                VaultHistory history = WizardData.Instance.VaultHistory.RegisterVault(vault, (ulong)new FileInfo(vault).Length, "");
                try
                {
                    using (SkinnedForm form = Ui.OpenMainWindow())
                        body(form, vault);
                }
                finally
                {
                    WizardData.Instance.VaultHistory.RemoveVaultHistory(history);
                    Encrypto.Engine.ForceDismountAll();
                    // Restores the default Basic licence, because the settings test writes its
                    // dismount flags into the shared licence.
                    Ui.SetLicense(ProductEdition.Basic);
                    Directory.Delete(dir, true);
                }
            });
        }

        private static string MakeVault(string dir, string name, string password)
        {
            string path = Path.Combine(dir, name + ".vlt");
            CompleteCredentials credentials = new CompleteCredentials();
            credentials.MainCredential.Password = password;
            Assert.True(Encrypto.Engine.FormatVault(path, 64 * 1024, new FormatOptions(), new CryptoOptions(), credentials, null));
            return path;
        }

        private static bool Mounts(string vault, string password)
        {
            // Any result other than MountSuccess counts as false.
            bool mounted = Encrypto.Engine.MountVolume("E:", vault, password, new MountOptionsManaged()) == MountResult.MountSuccess;
            if (mounted)
                Encrypto.Engine.DismountVolume("E:", true);
            return mounted;
        }

        /// <summary>Opens Change Passphrase and chooses the vault in its list.</summary>
        private static WizardChangeVaultPassword OpenChangePage(SkinnedForm form, string vault)
        {
            Ui.ClickToolbar(form, "btnChangePassphrase");
            WizardChangeVaultPassword page = Assert.IsType<WizardChangeVaultPassword>(Ui.Host(form).CurrentPage);
            // Next must stay disabled until a vault is chosen.
            Assert.False(Ui.HostButton(form, "btnNext").Enabled);
            ListView list = Ui.Find<ListView>(page, "lvMountedVaultHistory");
            ListViewItem item = list.Items.Cast<ListViewItem>().Single(i => ((VaultHistory)i.Tag).Path == vault);
            // Pumps before selecting, then waits up to 5 s for the selection to enable the current
            // pass-phrase box.
            Ui.Pump(50);
            item.Selected = true;
            Assert.True(Ui.Pump(() => Ui.Find<TextBox>(page, "edtCurrentPassword").Enabled));
            Ui.Pump(50);
            // A user must see the boxes and Browse inside the page.
            foreach (string name in new[] { "edtVerifyPassword", "btnSelectVault" })
                Assert.True(page.ClientRectangle.Contains(Ui.Find<Control>(page, name).Bounds), name + " lies outside the page");
            return page;
        }

        private static void Type(Control page, string current, string newPassword, string verify)
        {
            // Sets all three boxes with no pump; DifferingOrShortNewPassPhrasesKeepNextDisabled
            // reads Next's state right after.
            Ui.Find<TextBox>(page, "edtCurrentPassword").Text = current;
            Ui.Find<TextBox>(page, "edtNewPassword").Text = newPassword;
            Ui.Find<TextBox>(page, "edtVerifyPassword").Text = verify;
        }

        [Fact]
        public void ChangingThePassPhraseShowsSuccessAndTheVaultThenMountsWithTheNewOneOnly()
        {
            WithVault((form, vault) =>
            {
                Type(OpenChangePage(form, vault), "A-phrase1", "B-phrase2", "B-phrase2");
                Ui.Next(form);

                Assert.IsType<WizardGeneralResult>(Ui.Host(form).CurrentPage);
                // The host's index tells the success result apart from the failure one, which the
                // failure test checks through the same property.
                Assert.Equal(GeneralPage.ChangePasswordVaultSuccess, Ui.Host(form).CurrentIndex);
                Assert.Equal(Resources.VaultChangePassphraseSuccess, Ui.Find<Label>(Ui.Host(form).CurrentPage, "lblResult").Text);
                // After a successful change, Previous is disabled, so the wizard cannot go back to
                // the form.
                Assert.False(Ui.HostButton(form, "btnPrevious").Enabled);
                // New phrase first, then old; each Mounts call dismounts, so the second check
                // starts with E: free.
                Assert.True(Mounts(vault, "B-phrase2"));
                Assert.False(Mounts(vault, "A-phrase1"));

                Ui.Next(form);
                Assert.IsType<WizardWelcome>(Ui.Host(form).CurrentPage);
                Assert.Equal("&Next", Ui.HostButton(form, "btnNext").Text);
            });
        }

        [Fact]
        public void AWrongCurrentPassPhraseShowsFailureWithBackToRetryAndKeepsTheOldOne()
        {
            WithVault((form, vault) =>
            {
                Type(OpenChangePage(form, vault), "wrong-phrase", "B-phrase2", "B-phrase2");
                Ui.Next(form);

                // A wrong current phrase must lead to the failure result and leave A-phrase1 as
                // the vault's pass phrase.
                Assert.Equal(GeneralPage.ChangePasswordFailure, Ui.Host(form).CurrentIndex);
                Assert.True(Mounts(vault, "A-phrase1"));
                Assert.False(Mounts(vault, "B-phrase2"));

                // Back returns to the change page with the typed new phrase kept and Next enabled
                // for a retry.
                Ui.HostButton(form, "btnPrevious").PerformClick();
                Ui.Pump(50);
                WizardChangeVaultPassword page = Assert.IsType<WizardChangeVaultPassword>(Ui.Host(form).CurrentPage);
                Assert.Equal("B-phrase2", Ui.Find<TextBox>(page, "edtNewPassword").Text);
                Assert.True(Ui.HostButton(form, "btnNext").Enabled);
            });
        }

        [Fact]
        public void DifferingOrShortNewPassPhrasesKeepNextDisabled()
        {
            WithVault((form, vault) =>
            {
                WizardChangeVaultPassword page = OpenChangePage(form, vault);
                Button next = Ui.HostButton(form, "btnNext");
                // Mismatched phrases, then the four-character "B-ph", keep Next off; only matching
                // nine-character phrases enable it.
                Type(page, "A-phrase1", "B-phrase2", "B-phrase3");
                Assert.False(next.Enabled);
                Type(page, "A-phrase1", "B-ph", "B-ph");
                Assert.False(next.Enabled);
                Type(page, "A-phrase1", "B-phrase2", "B-phrase2");
                Assert.True(next.Enabled);
            });
        }

        [Fact]
        public void AMountedVaultIsNotOffered()
        {
            WithVault((form, vault) =>
            {
                // Mounted before the page opens, so the vault must be missing from its list.
                Assert.Equal(MountResult.MountSuccess, Encrypto.Engine.MountVolume("E:", vault, "A-phrase1", new MountOptionsManaged()));
                Ui.ClickToolbar(form, "btnChangePassphrase");
                ListView list = Ui.Find<ListView>(Ui.Host(form).CurrentPage, "lvMountedVaultHistory");
                Assert.DoesNotContain(list.Items.Cast<ListViewItem>(), i => ((VaultHistory)i.Tag).Path == vault);
            });
        }

        /// <summary>Makes the stand-in see the volume on the drive as mounted that long ago.</summary>
        private static void Backdate(int driveNo, TimeSpan ago)
        {
            // The static private _mounts table, keyed by drive number; its entry's public
            // MountedUtc field holds the mount time.
            IDictionary mounts = (IDictionary)typeof(CryptoWrap.Processor).GetField("_mounts", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            object entry = mounts[driveNo];
            FieldInfo mounted = entry.GetType().GetField("MountedUtc");
            mounted.SetValue(entry, DateTime.UtcNow - ago);
        }

        [Fact]
        public void SettingsGoToTheLicenceAndTheTimerDismountsOnlyVolumesMountedLongerThanTheIdleMinutes()
        {
            WithVault((form, vault) =>
            {
                Ui.ClickToolbar(form, "btnSettings");
                WizardSettingsMain page = Assert.IsType<WizardSettingsMain>(Ui.Host(form).CurrentPage);
                NumericUpDown minutes = Ui.Find<NumericUpDown>(page, "numIdleTimeoutMinutes");
                Assert.Equal(1m, minutes.Minimum); // 0 would dismount each volume within a second
                Ui.Find<CheckBox>(page, "chkDismountOnIdleTimeout").Checked = true;
                Ui.Find<CheckBox>(page, "chkDismountOnScreenSaver").Checked = true; // its tick must not throw without user32
                minutes.Value = 1;
                // Next saves the settings but stays on the same page, as the next line asserts.
                Ui.Next(form);

                Assert.Same(page, Ui.Host(form).CurrentPage);
                // The saved settings are read back from the shared licence: idle timeout on with 1
                // minute, screen saver on, the other two off.
                LicenseInfo license = Capabilities.Instance.License;
                Assert.True(license.DismountOnIdleTimeout);
                Assert.Equal(1, license.DismountOnIdleTimeoutValue);
                Assert.True(license.DismountOnScreenSaver);
                Assert.False(license.DismountOnUserLogOff || license.DismountOnPowerSavingMode);
                Assert.True(Ui.Find<CheckBox>(page, "chkDismountOnIdleTimeout").Checked);

                // A second vault in the same folder, removed with it; it is mounted but not
                // registered.
                string fresh = MakeVault(Path.GetDirectoryName(vault), "fresh", "A-phrase1");
                Assert.Equal(MountResult.MountSuccess, Encrypto.Engine.MountVolume("E:", vault, "A-phrase1", new MountOptionsManaged()));
                Assert.Equal(MountResult.MountSuccess, Encrypto.Engine.MountVolume("F:", fresh, "A-phrase1", new MountOptionsManaged()));
                // Ages only the entry under key 4, the E: mount, by 2 minutes, past the 1-minute
                // limit; F: keeps its fresh time.
                Backdate(4, TimeSpan.FromMinutes(2));
                // Pumps messages for 1.5 s so the idle timer can run on this thread.
                Ui.Pump(1500);

                // Only the backdated E: is dismounted, leaving F:.
                Assert.Equal(new[] { "F:" }, Encrypto.Engine.GetMountedDrives().Select(d => d.DriveLetter));
            });
        }
    }
}
