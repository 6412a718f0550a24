using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Interface for the factory that creates all the wizards. 
    /// </summary>
    public interface IGuiWizardFactory
    {
        /// <summary>
        /// Method that registers the specified wizard.
        /// </summary>
        /// <param name="wizard">Wizard to register.</param>  
        void RegisterWizard(GuiWizard wizard);

        /// <summary>
        /// Method that gets all the registered wizards.
        /// </summary>
        /// <return> Returns a Dictionary with all wizards that were registered. </return>  
        Dictionary<string, GuiWizard> GetAllWizards();

        /// <summary>
        /// Method that finds a registered wizard for the specified AddressType and wizard usage.
        /// </summary>
        /// <param name="address">Address of the element for which the wizard has to be searched.</param> 
        /// <param name="usage">Usage of the wizard which has to be searched.</param> 
        /// <return> Returns a Wizard with the specified AddressType. Returns null if no matching wizard could be found. </return>  
        GuiWizard FindWizardByAddressTypeAndUsage(Address address, GuiWizard.EnumWizardUsage usage);

        /// <summary>
        /// Method that finds a registered wizard with the specified name.
        /// </summary>
        /// <param name="name">Name of wizard.</param> 
        /// <return> Returns wizard with the specified name. Returns null if no matching wizard could be found. </return>  
        GuiWizard FindWizardsByName(string name);  


        /// <summary>
        /// Method that gets a registered wizard by element type.
        /// </summary>
        /// <param name="name">Element Type.  This corresponds to the name on the GuiWizardAttribute element.  If more than one wizard exists
        /// for a given element, the other wizards should be named ElementType:name.  Ex... Name can be Port:Component for a wizard used in the Component tab
        /// vs. Port:Port used on the Port Tab
        /// </param> 
        /// <return> Returns wizard with the specified name. Returns null if no matching wizard could be found. </return>  
        GuiWizard FindWizardsByElementType(string name);   

        /// <summary>
        /// Method that gets all registered wizards of the specified addresstype.
        /// </summary>
        /// <param name="addressType">AddressType of the element for which the wizards will be searched.</param> 
        /// <return> Returns a List of wizards which are of the specified addresstype. Returns an empty list if no matching wizards are found. </return>  
        List<GuiWizard> GetWizardsOfType(AddressType addressType);

    }    
}
