/*
 * Edits one U-Clay2 soil entry, chosen by m_id, in a WPF dialog bound to a UClay2Data view model.
 * Window_Loaded fills the view model from slot m_id of soilParameters' arrays and sets the title
 * and unit labels. OK validates both the bound strings and the raw text boxes, then UItoData
 * stores the inputs, derives Gmax and Bmax, and marks special zones with soil type 21. The
 * Backbone and Stress-Strain buttons derive G and K the same way, open a sub-dialog with them, and
 * on acceptance turn its G and K back into velocity and Poisson's ratio.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace OpenSeesPL
{
    /// <summary>
    ///     Interaction logic for UClay2.xaml
    /// </summary>
    public partial class UClay2 : Window
    {
        /// <summary>
        /// Index into every m_UClay2_ array: below 100 a soil layer, shown as layer m_id + 1; 100
        /// to 103 the pile zone, interfacing layer, outermost zone and piled raft zone.
        /// </summary>
        public int m_id;

        /// <summary>
        /// Read for the lock flag in Window_Loaded before being reassigned from soilParameters, so
        /// it must already be set when the window loads; the button handlers read its unit setting.
        /// </summary>
        public OpenSeesPLDoc plDoc;
        public SoilParameters soilParameters;
        public UClay2Data uClay2Data;

        public UClay2()
        {
            InitializeComponent();

            // Starting values only; Window_Loaded replaces all six with the stored values for slot
            // m_id.
            uClay2Data = new UClay2Data();
            uClay2Data.MassDensity = "1.8";
            uClay2Data.ShearWaveVelocity = "300";
            uClay2Data.PoissonsRatio = "0.4";
            uClay2Data.Cohesion = "75";
            uClay2Data.PeakShearStrain = "3";
            uClay2Data.NumberOfYieldSurfaces = "20";
            DataContext = uClay2Data;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Valid checks ranges on the bound strings and CheckValid parses the text boxes, so
            // the conversions in UItoData cannot throw once both pass.
            if (!uClay2Data.Valid || !this.CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);

                return;
            }
            UItoData();
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Checks parsing only, in form order; the yield-surface count must parse as an Int32, so
        /// "20.5" fails here although a double would accept it.
        /// </summary>
        private bool CheckValid()
        {
            try
            {
                Convert.ToDouble(txtMassDensity.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtShearWaveVelocity.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtPoissonsRatio.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtCohesion.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtPeakShearStrain.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToInt32(txtNumberOfYieldSurfaces.Text);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the six inputs into slot m_id, then derives the moduli from the stored values.
        /// Example with the defaults and unit setting 0: Gmax = 1.8 × 300 × 300 = 162000, and with
        /// ν = 0.4, Bmax = 162000 × 2/3 × 1.4 / 0.2 = 756000.
        /// </summary>
        private void UItoData()
        {
            soilParameters.m_UClay2_Rho[m_id] = Convert.ToDouble(txtMassDensity.Text);
            soilParameters.m_UClay2_Vs[m_id] = Convert.ToDouble(txtShearWaveVelocity.Text);
            soilParameters.m_UClay2_PoissonsRatio[m_id] = Convert.ToDouble(txtPoissonsRatio.Text);
            soilParameters.m_UClay2_Cohesion[m_id] = Convert.ToDouble(txtCohesion.Text);
            soilParameters.m_UClay2_Rmax[m_id] = Convert.ToDouble(txtPeakShearStrain.Text);
            soilParameters.m_UClay2_NYS[m_id] = Convert.ToInt32(txtNumberOfYieldSurfaces.Text);

            soilParameters.m_UClay2_Gmax[m_id] = soilParameters.m_UClay2_Rho[m_id] *
                                                 soilParameters.m_UClay2_Vs[m_id] *
                                                 soilParameters.m_UClay2_Vs[m_id];
            // In unit setting 1 the product is divided by 4.6368e6; both button handlers apply the
            // same step and multiply the velocity by its square root when converting back.
            if (plDoc.m_intUnit == 1)
                soilParameters.m_UClay2_Gmax[m_id] /= 4.6368e6;
            // Bulk modulus from G and ν as 2G(1 + ν) / (3(1 − 2ν)); validation keeps ν strictly
            // between 0 and 0.5, so the denominator stays positive.
            soilParameters.m_UClay2_Bmax[m_id] = soilParameters.m_UClay2_Gmax[m_id]*(2.0/3.0)*(1.0 +
                                                 soilParameters.m_UClay2_PoissonsRatio[m_id])/(1.0 - 2.0*
                                                 soilParameters.m_UClay2_PoissonsRatio[m_id]);

            // Only the four special zones get their soil type recorded as 21; ordinary layers
            // below 100 change nothing beyond the arrays.
            if (m_id == 100)
            {
                soilParameters.m_intPileAreaSoilType = 21;
            }
            else if (m_id == 101)
            {
                soilParameters.m_intInterfacingLayerSoilType = 21;
            }
            else if (m_id == 102)
                soilParameters.m_intOutermostZoneSoilType = 21;
            else if (m_id == 103)
                soilParameters.m_intPiledRaftSoilLayerType = 21;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Disables OK for a locked model; the Backbone and Stress-Strain buttons stay usable,
            // but what they return only reaches the form, not soilParameters.
            btnOK.IsEnabled = !plDoc.m_blModelLocked;

            // Goes through the view model rather than the text boxes, so bound controls refresh
            // and validation sees the stored values.
            uClay2Data.MassDensity = soilParameters.m_UClay2_Rho[m_id].ToString();
            uClay2Data.ShearWaveVelocity = soilParameters.m_UClay2_Vs[m_id].ToString();
            uClay2Data.PoissonsRatio = soilParameters.m_UClay2_PoissonsRatio[m_id].ToString();
            uClay2Data.Cohesion = soilParameters.m_UClay2_Cohesion[m_id].ToString();
            uClay2Data.PeakShearStrain = soilParameters.m_UClay2_Rmax[m_id].ToString();
            uClay2Data.NumberOfYieldSurfaces = soilParameters.m_UClay2_NYS[m_id].ToString();

            var title = "";
            // Any m_id above 103 matches no branch and leaves the title suffix empty.
            if ((m_id) == 100)
                title = (string.Format("Pile Zone"));
            else if ((m_id) == 101)
                title = (string.Format("Interfacing Layer"));
            else if ((m_id) == 102)
                title = (string.Format("Outermost Zone"));
            else if (m_id == 103)
                title = (string.Format("Piled Raft Zone"));
            else if (m_id < 100)
                title = (string.Format("Soil Layer {0:d}", m_id + 1));
            Title = "U-Clay2 (PressureIndependMultiYield) for " + title;

            // Points plDoc at the document that owns these soil parameters before the unit setting
            // is read below.
            plDoc = soilParameters.plDoc;

            var strUnit = "";
            var strUnitS = "";
            var strUnitV = "";
            // Unit setting 0 gets metric labels, any other value imperial ones; Poisson's ratio,
            // peak strain and yield-surface count have no unit label.
            if (plDoc.m_intUnit == 0)
            {
                strUnit = "[Mg/m3]";
                strUnitS = "[kPa]";
                strUnitV = "[m/s]";
            }
            else
            {
                strUnit = "[pcf]";
                strUnitS = "[psi]";
                strUnitV = "[ft/s]";
            }
            lblMassDensityUnit.Content = strUnit;
            lblShearWaveVelocityUnit.Content = strUnitV;
            lblCohesionUnit.Content = strUnitS;
        }

        /// <summary>
        /// Validates, computes G and K from the form exactly as UItoData does, and passes them with
        /// fixed settings to a SingleElement dialog; nothing is written to soilParameters here.
        /// </summary>
        private void btnBackbone_Click(object sender, RoutedEventArgs e)
        {
            if (!uClay2Data.Valid || !this.CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);

                return;
            }
            var rho = Convert.ToDouble(txtMassDensity.Text);
            var Vs = Convert.ToDouble(txtShearWaveVelocity.Text);
            var nu = Convert.ToDouble(txtPoissonsRatio.Text);
            var cu = Convert.ToDouble(txtCohesion.Text);
            var Rmax = Convert.ToDouble(txtPeakShearStrain.Text);
            var NYS = Convert.ToInt32(txtNumberOfYieldSurfaces.Text);

            var G = rho*Vs*Vs;
            if (plDoc.m_intUnit == 1)
                G /= 4.6368e6;
            var K = G*(2.0/3.0)*(1.0 + nu)/(1.0 - 2.0*nu);


            var dlg = new SingleElement();
            dlg.Owner = this;

            dlg.plDoc = plDoc;
            dlg.mainWindow = soilParameters.mainWindow;
            dlg.m_dbMassDensity = rho;
            dlg.m_dbShearModulus = G; //kPa
            dlg.m_dbBulkModulus = K;
            // Friction angle and pressure coefficient are zero, so cohesion alone sets the
            // strength passed on; reference pressure, permeabilities, fluid density and combined
            // bulk modulus are fixed values.
            dlg.m_dbFrictionAngle = 0; //degree
            dlg.m_dbPeakShearStrain = Rmax; //%
            dlg.m_dbReferencePressure = 100;
            dlg.m_dbPressureCoeff = 0;
            dlg.m_dbCohesion = cu;
            dlg.m_dbHorizontalPermeability = 1e-9;
            dlg.m_dbVerticalPermeability = 1e-9;
            dlg.m_dbFluidMassDensity = 1.0; //Mg/m3
            dlg.m_dbCombinedBulkModulus = 2.2e6;
            dlg.m_dbPoissonsRatio = nu;

            // In unit setting 1 only these fixed values are rescaled; the user's inputs are passed
            // as entered, except G, which was already divided above.
            if (plDoc.m_intUnit == 1)
            {
                dlg.m_dbReferencePressure *= 0.145;
                dlg.m_dbFluidMassDensity *= 62.428;
                dlg.m_dbCombinedBulkModulus *= 0.000145;
                dlg.m_dbHorizontalPermeability *= 39.37;
                dlg.m_dbVerticalPermeability *= 39.37;
            }

            dlg.m_intNumOfYieldSurfaces = NYS;

            // The sub-dialog gets the document's unit setting plus fixed codes for model type,
            // point count and soil type.
            dlg.m_intUnit = plDoc.m_intUnit;
            dlg.m_intSoilModelType = 0;
            dlg.m_number_points = 0;
            dlg.m_intUSoilType = 3;

            // ShowDialog returns a nullable bool; only an explicit true copies values back, so
            // closing the dialog any other way leaves the form unchanged.
            var result = dlg.ShowDialog();

            if (result == true)
            {
                uClay2Data.MassDensity = dlg.m_dbMassDensity.ToString();
                G = dlg.m_dbShearModulus;
                K = dlg.m_dbBulkModulus;
                // Inverts G = ρVs²: with G 162000 and ρ 1.8, Vs = √90000 = 300; in unit setting 1
                // G was divided by 4.6368e6, so multiplying by its root restores the velocity
                // scale.
                Vs = Math.Sqrt(G/dlg.m_dbMassDensity);
                if (plDoc.m_intUnit == 1)
                    Vs *= Math.Sqrt(4.6368e6);
                uClay2Data.ShearWaveVelocity = Vs.ToString();
                // Inverts the bulk-modulus formula as ν = (3K − 2G) / (2(3K + G)); with K 756000
                // and G 162000 this gives 1944000 / 4860000 = 0.4, the ratio that produced K.
                nu = (3.0*K - 2.0*G)/2.0/(3.0*K + G);
                uClay2Data.PoissonsRatio = nu.ToString();
                uClay2Data.Cohesion = dlg.m_dbCohesion.ToString();
                uClay2Data.PeakShearStrain = dlg.m_dbPeakShearStrain.ToString();
                uClay2Data.NumberOfYieldSurfaces = dlg.m_intNumOfYieldSurfaces.ToString();
            }
        }

        /// <summary>
        /// Same inputs and write-back as btnBackbone_Click, but the dialog opened is
        /// StressStrainResponse.
        /// </summary>
        private void btnStressStrainResponse_Click(object sender, RoutedEventArgs e)
        {
            if (!uClay2Data.Valid || !this.CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);

                return;
            }
            var rho = Convert.ToDouble(txtMassDensity.Text);
            var Vs = Convert.ToDouble(txtShearWaveVelocity.Text);
            var nu = Convert.ToDouble(txtPoissonsRatio.Text);
            var cu = Convert.ToDouble(txtCohesion.Text);
            var Rmax = Convert.ToDouble(txtPeakShearStrain.Text);
            var NYS = Convert.ToInt32(txtNumberOfYieldSurfaces.Text);

            var G = rho*Vs*Vs;
            if (plDoc.m_intUnit == 1)
                G /= 4.6368e6;
            var K = G*(2.0/3.0)*(1.0 + nu)/(1.0 - 2.0*nu);


            var dlg = new StressStrainResponse();
            dlg.Owner = this;

            dlg.plDoc = plDoc;
            dlg.mainWindow = soilParameters.mainWindow;
            dlg.m_dbMassDensity = rho;
            dlg.m_dbShearModulus = G; //kPa
            dlg.m_dbBulkModulus = K;
            dlg.m_dbFrictionAngle = 0; //degree
            dlg.m_dbPeakShearStrain = Rmax; //%
            dlg.m_dbReferencePressure = 100;
            dlg.m_dbPressureCoeff = 0;
            dlg.m_dbCohesion = cu;
            dlg.m_dbHorizontalPermeability = 1e-9;
            dlg.m_dbVerticalPermeability = 1e-9;
            dlg.m_dbFluidMassDensity = 1.0; //Mg/m3
            dlg.m_dbCombinedBulkModulus = 2.2e6;
            dlg.m_dbPoissonsRatio = nu;

            if (plDoc.m_intUnit == 1)
            {
                dlg.m_dbReferencePressure *= 0.145;
                dlg.m_dbFluidMassDensity *= 62.428;
                dlg.m_dbCombinedBulkModulus *= 0.000145;
                dlg.m_dbHorizontalPermeability *= 39.37;
                dlg.m_dbVerticalPermeability *= 39.37;
            }

            dlg.m_intNumOfYieldSurfaces = NYS;

            dlg.m_intUnit = plDoc.m_intUnit;
            dlg.m_intSoilModelType = 0;
            dlg.m_number_points = 0;
            dlg.m_intUSoilType = 3;

            var result = dlg.ShowDialog();

            if (result == true)
            {
                uClay2Data.MassDensity = dlg.m_dbMassDensity.ToString();
                G = dlg.m_dbShearModulus;
                K = dlg.m_dbBulkModulus;
                Vs = Math.Sqrt(G/dlg.m_dbMassDensity);
                if (plDoc.m_intUnit == 1)
                    Vs *= Math.Sqrt(4.6368e6);
                uClay2Data.ShearWaveVelocity = Vs.ToString();
                nu = (3.0*K - 2.0*G)/2.0/(3.0*K + G);
                uClay2Data.PoissonsRatio = nu.ToString();
                uClay2Data.Cohesion = dlg.m_dbCohesion.ToString();
                uClay2Data.PeakShearStrain = dlg.m_dbPeakShearStrain.ToString();
                uClay2Data.NumberOfYieldSurfaces = dlg.m_intNumOfYieldSurfaces.ToString();
            }
        }
    }

    /// <summary>
    /// View model for the U-Clay2 dialog: holds the six inputs as strings and reports per-field
    /// errors through IDataErrorInfo.
    /// </summary>
    public class UClay2Data : IDataErrorInfo, INotifyPropertyChanged
    {
        private string cohesion;
        private string massDensity;
        private string numberOfYieldSurfaces;
        private string peakShearStrain;
        private string poissonsRatio;
        private string shearWaveVelocity;
        private bool valid;

        public string MassDensity
        {
            get { return massDensity; }
            set
            {
                // Notifies only on a real change; every setter in this class follows this pattern.
                if (massDensity != value)
                {
                    massDensity = value;
                    NotifyPropertyChanged("MassDensity");
                }
            }
        }

        public string ShearWaveVelocity
        {
            get { return shearWaveVelocity; }
            set
            {
                if (shearWaveVelocity != value)
                {
                    shearWaveVelocity = value;
                    NotifyPropertyChanged("ShearWaveVelocity");
                }
            }
        }

        public string PoissonsRatio
        {
            get { return poissonsRatio; }
            set
            {
                if (poissonsRatio != value)
                {
                    poissonsRatio = value;
                    NotifyPropertyChanged("PoissonsRatio");
                }
            }
        }

        public string Cohesion
        {
            get { return cohesion; }
            set
            {
                if (cohesion != value)
                {
                    cohesion = value;
                    NotifyPropertyChanged("Cohesion");
                }
            }
        }

        public string PeakShearStrain
        {
            get { return peakShearStrain; }
            set
            {
                if (peakShearStrain != value)
                {
                    peakShearStrain = value;
                    NotifyPropertyChanged("PeakShearStrain");
                }
            }
        }

        public string NumberOfYieldSurfaces
        {
            get { return numberOfYieldSurfaces; }
            set
            {
                if (numberOfYieldSurfaces != value)
                {
                    numberOfYieldSurfaces = value;
                    NotifyPropertyChanged("NumberOfYieldSurfaces");
                }
            }
        }

        /// <summary>
        /// Runs all six checks on every read and is true only when none of them returns a message.
        /// </summary>
        public bool Valid
        {
            get
            {
                return this["MassDensity"] == null && this["ShearWaveVelocity"] == null &&
                       this["PoissonsRatio"] == null && this["Cohesion"] == null &&
                       this["PeakShearStrain"] == null && this["NumberOfYieldSurfaces"] == null;
            }
        }

        #region IDataErrorInfo Members

        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Per-field check: text that does not parse yields "Please enter a number." and skips the
        /// range test, a null string converts to 0 and fails the positivity tests, and names not
        /// listed return null.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string result = null;
                valid = true;
                double value = 0;
                int n = 0;

                switch (name)
                {
                    case "MassDensity":
                        try
                        {
                            value = Convert.ToDouble(massDensity);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        // Mass density, shear wave velocity, cohesion and peak shear strain must
                        // all be strictly positive.
                        if (value <= 0)
                        {
                            result = "Mass Density must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "ShearWaveVelocity":
                        try
                        {
                            value = Convert.ToDouble(shearWaveVelocity);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (value <= 0)
                        {
                            result = "Shear Wave Velocity must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "PoissonsRatio":
                        try
                        {
                            value = Convert.ToDouble(poissonsRatio);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        // Poisson's ratio must lie strictly between 0 and 0.5: at 0.5 the 1 − 2ν
                        // denominator of the bulk-modulus formula would be zero, and above it the
                        // modulus would turn negative.
                        if (value <= 0)
                        {
                            result = "Poisson's Ratio must be greater than zero.";
                            valid = false;
                        }
                        else if (value >= 0.5)
                        {
                            result = "Poisson's Ratio must be less than 0.5.";
                            valid = false;
                        }
                        break;
                    case "Cohesion":
                        try
                        {
                            value = Convert.ToDouble(cohesion);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (value <= 0)
                        {
                            result = "Cohesion must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "PeakShearStrain":
                        try
                        {
                            value = Convert.ToDouble(peakShearStrain);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (value <= 0)
                        {
                            result = "Peak Shear Strain must be greater than zero.";
                            valid = false;
                        }
                        break;
                    case "NumberOfYieldSurfaces":
                        try
                        {
                            // Convert.ToInt32 rejects decimal text such as "2.5" with a
                            // FormatException, which is reported as not a number.
                            n = Convert.ToInt32(numberOfYieldSurfaces);
                        }
                        catch (Exception)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        // At least one yield surface is required; 0 or negative counts are
                        // rejected.
                        if (n < 1)
                        {
                            result = "Number of Yield Surfaces cannot be less than 1.";
                            valid = false;
                        }
                        break;
                }
                return result;
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        #endregion
    }
}
