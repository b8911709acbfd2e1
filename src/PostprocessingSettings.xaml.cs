/*
 * Edits the postprocessing output flags held by a shared OpenSeesPLDoc. Window_Loaded copies each
 * flag into its checkbox, and btnOK_Click writes every checkbox back before closing. Cancel closes
 * without touching the document. plDoc must be assigned before the window loads, since both
 * handlers dereference it without a null check.
 */
using System.Windows;
using System.Windows.Controls;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for PostprocessingSettings.xaml
    /// </summary>
    public partial class PostprocessingSettings : Window
    {
        public PostprocessingSettings()
        {
            this.InitializeComponent();

            // Stays false until Window_Loaded has finished copying the document's values into the
            // controls.
            this.m_blLoaded = false;          
        }

        public bool m_blLoaded;

        public OpenSeesPLMainWindow mainWindow;

        public OpenSeesPLDoc plDoc;

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Casting bool? to bool assumes two-state checkboxes; a null IsChecked would throw
            // InvalidOperationException here.
            plDoc.m_blFinalStepOnly = (bool)this.chkFinalStepOnly.IsChecked;
            
            plDoc.m_blDisplacementContour = (bool)this.chkDisplacementContour.IsChecked;
            plDoc.m_blPorePressureContour = (bool)this.chkPorePressureContour.IsChecked;
            plDoc.m_blLinkForceContour = (bool)this.chkLinkForceContour.IsChecked;
            plDoc.m_blStressContour = (bool)this.chkStressContour.IsChecked;
            plDoc.m_blStrainContour = (bool)this.chkStrainContour.IsChecked;

            plDoc.m_blSoilDisplacement = (bool)this.chkSoilDisplacement.IsChecked;
            plDoc.m_blPorePressure = (bool)this.chkPorePressure.IsChecked;
            plDoc.m_blSoilAcceleration = (bool)this.chkSoilAcceleration.IsChecked;
            plDoc.m_blStress = (bool)this.chkStress.IsChecked;
            plDoc.m_blStrain = (bool)this.chkStrain.IsChecked;

            plDoc.m_blPileDisplacement = (bool)this.chkPileDisplacement.IsChecked;
            plDoc.m_blPileForce = (bool)this.chkPileForce.IsChecked;
            plDoc.m_blPileAcceleration = (bool)this.chkPileAcceleration.IsChecked;
            plDoc.m_blLinkDisplacement = (bool)this.chkLinkDisplacement.IsChecked;
            plDoc.m_blLinkForce = (bool)this.chkLinkForce.IsChecked;

            // Cleared after every flag is written, so the document's ready flag is false whenever
            // OK is pressed; Cancel leaves it unchanged.
            plDoc.m_blSingleOutputDataReady = false;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {            
            // Disabled controls still receive their checked state below, so they show the
            // document's values and OK writes those same values back.
            this.grpSoil.IsEnabled = false;
            this.grpPileAndLink.IsEnabled = false;
            this.chkFinalStepOnly.IsEnabled = false;
            this.chkDisplacementContour.IsEnabled = false;
            this.chkPorePressureContour.IsEnabled = false;

            //temporarily disabled
            this.chkLinkForceContour.Visibility = Visibility.Hidden;
            // The second assignment wins, so the checkbox is Collapsed and takes no layout space.
            this.chkLinkForceContour.Visibility = Visibility.Collapsed;

            if (plDoc.m_blRemovePileAndRigidLinks)
            {
                this.grpPileAndLink.Visibility = Visibility.Hidden;
                // Collapsed removes the whole pile and link group from the layout when piles and
                // rigid links are removed from the model.
                this.grpPileAndLink.Visibility = Visibility.Collapsed;
            }

            this.chkFinalStepOnly.IsChecked = plDoc.m_blFinalStepOnly;            
            // The animation group is enabled only when final-step-only is unchecked;
            // chkFinalStepOnly_Click applies the same rule after each click.
            this.grpAnimation.IsEnabled = !(bool)this.chkFinalStepOnly.IsChecked;

            this.chkDisplacementContour.IsChecked = plDoc.m_blDisplacementContour;
            this.chkPorePressureContour.IsChecked = plDoc.m_blPorePressureContour;
            this.chkLinkForceContour.IsChecked = plDoc.m_blLinkForceContour;
            this.chkStressContour.IsChecked = plDoc.m_blStressContour;
            this.chkStrainContour.IsChecked = plDoc.m_blStrainContour;

            this.chkSoilDisplacement.IsChecked = plDoc.m_blSoilDisplacement;
            this.chkPorePressure.IsChecked = plDoc.m_blPorePressure;
            this.chkSoilAcceleration.IsChecked = plDoc.m_blSoilAcceleration;
            this.chkStress.IsChecked = plDoc.m_blStress;
            this.chkStrain.IsChecked = plDoc.m_blStrain;

            this.chkPileDisplacement.IsChecked = plDoc.m_blPileDisplacement;
            this.chkPileForce.IsChecked = plDoc.m_blPileForce;
            this.chkPileAcceleration.IsChecked = plDoc.m_blPileAcceleration;
            this.chkLinkDisplacement.IsChecked = plDoc.m_blLinkDisplacement;
            this.chkLinkForce.IsChecked = plDoc.m_blLinkForce;

            m_blLoaded = true;
        }

        private void chkFinalStepOnly_Click(object sender, RoutedEventArgs e)
        {
            this.grpAnimation.IsEnabled = !(bool)this.chkFinalStepOnly.IsChecked;
        }


    }
}
