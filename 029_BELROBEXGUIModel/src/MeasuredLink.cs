/*
 * Represents a link in the network-monitor view that is not yet configured and can be promoted to
 * a configured link. Construction sets the current thread's culture from the model's app language
 * and registers the generic expander group for the type. IsPromotable asks the model for
 * configured links and rejects addresses already present. Promote asks the NC service to create
 * the link and shows any errors in a message box on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.IocContainer;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    [System.Diagnostics.DebuggerDisplay("{this.ElementAddress}")]
    public class MeasuredLink : ElementGui
    {
        /// <summary>
        /// The constructor overwrites this with unknown, so notExpected applies only before
        /// construction finishes.
        /// </summary>
        private EnumExpectedState expectedState = EnumExpectedState.notExpected;

        /// <summary>
        /// Passed unchanged to CreateLink when the link is promoted.
        /// </summary>
        private String linkType;

        public EnumExpectedState ExpectedState
        {
            get { return expectedState; }
            set { expectedState = value; }
        }

        public class GuiAlarmStateProperty : PropertyImplementationGUI<int>
        {
            public override void LoadPropertyBehaviours()
            {
                StateChangeProperty = true;

                var p = new GuiPropertyBehaviour(default(IPropertyImplementationGUI.EGuiType),
                    default(IPropertyImplementationGUI.EGuiType), false, true, true, EmType.eint,
                    default(EIndicatorStatus), EmPropertyType, null, true, false, 80);
                PropertyBehaviours.Add(p);
            }
        }

        public MeasuredLink(LinkAddress address, string linkType)
            : base(address)
        {
            this.linkType = linkType;
            ElementEnabled = true;
            SetExtraContent();
            NdacServerId = GuiRD.EnumNdacServerId.eNdacNetworkMonitor;
            ExpectedState = EnumExpectedState.unknown;

            // Sets the culture of whatever thread builds the link, so it affects later formatting
            // on that thread as well.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Statics.ItsIModel.AppLanguage);
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Statics.ItsIModel.AppLanguage);

            Statics.ItsIModel.AddExpanderGroup(GetType(), 0, Model.GROUP_DEF_GENERIC_KEY,
                Model.GROUP_DEF_GENERIC_KEY, true, false, true);
        }

        /// <summary>
        /// Always false, since a measured link is by definition not yet configured.
        /// </summary>
        public override Boolean IsConfigured
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Also returns true when the configured-links query fails, so a failed query does not
        /// block promotion.
        /// </summary>
        public override bool IsPromotable
        {
            get
            {
                var methodResult = new MethodResult();
                List<IElement> configuredLinks = Statics.ItsIModel.GetConfiguredLinks(ref methodResult);

                if (methodResult.Success)
                {
                    foreach (IElement elementGui in configuredLinks)
                    {
                        if (elementGui.ElementAddress.Equals(ElementAddress))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        public override void Promote(ref MethodResult result)
        {
            // result is replaced by the service's out value, discarding whatever the caller passed
            // in.
            Statics.IWCF_NC.CreateLink(ElementAddress as LinkAddress, linkType, Statics.UserCookie, out result);
            if (!result.Success)
            {
                string windowTitle = GuiRD.GuiTranslation.Translate("Error");
                string output = string.Empty;
                // Joins the translated errors with CRLF; for two errors the output is
                // "first\r\nsecond\r\n".
                foreach (ErrorCode error in result.ErrorCodes)
                {
                    output += GuiRD.GuiTranslation.Translate(error.ErrorText) + "\r\n";
                }
                // The box is queued on the UI dispatcher, so Promote returns before it appears and
                // can be called off the UI thread.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DXMessageBox.Show(Application.Current.MainWindow, output, windowTitle, MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                }));
            }
        }

        public override bool Equals(object obj)
        {
            var ne = obj as MeasuredLink;
            // Only another MeasuredLink with an equal non-null address counts as equal.
            // GetHashCode still reads the address directly.
            return ElementAddress != null && ne != null && ElementAddress.Equals(ne.ElementAddress);
        }

        public override int GetHashCode()
        {
            return ElementAddress.GetHashCode();
        }
    }
}
