using System;
using System.Windows.Forms;

namespace MeltaZo.Encrypto.Configuration.WizardPages
{
    /// <summary>
    /// A page of the SkinWizardHost. The host tells the page when it is shown, left, cancelled
    /// or reset; the base bodies do nothing and let the host go on.
    /// </summary>
    public class SkinWizardPageBase : UserControl
    {
        private string _title = string.Empty;
        private Control _delayedFocusItem;

        public SkinWizardPageBase()
        {
            BackColor = System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// The title the host shows for the page; never null.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value ?? string.Empty; }
        }

        public string Description { get; set; }

        public SkinWizardHost ParentHost { get; private set; }

        /// <summary>
        /// The page's place in the host's pages; -1 for a toolbar flyover page.
        /// </summary>
        public int Index { get; private set; }

        internal void SetParentInternal(SkinWizardHost host, int index)
        {
            ParentHost = host;
            Index = index;
        }

        /// <summary>
        /// Sets the host's button texts; null gives the default text.
        /// </summary>
        protected void SetWizardButtonText(string next, string previous, string cancel)
        {
            if (ParentHost == null)
                return;
            ParentHost.NextButtonText = next ?? Properties.Resources.ButtonTextNext;
            ParentHost.PreviousButtonText = previous ?? Properties.Resources.ButtonTextPrevious;
            ParentHost.CancelButtonText = cancel ?? Properties.Resources.ButtonTextCancel;
        }

        /// <summary>
        /// Focuses the control once the page shows.
        /// </summary>
        protected void SetDelayedFocusItem(Control control)
        {
            _delayedFocusItem = control;
            if (Visible)
                FocusDelayedItem();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                FocusDelayedItem();
        }

        private void FocusDelayedItem()
        {
            if (_delayedFocusItem == null)
                return;
            _delayedFocusItem.Focus();
            _delayedFocusItem = null;
        }

        public virtual void SetInitialWizardButtonState()
        {
        }

        public virtual void OnNavigatedTo(bool next)
        {
        }

        public virtual void OnNavigateAway(bool next)
        {
        }

        public virtual void OnCancel()
        {
        }

        public virtual void ResetState()
        {
        }

        /// <summary>
        /// Whether leaving the page through the toolbar must ask first.
        /// </summary>
        public virtual bool RequireCancelOnClose()
        {
            return false;
        }

        /// <summary>
        /// Whether the page may be left forward.
        /// </summary>
        public virtual bool CanValidate()
        {
            return true;
        }

        public virtual bool CanCancel()
        {
            return true;
        }
    }
}
