/*
 * Provides attached properties that take a translation key in XAML and write the translated text
 * into a matching property of the target element. Each property's change callback tests the
 * element against the control types it supports and writes GuiTranslation's result into Content,
 * Text, Header, HeaderToolTip, Hint or ToolTip. Null is handled in two ways: Content,
 * HeaderToolTip and Tooltip write an empty string, while Text, Header and Hint ignore null and
 * keep the previous text. The text is translated only when the attached value changes.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using BELROBEX.GuiRD;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.LayoutControl;

namespace BELROBEX.EvveLia
{
    public class Translate : DependencyObject
    {
        
        /// <summary>
        /// Registered as string, so WPF rejects a non-string passed to SetContent even though the
        /// parameter is typed as object.
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.RegisterAttached("Content", typeof(string), typeof(Translate), new PropertyMetadata(null, ContentPropertyChanged));

        public static void SetContent(DependencyObject element, object item)
        {
            element.SetValue(ContentProperty, item);

        }
        public static object GetContent(DependencyObject element)
        {
            return (element.GetValue(ContentProperty));
        }
        private static void ContentPropertyChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            // Each type is tested separately rather than with else-if, so an element that matches
            // more than one type gets the same text from each branch.
            ContentControl contentElement = element as ContentControl;

            if (contentElement != null)
            {
                contentElement.Content = e.NewValue == null ? string.Empty : TranslateText(e.NewValue.ToString());

            }
            
            CheckEdit checkEditElement = element as CheckEdit;
            if (checkEditElement != null)
            {
                checkEditElement.Content = e.NewValue == null ? string.Empty : TranslateText(e.NewValue.ToString());
            }

            
            BarItem barItemElement = element as BarItem;
            if (barItemElement != null)
            {
                barItemElement.Content = e.NewValue == null ? string.Empty : TranslateText(e.NewValue.ToString());
            }
            
            ComboBoxEditItem comboItemElement = element as ComboBoxEditItem;
            if (comboItemElement != null)
            {
                comboItemElement.Content = e.NewValue == null ? string.Empty : TranslateText(e.NewValue.ToString());
            }
            

        }
        
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.RegisterAttached("Text", typeof(string), typeof(Translate), new PropertyMetadata(null, TextPropertyChanged));

        public static void SetText(DependencyObject element, object item)
        {
            element.SetValue(TextProperty, item);

        }
        public static object GetText(DependencyObject element)
        {
            return (element.GetValue(TextProperty));
        }
       
        private static void TextPropertyChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
             // A null key leaves the current text unchanged.
             if(e.NewValue != null)
             {
                 TextBox textBoxElement = element as TextBox;
                 if (textBoxElement != null)
                 {
                     textBoxElement.Text = TranslateText(e.NewValue.ToString());
                 }
                 
                 TextBlock blockElement = element as TextBlock;
                 if (blockElement != null)
                 {
                     blockElement.Text = TranslateText(e.NewValue.ToString());
                 }
             }
             
        }


        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.RegisterAttached("Header", typeof(string), typeof(Translate), new PropertyMetadata(null, TranslateHeaderPropertyChanged)); 

        public static void SetHeader(DependencyObject element, object item)
        {
            element.SetValue(HeaderProperty, item);
        }
        public static object GetHeader(DependencyObject element)
        {
            return (element.GetValue(HeaderProperty));
        }

        private static void TranslateHeaderPropertyChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            // A null key leaves the existing header in place.
            if (e.NewValue == null) return;

            ColumnBase columnElement = element as ColumnBase; 
            if (columnElement != null)
            {
                columnElement.Header = TranslateText(e.NewValue.ToString());
            }
            
            BandBase bandElement = element as BandBase;
            if (bandElement != null)
            {
                bandElement.Header = TranslateText(e.NewValue.ToString());
            }
            
            GroupFrame groupElement = element as GroupFrame;
            if (groupElement != null)
            {
                groupElement.Header = TranslateText(e.NewValue.ToString());
            }
            
            DXTabItem tabElement = element as DXTabItem;
            if (tabElement != null)
            {
                tabElement.Header = TranslateText(e.NewValue.ToString());
            }
        }
        
        public static readonly DependencyProperty HeaderToolTipProperty =
            DependencyProperty.RegisterAttached("HeaderToolTip", typeof(string), typeof(Translate), new PropertyMetadata(null, TranslateHeaderToolTipPropertyChanged));

        public static void SetHeaderToolTip(DependencyObject element, object item)
        {
            element.SetValue(HeaderToolTipProperty, item);
        }
        public static object GetHeaderToolTip(DependencyObject element)
        {
            return (element.GetValue(HeaderToolTipProperty));
        }


        private static void TranslateHeaderToolTipPropertyChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            ColumnBase columnElement = element as ColumnBase;
            if (columnElement != null)
            {
                // Only grid columns are supported; other elements are ignored.
                columnElement.HeaderToolTip = e.NewValue == null ? string.Empty : TranslateText(e.NewValue.ToString());
            }
        }
        
        public static readonly DependencyProperty HintProperty =
            DependencyProperty.RegisterAttached("Hint", typeof(string), typeof(Translate), new PropertyMetadata(null, TranslateHintPropertyChanged));

        public static void SetHint(DependencyObject element, object item)
        {
            element.SetValue(HintProperty, item);
        }
        public static object GetHint(DependencyObject element)
        {
            return (element.GetValue(HintProperty));
        }

        private static void TranslateHintPropertyChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            BarItem barElement = element as BarItem;
            if (barElement != null && e.NewValue != null)
            {
                barElement.Hint = TranslateText(e.NewValue.ToString());
                // A hint is also made visible as a screen tip.
                barElement.ShowScreenTip = true;
            }
        }
        
        public static readonly DependencyProperty TooltipProperty =
            DependencyProperty.RegisterAttached("Tooltip", typeof(string), typeof(Translate),
                new PropertyMetadata(null, TranslateTooltipPropertyChanged));

        public static void SetTooltip(DependencyObject element, object item)
        {
            element.SetValue(TooltipProperty, item);

        }
        public static object GetTooltip(DependencyObject element)
        {
            return (element.GetValue(TooltipProperty));
        }


        private static void TranslateTooltipPropertyChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {

            // Image is not a Control, so it needs its own check to receive a tooltip.
            Control labelElement = element as Control;
            if (labelElement != null)
            {
                labelElement.ToolTip = e.NewValue == null ? string.Empty : TranslateText(e.NewValue.ToString());
            }
            
            Image imageElement = element as Image;
            if (imageElement != null)
            {
                imageElement.ToolTip = e.NewValue == null ? string.Empty : TranslateText(e.NewValue.ToString());
            }
        }

        private static string TranslateText(string input)
        {

            // A key of the form "module:key" is looked up for a specific module. Only the first
            // two parts are used, so in "A:B:C" the part "C" is dropped. The module name is parsed
            // case-sensitively; if parsing fails, TryParse leaves the default ModuleType value,
            // and the lookup still runs with it.
            if (input.Contains(":"))
            {
                var split = input.Split(':');
                var text = split[1];
                ModuleType moduleType;
                System.Enum.TryParse(split[0], false, out moduleType);
                return GuiTranslation.Translate(text, moduleType);
            }

            // A key without a colon uses the lookup that takes no module.
            return GuiTranslation.Translate(input);
        }
    }
}
