using BELROBEX.EvveLia.View.Base;
using BELROBEX.TxcareFeatureToggles;
using BELROBEX.NetworkConfigurator.LinkAggregation;

namespace BELROBEX.EvveLia
{
    // der Business-Teil, was beim Öffnen gemacht wird, steht im ViewModelBase, aber nicht hier im UserControl.cs
    public partial class Equipment : BaseView
    {
        public Equipment()
        {
            InitializeComponent();

            //Hide BarSubItem 'Link Aggregation' if feature 'LinkAggregation' is not enabled
            if (!TxcareFeatureToggle.IsFeatureEnabled<FeatureLinkAggregation>())
            {
                // Must come after InitializeComponent, which creates sbConfigLag. With the feature
                // on, its visibility stays as the XAML leaves it.
                sbConfigLag.IsVisible = false;
            }
        }
    }
}
