namespace BELROBEX.EvveLia
{
    using System.Windows.Controls;

    using DevExpress.Xpf.Core;

    /// <summary>
    /// Class MyGraphBase.
    /// </summary>
    /// <seealso cref="System.Windows.Controls.UserControl" />
    /// <seealso cref="System.Windows.Markup.IComponentConnector" />
    public partial class MyGraphBase : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MyGraphBase"/> class.
        /// </summary>
        public MyGraphBase()
        {
            // The theme is applied before InitializeComponent so the inner graph control inherits
            // it when created, not afterwards.
            Theme theme = new Theme("PELLETORTheme1", "DevExpress.Xpf.Themes.PELLETORTheme1.v16.2", "Standard Themes", null, null);
            theme.AssemblyName = "DevExpress.Xpf.Themes.PELLETORTheme1.v16.2";
            ThemeManager.SetTheme(this, theme);
            InitializeComponent();
        }
    }
}
