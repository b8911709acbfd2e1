/*
 * Backs a data-bound form for three soil settings held as raw strings: water table depth,
 * interfacing layer thickness and outermost zone thickness. Each setter stores a changed value
 * and, through NotifyPropertyChanged, raises its own change event and switches EnableApply on. The
 * binding engine then asks the indexer about each property. The indexer parses the text, returns
 * an error message or null, and records failing names in invalidNames, so Valid covers every field
 * checked so far.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace OpenSeesPL
{
	public class SoilParametersData : IDataErrorInfo, INotifyPropertyChanged
	{
		private bool enableApply, valid;
		/// <summary>
		/// Names whose latest check produced an error. The indexer adds or removes one name per
		/// call, so Valid is true only once every field that failed has been rechecked and passed.
		/// </summary>
		private readonly HashSet<string> invalidNames = new HashSet<string>();
		public ObservableCollection<SoilStrataData> soilStrataData { get; set; }
		private string waterTableDepth, interfacingLayerThickness, outermostZoneThickness;

		public string WaterTableDepth
		{
			get { return waterTableDepth; }
			set
			{
				if (waterTableDepth != value)
				{
					waterTableDepth = value;
					NotifyPropertyChanged("WaterTableDepth");
				}
			}
		}

		public string InterfacingLayerThickness
		{
			get { return interfacingLayerThickness; }
			set
			{
				if (interfacingLayerThickness != value)
				{
					interfacingLayerThickness = value;
					NotifyPropertyChanged("InterfacingLayerThickness");
				}
			}
		}

		public string OutermostZoneThickness
		{
			get { return outermostZoneThickness; }
			set
			{
				if (outermostZoneThickness != value)
				{
					outermostZoneThickness = value;
					NotifyPropertyChanged("OutermostZoneThickness");
				}
			}
		}

		public bool EnableApply
		{
			get { return enableApply; }
			set
			{
				enableApply = value;

				// Assigning EnableApply always raises its event, even when the value is unchanged.
				// A value of false set here stays until the next edit turns it back on.
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("EnableApply"));
			}
		}

		public bool Valid
		{
			get { return valid; }
		}

		public event PropertyChangedEventHandler PropertyChanged;

		// Notify UI when data have changed
		private void NotifyPropertyChanged(string str)
		{
			// With no subscribers nothing is raised and enableApply stays as it was, so an edit
			// made before binding does not switch it on.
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
					case "WaterTableDepth":
						// Any parsable number passes here, including zero and negatives. A null
						// string converts to 0 and also passes.
						try { p = Convert.ToDouble(waterTableDepth); }
						catch (Exception)
						{
							result = "Please enter a number.";
							valid = false;
						}
						break;

					case "InterfacingLayerThickness":
						try { p = Convert.ToDouble(interfacingLayerThickness); }
						catch (Exception)
						{
							result = "Please enter a number.";
							valid = false;
							// Leaving the switch from the catch skips the range check, so only the
							// parse message is returned.
							break;
						}

						// Example: "0" or "-2.5" gives this message, while "0.5" gives none.
						if (p <= 0)
						{
							result = "Interfacing Layer Thickness must be greater than zero.";
							valid = false;
						}
						break;

					case "OutermostZoneThickness":
						try { p = Convert.ToDouble(outermostZoneThickness); }
						catch (Exception)
						{
							result = "Please enter a number.";
							valid = false;
							break;
						}

						if (p <= 0)
						{
							result = "Outermost Zone Thickness must be greater than zero.";
							valid = false;
						}
						break;
				}
				if (result == null)
					invalidNames.Remove(name);
				else
					invalidNames.Add(name);
				valid = invalidNames.Count == 0;
				return result;
			}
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
