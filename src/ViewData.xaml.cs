/*
 * Window that displays a string: the caller sets m_strData before showing it, and Window_Loaded
 * copies it into txtData once, so later changes to the field are not shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for ViewData.xaml
    /// </summary>
    public partial class ViewData : Window
    {
        public String m_strData = "";

        public ViewData()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtData.Text = m_strData;
        }
    }
}
