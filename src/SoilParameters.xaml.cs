/*
 * Implements a WPF dialog for editing a document's soil strata and per-material soil parameters.
 * When the window loads, it sizes a set of working arrays from plDoc's model size and maximum
 * layer count, copies every material parameter and layer setting out of plDoc into them, and fills
 * a bound grid with 50 strata rows. Material editors, zone selectors and the piled-raft extents
 * dialog all receive this window and plDoc. OK and Apply validate the input, then UItoData writes
 * the text boxes, checkboxes, heights and all working arrays back into plDoc, marks it modified
 * and redraws the mesh. plDoc and mainWindow must be assigned before the window is shown, because
 * Window_Loaded and the buttons dereference them.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
namespace OpenSeesPL
{
	public partial class SoilParameters : Window
	{
		/// <summary>
		/// Row count of the strata grid, fixed at 50 by the constructor. CheckValid and UItoData
		/// index both soilStrataData and m_dbSoilLayerHeights up to this count. The layer arrays
		/// are sized by m_intMaximumNumberOfLayers, so that maximum must be at least 50.
		/// </summary>
		private readonly int m_intNumberOfSoilLayersDisplayed;
		/// <summary>
		/// Each per-material parameter array below is a working copy indexed by material slot.
		/// Window_Loaded allocates them at plDoc's m_intOpenSeesPLModelSize, so they are null
		/// before the window loads. They reach plDoc only through CopySoilPropertiesToDoc, which
		/// means Cancel leaves the document unchanged.
		/// </summary>
		public bool[] m_UClay1_ActivateUBackbone;
		public double[] m_UClay1_Bmax;
		public double[] m_UClay1_Cohesion;
		public double[] m_UClay1_FluidBulk;
		public double[] m_UClay1_FluidRho;
		public double[] m_UClay1_FrictionAngle;
		public double[] m_UClay1_Gmax;
		public double[] m_UClay1_HoriPerm;
		public string[] m_UClay1_ModulusReductionCurve;
		public double[] m_UClay1_PressDependCoeff;
		public double[] m_UClay1_RefPress;
		public double[] m_UClay1_Rho;
		public double[] m_UClay1_Rmax;
		public double[] m_UClay1_VertPerm;
		public double[] m_UClay2_Bmax;
		public double[] m_UClay2_Cohesion;
		public double[] m_UClay2_Gmax;
		public int[] m_UClay2_NYS;
		public double[] m_UClay2_PoissonsRatio;
		public double[] m_UClay2_Rho;
		public double[] m_UClay2_Rmax;
		public double[] m_UClay2_Vs;
		public bool[] m_USand1A_ActivateUBackbone;
		public double[] m_USand1A_Bmax;
		public double[] m_USand1A_FluidBulk;
		public double[] m_USand1A_FluidRho;
		public double[] m_USand1A_FrictionAngle;
		public double[] m_USand1A_Cohesion;
		public double[] m_USand1A_Gmax;
		public double[] m_USand1A_HoriPerm;
		public string[] m_USand1A_ModulusReductionCurve;
		public double[] m_USand1A_PTAngle;
		public double[] m_USand1A_PressDependCoeff;
		public double[] m_USand1A_RefPress;
		public double[] m_USand1A_Rho;
		public double[] m_USand1A_Rmax;
		public double[] m_USand1A_VertPerm;
		public double[] m_USand1A_c1;
		public double[] m_USand1A_d1;
		public double[] m_USand1A_d2;
		public double[] m_USand1A_y1;
		public double[] m_USand1A_y2;
		public double[] m_USand1A_y3;
		public double[] m_USand1B_Bmax;
		public double[] m_USand1B_Cohesion;
		public double[] m_USand1B_FrictionAngle;
		public double[] m_USand1B_Gmax;
		public int[] m_USand1B_NYS;
		public double[] m_USand1B_PoissonsRatio;
		public double[] m_USand1B_PressDependCoeff;
		public double[] m_USand1B_RefPress;
		public double[] m_USand1B_Rho;
		public double[] m_USand1B_Rmax;
		public double[] m_USand1B_Vs;
		public bool[] m_USand2A_ActivateUBackbone;
		public double[] m_USand2A_Bmax;
		public double[] m_USand2A_FluidBulk;
		public double[] m_USand2A_FluidRho;
		public double[] m_USand2A_FrictionAngle;
		public double[] m_USand2A_Cohesion;
		public double[] m_USand2A_Gmax;
		public double[] m_USand2A_HoriPerm;
		public string[] m_USand2A_ModulusReductionCurve;
		public double[] m_USand2A_PTAngle;
		public double[] m_USand2A_PressDependCoeff;
		public double[] m_USand2A_RefPress;
		public double[] m_USand2A_Rho;
		public double[] m_USand2A_Rmax;
		public double[] m_USand2A_VertPerm;
		public double[] m_USand2A_c1;
		public double[] m_USand2A_c3;
		public double[] m_USand2A_d1;
		public double[] m_USand2A_d3;
		public double[] m_USand2A_c2;
		public double[] m_USand2A_d2;
		public bool[] m_USand2A_Advanced;
		public int[] m_USand2A_AdvancedPar_dTmax;
		public double[] m_USand2A_AdvancedPar_vVucetic;
		public bool[] m_USand2A_AdvancedPar_ContractionRule2;
		public double[] m_USand2A_AdvancedPar_peakShear;
		public double[] m_USand2A_AdvancedPar_ResidualShear;
		public double[] m_USand2B_Bmax;
		public double[] m_USand2B_Cohesion;
		public double[] m_USand2B_FrictionAngle;
		public double[] m_USand2B_Gmax;
		public int[] m_USand2B_NYS;
		public double[] m_USand2B_PoissonsRatio;
		public double[] m_USand2B_PressDependCoeff;
		public double[] m_USand2B_RefPress;
		public double[] m_USand2B_Rho;
		public double[] m_USand2B_Rmax;
		public double[] m_USand2B_Vs;
		/// <summary>
		/// Stays false until Window_Loaded has finished filling the grid and checkboxes. The grid
		/// and combo handlers return early while it is false, so the initial population does not
		/// enable Apply or overwrite layer types.
		/// </summary>
		public bool m_blLoaded;
		public double m_dbPiledRaftCapLongExtent;
		public double m_dbPiledRaftCapTranExtent;
		public double m_dbPiledRaftSoilLongExtent;
		public double m_dbPiledRaftSoilTranExtent;
		/// <summary>
		/// Layer heights by layer index, sized to m_intMaximumNumberOfLayers. The first height that
		/// is zero or negative ends the list of active strata, both in CheckValid and in the depth
		/// total computed by UItoData.
		/// </summary>
		public double[] m_dbSoilLayerHeights;
		public int m_intInterfacingLayerSoilType;
		public int m_intMaximumNumberOfLayers;
		/// <summary>
		/// Copied from plDoc on load, this value sets the length of every per-material array and
		/// the bound of both copy loops.
		/// </summary>
		public int m_intOpenSeesPLModelSize;
		public int m_intOutermostZoneSoilType;
		public int m_intPileAreaSoilType;
		public int m_intPiledRaftSoilLayerType;
		/// <summary>
		/// Soil number for each layer. The grid's SoilNo reaches this array, and therefore plDoc,
		/// only through cboSoilNo_SelectionChanged. UItoData copies heights from the grid directly
		/// but copies layer types from here.
		/// </summary>
		public int[] m_intSoilLayerTypes;
		public int[] m_USand1A_NYS;
		public int[] m_UClay1_NYS;
		public int[] m_USand2A_NYS;
		/// <summary>
		/// Sized and copied like the per-material arrays above, indexed by material slot.
		/// </summary>
		public double[] m_builtinSand_Cohesion;
		public OpenSeesPLMainWindow mainWindow;
		public OpenSeesPLDoc plDoc;
		/// <summary>
		/// The object set as DataContext. Its Valid flag, its text properties and its
		/// soilStrataData rows drive the bindings and the validation.
		/// </summary>
		public SoilParametersData soilParametersData;
		/// <summary>
		/// Starts the bound data with placeholder defaults and an empty strata collection.
		/// Window_Loaded replaces all of these from plDoc. EnableApply starts false, so nothing
		/// counts as changed until the user edits something.
		/// </summary>
		public SoilParameters()
		{
			InitializeComponent();
			soilParametersData = new SoilParametersData();
			soilParametersData.WaterTableDepth = "0";
			soilParametersData.InterfacingLayerThickness = "0.1";
			soilParametersData.OutermostZoneThickness = "1";
			soilParametersData.soilStrataData = new ObservableCollection<SoilStrataData>();
			soilParametersData.EnableApply = false;
			DataContext = soilParametersData;
			m_intNumberOfSoilLayersDisplayed = 50;
			m_blLoaded = false;
		}

		/// <summary>
		/// Accepts the dialog. It runs the same checks as Apply, commits through UItoData, flags
		/// the document as modified, redraws the mesh and closes. If either check fails it shows a
		/// message and returns with nothing written, so the window stays open for correction.
		/// </summary>
		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			if ((!soilParametersData.Valid) || (!CheckValid()))
			{
				MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return;
			}
			// Enabling the outermost zone is refused when the document is a pile group, even
			// though the rest of the input passed validation.
			if ((plDoc.m_blPileGroup) && (chkOutermostZone.IsChecked == true))
			{
				MessageBox.Show("Outermost Zone is currently not available for Pile Group!", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}
			UItoData();
			plDoc.m_blIsModified = true;
			mainWindow.RedrawFEMesh();
			Close();
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Does the same as OK, but keeps the window open and clears EnableApply afterward, so the
		/// next edit has to set it again.
		/// </summary>
		private void btnApply_Click(object sender, RoutedEventArgs e)
		{
			if ((!soilParametersData.Valid) || (!CheckValid()))
			{
				MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return;
			}
			if ((plDoc.m_blPileGroup) && (chkOutermostZone.IsChecked == true))
			{
				MessageBox.Show("Outermost Zone is currently not available for Pile Group!", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}
			UItoData();
			plDoc.m_blIsModified = true;
			mainWindow.RedrawFEMesh();
			soilParametersData.EnableApply = false;
		}

		/// <summary>
		/// Returns false on the first problem found. It checks every row's own Valid flag, then
		/// whether the three text boxes parse as doubles, then the layer heights. Heights are read
		/// in order, and the loop stops at the first zero. Example: heights "3","2","0" sum to 5
		/// and the method returns true. A first height of "0" or any height of "-1" returns false.
		/// Rows after the first zero are never parsed.
		/// </summary>
		private bool CheckValid()
		{
			for (int i = 0; i < soilParametersData.soilStrataData.Count; i++)
			{
				if (!soilParametersData.soilStrataData[i].Valid)
				{
					return false;
				}
			}
			try
			{
				double.Parse(txtWaterTableDepth.Text);
			}
			catch (Exception)
			{
				return false;
			}
			try
			{
				double.Parse(txtInterfacingLayerThickness.Text);
			}
			catch (Exception)
			{
				return false;
			}
			try
			{
				double.Parse(txtOutermostZoneThickness.Text);
			}
			catch (Exception)
			{
				return false;
			}
			double num = 0.0;
			// The loop indexes soilStrataData up to the displayed count, so it expects the 50 rows
			// that Window_Loaded adds. A parse failure in any row up to the first zero rejects the
			// whole input.
			for (int i = 0; i < m_intNumberOfSoilLayersDisplayed; i++)
			{
				double num2;
				try
				{
					num2 = System.Convert.ToDouble(soilParametersData.soilStrataData[i].Height);
				}
				catch (Exception)
				{
					return false;
				}
				if (num2 < 0.0)
				{
					return false;
				}
				// The top layer must have a positive height. Without this check, a first height of
				// zero would fall through to the break below and leave the sum at zero.
				if ((i == 0) && (num2 <= 0.0))
				{
					return false;
				}
				if (num2 <= 0.0)
				{
					break;
				}
				num += num2;
			}
			// A positive first height normally makes this true. A NaN height makes the sum NaN,
			// and the comparison then returns false.
			return num > 0.0;
		}

		/// <summary>
		/// Finds the cell container for a row and column. It gets the row through GetRow, finds the
		/// row's cells presenter with GetVisualChild, and asks the presenter for the container at
		/// the column index. A virtualized cell that has not been generated yet is scrolled into
		/// view and requested again. The result can still be null.
		/// </summary>
		public DataGridCell GetCell(DataGrid dataGrid1, int row, int column)
		{
			DataGridRow row2 = GetRow(dataGrid1, row);
			if (row2 != null)
			{
				System.Windows.Controls.Primitives.DataGridCellsPresenter visualChild = GetVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(row2);
				DataGridCell dataGridCell = (DataGridCell)visualChild.ItemContainerGenerator.ContainerFromIndex(column);
				if (dataGridCell == null)
				{
					dataGrid1.ScrollIntoView(row2, dataGrid1.Columns[column]);
					dataGridCell = (DataGridCell)visualChild.ItemContainerGenerator.ContainerFromIndex(column);
				}
				return dataGridCell;
			}
			return null;
		}

		/// <summary>
		/// Virtualized rows have no container until they are laid out. If the first lookup returns
		/// null, the method updates the layout, scrolls the item into view and looks again. Index
		/// must be within dataGrid1.Items, or the Items indexer throws.
		/// </summary>
		public DataGridRow GetRow(DataGrid dataGrid1, int index)
		{
			DataGridRow dataGridRow = (DataGridRow)dataGrid1.ItemContainerGenerator.ContainerFromIndex(index);
			if (dataGridRow == null)
			{
				dataGrid1.UpdateLayout();
				dataGrid1.ScrollIntoView(dataGrid1.Items[index]);
				dataGridRow = (DataGridRow)dataGrid1.ItemContainerGenerator.ContainerFromIndex(index);
			}
			return dataGridRow;
		}

		/// <summary>
		/// Searches the visual tree depth-first and returns the first descendant, not the parent
		/// itself, that is assignable to T. A child of the wrong type is searched recursively
		/// before its siblings. The method returns null when no match exists.
		/// </summary>
		public static T GetVisualChild<T>(System.Windows.Media.Visual parent) where T : System.Windows.Media.Visual
		{
			T result = default(T);
			int childrenCount = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < childrenCount; i++)
			{
				System.Windows.Media.Visual visual = (System.Windows.Media.Visual)System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
				result = (visual as T);
				if (result == null)
				{
					result = GetVisualChild<T>(visual);
				}
				if (result != null)
				{
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Writes the dialog back into plDoc. It parses the three text boxes, which CheckValid has
		/// already accepted, and copies every checkbox state, all 50 grid heights and then every
		/// working array. The heights must be stored before CalculateVertHeights runs at the end.
		/// </summary>
		private void UItoData()
		{
			plDoc.m_dbWaterTableDepth = double.Parse(txtWaterTableDepth.Text);
			plDoc.m_dbInterfacingLayerThickness = double.Parse(txtInterfacingLayerThickness.Text);
			plDoc.m_dbOutermostZoneThickness = double.Parse(txtOutermostZoneThickness.Text);
			plDoc.m_blLiquefactionAnalysis = (bool)(chkSaturatedSoilAnalysis.IsChecked == true);
			plDoc.m_blEnablePileZone = (bool)(chkPileZone.IsChecked == true);
			plDoc.m_blTopLayerSameAsSoil_PileZone = (bool)(chkPileZoneTopLayerSameAsSoil.IsChecked == true);
			plDoc.m_blEnableInterfacingLayer = (bool)(chkInterfacingLayer.IsChecked == true);
			plDoc.m_blTopLayerSameAsSoil_InterfacingLayer = (bool)(chkInterfacingLayerTopLayerSameAsSoil.IsChecked == true);
			plDoc.m_blEnableOutermostZone = (bool)(chkOutermostZone.IsChecked == true);
			plDoc.m_blTopLayerSameAsSoil_OutermostZone = (bool)(chkOutermostZoneTopLayerSameAsSoil.IsChecked == true);
			plDoc.m_blEnablePiledRaft = (bool)(chkPiledRaft.IsChecked == true);
			plDoc.m_blActivateTensionCutoff = (bool)(chkTensionCutoff.IsChecked == true);
			// Heights are stored in both the local array and plDoc. CopySoilPropertiesToDoc writes
			// the local heights again over the full layer count, so the two copies agree.
			for (int i = 0; i < m_intNumberOfSoilLayersDisplayed; i++)
			{
				m_dbSoilLayerHeights[i] = System.Convert.ToDouble(soilParametersData.soilStrataData[i].Height);
				plDoc.m_dbSoilLayerHeights[i] = m_dbSoilLayerHeights[i];
			}
			// Total soil depth is the sum of heights up to the first non-positive entry. Example:
			// heights 4, 6, 0 give a depth of 10.
			double num = 0.0;
			for (int j = 0; j < m_intMaximumNumberOfLayers; j++)
			{
				if (m_dbSoilLayerHeights[j] <= 0.0)
				{
					break;
				}
				num += m_dbSoilLayerHeights[j];
			}
			// When pile and rigid links are removed, the embedded pile length is clamped to the
			// soil depth and the total length is recomputed. Example: with a depth of 10, a length
			// of 12 below the surface and 1 above, the length below becomes 10 and the total
			// becomes 11.
			if ((plDoc.m_blRemovePileAndRigidLinks) && (plDoc.m_dbPileHeightBelowSurface > num))
			{
				plDoc.m_dbPileHeightBelowSurface = num;
				plDoc.m_dbTotalPileLength = plDoc.m_dbPileHeightBelowSurface + plDoc.m_dbPileHeightAboveSurface;
			}
			CopySoilPropertiesToDoc();
			// Vertical heights are recalculated only for the non-shear-beam model. In shear-beam
			// mode the zone panels are disabled on load as well.
			if (!plDoc.m_blShearBeamAnalysis)
			{
				plDoc.CalculateVertHeights();
			}
		}

		/// <summary>
		/// Centers the window on the primary screen using its own Width and Height. Example: on a
		/// 1920-wide screen an 800-wide window gets Left = 960 - 400 = 560.
		/// </summary>
		private void CenterWindowOnScreen()
		{
			double primaryScreenWidth = SystemParameters.PrimaryScreenWidth;
			double primaryScreenHeight = SystemParameters.PrimaryScreenHeight;
			double width = Width;
			double height = Height;
			Left = (primaryScreenWidth / 2.0 - width / 2.0);
			Top = (primaryScreenHeight / 2.0 - height / 2.0);
		}

		/// <summary>
		/// Initializes the window from plDoc. It sets locks and panel availability, allocates the
		/// working arrays, copies from plDoc, fills the grid and checkboxes, and sets unit labels.
		/// m_blLoaded is set last so that handlers raised while populating the controls are
		/// ignored.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// A locked model can still be viewed but not committed. OK is disabled and Apply is
			// removed from the layout.
			btnOK.IsEnabled = (!plDoc.m_blModelLocked);
			// Shear-beam analysis disables the pile zone, interfacing layer, outermost zone and
			// piled raft panels all together.
			pnlPileZone.IsEnabled = (!plDoc.m_blShearBeamAnalysis);
			pnlInterfacingLayer.IsEnabled = (!plDoc.m_blShearBeamAnalysis);
			pnlOutermostZone.IsEnabled = (!plDoc.m_blShearBeamAnalysis);
			pnlPiledRaft.IsEnabled = (!plDoc.m_blShearBeamAnalysis);
			if (plDoc.m_blModelLocked)
			{
				btnApply.Visibility = Visibility.Hidden;
				btnApply.Visibility = Visibility.Collapsed;
			}
			// Allocation must happen before CopySoilPropertiesFromDoc, which writes into these
			// arrays by index up to the model size.
			m_intOpenSeesPLModelSize = plDoc.m_intOpenSeesPLModelSize;
			m_USand1A_Rho = new double[m_intOpenSeesPLModelSize];
			m_USand1A_RefPress = new double[m_intOpenSeesPLModelSize];
			m_USand1A_PressDependCoeff = new double[m_intOpenSeesPLModelSize];
			m_USand1A_Gmax = new double[m_intOpenSeesPLModelSize];
			m_USand1A_Bmax = new double[m_intOpenSeesPLModelSize];
			m_USand1A_Rmax = new double[m_intOpenSeesPLModelSize];
			m_USand1A_FrictionAngle = new double[m_intOpenSeesPLModelSize];
			m_USand1A_Cohesion = new double[m_intOpenSeesPLModelSize];
			m_USand1A_FluidRho = new double[m_intOpenSeesPLModelSize];
			m_USand1A_FluidBulk = new double[m_intOpenSeesPLModelSize];
			m_USand1A_HoriPerm = new double[m_intOpenSeesPLModelSize];
			m_USand1A_VertPerm = new double[m_intOpenSeesPLModelSize];
			m_USand1A_PTAngle = new double[m_intOpenSeesPLModelSize];
			m_USand1A_c1 = new double[m_intOpenSeesPLModelSize];
			m_USand1A_d1 = new double[m_intOpenSeesPLModelSize];
			m_USand1A_d2 = new double[m_intOpenSeesPLModelSize];
			m_USand1A_y1 = new double[m_intOpenSeesPLModelSize];
			m_USand1A_y2 = new double[m_intOpenSeesPLModelSize];
			m_USand1A_y3 = new double[m_intOpenSeesPLModelSize];
			m_USand1A_ActivateUBackbone = new bool[m_intOpenSeesPLModelSize];
			m_USand1A_ModulusReductionCurve = new string[m_intOpenSeesPLModelSize];
			m_USand1A_NYS = new int[m_intOpenSeesPLModelSize];
			m_USand1B_Rho = new double[m_intOpenSeesPLModelSize];
			m_USand1B_RefPress = new double[m_intOpenSeesPLModelSize];
			m_USand1B_Vs = new double[m_intOpenSeesPLModelSize];
			m_USand1B_PressDependCoeff = new double[m_intOpenSeesPLModelSize];
			m_USand1B_PoissonsRatio = new double[m_intOpenSeesPLModelSize];
			m_USand1B_Cohesion = new double[m_intOpenSeesPLModelSize];
			m_USand1B_FrictionAngle = new double[m_intOpenSeesPLModelSize];
			m_USand1B_Rmax = new double[m_intOpenSeesPLModelSize];
			m_USand1B_NYS = new int[m_intOpenSeesPLModelSize];
			m_UClay1_Rho = new double[m_intOpenSeesPLModelSize];
			m_UClay1_RefPress = new double[m_intOpenSeesPLModelSize];
			m_UClay1_PressDependCoeff = new double[m_intOpenSeesPLModelSize];
			m_UClay1_Gmax = new double[m_intOpenSeesPLModelSize];
			m_UClay1_Bmax = new double[m_intOpenSeesPLModelSize];
			m_UClay1_Rmax = new double[m_intOpenSeesPLModelSize];
			m_UClay1_FrictionAngle = new double[m_intOpenSeesPLModelSize];
			m_UClay1_Cohesion = new double[m_intOpenSeesPLModelSize];
			m_UClay1_FluidRho = new double[m_intOpenSeesPLModelSize];
			m_UClay1_FluidBulk = new double[m_intOpenSeesPLModelSize];
			m_UClay1_HoriPerm = new double[m_intOpenSeesPLModelSize];
			m_UClay1_VertPerm = new double[m_intOpenSeesPLModelSize];
			m_UClay1_ActivateUBackbone = new bool[m_intOpenSeesPLModelSize];
			m_UClay1_ModulusReductionCurve = new string[m_intOpenSeesPLModelSize];
			m_UClay1_NYS = new int[m_intOpenSeesPLModelSize];
			m_UClay2_Rho = new double[m_intOpenSeesPLModelSize];
			m_UClay2_Vs = new double[m_intOpenSeesPLModelSize];
			m_UClay2_PoissonsRatio = new double[m_intOpenSeesPLModelSize];
			m_UClay2_Cohesion = new double[m_intOpenSeesPLModelSize];
			m_UClay2_Rmax = new double[m_intOpenSeesPLModelSize];
			m_UClay2_NYS = new int[m_intOpenSeesPLModelSize];
			m_USand2A_Rho = new double[m_intOpenSeesPLModelSize];
			m_USand2A_RefPress = new double[m_intOpenSeesPLModelSize];
			m_USand2A_PressDependCoeff = new double[m_intOpenSeesPLModelSize];
			m_USand2A_Gmax = new double[m_intOpenSeesPLModelSize];
			m_USand2A_Bmax = new double[m_intOpenSeesPLModelSize];
			m_USand2A_Rmax = new double[m_intOpenSeesPLModelSize];
			m_USand2A_FrictionAngle = new double[m_intOpenSeesPLModelSize];
			m_USand2A_Cohesion = new double[m_intOpenSeesPLModelSize];
			m_USand2A_FluidRho = new double[m_intOpenSeesPLModelSize];
			m_USand2A_FluidBulk = new double[m_intOpenSeesPLModelSize];
			m_USand2A_HoriPerm = new double[m_intOpenSeesPLModelSize];
			m_USand2A_VertPerm = new double[m_intOpenSeesPLModelSize];
			m_USand2A_PTAngle = new double[m_intOpenSeesPLModelSize];
			m_USand2A_c1 = new double[m_intOpenSeesPLModelSize];
			m_USand2A_c3 = new double[m_intOpenSeesPLModelSize];
			m_USand2A_d1 = new double[m_intOpenSeesPLModelSize];
			m_USand2A_d3 = new double[m_intOpenSeesPLModelSize];
			m_USand2A_ActivateUBackbone = new bool[m_intOpenSeesPLModelSize];
			m_USand2A_ModulusReductionCurve = new string[m_intOpenSeesPLModelSize];
			m_USand2A_NYS = new int[m_intOpenSeesPLModelSize];
			m_USand2A_c2 = new double[m_intOpenSeesPLModelSize];
			m_USand2A_d2 = new double[m_intOpenSeesPLModelSize];
			m_USand2A_Advanced = new bool[m_intOpenSeesPLModelSize];
			m_USand2A_AdvancedPar_dTmax = new int[m_intOpenSeesPLModelSize];
			m_USand2A_AdvancedPar_vVucetic = new double[m_intOpenSeesPLModelSize];
			m_USand2A_AdvancedPar_ContractionRule2 = new bool[m_intOpenSeesPLModelSize];
			m_USand2A_AdvancedPar_peakShear = new double[m_intOpenSeesPLModelSize];
			m_USand2A_AdvancedPar_ResidualShear = new double[m_intOpenSeesPLModelSize];
			m_USand2B_Rho = new double[m_intOpenSeesPLModelSize];
			m_USand2B_RefPress = new double[m_intOpenSeesPLModelSize];
			m_USand2B_Vs = new double[m_intOpenSeesPLModelSize];
			m_USand2B_PressDependCoeff = new double[m_intOpenSeesPLModelSize];
			m_USand2B_PoissonsRatio = new double[m_intOpenSeesPLModelSize];
			m_USand2B_Cohesion = new double[m_intOpenSeesPLModelSize];
			m_USand2B_FrictionAngle = new double[m_intOpenSeesPLModelSize];
			m_USand2B_Rmax = new double[m_intOpenSeesPLModelSize];
			m_USand2B_NYS = new int[m_intOpenSeesPLModelSize];
			m_USand1B_Gmax = new double[m_intOpenSeesPLModelSize];
			m_USand1B_Bmax = new double[m_intOpenSeesPLModelSize];
			m_UClay2_Gmax = new double[m_intOpenSeesPLModelSize];
			m_UClay2_Bmax = new double[m_intOpenSeesPLModelSize];
			m_USand2B_Gmax = new double[m_intOpenSeesPLModelSize];
			m_USand2B_Bmax = new double[m_intOpenSeesPLModelSize];
			m_builtinSand_Cohesion = new double[m_intOpenSeesPLModelSize];
			// The layer arrays use plDoc's maximum layer count, while the grid below reads them up
			// to the fixed displayed count of 50.
			m_intMaximumNumberOfLayers = plDoc.m_intMaximumNumberOfLayers;
			m_intSoilLayerTypes = new int[m_intMaximumNumberOfLayers];
			m_dbSoilLayerHeights = new double[m_intMaximumNumberOfLayers];
			CopySoilPropertiesFromDoc();
			// Clears the collection before refilling, so reloading never leaves duplicate rows.
			// Each row gets a 1-based layer label, its height as text and its current soil number.
			soilParametersData.soilStrataData.Clear();
			for (int i = 0; i < m_intNumberOfSoilLayersDisplayed; i++)
			{
				soilParametersData.soilStrataData.Add(new SoilStrataData
				{
					LayerNo = string.Format("{0:d}", i + 1),
					Height = System.Convert.ToString(m_dbSoilLayerHeights[i]),
					SoilNo = m_intSoilLayerTypes[i]
				});
			}
			// Setting IsChecked in code does not raise Click. The group enable state is therefore
			// set directly beside each checkbox instead of through the Click handlers.
			chkSaturatedSoilAnalysis.IsChecked = new bool?(plDoc.m_blLiquefactionAnalysis);
			grpWaterTableDepth.IsEnabled = (chkSaturatedSoilAnalysis.IsChecked == true);
			chkPileZone.IsChecked = new bool?(plDoc.m_blEnablePileZone);
			grpPileZone.IsEnabled = (chkPileZone.IsChecked == true);
			chkPileZoneTopLayerSameAsSoil.IsChecked = new bool?(plDoc.m_blTopLayerSameAsSoil_PileZone);
			chkInterfacingLayer.IsChecked = new bool?(plDoc.m_blEnableInterfacingLayer);
			grpInterfacingLayer.IsEnabled = (chkInterfacingLayer.IsChecked == true);
			chkInterfacingLayerTopLayerSameAsSoil.IsChecked = new bool?(plDoc.m_blTopLayerSameAsSoil_InterfacingLayer);
			chkOutermostZone.IsChecked = new bool?(plDoc.m_blEnableOutermostZone);
			grpOutermostZone.IsEnabled = (chkOutermostZone.IsChecked == true);
			chkOutermostZoneTopLayerSameAsSoil.IsChecked = new bool?(plDoc.m_blTopLayerSameAsSoil_OutermostZone);
			chkPiledRaft.IsChecked = new bool?(plDoc.m_blEnablePiledRaft);
			grpPiledRaft.IsEnabled = (chkPiledRaft.IsChecked == true);
			chkTensionCutoff.IsChecked = new bool?(plDoc.m_blActivateTensionCutoff);
			// These overwrite the constructor's placeholder text with the document values.
			// ToString and double.Parse both use the current culture, so the round trip matches.
			soilParametersData.WaterTableDepth = plDoc.m_dbWaterTableDepth.ToString();
			soilParametersData.InterfacingLayerThickness = plDoc.m_dbInterfacingLayerThickness.ToString();
			soilParametersData.OutermostZoneThickness = plDoc.m_dbOutermostZoneThickness.ToString();
			// Unit code 0 gives metres and 1 gives feet. Any other code leaves the unit label
			// empty.
			string text = "";
			if (plDoc.m_intUnit == 0)
			{
				text = "[m]";
			}
			else
			{
				if (plDoc.m_intUnit == 1)
				{
					text = "[ft]";
				}
			}
			// Column index 1 is the height column. That is the same index
			// dgSoilStrata_CellEditEnding checks before parsing.
			dgSoilStrata.Columns[1].Header = "Length " + text;
			lblWaterTableDepthUnit.Content = text;
			lblOutermostZoneThicknessUnit.Content = text;
			m_blLoaded = true;
		}

		/// <summary>
		/// Copies every working array into plDoc's arrays element by element, up to the model size.
		/// It then copies layer types and heights up to the maximum layer count, followed by the
		/// zone soil types and piled-raft extents. plDoc's arrays must be at least as long as these
		/// bounds.
		/// </summary>
		private void CopySoilPropertiesToDoc()
		{
			for (int i = 0; i < m_intOpenSeesPLModelSize; i++)
			{
				plDoc.m_USand1A_Rho[i] = m_USand1A_Rho[i];
				plDoc.m_USand1A_RefPress[i] = m_USand1A_RefPress[i];
				plDoc.m_USand1A_PressDependCoeff[i] = m_USand1A_PressDependCoeff[i];
				plDoc.m_USand1A_Gmax[i] = m_USand1A_Gmax[i];
				plDoc.m_USand1A_Bmax[i] = m_USand1A_Bmax[i];
				plDoc.m_USand1A_Rmax[i] = m_USand1A_Rmax[i];
				plDoc.m_USand1A_FrictionAngle[i] = m_USand1A_FrictionAngle[i];
				plDoc.m_USand1A_Cohesion[i] = m_USand1A_Cohesion[i];
				plDoc.m_USand1A_FluidRho[i] = m_USand1A_FluidRho[i];
				plDoc.m_USand1A_FluidBulk[i] = m_USand1A_FluidBulk[i];
				plDoc.m_USand1A_HoriPerm[i] = m_USand1A_HoriPerm[i];
				plDoc.m_USand1A_VertPerm[i] = m_USand1A_VertPerm[i];
				plDoc.m_USand1A_PTAngle[i] = m_USand1A_PTAngle[i];
				plDoc.m_USand1A_c1[i] = m_USand1A_c1[i];
				plDoc.m_USand1A_d1[i] = m_USand1A_d1[i];
				plDoc.m_USand1A_d2[i] = m_USand1A_d2[i];
				plDoc.m_USand1A_y1[i] = m_USand1A_y1[i];
				plDoc.m_USand1A_y2[i] = m_USand1A_y2[i];
				plDoc.m_USand1A_y3[i] = m_USand1A_y3[i];
				plDoc.m_USand1A_ActivateUBackbone[i] = m_USand1A_ActivateUBackbone[i];
				plDoc.m_USand1A_ModulusReductionCurve[i] = m_USand1A_ModulusReductionCurve[i];
				plDoc.m_USand1A_NYS[i] = m_USand1A_NYS[i];
				plDoc.m_USand1B_Rho[i] = m_USand1B_Rho[i];
				plDoc.m_USand1B_RefPress[i] = m_USand1B_RefPress[i];
				plDoc.m_USand1B_Vs[i] = m_USand1B_Vs[i];
				plDoc.m_USand1B_PressDependCoeff[i] = m_USand1B_PressDependCoeff[i];
				plDoc.m_USand1B_PoissonsRatio[i] = m_USand1B_PoissonsRatio[i];
				plDoc.m_USand1B_Cohesion[i] = m_USand1B_Cohesion[i];
				plDoc.m_USand1B_FrictionAngle[i] = m_USand1B_FrictionAngle[i];
				plDoc.m_USand1B_Rmax[i] = m_USand1B_Rmax[i];
				plDoc.m_USand1B_NYS[i] = m_USand1B_NYS[i];
				plDoc.m_UClay1_Rho[i] = m_UClay1_Rho[i];
				plDoc.m_UClay1_RefPress[i] = m_UClay1_RefPress[i];
				plDoc.m_UClay1_PressDependCoeff[i] = m_UClay1_PressDependCoeff[i];
				plDoc.m_UClay1_Gmax[i] = m_UClay1_Gmax[i];
				plDoc.m_UClay1_Bmax[i] = m_UClay1_Bmax[i];
				plDoc.m_UClay1_Rmax[i] = m_UClay1_Rmax[i];
				plDoc.m_UClay1_FrictionAngle[i] = m_UClay1_FrictionAngle[i];
				plDoc.m_UClay1_Cohesion[i] = m_UClay1_Cohesion[i];
				plDoc.m_UClay1_FluidRho[i] = m_UClay1_FluidRho[i];
				plDoc.m_UClay1_FluidBulk[i] = m_UClay1_FluidBulk[i];
				plDoc.m_UClay1_HoriPerm[i] = m_UClay1_HoriPerm[i];
				plDoc.m_UClay1_VertPerm[i] = m_UClay1_VertPerm[i];
				plDoc.m_UClay1_ActivateUBackbone[i] = m_UClay1_ActivateUBackbone[i];
				plDoc.m_UClay1_ModulusReductionCurve[i] = m_UClay1_ModulusReductionCurve[i];
				plDoc.m_UClay1_NYS[i] = m_UClay1_NYS[i];
				plDoc.m_UClay2_Rho[i] = m_UClay2_Rho[i];
				plDoc.m_UClay2_Vs[i] = m_UClay2_Vs[i];
				plDoc.m_UClay2_PoissonsRatio[i] = m_UClay2_PoissonsRatio[i];
				plDoc.m_UClay2_Cohesion[i] = m_UClay2_Cohesion[i];
				plDoc.m_UClay2_Rmax[i] = m_UClay2_Rmax[i];
				plDoc.m_UClay2_NYS[i] = m_UClay2_NYS[i];
				plDoc.m_USand2A_Rho[i] = m_USand2A_Rho[i];
				plDoc.m_USand2A_RefPress[i] = m_USand2A_RefPress[i];
				plDoc.m_USand2A_PressDependCoeff[i] = m_USand2A_PressDependCoeff[i];
				plDoc.m_USand2A_Gmax[i] = m_USand2A_Gmax[i];
				plDoc.m_USand2A_Bmax[i] = m_USand2A_Bmax[i];
				plDoc.m_USand2A_Rmax[i] = m_USand2A_Rmax[i];
				plDoc.m_USand2A_FrictionAngle[i] = m_USand2A_FrictionAngle[i];
				plDoc.m_USand2A_Cohesion[i] = m_USand2A_Cohesion[i];
				plDoc.m_USand2A_FluidRho[i] = m_USand2A_FluidRho[i];
				plDoc.m_USand2A_FluidBulk[i] = m_USand2A_FluidBulk[i];
				plDoc.m_USand2A_HoriPerm[i] = m_USand2A_HoriPerm[i];
				plDoc.m_USand2A_VertPerm[i] = m_USand2A_VertPerm[i];
				plDoc.m_USand2A_PTAngle[i] = m_USand2A_PTAngle[i];
				plDoc.m_USand2A_c1[i] = m_USand2A_c1[i];
				plDoc.m_USand2A_c3[i] = m_USand2A_c3[i];
				plDoc.m_USand2A_d1[i] = m_USand2A_d1[i];
				plDoc.m_USand2A_d3[i] = m_USand2A_d3[i];
				plDoc.m_USand2A_ActivateUBackbone[i] = m_USand2A_ActivateUBackbone[i];
				plDoc.m_USand2A_ModulusReductionCurve[i] = m_USand2A_ModulusReductionCurve[i];
				plDoc.m_USand2A_NYS[i] = m_USand2A_NYS[i];
				plDoc.m_USand2A_c2[i] = m_USand2A_c2[i];
				plDoc.m_USand2A_d2[i] = m_USand2A_d2[i];
				plDoc.m_USand2A_Advanced[i] = m_USand2A_Advanced[i];
				plDoc.m_USand2A_AdvancedPar_dTmax[i] = m_USand2A_AdvancedPar_dTmax[i];
				plDoc.m_USand2A_AdvancedPar_vVucetic[i] = m_USand2A_AdvancedPar_vVucetic[i];
				plDoc.m_USand2A_AdvancedPar_ContractionRule2[i] = m_USand2A_AdvancedPar_ContractionRule2[i];
				plDoc.m_USand2A_AdvancedPar_peakShear[i] = m_USand2A_AdvancedPar_peakShear[i];
				plDoc.m_USand2A_AdvancedPar_ResidualShear[i] = m_USand2A_AdvancedPar_ResidualShear[i];
				plDoc.m_USand2B_Rho[i] = m_USand2B_Rho[i];
				plDoc.m_USand2B_RefPress[i] = m_USand2B_RefPress[i];
				plDoc.m_USand2B_Vs[i] = m_USand2B_Vs[i];
				plDoc.m_USand2B_PressDependCoeff[i] = m_USand2B_PressDependCoeff[i];
				plDoc.m_USand2B_PoissonsRatio[i] = m_USand2B_PoissonsRatio[i];
				plDoc.m_USand2B_Cohesion[i] = m_USand2B_Cohesion[i];
				plDoc.m_USand2B_FrictionAngle[i] = m_USand2B_FrictionAngle[i];
				plDoc.m_USand2B_Rmax[i] = m_USand2B_Rmax[i];
				plDoc.m_USand2B_NYS[i] = m_USand2B_NYS[i];
				plDoc.m_USand1B_Gmax[i] = m_USand1B_Gmax[i];
				plDoc.m_USand1B_Bmax[i] = m_USand1B_Bmax[i];
				plDoc.m_UClay2_Gmax[i] = m_UClay2_Gmax[i];
				plDoc.m_UClay2_Bmax[i] = m_UClay2_Bmax[i];
				plDoc.m_USand2B_Gmax[i] = m_USand2B_Gmax[i];
				plDoc.m_USand2B_Bmax[i] = m_USand2B_Bmax[i];
				plDoc.m_builtinSand_Cohesion[i] = m_builtinSand_Cohesion[i];
			}
			// Layer types come from m_intSoilLayerTypes, which only the soil combo handler
			// updates, not from the grid rows.
			for (int i = 0; i < m_intMaximumNumberOfLayers; i++)
			{
				plDoc.m_intSoilLayerTypes[i] = m_intSoilLayerTypes[i];
				plDoc.m_dbSoilLayerHeights[i] = m_dbSoilLayerHeights[i];
			}
			plDoc.m_intPileAreaSoilType = m_intPileAreaSoilType;
			plDoc.m_intInterfacingLayerSoilType = m_intInterfacingLayerSoilType;
			plDoc.m_intOutermostZoneSoilType = m_intOutermostZoneSoilType;
			plDoc.m_intPiledRaftSoilLayerType = m_intPiledRaftSoilLayerType;
			plDoc.m_dbPiledRaftCapLongExtent = m_dbPiledRaftCapLongExtent;
			plDoc.m_dbPiledRaftCapTranExtent = m_dbPiledRaftCapTranExtent;
			plDoc.m_dbPiledRaftSoilLongExtent = m_dbPiledRaftSoilLongExtent;
			plDoc.m_dbPiledRaftSoilTranExtent = m_dbPiledRaftSoilTranExtent;
		}

		/// <summary>
		/// Mirrors CopySoilPropertiesToDoc in the opposite direction. The working arrays must
		/// already be allocated at the model size and layer count, which Window_Loaded does just
		/// before calling it.
		/// </summary>
		private void CopySoilPropertiesFromDoc()
		{
			for (int i = 0; i < m_intOpenSeesPLModelSize; i++)
			{
				m_USand1A_Rho[i] = plDoc.m_USand1A_Rho[i];
				m_USand1A_RefPress[i] = plDoc.m_USand1A_RefPress[i];
				m_USand1A_PressDependCoeff[i] = plDoc.m_USand1A_PressDependCoeff[i];
				m_USand1A_Gmax[i] = plDoc.m_USand1A_Gmax[i];
				m_USand1A_Bmax[i] = plDoc.m_USand1A_Bmax[i];
				m_USand1A_Rmax[i] = plDoc.m_USand1A_Rmax[i];
				m_USand1A_FrictionAngle[i] = plDoc.m_USand1A_FrictionAngle[i];
				m_USand1A_Cohesion[i] = plDoc.m_USand1A_Cohesion[i];
				m_USand1A_FluidRho[i] = plDoc.m_USand1A_FluidRho[i];
				m_USand1A_FluidBulk[i] = plDoc.m_USand1A_FluidBulk[i];
				m_USand1A_HoriPerm[i] = plDoc.m_USand1A_HoriPerm[i];
				m_USand1A_VertPerm[i] = plDoc.m_USand1A_VertPerm[i];
				m_USand1A_PTAngle[i] = plDoc.m_USand1A_PTAngle[i];
				m_USand1A_c1[i] = plDoc.m_USand1A_c1[i];
				m_USand1A_d1[i] = plDoc.m_USand1A_d1[i];
				m_USand1A_d2[i] = plDoc.m_USand1A_d2[i];
				m_USand1A_y1[i] = plDoc.m_USand1A_y1[i];
				m_USand1A_y2[i] = plDoc.m_USand1A_y2[i];
				m_USand1A_y3[i] = plDoc.m_USand1A_y3[i];
				m_USand1A_ActivateUBackbone[i] = plDoc.m_USand1A_ActivateUBackbone[i];
				m_USand1A_ModulusReductionCurve[i] = plDoc.m_USand1A_ModulusReductionCurve[i];
				m_USand1A_NYS[i] = plDoc.m_USand1A_NYS[i];
				m_USand1B_Rho[i] = plDoc.m_USand1B_Rho[i];
				m_USand1B_RefPress[i] = plDoc.m_USand1B_RefPress[i];
				m_USand1B_Vs[i] = plDoc.m_USand1B_Vs[i];
				m_USand1B_PressDependCoeff[i] = plDoc.m_USand1B_PressDependCoeff[i];
				m_USand1B_PoissonsRatio[i] = plDoc.m_USand1B_PoissonsRatio[i];
				m_USand1B_Cohesion[i] = plDoc.m_USand1B_Cohesion[i];
				m_USand1B_FrictionAngle[i] = plDoc.m_USand1B_FrictionAngle[i];
				m_USand1B_Rmax[i] = plDoc.m_USand1B_Rmax[i];
				m_USand1B_NYS[i] = plDoc.m_USand1B_NYS[i];
				m_UClay1_Rho[i] = plDoc.m_UClay1_Rho[i];
				m_UClay1_RefPress[i] = plDoc.m_UClay1_RefPress[i];
				m_UClay1_PressDependCoeff[i] = plDoc.m_UClay1_PressDependCoeff[i];
				m_UClay1_Gmax[i] = plDoc.m_UClay1_Gmax[i];
				m_UClay1_Bmax[i] = plDoc.m_UClay1_Bmax[i];
				m_UClay1_Rmax[i] = plDoc.m_UClay1_Rmax[i];
				m_UClay1_FrictionAngle[i] = plDoc.m_UClay1_FrictionAngle[i];
				m_UClay1_Cohesion[i] = plDoc.m_UClay1_Cohesion[i];
				m_UClay1_FluidRho[i] = plDoc.m_UClay1_FluidRho[i];
				m_UClay1_FluidBulk[i] = plDoc.m_UClay1_FluidBulk[i];
				m_UClay1_HoriPerm[i] = plDoc.m_UClay1_HoriPerm[i];
				m_UClay1_VertPerm[i] = plDoc.m_UClay1_VertPerm[i];
				m_UClay1_ActivateUBackbone[i] = plDoc.m_UClay1_ActivateUBackbone[i];
				m_UClay1_ModulusReductionCurve[i] = plDoc.m_UClay1_ModulusReductionCurve[i];
				m_UClay1_NYS[i] = plDoc.m_UClay1_NYS[i];
				m_UClay2_Rho[i] = plDoc.m_UClay2_Rho[i];
				m_UClay2_Vs[i] = plDoc.m_UClay2_Vs[i];
				m_UClay2_PoissonsRatio[i] = plDoc.m_UClay2_PoissonsRatio[i];
				m_UClay2_Cohesion[i] = plDoc.m_UClay2_Cohesion[i];
				m_UClay2_Rmax[i] = plDoc.m_UClay2_Rmax[i];
				m_UClay2_NYS[i] = plDoc.m_UClay2_NYS[i];
				m_USand2A_Rho[i] = plDoc.m_USand2A_Rho[i];
				m_USand2A_RefPress[i] = plDoc.m_USand2A_RefPress[i];
				m_USand2A_PressDependCoeff[i] = plDoc.m_USand2A_PressDependCoeff[i];
				m_USand2A_Gmax[i] = plDoc.m_USand2A_Gmax[i];
				m_USand2A_Bmax[i] = plDoc.m_USand2A_Bmax[i];
				m_USand2A_Rmax[i] = plDoc.m_USand2A_Rmax[i];
				m_USand2A_FrictionAngle[i] = plDoc.m_USand2A_FrictionAngle[i];
				m_USand2A_Cohesion[i] = plDoc.m_USand2A_Cohesion[i];
				m_USand2A_FluidRho[i] = plDoc.m_USand2A_FluidRho[i];
				m_USand2A_FluidBulk[i] = plDoc.m_USand2A_FluidBulk[i];
				m_USand2A_HoriPerm[i] = plDoc.m_USand2A_HoriPerm[i];
				m_USand2A_VertPerm[i] = plDoc.m_USand2A_VertPerm[i];
				m_USand2A_PTAngle[i] = plDoc.m_USand2A_PTAngle[i];
				m_USand2A_c1[i] = plDoc.m_USand2A_c1[i];
				m_USand2A_c3[i] = plDoc.m_USand2A_c3[i];
				m_USand2A_d1[i] = plDoc.m_USand2A_d1[i];
				m_USand2A_d3[i] = plDoc.m_USand2A_d3[i];
				m_USand2A_ActivateUBackbone[i] = plDoc.m_USand2A_ActivateUBackbone[i];
				m_USand2A_ModulusReductionCurve[i] = plDoc.m_USand2A_ModulusReductionCurve[i];
				m_USand2A_NYS[i] = plDoc.m_USand2A_NYS[i];
				m_USand2A_c2[i] = plDoc.m_USand2A_c2[i];
				m_USand2A_d2[i] = plDoc.m_USand2A_d2[i];
				m_USand2A_Advanced[i] = plDoc.m_USand2A_Advanced[i];
				m_USand2A_AdvancedPar_dTmax[i] = plDoc.m_USand2A_AdvancedPar_dTmax[i];
				m_USand2A_AdvancedPar_vVucetic[i] = plDoc.m_USand2A_AdvancedPar_vVucetic[i];
				m_USand2A_AdvancedPar_ContractionRule2[i] = plDoc.m_USand2A_AdvancedPar_ContractionRule2[i];
				m_USand2A_AdvancedPar_peakShear[i] = plDoc.m_USand2A_AdvancedPar_peakShear[i];
				m_USand2A_AdvancedPar_ResidualShear[i] = plDoc.m_USand2A_AdvancedPar_ResidualShear[i];
				m_USand2B_Rho[i] = plDoc.m_USand2B_Rho[i];
				m_USand2B_RefPress[i] = plDoc.m_USand2B_RefPress[i];
				m_USand2B_Vs[i] = plDoc.m_USand2B_Vs[i];
				m_USand2B_PressDependCoeff[i] = plDoc.m_USand2B_PressDependCoeff[i];
				m_USand2B_PoissonsRatio[i] = plDoc.m_USand2B_PoissonsRatio[i];
				m_USand2B_Cohesion[i] = plDoc.m_USand2B_Cohesion[i];
				m_USand2B_FrictionAngle[i] = plDoc.m_USand2B_FrictionAngle[i];
				m_USand2B_Rmax[i] = plDoc.m_USand2B_Rmax[i];
				m_USand2B_NYS[i] = plDoc.m_USand2B_NYS[i];
				m_USand1B_Gmax[i] = plDoc.m_USand1B_Gmax[i];
				m_USand1B_Bmax[i] = plDoc.m_USand1B_Bmax[i];
				m_UClay2_Gmax[i] = plDoc.m_UClay2_Gmax[i];
				m_UClay2_Bmax[i] = plDoc.m_UClay2_Bmax[i];
				m_USand2B_Gmax[i] = plDoc.m_USand2B_Gmax[i];
				m_USand2B_Bmax[i] = plDoc.m_USand2B_Bmax[i];
				m_builtinSand_Cohesion[i] = plDoc.m_builtinSand_Cohesion[i];
			}
			for (int i = 0; i < m_intMaximumNumberOfLayers; i++)
			{
				m_intSoilLayerTypes[i] = plDoc.m_intSoilLayerTypes[i];
				m_dbSoilLayerHeights[i] = plDoc.m_dbSoilLayerHeights[i];
			}
			m_intPileAreaSoilType = plDoc.m_intPileAreaSoilType;
			m_intInterfacingLayerSoilType = plDoc.m_intInterfacingLayerSoilType;
			m_intOutermostZoneSoilType = plDoc.m_intOutermostZoneSoilType;
			m_intPiledRaftSoilLayerType = plDoc.m_intPiledRaftSoilLayerType;
			m_dbPiledRaftCapLongExtent = plDoc.m_dbPiledRaftCapLongExtent;
			m_dbPiledRaftCapTranExtent = plDoc.m_dbPiledRaftCapTranExtent;
			m_dbPiledRaftSoilLongExtent = plDoc.m_dbPiledRaftSoilLongExtent;
			m_dbPiledRaftSoilTranExtent = plDoc.m_dbPiledRaftSoilTranExtent;
		}

		/// <summary>
		/// Each zone checkbox toggles the enable state of its own group and marks the dialog as
		/// changed so Apply can be used.
		/// </summary>
		private void chkSaturatedSoilAnalysis_Click(object sender, RoutedEventArgs e)
		{
			grpWaterTableDepth.IsEnabled = (chkSaturatedSoilAnalysis.IsChecked == true);
			soilParametersData.EnableApply = true;
		}

		private void chkPileZone_Click(object sender, RoutedEventArgs e)
		{
			grpPileZone.IsEnabled = (chkPileZone.IsChecked == true);
			soilParametersData.EnableApply = true;
		}

		/// <summary>
		/// Opens the material selector for the pile zone. It passes tag 100 and the zone's current
		/// soil type index, and this window as soilParameters. The interfacing layer, outermost
		/// zone and piled raft buttons use tags 101, 102 and 103.
		/// </summary>
		private void btnPileZoneProperties_Click(object sender, RoutedEventArgs e)
		{
			new SoilMaterialSelector
			{
				plDoc = plDoc,
				m_intMatTag = 100,
				soilParameters = this,
				m_intMatIndex = m_intPileAreaSoilType
			}.ShowDialog();
		}

		private void chkPileZoneTopLayerSameAsSoil_Click(object sender, RoutedEventArgs e)
		{
			soilParametersData.EnableApply = true;
		}

		private void chkInterfacingLayer_Click(object sender, RoutedEventArgs e)
		{
			grpInterfacingLayer.IsEnabled = (chkInterfacingLayer.IsChecked == true);
			soilParametersData.EnableApply = true;
		}

		private void btnInterfacingLayerProperties_Click(object sender, RoutedEventArgs e)
		{
			new SoilMaterialSelector
			{
				plDoc = plDoc,
				m_intMatTag = 101,
				soilParameters = this,
				m_intMatIndex = m_intInterfacingLayerSoilType
			}.ShowDialog();
		}

		private void chkInterfacingLayerTopLayerSameAsSoil_Click(object sender, RoutedEventArgs e)
		{
			soilParametersData.EnableApply = true;
		}

		private void chkOutermostZone_Click(object sender, RoutedEventArgs e)
		{
			grpOutermostZone.IsEnabled = (chkOutermostZone.IsChecked == true);
			soilParametersData.EnableApply = true;
		}

		private void btnOutermostZoneProperties_Click(object sender, RoutedEventArgs e)
		{
			new SoilMaterialSelector
			{
				plDoc = plDoc,
				m_intMatTag = 102,
				soilParameters = this,
				m_intMatIndex = m_intOutermostZoneSoilType
			}.ShowDialog();
		}

		private void chkOutermostZoneTopLayerSameAsSoil_Click(object sender, RoutedEventArgs e)
		{
			soilParametersData.EnableApply = true;
		}

		private void chkPiledRaft_Click(object sender, RoutedEventArgs e)
		{
			grpPiledRaft.IsEnabled = (chkPiledRaft.IsChecked == true);
			soilParametersData.EnableApply = true;
		}

		private void btnPiledRaftProperties_Click(object sender, RoutedEventArgs e)
		{
			new SoilMaterialSelector
			{
				plDoc = plDoc,
				m_intMatTag = 103,
				soilParameters = this,
				m_intMatIndex = m_intPiledRaftSoilLayerType
			}.ShowDialog();
		}

		/// <summary>
		/// Its state is read only by UItoData. The click itself changes nothing.
		/// </summary>
		private void chkTensionCutoff_Click(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Validates an edited grid cell before it is committed. For the height column (display
		/// index 1), text that fails to parse or a negative value shows a message and cancels the
		/// edit. Example: "-2" is rejected, while "0" is accepted and marks the end of the strata.
		/// Any accepted edit enables Apply.
		/// </summary>
		private void dgSoilStrata_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
		{
			if (!m_blLoaded)
			{
				return;
			}
			TextBox textBox = e.EditingElement as TextBox;
			string text = textBox.Text;
			double num = 0.0;
			int index = e.Row.GetIndex();
			int displayIndex = e.Column.DisplayIndex;
			if (displayIndex == 1)
			{
				try
				{
					num = double.Parse(text);
				}
				catch (Exception)
				{
					MessageBox.Show("Invalid input! Please try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
					e.Cancel = true;
					return;
				}
				if (num < 0.0)
				{
					MessageBox.Show("Invalid input! Please try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
					e.Cancel = true;
					return;
				}
			}
			soilParametersData.EnableApply = true;
		}

		/// <summary>
		/// Opens the parameter editor that matches the selected row's soil number. It does nothing
		/// before load completes or when no row is selected.
		/// </summary>
		private void btnSoilMaterialProperties_Click(object sender, RoutedEventArgs e)
		{
			if (!m_blLoaded)
			{
				return;
			}
			int selectedIndex = dgSoilStrata.SelectedIndex;
			if (selectedIndex < 0)
			{
				return;
			}
			int num = selectedIndex + 1;
			int soilNo = soilParametersData.soilStrataData[selectedIndex].SoilNo;
			// Soil numbers 18 to 23 map to layer-specific editors, and these receive the row index
			// as m_id. Example: the third row (index 2) with soil 22 opens USand2A with m_id 2.
			// Numbers 19 and 23 share USandB and are told apart by m_intTag 0 or 1.
			switch (soilNo)
			{
			case 18:
				new USand1A
				{
					plDoc = plDoc,
					soilParameters = this,
					Owner = this,
					m_id = num - 1
				}.ShowDialog();
				return;
			case 19:
				new USandB
				{
					plDoc = plDoc,
					soilParameters = this,
					Owner = this,
					m_intTag = 0,
					m_id = num - 1
				}.ShowDialog();
				return;
			case 20:
				new UClay1
				{
					plDoc = plDoc,
					soilParameters = this,
					Owner = this,
					m_id = num - 1
				}.ShowDialog();
				return;
			case 21:
				new UClay2
				{
					plDoc = plDoc,
					soilParameters = this,
					Owner = this,
					m_id = num - 1
				}.ShowDialog();
				return;
			case 22:
				new USand2A
				{
					plDoc = plDoc,
					soilParameters = this,
					Owner = this,
					m_id = num - 1
				}.ShowDialog();
				return;
			case 23:
				new USandB
				{
					plDoc = plDoc,
					soilParameters = this,
					Owner = this,
					m_intTag = 1,
					m_id = num - 1
				}.ShowDialog();
				return;
			default:
				// Built-in materials are identified by material index rather than by row. Numbers
				// 0 to 14 open BuiltinSand with m_id equal to the soil number. Numbers 15 to 17
				// open BuiltinClay with the offset removed, so 16 gives m_id 1. Any other number
				// opens nothing.
				if (soilNo >= 0 && soilNo < 15)
				{
					new BuiltinSand
					{
						plDoc = plDoc,
						soilParameters = this,
						Owner = this,
						Title = soilParametersData.soilStrataData[selectedIndex].SoilMatTitle,
						m_id = soilNo
					}.ShowDialog();
					return;
				}
				else if (soilNo >= 15 && soilNo < 18)
				{
					new BuiltinClay
					{
						plDoc = plDoc,
						soilParameters = this,
						Owner = this,
						Title = soilParametersData.soilStrataData[selectedIndex].SoilMatTitle,
						m_id = soilNo - 15
					}.ShowDialog();
				}
				return;
			}
		}

		/// <summary>
		/// Copies the selected row's SoilNo into m_intSoilLayerTypes at that row's index and
		/// enables Apply. This is the only path by which a soil type chosen in the grid reaches
		/// plDoc. It is ignored until load completes and when no row is selected.
		/// </summary>
		private void cboSoilNo_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!m_blLoaded)
			{
				return;
			}
			int selectedIndex = dgSoilStrata.SelectedIndex;
			if (selectedIndex < 0)
			{
				return;
			}
			int num = selectedIndex + 1;
			int soilNo = soilParametersData.soilStrataData[selectedIndex].SoilNo;
			if (num < 1)
			{
				return;
			}
			m_intSoilLayerTypes[num - 1] = soilNo;
			soilParametersData.EnableApply = true;
		}

		/// <summary>
		/// Opens the piled-raft extents dialog modally, owned by this window and given both this
		/// window and plDoc.
		/// </summary>
		private void btnPiledRaftExtents_Click(object sender, RoutedEventArgs e)
		{
			new PiledRaftExtents
			{
				plDoc = plDoc,
				soilParameters = this,
				Owner = this
			}.ShowDialog();
		}
	}
}
