namespace MeltaZo.Encrypto.Configuration.Components
{
    partial class GaldaToTitleBar
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlBackground = new Gfcs.Controls.GraphicPanel();
            this.contextMenuTitleBar = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMove = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSize = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMinimize = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMaximize = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuClose = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMin = new Gfcs.Controls.ImageButton();
            this.btnMax = new Gfcs.Controls.ImageButton();
            this.btnClose = new Gfcs.Controls.ImageButton();
            this.pnlBackground.SuspendLayout();
            this.contextMenuTitleBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBackground
            // 
            this.pnlBackground.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(226)))), ((int)(((byte)(231)))));
            this.pnlBackground.ContextMenuStrip = this.contextMenuTitleBar;
            this.pnlBackground.Controls.Add(this.btnMin);
            this.pnlBackground.Controls.Add(this.btnMax);
            this.pnlBackground.Controls.Add(this.btnClose);
            this.pnlBackground.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.pnlBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBackground.GraphicStyle = Gfcs.Controls.GraphicSkinStyle.Fixed;
            this.pnlBackground.Location = new System.Drawing.Point(0, 0);
            this.pnlBackground.Name = "pnlBackground";
            this.pnlBackground.Size = new System.Drawing.Size(792, 90);
            this.pnlBackground.TabIndex = 0;
            this.pnlBackground.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlBackground_MouseDown);
            this.pnlBackground.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlBackground_MouseMove);
            // 
            // contextMenuTitleBar
            // 
            this.contextMenuTitleBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuRestore,
            this.menuMove,
            this.menuSize,
            this.menuMinimize,
            this.menuMaximize,
            this.menuSeparator1,
            this.menuClose});
            this.contextMenuTitleBar.Name = "contextMenuTitleBar";
            this.contextMenuTitleBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenuTitleBar.Size = new System.Drawing.Size(153, 164);
            this.contextMenuTitleBar.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuTitleBar_Opening);
            // 
            // menuRestore
            // 
            this.menuRestore.Name = "menuRestore";
            this.menuRestore.Size = new System.Drawing.Size(152, 22);
            // 
            // menuMove
            // 
            this.menuMove.Name = "menuMove";
            this.menuMove.Size = new System.Drawing.Size(152, 22);
            // 
            // menuSize
            // 
            this.menuSize.Name = "menuSize";
            this.menuSize.Size = new System.Drawing.Size(152, 22);
            // 
            // menuMinimize
            // 
            this.menuMinimize.Name = "menuMinimize";
            this.menuMinimize.Size = new System.Drawing.Size(152, 22);
            // 
            // menuMaximize
            // 
            this.menuMaximize.Name = "menuMaximize";
            this.menuMaximize.Size = new System.Drawing.Size(152, 22);
            // 
            // menuSeparator1
            // 
            this.menuSeparator1.Name = "menuSeparator1";
            this.menuSeparator1.Size = new System.Drawing.Size(149, 6);
            // 
            // menuClose
            // 
            this.menuClose.Name = "menuClose";
            this.menuClose.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt)));
            this.menuClose.Size = new System.Drawing.Size(152, 22);
            // 
            // btnMin
            // 
            this.btnMin.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnMin.AutoSizeToImage = true;
            this.btnMin.BackColor = System.Drawing.Color.Transparent;
            this.btnMin.ButtonStyle = Gfcs.Controls.ImageButtonStyle.Normal;
            this.btnMin.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnMin.HandleDisabled = false;
            this.btnMin.ImageEnabled = true;
            this.btnMin.Location = new System.Drawing.Point(721, 9);
            this.btnMin.Name = "btnMin";
            this.btnMin.Selected = false;
            this.btnMin.Size = new System.Drawing.Size(14, 14);
            this.btnMin.TabIndex = 2;
            this.btnMin.TextOffset = new System.Drawing.Point(0, 0);
            // 
            // btnMax
            // 
            this.btnMax.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnMax.AutoSizeToImage = true;
            this.btnMax.BackColor = System.Drawing.Color.Transparent;
            this.btnMax.ButtonStyle = Gfcs.Controls.ImageButtonStyle.Normal;
            this.btnMax.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnMax.HandleDisabled = false;
            this.btnMax.ImageEnabled = true;
            this.btnMax.Location = new System.Drawing.Point(741, 9);
            this.btnMax.Name = "btnMax";
            this.btnMax.Selected = false;
            this.btnMax.Size = new System.Drawing.Size(14, 14);
            this.btnMax.TabIndex = 1;
            this.btnMax.TextOffset = new System.Drawing.Point(0, 0);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnClose.AutoSizeToImage = true;
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.ButtonStyle = Gfcs.Controls.ImageButtonStyle.Normal;
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnClose.HandleDisabled = false;
            this.btnClose.ImageEnabled = true;
            this.btnClose.Location = new System.Drawing.Point(762, 9);
            this.btnClose.Name = "btnClose";
            this.btnClose.Selected = false;
            this.btnClose.Size = new System.Drawing.Size(14, 14);
            this.btnClose.TabIndex = 0;
            this.btnClose.TextOffset = new System.Drawing.Point(0, 0);
            // 
            // GaldaToTitleBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlBackground);
            this.Name = "GaldaToTitleBar";
            this.Size = new System.Drawing.Size(792, 90);
            this.pnlBackground.ResumeLayout(false);
            this.contextMenuTitleBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private Gfcs.Controls.GraphicPanel pnlBackground;
        private Gfcs.Controls.ImageButton btnMin;
        private Gfcs.Controls.ImageButton btnMax;
        private Gfcs.Controls.ImageButton btnClose;
        private System.Windows.Forms.ContextMenuStrip contextMenuTitleBar;
        private System.Windows.Forms.ToolStripMenuItem menuRestore;
        private System.Windows.Forms.ToolStripMenuItem menuMove;
        private System.Windows.Forms.ToolStripMenuItem menuSize;
        private System.Windows.Forms.ToolStripMenuItem menuMinimize;
        private System.Windows.Forms.ToolStripMenuItem menuMaximize;
        private System.Windows.Forms.ToolStripSeparator menuSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menuClose;



    }
}
