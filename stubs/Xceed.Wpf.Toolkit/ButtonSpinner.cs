// Stand-in for Xceed.Wpf.Toolkit (Extended WPF Toolkit), which no registry here serves.
// Only ButtonSpinner and its Spin event, as DeformedMesh.xaml uses them: it shows its
// content and raises Spin for nobody; it draws no spin buttons.
using System;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public enum SpinDirection
    {
        Increase,
        Decrease
    }

    public class SpinEventArgs : EventArgs
    {
        public SpinEventArgs(SpinDirection direction)
        {
            Direction = direction;
        }

        public SpinDirection Direction { get; private set; }
    }

    public class ButtonSpinner : ContentControl
    {
        public event EventHandler<SpinEventArgs> Spin;
    }
}
