/*
 * Hosts the skinned content of a form: a background panel with edge graphics, a wizard pane that
 * stretches with the control, a link button and two corner grips. The grips resize the form held
 * in SkinnedForm. MouseDown draws an outline on screen, each MouseMove with the left button erases
 * the previous outline and draws one for the new clamped size, and MouseUp erases the last outline
 * and applies its size as the form's bounds. OnLoad assigns the images, the default title, and the
 * font and brush that the panel's Paint handler uses to draw a centred title banner.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Gfcs.Controls;
using MeltaZo.Encrypto.Configuration.Properties;
using System.Drawing;
using System.Drawing.Text;

namespace MeltaZo.Encrypto.Configuration.Components
{
    public class GaldaToContent : UserControl
    {
        #region Components

        /// <summary>
        /// Designer container; Dispose releases it only when it is not null.
        /// </summary>
        private IContainer components;
        private GraphicPanel pnlBackground;
        private ImageButton btnCMS;
        private GaldaToWizard galdaToWizardPane;
        private PictureBox picBottomRightCorner;
        private PictureBox picBottomLeftCorner;
        /// <summary>
        /// Size of the outline drawn by the previous MouseMove, read back to erase that outline;
        /// zero until the first move.
        /// </summary>
        private int frmLastWidth;

        private int frmLastHeight;
        /// <summary>
        /// Size chosen by the latest MouseMove, after clamping; MouseDown and MouseUp draw the
        /// outline from it, and MouseUp applies it to the form.
        /// </summary>
        private int frmWidth;

        private int frmHeight;
        /// <summary>
        /// Set by the first MouseMove of a drag and cleared by MouseUp once the new bounds are
        /// applied, so a click with no move leaves the form's size unchanged.
        /// </summary>
        private bool frmIsResizing;
        /// <summary>
        /// Set while the bottom-left grip is dragged: the form then grows to the left and keeps
        /// its right edge.
        /// </summary>
        private bool frmGrowsLeft;

        #endregion Components

        #region Dispose

        /// <summary>
        /// The designer container is released only on an explicit Dispose, not from a finalizer,
        /// before the base class disposes the control and its children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Component design

        /// <summary>
        /// Builds the child controls at a design size of 792 x 422. The background panel fills the
        /// control, the wizard pane is anchored on all four sides so it stretches, and the grips
        /// and link button stay anchored to the bottom. No images are set here; OnLoad assigns
        /// them.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlBackground = new Gfcs.Controls.GraphicPanel();
            this.picBottomLeftCorner = new System.Windows.Forms.PictureBox();
            this.picBottomRightCorner = new System.Windows.Forms.PictureBox();
            this.btnCMS = new Gfcs.Controls.ImageButton();
            this.galdaToWizardPane = new MeltaZo.Encrypto.Configuration.Components.GaldaToWizard();
            this.pnlBackground.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBottomLeftCorner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBottomRightCorner)).BeginInit();
            this.SuspendLayout();
            //
            // pnlBackground
            //
            this.pnlBackground.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.pnlBackground.Controls.Add(this.picBottomLeftCorner);
            this.pnlBackground.Controls.Add(this.picBottomRightCorner);
            this.pnlBackground.Controls.Add(this.galdaToWizardPane);
            this.pnlBackground.Controls.Add(this.btnCMS);
            this.pnlBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBackground.GraphicStyle = Gfcs.Controls.GraphicSkinStyle.BottomRight;
            this.pnlBackground.Location = new System.Drawing.Point(0, 0);
            this.pnlBackground.Name = "pnlBackground";
            this.pnlBackground.Size = new System.Drawing.Size(792, 422);
            this.pnlBackground.TabIndex = 0;
            this.pnlBackground.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlBackground_Paint);
            //
            // picBottomLeftCorner
            //
            this.picBottomLeftCorner.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.picBottomLeftCorner.BackColor = System.Drawing.Color.Transparent;
            this.picBottomLeftCorner.Cursor = System.Windows.Forms.Cursors.SizeNESW;
            this.picBottomLeftCorner.Location = new System.Drawing.Point(0, 402);
            this.picBottomLeftCorner.Name = "picBottomLeftCorner";
            this.picBottomLeftCorner.Size = new System.Drawing.Size(22, 20);
            this.picBottomLeftCorner.TabIndex = 4;
            this.picBottomLeftCorner.TabStop = false;
            //
            // picBottomRightCorner
            //
            this.picBottomRightCorner.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.picBottomRightCorner.BackColor = System.Drawing.Color.Transparent;
            this.picBottomRightCorner.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.picBottomRightCorner.Location = new System.Drawing.Point(771, 400);
            this.picBottomRightCorner.Name = "picBottomRightCorner";
            this.picBottomRightCorner.Size = new System.Drawing.Size(21, 22);
            this.picBottomRightCorner.TabIndex = 3;
            this.picBottomRightCorner.TabStop = false;
            //
            // btnCMS
            //
            this.btnCMS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCMS.BackColor = System.Drawing.Color.Transparent;
            this.btnCMS.ButtonStyle = Gfcs.Controls.ImageButtonStyle.PushButton;
            this.btnCMS.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.btnCMS.HandleDisabled = false;
            this.btnCMS.ImageEnabled = true;
            this.btnCMS.Location = new System.Drawing.Point(519, 377);
            this.btnCMS.Name = "btnCMS";
            this.btnCMS.Selected = false;
            this.btnCMS.Size = new System.Drawing.Size(60, 20);
            this.btnCMS.TabIndex = 0;
            this.btnCMS.TextOffset = new System.Drawing.Point(0, 0);
            //
            // galdaToWizardPane
            //
            this.galdaToWizardPane.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.galdaToWizardPane.Location = new System.Drawing.Point(98, 72);
            this.galdaToWizardPane.Name = "galdaToWizardPane";
            this.galdaToWizardPane.Size = new System.Drawing.Size(594, 272);
            this.galdaToWizardPane.TabIndex = 2;
            //
            // GaldaToContent
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlBackground);
            this.Name = "GaldaToContent";
            this.Size = new System.Drawing.Size(792, 422);
            this.pnlBackground.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBottomLeftCorner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBottomRightCorner)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Component design

        #region Variables

        private SkinnedForm skinnedForm;
        private string _title;
        private Font _font;
        private Brush _textBrush;

        /// <summary>
        /// Form resized by the corner grips. The grip handlers and FrameLocation read it without a
        /// null check, so it must be set before a grip is dragged.
        /// </summary>
        public SkinnedForm SkinnedForm
        {
            get { return this.skinnedForm; }
            set { this.skinnedForm = value; }
        }

        #endregion Variables

        #region Constructors

        /// <summary>
        /// Outline currently drawn on screen; drawing the same rectangle again with
        /// DrawReversibleFrame erases it.
        /// </summary>
        private Rectangle frmRectangle = new Rectangle();

        /// <summary>
        /// Hooks both grips to the same three handlers once the designer layout exists; MouseDown
        /// tells the grips apart by sender.
        /// </summary>
        public GaldaToContent()
        {
            this.InitializeComponent();

            this.picBottomRightCorner.MouseMove += PicCorner_MouseMove;
            this.picBottomRightCorner.MouseDown += PicCorner_MouseDown;
            this.picBottomRightCorner.MouseUp += PicCorner_MouseUp;
            this.picBottomLeftCorner.MouseMove += PicCorner_MouseMove;
            this.picBottomLeftCorner.MouseDown += PicCorner_MouseDown;
            this.picBottomLeftCorner.MouseUp += PicCorner_MouseUp;
            this.btnCMS.Click += btnCMS_Click;
        }

        /// <summary>
        /// Opens a fixed web address in Internet Explorer by starting a new process.
        /// </summary>
        private void btnCMS_Click(object sender, EventArgs e)
        {
            Process.Start("IExplore.exe", "http://www.vendor.example");
        }

        #endregion Constructors

        #region Resize Form by Dragging Corner

        /// <summary>
        /// DrawReversibleFrame inverts the screen, so drawing the same rectangle twice removes it.
        /// The first MouseMove, or a MouseUp without a move, erases this frame by redrawing the
        /// rectangle left here.
        /// </summary>
        private void PicCorner_MouseDown(object sender, MouseEventArgs e)
        {
            // Fixes the drag direction for the whole drag; every later move, MouseUp and
            // FrameLocation read it.
            frmGrowsLeft = sender == picBottomLeftCorner;
            frmRectangle.Location = FrameLocation(frmWidth);
            frmRectangle.Size = new Size(frmWidth, frmHeight);
            ControlPaint.DrawReversibleFrame(frmRectangle, Color.Empty, FrameStyle.Thick);
        }

        private void PicCorner_MouseUp(object sender, MouseEventArgs e)
        {
            // Erases the outline still on screen, whether MouseDown or the last MouseMove drew it.
            frmRectangle.Location = FrameLocation(frmWidth);
            frmRectangle.Size = new Size(frmWidth, frmHeight);
            ControlPaint.DrawReversibleFrame(frmRectangle, Color.Empty, FrameStyle.Thick);
            if (frmIsResizing)
            {
                // Location and size become the form's bounds in one assignment, so a left-grip
                // drag keeps the right edge in place.
                this.SkinnedForm.Bounds = new Rectangle(FrameLocation(frmWidth), new Size(frmWidth, frmHeight));
                frmIsResizing = false;
            }
        }

        private void PicCorner_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The size runs from the form's top-left, or from its top-right for the bottom-left
                // grip, to the cursor in screen coordinates and is clamped to at least 800 x 550.
                int newFrmWidth = frmGrowsLeft ? SkinnedForm.Right - Control.MousePosition.X : Control.MousePosition.X - SkinnedForm.Location.X;
                int newFrmHeight = Control.MousePosition.Y - SkinnedForm.Location.Y;
                // For example, a form at X = 100 with the cursor at X = 850 gives 750, which
                // becomes 800. With the left grip, a right edge at 1000 and the cursor at 300 give
                // 700, also 800, and FrameLocation then puts the outline at X = 200.
                frmWidth = newFrmWidth < 800 ? 800 : newFrmWidth;
                frmHeight = newFrmHeight < 550 ? 550 : newFrmHeight;

                // On the first move of the first drag there is no previous size yet, so the
                // current size stands in.
                if (frmLastWidth == 0) frmLastWidth = frmWidth;
                if (frmLastHeight == 0) frmLastHeight = frmHeight;

                // On later moves the previous outline is rebuilt from the last size. On the first
                // move frmRectangle still holds MouseDown's outline, so the next draw erases that
                // one instead.
                if (frmIsResizing)
                {
                    frmRectangle.Location = FrameLocation(frmLastWidth);
                    frmRectangle.Size = new Size(frmLastWidth, frmLastHeight);
                }
                frmIsResizing = true;
                // Erases the old outline before the new one is drawn, so only one frame stays on
                // screen.
                ControlPaint.DrawReversibleFrame(frmRectangle, Color.Empty, FrameStyle.Thick);
                frmLastWidth = frmWidth;
                frmLastHeight = frmHeight;
                frmRectangle.Location = FrameLocation(frmWidth);
                frmRectangle.Size = new Size(frmWidth, frmHeight);
                ControlPaint.DrawReversibleFrame(frmRectangle, Color.Empty, FrameStyle.Thick);
            }
        }

        /// <summary>
        /// Top-left corner of an outline of the given width: at the form's left edge, or ending at
        /// its right edge while the bottom-left grip is dragged.
        /// </summary>
        private Point FrameLocation(int width)
        {
            return new Point(frmGrowsLeft ? this.SkinnedForm.Right - width : this.SkinnedForm.Left, this.SkinnedForm.Top);
        }

        #endregion Resize Form by Dragging Corner

        #region Overrides

        /// <summary>
        /// _title is set to "CE-Secure" here only when no SetTitle call came before load.
        /// Painting needs the _font created here.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The panel draws these eight images around its border. AutoSizeToImage sizes the link
            // button to its image.
            this.pnlBackground.SetGraphic(GraphicLocation.TopLeft, Resources.topleft);
            this.pnlBackground.SetGraphic(GraphicLocation.TopMiddle, Resources.topmiddle);
            this.pnlBackground.SetGraphic(GraphicLocation.TopRight, Resources.topright);
            this.pnlBackground.SetGraphic(GraphicLocation.BottomLeft, Resources.bottomleft);
            this.pnlBackground.SetGraphic(GraphicLocation.BottomMiddle, Resources.bottommiddle);
            this.pnlBackground.SetGraphic(GraphicLocation.BottomRight, Resources.bottomright);
            this.pnlBackground.SetGraphic(GraphicLocation.RightMiddle, Resources.rightmiddle);
            this.pnlBackground.SetGraphic(GraphicLocation.LeftMiddle, Resources.leftmiddle);

            this.btnCMS.AutoSizeToImage = true;
            this.btnCMS.NormalImage = Resources.cmslink_default;
            this.btnCMS.PressImage = Resources.cmslink_pressed;
            this.btnCMS.NormalHoverImage = Resources.cmslink_hover;
            this.btnCMS.NormalDisabledImage = Resources.cmslink_hover;
            this.btnCMS.SelectedLeaveImage = Resources.cmslink_default;
            this.picBottomRightCorner.Image = Resources.BottomRightCorner;
            this.picBottomLeftCorner.Image = Resources.BottomLeftCorner;
            if (_title == null)
                _title = "CE-Secure";
            _font = new Font("Century Gothic", 16.0F, FontStyle.Bold);
            _textBrush = new SolidBrush(Color.FromArgb(213, 216, 232));
        }

        private void pnlBackground_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            graphics.SmoothingMode = SmoothingMode.None;
            // The banner is sized to the measured title: the middle strip is 2% wider than the
            // text, and the two cap images sit on either side of it.
            SizeF textSize = graphics.MeasureString(_title, _font);
            int visualWidth = (int)(textSize.Width * 1.02 + Resources.centertopblank_left.Width + Resources.centertopblank_right.Width);
            // Centres the banner horizontally. For example, a 200-pixel title with 30-pixel caps
            // gives 204 + 60 = 264, so on a 792-wide control the left cap starts at 264, the
            // middle strip at 294 and the right cap at 497, one pixel before the strip ends, so
            // the images overlap.
            int startXPosition = (this.Width - visualWidth) / 2;
            Rectangle visualLeftRectangle = new Rectangle(startXPosition, 0, Resources.centertopblank_left.Width, Resources.centertopblank_left.Height);
            Rectangle visualMiddleRectangle = new Rectangle(visualLeftRectangle.Right, 0, (int)(textSize.Width * 1.02f), Resources.centertopblank_middle.Height);
            Rectangle visualRightRectangle = new Rectangle(visualMiddleRectangle.Right - 1, 0, Resources.centertopblank_right.Width, Resources.centertopblank_left.Height);
            // The text box shares the middle strip's bounds but is shifted 35 pixels down.
            RectangleF textRectangle = new RectangleF(visualMiddleRectangle.X, visualMiddleRectangle.Y + 35f, visualMiddleRectangle.Width, visualMiddleRectangle.Height);
            graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            graphics.DrawImage(Resources.centertopblank_left, visualLeftRectangle);
            graphics.DrawImage(Resources.centertopblank_middle, visualMiddleRectangle);
            graphics.DrawImage(Resources.centertopblank_right, visualRightRectangle);
            graphics.DrawString(_title, _font, _textBrush, textRectangle);
        }

        #endregion Overrides

        #region Set Title

        public void SetTitle(string title)
        {
            // Refresh repaints at once, so the banner is re-measured and resized for the new text.
            _title = title;
            this.Refresh();
        }

        #endregion Set Title
    }
}
