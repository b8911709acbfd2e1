/*
 * Busy notice window with no logic of its own; UShake shows it non-modally while reading a motion
 * file and closes it on each exit. Window_Loaded only sets m_blLoaded to true.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for Wait.xaml
    /// </summary>
    public partial class Wait : Window
    {
        private Boolean m_blLoaded;

        public Wait()
        {
            InitializeComponent();

            m_blLoaded = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            m_blLoaded = true;
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
