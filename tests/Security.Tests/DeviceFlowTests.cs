/*
 * Tests the device flow of the wizard, where the disks are 1 MB image files in a temp folder named
 * by SECURITY_DEVICE_FOLDER. WithDevices creates two zero-filled images, points that variable at
 * their folder, opens the main window under a Home licence with a false second argument and checks
 * the flow type is Device before running the body; its finally dismounts everything, sets the
 * licence back to Basic, restores the variable and deletes the folder. Tests either click through
 * from Welcome with Check, Choose and Enter, or jump with GoTo, which sets WizardData.Instance's
 * path and drive as the device list would. Format and direct MountVolume calls set up engine state
 * outside the UI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration;
using MeltaZo.Encrypto.Configuration.Engines;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.WizardPages;
using MeltaZo.Encrypto.ModelData;
using Xunit;

namespace Security.Tests
{
    public class DeviceFlowTests
    {
        private const string Later = "needs the pages of the other issues";
        /// <summary>
        /// Both images are written at this size, and the encrypt test checks the formatted image
        /// keeps it.
        /// </summary>
        private const int ImageSize = 1024 * 1024;

        [Fact]
        public void EncryptFormatsTheChosenImageThenMountsItAtH()
        {
            WithDevices((form, a, b) =>
            {
                Check(form, "rbEncrypt");
                Ui.Next(form);
                // The device list shows both images, a before b.
                Assert.Equal(new[] { a, b }, Listed(form));
                Choose(form, a);
                Ui.Next(form);
                Assert.IsType<WizardEncryptCryptoSettings>(Page(form));
                Ui.Next(form);
                Enter(form, "edtNewPassword", "secret1");
                Enter(form, "edtVerifyPassword", "secret1");
                // The Yes answers the confirmation that Next raises before the device is
                // formatted.
                using (new Answers("Yes"))
                    Ui.Next(form);
                Assert.True(Ui.Pump(() => Page(form) is WizardEncryptFormattingSuccess, 10000));
                Assert.Equal(ImageSize, new FileInfo(a).Length);
                // The image's first eight bytes must equal a fixed ASCII marker, showing the
                // engine wrote its header into the image file.
                Assert.Equal("CWSTAND1", Encoding.ASCII.GetString(File.ReadAllBytes(a), 0, 8));
                Ui.Next(form);
                // A null image makes Mount start from the success page, whose Next has already led
                // to the letter page.
                Assert.Equal(typeof(WizardMountSuccessful), Mount(form, null, "secret1"));
                // The mounted device is reported at H: under its image path prefixed with \??\.
                Assert.Contains(Encrypto.Engine.GetMountedDrives(), d => d.DriveLetter == "H:" && d.DriveName == @"\??\" + a);
            });
        }

        [Fact]
        public void MountedDeviceIsDismountedThenMountsWithTheRightPassPhraseOnly()
        {
            WithDevices((form, a, b) =>
            {
                Format(a, "secret1");
                // Mounted at K: outside the UI so that the dismount list has exactly this one
                // entry.
                Assert.Equal(MountResult.MountSuccess, Encrypto.Engine.MountVolume("K:", a, "secret1", new MountOptionsManaged()));
                Check(form, "rbDismount");
                Ui.Next(form);
                Assert.Equal(new[] { @"\??\" + a }, Listed(form));
                Choose(form, @"\??\" + a);
                Ui.Next(form);
                // Next on the device page dismounts at once, before the following page is left.
                Assert.Empty(Encrypto.Engine.GetMountedDrives());
                // Next on the dismount success page returns to Welcome, where Mount starts by
                // checking rbMount.
                Ui.Next(form);

                // A wrong pass phrase ends on the failure page and mounts nothing; the Next after
                // it goes back to Welcome for the second try.
                Assert.Equal(typeof(WizardMountFailure), Mount(form, a, "wrong12"));
                Assert.Empty(Encrypto.Engine.GetMountedDrives());
                Ui.Next(form);
                Assert.Equal(typeof(WizardMountSuccessful), Mount(form, a, "secret1"));
                Assert.Equal("H:", Encrypto.Engine.GetMountedDrives().Single().DriveLetter);
            });
        }

        [Fact]
        public void ChangePassPhraseLeavesOutMountedDevicesAndRekeysTheChosenOne()
        {
            WithDevices((form, a, b) =>
            {
                Format(a, "secret1");
                Format(b, "secret1");
                // b is mounted, so the change-pass-phrase list below must leave it out and list
                // only a.
                Encrypto.Engine.MountVolume("K:", b, "secret1", new MountOptionsManaged());
                Check(form, "rbChangePassword");
                Ui.Next(form);
                Assert.Equal(new[] { a }, Listed(form));
                Choose(form, a);
                Ui.Next(form);
                Rekey(form, a);
            });
        }

        // Passes now: the page is shown directly, with the choice the device list would make.
        [Fact]
        public void ChangePassPhraseNeedsLongMatchingNewOnesThenRekeys()
        {
            WithDevices((form, a, b) =>
            {
                Format(a, "secret1");
                // GoTo skips the device list by setting the flow path and current drive directly.
                GoTo<WizardChangePasswordChangePassword>(form, FlowPath.ChangePassword, a);
                Enter(form, "edtNewPassword", "secret2");
                // Long but differing pass phrases keep Next off and show the mismatch label.
                Enter(form, "edtVerifyPassword", "secret3");
                Assert.False(Ui.HostButton(form, "btnNext").Enabled);
                Assert.True(Ui.Find<Label>(Page(form), "lblPasswordsDontMatch").Visible);
                // Matching but five characters long: the mismatch label hides yet Next stays off
                // for length.
                Enter(form, "edtNewPassword", "short");
                Enter(form, "edtVerifyPassword", "short");
                Assert.False(Ui.HostButton(form, "btnNext").Enabled);
                Assert.False(Ui.Find<Label>(Page(form), "lblPasswordsDontMatch").Visible);
                Rekey(form, a);
            });
        }

        [Fact]
        public void FormatDeviceWarnsOnceOnQuickAndAsksBeforeOverwriting()
        {
            WithDevices((form, a, b) =>
            {
                GoTo<WizardEncryptCryptoSettings>(form, FlowPath.Encrypt, a);
                Ui.Find<ComboBox>(Page(form), "cmbEncryption").SelectedItem = EncryptionAlg.Twofish;
                Ui.Find<ComboBox>(Page(form), "cmbHash").SelectedItem = HashAlg.SHA256;
                // Index 1 of the file system box is expected to be NTFS, as the tuple check below
                // asserts.
                Ui.Find<ComboBox>(Page(form), "cmbFileSystem").SelectedIndex = 1;
                Ui.Next(form);
                Enter(form, "edtNewPassword", "secret1");
                Enter(form, "edtVerifyPassword", "secret1");
                // Answers are taken in order: OK for the quick-format warning, then No and Yes for
                // the two overwrite prompts; Seen records each box's text as shown.
                using (Answers boxes = new Answers("OK", "No", "Yes"))
                {
                    CheckBox quick = Ui.Find<CheckBox>(Page(form), "chkQuickFormat");
                    // Toggling quick format on, off and on shows its warning only once, as Seen
                    // proves with a single WarningDynamicFormatDevice.
                    quick.Checked = true;
                    quick.Checked = false;
                    quick.Checked = true;
                    // The first Next meets the overwrite prompt answered No and stays on the
                    // format page; the second, answered Yes, moves on.
                    Ui.Next(form);
                    Assert.IsType<WizardEncryptFormatDevice>(Page(form));
                    Ui.Next(form);
                    Assert.Equal(new[] { Resources.WarningDynamicFormatDevice, Resources.WarningFormatOverwriteDevice, Resources.WarningFormatOverwriteDevice }, boxes.Seen);
                }
                // A quick format of 1 MB may be done before Next returns.
                Assert.Contains(Ui.Host(form).CurrentIndex, new[] { GeneralPage.EncryptFormatProgress, GeneralPage.EncryptFormattingSuccess });
                WizardData data = WizardData.Instance;
                // One tuple compares the pass phrase, quick flag, file system, cipher and hash
                // that the pages stored in WizardData.
                Assert.Equal(("secret1", true, DriveFormat.NTFS, EncryptionAlg.Twofish, HashAlg.SHA256), (data.Credentials.MainCredential.Password,
                    data.FormatOptions.QuickFormat, data.FormatOptions.Format.Value, data.CryptoOptions.Encryption, data.CryptoOptions.Hash));
                // Once the progress page formats, let it finish before the image goes.
                Ui.Pump(() => !(Page(form) is WizardGeneralProgress), 2000);
            });
        }

        /// <summary>Two 1 MB images in a device folder of its own, no vault tasks, the window on Welcome.</summary>
        private static void WithDevices(Action<SkinnedForm, string, string> body)
        {
            string folder = Path.Combine(Path.GetTempPath(), "devices-" + Guid.NewGuid().ToString("N"));
            string a = Path.Combine(folder, "dev-a.img"), b = Path.Combine(folder, "dev-b.img");
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(a, new byte[ImageSize]);
            File.WriteAllBytes(b, new byte[ImageSize]);
            // The previous value, null included, is kept so the finally can restore it.
            string before = Environment.GetEnvironmentVariable("SECURITY_DEVICE_FOLDER");
            Environment.SetEnvironmentVariable("SECURITY_DEVICE_FOLDER", folder);
            Ui.Run(() =>
            {
                try
                {
                    // Clears mounts from earlier runs so each body starts with nothing mounted.
                    Encrypto.Engine.ForceDismountAll();
                    Ui.SetLicense(ProductEdition.Home, false);
                    using (SkinnedForm form = Ui.OpenMainWindow())
                    {
                        Assert.Equal(FlowType.Device, WizardData.Instance.FlowType);
                        body(form, a, b);
                    }
                }
                finally
                {
                    Encrypto.Engine.ForceDismountAll();
                    // Puts the licence back to Basic for tests that follow.
                    Ui.SetLicense(ProductEdition.Basic);
                    Environment.SetEnvironmentVariable("SECURITY_DEVICE_FOLDER", before);
                    Directory.Delete(folder, true);
                }
            });
        }

        private static void Format(string image, string passPhrase)
        {
            CompleteCredentials main = new CompleteCredentials();
            main.MainCredential.Password = passPhrase;
            // Formats the image with default options through the engine, outside the UI; the
            // assert fails if FormatDevice returns false.
            Assert.True(Encrypto.Engine.FormatDevice(Device(image), new FormatOptions(), new CryptoOptions(), main, (s, t) => 1));
        }

        /// <summary>
        /// Single fails unless exactly one encryptable drive carries this image path as its name.
        /// </summary>
        private static AvailableDrive Device(string image) => Encrypto.Engine.GetEncryptableDrives().Single(d => d.DriveName == image);

        private static void GoTo<TPage>(SkinnedForm form, FlowPath path, string image)
        {
            WizardData.Instance.FlowPath = path;
            WizardData.Instance.CurrentDrive = Device(image);
            // Navigates to the index of the only page of type TPage; Single fails if there is none
            // or more than one.
            Ui.Host(form).NavigateTo(Ui.Host(form).Pages.Single(p => p is TPage).Index);
        }

        /// <summary>On the change page: secret1 to secret2; afterwards only secret2 mounts.</summary>
        private static void Rekey(SkinnedForm form, string image)
        {
            Enter(form, "edtCurrentPassword", "secret1");
            Enter(form, "edtNewPassword", "secret2");
            Enter(form, "edtVerifyPassword", "secret2");
            Ui.Next(form);
            Assert.Equal(GeneralPage.ChangePasswordDeviceSuccess, Ui.Host(form).CurrentIndex);
            Assert.Equal(Resources.DeviceChangePassphraseSuccess, Ui.Find<Label>(Page(form), "lblResult").Text);
            // After the rekey the old pass phrase must fail to mount and the new one must succeed.
            Assert.Equal(MountResult.Failed, Encrypto.Engine.MountVolume("L:", image, "secret1", new MountOptionsManaged()));
            Assert.Equal(MountResult.MountSuccess, Encrypto.Engine.MountVolume("L:", image, "secret2", new MountOptionsManaged()));
        }

        /// <summary>From Welcome (or, with no image, from the success page): device, letter H:, pass phrase.</summary>
        private static Type Mount(SkinnedForm form, string image, string passPhrase)
        {
            if (image != null)
            {
                Check(form, "rbMount");
                Ui.Next(form);
                Choose(form, image);
                Ui.Next(form);
            }
            // The letter page has a single ComboBox; the first letter whose text starts with H is
            // chosen.
            ComboBox letters = Ui.All<ComboBox>(Page(form)).Single();
            letters.SelectedItem = letters.Items.Cast<object>().First(i => i.ToString().StartsWith("H"));
            Ui.Next(form);
            Enter(form, "edtPassword", passPhrase);
            Ui.Next(form);
            return Page(form).GetType();
        }

        private static SkinWizardPageBase Page(SkinnedForm form) => Ui.Host(form).CurrentPage;

        private static void Check(SkinnedForm form, string choice) => Ui.Find<RadioButton>(Page(form), choice).Checked = true;

        private static void Enter(SkinnedForm form, string box, string text) => Ui.Find<TextBox>(Page(form), box).Text = text;

        private static IEnumerable<ListViewItem> Items(SkinnedForm form) => Ui.All<ListView>(Page(form)).Single().Items.Cast<ListViewItem>();

        /// <summary>
        /// Each list row carries its AvailableDrive in Tag, so the rows are compared by drive name,
        /// not by display text.
        /// </summary>
        private static string[] Listed(SkinnedForm form) => Items(form).Select(i => ((AvailableDrive)i.Tag).DriveName).ToArray();

        private static void Choose(SkinnedForm form, string driveName)
        {
            Items(form).Single(i => ((AvailableDrive)i.Tag).DriveName == driveName).Selected = true;
            // The pump lets the selection change handlers run, so the host's Next reflects the
            // choice.
            Ui.Pump(100);
        }
    }
}
