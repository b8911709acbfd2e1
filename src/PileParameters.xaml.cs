/*
 * Dialog that edits the pile or pile group of the model document and rebuilds the finite element
 * mesh on OK. On load it copies the document's pile values into the bound data object, the
 * controls and its own section and material fields, and sets the unit labels. The section and
 * elastic dialogs it opens edit those fields through their pileParameters reference. OK checks the
 * input and writes everything back to the document with UItoData. It then marks the document
 * modified and asks the main window to redraw the mesh, and the dialog stays open if that fails.
 */
using System;
using System.Windows;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for PileParameters.xaml
    /// </summary>
    public partial class PileParameters : Window
    {
        // section and material values, edited by PileSectionProperties and PileElasticProperties
        public double m_dbPileA;
        public double m_dbPileIy;
        public double m_dbPileIz;
        public double m_dbPileJx;
        public double m_dbPileCrackedAFactor;
        public double m_dbPileCrackedIyFactor;
        public double m_dbPileCrackedIzFactor;
        public double m_dbPileCrackedJxFactor;
        public double m_dbPileE;
        public double m_dbPileG;
        public double m_dbPileRho;

        /// <summary>
        /// Bound as the window's DataContext; CheckValid treats a non-null indexer value for a
        /// field name as an error in that field.
        /// </summary>
        public PileParametersData pileParametersData;
        public OpenSeesPLMainWindow mainWindow;
        public OpenSeesPLDoc plDoc;

        public PileParameters()
        {
            InitializeComponent();

            pileParametersData = new PileParametersData();
            pileParametersData.PileDiameter = "1";
            pileParametersData.TotalPileLength = "12";
            pileParametersData.PileLengthAboveSurface = "6";
            pileParametersData.PileHeadMass = "0";
            pileParametersData.AxialLoad = "0";
            pileParametersData.NumPilesX = "3";
            pileParametersData.NumPilesY = "3";
            pileParametersData.SpacingX = "3";
            pileParametersData.SpacingY = "3";
            pileParametersData.PierHeight = "6";
            pileParametersData.EnableApply = false;
            this.DataContext = pileParametersData;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Both checks run before anything is written, so invalid input leaves the document
            // untouched.
            if (pileParametersData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            UItoData();

            // This is set before the redraw, so a failed mesh still leaves the document marked
            // modified with the new values while the dialog stays open for correction.
            plDoc.m_blIsModified = true;

            if (mainWindow.RedrawFEMesh() == false)
            {
                MessageBox.Show("Failed to create mesh! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            else
            {
                Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private bool CheckValid()
        {
            // These names must match the data object's property names; a new bound field has to be
            // added here to be checked.
            string[] names = { "PileDiameter", "TotalPileLength", "PileLengthAboveSurface", "PileHeadMass", "AxialLoad",
                               "NumPilesX", "NumPilesY", "SpacingX", "SpacingY", "PierHeight" };
            foreach (string name in names)
            {
                if (pileParametersData[name] != null || pileParametersData.Valid == false)
                {
                    return false;
                }
            }

            return true;
        }

        private void UItoData()
        {
            // Values are parsed straight from the controls, so CheckValid must pass first, because
            // Convert throws on text it can't parse.
            plDoc.m_intPileType = cboPileType.SelectedIndex;
            plDoc.m_dbPileDiameter = Convert.ToDouble(txtPileDiameter.Text);
            plDoc.m_dbTotalPileLength = Convert.ToDouble(txtTotalPileLength.Text);
            plDoc.m_dbPileHeightAboveSurface = Convert.ToDouble(txtPileLengthAboveSurface.Text);
            // The length below ground is derived, not entered: a total of 12 with 6 above the
            // surface gives 6 below.
            plDoc.m_dbPileHeightBelowSurface = plDoc.m_dbTotalPileLength - plDoc.m_dbPileHeightAboveSurface;
            plDoc.m_blFixedHead = chkFixedHead.IsChecked.Value;
            plDoc.m_dbPileHeadNodalMass = Convert.ToDouble(txtPileHeadMass.Text);
            plDoc.m_dbPileHeadForce = Convert.ToDouble(txtAxialLoad.Text);

            plDoc.m_blPileGroup = chkPileGroup.IsChecked.Value;
            plDoc.m_intNumPilesX = Convert.ToInt32(txtNumPilesX.Text);
            plDoc.m_intNumPilesY = Convert.ToInt32(txtNumPilesY.Text);
            plDoc.m_dbGroupSpacingX = Convert.ToDouble(txtSpacingX.Text);
            plDoc.m_dbGroupSpacingY = Convert.ToDouble(txtSpacingY.Text);
            plDoc.m_dbPierHeight = Convert.ToDouble(txtPierHeight.Text);

            plDoc.m_intBeamElementType = cboBeamElementType.SelectedIndex;

            // The section is recomputed from the diameter and pile type just before the copy, so
            // A, Iy, Iz and Jx sent to the document follow them whenever the diameter is positive.
            CalculateSectionProperties();
            plDoc.m_dbPileA = m_dbPileA;
            plDoc.m_dbPileIy = m_dbPileIy;
            plDoc.m_dbPileIz = m_dbPileIz;
            plDoc.m_dbPileJx = m_dbPileJx;
            plDoc.m_dbPileCrackedAFactor = m_dbPileCrackedAFactor;
            plDoc.m_dbPileCrackedIyFactor = m_dbPileCrackedIyFactor;
            plDoc.m_dbPileCrackedIzFactor = m_dbPileCrackedIyFactor;
            plDoc.m_dbPileCrackedJxFactor = m_dbPileCrackedJxFactor;
            plDoc.m_dbPileE = m_dbPileE;
            plDoc.m_dbPileG = m_dbPileG;
            plDoc.m_dbPileRou = m_dbPileRho;
        }

        // Section properties of the pile from its diameter (circular) or side width (square);
        // the diameter is in [in] for English units while A, I and J are in [ft2] and [ft4].
        private void CalculateSectionProperties()
        {
            double dbD = 0;
            // A diameter that doesn't parse, or is zero or negative, returns early and leaves the
            // earlier section values in place.
            try
            {
                dbD = Convert.ToDouble(txtPileDiameter.Text);
            }
            catch (Exception)
            {
                return;
            }
            if (dbD <= 0)
            {
                return;
            }
            if (plDoc.m_intUnit == 1)
            {
                // English diameters are entered in inches and converted to feet here, so 12 in
                // becomes 1 ft.
                dbD = dbD / 12.0;
            }

            if (cboPileType.SelectedIndex == 0)
            {
                // For a solid circle with D = 1 ft: A = 0.785 ft2, Iy = 0.0491 ft4, and Jx, the
                // polar moment, = 0.0982 ft4.
                m_dbPileA = Math.PI * dbD * dbD / 4.0;
                m_dbPileIy = Math.PI * Math.Pow(dbD, 4) / 64.0;
                m_dbPileJx = Math.PI * Math.Pow(dbD, 4) / 32.0;
            }
            else
            {
                // For a square of side D = 1 ft: A = 1 ft2, Iy = 0.0833 ft4, and Jx = 0.1406 ft4,
                // which is the torsion constant of a square rather than its polar moment.
                m_dbPileA = dbD * dbD;
                m_dbPileIy = Math.Pow(dbD, 4) / 12.0;
                m_dbPileJx = 0.1406 * Math.Pow(dbD, 4);
            }
            // Both sections are symmetric, so bending about z uses the same inertia as bending
            // about y.
            m_dbPileIz = m_dbPileIy;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can be viewed, but OK is disabled, so nothing is written back.
            btnOK.IsEnabled = !plDoc.m_blModelLocked;

            cboPileType.SelectedIndex = plDoc.m_intPileType;
            pileParametersData.PileDiameter = plDoc.m_dbPileDiameter.ToString();
            pileParametersData.TotalPileLength = plDoc.m_dbTotalPileLength.ToString();
            pileParametersData.PileLengthAboveSurface = plDoc.m_dbPileHeightAboveSurface.ToString();
            chkFixedHead.IsChecked = plDoc.m_blFixedHead;
            pileParametersData.PileHeadMass = plDoc.m_dbPileHeadNodalMass.ToString();
            pileParametersData.AxialLoad = plDoc.m_dbPileHeadForce.ToString();

            chkPileGroup.IsChecked = plDoc.m_blPileGroup;
            // The group box follows the check box, both here and in chkPileGroup_Click.
            grpPileGroup.IsEnabled = plDoc.m_blPileGroup;
            pileParametersData.NumPilesX = plDoc.m_intNumPilesX.ToString();
            pileParametersData.NumPilesY = plDoc.m_intNumPilesY.ToString();
            pileParametersData.SpacingX = plDoc.m_dbGroupSpacingX.ToString();
            pileParametersData.SpacingY = plDoc.m_dbGroupSpacingY.ToString();
            pileParametersData.PierHeight = plDoc.m_dbPierHeight.ToString();

            cboBeamElementType.SelectedIndex = plDoc.m_intBeamElementType;

            // These are working copies that the section and elastic dialogs edit. UItoData writes
            // them back only on OK, so Cancel discards those edits.
            m_dbPileA = plDoc.m_dbPileA;
            m_dbPileIy = plDoc.m_dbPileIy;
            m_dbPileIz = plDoc.m_dbPileIz;
            m_dbPileJx = plDoc.m_dbPileJx;
            m_dbPileCrackedAFactor = plDoc.m_dbPileCrackedAFactor;
            m_dbPileCrackedIyFactor = plDoc.m_dbPileCrackedIyFactor;
            m_dbPileCrackedIzFactor = plDoc.m_dbPileCrackedIzFactor;
            m_dbPileCrackedJxFactor = plDoc.m_dbPileCrackedJxFactor;
            m_dbPileE = plDoc.m_dbPileE;
            m_dbPileG = plDoc.m_dbPileG;
            m_dbPileRho = plDoc.m_dbPileRou;

            string strLength = "", strDiameter = "", strMass = "", strForce = "";
            // Unit 0 is SI; any other value gets the English labels, which match the inch-to-foot
            // conversion in CalculateSectionProperties.
            if (plDoc.m_intUnit == 0)
            {
                strLength = "[m]";
                strDiameter = "[m]";
                strMass = "[Mg]";
                strForce = "[kN]";
            }
            else
            {
                strLength = "[ft]";
                strDiameter = "[in]";
                strMass = "[lbm]";
                strForce = "[kips]";
            }
            lblPileDiameterUnit.Content = strDiameter;
            lblTotalPileLengthUnit.Content = strLength;
            lblPileLengthAboveSurfaceUnit.Content = strLength;
            lblPileHeadMassUnit.Content = strMass;
            lblAxialLoadUnit.Content = strForce;
            lblPierHeightUnit.Content = strLength;
        }

        private void chkPileGroup_Click(object sender, RoutedEventArgs e)
        {
            grpPileGroup.IsEnabled = (chkPileGroup.IsChecked == true);
        }

        private void btnSectionProperties_Click(object sender, RoutedEventArgs e)
        {
            // Recomputes from the diameter currently typed, so the section dialog shows values for
            // input that isn't saved yet.
            CalculateSectionProperties();

            PileSectionProperties pileSectionProperties = new PileSectionProperties();
            pileSectionProperties.pileParameters = this;
            pileSectionProperties.plDoc = plDoc;
            pileSectionProperties.Owner = this;
            pileSectionProperties.ShowDialog();
        }

        private void btnElasticProperties_Click(object sender, RoutedEventArgs e)
        {
            // The elastic dialog works on this window's fields; nothing reaches the document until
            // OK.
            PileElasticProperties pileElasticProperties = new PileElasticProperties();
            pileElasticProperties.pileParameters = this;
            pileElasticProperties.plDoc = plDoc;
            pileElasticProperties.Owner = this;
            pileElasticProperties.ShowDialog();
        }
    }
}
