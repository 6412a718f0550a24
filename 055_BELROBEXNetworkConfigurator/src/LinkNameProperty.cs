/*
 * Name property of a link. It rejects a value when the link's network configurator already finds a
 * link by that address, and after a change it tells the owning link that its address changed.
 */
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;


namespace BELROBEX.NetworkConfigurator
{
    public class LinkNameProperty : NCPropertyImplementation<string>
    {
        #region NCPropertyImplementation<string> overwritten methods

        public override string GetDefaultValue()
        {
            return string.Empty;
        }

        public override void ValidateValue(string value, ref MethodResult result)
        {
            var link = Owner as ILink;
            // The value is accepted unchecked when the owner is not a link or its source node is
            // not a Node, because the configurator to search is reached through that node.
            if (link == null)
                return;

            var node = link.FromNode as Node;
            if (node == null)
                return;

            if (node.NC.FindLink(new LinkAddress(value)) != null)
                result.AddErrorCode(NCErrorCode.linkNameNotUnique);
        }

        public override void OnPropertyChanged()
        {
            base.OnPropertyChanged();

            var link = Owner as Link;
            if (link != null)
                link.NotifyAddressChanged();
        }

        #endregion
    }
}
