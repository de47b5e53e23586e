/*
 * Offers one radio button per FlowPath value from 0 through ChangePassword and keeps
 * WizardData.Instance.FlowPath equal to the checked one. Each button is labelled on arrival by
 * briefly switching FlowPath to its tag and reading GeneralUtilities.CurrentDescription, after
 * which the saved path is restored and its button checked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.Utilities;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// The start page: one choice per task. The checked one becomes WizardData.FlowPath, and
    /// Next goes to that task's first page.
    /// </summary>
    public class WizardWelcome : SkinWizardPageBase
    {
        private System.Windows.Forms.Label lblInstructions;
        /// <summary>
        /// Slot ii holds the button tagged (FlowPath)ii, which lets OnNavigatedTo find the current
        /// path's button by index.
        /// </summary>
        private RadioButton[] _choices;

        public WizardWelcome()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblInstructions = new System.Windows.Forms.Label();
            this._choices = new RadioButton[(int)FlowPath.ChangePassword + 1];
            this.SuspendLayout();
            // 
            // lblInstructions
            // 
            this.lblInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstructions.Location = new System.Drawing.Point(11, 10);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(520, 24);
            this.lblInstructions.TabIndex = 0;
            this.lblInstructions.Text = "What would you like to do?";
            // 
            // the task choices
            // 
            for (int ii = 0; ii < _choices.Length; ii++)
            {
                RadioButton choice = new RadioButton();
                choice.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                choice.Location = new System.Drawing.Point(31, 44 + ii * 32);
                choice.Name = "rb" + (FlowPath)ii;
                choice.Size = new System.Drawing.Size(480, 26);
                choice.TabIndex = ii + 1;
                choice.Tag = (FlowPath)ii;
                choice.CheckedChanged += new System.EventHandler(this.Choice_CheckedChanged);
                this._choices[ii] = choice;
                this.Controls.Add(choice);
            }
            // 
            // WizardWelcome
            // 
            this.Controls.Add(this.lblInstructions);
            this.Name = "WizardWelcome";
            this.Size = new System.Drawing.Size(549, 267);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Each choice is labelled with the description of its task, in the wording of the
        /// current flow type, and the current task is checked.
        /// </summary>
        public override void OnNavigatedTo(bool next)
        {
            base.OnNavigatedTo(next);
            SetWizardButtonText(null, null, null);
            Title = Description = Resources.Title;

            FlowPath current = WizardData.Instance.FlowPath;
            foreach (RadioButton choice in _choices)
            {
                WizardData.Instance.FlowPath = (FlowPath)choice.Tag;
                choice.Text = GeneralUtilities.CurrentDescription;
            }
            // Restored before checking, so the handler fired by the check writes back the same
            // path.
            WizardData.Instance.FlowPath = current;
            _choices[(int)current].Checked = true;
            ParentHost.EnableBackButton(false);
            ParentHost.EnableNextButton(true);
        }

        private void Choice_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton choice = (RadioButton)sender;
            // Checking one button unchecks its siblings, which also raises this event; only the
            // newly checked one is acted on.
            if (!choice.Checked)
                return;
            WizardData.Instance.FlowPath = (FlowPath)choice.Tag;
            // Leaving a toolbar button hides the wizard buttons over this page; choosing a task
            // brings Next back.
            if (ParentHost != null && Visible)
                ParentHost.ShowWizardButtons(true);
        }
    }
}
