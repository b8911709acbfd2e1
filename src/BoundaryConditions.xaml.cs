/*
 * Dialog for viewing and editing the document's boundary-condition settings. Window_Loaded copies
 * values from plDoc into the controls and fields, OK writes them back through UItoData, marks the
 * document modified and redraws the mesh, and Cancel closes without writing anything. Choosing
 * bedrock option 4 opens the URock dialog, which is given this window and plDoc.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace OpenSeesPL
{
	/// <summary>
	/// Interaction logic for BoundaryConditions.xaml
	/// </summary>
	public partial class BoundaryConditions : Window
	{
		public BoundaryConditionsData boundaryConditionsData;
		/// <summary>
		/// Window-side copies of the document's Urock settings, loaded in Window_Loaded and written
		/// back unchanged by UItoData rather than read from controls.
		/// </summary>
		public bool m_blUrockAsBottom;

		public double m_dbUrockMassDensity;
		public double m_dbUrockShearWaveVelocity;

		public OpenSeesPLMainWindow mainWindow;
		public OpenSeesPLDoc plDoc;

		public BoundaryConditions()
		{
			InitializeComponent();
			
			boundaryConditionsData = new BoundaryConditionsData();
			boundaryConditionsData.Unused = 0;
			// Unused already holds 0, so the assignment above raises no change notification, and
			// Apply starts disabled.
			boundaryConditionsData.EnableApply = false;
			this.DataContext = boundaryConditionsData;
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			UItoData();
			plDoc.m_blIsModified = true;
			mainWindow.RedrawFEMesh();
			Close();
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void UItoData()
		{
			if (!plDoc.m_blShearBeamAnalysis)
			{
				// Skipped for shear-beam analysis, where Window_Loaded forces the combo box to
				// index 0 and disables it, so the stored type is kept.
				plDoc.m_intBoundaryConditionType = cboBoundaryConditionType.SelectedIndex;
			}
			plDoc.m_intBedrock = cboBedrockType.SelectedIndex;

			plDoc.m_blFixedVert = chkFixedVert.IsChecked.Value;
			plDoc.m_blFixedVertGrav = chkFixedVertGrav.IsChecked.Value;
			plDoc.m_blUrockAsBottom = m_blUrockAsBottom;
			plDoc.m_dbUrockMassDensity = m_dbUrockMassDensity;
			plDoc.m_dbUrockShearWaveVelocity = m_dbUrockShearWaveVelocity;

			plDoc.m_blImperviousGroundSurface = chkImperviousSurface.IsChecked.Value;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// A locked model can still be viewed, but OK, the only path that writes back to the
			// document, is disabled.
			btnOK.IsEnabled = !plDoc.m_blModelLocked;

			if (plDoc.m_intVersion != plDoc.m_intUNRESTRICTED_FULL_VERSION_VERSION_NUMBER)
			{
				pnlShearBeam.Visibility = System.Windows.Visibility.Hidden;
				pnlShearBeam.Visibility = System.Windows.Visibility.Collapsed;
			}

			pnlShearBeam.IsEnabled = false;

			chkImperviousSurface.IsChecked = plDoc.m_blImperviousGroundSurface;

			if (plDoc.m_blShearBeamAnalysis)
			{
				cboBoundaryConditionType.IsEnabled = false;
				cboBoundaryConditionType.SelectedIndex = 0;
				// The shear-beam panel is enabled only when both shear-beam and liquefaction
				// analysis are on.
				if (plDoc.m_blLiquefactionAnalysis)
				{
					pnlShearBeam.IsEnabled = true;
				}
			}
			else
			{
				cboBoundaryConditionType.SelectedIndex = plDoc.m_intBoundaryConditionType;
			}
			cboBedrockType.SelectedIndex = plDoc.m_intBedrock;
			chkFixedVert.IsChecked = plDoc.m_blFixedVert;
			chkFixedVertGrav.IsChecked = plDoc.m_blFixedVertGrav;
			m_blUrockAsBottom = plDoc.m_blUrockAsBottom;
			m_dbUrockMassDensity = plDoc.m_dbUrockMassDensity;
			m_dbUrockShearWaveVelocity = plDoc.m_dbUrockShearWaveVelocity;
		}

		private void cboBedrockType_DropDownClosed(object sender, EventArgs e)
		{
			// Index 4 is the bedrock choice that needs the extra Urock input dialog.
			if (cboBedrockType.SelectedIndex == 4)
			{
				URock uRock = new URock();
				uRock.boundaryConditions = this;
				uRock.plDoc = plDoc;
				uRock.Owner = this;
				uRock.ShowDialog();
			}
		}
	}
}
