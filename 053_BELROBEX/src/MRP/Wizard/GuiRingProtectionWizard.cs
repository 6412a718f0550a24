/*
 * Serves as the base for ring protection wizards. The constructor registers a service-address
 * wizard with fixed usage and category, loads wizard pages from this assembly, and tries to load a
 * XAML resource dictionary for the protocol. DoValidStep sends the current wizard data, tagged
 * with a chosen step, to the model. It adopts the returned data only on success; otherwise it
 * gathers the translated errors and can show them in a message box.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using System.Windows;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.MRP.Wizard
{
    public abstract class GuiRingProtectionWizard : GuiWizard
    {
        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            get { return new Dictionary<string, int> { }; }
        }

        protected GuiRingProtectionWizard(int nbrpages, int modifyPageNbr, string wizardType, string protocolType)
            : base(nbrpages, modifyPageNbr, wizardType, AddressType.ServiceAddress, protocolType)
        {
            WizardUsage = EnumWizardUsage.UsedInBothFemAndXtran;
            WizardCategory = EnumWizardCategory.eL2;

            LoadWizardPages(Assembly.GetExecutingAssembly());

            try
            {
                var wizardResourceDict = new ResourceDictionary();
                // The path is built from the calling assembly's name and protocolType, so for
                // protocolType MRP it ends in "MRP/Wizard/RDMRPWizard.xaml". A load failure is
                // only written to the console and leaves WizardXamlResourceDict unchanged.
                wizardResourceDict.Source =
                    new Uri("/" + Assembly.GetCallingAssembly().GetName().Name + ";component/" + protocolType + @"/Wizard/RD" + protocolType + "Wizard.xaml",
                        UriKind.Relative);
                WizardXamlResourceDict = wizardResourceDict;
            }
            catch (Exception e)
            {
                Console.WriteLine(@"Error loading resource dictionary" + e.Message);
            }
        }

        public virtual bool DoValidStep(RingProtectionWizardStep stepToUse, out string output, bool withMessagebox = true)
        {
            output = string.Empty;

            WizardData.WizardStep = (int)stepToUse;

            WCFWizardData wizardData = Statics.ItsIModel.WizardStep(WizardData, out MethodResult methodResult);
            if (methodResult.Success)
            {
                // On failure WizardData is kept as is, still carrying the step number written
                // above.
                WizardData = wizardData;
                return true;
            }

            string captionText = GuiRD.GuiTranslation.Translate("TitleActionResultFailed");

            output = string.Empty;

            foreach (ErrorCode ec in methodResult.ErrorCodes)
            {
                // Translated error texts are joined with newlines, so two errors give two lines
                // with no trailing newline.
                if (output.Length > 0)
                    output += Environment.NewLine;

                output += GuiRD.GuiTranslation.Translate(ec.ErrorText);
            }

            if (withMessagebox)
            {
                DXMessageBox.Show(output, captionText, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }
    }
}
