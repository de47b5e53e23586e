/*
 * Checks the formatting and validation helpers in GeneralUtilities and the strength rating in
 * PasswordVerify by feeding them fixed inputs and comparing exact output strings, booleans or enum
 * values. Two tests change shared state: the thread culture and the WizardData.Instance minimum
 * passphrase length. Each saves the old value and puts it back in a finally block so later tests
 * see the original setting.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration;
using MeltaZo.Encrypto.Configuration.Utilities;
using MeltaZo.Encrypto.Formatter;
using Xunit;

namespace Security.Tests
{
    public class UtilityRulesTests
    {
        [Fact]
        public void SizeStringsUseOneDecimalUpTo99UnitsThenWholeUnits()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The invariant culture makes the decimal separator a period, so "4.8 MB" compares
            // equal whatever the machine's locale is.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal("1024 bytes", GeneralUtilities.GetSizeString(1024));
                Assert.Equal("1 KB", GeneralUtilities.GetSizeString(1500));
                // 5000000 / 1048576 is about 4.77, which is shown with one decimal as 4.8.
                Assert.Equal("4.8 MB", GeneralUtilities.GetSizeString(5000000));
                // 200000000 / 1048576 is about 190.7; at this size the expected string is the
                // whole number 190, with no decimal.
                Assert.Equal("190 MB", GeneralUtilities.GetSizeString(200000000));
                Assert.Equal("2 GB", GeneralUtilities.GetSizeString(2UL * 1073741824));
                Assert.Equal("100 TB", GeneralUtilities.GetSizeString(100UL * 1099511627776));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TimeStringsShowDaysOnlyWhenThereAreAny()
        {
            // 90061 seconds is 86400 + 3600 + 60 + 1, which is one of each unit.
            Assert.Equal("1d 1h 1m 1s", GeneralUtilities.GetTimeString(90061));
            // Below one day there is no day part, but hours and minutes still appear as zeros.
            Assert.Equal("0h 0m 59s", GeneralUtilities.GetTimeString(59));
            Assert.Equal("23h 59m 59s", GeneralUtilities.GetTimeString(86399));
        }

        [Fact]
        public void UniqueFileNamesCountUpFromTwoPastExistingVaults()
        {
            // A fresh GUID-named folder keeps runs apart, and the finally block deletes it with
            // everything inside.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            try
            {
                Assert.Equal("Backup", GeneralUtilities.GenerateUniqueFileName(folder, "Backup"));
                File.WriteAllText(Path.Combine(folder, "Backup.ces"), "");
                File.WriteAllText(Path.Combine(folder, "Backup2.ces"), "");
                File.WriteAllText(Path.Combine(folder, "Other.txt"), "");
                // Backup.ces and Backup2.ces both exist, so the expected result is the next free
                // number, 3.
                Assert.Equal("Backup3", GeneralUtilities.GenerateUniqueFileName(folder, "Backup"));
                // Other.txt does not have the .ces extension, so it does not block the name Other.
                Assert.Equal("Other", GeneralUtilities.GenerateUniqueFileName(folder, "Other"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void CasedNamesSplitBeforeEveryCapitalButTheFirst()
        {
            Assert.Equal("Change Passphrase", GeneralUtilities.ParseCasedName("ChangePassphrase"));
            Assert.Equal("C E Secure", GeneralUtilities.ParseCasedName("CESecure"));
            Assert.Equal("", GeneralUtilities.ParseCasedName(""));
            // An empty name gives an empty string, but a null name is expected to throw rather
            // than return.
            Assert.Throws<ArgumentNullException>(() => GeneralUtilities.ParseCasedName(null));
        }

        [Fact]
        public void PassPhrasesNeedPrintableAsciiAndTheMinimumLength()
        {
            // Space and tilde are printable ASCII and are accepted. A tab or an accented letter
            // makes the passphrase fail.
            Assert.True(GeneralUtilities.CheckPasswordValidity("a b~c"));
            Assert.False(GeneralUtilities.CheckPasswordValidity("tab\there"));
            Assert.False(GeneralUtilities.CheckPasswordValidity("caf\u00e9"));
            Assert.False(GeneralUtilities.CheckPasswordValidity(null));

            // Controls are made on the UI thread only: under Mono the first one made fixes the
            // thread that the background formats report back to.
            Ui.Run(() =>
            {
                // WizardData.Instance is shared by all callers, so the old minimum is kept here
                // and restored below.
                int minimum = WizardData.Instance.MinimumPasswordLength;
                WizardData.Instance.MinimumPasswordLength = 6;
                try
                {
                    TextBox editor = new TextBox();
                    Label count = new Label();
                    editor.Text = "abcde";
                    Assert.False(GeneralUtilities.ProcessPasswordCount(editor, count));
                    // The label is expected to show the character count even when the check fails.
                    Assert.Equal("5", count.Text);
                    editor.Text = "abcdef";
                    Assert.True(GeneralUtilities.ProcessPasswordCount(editor, count));
                    // This text reaches the length of 6, but the non-ASCII letter still makes the
                    // check fail.
                    editor.Text = "abcde\u00e9";
                    Assert.False(GeneralUtilities.ProcessPasswordCount(editor, count));
                }
                finally
                {
                    WizardData.Instance.MinimumPasswordLength = minimum;
                }
            });
        }

        [Fact]
        public void PartitionNamesFallBackToOtherWithTheNumber()
        {
            Assert.Equal("Unknown", GeneralUtilities.PartitionTypeToString(PartitionType.FreeSpace));
            Assert.Equal("NTFS", GeneralUtilities.PartitionTypeToString(PartitionType.Ntfs));
            Assert.Equal("WinNT hidden", GeneralUtilities.PartitionTypeToString(PartitionType.WinNtHidden));
            // An enum value with no known name falls back to "Other" with its number in brackets.
            Assert.Equal("Other (99)", GeneralUtilities.PartitionTypeToString((PartitionType)99));
        }

        [Fact]
        public void PassPhraseStrengthGrowsWithLengthAndMixedKinds()
        {
            Assert.Equal(PasswordStrength.Unrated, PasswordVerify.DetermineStrength(""));
            Assert.Equal(PasswordStrength.Unrated, PasswordVerify.DetermineStrength(null));
            // A short passphrase is rated Weak even though it mixes kinds of character.
            Assert.Equal(PasswordStrength.Weak, PasswordVerify.DetermineStrength("A1!b"));
            Assert.Equal(PasswordStrength.Weak, PasswordVerify.DetermineStrength("abcdefgh"));
            // Both inputs here have eight characters. Adding digits to lowercase letters raises
            // the rating from Weak to Medium, and adding an uppercase letter as well raises it to
            // Strong.
            Assert.Equal(PasswordStrength.Medium, PasswordVerify.DetermineStrength("abcdef12"));
            Assert.Equal(PasswordStrength.Strong, PasswordVerify.DetermineStrength("Abcdefg1"));
            Assert.Equal(PasswordStrength.Best, PasswordVerify.DetermineStrength("Abc!ef12ghijklmn"));
        }
    }
}
