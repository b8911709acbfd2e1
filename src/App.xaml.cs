using System.Windows;


using System.Windows.Controls.Primitives; // for statusbar
using System.Windows.Navigation; // for hyperlink


using System.Windows.Data; //for ItemSourceBinding
using System.Data;//for ItemSourceBinding


namespace OpenSeesPL
{
    /// <summary>
    /// Basic application class for WPF app
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Startup handler; command-line arguments in e.Args are ignored, so launch behaves
        /// identically regardless.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
        }
    }
}
