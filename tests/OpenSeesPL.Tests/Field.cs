using System.ComponentModel;

namespace OpenSeesPL.Tests
{
    // The tests give whole numbers or words only: Convert.ToDouble reads them alike in every
    // culture. A test that needs a decimal sets the culture itself.
    internal static class Field
    {
        // Sets the named property as the dialog's binding does and returns the error the class gives.
        public static string Check(IDataErrorInfo data, string name, object value)
        {
            // SetValue does not convert. The value's type must match the property's, so string
            // fields get text and the time fields get doubles.
            data.GetType().GetProperty(name).SetValue(data, value);
            return data[name];
        }

        // Makes the class see a bound window, as the notifications only run with a listener.
        public static T Bound<T>(T data) where T : INotifyPropertyChanged
        {
            data.PropertyChanged += delegate { };
            return data;
        }
    }
}
