/*
 * Draws a skinned title bar and drives the window state of whatever form is assigned to
 * SkinnedForm. OnLoad sets the context menu text and icons, picks panel graphics from the license,
 * gives the three buttons their state images and attaches Click handlers, so buttons and menu
 * items share the same handlers. Dragging works as a pair: MouseDown stores the negated cursor
 * position inside the panel, and MouseMove with the left button places the form at the screen
 * cursor plus that offset. The handlers leave the form untouched while SkinnedForm is null, and
 * the CEInterface members do nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.ModelData;

namespace MeltaZo.Encrypto.Configuration.Components
{
    /// <summary>
    /// Control to render a custom titlebar for the main form.
    /// </summary>
    public partial class GaldaToTitleBar : UserControl, CEInterface
    {
        /// <summary>
        /// Form this bar acts on; it stays null until assigned, and every handler checks it before
        /// touching the form.
        /// </summary>
        private SkinnedForm skinnedForm;
        /// <summary>
        /// Negated panel-relative cursor position from the latest MouseDown, e.g. a press at (100,
        /// 20) stores (-100, -20).
        /// </summary>
        private Point mouse_offset;

        /// <summary>
        /// component init
        /// </summary>
        public GaldaToTitleBar()
        {
            // Builds the designer controls and their mouse and menu-opening handlers; images and
            // Click handlers are added later in OnLoad.
            InitializeComponent();
        }

        /// <summary>
        /// controls the skinned form instance
        /// </summary>
        public SkinnedForm SkinnedForm
        {
            get { return skinnedForm; }
            set { skinnedForm = value; }
        }

        /// <summary>
        /// Event handler to trigger control initialization. Here, we apply any 
        /// localization; set bitmaps and wire up events.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Localize
            menuRestore.Text = Resources.TitleMenu_Restore;
            menuSize.Text = Resources.TitleMenu_Size;
            menuMove.Text = Resources.TitleMenu_Move;
            menuMinimize.Text = Resources.TitleMenu_Min;
            menuMaximize.Text = Resources.TitleMenu_Max;
            menuClose.Text = Resources.TitleMenu_Close;

            // Initialize ContextMenu
            menuRestore.Image = Resources.ContextRestore;
            menuClose.Image = Resources.contextClose;
            menuMaximize.Image = Resources.contextMaximize;
            menuMinimize.Image = Resources.contextMinimize;

            // Replaces the Fixed style set by the designer with StretchToFit before the graphics
            // are assigned.
            pnlBackground.GraphicStyle = Gfcs.Controls.GraphicSkinStyle.StretchToFit;
            
            // Licenses that allow vault tasks get the vault graphics; all others get the device
            // graphics.
            if (Capabilities.Instance.License.AllowVaultTasks)
            {
                // The Business edition differs from other vault editions only in its top-right
                // image.
                if (Capabilities.Instance.License.Edition == ProductEdition.Business)
                {
                    pnlBackground.SetGraphic(Gfcs.Controls.GraphicLocation.TopLeft,
                        Resources.topleft_vault, true);
                    pnlBackground.SetGraphic(Gfcs.Controls.GraphicLocation.TopRight,
                        Resources.topright_vaultReader);
                    pnlBackground.SetGraphic(Gfcs.Controls.GraphicLocation.TopMiddle,
                        Resources.topmiddle_vault);
                }
                else
                {
                    pnlBackground.SetGraphic(Gfcs.Controls.GraphicLocation.TopLeft,
                        Resources.topleft_vault, true);
                    pnlBackground.SetGraphic(Gfcs.Controls.GraphicLocation.TopRight,
                        Resources.topright_vault);
                    pnlBackground.SetGraphic(Gfcs.Controls.GraphicLocation.TopMiddle,
                        Resources.topmiddle_vault);
                }
            }
            else
            {
                pnlBackground.SetGraphic(Gfcs.Controls.GraphicLocation.TopLeft,
                        Resources.topleft_device, true);
                pnlBackground.SetGraphic(Gfcs.Controls.GraphicLocation.TopRight,
                        Resources.topright_device);
                pnlBackground.SetGraphic(Gfcs.Controls.GraphicLocation.TopMiddle,
                        Resources.topmiddle_device);
            }

            // Each button gets normal, pressed, disabled and hover images, and its selected-leave
            // image reuses the normal one.
            btnClose.NormalImage = Resources.exit_default;
            btnClose.PressImage = Resources.exit_press;
            btnClose.NormalDisabledImage = Resources.exit_inactive;
            btnClose.NormalHoverImage = Resources.exit_hover;
            btnClose.SelectedLeaveImage = Resources.exit_default;

            btnMax.NormalImage = Resources.maximize_default;
            btnMax.PressImage = Resources.maximize_press;
            btnMax.NormalDisabledImage = Resources.maximize_inactive;
            btnMax.NormalHoverImage = Resources.maximize_hover;
            btnMax.SelectedLeaveImage = Resources.maximize_default;

            btnMin.NormalImage = Resources.minimize_default;
            btnMin.PressImage = Resources.minimize_press;
            btnMin.NormalDisabledImage = Resources.minimize_inactive;
            btnMin.NormalHoverImage = Resources.minimize_hover;
            btnMin.SelectedLeaveImage = Resources.minimize_default;

            btnClose.Click += btnClose_Click;
            btnMin.Click += btnMin_Click;
            btnMax.Click += btnMax_Click;

            // Menu items reuse the button handlers, so the menu and the buttons change the form in
            // the same way.
            menuClose.Click += btnClose_Click;
            menuMaximize.Click += btnMax_Click;
            menuMinimize.Click += btnMin_Click;

            pnlBackground.DoubleClick += pnlBackground_DoubleClick;
            // Restore shares the double-click handler, so it toggles between Normal and Maximized.
            menuRestore.Click += pnlBackground_DoubleClick; 

            // Called last, so Load subscribers see the menu, graphics and handlers already set up.
            base.OnLoad(e);
        }

        /// <summary>
        /// Also reached through menuClose, which the designer gives the Alt+F4 shortcut.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (SkinnedForm != null)
                SkinnedForm.Close();
        }

        /// <summary>
        /// Toggles the state: Normal becomes Maximized, while Maximized or Minimized becomes
        /// Normal.
        /// </summary>
        private void btnMax_Click(object sender, EventArgs e)
        {
            if (SkinnedForm != null)
            {
                if (SkinnedForm.WindowState == FormWindowState.Normal)
                    SkinnedForm.WindowState = FormWindowState.Maximized;
                else
                    SkinnedForm.WindowState = FormWindowState.Normal;
            }
        }

        private void btnMin_Click(object sender, EventArgs e)
        {
            if (SkinnedForm != null)
                SkinnedForm.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Negation lets MouseMove subtract the grab point by adding this offset.
        /// </summary>
        private void pnlBackground_MouseDown(object sender, MouseEventArgs e)
        {
            mouse_offset = new Point(-e.X, -e.Y);
        }

        private void pnlBackground_MouseMove(object sender, MouseEventArgs e)
        {
            // Only left-button drags move the form, but the offset comes from the latest press of
            // any button.
            if (e.Button == MouseButtons.Left)
            {
                Point mousePos = Control.MousePosition;
                // Example: grab at (100, 20), cursor now at screen (500, 300), form moves to (400,
                // 280).
                mousePos.Offset(mouse_offset.X, mouse_offset.Y);
                if (skinnedForm != null)
                    skinnedForm.Location = mousePos;
            }
        }

        /// <summary>
        /// Same toggle as btnMax_Click: Normal goes to Maximized, any other state goes to Normal.
        /// </summary>
        private void pnlBackground_DoubleClick(object sender, EventArgs e)
        {
            if (SkinnedForm != null)
            {
                if (SkinnedForm.WindowState == FormWindowState.Normal)
                    SkinnedForm.WindowState = FormWindowState.Maximized;
                else
                    SkinnedForm.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Sets item states just before the menu shows; with SkinnedForm null the items keep their
        /// previous states.
        /// </summary>
        private void contextMenuTitleBar_Opening(object sender, CancelEventArgs e)
        {
            if (SkinnedForm != null)
            {
                // In Normal state Maximize, Move and Size are enabled and Restore disabled;
                // otherwise, Minimized included, this is reversed, while Minimize and Close keep
                // their state.
                if (SkinnedForm.WindowState == FormWindowState.Normal)
                {
                    menuMaximize.Enabled = true;
                    menuMove.Enabled = true;
                    menuSize.Enabled = true;
                    menuRestore.Enabled = false;
                }
                else
                {
                    menuMaximize.Enabled = false;
                    menuMove.Enabled = false;
                    menuSize.Enabled = false;
                    menuRestore.Enabled = true;
                }
            }
        }

        #region CEInterface Members

        /// <summary>
        /// Forces the application to shut down; nothing to do for the title bar.
        /// </summary>
        public void ForceAppShutdown()
        {
            // Don't want to do anything here
        }

        /// <summary>
        /// Locks or unlocks user input; nothing to do for the title bar.
        /// </summary>
        public void LockInput(bool lockInterface)
        {
            // Don't want to do anything here
        }

        #endregion
    }
}
