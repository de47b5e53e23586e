using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration.Components
{
    /// <summary>
    /// What a toolbar button leads to: the page its click shows, and the page shown while the
    /// mouse is over it.
    /// </summary>
    public class SecureToolbarButtonData
    {
        public SecureToolbarButtonData(int clickPageIndex, SkinWizardPageBase hoverPage, bool showWizardButtonsOnPageClick)
        {
            ClickPageIndex = clickPageIndex;
            HoverPage = hoverPage;
            ShowWizardButtonsOnPageClick = showWizardButtonsOnPageClick;
        }

        public int ClickPageIndex { get; private set; }

        public SkinWizardPageBase HoverPage { get; private set; }

        public bool ShowWizardButtonsOnPageClick { get; private set; }
    }
}
