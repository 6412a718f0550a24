/*
 * Label tag for a text box that either collapses to "..." or shows DisplayName. Setting ShowText
 * raises change notices for TextBoxContent and TextBoxMinwidth, so bound views update text and
 * width together. While the text is hidden, the tooltip asks the user to click.
 */
using System.Windows;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Model;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class LargeTextboxLabelTag : ModelItemTag
    {
        private bool showText;

        public string TextBoxToolTip { get; set; }

        public string TextBoxContent { get {
                if (showText)
                {
                    return DisplayName;
                }
                return "...";
            }
            // The setter does nothing; the content always comes from showText and DisplayName.
            set { }
        }

        public bool ShowText { get { return showText;}
            set { showText = value;
                OnPropertyChanged("TextBoxContent");// because it is binded
                OnPropertyChanged("TextBoxMinwidth");// because it is binded
            } }

        public double TextBoxMinwidth
        {
            get
            {
                if (showText)
                {
                    // The minimum width is 130 when the text is shown and 5 when it is collapsed.
                    return 130;   
                }
                return 5;
            }
        }

        public LargeTextboxLabelTag(IElement element) : base(element)
        {
        }

        protected override string GetToolTipText()
        {
            if (!showText)
            {
                return GuiTranslation.Translate("ClickOnPortToOpen", ModuleType.MainApp);
            }
            return string.Empty;
        }
    }
}
