/*
 * Represents one soil layer row in a data-bound grid. Its layer number and height are kept as
 * text, and its material is an index into a fixed list of 24 sand, clay and user soil titles.
 * Setters raise change events and turn EnableApply on through NotifyPropertyChanged. When the
 * binding asks about Height, the indexer applies the sign and top-layer rules. For every name it
 * then refreshes Valid from AllValid and announces it, so Valid follows the height text whichever
 * property was checked.
 */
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
		/// <summary>
		/// A title's position in this list is its SoilNo value, from 0 to 23. The sand titles take
		/// 0 to 14 and the clays 15 to 17.
		/// </summary>
		public static readonly string[] SoilMatTitleList = {
			"Built-in Sand 1", "Built-in Sand 2", "Built-in Sand 3", "Built-in Sand 4", "Built-in Sand 5",
			"Built-in Sand 6", "Built-in Sand 7", "Built-in Sand 8", "Built-in Sand 9", "Built-in Sand 10",
			"Built-in Sand 11", "Built-in Sand 12", "Built-in Sand 13", "Built-in Sand 14", "Built-in Sand 15",
			"Built-in Clay 1", "Built-in Clay 2", "Built-in Clay 3",
			"U-Sand1A", "U-Sand1B", "U-Clay1", "U-Clay2", "U-Sand2A", "U-Sand2B" };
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
			// The title is always looked up from soilNo, so a SoilNo outside 0 to 23 makes this
			// getter throw. The setter stores into soilMatTitle, which this getter does not read,
			// and it announces SoilNo.
			get { return SoilMatTitleList[soilNo]; }
			set
			{
				if (soilMatTitle != value)
				{
					soilMatTitle = value;
					NotifyPropertyChanged("SoilNo");
				}
			}
		}

		public string[] SoilMatTitles
		{
			get { return SoilMatTitleList; }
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

						// A negative height fails for any layer. Zero is allowed except for the
						// top layer, which is checked below.
						if (p < 0)
						{
							result = "Soil Layer Height cannot be less than zero.";
							valid = false;
						}

						// LayerNo is compared as exact text, so only "1" counts as the top layer.
						// Example: height "0" with layer "1" gives this message, and with layer
						// "2" gives none. Height "-1" with layer "1" keeps the negative-height
						// message.
						if (p == 0 && layerNo == "1")
						{
							result = "The Top Soil Layer must have a non-zero height.";
							valid = false;
						}
						break;
				}

				// AllValid only rechecks the height's parse and sign. After a passing check of any
				// property, Valid still turns false when Height holds text such as "abc".
				if (valid)
				{
					valid = AllValid();
				}
				// Valid is announced directly rather than through NotifyPropertyChanged, so
				// validating does not turn EnableApply on.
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
