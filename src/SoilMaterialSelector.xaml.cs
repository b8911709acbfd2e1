/*
 * Dialog that lets the user pick one soil material from SoilStrataData.SoilMatTitleList for one of
 * four piled-zone slots, and optionally open that material's property editor. The caller fills
 * m_intMatTag, m_intMatIndex, plDoc and soilParameters before showing it. Window_Loaded preselects
 * the combo and sets the title, and SelectionChanged keeps m_intMatIndex and m_strMat in step with
 * the user's choice. OK copies the chosen index into the soilParameters field picked by the tag:
 * 100 pile area, 101 interfacing layer, 102 outermost zone, 103 piled raft.
 */
using System;
using System.Windows;
using System.CodeDom;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for SoilMaterialSelector.xaml
    /// </summary>
    public partial class SoilMaterialSelector : Window
    {
        /// <summary>
        /// Combo index of the chosen material; the caller sets it as the initial selection and
        /// every selection change updates it.
        /// </summary>
        public int m_intMatIndex;
        /// <summary>
        /// Picks which soilParameters field and title this dialog serves; for a value other than
        /// 100 to 103 the title is left unchanged and OK writes nothing.
        /// </summary>
        public int m_intMatTag;
        public OpenSeesPLDoc plDoc;
        public SoilParameters soilParameters;
        /// <summary>
        /// Display text of the selected material, used as the title of the built-in material
        /// editors.
        /// </summary>
        public string m_strMat;

        public SoilMaterialSelector()
        {
            InitializeComponent();
            cboSoilMaterial.ItemsSource = SoilStrataData.SoilMatTitleList;

            m_strMat = "";
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Stores the combo index rather than a material tag, so the stored value follows the
            // order of SoilMatTitleList.
            if (m_intMatTag == 100)
            {
                soilParameters.m_intPileAreaSoilType = cboSoilMaterial.SelectedIndex;
            }
            else if(m_intMatTag == 101)
            {
                soilParameters.m_intInterfacingLayerSoilType = cboSoilMaterial.SelectedIndex;
            }
            else if(m_intMatTag == 102)
            {
                soilParameters.m_intOutermostZoneSoilType = cboSoilMaterial.SelectedIndex;
            }
            else if(m_intMatTag == 103)
            {
                soilParameters.m_intPiledRaftSoilLayerType = cboSoilMaterial.SelectedIndex;
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can still be browsed, but OK is disabled so nothing is written back.
            if (plDoc.m_blModelLocked == true)
            {
                btnOK.IsEnabled = false;
            }
            else
            {
                btnOK.IsEnabled = true;
            }

            // Setting the index raises cboSoilMaterial_SelectionChanged when it differs from the
            // current one, which fills m_strMat.
            cboSoilMaterial.SelectedIndex = m_intMatIndex;
            if (m_intMatTag == 100)
            {
                this.Title = "Pile Zone Material";
            }
            else if (m_intMatTag == 101)
            {
                this.Title = "Interfacing Layer Material";
            }
            else if (m_intMatTag == 102)
            {
                this.Title = "Outermost Zone Material";
            }
            else if (m_intMatTag == 103)
            {
                this.Title = "Piled Raft Material";
            }
        }

        private void btnMaterialProperties_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            // The selector closes before the editor opens, so on this path the combo choice itself
            // is not stored in soilParameters.
            Close();

            // Indices 18 to 23 open user-defined editors that receive the zone tag as m_id;
            // indices 0 to 17 open built-in editors keyed by the material index. Any other index
            // opens nothing.
            int intMatTag = m_intMatTag;

            if (m_intMatIndex == 18)
            {
                USand1A usp = new USand1A();
                usp.plDoc = plDoc;
                usp.soilParameters = soilParameters;
                usp.m_id = intMatTag;
                usp.ShowDialog();
                return;
            }

            if (m_intMatIndex == 19)
            {
                USandB usp = new USandB();
                usp.plDoc = plDoc;
                usp.soilParameters = soilParameters;
                usp.m_intTag = 0;
                usp.m_id = intMatTag;
                usp.ShowDialog();
                return;
            }

            if (m_intMatIndex == 20)
            {
                UClay1 usp = new UClay1();
                usp.plDoc = plDoc;
                usp.soilParameters = soilParameters;
                usp.m_id = intMatTag;
                usp.ShowDialog();
                return;
            }

            if (m_intMatIndex == 21)
            {
                UClay2 usp = new UClay2();
                usp.plDoc = plDoc;
                usp.soilParameters = soilParameters;
                usp.m_id = intMatTag;
                usp.ShowDialog();
                return;
            }
            if (m_intMatIndex == 22)
            {
                USand2A usp = new USand2A();
                usp.plDoc = plDoc;
                usp.soilParameters = soilParameters;
                usp.m_id = intMatTag;
                usp.ShowDialog();
                return;
            }
            if (m_intMatIndex == 23)
            {
                // USandB serves both index 19 and index 23, told apart by m_intTag 0 and 1.
                USandB usp = new USandB();
                usp.plDoc = plDoc;
                usp.soilParameters = soilParameters;
                usp.m_intTag = 1;
                usp.m_id = intMatTag;
                usp.ShowDialog();
                return;
            }
            if (15 > m_intMatIndex && m_intMatIndex >= 0)
            {
                BuiltinSand nd = new BuiltinSand();
                nd.plDoc = plDoc;
                nd.soilParameters = soilParameters;
                nd.Title = m_strMat;
                nd.m_id = m_intMatIndex;
                nd.ShowDialog();
                return;
            }
            // Clays follow the 15 sands, so the clay id is rebased: index 16 gives m_id 1.
            if (18 > m_intMatIndex && m_intMatIndex >= 15)
            {
                BuiltinClay nc = new BuiltinClay();
                nc.plDoc = plDoc;
                nc.soilParameters = soilParameters;
                nc.Title = m_strMat;
                nc.m_id = m_intMatIndex - 15;
                nc.ShowDialog();
                return;
            }
        }

        private void cboSoilMaterial_SelectionChanged(System.Object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // With no value path set, SelectedValue is the selected list entry itself.
            m_intMatIndex = cboSoilMaterial.SelectedIndex;
            m_strMat = cboSoilMaterial.SelectedValue.ToString();
        }
    }
}
