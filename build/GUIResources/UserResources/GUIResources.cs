// The user texts of the GUIResources assembly (not in the sources), read from XAML as {x:Static gr:GUIResources.Name};
// a strongly typed resource class with the properties its callers name.
namespace BELROBEX.Gui.UserResources {
    public class GUIResources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal GUIResources() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BELROBEX.Gui.UserResources.GUIResources", typeof(GUIResources).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string ConfigurePorts_for_LANWAN {
            get {
                return ResourceManager.GetString("ConfigurePorts_for_LANWAN", resourceCulture);
            }
        }

        public static string ContactConfirmation_Instruction_Label {
            get {
                return ResourceManager.GetString("ContactConfirmation_Instruction_Label", resourceCulture);
            }
        }

        public static string LAN_WAN {
            get {
                return ResourceManager.GetString("LAN_WAN", resourceCulture);
            }
        }

        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }

        public static string Reset_all_to_LAN {
            get {
                return ResourceManager.GetString("Reset_all_to_LAN", resourceCulture);
            }
        }
    }
}
