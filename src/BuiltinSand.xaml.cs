using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace OpenSeesPL
{
    /// <summary>
    /// BuiltinSand.xaml 的互動邏輯
    /// </summary>
    public partial class BuiltinSand : Window
    {
        public BuiltinSand()
        {
            InitializeComponent();

            // BuiltinSand Data
            buildinSandData = new BuiltinSandData();
            buildinSandData.MassDensity = "2";
            buildinSandData.MeanConfinement = "80";
            buildinSandData.ConfinementDependenceCoeff = "0.5";
            buildinSandData.Gmax = "1e+5";
            buildinSandData.Bmax = "3e+5";
            buildinSandData.PeakShearStrain = "10";
            buildinSandData.FrictionAngle = "35";
            buildinSandData.FluidMassDensity = "1";
            buildinSandData.CombinedBulkModulus = "2.2e+6";
            buildinSandData.HorizontalPermeability = "1e-4";
            buildinSandData.VerticalPermeability = "1e-4";
            buildinSandData.PhaseTransformationAngle = "30";
            buildinSandData.ContrationParameter = "0";
            buildinSandData.DilationParameter1 = "0";
            buildinSandData.DilationParameter2 = "0";
            buildinSandData.LiquefactionParameter1 = "0";
            buildinSandData.LiquefactionParameter2 = "0";
            buildinSandData.LiquefactionParameter3 = "0";
            buildinSandData.NumberOfYieldSurfaces = "20";
            buildinSandData.Cohesion = "0.3";
            this.DataContext = buildinSandData;
        }


        //Data In
        public int m_id;
        public OpenSeesPLDoc plDoc;
        public SoilParameters soilParameters;

        //Data
        public BuiltinSandData buildinSandData;

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // 1. Need to Check if there is error during editing 
            // when there is an error, DataIn.valid will be set to false

            if (buildinSandData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            UItoData();

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private bool CheckValid()
        {

            try
            {
                Convert.ToDouble(txtCohesion.Text);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private void UItoData()
        {
            soilParameters.m_builtinSand_Cohesion[m_id] = Convert.ToDouble(buildinSandData.Cohesion);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {            
            btnOK.IsEnabled = !plDoc.m_blModelLocked;

            if (m_id > 2)
            {
                txtCohesion.IsReadOnly = true;
                txtCohesion.Background = Brushes.Gainsboro;
                btnCancel.Visibility = Visibility.Hidden;
                btnOK.Content = "Close";
            }

            buildinSandData.MassDensity = plDoc.m_dbBuildIn_mass[m_id].ToString();
            buildinSandData.MeanConfinement = plDoc.m_dbBuildIn_ref_press[m_id].ToString();
            buildinSandData.ConfinementDependenceCoeff = plDoc.m_dbBuildIn_press_depend_coeff[m_id].ToString();
            buildinSandData.Gmax = plDoc.m_dbBuildIn_G[m_id].ToString();
            buildinSandData.Bmax = plDoc.m_dbBuildIn_B[m_id].ToString();
            buildinSandData.PeakShearStrain = plDoc.m_dbBuildIn_rmax[m_id].ToString();
            buildinSandData.FrictionAngle = plDoc.m_dbBuildIn_friction_angle[m_id].ToString();
            buildinSandData.FluidMassDensity = plDoc.m_dbBuildIn_fmass[m_id].ToString();
            buildinSandData.CombinedBulkModulus = plDoc.m_dbBuildIn_combinedB[m_id].ToString();
            buildinSandData.HorizontalPermeability = plDoc.m_dbBuildIn_perm[m_id].ToString();
            buildinSandData.VerticalPermeability = plDoc.m_dbBuildIn_perm[m_id].ToString();
            buildinSandData.PhaseTransformationAngle = plDoc.m_dbBuildIn_PT_angle[m_id].ToString();
            buildinSandData.ContrationParameter = plDoc.m_dbBuildIn_c1[m_id].ToString();
            buildinSandData.DilationParameter1 = plDoc.m_dbBuildIn_d1[m_id].ToString();
            buildinSandData.DilationParameter2 = plDoc.m_dbBuildIn_d2[m_id].ToString();
            buildinSandData.LiquefactionParameter1 = plDoc.m_dbBuildIn_y1[m_id].ToString();
            buildinSandData.LiquefactionParameter2 = plDoc.m_dbBuildIn_y2[m_id].ToString();
            buildinSandData.LiquefactionParameter3 = plDoc.m_dbBuildIn_y3[m_id].ToString();
            buildinSandData.Cohesion = plDoc.m_builtinSand_Cohesion[m_id].ToString();
            this.txtNumberOfYieldSurfaces.Text = plDoc.m_dbBuildIn_NYS[m_id].ToString();

            if (plDoc.m_intUnit == Unit.EN)
            {
                buildinSandData.MassDensity = plDoc.m_dbBuildIn_massEn[m_id].ToString();
                buildinSandData.MeanConfinement = plDoc.m_dbBuildIn_ref_pressEn[m_id].ToString();
                buildinSandData.Gmax = plDoc.m_dbBuildIn_GEn[m_id].ToString();
                buildinSandData.Bmax = plDoc.m_dbBuildIn_BEn[m_id].ToString();
                buildinSandData.FluidMassDensity = plDoc.m_dbBuildIn_fmassEn[m_id].ToString();
                buildinSandData.CombinedBulkModulus = plDoc.m_dbBuildIn_combinedBEn[m_id].ToString();
                buildinSandData.HorizontalPermeability = plDoc.m_dbBuildIn_permEn[m_id].ToString();
                buildinSandData.VerticalPermeability = plDoc.m_dbBuildIn_permEn[m_id].ToString();
                buildinSandData.LiquefactionParameter1 = plDoc.m_dbBuildIn_y1En[m_id].ToString();
            }

            String strTemp = Title;
            if (m_id == 100)
            {
                strTemp = String.Format("Pile Zone");
            }
            else if (m_id == 101)
            {
                strTemp = String.Format("Interfacing Layer");
            }
            else if (m_id == 102)
            {
                strTemp = String.Format("Outermost Zone");
            }
            else if (m_id == 103)
            {
                strTemp = String.Format("Piled Raft Zone");
            }
            else if (m_id < 100)
            {
                strTemp = String.Format("Soil Layer {0:d}", m_id + 1);
            }

            Title = "Built-in Material: " + strTemp + " (PressureDependMultiYield)";

            plDoc = soilParameters.plDoc;

            //Unit
            string sDensityUnit = "";
            string sStressUnit = "";
            string sGmaxUnit = "";
            string sVelUnit = "";
            if (plDoc.m_intUnit == Unit.SI)
            {
                sDensityUnit = "[Mg/m3]";
                sStressUnit = "[kPa]";
                sGmaxUnit = "[kPa]";
                sVelUnit = "[m/s]";
            }
            else
            {
                sDensityUnit = "[pcf]";
                sStressUnit = "[ksi]";
                sGmaxUnit = "[psi]";
                sVelUnit = "[ft/s]";
            }

            this.lblMassDensityUnit.Content = sDensityUnit;
            this.lblMeanConfinementUnit.Content = sGmaxUnit;
            this.lblGmaxUnit.Content = sStressUnit;
            this.lblBmaxUnit.Content = sStressUnit;
            this.lblLiquefactionParameter1Unit.Content = sGmaxUnit;
            this.lblFluidMassDensityUnit.Content = sDensityUnit;
            this.lblCombinedBulkModulusUnit.Content = sStressUnit;
            this.lblHorizontalPermeabilityUnit.Content = sVelUnit;
            this.lblVerticalPermeabilityUnit.Content = sVelUnit;
            this.lblCohesionUnit.Content = sGmaxUnit;
        }

        private void btnBackbone_Click(object sender, RoutedEventArgs e)
        {

            if (buildinSandData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            SingleElement dlgSingleElement = new SingleElement();
            dlgSingleElement.Owner = this;

            dlgSingleElement.plDoc = plDoc;
            dlgSingleElement.mainWindow = soilParameters.mainWindow;
            dlgSingleElement.m_dbMassDensity = Convert.ToDouble(txtMassDensity.Text);
            dlgSingleElement.m_dbShearModulus = Convert.ToDouble(txtGmax.Text);
            dlgSingleElement.m_dbBulkModulus = Convert.ToDouble(txtBmax.Text);
            dlgSingleElement.m_dbFrictionAngle = Convert.ToDouble(txtFrictionAngle.Text);
            dlgSingleElement.m_dbPeakShearStrain = Convert.ToDouble(txtPeakShearStrain.Text);
            dlgSingleElement.m_dbReferencePressure = Convert.ToDouble(txtMeanConfinement.Text);
            dlgSingleElement.m_dbPressureCoeff = Convert.ToDouble(txtConfinementDependenceCoeff.Text);

            dlgSingleElement.m_dbPTAngle = Convert.ToDouble(txtPhaseTransformationAngle.Text);
            dlgSingleElement.m_dbHorizontalPermeability = Convert.ToDouble(txtHorizontalPermeability.Text);
            dlgSingleElement.m_dbVerticalPermeability = Convert.ToDouble(txtVerticalPermeability.Text);
            dlgSingleElement.m_dbFluidMassDensity = Convert.ToDouble(txtFluidMassDensity.Text);
            dlgSingleElement.m_dbCombinedBulkModulus = Convert.ToDouble(txtCombinedBulkModulus.Text);

            dlgSingleElement.m_dbCohesion = Convert.ToDouble(txtCohesion.Text);
            dlgSingleElement.m_dbC1 = Convert.ToDouble(txtContrationParameter.Text);
            dlgSingleElement.m_dbD1 = Convert.ToDouble(txtDilationParameter1.Text);
            dlgSingleElement.m_dbD2 = Convert.ToDouble(txtDilationParameter2.Text);
            dlgSingleElement.m_dbLiq1 = Convert.ToDouble(txtLiquefactionParameter1.Text);
            dlgSingleElement.m_dbLiq2 = Convert.ToDouble(txtLiquefactionParameter2.Text);
            dlgSingleElement.m_dbLiq3 = Convert.ToDouble(txtLiquefactionParameter3.Text);

            dlgSingleElement.m_intNumOfYieldSurfaces = Convert.ToInt32(txtNumberOfYieldSurfaces.Text);

            dlgSingleElement.m_intUnit = plDoc.m_intUnit;
            dlgSingleElement.m_intSoilModelType = SoilModel_Type.PressureDependMultiYield;
            dlgSingleElement.m_number_points = 0;
            dlgSingleElement.m_intUSoilType = 0;       // Soil
            dlgSingleElement.m_blBuiltinMaterial = true;

            dlgSingleElement.ShowDialog();
        }
    }




#if DUPLICATE_COPY // out of the build: the BuiltinSandData with the rules is OpenSeesPL_XYZ/Render.xaml.cs
    public class BuiltinSandData : IDataErrorInfo, INotifyPropertyChanged
    {
        private string massDensity;
        private string meanConfinement;
        private string confinementDependenceCoeff;
        private string gmax;
        private string bmax;
        private string peakShearStrain;
        private string frictionAngle;

        private string fluidMassDensity;
        private string combinedBulkModulus;
        private string horizontalPermeability;
        private string verticalPermeability;
        private string phaseTransformationAngle;

        private string contrationParameter;

        private string dilationParameter1;
        private string dilationParameter2;
        private string liquefactionParameter1;
        private string liquefactionParameter2;
        private string liquefactionParameter3;

        private string numberOfYieldSurfaces;

        private string cohesion;
        private bool valid;

        // Components

        public string MassDensity
        {
            get { return massDensity; }
            set
            {
                if (massDensity != value)
                {
                    massDensity = value;
                    NotifyPropertyChanged("MassDensity");
                }
            }
        }

        public string MeanConfinement
        {
            get { return meanConfinement; }
            set
            {
                if (meanConfinement != value)
                {
                    meanConfinement = value;
                    NotifyPropertyChanged("MeanConfinement");
                }
            }
        }

        public string ConfinementDependenceCoeff
        {
            get { return confinementDependenceCoeff; }
            set
            {
                if (confinementDependenceCoeff != value)
                {
                    confinementDependenceCoeff = value;
                    NotifyPropertyChanged("ConfinementDependenceCoeff");
                }
            }
        }

        public string Gmax
        {
            get { return gmax; }
            set
            {
                if (gmax != value)
                {
                    gmax = value;
                    NotifyPropertyChanged("Gmax");
                }
            }
        }

        public string Bmax
        {
            get { return bmax; }
            set
            {
                if (bmax != value)
                {
                    bmax = value;
                    NotifyPropertyChanged("Bmax");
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

        public string FrictionAngle
        {
            get { return frictionAngle; }
            set
            {
                if (frictionAngle != value)
                {
                    frictionAngle = value;
                    NotifyPropertyChanged("FrictionAngle");
                }
            }
        }

        public string FluidMassDensity
        {
            get { return fluidMassDensity; }
            set
            {
                if (fluidMassDensity != value)
                {
                    fluidMassDensity = value;
                    NotifyPropertyChanged("FluidMassDensity");
                }
            }
        }

        public string CombinedBulkModulus
        {
            get { return combinedBulkModulus; }
            set
            {
                if (combinedBulkModulus != value)
                {
                    combinedBulkModulus = value;
                    NotifyPropertyChanged("CombinedBulkModulus");
                }
            }
        }

        public string HorizontalPermeability
        {
            get { return horizontalPermeability; }
            set
            {
                if (horizontalPermeability != value)
                {
                    horizontalPermeability = value;
                    NotifyPropertyChanged("HorizontalPermeability");
                }
            }
        }
        public string VerticalPermeability
        {
            get { return verticalPermeability; }
            set
            {
                if (verticalPermeability != value)
                {
                    verticalPermeability = value;
                    NotifyPropertyChanged("VerticalPermeability");
                }
            }
        }
        public string PhaseTransformationAngle
        {
            get { return phaseTransformationAngle; }
            set
            {
                if (phaseTransformationAngle != value)
                {
                    phaseTransformationAngle = value;
                    NotifyPropertyChanged("PhaseTransformationAngle");
                }
            }
        }

        public string ContrationParameter
        {
            get { return contrationParameter; }
            set
            {
                if (contrationParameter != value)
                {
                    contrationParameter = value;
                    NotifyPropertyChanged("ContrationParameter");
                }
            }
        }

        public string DilationParameter1
        {
            get { return dilationParameter1; }
            set
            {
                if (dilationParameter1 != value)
                {
                    dilationParameter1 = value;
                    NotifyPropertyChanged("DilationParameter1");
                }
            }
        }

        public string DilationParameter2
        {
            get { return dilationParameter2; }
            set
            {
                if (dilationParameter2 != value)
                {
                    dilationParameter2 = value;
                    NotifyPropertyChanged("DilationParameter2");
                }
            }
        }

        public string LiquefactionParameter1
        {
            get { return liquefactionParameter1; }
            set
            {
                if (liquefactionParameter1 != value)
                {
                    liquefactionParameter1 = value;
                    NotifyPropertyChanged("LiquefactionParameter1");
                }
            }
        }

        public string LiquefactionParameter2
        {
            get { return liquefactionParameter2; }
            set
            {
                if (liquefactionParameter2 != value)
                {
                    liquefactionParameter2 = value;
                    NotifyPropertyChanged("LiquefactionParameter2");
                }
            }
        }

        public string LiquefactionParameter3
        {
            get { return liquefactionParameter3; }
            set
            {
                if (liquefactionParameter3 != value)
                {
                    liquefactionParameter3 = value;
                    NotifyPropertyChanged("LiquefactionParameter3");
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

        public bool Valid
        {
            get { return valid; }
        }

        string IDataErrorInfo.Error
        {
            get { return null; }
        }


        string IDataErrorInfo.this[string name]
        {
            get
            {
                string result = null;
                valid = true;

                switch (name)
                {
                    default:
                        break;
                }
                return result;


            }

        }

        #region INotifyPropertyChanged interface

        private PropertyChangedEventHandler propertyChangedHandler;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { PropertyChangedEventHandler handler = propertyChangedHandler; PropertyChangedEventHandler assumed; do { assumed = handler; PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(assumed, value); handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref propertyChangedHandler, value2, assumed); } while (handler != assumed); } remove { PropertyChangedEventHandler handler = propertyChangedHandler; PropertyChangedEventHandler assumed; do { assumed = handler; PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(assumed, value); handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref propertyChangedHandler, value2, assumed); } while (handler != assumed); }
        }

        private void NotifyPropertyChanged(String str)
        {
            if (propertyChangedHandler != null)
            { propertyChangedHandler(this, new PropertyChangedEventArgs(str)); }
        }

        #endregion
    }
#endif
}
