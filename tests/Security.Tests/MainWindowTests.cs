using System.Linq;
using Gfcs.Controls;
using MeltaZo.Encrypto.Configuration;
using MeltaZo.Encrypto.ModelData;
using Xunit;

namespace Security.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void MainWindowOpensOnWelcomeWithFiveToolbarButtonsAndHoverShowsTheFlyover()
        {
            Ui.Run(() =>
            {
                Ui.SetLicense(ProductEdition.Basic);
                using (SkinnedForm form = Ui.OpenMainWindow())
                {
                    ImageButton[] buttons = Ui.ToolBar(form).Controls.OfType<ImageButton>().ToArray();
                    Assert.Equal(new[] { "Create", "Mount", "Dismount", "Change Passphrase", "Settings" }, buttons.Select(b => b.Text));

                    Ui.Raise(buttons[1], "OnMouseEnter");
                    Assert.IsType<WizardFlyoverMountVault>(Ui.Host(form).GetCover());
                    Ui.Raise(buttons[1], "OnMouseLeave");
                    Assert.Null(Ui.Host(form).GetCover());
                    Assert.IsType<WizardWelcome>(Ui.Host(form).CurrentPage);
                }
            });
        }

        [Fact]
        public void CreateOnBasicEditionShowsTheUpgradePageWithNextDisabled()
        {
            Ui.Run(() =>
            {
                Ui.SetLicense(ProductEdition.Basic);
                using (SkinnedForm form = Ui.OpenMainWindow())
                {
                    Ui.ClickToolbar(form, "btnCreate");
                    Assert.IsType<WizardUpdateToProfessionalPage>(Ui.Host(form).CurrentPage);
                    Assert.False(Ui.HostButton(form, "btnNext").Enabled);
                }
            });
        }
    }
}
