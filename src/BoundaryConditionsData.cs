/*
 * Binding source for the dialog that raises change notifications and reports validation. Any
 * notified property change also turns EnableApply on.
 */
using System;
using System.ComponentModel;

namespace OpenSeesPL
{
	public class BoundaryConditionsData: IDataErrorInfo, INotifyPropertyChanged
	{
		double unused;

		//When the value of any property changes the following event will be fired.
		public event PropertyChangedEventHandler PropertyChanged;
		
		private bool enableApply;

		private bool valid;

		private void NotifyPropertyChanged(String str)
		{
			// Without subscribers nothing is raised and enableApply stays unchanged.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(str));
				enableApply = true;
				PropertyChanged(this, new PropertyChangedEventArgs("EnableApply"));
			}
		}

		public double Unused
		{
			get
			{
				return unused;
			}
			set
			{
				if (unused != value)
				{
					unused = value;
					NotifyPropertyChanged("Unused");
				}
			}
		}

		public bool EnableApply
		{
			get
			{
				return enableApply;
			}
			set
			{
				// Set directly here, unlike NotifyPropertyChanged, which only ever sets it true.
				enableApply = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("EnableApply"));
				}
			}

		}

		public bool Valid
		{
			get
			{
				return valid;
			}
		}

		public string Error
		{
			get
			{
				return null;
			}
		}

		public string this[string name]
		{
			get
			{
				string result = null;
				// Every lookup marks the data valid and returns null, so no property reports an
				// error.
				valid = true;
				switch (name)
				{
					case "Unused":
						break;
				}
				return result;
			}
		}
	}
}
