using System;
using System.ComponentModel;

namespace OpenSeesPL
{
	public class SoilStrataData : IDataErrorInfo, INotifyPropertyChanged
	{
		private string layerNo;
		private string height;
		private int soilNo;
		private string soilMatTitle;
		public string SoilMat;
		private bool enableApply;

		private bool valid = true;

		public string LayerNo
		{
			get { return layerNo; }
			set
			{
				if (layerNo != value)
				{
					layerNo = value;
					NotifyPropertyChanged("LayerNo");
				}
			}
		}

		public string Height
		{
			get { return height; }
			set
			{
				if (height != value)
				{
					height = value;
					NotifyPropertyChanged("Height");
				}
			}
		}

		public int SoilNo
		{
			get { return soilNo; }
			set
			{
				if (soilNo != value)
				{
					soilNo = value;
					NotifyPropertyChanged("SoilNo");
				}
			}
		}

		public string SoilMatTitle
		{
			get { return soilMatTitle; }
			set
			{
				if (soilMatTitle != value)
				{
					soilMatTitle = value;
					NotifyPropertyChanged("SoilNo");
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
				enableApply = value;

				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("EnableApply"));
			}
		}

		public bool Valid
		{
			get
			{
				return valid;
			}
			set
			{
				if (valid != value)
				{
					valid = value;
					NotifyPropertyChanged("Valid");
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		// Notify UI when data have changed
		private void NotifyPropertyChanged(string str)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(str));
				enableApply = true;
				PropertyChanged(this, new PropertyChangedEventArgs("EnableApply"));
			}

		}

		// Validate UI inputs.
		public string this[string name]
		{
			get
			{
				string result = null;
				valid = true;
				double p = 0;

				switch (name)
				{
					case "Height":
						try { p = Convert.ToDouble(height); }
						catch (Exception)
						{
							result = "Please enter a number.";
							valid = false;
							break;
						}

						if (p < 0)
						{
							result = "Soil Layer Height cannot be less than zero.";
							valid = false;
						}

						if (p == 0 && layerNo == "1")
						{
							result = "The Top Soil Layer must have a non-zero height.";
							valid = false;
						}
						break;
				}

				if (valid)
				{
					valid = AllValid();
				}
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("Valid"));

				return result;
			}
		}

		// Validate all UI inputs.
		private bool AllValid()
		{
			double p;

			try { p = Convert.ToDouble(height); }
			catch (Exception)
			{
				return false;
			}

			if (p < 0)
			{
				return false;
			}

			return true;
		}

		// Overridden error reporting.
		public string Error
		{
			get
			{
				return null;
			}
		}
	}
}
