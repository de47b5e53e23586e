/*
 * Checks what the main window does when an encrypted or blank drive image turns up at E:. Each
 * test formats or keeps a fresh blank image, calls the window's private drive-status handler
 * directly with a drive-inserted event, and answers the modal windows that handler opens with
 * queued Answers steps. WithImage gives each test its own image and main window, and dismounts
 * everything before and after, so a mount left by one test cannot skew the next. Insert reads the
 * outcome from the event's Cancel flag. The tests then compare the engine's mounted drives and the
 * tray balloon text with what the insertion should have produced.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration;
using MeltaZo.Encrypto.Configuration.Engines;
using MeltaZo.Encrypto.Configuration.MountAgent;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.ModelData;
using Xunit;

namespace Security.Tests
{
    public class DriveInsertionTests
    {
        [Fact]
        public void InsertedDriveUnlocksWithItsPassPhraseOnly()
        {
            WithImage((form, image) =>
            {
                CompleteCredentials main = new CompleteCredentials();
                main.MainCredential.Password = "secret1";
                // Formats the blank image with pass phrase secret1, so the insertion below finds
                // an encrypted drive and shows the unlock prompt that Unlock answers.
                Assert.True(Encrypto.Engine.FormatDevice(new AvailableDrive("E", image), new FormatOptions(), new CryptoOptions(), main, (s, t) => 1));

                // The Answers timer lives only across Insert, so it answers the prompt inside the
                // handler's modal loop and is stopped before the next case begins.
                using (new Answers(Unlock("secret1")))
                    Assert.True(Insert(form, image));
                // The engine names the drive after the image path with the \??\ prefix, and Single
                // also asserts that exactly one drive is mounted.
                Assert.Equal(("E:", @"\??\" + image), Encrypto.Engine.GetMountedDrives().Select(d => (d.DriveLetter, d.DriveName)).Single());
                Assert.Equal(String.Format(Resources.FormatDriveXMounted, "E"), Balloon(form));
                // Dismounts here so that the wrong-pass-phrase case starts with nothing mounted;
                // otherwise its Assert.Empty would still see E:.
                Encrypto.Engine.ForceDismountAll();

                // A wrong pass phrase must make Insert report false, mount nothing and change the
                // balloon to the failure text.
                using (new Answers(Unlock("wrong12")))
                    Assert.False(Insert(form, image));
                Assert.Empty(Encrypto.Engine.GetMountedDrives());
                Assert.Equal(String.Format(Resources.FormatDriveXMountFailed, "E"), Balloon(form));

                // Cancelling the prompt also yields false; the balloon is not checked for this
                // case.
                using (new Answers("Cancel"))
                    Assert.False(Insert(form, image));
                Assert.Empty(Encrypto.Engine.GetMountedDrives());
            });
        }

        [Fact]
        public void EncryptFromThePromptFormatsTheDriveThenUnlocksIt()
        {
            WithImage((form, image) =>
            {
                // unlockNew is the last step. It reads the encrypt dialog's progress bar just
                // before it answers the mount question, so progressFull records whether the format
                // had reached the end by then.
                bool progressFull = false;
                Func<Form, bool> unlockNew = box =>
                {
                    ProgressBar progress = Ui.Find<ProgressBar>(Application.OpenForms.OfType<IndividualEncryptDialog>().Single(), "progressBar1");
                    progressFull = progress.Maximum > 0 && progress.Value == progress.Maximum;
                    return Answers.Press("Yes")(box);
                };
                // Steps in order: Encrypt... on the insertion prompt, matching pass phrases plus
                // Encrypt in the dialog, Yes on the erase warning, and then Yes on the question
                // about mounting the new drive.
                using (Answers answers = new Answers(Answers.Press("Encrypt..."), Fill("secret1", "secret1"), Answers.Press("Yes"), unlockNew))
                {
                    Assert.True(Insert(form, image));
                    Assert.Equal(new[] { IndividualEncryptDialog.FORMAT_ERASE_WARNING, IndividualEncryptDialog.CONFIRM_MOUNT_NEW_DRIVE }, answers.Seen);
                }
                Assert.True(progressFull);
                Assert.Equal("E:", Encrypto.Engine.GetMountedDrives().Single().DriveLetter);
                Encrypto.Engine.ForceDismountAll();
                // Mounting the image again at K: with secret1 shows that the format used the pass
                // phrase typed into the dialog.
                Assert.Equal(MountResult.MountSuccess, Encrypto.Engine.MountVolume("K:", image, "secret1", new MountOptionsManaged()));
            });
        }

        [Fact]
        public void EncryptDialogStartsNoFormatUntilThePassPhrasesMatchAndAreLongEnough()
        {
            WithImage((form, image) =>
            {
                // Opens the encrypt dialog on its own, with no insertion, so only its pass-phrase
                // checks are exercised.
                using (IndividualEncryptDialog dialog = new IndividualEncryptDialog(new AvailableDrive("E", image)))
                using (Answers answers = new Answers(Fill("secret1", "secret2"), Answers.Press("OK"), Fill("abc", "abc"), Answers.Press("OK"), Answers.Press("Cancel")))
                {
                    // Ticking quick format raises a warning box, which this inner Answers clicks
                    // OK on; the outer queue's first step is Fill, which rejects any window that
                    // is not the encrypt dialog, so it lets the warning pass.
                    using (Answers warning = new Answers("OK"))
                    {
                        Ui.Find<CheckBox>(dialog, "cbQuickFormat").Checked = true;
                        Assert.Equal(new[] { IndividualEncryptDialog.QUICKFORMAT_WARNING }, warning.Seen);
                    }
                    // Outer steps: mismatched secret1/secret2 and OK on the error, then the
                    // too-short "abc" twice and OK, then Cancel. Both refusals show the same
                    // message text, and Left being 0 proves every step was used.
                    Assert.Equal(DialogResult.Cancel, dialog.ShowDialog(form));
                    Assert.Equal(0, answers.Left);
                    Assert.Equal(new[] { IndividualEncryptDialog.ERROR_PASSPHRASE_MUST_MATCH_ENCRYPT, IndividualEncryptDialog.ERROR_PASSPHRASE_MUST_MATCH_ENCRYPT }, answers.Seen);
                }
                // Gives any queued work 200 ms to run before the file is read; an image that is
                // still all zero bytes proves no format started.
                Ui.Pump(200);
                Assert.True(File.ReadAllBytes(image).All(b => b == 0));
            });
        }

        /// <summary>A blank 1 MB image of its own, the main window open; nothing mounted after.</summary>
        private static void WithImage(Action<SkinnedForm, string> body)
        {
            // A GUID-named file in the temp folder, so no two tests or runs share an image.
            string image = Path.Combine(Path.GetTempPath(), "drive-" + Guid.NewGuid().ToString("N") + ".img");
            // 1 MB of zero bytes, which the third test relies on when it checks that nothing was
            // written.
            File.WriteAllBytes(image, new byte[1024 * 1024]);
            // The body runs on the single UI thread owned by Ui.Run, where the main window and
            // every dialog live.
            Ui.Run(() =>
            {
                try
                {
                    // Clears any mount left from earlier so the mount assertions start from an
                    // empty list.
                    Encrypto.Engine.ForceDismountAll();
                    using (SkinnedForm form = Ui.OpenMainWindow())
                        body(form, image);
                }
                finally
                {
                    // Dismounts before deleting, so the image is no longer mounted when
                    // File.Delete runs.
                    Encrypto.Engine.ForceDismountAll();
                    File.Delete(image);
                }
            });
        }

        /// <summary>The drive arrives at E: as the mount agent reports it; true unless the insertion was cancelled.</summary>
        private static bool Insert(SkinnedForm form, string image)
        {
            // The drive letter 'E' and the image path go straight into the event the mount agent
            // would raise.
            DeviceStatusChangedEventArgs e = new DeviceStatusChangedEventArgs(DeviceAction.DriveInserted, 'E', image);
            // Invokes the private handler with a null sender; it runs synchronously, modal windows
            // included, so Cancel is final when Invoke returns.
            typeof(SkinnedForm).GetMethod("MountAgent_DriveStatusChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, e });
            return !e.Cancel;
        }

        /// <summary>The prompt is the first window the insertion shows.</summary>
        private static Func<Form, bool> Unlock(string passPhrase) => prompt =>
        {
            // Single asserts that the prompt holds exactly one text box, the pass-phrase field.
            Ui.All<TextBox>(prompt).Single().Text = passPhrase;
            return Answers.Press("Unlock")(prompt);
        };

        private static Func<Form, bool> Fill(string passPhrase, string confirm) => dialog =>
        {
            // Returning false leaves the step queued, so it waits until the encrypt dialog itself
            // is the top modal window.
            if (!(dialog is IndividualEncryptDialog))
                return false;
            Ui.Find<TextBox>(dialog, "edtPassword").Text = passPhrase;
            Ui.Find<TextBox>(dialog, "edtConfirm").Text = confirm;
            return Answers.Press("Encrypt")(dialog);
        };

        private static string Balloon(SkinnedForm form)
        {
            // Reads the balloon text through Ui.TrayIcon's reflection, so it reflects whatever the
            // last insertion wrote there.
            return Ui.TrayIcon(form).BalloonTipText;
        }
    }
}
