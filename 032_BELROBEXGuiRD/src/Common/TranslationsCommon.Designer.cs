namespace BELROBEX.GuiRD.Common {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class TranslationsCommon {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TranslationsCommon() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.Common.TranslationsCommon", typeof(TranslationsCommon).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string CommonErrorCodeaddElementDataFailedNotUnique {
            get {
                return ResourceManager.GetString("CommonErrorCodeaddElementDataFailedNotUnique", resourceCulture);
            }
        }
        
        public static string CommonErrorCodeaddElementFailed {
            get {
                return ResourceManager.GetString("CommonErrorCodeaddElementFailed", resourceCulture);
            }
        }

        public static string CommonErrorCodecannotDeleteElementThatHasChildren {
            get {
                return ResourceManager.GetString("CommonErrorCodecannotDeleteElementThatHasChildren", resourceCulture);
            }
        }
        
        public static string CommonErrorCodecreateNetworkElementFailed {
            get {
                return ResourceManager.GetString("CommonErrorCodecreateNetworkElementFailed", resourceCulture);
            }
        }
        
        public static string CommonErrorCodeduplicateElementType {
            get {
                return ResourceManager.GetString("CommonErrorCodeduplicateElementType", resourceCulture);
            }
        }
        
        public static string CommonErrorCodeelementIdNotUnique {
            get {
                return ResourceManager.GetString("CommonErrorCodeelementIdNotUnique", resourceCulture);
            }
        }

        public static string CommonErrorCodeelementNameNotUnique {
            get {
                return ResourceManager.GetString("CommonErrorCodeelementNameNotUnique", resourceCulture);
            }
        }
        
        public static string CommonErrorCodeelementNotFoundById {
            get {
                return ResourceManager.GetString("CommonErrorCodeelementNotFoundById", resourceCulture);
            }
        }
        
        public static string CommonErrorCodeelementNotFoundByName {
            get {
                return ResourceManager.GetString("CommonErrorCodeelementNotFoundByName", resourceCulture);
            }
        }
        
        public static string CommonErrorCodeelementsNotEqual {
            get {
                return ResourceManager.GetString("CommonErrorCodeelementsNotEqual", resourceCulture);
            }
        }

        public static string CommonErrorCodeelementTypeDoesNotContainConstructorWithData {
            get {
                return ResourceManager.GetString("CommonErrorCodeelementTypeDoesNotContainConstructorWithData", resourceCulture);
            }
        }
        
        public static string CommonErrorCodegeneralWCFException {
            get {
                return ResourceManager.GetString("CommonErrorCodegeneralWCFException", resourceCulture);
            }
        }
        
        public static string CommonErrorCodeillegalAddress {
            get {
                return ResourceManager.GetString("CommonErrorCodeillegalAddress", resourceCulture);
            }
        }

        public static string CommonErrorCodeillegalElement {
            get {
                return ResourceManager.GetString("CommonErrorCodeillegalElement", resourceCulture);
            }
        }

        public static string CommonErrorCodeillegalIPAddress {
            get {
                return ResourceManager.GetString("CommonErrorCodeillegalIPAddress", resourceCulture);
            }
        }
        
        public static string CommonErrorCodeillegalMulticastIPAddress {
            get {
                return ResourceManager.GetString("CommonErrorCodeillegalMulticastIPAddress", resourceCulture);
            }
        }

        public static string CommonErrorCodeillegalSetOnProperty {
            get {
                return ResourceManager.GetString("CommonErrorCodeillegalSetOnProperty", resourceCulture);
            }
        }

        public static string CommonErrorCodeinputNotValid {
            get {
                return ResourceManager.GetString("CommonErrorCodeinputNotValid", resourceCulture);
            }
        }

        public static string CommonErrorCodeinvalidElementId {
            get {
                return ResourceManager.GetString("CommonErrorCodeinvalidElementId", resourceCulture);
            }
        }
        
        public static string CommonErrorCodeinvalidExtensionChildSlot {
            get {
                return ResourceManager.GetString("CommonErrorCodeinvalidExtensionChildSlot", resourceCulture);
            }
        }
        
        public static string CommonErrorCodeinvalidExtensionParentSlot {
            get {
                return ResourceManager.GetString("CommonErrorCodeinvalidExtensionParentSlot", resourceCulture);
            }
        }
        
        public static string CommonErrorCodelockTimeout {
            get {
                return ResourceManager.GetString("CommonErrorCodelockTimeout", resourceCulture);
            }
        }
        
        public static string CommonErrorCodenoElementInSlot {
            get {
                return ResourceManager.GetString("CommonErrorCodenoElementInSlot", resourceCulture);
            }
        }

        public static string CommonErrorCodeOPSCommandHandlerError {
            get {
                return ResourceManager.GetString("CommonErrorCodeOPSCommandHandlerError", resourceCulture);
            }
        }

        public static string CommonErrorCodeOPSCommandHandlerTimeout {
            get {
                return ResourceManager.GetString("CommonErrorCodeOPSCommandHandlerTimeout", resourceCulture);
            }
        }

        public static string CommonErrorCodeparentMismatch {
            get {
                return ResourceManager.GetString("CommonErrorCodeparentMismatch", resourceCulture);
            }
        }
        
        public static string CommonErrorCodepropertyHasNoDefault {
            get {
                return ResourceManager.GetString("CommonErrorCodepropertyHasNoDefault", resourceCulture);
            }
        }
        
        public static string CommonErrorCodepropertyNotFound {
            get {
                return ResourceManager.GetString("CommonErrorCodepropertyNotFound", resourceCulture);
            }
        }
        
        public static string CommonErrorCodepropertyValueNotValid {
            get {
                return ResourceManager.GetString("CommonErrorCodepropertyValueNotValid", resourceCulture);
            }
        }
        
        public static string CommonErrorCoderemoveElementFailed {
            get {
                return ResourceManager.GetString("CommonErrorCoderemoveElementFailed", resourceCulture);
            }
        }
        
        public static string CommonErrorCodesetSuccessWriteFailed {
            get {
                return ResourceManager.GetString("CommonErrorCodesetSuccessWriteFailed", resourceCulture);
            }
        }
        
        public static string CommonErrorCodetablesNotSupported {
            get {
                return ResourceManager.GetString("CommonErrorCodetablesNotSupported", resourceCulture);
            }
        }

        public static string CommonErrorCodethreadAlreadyExists {
            get {
                return ResourceManager.GetString("CommonErrorCodethreadAlreadyExists", resourceCulture);
            }
        }

        public static string CommonErrorCodethreadAlreadyRunning {
            get {
                return ResourceManager.GetString("CommonErrorCodethreadAlreadyRunning", resourceCulture);
            }
        }

        public static string CommonErrorCodethreadDoesNotExist {
            get {
                return ResourceManager.GetString("CommonErrorCodethreadDoesNotExist", resourceCulture);
            }
        }

        public static string CommonErrorCodethreadStartFailed {
            get {
                return ResourceManager.GetString("CommonErrorCodethreadStartFailed", resourceCulture);
            }
        }

        public static string CommonErrorCodethreadStopFailed {
            get {
                return ResourceManager.GetString("CommonErrorCodethreadStopFailed", resourceCulture);
            }
        }

        public static string CommonErrorCodeunableToCast {
            get {
                return ResourceManager.GetString("CommonErrorCodeunableToCast", resourceCulture);
            }
        }
        
        public static string CommonErrorCodeunavailableL3Slot {
            get {
                return ResourceManager.GetString("CommonErrorCodeunavailableL3Slot", resourceCulture);
            }
        }
        
        public static string CommonErrorCodeunavailableSlot {
            get {
                return ResourceManager.GetString("CommonErrorCodeunavailableSlot", resourceCulture);
            }
        }
        
        public static string CommonErrorCodeunknownElementType {
            get {
                return ResourceManager.GetString("CommonErrorCodeunknownElementType", resourceCulture);
            }
        }
        
        public static string CommonErrorCodeunknownException {
            get {
                return ResourceManager.GetString("CommonErrorCodeunknownException", resourceCulture);
            }
        }

        public static string CommonErrorCodevalidateValueBelowMinimum {
            get {
                return ResourceManager.GetString("CommonErrorCodevalidateValueBelowMinimum", resourceCulture);
            }
        }

        public static string CommonErrorCodevalidateValueExceedsMaximum {
            get {
                return ResourceManager.GetString("CommonErrorCodevalidateValueExceedsMaximum", resourceCulture);
            }
        }
        
        public static string CommonErrorCodevalidateValueFailed {
            get {
                return ResourceManager.GetString("CommonErrorCodevalidateValueFailed", resourceCulture);
            }
        }

        public static string CommonErrorCodevalidateValueIllegalStep {
            get {
                return ResourceManager.GetString("CommonErrorCodevalidateValueIllegalStep", resourceCulture);
            }
        }

        public static string CommonErrorCodevalidateValueNoEnumValue {
            get {
                return ResourceManager.GetString("CommonErrorCodevalidateValueNoEnumValue", resourceCulture);
            }
        }
        
        public static string CommonErrorCodewrongExtensionChildElementType {
            get {
                return ResourceManager.GetString("CommonErrorCodewrongExtensionChildElementType", resourceCulture);
            }
        }
        
        public static string CommonErrorCodewrongExtensionParentElementType {
            get {
                return ResourceManager.GetString("CommonErrorCodewrongExtensionParentElementType", resourceCulture);
            }
        }

        public static string BELROBEX_CodeGeneration_HelperClasses_GenericDeviceBaseType_ETS {
            get {
                return ResourceManager.GetString("BELROBEX.CodeGeneration.HelperClasses.GenericDeviceBaseType_ETS", resourceCulture);
            }
        }

        public static string BELROBEX_CodeGeneration_HelperClasses_GenericDeviceBaseType_GenericDevice {
            get {
                return ResourceManager.GetString("BELROBEX.CodeGeneration.HelperClasses.GenericDeviceBaseType_GenericDevice", resourceCulture);
            }
        }

        public static string BELROBEX_CodeGeneration_HelperClasses_GenericDeviceBaseType_Dorbevo {
            get {
                return ResourceManager.GetString("BELROBEX.CodeGeneration.HelperClasses.GenericDeviceBaseType_Dorbevo", resourceCulture);
            }
        }

        public static string BELROBEX_CodeGeneration_HelperClasses_DorbevoMonitoringFamily_Classic {
            get {
                return ResourceManager.GetString("BELROBEX.CodeGeneration.HelperClasses.DorbevoMonitoringFamily_Classic", resourceCulture);
            }
        }

        public static string BELROBEX_CodeGeneration_HelperClasses_DorbevoMonitoringFamily_HiOS {
            get {
                return ResourceManager.GetString("BELROBEX.CodeGeneration.HelperClasses.DorbevoMonitoringFamily_HiOS", resourceCulture);
            }
        }

        public static string BELROBEX_InventoryManager_NeighbourState_Values_ConfiguredNotPresent {
            get {
                return ResourceManager.GetString("BELROBEX.InventoryManager.NeighbourState+Values_ConfiguredNotPresent", resourceCulture);
            }
        }

        public static string BELROBEX_InventoryManager_NeighbourState_Values_ConfiguredNotUsed {
            get {
                return ResourceManager.GetString("BELROBEX.InventoryManager.NeighbourState+Values_ConfiguredNotUsed", resourceCulture);
            }
        }

        public static string BELROBEX_InventoryManager_NeighbourState_Values_ConfiguredPresent {
            get {
                return ResourceManager.GetString("BELROBEX.InventoryManager.NeighbourState+Values_ConfiguredPresent", resourceCulture);
            }
        }

        public static string BELROBEX_InventoryManager_NeighbourState_Values_ConfiguredPresentNoIp {
            get {
                return ResourceManager.GetString("BELROBEX.InventoryManager.NeighbourState+Values_ConfiguredPresentNoIp", resourceCulture);
            }
        }

        public static string BELROBEX_InventoryManager_NeighbourState_Values_ConfiguredUnknownPresent {
            get {
                return ResourceManager.GetString("BELROBEX.InventoryManager.NeighbourState+Values_ConfiguredUnknownPresent", resourceCulture);
            }
        }

        public static string BELROBEX_InventoryManager_NeighbourState_Values_Invalid {
            get {
                return ResourceManager.GetString("BELROBEX.InventoryManager.NeighbourState+Values_Invalid", resourceCulture);
            }
        }

        public static string BELROBEX_InventoryManager_NeighbourState_Values_UnconfiguredNotPresent {
            get {
                return ResourceManager.GetString("BELROBEX.InventoryManager.NeighbourState+Values_UnconfiguredNotPresent", resourceCulture);
            }
        }

        public static string BELROBEX_InventoryManager_NeighbourState_Values_UnconfiguredPresentNoIp {
            get {
                return ResourceManager.GetString("BELROBEX.InventoryManager.NeighbourState+Values_UnconfiguredPresentNoIp", resourceCulture);
            }
        }

        public static string BELROBEX_InventoryManager_NeighbourState_Values_UnconfiguredUnknownPresent {
            get {
                return ResourceManager.GetString("BELROBEX.InventoryManager.NeighbourState+Values_UnconfiguredUnknownPresent", resourceCulture);
            }
        }
    }
}
