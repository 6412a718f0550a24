using System;
using BELROBEX.GuiRD;
using Xunit;

namespace BELROBEX.Tests
{
    /// <summary>
    /// The wizards' page lookup (GuiWizard.LoadWizardPages through WizardPageLookup). The page classes live in the
    /// GUI library, which does not load here; classes of the same short names and namespaces stand for them below,
    /// in the order the library lists them (the upgrade wizard's info page first).
    /// </summary>
    public class WizardPageLookupTests
    {
        [Fact]
        public void AWizardTakesThePagesOfTheNamespacesItsPageListNamesAndOfItsOwn()
        {
            Type[] library =
            {
                typeof(Pages.EvveLia.UpgradeWizard.ViewModel.WizardInfoPageViewModel),
                typeof(Pages.Gui.WizardVRRP.WizardAclLoadPageViewModel),
                typeof(Pages.Gui.WizardIpAclXtran.WizardInfoPageViewModel),
                typeof(Pages.Gui.WizardIpAclXtran.WizardSetIpAclPageVM),
                typeof(Pages.Gui.WizardIpAclXtran.WizardAclLoadPageViewModel),
                typeof(Pages.Gui.WizardDHCPRelay.WizardInfoPageViewModel),
            };

            // The IP ACL wizard (BELROBEX.WizardIpAcl) names its pages in BELROBEX.Gui.WizardIpAclXtran.
            var ipAcl = WizardPageLookup.FindPages("BELROBEX.WizardIpAcl",
                new[] { "WizardInfoPageViewModel", "WizardSetIpAclPageVM", "WizardAclLoadPageViewModel" }, library);
            Assert.Equal(typeof(Pages.Gui.WizardIpAclXtran.WizardInfoPageViewModel), ipAcl["WizardInfoPageViewModel"]);
            Assert.Equal(typeof(Pages.Gui.WizardIpAclXtran.WizardAclLoadPageViewModel), ipAcl["WizardAclLoadPageViewModel"]);

            // A wizard whose page names all stand in several namespaces takes those of its own namespace;
            // one that no namespace of its own holds gets no page rather than another wizard's.
            var relay = WizardPageLookup.FindPages("BELROBEX.Gui.WizardDHCPRelay",
                new[] { "WizardInfoPageViewModel", "WizardAclLoadPageViewModel" }, library);
            Assert.Equal(typeof(Pages.Gui.WizardDHCPRelay.WizardInfoPageViewModel), Assert.Single(relay).Value);
        }
    }
}

namespace BELROBEX.Tests.Pages.EvveLia.UpgradeWizard.ViewModel
{
    public class WizardInfoPageViewModel { }
}

namespace BELROBEX.Tests.Pages.Gui.WizardVRRP
{
    public class WizardAclLoadPageViewModel { }
}

namespace BELROBEX.Tests.Pages.Gui.WizardIpAclXtran
{
    public class WizardInfoPageViewModel { }

    public class WizardSetIpAclPageVM { }

    public class WizardAclLoadPageViewModel { }
}

namespace BELROBEX.Tests.Pages.Gui.WizardDHCPRelay
{
    public class WizardInfoPageViewModel { }
}
