/*
 * Builds a strip of image buttons, one per toolbar code, and turns each button's click and mouse
 * enter and leave into this control's own three events, with the button as sender. A click first
 * sets the shared wizard flow path from the button's code and then raises ButtonClick. Hosts
 * attach per-button data with SetButtonData and track the shown page's button through
 * CurrentButton. ClearToolbarSelectedButton can reset CurrentButton along with the buttons'
 * selection, and LockInput enables or disables all the buttons together.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Gfcs.Controls;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.Utilities;

namespace MeltaZo.Encrypto.Configuration.Components
{
    /// <summary>
    /// The toolbar: one button per SecureToolbarCode but None. The buttons raise ButtonClick,
    /// ButtonHoverEnter and ButtonHoverLeave with themselves as sender.
    /// </summary>
    public class GaldaToToolBar : UserControl
    {
        /// <summary>
        /// The array is indexed by the code's integer value, so it has one slot for each code below
        /// None, and AddButton puts each button in the slot of its own code.
        /// </summary>
        private readonly ImageButton[] _buttons = new ImageButton[(int)SecureToolbarCode.None];

        public event EventHandler ButtonClick;
        public event EventHandler ButtonHoverEnter;
        public event EventHandler ButtonHoverLeave;

        public GaldaToToolBar()
        {
            // Layout is held off while the buttons are added and the size is set.
            // ResumeLayout(false) then lifts the hold without forcing an immediate layout pass.
            SuspendLayout();
            AddButton(SecureToolbarCode.Create, Resources.encrypt_default, Resources.encrypt_hover, Resources.encrypt_pressed, Resources.encrypt_inactive);
            AddButton(SecureToolbarCode.Mount, Resources.unlock_default, Resources.unlock_hover, Resources.unlock_pressed, Resources.unlock_inactive);
            AddButton(SecureToolbarCode.Dismount, Resources.lock_default, Resources.lock_hover, Resources.lock_pressed, Resources.lock_inactive);
            AddButton(SecureToolbarCode.ChangePassphrase, Resources.passphrase_default, Resources.passphrase_hover, Resources.passphrase_press, Resources.passphrase_inactive);
            AddButton(SecureToolbarCode.Settings, Resources.settings_default, Resources.settings_hover, Resources.settings_press, Resources.settings_inactive);
            BackColor = Color.FromArgb(225, 225, 229);
            Name = "GaldaToToolBar";
            Size = new Size(800, 54);
            ResumeLayout(false);
        }

        /// <summary>
        /// The button of the page being shown, or null.
        /// </summary>
        public ImageButton CurrentButton { get; set; }

        public void SetButtonData(SecureToolbarCode code, SecureToolbarButtonData data)
        {
            // The data is kept on the button's Tag, so it travels with the button that each event
            // passes as sender.
            _buttons[(int)code].Tag = data;
        }

        /// <summary>
        /// Unselects every button but keep, and forgets the current button when asked.
        /// </summary>
        public void ClearToolbarSelectedButton(ImageButton keep, bool clearCurrent)
        {
            foreach (ImageButton button in _buttons)
            {
                // Buttons are compared by reference, so passing null for keep unselects every
                // button.
                if (button != keep)
                    button.Selected = false;
            }
            if (clearCurrent)
                CurrentButton = null;
        }

        public void LockInput(bool lockInterface)
        {
            foreach (ImageButton button in _buttons)
                button.Enabled = !lockInterface;
        }

        private void AddButton(SecureToolbarCode code, Bitmap normal, Bitmap hover, Bitmap pressed, Bitmap inactive)
        {
            ImageButton button = new ImageButton();
            button.AutoSizeToImage = true;
            button.NormalImage = normal;
            button.NormalHoverImage = hover;
            button.PressImage = pressed;
            button.NormalDisabledImage = inactive;
            button.SelectedLeaveImage = pressed;
            button.Text = GeneralUtilities.ParseCasedName(code.ToString());
            button.Name = "btn" + code;
            // Buttons sit in one row starting 97 pixels in, ordered by code value, each one image
            // width plus a 4-pixel gap from the last. With 60-pixel images, code value 2 lands at
            // 97 + 2 × 64 = 225.
            button.Location = new Point(97 + (int)code * (normal.Width + 4), 0);
            button.Click += delegate(object sender, EventArgs e)
            {
                // The flow path is set before ButtonClick fires, so its handlers already see the
                // path this button chose.
                WizardData.Instance.FlowPath = ToFlowPath(code);
                Raise(ButtonClick, sender, e);
            };
            button.MouseEnter += delegate(object sender, EventArgs e) { Raise(ButtonHoverEnter, sender, e); };
            button.MouseLeave += delegate(object sender, EventArgs e) { Raise(ButtonHoverLeave, sender, e); };
            _buttons[(int)code] = button;
            Controls.Add(button);
        }

        private static FlowPath ToFlowPath(SecureToolbarCode code)
        {
            switch (code)
            {
                case SecureToolbarCode.Mount:
                    return FlowPath.Mount;
                case SecureToolbarCode.Dismount:
                    return FlowPath.Dismount;
                case SecureToolbarCode.ChangePassphrase:
                    return FlowPath.ChangePassword;
                case SecureToolbarCode.Settings:
                    return FlowPath.Settings;
                default:
                    // Create, and any other code not listed above, leads to the encrypt flow.
                    return FlowPath.Encrypt;
            }
        }

        private static void Raise(EventHandler handler, object sender, EventArgs e)
        {
            // An event with no subscribers is null, so raising it without this check would throw.
            if (handler != null)
                handler(sender, e);
        }
    }
}
