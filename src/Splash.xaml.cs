/*
 * Static splash window: BeginDisplay creates and shows the single instance, Loading updates its
 * status text and forces a repaint, and EndDisplay closes it, so BeginDisplay must run first.
 */
using System.Windows;
using System.Windows.Threading;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for Splash.xaml
    /// </summary>
    public partial class Splash : Window
    {
        private static Splash splash;
        public Splash()
        {
            InitializeComponent();
        }
        private delegate void RefreshDelegate();
        static RefreshDelegate dl;
        /// <summary>
        /// Invoking an empty delegate at Render priority waits until pending render work runs, so
        /// new status text appears even while the UI thread is busy.
        /// </summary>
        private static void Refresh(DependencyObject obj)
        {
            obj.Dispatcher.Invoke(DispatcherPriority.Render, new RefreshDelegate(delegate() { }));
        }
        public static void BeginDisplay()
        {
            splash = new Splash(); splash.Show();
        }
        public static void EndDisplay()
        {
            splash.Close();
        }
        public static void Loading(string test)
        {
            splash.txtStatus.Text = test;
            Refresh(splash.txtStatus);
        }
    }
}
