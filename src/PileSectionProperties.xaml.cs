/*
 * A dialog that shows a pile section's area A and its Iy, Iz and Jx values, each with a cracked
 * factor and the resulting cracked value, read from a PileParameters object the caller supplies.
 * The caller must assign pileParameters and plDoc before the window loads. On load the values are
 * copied into a PileSectionPropertiesData object that serves as the DataContext, and some text
 * boxes are filled directly. PileSectionPropertiesData recomputes a cracked value whenever its
 * factor string changes and reports errors per factor through IDataErrorInfo. OK writes the A, Iy
 * and Jx factors back to pileParameters only when both validity checks pass; Cancel closes without
 * writing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for PileSectionProperties.xaml
    /// </summary>
    public partial class PileSectionProperties : Window
    {
        /// <summary>
        /// Working copies of the section values and factors, filled from pileParameters on load and
        /// used to compute the cracked values shown.
        /// </summary>
        public double m_dbPileA;
        public double m_dbPileCrackedAFactor;
        public double m_dbPileCrackedIyFactor;
        public double m_dbPileCrackedIzFactor;
        public double m_dbPileCrackedJxFactor;
        public double m_dbPileIy;
        public double m_dbPileIz;
        public double m_dbPileJx;
        /// <summary>
        /// Supplied by the caller; it is read on load and OK writes to it, so it must be set before
        /// the window is shown.
        /// </summary>
        public PileParameters pileParameters;
        public PileSectionPropertiesData pileSectionPropertiesData;
        /// <summary>
        /// Window_Loaded reads m_blModelLocked from this before reassigning it from
        /// pileParameters.plDoc, so the caller must also set it.
        /// </summary>
        public OpenSeesPLDoc plDoc;

        #region Constructors
        /// <summary>
        /// The constructor gives the binding source placeholder values: area 0.3927, inertias 0.049
        /// and factors of "1". Window_Loaded overwrites all of them.
        /// </summary>
        public PileSectionProperties()
        {
            InitializeComponent();

            pileSectionPropertiesData = new PileSectionPropertiesData();

            pileSectionPropertiesData.A = 0.3927;
            pileSectionPropertiesData.Iy = 0.049;
            pileSectionPropertiesData.Iz = 0.049;
            pileSectionPropertiesData.Jx = 0.049;
            pileSectionPropertiesData.CrackedAFactor = "1";
            pileSectionPropertiesData.CrackedIyFactor = "1";
            pileSectionPropertiesData.CrackedIzFactor = "1";
            pileSectionPropertiesData.CrackedJxFactor = "1";

            // Factor text edits reach pileSectionPropertiesData through this DataContext, which
            // runs its setters and validation.
            DataContext = pileSectionPropertiesData;
        }
        #endregion

        /// <summary>
        /// Nothing is written back unless the input passes; an error message keeps the dialog open
        /// so the user can correct it.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Two checks run here: the data object's IDataErrorInfo rules, where a factor must be
            // a number above zero, and a parse of the raw text boxes, which catches text the
            // binding has not yet pushed.
            if (pileSectionPropertiesData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                // The values are converted again here; this cannot throw, because CheckValid has
                // just parsed the same three boxes.
                UItoData();
                this.Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private bool CheckValid()
        {
            try
            {
                Convert.ToDouble(txtCrackedAFactor.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtCrackedIyFactor.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtCrackedJxFactor.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Parses the A, Iy and Jx factor text boxes into pileParameters. Iz is not written here.
        /// </summary>
        private void UItoData()
        {
            pileParameters.m_dbPileCrackedAFactor = Convert.ToDouble(txtCrackedAFactor.Text);
            pileParameters.m_dbPileCrackedIyFactor = Convert.ToDouble(txtCrackedIyFactor.Text);
            pileParameters.m_dbPileCrackedJxFactor = Convert.ToDouble(txtCrackedJxFactor.Text);
        }

        /// <summary>
        /// Order matters here: A, Iy, Iz and Jx must be set before the factor strings, because each
        /// factor setter multiplies by the section value present at that moment.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // When the model is locked, the dialog is view-only: OK is disabled, so only Cancel
            // can close it.
            btnOK.IsEnabled = !(plDoc.m_blModelLocked);

            m_dbPileA = pileParameters.m_dbPileA;
            m_dbPileIy = pileParameters.m_dbPileIy;
            m_dbPileIz = pileParameters.m_dbPileIz;
            m_dbPileJx = pileParameters.m_dbPileJx;

            pileSectionPropertiesData.A = m_dbPileA;
            pileSectionPropertiesData.Iy = m_dbPileIy;
            pileSectionPropertiesData.Iz = m_dbPileIz;
            pileSectionPropertiesData.Jx = m_dbPileJx;

            // A factor setter recomputes only when the string actually changes. For example, a
            // loaded factor of 1 gives "1", which equals the constructor default, so CrackedA
            // would stay empty.
            pileSectionPropertiesData.CrackedAFactor = pileParameters.m_dbPileCrackedAFactor.ToString();
            pileSectionPropertiesData.CrackedIyFactor = pileParameters.m_dbPileCrackedIyFactor.ToString();
            pileSectionPropertiesData.CrackedIzFactor = pileParameters.m_dbPileCrackedIzFactor.ToString();
            pileSectionPropertiesData.CrackedJxFactor = pileParameters.m_dbPileCrackedJxFactor.ToString();

            m_dbPileCrackedAFactor = pileParameters.m_dbPileCrackedAFactor;
            m_dbPileCrackedIyFactor = pileParameters.m_dbPileCrackedIyFactor;
            m_dbPileCrackedIzFactor = pileParameters.m_dbPileCrackedIzFactor;
            m_dbPileCrackedJxFactor = pileParameters.m_dbPileCrackedJxFactor;

            // The four cracked values are set explicitly to cover factors whose strings did not
            // change. For example, A 0.3927 with factor 0.5 shows "0.19635".
            pileSectionPropertiesData.CrackedA = string.Format("{0:g}", Convert.ToDouble(m_dbPileA * m_dbPileCrackedAFactor));
            pileSectionPropertiesData.CrackedIy = string.Format("{0:g}", Convert.ToDouble(m_dbPileIy * m_dbPileCrackedIyFactor));
            pileSectionPropertiesData.CrackedIz = string.Format("{0:g}", Convert.ToDouble(m_dbPileIz * m_dbPileCrackedIzFactor));
            pileSectionPropertiesData.CrackedJx = string.Format("{0:g}", Convert.ToDouble(m_dbPileJx * m_dbPileCrackedJxFactor));

            // These boxes are assigned directly rather than through the binding source, whose
            // section values are plain fields.
            txtA.Text = m_dbPileA.ToString();
            txtIy.Text = m_dbPileIy.ToString();
            txtJx.Text = m_dbPileJx.ToString();

            plDoc = pileParameters.plDoc;
            string strA = "", strI = "";
            // Unit 0 selects metric labels; any other value falls back to feet.
            if (plDoc.m_intUnit == 0)
            {
                strA = "[m2]";
                strI = "[m4]";
            }
            else
            {
                strA = "[ft2]";
                strI = "[ft4]";
            }
            lblAUnit.Content = strA;
            lblIyUnit.Content = strI;
            lblJxUnit.Content = strI;
            lblCrackedAUnit.Content = strA;
            lblCrackedIyUnit.Content = strI;
            lblCrackedJxUnit.Content = strI;
        }
    }

    /// <summary>
    /// The binding source for the dialog. Each factor is kept as the raw string the user typed, so
    /// that invalid text can be shown and reported instead of being rejected by the binding.
    /// </summary>
    public class PileSectionPropertiesData : IDataErrorInfo, INotifyPropertyChanged
    {
        #region Constructors
        public PileSectionPropertiesData()
        { }
        #endregion

        /// <summary>
        /// These are plain fields, so they raise no change notifications; a cracked value uses
        /// whichever value was set before its factor.
        /// </summary>
        public double A;
        public double Iy;
        public double Iz;
        public double Jx;

        private string crackedA;
        /// <summary>
        /// The setter stores the text, notifies, and then rebuilds crackedA as factor × A. Text
        /// that is not a number, or a factor of zero or less, yields an empty string: "-1" gives
        /// "". The backing field is written directly, which is why CrackedA is notified separately.
        /// </summary>
        public string CrackedAFactor
        {
            get { return crackedAFactor; }
            set
            {
                if (crackedAFactor != value)
                {
                    crackedAFactor = value;
                    NotifyPropertyChanged("CrackedAFactor");

                    double af = 0;
                    crackedA = "";
                    try
                    {
                        af = Convert.ToDouble(crackedAFactor);
                        crackedA = string.Format("{0:g}", af * A);
                        // The product is formatted before the sign is tested, so a non-positive
                        // factor overwrites it with empty.
                        if (af <= 0)
                            crackedA = "";
                    }
                    catch (Exception ex)
                    {
                        crackedA = "";
                    }
                    NotifyPropertyChanged("CrackedA");
                }
            }
        }
        private string crackedAFactor;

        private string crackedIy;
        /// <summary>
        /// This follows the same pattern as CrackedAFactor, using Iy.
        /// </summary>
        public string CrackedIyFactor
        {
            get { return crackedIyFactor; }
            set
            {
                if (crackedIyFactor != value)
                {
                    crackedIyFactor = value;
                    NotifyPropertyChanged("CrackedIyFactor");

                    double iyf = 0;
                    crackedIy = "";
                    try
                    {
                        iyf = Convert.ToDouble(crackedIyFactor);
                        crackedIy = string.Format("{0:g}", iyf * Iy);
                        if (iyf <= 0)
                            crackedIy = "";
                    }
                    catch (Exception ex)
                    {
                        crackedIy = "";
                    }
                    NotifyPropertyChanged("CrackedIy");
                }
            }
        }
        private string crackedIyFactor;

        private string crackedIz;
        /// <summary>
        /// This follows the same pattern as CrackedAFactor, using Iz.
        /// </summary>
        public string CrackedIzFactor
        {
            get { return crackedIzFactor; }
            set
            {
                if (crackedIzFactor != value)
                {
                    crackedIzFactor = value;
                    NotifyPropertyChanged("CrackedIzFactor");

                    double izf = 0;
                    crackedIz = "";
                    try
                    {
                        izf = Convert.ToDouble(crackedIzFactor);
                        crackedIz = string.Format("{0:g}", izf * Iz);
                        if (izf <= 0)
                            crackedIz = "";
                    }
                    catch (Exception ex)
                    {
                        crackedIz = "";
                    }
                    NotifyPropertyChanged("CrackedIz");
                }
            }
        }
        private string crackedIzFactor;

        private string crackedJx;
        /// <summary>
        /// This follows the same pattern as CrackedAFactor, using Jx.
        /// </summary>
        public string CrackedJxFactor
        {
            get { return crackedJxFactor; }
            set
            {
                if (crackedJxFactor != value)
                {
                    crackedJxFactor = value;
                    NotifyPropertyChanged("CrackedJxFactor");

                    double jxf = 0;
                    crackedJx = "";
                    try
                    {
                        jxf = Convert.ToDouble(crackedJxFactor);
                        crackedJx = string.Format("{0:g}", jxf * Jx);
                        if (jxf <= 0)
                            crackedJx = "";
                    }
                    catch (Exception ex)
                    {
                        crackedJx = "";
                    }
                    NotifyPropertyChanged("CrackedJx");
                }
            }
        }
        private string crackedJxFactor;

        /// <summary>
        /// These cracked values are display strings. The factor setters and Window_Loaded normally
        /// fill them; setting one here does not change its factor.
        /// </summary>
        public string CrackedA
        {
            get { return crackedA; }
            set
            {
                if (crackedA != value)
                {
                    crackedA = value;
                    NotifyPropertyChanged("CrackedA");
                }
            }
        }

        public string CrackedIy
        {
            get { return crackedIy; }
            set
            {
                if (crackedIy != value)
                {
                    crackedIy = value;
                    NotifyPropertyChanged("CrackedIy");
                }
            }
        }

        public string CrackedIz
        {
            get { return crackedIz; }
            set
            {
                if (crackedIz != value)
                {
                    crackedIz = value;
                    NotifyPropertyChanged("CrackedIz");
                }
            }
        }

        public string CrackedJx
        {
            get { return crackedJx; }
            set
            {
                if (crackedJx != value)
                {
                    crackedJx = value;
                    NotifyPropertyChanged("CrackedJx");
                }
            }
        }

        private bool valid;
        /// <summary>
        /// Valid is true when the indexer returns no error for the A, Iy and Jx factors. Each call
        /// re-parses the current strings.
        /// </summary>
        public bool Valid
        {
            get { return this["CrackedAFactor"] == null && this["CrackedIyFactor"] == null && this["CrackedJxFactor"] == null; }
        }

        /// <summary>
        /// Always null: there is no object-level error, so errors are reported only per property
        /// through the indexer.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        public string this[string name]
        {
            get
            {
                string result = null;
                // Every lookup resets this field, so it reflects only the most recent property
                // checked.
                valid = true;

                double af = 0;
                switch (name)
                {
                    case "CrackedAFactor":
                        try
                        {
                            af = Convert.ToDouble(crackedAFactor);
                        }
                        catch (Exception ex)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            // This break leaves the switch from inside the catch, so a parse
                            // failure keeps the "enter a number" message and skips the sign test.
                            break;
                        }
                        if (af <= 0)
                        {
                            result = "Cracked Factor must be greater than zero.";
                            valid = false;
                        }
                        break;

                    case "CrackedIyFactor":
                        try
                        {
                            af = Convert.ToDouble(crackedIyFactor);
                        }
                        catch (Exception ex)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (af <= 0)
                        {
                            result = "Cracked Factor must be greater than zero.";
                            valid = false;
                        }
                        break;

                    case "CrackedIzFactor":
                        try
                        {
                            af = Convert.ToDouble(crackedIzFactor);
                        }
                        catch (Exception ex)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (af <= 0)
                        {
                            result = "Cracked Factor must be greater than zero.";
                            valid = false;
                        }
                        break;

                    case "CrackedJxFactor":
                        try
                        {
                            af = Convert.ToDouble(crackedJxFactor);
                        }
                        catch (Exception ex)
                        {
                            result = "Please enter a number.";
                            valid = false;
                            break;
                        }
                        if (af <= 0)
                        {
                            result = "Cracked Factor must be greater than zero.";
                            valid = false;
                        }
                        break;
                }

                return result;
            }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A snapshot is not taken; the handler is checked and invoked in place, and nothing
        /// happens when no binding has subscribed.
        /// </summary>
        private void NotifyPropertyChanged(String str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }
        #endregion
    }
}
