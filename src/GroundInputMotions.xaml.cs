/*
 * A WPF dialog that edits plDoc's multi-motion settings: the record folder, which records are
 * used, X/Y/Z scale factors, whether the whole record or a start/end window is computed, the
 * computation time step and the thread count. On load it copies settings and per-record selection
 * flags out of plDoc, asks plDoc to scan the folder and measure each record, and binds one Motions
 * row per record to dgInputMotions. Selection lives in an int array parallel to the grid rows (1
 * selected, 0 not), kept in step by the checkbox and button handlers, and the group header always
 * restates total and selected counts. Nothing is written back to plDoc until OK passes validation,
 * so Cancel simply discards edits. plDoc must be assigned before the window loads.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for GroundInputMotions.xaml
    /// </summary>
    public partial class GroundInputMotions : Window
    {
        public AnalysisEngine                  analysisEngine;
        /// <summary>
        /// Used as the window's data context; btnOK_Click also checks its Valid flag before saving.
        /// </summary>
        public GroundInputMotionsData          groundInputMotionsData;
        /// <summary>
        /// Passed through unchanged to each MotionView opened by ViewMotion.
        /// </summary>
        public GroundMotions                   groundMotions;

        /// <summary>
        /// The per-record arrays below are sized numMotions + 1 and indexed by zero-based grid row,
        /// so entry i describes the record shown in row i.
        /// </summary>
        private double[]                       m_dbMultiMotionMotion_timeStep;
        /// <summary>
        /// Holds 1 for a selected record and 0 otherwise; this is the dialog's own copy and only
        /// reaches plDoc in btnOK_Click.
        /// </summary>
        private int[]                          m_intMultiMotionMotion_Selected;
        private int[]                          m_intMultiMotionMotion_numOfPoints;
        /// <summary>
        /// Count of entries equal to 1 in the selection array, shown in the group header.
        /// </summary>
        private int                            m_intMultiMotionMotion_numOfSelected;
        private int[]                          m_intMultiMotionMotion_numOfSteps;
        private int                            m_intMultiMotion_numMotions;
        /// <summary>
        /// Root folder of the records; ViewMotion builds each record's full path under it.
        /// </summary>
        private string                         m_strMultiMotion_motionFolder;
        public OpenSeesPLMainWindow mainWindow;
        public OpenSeesPLDoc plDoc;
        /// <summary>
        /// Sets placeholder defaults because plDoc is not known yet; Window_Loaded overwrites every
        /// one of them from plDoc.
        /// </summary>
        public GroundInputMotions()
        {
            InitializeComponent();

            groundInputMotionsData = new GroundInputMotionsData();
            groundInputMotionsData.ScaleFactorX = 1.0;
            groundInputMotionsData.ScaleFactorY = 1.0;
            groundInputMotionsData.ScaleFactorZ = 1.0;
            groundInputMotionsData.FreeVibrationDuration = 5.0;
            groundInputMotionsData.StartTime = 0.0;
            groundInputMotionsData.EndTime = 5.0;
            groundInputMotionsData.TimeStep = 0.02;

            // Binding this object as the data context lets bound controls show and edit these
            // values.
            this.DataContext = groundInputMotionsData;
        }

        /// <summary>
        /// Runs after plDoc has been assigned by the caller; reads all stored settings from it and
        /// rebuilds the record list from disk.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can be inspected here, but its settings cannot be saved.
            btnOK.IsEnabled = !plDoc.m_blModelLocked;

            txtInputMotionFolder.Text = plDoc.m_strMultiMotion_motionFolder;

            m_strMultiMotion_motionFolder = plDoc.m_strMultiMotion_motionFolder;

            int i;
            StringCollection strMotions1 = new StringCollection();
            StringCollection strMotions = new StringCollection();
            StringCollection strMultiMotion_motionBinName = new StringCollection();
            StringCollection strMultiMotion_motionDir = new StringCollection();
            StringCollection strMultiMotion_motionSubDir = new StringCollection();
            StringCollection strMultiMotion_motionSubSubDir = new StringCollection();
            // SearchDirectory fills the six collections; strMotions1's count defines how many
            // records there are, and the bin name, directory and strMotions collections are read
            // in parallel with it below.
            plDoc.SearchDirectory(m_strMultiMotion_motionFolder,
                             strMultiMotion_motionSubSubDir,
                             strMultiMotion_motionBinName,
                             strMultiMotion_motionSubDir,
                             strMultiMotion_motionDir,
                             strMotions1, strMotions);

            m_intMultiMotion_numMotions = strMotions1.Count;

            // Each array gets one spare slot beyond the record count; only indices 0 to numMotions
            // - 1 are read or written here.
            m_intMultiMotionMotion_numOfPoints = new int[m_intMultiMotion_numMotions + 1];
            m_dbMultiMotionMotion_timeStep = new double[m_intMultiMotion_numMotions + 1];
            m_intMultiMotionMotion_numOfSteps = new int[m_intMultiMotion_numMotions + 1];
            m_intMultiMotionMotion_Selected = new int[m_intMultiMotion_numMotions + 1];

            // Copies plDoc's stored flags so checkbox clicks don't change plDoc before OK; plDoc's
            // array must hold at least as many entries as the folder now has records.
            for (i = 0; i < m_intMultiMotion_numMotions; i++)
            {
                m_intMultiMotionMotion_Selected[i] = plDoc.m_intMultiMotionMotion_Selected[i];
            }

            // The stored count is taken as-is rather than recounted from the copied flags.
            m_intMultiMotionMotion_numOfSelected = plDoc.m_intMultiMotionMotion_numOfSelected;

            // Fills the point count, time step and step count for each record from its file.
            plDoc.FindMultiMotionMotionDuring(m_intMultiMotion_numMotions,
                strMotions1, m_intMultiMotionMotion_numOfPoints, m_dbMultiMotionMotion_timeStep,
                m_intMultiMotionMotion_numOfSteps);

            // Each row's fields are preformatted strings; Duration is points times time step, e.g.
            // 2000 points at 0.01 s gives "20".
            List<Motions> itemList = new List<Motions>();
            for (i = 0; i < m_intMultiMotion_numMotions; i++)
            {
                itemList.Add(new Motions
                {
                    Selected = m_intMultiMotionMotion_Selected[i] == 1 ? true :false,
                    RecordNo = Convert.ToString(i + 1),
                    BinName = Convert.ToString(strMultiMotion_motionBinName[i]),
                    MotionName = Convert.ToString(strMultiMotion_motionDir[i]) + "\\" + Convert.ToString(strMotions[i]),
                    NumberOfPoints = Convert.ToString(m_intMultiMotionMotion_numOfPoints[i]),
                    TimeStep = Convert.ToString(m_dbMultiMotionMotion_timeStep[i]),
                    Duration = Convert.ToString(m_intMultiMotionMotion_numOfPoints[i] * m_dbMultiMotionMotion_timeStep[i])
                });
            }
            this.dgInputMotions.ItemsSource = itemList;

            // Header text shared by every handler that changes the selection, e.g. "Input Motions
            // (12 Records in Total; 5 Records Selected)".
            string strTitle = string.Format("Input Motions ({0:d} Records in Total; {1:d} Records Selected)",
                                          m_intMultiMotion_numMotions, m_intMultiMotionMotion_numOfSelected);
            this.grpInputMotions.Header = strTitle;

            groundInputMotionsData.ScaleFactorX = plDoc.m_dbScaleFactor;
            groundInputMotionsData.ScaleFactorY = plDoc.m_dbScaleFactorY;
            groundInputMotionsData.ScaleFactorZ = plDoc.m_dbScaleFactorZ;
            groundInputMotionsData.FreeVibrationDuration = plDoc.m_dbMultiMotion_FreeVibrationDuration;
            groundInputMotionsData.StartTime = plDoc.m_dbComputeStartTime;
            groundInputMotionsData.EndTime = plDoc.m_dbMultiMotion_TotalTime;
            groundInputMotionsData.TimeStep = plDoc.m_dbMultiMotion_TimeStep;

            // Type 0 computes the entire record plus a free-vibration tail, so only that box is
            // editable; type 1 computes between a start and end time, so only those two boxes are.
            // Any other stored value leaves the controls as the XAML defines them.
            if (plDoc.m_intMultiMotion_ComputeResponseType == 0)
            {
                this.rbtComputeEntireRecord.IsChecked = true;
                this.txtFreeVibrationDuration.IsEnabled = true;

                this.txtComputeStartTime.IsEnabled = false;
                this.txtComputeEndTime.IsEnabled = false;
            }
            else if (plDoc.m_intMultiMotion_ComputeResponseType == 1)
            {
                this.rbtComputePartialRecord.IsChecked = true;
                this.txtFreeVibrationDuration.IsEnabled = false;

                this.txtComputeStartTime.IsEnabled = true;
                this.txtComputeEndTime.IsEnabled = true;
            }

            // Offers 1 to 8 threads; the stored thread count maps to index count - 1 (4 threads
            // selects the fourth item), and btnOK_Click adds the 1 back.
            cboNumThreads.Items.Clear();
            for (i = 0; i < 8; i++)
            {
                strTitle = string.Format("{0:d}", i + 1);
                cboNumThreads.Items.Add(strTitle);
            }
            cboNumThreads.SelectedIndex = plDoc.m_intMultiMotion_numOfThreads - 1;
        }

        /// <summary>
        /// Returns the cell at the given row and column, or null when the row container cannot be
        /// obtained; it looks inside the row for its cells presenter and asks that for the column's
        /// container.
        /// </summary>
        public DataGridCell GetCell(DataGrid dataGrid1, int row,
         int column)
        {
            DataGridRow rowContainer = this.GetRow(dataGrid1, row);

            if (rowContainer != null)
            {
                DataGridCellsPresenter presenter = GetVisualChild<
                   DataGridCellsPresenter>(rowContainer);

                // Try to get the cell but it may possibly be virtualized.
                var cell = (DataGridCell)presenter.ItemContainerGenerator.
                         ContainerFromIndex(column);

                // A null container means the cell was not generated; scrolling the row and column
                // into view forces generation before asking again.
                if (cell == null)
                {
                    // Now try to bring into view and retreive the cell.
                    dataGrid1.ScrollIntoView(rowContainer,
                       dataGrid1.Columns[column]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.
                      ContainerFromIndex(column);
                }
                return cell;
            }
            return null;
        }

        /// <summary>
        /// Returns the row container for an item index; with row virtualization, rows off-screen
        /// have no container and ContainerFromIndex yields null.
        /// </summary>
        public DataGridRow GetRow(DataGrid dataGrid1, int index)
        {
            var row = (DataGridRow)dataGrid1.ItemContainerGenerator.ContainerFromIndex(index);

            // Updating layout and scrolling the item into view makes the grid generate the row, so
            // the second lookup can succeed; it may still return null.
            if (row == null)
            {
                // May be virtualized, bring into view and try again.
                dataGrid1.UpdateLayout();
                dataGrid1.ScrollIntoView(dataGrid1.Items[index]);
                row = (DataGridRow)dataGrid1.ItemContainerGenerator.ContainerFromIndex(index);
            }

            return row;
        }

        /// <summary>
        /// Depth-first search of the visual tree that returns the first descendant of type T, or
        /// null when no descendant matches.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = null;

            int numVisuals = VisualTreeHelper.GetChildrenCount(
                        parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(
                       parent, i);

                // A child that is not a T is searched recursively before moving on to its
                // siblings.
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        /// <summary>
        /// Lets the user pick a new record folder; the dialog starts at the current folder, and on
        /// success the record list, arrays and selection are rebuilt from scratch.
        /// </summary>
        private void btnInputMotionFolder_Click(object sender, RoutedEventArgs e)
        {
            int i;
            string strDir;
            StringCollection strMotions2 = new StringCollection();
            StringCollection strMotions = new StringCollection();
            StringCollection strMultiMotion_motionBinName = new StringCollection();
            StringCollection strMultiMotion_motionDir = new StringCollection();
            StringCollection strMultiMotion_motionSubDir = new StringCollection();
            StringCollection strMultiMotion_motionSubSubDir = new StringCollection();

            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.SelectedPath = m_strMultiMotion_motionFolder;
            System.Windows.Forms.DialogResult result = dlg.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                strDir = dlg.SelectedPath;
                plDoc.SearchDirectory(strDir,
                             strMultiMotion_motionSubSubDir,
                             strMultiMotion_motionBinName,
                             strMultiMotion_motionSubDir,
                             strMultiMotion_motionDir,
                             strMotions2, strMotions);

                // Returning here before any field changes keeps the previous folder, arrays and
                // grid intact when the chosen folder holds no records.
                if (strMotions2.Count <= 0)
                {
                    MessageBox.Show("The chosen folder does not contain valid input motion files. Please try again.",
                                    "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // From here on the new folder replaces the old one and every per-record array is
                // reallocated for the new count.
                m_strMultiMotion_motionFolder = strDir;

                txtInputMotionFolder.Text = m_strMultiMotion_motionFolder;

                m_intMultiMotion_numMotions = strMotions2.Count;

                m_intMultiMotionMotion_numOfPoints = new int[m_intMultiMotion_numMotions + 1];
                m_dbMultiMotionMotion_timeStep = new double[m_intMultiMotion_numMotions + 1];
                m_intMultiMotionMotion_numOfSteps = new int[m_intMultiMotion_numMotions + 1];
                m_intMultiMotionMotion_Selected = new int[m_intMultiMotion_numMotions + 1];

                plDoc.FindMultiMotionMotionDuring(m_intMultiMotion_numMotions,
                     strMotions2, m_intMultiMotionMotion_numOfPoints, m_dbMultiMotionMotion_timeStep,
                     m_intMultiMotionMotion_numOfSteps);

                List<Motions> itemList = new List<Motions>();
                for (i = 0; i < m_intMultiMotion_numMotions; i++)
                {
                    // Old selection flags referred to another folder's records, so every new
                    // record starts selected.
                    m_intMultiMotionMotion_Selected[i] = 1;
                    itemList.Add(new Motions
                    {
                        Selected = m_intMultiMotionMotion_Selected[i] == 1 ? true : false,
                        RecordNo = Convert.ToString(i + 1),
                        BinName = Convert.ToString(strMultiMotion_motionBinName[i]),
                        MotionName = Convert.ToString(strMultiMotion_motionDir[i]) + "\\" + Convert.ToString(strMotions[i]),
                        NumberOfPoints = Convert.ToString(m_intMultiMotionMotion_numOfPoints[i]),
                        TimeStep = Convert.ToString(m_dbMultiMotionMotion_timeStep[i]),
                        Duration = Convert.ToString(m_intMultiMotionMotion_numOfPoints[i] * m_dbMultiMotionMotion_timeStep[i])
                    });
                }
                this.dgInputMotions.ItemsSource = itemList;

                // All records are selected, so the selected count equals the total.
                m_intMultiMotionMotion_numOfSelected = m_intMultiMotion_numMotions;
                string strTitle = string.Format("Input Motions ({0:d} Records in Total; {1:d} Records Selected)",
                                              m_intMultiMotion_numMotions, m_intMultiMotionMotion_numOfSelected);
                this.grpInputMotions.Header = strTitle;
            }
        }

        /// <summary>
        /// Ticks every checkbox found in the grid's visual tree, then sets every flag in the
        /// selection array, so the array covers all records even if only some checkboxes were
        /// found.
        /// </summary>
        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            List<CheckBox> childList = new List<CheckBox>();
            FindChildGroup<CheckBox>(dgInputMotions, "chkSelection", ref childList);
            foreach (CheckBox chk in childList)
            {
                chk.IsChecked = true;
            }

            int i;
            for (i = 0; i < m_intMultiMotion_numMotions; i++)
            {
                m_intMultiMotionMotion_Selected[i] = 1;
            }
            m_intMultiMotionMotion_numOfSelected = m_intMultiMotion_numMotions;
            string strTitle = string.Format("Input Motions ({0:d} Records in Total; {1:d} Records Selected)",
                                          m_intMultiMotion_numMotions, m_intMultiMotionMotion_numOfSelected);
            this.grpInputMotions.Header = strTitle;
        }

        /// <summary>
        /// Recursively collects every descendant of type T whose Name equals childName; a match is
        /// still searched below, so nested matches are found too. Each T found is treated as a
        /// FrameworkElement to read its Name.
        /// </summary>
        public static void FindChildGroup<T>(DependencyObject parent, string childName, ref List<T> list) where T : DependencyObject
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                T result = (child as T);
                if (result == null)
                {
                    FindChildGroup<T>(child, childName, ref list);
                }
                else
                {
                    FrameworkElement frameworkElement = result as FrameworkElement;
                    if (frameworkElement.Name == childName)
                        list.Add(result);

                    FindChildGroup<T>(child, childName, ref list);
                }
            }
        }

        /// <summary>
        /// Mirror of btnSelectAll_Click: unticks the found checkboxes, clears every flag and sets
        /// the selected count to 0.
        /// </summary>
        private void btnDeselectAll_Click(object sender, RoutedEventArgs e)
        {
            List<CheckBox> childList = new List<CheckBox>();
            FindChildGroup<CheckBox>(dgInputMotions, "chkSelection", ref childList);
            foreach (CheckBox chk in childList)
            {
                chk.IsChecked = false;
            }

            int i;
            for (i = 0; i < m_intMultiMotion_numMotions; i++)
            {
                m_intMultiMotionMotion_Selected[i] = 0;
            }
            m_intMultiMotionMotion_numOfSelected = 0;
            string strTitle = string.Format("Input Motions ({0:d} Records in Total; {1:d} Records Selected)",
                                          m_intMultiMotion_numMotions, m_intMultiMotionMotion_numOfSelected);
            this.grpInputMotions.Header = strTitle;
        }

        private void btnRemoveAll_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnImport_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnViewMotion_Click(object sender, RoutedEventArgs e)
        {
            ViewMotion();
        }

        /// <summary>
        /// Opens a MotionView for the grid's selected row, passing that record's point count, time
        /// step and file path.
        /// </summary>
        private void ViewMotion()
        {
            int curMotionIndex = this.dgInputMotions.SelectedIndex;

            // SelectedIndex is -1 with no selected row, and the array lookups below need a valid
            // index.
            if (curMotionIndex < 0)
            {
                MessageBox.Show("Please select a motion and try again.", "OpenSeesPL",
                                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            MotionView motionView = new MotionView();
            motionView.m_intCurrMotionNum = curMotionIndex;
            motionView.Owner = this;
            motionView.plDoc = plDoc;
            motionView.m_intNumPoints = m_intMultiMotionMotion_numOfPoints[curMotionIndex];
            motionView.m_dbTimeStep = m_dbMultiMotionMotion_timeStep[curMotionIndex];

            // Columns 2 and 3 are read from the displayed cells as TextBlocks; their texts are
            // joined under the folder, so root, "A" and "B" give root\A\B.
            DataGridCell cell = this.GetCell(this.dgInputMotions, curMotionIndex, 2);
            TextBlock tbx = cell.Content as TextBlock;
            string strMotions1 = tbx.Text;
            cell = this.GetCell(this.dgInputMotions, curMotionIndex, 3);
            tbx = cell.Content as TextBlock;
            string strMotions2 = tbx.Text;
            motionView.m_strMotionFolder = m_strMultiMotion_motionFolder + "\\" + strMotions1 + "\\" + strMotions2;

            motionView.groundMotions = groundMotions;

            // Refuses to show a record with no points, a non-positive time step or an empty name
            // part, since the view would have nothing valid to plot.
            if (curMotionIndex < 0 || m_intMultiMotionMotion_numOfPoints[curMotionIndex] <= 0 ||
                m_dbMultiMotionMotion_timeStep[curMotionIndex] <= 0.0 || strMotions1.Length <= 0 || strMotions2.Length <= 0)
            {
                MessageBox.Show("Invalid motion. Please try again.", "OpenSeesPL",
                                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            motionView.ShowDialog();
        }

        private void btnDisplayIntensityMeasures_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Whole-record mode uses only the free-vibration duration; the start and end boxes are
        /// disabled, matching type 0 in Window_Loaded.
        /// </summary>
        private void rbtComputeEntireRecord_Click(object sender, RoutedEventArgs e)
        {
            this.txtFreeVibrationDuration.IsEnabled = true;
            this.txtComputeStartTime.IsEnabled = false;
            this.txtComputeEndTime.IsEnabled = false;
        }

        /// <summary>
        /// Partial-record mode uses only the start and end times, matching type 1 in Window_Loaded.
        /// </summary>
        private void rbtComputePartialRecord_Click(object sender, RoutedEventArgs e)
        {
            this.txtFreeVibrationDuration.IsEnabled = false;
            this.txtComputeStartTime.IsEnabled = true;
            this.txtComputeEndTime.IsEnabled = true;
        }

        /// <summary>
        /// Saves to plDoc only when both the bound data object reports valid and every text box
        /// parses as a number; otherwise nothing is written and the window stays open.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!groundInputMotionsData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "OpenSeesPL",
                                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            plDoc.m_strMultiMotion_motionFolder = m_strMultiMotion_motionFolder;
            int i;
            int intSelected = 0;
            // Copies each flag to plDoc and recounts the selection from the flags rather than
            // trusting the running count.
            for (i = 0; i < m_intMultiMotion_numMotions; i++)
            {
                plDoc.m_intMultiMotionMotion_Selected[i] = m_intMultiMotionMotion_Selected[i];
                if (m_intMultiMotionMotion_Selected[i] == 1)
                {
                    intSelected += 1;
                }
            }
            plDoc.m_intMultiMotionMotion_numOfSelected = intSelected;

            plDoc.m_dbScaleFactor = Convert.ToDouble(this.txtScaleFactorX.Text);
            plDoc.m_dbScaleFactorY = Convert.ToDouble(this.txtScaleFactorY.Text);
            plDoc.m_dbScaleFactorZ = Convert.ToDouble(this.txtScaleFactorZ.Text);

            // If neither radio button is checked, plDoc keeps its previous response type.
            if (this.rbtComputeEntireRecord.IsChecked == true)
            {
                plDoc.m_intMultiMotion_ComputeResponseType = 0;
            }
            else if (this.rbtComputePartialRecord.IsChecked == true)
            {
                plDoc.m_intMultiMotion_ComputeResponseType = 1;
            }

            // All three time fields are saved whichever mode is chosen; the mode only decides
            // which ones are editable.
            plDoc.m_dbMultiMotion_FreeVibrationDuration = Convert.ToDouble(this.txtFreeVibrationDuration.Text);

            plDoc.m_dbComputeStartTime = Convert.ToDouble(this.txtComputeStartTime.Text);
            plDoc.m_dbMultiMotion_TotalTime = Convert.ToDouble(this.txtComputeEndTime.Text);

            plDoc.m_dbMultiMotion_TimeStep = Convert.ToDouble(this.txtComputationTimeStep.Text);

            // Reverses the index mapping from Window_Loaded: item index 0 stores 1 thread.
            plDoc.m_intMultiMotion_numOfThreads = cboNumThreads.SelectedIndex + 1;

            // Marks the document as changed before the dialog closes.
            plDoc.m_blIsModified = true;
            Close();
        }

        private bool CheckValid()
        {
            try
            {
                Convert.ToDouble(this.txtScaleFactorX.Text);
            }
            catch (System.Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtScaleFactorY.Text);
            }
            catch (System.Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtScaleFactorZ.Text);
            }
            catch (System.Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtFreeVibrationDuration.Text);
            }
            catch (System.Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtComputeStartTime.Text);
            }
            catch (System.Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtComputeEndTime.Text);
            }
            catch (System.Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(this.txtComputationTimeStep.Text);
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Closes without writing anything to plDoc; all edits lived only in this window's fields.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Updates the selection flag of the clicked row and refreshes the header count.
        /// </summary>
        private void chkSelection_Click(object sender, RoutedEventArgs e)
        {
            var chk = sender as CheckBox;
            if (chk != null)
            {
                // Each checkbox's data context is its row's Motions item, so its position in Items
                // gives the record index used by the arrays.
                int indexSelected = dgInputMotions.Items.IndexOf(chk.DataContext);
                string strTitle;

                if (chk.IsChecked == true)
                    this.m_intMultiMotionMotion_Selected[indexSelected] = 1;
                else
                    this.m_intMultiMotionMotion_Selected[indexSelected] = 0;

                // Recounts all flags rather than adding or subtracting one, so the count stays
                // correct even if a click did not change the state.
                int intNumSelected = 0;
                indexSelected = 0;
                for (indexSelected = 0; indexSelected < m_intMultiMotion_numMotions; indexSelected++)
                {
                    if (m_intMultiMotionMotion_Selected[indexSelected] == 1)
                    {
                        intNumSelected += 1;
                    }
                }
                m_intMultiMotionMotion_numOfSelected = intNumSelected;
                strTitle = string.Format("Input Motions ({0:d} Records in Total; {1:d} Records Selected)",
                                              m_intMultiMotion_numMotions, m_intMultiMotionMotion_numOfSelected);
                this.grpInputMotions.Header = strTitle;
            }
        }

        /// <summary>
        /// Double-clicking a row does the same as the View Motion button, using the row it selects.
        /// </summary>
        private void dgInputMotions_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ViewMotion();
        }
    }

    /// <summary>
    /// One grid row: Selected seeds the checkbox, and the other fields are display strings already
    /// formatted in the window, with RecordNo counting from 1.
    /// </summary>
    public class Motions
    {
        public bool Selected { set; get; }
        public string RecordNo { set; get; }
        public string BinName { set; get; }
        public string MotionName { set; get; }
        public string NumberOfPoints { set; get; }
        public string TimeStep { set; get; }
        public string Duration { set; get; }
    }
}
