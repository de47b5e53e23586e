/*
 * Tests the wizard's device-selection page in its dismount and change-pass-phrase uses, against
 * vaults mounted directly through the engine. WithWindow clears the mount table, makes a temp
 * folder, runs the body inside Ui.Run with a Home licence and the main window, then dismounts
 * everything and deletes the folder. MountVault formats a 1 MB vault under the shared Pass and
 * mounts it, so each test builds engine state first and then compares the page's rows, read by
 * Rows as letter and name, with it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration;
using MeltaZo.Encrypto.Configuration.Engines;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.ModelData;
using Xunit;

namespace Security.Tests
{
    public class DismountTests
    {
        private const string Pass = "secret-pass";

        /// <summary>Makes a vault file in the folder and mounts it at the letter.</summary>
        private static string MountVault(string folder, string name, string letter)
        {
            string path = Path.Combine(folder, name);
            CompleteCredentials credentials = new CompleteCredentials();
            credentials.MainCredential.Password = Pass;
            // 1024 * 1024 bytes gives a 1 MB vault with default format and crypto options; the
            // assert fails if FormatVault returns false.
            Assert.True(Encrypto.Engine.FormatVault(path, 1024 * 1024, new FormatOptions(), new CryptoOptions(), credentials, null));
            Assert.Equal(MountResult.MountSuccess, Encrypto.Engine.MountVolume(letter, path, Pass, new MountOptionsManaged()));
            return path;
        }

        /// <summary>Runs the body with a clean mount table and a temp folder, a Home licence and the main window.</summary>
        private static void WithWindow(Action<SkinnedForm, string> body, bool vaultTasks = true)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            // Runs before the try, so mounts left by other tests are gone before any vault is
            // made.
            Encrypto.Engine.ForceDismountAll();
            try
            {
                Ui.Run(() =>
                {
                    // The vaultTasks flag is passed as the licence's second argument; the
                    // device-folder test passes false.
                    Ui.SetLicense(ProductEdition.Home, vaultTasks);
                    using (SkinnedForm form = Ui.OpenMainWindow())
                        body(form, folder);
                });
            }
            finally
            {
                Encrypto.Engine.ForceDismountAll();
                Directory.Delete(folder, true);
            }
        }

        private static ListView DeviceList(SkinnedForm form)
        {
            Assert.IsType<WizardGeneralSelectDevice>(Ui.Host(form).CurrentPage);
            return Ui.Find<ListView>(Ui.Host(form).CurrentPage, "lvDevices");
        }

        private static string[] Rows(ListView list)
        {
            // Each row is the first column plus a space plus the second, such as "E: " and the
            // vault path; a device with no letter gives a leading space.
            return list.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).ToArray();
        }

        [Fact]
        public void ListsBothMountedVaultsAndDismountsTheChosenOne()
        {
            WithWindow((form, folder) =>
            {
                string e = MountVault(folder, "one.vlt", "E:");
                string g = MountVault(folder, "two.vlt", "G:");

                Ui.ClickToolbar(form, "btnDismount");
                ListView list = DeviceList(form);
                // Both mounted vaults are listed, E: before G:.
                Assert.Equal(new[] { "E: " + e, "G: " + g }, Rows(list));
                Assert.Equal(Resources.TitleVaultLock, Ui.Host(form).CurrentPage.Title);
                // Next stays disabled until a row is selected.
                Assert.False(Ui.HostButton(form, "btnNext").Enabled);

                // Selecting row 1 picks G:, so after Next only E: stays mounted.
                list.Items[1].Selected = true;
                Ui.Pump(50);
                Ui.Next(form);

                Assert.IsType<WizardDismountSuccess>(Ui.Host(form).CurrentPage);
                Assert.Equal(Resources.VaultDismountSuccess, Ui.Find<Label>(Ui.Host(form).CurrentPage, "lblDismountSuccess").Text);
                Assert.Equal(new[] { "E:" }, Encrypto.Engine.GetMountedDrives().Select(d => d.DriveLetter));

                // Next on the success page returns to Welcome.
                Ui.Next(form);
                Assert.IsType<WizardWelcome>(Ui.Host(form).CurrentPage);
            });
        }

        [Fact]
        public void WithNothingMountedTheListIsEmptyAndNextStaysDisabled()
        {
            WithWindow((form, folder) =>
            {
                Ui.ClickToolbar(form, "btnDismount");
                Assert.Empty(DeviceList(form).Items);
                Assert.False(Ui.HostButton(form, "btnNext").Enabled);
            });
        }

        [Fact]
        public void TheListFollowsTheEngineOnResetAndOnShowingAgain()
        {
            WithWindow((form, folder) =>
            {
                string e = MountVault(folder, "one.vlt", "E:");
                Ui.ClickToolbar(form, "btnDismount");
                ListView list = DeviceList(form);
                list.Items[0].Selected = true;
                Ui.Pump(50);
                Assert.True(Ui.HostButton(form, "btnNext").Enabled);

                // Elsewhere: G: is mounted and the chosen E: goes; a reset shows it and drops the choice.
                string g = MountVault(folder, "two.vlt", "G:");
                // Dismounted through the engine, not the page, so the list is stale until reset.
                Assert.Equal(DismountResult.Success, Encrypto.Engine.DismountVolume("E:", false));
                // The reset rereads the engine: E: drops out, G: appears and the selection is
                // cleared, so Next turns off.
                Ui.Host(form).ResetAllPageState();
                Assert.Equal(new[] { "G: " + g }, Rows(list));
                Assert.False(Ui.HostButton(form, "btnNext").Enabled);

                // E: is mounted again while the page is away; it shows when the page is shown again.
                Ui.HostButton(form, "btnCancel").PerformClick();
                Ui.Pump(50);
                Assert.IsType<WizardWelcome>(Ui.Host(form).CurrentPage);
                Assert.Equal(MountResult.MountSuccess, Encrypto.Engine.MountVolume("E:", e, Pass, new MountOptionsManaged()));
                Ui.ClickToolbar(form, "btnDismount");
                // Showing the page again rereads the engine, so E: is back alongside G:.
                Assert.Equal(new[] { "E: " + e, "G: " + g }, Rows(DeviceList(form)));
            });
        }
    
        [Fact]
        public void ChangingADevicePassPhraseLeavesOutTheMountedDevice()
        {
            // Saved before the body changes it, and restored in the finally even if the test
            // fails.
            string oldFolder = Environment.GetEnvironmentVariable("SECURITY_DEVICE_FOLDER");
            try
            {
                WithWindow((form, folder) =>
                {
                    // Set inside the body so the device folder is WithWindow's temp folder;
                    // disk1.img there is mounted at E:.
                    Environment.SetEnvironmentVariable("SECURITY_DEVICE_FOLDER", folder);
                    MountVault(folder, "disk1.img", "E:");
                    string free = Path.Combine(folder, "disk2.img");
                    // A 4096-byte zero-filled image that is not mounted.
                    File.WriteAllBytes(free, new byte[4096]);

                    Ui.Find<RadioButton>(form, "rbChangePassword").Checked = true;
                    Ui.Next(form);
                    ListView list = DeviceList(form);
                    Assert.Equal(Resources.DeviceChangePassphrase, Ui.Host(form).CurrentPage.Title);
                    // Only the unmounted image is listed, with an empty letter column.
                    Assert.Equal(new[] { " " + free }, Rows(list));

                    list.Items[0].Selected = true;
                    Ui.Pump(50);
                    Ui.Next(form);
                    // After Next the chosen image becomes WizardData's current drive.
                    Assert.Equal(free, WizardData.Instance.CurrentDrive.DriveName);
                }, false);
            }
            finally
            {
                Environment.SetEnvironmentVariable("SECURITY_DEVICE_FOLDER", oldFolder);
            }
        }
    }
}
