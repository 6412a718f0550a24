/*
 * Supplies configuration data for group nodes: the constructor loads an empty image and a default
 * icon and creates a GroupNodeStyle, and GetConfigInfo builds one DefaultData per EnumInfoFor,
 * caching it in DllDataPerInfoFor so later calls with that key return the same object.
 * DoConfigAction does nothing.
 */
namespace BELROBEX.EvveLia
{
    using System.Windows.Media.Imaging;


    using BELROBEX.ConfigurationDatabaseAccess;
    using BELROBEX.GUIModel;
    using BELROBEX.GuiRD;

    using yWorks.Drawing;

    public class GroupInfo : DllInfo
    {
        private readonly BitmapImage defaultIcon;

        public BitmapImage EmptyImage { get; set; }

        public IDefaultNodeStyle BaseNodeStyle { get; set; }

        public GroupInfo()
        {
            BitmapImage img = ImageHelpMethods.LoadImage(Statics.Brand.GetImageUri("empty.png"));
            // If the empty image cannot be loaded, EmptyImage stays null.
            if (img != null)
            {
                this.EmptyImage = img;
            }

            img = ImageHelpMethods.LoadImage(Statics.Brand.GetImageUri("A2210.png"));
            // The default icon falls back to EmptyImage, so it is null only when both images fail
            // to load.
            this.defaultIcon = img ?? this.EmptyImage;
            this.BaseNodeStyle = new GroupNodeStyle();
        }

        public override DllData GetConfigInfo(EnumInfoFor infoFor)
        {
            if (this.DllDataPerInfoFor.ContainsKey(infoFor))
            {
                //Für die gleiche Node und das gleiche EnumInfoFor muss nur einmal initialisiert werden
                return this.DllDataPerInfoFor[infoFor];
            }

            DllData data;
            // The three branches differ only in the two boolean arguments to GroupNodeTag:
            // PossitionCollection passes false, false; the two image views pass false, true; every
            // other value passes true, false.
            switch (infoFor)
            {
                case EnumInfoFor.PossitionCollection:
                    data = new DefaultData();
                    ((DefaultData)data).NodeTag = new GroupNodeTag(this.BaseNodeStyle, false, false, 1d);
                    ((DefaultData)data).DefaultIcon = this.defaultIcon;
                    break;
                case EnumInfoFor.BodyGraphicImage:
                case EnumInfoFor.BodyShapeImage:
                    //Wenn keine spezielle Grafik für verschiedene Ansichte der Node gibt, muss eine Default Grafik angegeben
                    data = new DefaultData();
                    ((DefaultData)data).NodeTag = new GroupNodeTag(this.BaseNodeStyle, false, true, 1d);
                    ((DefaultData)data).DefaultIcon = this.defaultIcon;
                    break;
                default:
                    data = new DefaultData();
                    ((DefaultData)data).NodeTag = new GroupNodeTag(this.BaseNodeStyle, true, false, 1d);
                    ((DefaultData)data).DefaultIcon = this.defaultIcon;
                    break;
            }

            // The entry is added only after the ContainsKey check above, so Add never meets a
            // duplicate key here.
            this.DllDataPerInfoFor.Add(infoFor, data);
            return data;
        }

        public override void DoConfigAction(EnumInfoFor infoFor, IElement element)
        {
        }
    }
}
