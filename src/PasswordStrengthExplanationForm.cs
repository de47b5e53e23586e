/*
 * Shows a fixed-size dialog of advice on pass phrase strength, with a single OK button that closes
 * it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Explains what makes a pass phrase strong.
    /// </summary>
    public class PasswordStrengthExplanationForm : Form
    {
        public PasswordStrengthExplanationForm()
        {
            Label text = new Label();
            Button btnOK = new Button();

            text.Location = new Point(12, 12);
            // The label keeps this fixed size and wraps its text inside it, so wording longer than
            // the box would be cut off.
            text.Size = new Size(396, 150);
            text.Font = new Font("Microsoft Sans Serif", 10F);
            text.Text = "A strong pass phrase is long and mixes lower-case and upper-case letters, digits and other characters such as punctuation.\r\n\r\n"
                + "Each kind of character it mixes, and each extra character, makes it harder to guess. "
                + "A sentence of several words that only you know is easy to remember and hard to guess.";
            btnOK.Location = new Point(333, 170);
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;

            Controls.Add(text);
            Controls.Add(btnOK);
            AcceptButton = btnOK;
            // Both Enter and Esc press OK, so either key closes the dialog with DialogResult.OK.
            CancelButton = btnOK;
            ClientSize = new Size(420, 205);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            // CenterParent centres the dialog over the owner passed to ShowDialog.
            StartPosition = FormStartPosition.CenterParent;
            Text = "Pass Phrase Strength";
        }
    }
}
