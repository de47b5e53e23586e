/*
 * A fixed-size, non-maximizable dialog centered on screen that hosts the wizard pages;
 * ForceAppShutdown closes it, and LockInput does nothing.
 */
namespace MeltaZo.Encrypto.Configuration {
    using MeltaZo.Encrypto.ModelData;
    using System.ComponentModel;

    using Gfcs.Controls;
    using System.Windows.Forms;
    using System.Drawing;

    public class MainWizard : Gfcs.Controls.WizardHostBase, CEInterface {
        private System.ComponentModel.IContainer components;

        public void ForceAppShutdown()
        {
            this.Close();
        }

        public void LockInput(bool lockInterface)
        {
            
        }

        /// <summary>
        /// Designer components are released only on explicit disposal, before the base form
        /// releases its own.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            base.SuspendLayout();
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(520, 251);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.Name = "MainWizard";
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form1";
            base.ResumeLayout(false);

        }
    }
}
