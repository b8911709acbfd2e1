/*
 * Tracks a running OpenSees analysis by polling two trace files in the model's output folder every
 * 200 ms. traceTot.txt gives the current run number and a total time, and traceCurr.txt gives the
 * time reached so far. Each tick turns these into a stage description and a percentage. When the
 * last run reaches 100%, the window closes and opens the output view that matches the analysis
 * type; it also closes with a message if the external process exits first. The window locks the
 * shared document model while loaded and unlocks it on unload or when the user stops the analysis.
 * In the main window's testing mode, a second timer started after completion closes other windows
 * and restarts the main window's timer.
 */
using Microsoft.Win32;
using OpenTK.Graphics.OpenGL;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Threading;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace OpenSeesPL {
    public partial class Progress : Window {
        /// <summary>
        /// Ticks arrive on the UI thread, so the handler updates controls directly.
        /// </summary>
        private readonly DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Used only in testing mode. It is started once the analysis completes, and its handler
        /// stops it on the first tick, so it fires once.
        /// </summary>
        private readonly DispatcherTimer dispatcherTesterTimer;
        private double m_dbTotalTime;
        /// <summary>
        /// The last shown percentage and its run number. Together they keep the bar from moving
        /// backward within a run.
        /// </summary>
        private int m_intLastPos;
        private int m_intLastRun;
        private int m_intPercentage;
        /// <summary>
        /// Parsed from traceTot.txt on each tick. Run number 11 is mapped back to 1.
        /// </summary>
        private int m_intRunNo;
        /// <summary>
        /// Both must be set before the window loads, because Window_Loaded and every tick
        /// dereference them.
        /// </summary>
        public OpenSeesPLMainWindow mainWindow;
        public OpenSeesPLDoc plDoc;

        public Progress() {
            InitializeComponent();

            dispatcherTimer = new DispatcherTimer();
            dispatcherTesterTimer = new DispatcherTimer();

            // The width-4 format pads the number, so 0 shows as "   0%" and 100 as " 100%".
            lblPercentage.Content = String.Format("{0,4:d}%", 0);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // Locks the model while this window is loaded. The parameters dialog disables its OK
            // button while this flag is set.
            plDoc.m_blModelLocked = true;
            mainWindow.UpdateLockImage(plDoc.m_blModelLocked);

            // FEA types 0, 1 and 2 pick the pushover, mode shape and base shaking titles. Any
            // other value keeps the existing title, which still gets the file name appended.
            if (plDoc.m_intFEAType == 0) {
                Title = "OpenSees Analysis in Progress (Pushover)";
            }
            else if (plDoc.m_intFEAType == 1) {
                Title = "OpenSees Analysis in Progress (Mode Shape)";
            }
            else if (plDoc.m_intFEAType == 2) {
                Title = "OpenSees Analysis in Progress (Base Shaking)";
            }

            Title = Title + " - " + plDoc.m_strFileName + ".opl";

            dispatcherTimer.Tick += dispatcherTimer_Tick;
            dispatcherTesterTimer.Tick += dispatcherTesterTimer_Tick;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 200); // 200 ms
            dispatcherTesterTimer.Interval = new TimeSpan(0, 0, 0, 0, 2000); // 2000 ms
            // Only the polling timer starts here; the tester timer waits for the analysis to
            // complete.
            dispatcherTimer.Start();
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e) {
            string line;
            StreamReader streader;
            string fileName = plDoc.m_strFileName + plDoc.m_strFileNameSfx;
            string folderName = plDoc.m_strModelFolder + "\\" + fileName;

            double dbCurrTime = 0;
            int intPercentage = 0;
            string percentage;

            bool blReset = false;

            string tempFolder = folderName + "\\";
            string str = tempFolder + "traceTot.txt";
            try {
                streader = new StreamReader(str);  // Can not count lines in the trace file as it is not yet closed (locked) by OpenSeesPL process
            }
            catch {
                // A trace file that cannot be opened is expected while a run is starting. It
                // counts as a failure only if the process has already exited; otherwise the next
                // tick tries again.
                if (plDoc.m_exeProcess.HasExited) {
                    this.Close();
                    dispatcherTimer.Stop();
                    MessageBox.Show("Analysis stopped. Please check the model input and try again.\n", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);

                    if (mainWindow.m_blTesting) {
                        dispatcherTesterTimer.Stop();
                        mainWindow.m_blTesting = false;
                        mainWindow.txtStatus.Text = "Ready";
                        mainWindow.btnTester.Content = "Tester";
                    }
                    mainWindow.Activate();
                }
                return;
            }
            line = streader.ReadLine();
            streader.Close();
            if (line == null) {
                return;
            }
            line.Trim();
            // A null separator array splits on whitespace. The first field is the run number and
            // the second the total time, and a tick with fewer fields or unparsable values shows
            // nothing new.
            string[] strArray = line.Split(null as char[], StringSplitOptions.RemoveEmptyEntries);
            if (strArray.Length < 2) {
                return;
            }
            if (!int.TryParse(strArray[0], out m_intRunNo) || !double.TryParse(strArray[1], out m_dbTotalTime)) {
                return;
            }

            // Run 11 is shown as run 1 with blReset set, and the percentage for it later starts
            // from half the total time.
            if (m_intRunNo == 11) {
                m_intRunNo = 1;
                blReset = true;
            }

            string descText = "";
            bool blExportOutputCommand = false;

            int totalRunNo = 4; // Can be 1, 3, 4, or 5
            string strRunNo = "";

            if (blExportOutputCommand) {
                totalRunNo = 3;
            }
            else if (Math.Abs(plDoc.m_dbModelInclination) > 0.000001 && plDoc.m_intOSanalyzeNum_HoriGrav1 + plDoc.m_intOSanalyzeNum_HoriGrav2 > 0) {
                if (plDoc.m_blRemovePileAndRigidLinks || plDoc.m_blShearBeamAnalysis) {
                    totalRunNo = 4;
                }
                else {
                    totalRunNo = 5;
                }
            }
            else if (plDoc.m_blRemovePileAndRigidLinks || plDoc.m_blShearBeamAnalysis) {
                totalRunNo = 3;
            }
            else {
                totalRunNo = 4;
            }

            // Without gravity the analysis is a single run, so no "Run n of m" prefix is shown.
            if (plDoc.m_blNoGravityApplied) {
                strRunNo = "";
                totalRunNo = 1;
            }
            else {
                strRunNo = String.Format("Run {0:d} of {1:d}: ", m_intRunNo, totalRunNo);
            }

            // Stages follow the same order that totalRunNo counts: elastic gravity, then optional
            // horizontal gravity, then soil gravity (nonlinear when m_intAnalysisType is 1), then
            // optional pile gravity, and finally the pushover, eigenvalue or base shaking stage
            // chosen by FEA type.
            if (!blExportOutputCommand) {
                if (m_intRunNo == 1) {
                    if (totalRunNo == 1) {
                        if (plDoc.m_intFEAType == 0) {
                            descText = strRunNo + "Pushover analysis...";
                        }
                        else if (plDoc.m_intFEAType == 1) {
                            descText = strRunNo + "Eigenvalue analysis...";
                        }
                        else {
                            descText = strRunNo + "Base shaking...";
                        }
                    }
                    else {
                        descText = String.Format("Run 1 of {0:d}: Gravity application (soil domain, linearly elastic)...", totalRunNo);
                    }
                }
                else if (m_intRunNo == 2) {
                    if (Math.Abs(plDoc.m_dbModelInclination) > 0.000001 && plDoc.m_intOSanalyzeNum_HoriGrav1 + plDoc.m_intOSanalyzeNum_HoriGrav2 > 0) {
                        descText = strRunNo + "Application of horizontal gravity (due to inclination)...";
                    }
                    else if (plDoc.m_intAnalysisType == 1) {
                        descText = String.Format("Run 2 of {0:d}: Gravity application (soil domain, nonlinear)...", totalRunNo);
                    }
                    else {
                        descText = String.Format("Run 2 of {0:d}: Gravity application (soil domain, linearly elastic)...", totalRunNo);
                    }
                }
                else if (m_intRunNo == 3) {
                    if (Math.Abs(plDoc.m_dbModelInclination) > 0.000001 && plDoc.m_intOSanalyzeNum_HoriGrav1 + plDoc.m_intOSanalyzeNum_HoriGrav2 > 0) {
                        if (plDoc.m_intAnalysisType == 1) {
                            descText = String.Format("Run 3 of {0:d}: Gravity application (soil domain, nonlinear)...", totalRunNo);
                        }
                        else {
                            descText = String.Format("Run 3 of {0:d}: Gravity application (soil domain, linearly elastic)...", totalRunNo);
                        }
                    }
                    else if (plDoc.m_blRemovePileAndRigidLinks || plDoc.m_blShearBeamAnalysis) {
                        if (plDoc.m_intFEAType == 0) {
                            descText = strRunNo + "Pushover analysis...";
                        }
                        else if (plDoc.m_intFEAType == 1) {
                            descText = strRunNo + "Eigenvalue analysis...";
                        }
                        else {
                            descText = strRunNo + "Base shaking...";
                        }
                    }
                    else {
                        descText = String.Format("Run 3 of {0:d}: Gravity application (adding pile structure)...", totalRunNo);
                    }
                }
                else if (m_intRunNo == 4) {
                    if (Math.Abs(plDoc.m_dbModelInclination) > 0.000001 && plDoc.m_intOSanalyzeNum_HoriGrav1 + plDoc.m_intOSanalyzeNum_HoriGrav2 > 0) {
                        if (plDoc.m_blRemovePileAndRigidLinks || plDoc.m_blShearBeamAnalysis) {
                            if (plDoc.m_intFEAType == 0) {
                                descText = strRunNo + "Pushover analysis...";
                            }
                            else if (plDoc.m_intFEAType == 1) {
                                descText = strRunNo + "Eigenvalue analysis...";
                            }
                            else {
                                descText = strRunNo + "Base shaking...";
                            }
                        }
                        else {
                            descText = String.Format("Run 4 of {0:d}: Gravity application (adding pile structure)...", totalRunNo);
                        }
                    }
                    else if (!plDoc.m_blRemovePileAndRigidLinks && !plDoc.m_blShearBeamAnalysis) {
                        if (plDoc.m_intFEAType == 0) {
                            descText = strRunNo + "Pushover analysis...";
                        }
                        else if (plDoc.m_intFEAType == 1) {
                            descText = strRunNo + "Eigenvalue analysis...";
                        }
                        else {
                            descText = strRunNo + "Base shaking...";
                        }
                    }
                }
                else if (m_intRunNo == 5) {
                    if (plDoc.m_intFEAType == 0) {
                        descText = strRunNo + "Pushover analysis...";
                    }
                    else if (plDoc.m_intFEAType == 1) {
                        descText = strRunNo + "Eigenvalue analysis...";
                    }
                    else {
                        descText = strRunNo + "Base shaking...";
                    }
                }
            }

            lblDescription.Content = descText;

            // If traceCurr.txt cannot be opened, the tick ends after updating the description but
            // before the percentage.
            str = tempFolder + "traceCurr.txt";
            try {
                streader = new StreamReader(str);
            }
            catch {
                return;
            }
            if (streader != null) {
                line = streader.ReadLine();
                if (line != null) {
                    double.TryParse(line, out dbCurrTime);
                }
                streader.Close();
                // After a run 11 reset, half the total time is added: a total of 10 and a current
                // time of 2 give 7, so 70% instead of 20%.
                if (m_intRunNo == 1) {
                    if (blReset) {
                        dbCurrTime += m_dbTotalTime / 2;
                    }
                }

                // Rounded to the nearest percent: a current time of 3.26 out of 10 gives 32.6 +
                // 0.5 = 33.1, which truncates to 33.
                intPercentage = (int) ((dbCurrTime * 100.0 / m_dbTotalTime) + 0.5);
                // Readings below the last value or above 100 are replaced. Within the same run the
                // last value is kept, so the bar never goes back; on a higher run number it
                // restarts at 0. For example, 80 in run 2 followed by 10 in run 3 shows 0, but 10
                // again in run 2 keeps 80.
                if (intPercentage < m_intLastPos || intPercentage > 100) {
                    if (m_intLastRun == m_intRunNo) {
                        intPercentage = m_intLastPos;
                    }
                    else if (m_intLastRun < m_intRunNo) {
                        intPercentage = 0;
                    }
                }
                m_intLastPos = intPercentage;
                m_intLastRun = m_intRunNo;
            }
            else {
                intPercentage = m_intLastPos;
            }

            percentage = String.Format("{0,4:d}%", intPercentage);
            lblPercentage.Content = percentage;
            prgAnalysis.Value = intPercentage;

            // Completion needs both the final run and 100%. Reaching 100% in an earlier run only
            // fills the bar until the next run's readings come in.
            if (intPercentage >= 100 && m_intRunNo >= totalRunNo) {
                dispatcherTimer.Stop();
                Close();
                mainWindow.Activate();
                // Shear beam runs open the deformed mesh for FEA type 1 and soil response
                // otherwise. Pushover opens soil response when piles were removed and pile
                // response profiles otherwise. Mode shape opens the deformed mesh, and base
                // shaking opens soil response.
                if (plDoc.m_blShearBeamAnalysis) {
                    if (plDoc.m_intFEAType == 1) {
                        mainWindow.openDeformedMeshOutput();
                    }
                    else {
                        mainWindow.openSoilResponseOutput();
                    }
                }
                else if (plDoc.m_intFEAType == 0) {   // pushover analysis
                    if (plDoc.m_blRemovePileAndRigidLinks) {
                        mainWindow.openSoilResponseOutput();
                    }
                    else {
                        mainWindow.openPileResponseProfileOutput();
                    }
                }
                else if (plDoc.m_intFEAType == 1) {  // mode shape analysis
                    mainWindow.openDeformedMeshOutput();
                }
                else if (plDoc.m_intFEAType == 2) {  // Base shaking
                    mainWindow.openSoilResponseOutput();
                }

                // In testing mode the deformed mesh is also opened, and the tester timer fires 2 s
                // later even though this window has already closed.
                if (mainWindow.m_blTesting) {
                    mainWindow.openDeformedMeshOutput();
                    dispatcherTesterTimer.Start();
                }
            }
            else {
                // The analysis is not finished but the process is gone, so this gets the same
                // handling as an unreadable traceTot.txt after exit.
                if (plDoc.m_exeProcess.HasExited) {
                    this.Close();
                    dispatcherTimer.Stop();
                    string strErrorMessage = "Analysis stopped. Please check the model input and try again.\n";
                    MessageBox.Show(strErrorMessage, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);

                    if (mainWindow.m_blTesting) {
                        dispatcherTesterTimer.Stop();
                        mainWindow.m_blTesting = false;
                        mainWindow.txtStatus.Text = "Ready";
                        mainWindow.btnTester.Content = "Tester";
                    }
                    mainWindow.Activate();
                }
            }
        }

        /// <summary>
        /// Stops itself, closes every open window whose title does not contain "OpenSeesPL", then
        /// restarts the main window's own timer.
        /// </summary>
        private void dispatcherTesterTimer_Tick(object sender, EventArgs e) {
            dispatcherTesterTimer.Stop();
            String title;
            foreach (Window item in System.Windows.Application.Current.Windows) {
                title = item.Title;
                if (!title.Contains("OpenSeesPL")) {
                    item.Close();
                }
            }

            mainWindow.dispatcherTimer.Start();
        }

        private void btnAnalysis_Click(object sender, RoutedEventArgs e) {
            string strOptions = "Do you want to stop the analysis?";

            MessageBoxResult mbr = MessageBox.Show(strOptions, "OpenSeesPL", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (mbr != MessageBoxResult.Yes) {
                return;
            }

            // Polling stops before the kill, so no tick sees the exited process and reports a
            // failed analysis.
            dispatcherTimer.Stop();

            plDoc.m_exeProcess.Kill();
            this.Close();

            if (mainWindow.m_blTesting) {
                dispatcherTesterTimer.Stop();
                mainWindow.m_blTesting = false;
                mainWindow.txtStatus.Text = "Ready";
                mainWindow.btnTester.Content = "Tester";
            }
            mainWindow.Activate();

            // Window_Unloaded sets the same false value again when this closed window unloads.
            plDoc.m_blModelLocked = false;
            mainWindow.UpdateLockImage(plDoc.m_blModelLocked);
        }

        /// <summary>
        /// Unlocks the model however the window closes, including after a normal finish or a
        /// failure message.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e) {
            plDoc.m_blModelLocked = false;
            mainWindow.UpdateLockImage(plDoc.m_blModelLocked);
        }
    }
}
