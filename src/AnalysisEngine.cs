/*
 * Prepares and starts finite-element runs of openSees.exe for the model held in plDoc.
 * SaveModelAndRunAnalysis is the entry point. It checks the element limit through CheckLicense,
 * requires a current mesh and a good saved file name, and creates a working folder beside the
 * model. For FEA type 3 it also copies the motion folder, writes the summary and intensity-measure
 * files, and builds one bin\earthquake\motion folder per selected motion. In each prepared folder,
 * CreateMotionFiles writes trimmed acceleration and time files before CreateOpenSeesInputFiles
 * writes the Tcl input. CreateAnalysis then launches openSees.exe on that Tcl file, either as one
 * process or as parallel processes tracked through flag arrays on plDoc, and shows a progress
 * window. Most steps change the process-wide current directory, and the failure paths set it back
 * to the model folder before returning false.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Security;
using System.Text.RegularExpressions;
using System.Windows;

namespace OpenSeesPL
{
    public partial class AnalysisEngine
    {
        /// <summary>
        /// Used for locating a motion's X/Y/Z component files and for recalculating intensity
        /// measures; it must be assigned before a type 3 run.
        /// </summary>
        public GroundMotions groundMotions;
        public double m_dbPileDiameter;
        public OpenSeesPLMainWindow mainWindow;
        /// <summary>
        /// Only one of multiProcessProgress and processProgress is created per run, and
        /// CreateAnalysis shows whichever one matches the same type/thread test.
        /// </summary>
        public MultiProcessProgress multiProcessProgress;
        /// <summary>
        /// Shared model document: every method here reads its settings from it and writes run state
        /// (paths, flags, process handles) back into it.
        /// </summary>
        public OpenSeesPLDoc plDoc;
        public Progress processProgress;
        private Wait waitFrm;
        public AnalysisMisc analysisMisc;
        public AnalysisRead analysisRead;

        /// <summary>
        /// Does nothing; the public fields must be assigned by the owner before any method is
        /// called.
        /// </summary>
        public AnalysisEngine()
        {
        }

        /// <summary>
        /// Returns false only when m_intVersion is 0, the model is a multi-pile group, an
        /// outermost-zone model or a piled raft, and the element count has reached the limit; every
        /// other case returns true without a message.
        /// </summary>
        public bool CheckLicense()
        {
            String EducationalMessage = String.Format("In Edu Version, the total number of soil elements must be less than {0} for Pile Group, Outermost Zone, or Piled Raft scenarios. Otherwise, analysis will not be executed and result will not be displayed either.", 
                plDoc.m_intEDUCATIONAL_VERSION_MAXIMUM_NUMBER_OF_ELEMENTS);

            String str = String.Format("Security key not found! OpenSeesPL will operate as Edu Version.\n\n {0}", EducationalMessage);
            String str1 = String.Format("Security key found but invalid! OpenSeesPL will operate as Edu Version. \n\n {0}", EducationalMessage);

            if( plDoc.m_intVersion == 0 )
            {
                // A group counts only with more than one pile along X or Y, so a 1 by 1 group is
                // treated like a single pile and is never limited.
                if ((plDoc.m_blPileGroup && (plDoc.m_intNumPilesX > 1 || plDoc.m_intNumPilesY > 1) )|| (plDoc.m_blEnableOutermostZone) || (plDoc.m_blEnablePiledRaft))
                {
                    // The limit is exclusive: with a maximum of 1000, a mesh of exactly 1000
                    // elements is already refused.
                    if (plDoc.m_intNumel >= plDoc.m_intEDUCATIONAL_VERSION_MAXIMUM_NUMBER_OF_ELEMENTS)
                    {
                        MessageBox.Show(EducationalMessage, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return false;
                    }
                }
            }

            return true;
        }

        //
        // Manager function to start analysis
        //
        public bool SaveModelAndRunAnalysis()
        {
            // Runs before anything is saved or created on disk, so a refused model leaves no
            // working folder behind.
            if (CheckLicense() == false)
            {
                return false;
            }

            if (plDoc.m_blMeshGenerated == false)
            {
                MessageBox.Show("The Finite Element mesh is not current! Please create mesh and try again.",
                    "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            // A model that was never named is saved as well; whether the save worked is read
            // afterwards from m_blGoodFileName rather than from a return value.
            if (plDoc.m_blIsModified || plDoc.m_strFileName.Length == 0)
                mainWindow.SaveModel();

            if (!plDoc.m_blGoodFileName)
            {
                return false;
            }

            // Folder name is the file name plus its suffix, e.g. "Pile" with suffix "_R" gives
            // "Pile_R", created under m_strModelFolder.
            String OriginalFileName = plDoc.m_strFileName + plDoc.m_strFileNameSfx;
            // Trailing backslash lets this be used as a relative path prefix, as in the .EQ target
            // path built below.
            String strFileName = OriginalFileName + "\\";
            String SubfolderFileName = OriginalFileName;
            // Stays 1 for every type other than 3, so the per-motion loop below runs once with
            // index 0.
            int iNumMotions = 1;
            // Keeps the bare model name for the .IM, .IMSRSS, .SL and .EQ names; inside the loop
            // it is replaced by each motion's own folder name before being passed to
            // CreateOpenSeesInputFiles.
            String oldFileName = plDoc.m_strFileName;

            // Absolute path here; CreateAnalysis later overwrites this field with a relative
            // folder path.
            plDoc.m_strModelWorkingFolder = plDoc.m_strModelFolder + "\\" + OriginalFileName;

            String strModelFolder = plDoc.m_strModelFolder;

            // Reset before the run so the counter starts from the first motion.
            plDoc.m_intMultiMotion_currNum = 0;
            // Type 3 uses the multi-motion arrays; it needs at least one defined motion and at
            // least one selected one, otherwise the method stops before touching the disk.
            if (plDoc.m_intFEAType == 3)
            {
                iNumMotions = plDoc.m_intMultiMotion_numMotions;
                if (iNumMotions <= 0)
                {
                    MessageBox.Show("Input motions have not been defined yet. Please click \"Select Input Motions\" to define input motions first.",
                        "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                    return false;
                }
                if (plDoc.m_intMultiMotionMotion_numOfSelected <= 0)
                {
                    MessageBox.Show("Please choose at least one input motion.", "OpenSeesPL",
                        MessageBoxButton.OK, MessageBoxImage.Question);
                    return false;
                }
            }

            // CreateDirectory is relative to the model folder set just before, and it does not
            // fail if the folder already exists.
            Directory.SetCurrentDirectory(strModelFolder);
            Directory.CreateDirectory(OriginalFileName);
            String workingFolder = plDoc.m_strModelWorkingFolder;
            Directory.SetCurrentDirectory(workingFolder);

            // These names are opened relative to the current directory, which is the working
            // folder when they are written below.
            string IMFileName = oldFileName + ".IM";
            string IMSRSSFileName = oldFileName + ".IMSRSS";
            string sMessage1 = "Do you want to re-calculate Intensity Measures?";

            bool Irestart = false;

            // Only Yes turns on recalculation; No and Cancel both continue the run with the
            // existing intensity-measure files.
            if (plDoc.m_intFEAType == 3)
            {
                var dlgResult = MessageBox.Show(sMessage1, "OpenSeesPL", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (dlgResult == MessageBoxResult.Yes)
                {
                    Irestart = true;
                }
            }

            // The copy is skipped when the stored motion folder already equals <model
            // folder>\<name+suffix>\<name>.EQ, which is exactly the value stored at the end of
            // this block, so a second run reuses the earlier copy.
            if (plDoc.m_intFEAType == 3 &&
                0 != plDoc.m_strMultiMotion_motionFolder.CompareTo(strModelFolder + "\\" + strFileName + oldFileName + ".EQ"))
            {
                String newmotionFolder = strModelFolder + "\\" + strFileName + oldFileName + ".EQ";
                String backupeqFolder = newmotionFolder;
                // When something exists at the target path, it is moved aside to a name made of
                // the target, "OLD" and the first counter whose name is free, trying up to 9999
                // counters.
                if (File.Exists(backupeqFolder))
                {
                    for (int i = 0; i < 9999; ++i)
                    {
                        backupeqFolder = String.Format("{0}OLD{1:4d}", newmotionFolder, i + 1);
                        if (!File.Exists(backupeqFolder))
                        {
                            break;
                        }
                    }
                    try
                    {
                        // A failed move aborts the whole run and restores the model folder as
                        // current directory.
                        File.Move(newmotionFolder, backupeqFolder);
                    }
                    catch (Exception)
                    {
                        String str = String.Format("Failed to move the old input motion files. Please check folder: '{0}'", newmotionFolder);
                        MessageBox.Show(str, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                        Directory.SetCurrentDirectory(strModelFolder);
                        return false;
                    }
                }

                // xcopy from the system directory copies the whole tree: /E includes subfolders,
                // /I treats the destination as a folder, /K keeps attributes and /Y overwrites
                // without prompting.
                String strSysDir = Environment.SystemDirectory;
                String exe2run = strSysDir + "\\xcopy.exe";
                String cmdargs = " \"" + plDoc.m_strMultiMotion_motionFolder + "\" \"" + newmotionFolder + "\" /E /I /K /Y";

                System.Diagnostics.ProcessStartInfo processInfo;

                processInfo = new System.Diagnostics.ProcessStartInfo();
                processInfo.CreateNoWindow = true;
                processInfo.UseShellExecute = false;
                processInfo.FileName = exe2run;
                processInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                processInfo.Arguments = cmdargs;
                try
                {
                    // Start the process.
                    plDoc.m_exeProcess = System.Diagnostics.Process.Start(processInfo);
                    // Waits for the copy to end, so the motion files are in place before the loop
                    // below reads them.
                    plDoc.m_exeProcess.WaitForExit();
                }
                catch
                {
                    String str = String.Format("Could not launch xcopy to copy input motion files.");
                    MessageBox.Show(str, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                    Directory.SetCurrentDirectory(strModelFolder);
                    return false;
                }

                // Recording the new location makes the comparison above match on the next run.
                plDoc.m_strMultiMotion_motionFolder = strModelFolder + "\\" + strFileName + oldFileName + ".EQ";
            }

            Directory.SetCurrentDirectory(strModelFolder);

            // Cleared before any process is started.
            plDoc.m_blSingleOutputDataReady = false;


            // One pass per motion; for type 3, unselected motions are skipped after their paths
            // are computed.
            for (int iMotionNumber = 0; iMotionNumber < iNumMotions; ++iMotionNumber)
            {
                if (plDoc.m_intFEAType == 3)
                {
                    // Work done once per run: the summary file first holds the motion count and
                    // selected count, then one selection flag per motion, e.g. 3 motions with only
                    // the second selected gives "3 1", then 0, 1 and 0 on separate lines.
                    if (iMotionNumber == 0)
                    {
                        String tmpSummaryFileName = oldFileName + ".SL";
                        // The summary and intensity-measure files go in the working folder, not in
                        // any per-motion folder.
                        Directory.SetCurrentDirectory(workingFolder);
                        StreamWriter swSummary = null;
                        try
                        {
                            swSummary = new StreamWriter(tmpSummaryFileName);
                        }
                        catch (Exception E)
                        {
                            String tmpStr = String.Format("Error in writing file: '{0}'", E);
                            MessageBox.Show(tmpStr, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                            Directory.SetCurrentDirectory(strModelFolder);
                            return false;
                        }

                        swSummary.WriteLine("{0:G} {1:G}", plDoc.m_intMultiMotion_numMotions, plDoc.m_intMultiMotionMotion_numOfSelected);
                        for (int i1 = 0; i1 < plDoc.m_intMultiMotion_numMotions; ++i1)
                        {
                            swSummary.WriteLine("{0:G}", plDoc.m_intMultiMotionMotion_Selected[i1]);
                        }
                        swSummary.Close();

                        if (Irestart)
                        {
                            // Called before the m_dbPGA, m_dbSa and related arrays of plDoc are
                            // written out below.
                            groundMotions.CalculateMultiMotionIM();
                            StreamWriter swIM = null;
                            StreamWriter swIMSRSS = null;
                            try
                            {
                                swIM = new StreamWriter(IMFileName);
                            }
                            catch (Exception E)
                            {
                                String tmpStr = String.Format("Error in writing file: '{0}'", E);
                                MessageBox.Show(tmpStr, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                                Directory.SetCurrentDirectory(strModelFolder);
                                return false;
                            }
                            try
                            {
                                swIMSRSS = new StreamWriter(IMSRSSFileName);
                            }
                            catch (Exception E)
                            {
                                // The .IM writer is already open here, so it is closed before
                                // returning.
                                swIM.Close();
                                String tmpStr = String.Format("Error in writing file: '{0}'", E);
                                MessageBox.Show(tmpStr, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                                Directory.SetCurrentDirectory(strModelFolder);
                                return false;
                            }

                            int j = 0;
                            int i;
                            // Only selected motions produce rows. .IM gets four rows per motion
                            // (second index 0 to 3), each with eleven values of width 15 in
                            // exponent form; .IMSRSS gets only the index 3 row. Example: two
                            // selected motions give 8 lines and 2 lines.
                            for (i = 0; i < iNumMotions; ++i)
                            {
                                if (plDoc.m_intMultiMotionMotion_Selected[i] == 1)
                                {
                                    for (j = 0; j < 4; ++j)
                                    {
                                        swIM.Write("{0,15:e8} {1,15:e8} {2,15:e8} {3,15:e8} {4,15:e8} {5,15:e8}",
                                            plDoc.m_dbPGA[i, j], plDoc.m_dbPGV[i, j], plDoc.m_dbPGD[i, j],
                                            plDoc.m_dbSMD[i, j], plDoc.m_dbCAV[i, j], plDoc.m_dbAriasBracketed[i, j]);

                                        swIM.Write(" {0,15:e8} {1,15:e8} {2,15:e8} {3,15:e8} {4,15:e8}",
                                            plDoc.m_dbSa[i, j], plDoc.m_dbSv[i, j], plDoc.m_dbSd[i, j],
                                            plDoc.m_dbPSa[i, j], plDoc.m_dbPSv[i, j]);

                                        swIM.Write("\n");
                                    }

                                    // The inner loop leaves j at 4, so it is set back to 3 to read
                                    // the last row for .IMSRSS.
                                    j = 3;

                                    swIMSRSS.Write("{0,15:e8} {1,15:e8} {2,15:e8} {3,15:e8} {4,15:e8} {5,15:e8}",
                                        plDoc.m_dbPGA[i, j], plDoc.m_dbPGV[i, j], plDoc.m_dbPGD[i, j],
                                        plDoc.m_dbSMD[i, j], plDoc.m_dbCAV[i, j], plDoc.m_dbAriasBracketed[i, j]);

                                    swIMSRSS.Write(" {0,15:e8} {1,15:e8} {2,15:e8} {3,15:e8} {4,15:e8}",
                                        plDoc.m_dbSa[i, j], plDoc.m_dbSv[i, j], plDoc.m_dbSd[i, j],
                                        plDoc.m_dbPSa[i, j], plDoc.m_dbPSv[i, j]);

                                    swIMSRSS.Write("\n");
                                }
                            }
                            swIM.Close();
                            swIMSRSS.Close();
                        }

                        Directory.SetCurrentDirectory(strModelFolder);
                    }

                    // Each motion's folder tree is bin\earthquake\motion+suffix under the working
                    // folder, the same path CreateAnalysis rebuilds from the same arrays.
                    String subfolder1Name = plDoc.m_strArrMultiMotion_binNames[iMotionNumber];
                    String subfolder1Dirname = subfolder1Name + "\\";
                    String subfolder2Name = plDoc.m_strArrMultiMotion_earthquakeNames[iMotionNumber];
                    String subfolder2Dirname = subfolder2Name + "\\";
                    String subfolder3Name = plDoc.m_strArrMultiMotion_motionNames[iMotionNumber] + plDoc.m_strFileNameSfx;
                    String subfolder3Dirname = subfolder3Name + "\\";

                    strFileName = plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\" + plDoc.m_strArrMultiMotion_binNames[iMotionNumber] + "\\" + plDoc.m_strArrMultiMotion_earthquakeNames[iMotionNumber] + "\\" + plDoc.m_strArrMultiMotion_motionNames[iMotionNumber] + plDoc.m_strFileNameSfx + "\\";

                    // The last path segment of the motion directory becomes the base name, e.g.
                    // "C:\Motions\RSN12" gives "RSN12"; with no backslash, LastIndexOf returns -1
                    // and the whole string is kept.
                    String strTmpDir = plDoc.m_strArrMultiMotion_motionDirs[iMotionNumber];
                    int nLen = strTmpDir.Length;
                    int nfind = strTmpDir.LastIndexOf('\\');
                    oldFileName = strTmpDir.Substring(nfind + 1);


                    strTmpDir = Directory.GetCurrentDirectory();
                    // Relative to the model folder, which is the current directory at this point.
                    workingFolder = OriginalFileName;
                    Directory.SetCurrentDirectory(workingFolder);
                    // Bin and earthquake folders are created only for selected motions, so
                    // unselected ones leave no empty folders.
                    if (plDoc.m_intMultiMotionMotion_Selected[iMotionNumber] == 1)
                    {
                        Directory.CreateDirectory(subfolder1Name);
                        Directory.SetCurrentDirectory(subfolder1Name);
                    }

                    if (plDoc.m_intMultiMotionMotion_Selected[iMotionNumber] == 1)
                    {
                        Directory.CreateDirectory(subfolder2Name);
                        Directory.SetCurrentDirectory(subfolder2Name);
                    }

                    // Restores the model folder before skipping, so the next iteration's relative
                    // paths still resolve.
                    if (plDoc.m_intMultiMotionMotion_Selected[iMotionNumber] == 0)
                    {
                        Directory.SetCurrentDirectory(strModelFolder);
                        continue;
                    }

                    Directory.CreateDirectory(subfolder3Name);
                    Directory.SetCurrentDirectory(subfolder3Name);
                }

                if (plDoc.m_intFEAType == 3)
                {
                    // Writes the six motion files into the per-motion folder that is now the
                    // current directory.
                    if (CreateMotionFiles(iMotionNumber) == false)
                    {
                        Directory.SetCurrentDirectory(strModelFolder);
                        return false;
                    }
                }

                // Every type other than 3 writes its input into the single working folder.
                if (plDoc.m_intFEAType != 3)
                {
                    workingFolder = OriginalFileName;
                    Directory.SetCurrentDirectory(workingFolder);
                }

                // CreateAnalysis later runs "<base name>.tcl" built the same way from the motion
                // directory or model name, so both must use the same base name.
                if (CreateOpenSeesInputFiles(iMotionNumber, oldFileName) == false)
                {
                    Directory.SetCurrentDirectory(strModelFolder);
                    return false;
                }

                // Each iteration ends in the model folder, which the relative paths of the next
                // iteration and of CreateAnalysis depend on.
                Directory.SetCurrentDirectory(strModelFolder);
            }

            //
            // Progress dialog
            //

            if (plDoc.m_intFEAType == 3 && plDoc.m_intMultiMotion_numOfThreads >= 1)
            {
                // Parallel runs get a window that holds a reference back to this engine.
                multiProcessProgress = new MultiProcessProgress();
                multiProcessProgress.plDoc = plDoc;
                multiProcessProgress.mainWindow = mainWindow;
                multiProcessProgress.Owner = mainWindow;
                multiProcessProgress.analysisEngine = this;
            }
            else
            {
                // Serial runs and type 3 with zero threads use the single-process window.
                processProgress = new Progress();
                processProgress.plDoc = plDoc;
                processProgress.mainWindow = mainWindow;
                processProgress.Owner = mainWindow;
            }

            if (plDoc.m_intFEAType == 3 && plDoc.m_intMultiMotion_numOfThreads >= 1)
            {
                int i0;

                // -1 marks a motion as not started and a slot as free; CreateAnalysis sets the
                // motion flag to 1, and the slot flag to 0 once its process starts.
                plDoc.m_intMultiMotion_RunningMotionFlag = new int[iNumMotions];
                for (i0 = 0; i0 < iNumMotions; ++i0)
                {
                    plDoc.m_intMultiMotion_RunningMotionFlag[i0] = -1;
                }

                plDoc.m_intMultiMotion_RunningThreadFlag = new int[plDoc.m_intMultiMotion_numOfThreads];
                for (i0 = 0; i0 < plDoc.m_intMultiMotion_numOfThreads; ++i0)
                {
                    plDoc.m_intMultiMotion_RunningThreadFlag[i0] = -1;
                }

                // Maps each slot to the motion index running in it.
                plDoc.m_intMultiMotion_currRunningNum = new int[plDoc.m_intMultiMotion_numOfThreads];

                // Starts at most one process per slot, taking selected motions in order, e.g. 5
                // selected motions and 2 threads start the first two; the others keep flag -1.
                int cntr = 0;
                for (i0 = 0; i0 < iNumMotions; ++i0)
                {
                    if (plDoc.m_intMultiMotionMotion_Selected[i0] > 0)
                    {
                        CreateAnalysis(i0);
                        cntr++;
                        if (cntr >= plDoc.m_intMultiMotion_numOfThreads) break;
                    }
                }
            }
            else
            {
                // For type 3 with zero threads, only the first selected motion is started here.
                if (plDoc.m_intFEAType != 3)
                {
                    CreateAnalysis(0);
                }
                else
                {
                    for (int i0 = 0; i0 < iNumMotions; ++i0)
                    {
                        if (plDoc.m_intMultiMotionMotion_Selected[i0] > 0)
                        {
                            CreateAnalysis(i0);
                            break;
                        }
                    }
                }
            }

            // Success of CreateAnalysis does not change this value; launch errors are reported by
            // CreateAnalysis's own message box.
            return true;
        }


        /// <summary>
        /// Writes acc_value, acc_valueY and acc_valueZ plus matching acc_time files for motion num
        /// into the current directory, all trimmed by the same number of leading points; the first
        /// failure returns false, and files already written are left in place.
        /// </summary>
        public bool CreateMotionFiles(int num)
        {
            string motionfolder = plDoc.m_strArrMultiMotion_motionDirs[num];
            int nfind = motionfolder.LastIndexOf('\\');
            String orgFileName = motionfolder.Substring(nfind + 1);

            StringCollection accFileNames = new StringCollection();
            StringCollection slFileNames = new StringCollection();

            string[] tmps = new string[3];
            // Fills tmps with the X, Y and Z component file paths, in that order.
            groundMotions.FindMotionComponents(motionfolder, ref tmps);
            String accOriginalFileNameX;
            String accOriginalFileNameY;
            String accOriginalFileNameZ;

            accOriginalFileNameX = tmps[0];
            accOriginalFileNameY = tmps[1];
            accOriginalFileNameZ = tmps[2];

            int i;

            // Number of leading points to drop, rounded to nearest: a start time of 2.0 s with a
            // 0.01 s step gives 200.5, cast to 200.
            int startmnum = (int)(plDoc.m_dbComputeStartTime / plDoc.m_dbMultiMotionMotion_timeStep[num] + 0.5);

            String accDestFileNameX = "acc_value.txt";
            if (CreateMotionAccFile(accOriginalFileNameX, accDestFileNameX, plDoc.m_intMultiMotionMotion_numOfPoints[num], startmnum) == false)
                return false;

            String accDestFileNameY = "acc_valueY.txt";
            if (CreateMotionAccFile(accOriginalFileNameY, accDestFileNameY, plDoc.m_intMultiMotionMotion_numOfPoints[num], startmnum) == false)
                return false;

            String accDestFileNameZ = "acc_valueZ.txt";
            if (CreateMotionAccFile(accOriginalFileNameZ, accDestFileNameZ, plDoc.m_intMultiMotionMotion_numOfPoints[num], startmnum) == false)
                return false;

            // create the time file for X

            StreamWriter streamACCfile = null;
            String tmpStr;
            try
            {
                streamACCfile = new StreamWriter("acc_time.txt", false);
            }
            catch (Exception E)
            {
                tmpStr = String.Format("Error in writing file: '{0}'", E);
                MessageBox.Show(tmpStr, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }

            // One time per kept point, starting at one step rather than zero: 1000 points, 200
            // skipped and a 0.01 s step give 800 lines from 0.01 to 8.0. If more points are
            // skipped than exist, the loop writes nothing.
            for (i = 0; i < plDoc.m_intMultiMotionMotion_numOfPoints[num] - startmnum; ++i)
            {
                streamACCfile.WriteLine("{0:g}", (i + 1) * plDoc.m_dbMultiMotionMotion_timeStep[num]);
            }
            streamACCfile.Close();

            // create the time file for Y

            streamACCfile = null;
            try
            {
                // Same times as for X, since all three components share the motion's step and
                // point count.
                streamACCfile = new StreamWriter("acc_timeY.txt", false);
            }
            catch (Exception E)
            {
                tmpStr = String.Format("Error in writing file: '{0}'", E);
                MessageBox.Show(tmpStr, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }

            for (i = 0; i < plDoc.m_intMultiMotionMotion_numOfPoints[num] - startmnum; ++i)
            {
                streamACCfile.WriteLine("{0:g}", (i + 1) * plDoc.m_dbMultiMotionMotion_timeStep[num]);
            }
            streamACCfile.Close();

            // create the time file for Z

            streamACCfile = null;
            try
            {
                // Same times again for Z.
                streamACCfile = new StreamWriter("acc_timeZ.txt", false);
            }
            catch (Exception E)
            {
                tmpStr = String.Format("Error in writing file: '{0}'", E);
                MessageBox.Show(tmpStr, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }

            for (i = 0; i < plDoc.m_intMultiMotionMotion_numOfPoints[num] - startmnum; ++i)
            {
                streamACCfile.WriteLine("{0:g}", (i + 1) * plDoc.m_dbMultiMotionMotion_timeStep[num]);
            }
            streamACCfile.Close();

            return true;
        }

        /// <summary>
        /// Three cases: a start past numOfPoints writes a single "0.0" line; a positive start
        /// copies the source from that line on; zero or a negative start copies the file whole,
        /// overwriting accDest.
        /// </summary>
        public bool CreateMotionAccFile(String accOrg, String accDest, int numOfPoints, int startPointNum)
        {
            StreamWriter streamACCfile = null;
            String[] strmLines = null;

            if (startPointNum > 0)
            {
                if (startPointNum > numOfPoints)
                {
                    streamACCfile = new StreamWriter(accDest, false);
                    streamACCfile.WriteLine("0.0");
                    streamACCfile.Close();
                }
                else
                {
                    try
                    {
                        strmLines = System.IO.File.ReadAllLines(accOrg);
                    }
                    catch (Exception E)
                    {
                        String tmpStr = String.Format("Error in reading file: '{0}'", E);
                        MessageBox.Show(tmpStr, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                        return false;
                    }

                    try
                    {
                        streamACCfile = new StreamWriter(accDest, false);
                    }
                    catch (Exception E)
                    {
                        String tmpStr = String.Format("Error in reading file: '{0}'", E);
                        MessageBox.Show(tmpStr, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                        return false;
                    }

                    for (int k = startPointNum; k < strmLines.Length; ++k)
                    {
                        streamACCfile.WriteLine(strmLines[k]);
                    }
                    streamACCfile.Close();
                }
            }
            else
            {
                try
                {
                    File.Copy(accOrg, accDest, true);
                }
                catch (Exception E)
                {
                    String tmpStr = String.Format("Error in copying files: '{0}'", E);
                    MessageBox.Show(tmpStr, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Takes motion paths relative to the current directory, so it expects the model folder to
        /// be current on entry; it leaves m_strModelFolder current on every return, success or
        /// failure.
        /// </summary>
        public bool CreateAnalysis(int num)
        {
            int i;

            // The solver is expected next to the application, under m_appParentPath.
            string exe2run = plDoc.m_appParentPath + "\\openSees.exe";

            String OriginalFileName;
            String filename;
            String strTmpDir;
            int nLen;
            int nfind;

            if (plDoc.m_intFEAType == 3)
            {
                // Same bin\earthquake\motion+suffix path that SaveModelAndRunAnalysis created for
                // this motion.
                OriginalFileName = plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\" + plDoc.m_strArrMultiMotion_binNames[num] + "\\" + plDoc.m_strArrMultiMotion_earthquakeNames[num] + "\\" + plDoc.m_strArrMultiMotion_motionNames[num] + plDoc.m_strFileNameSfx + "\\";

                strTmpDir = plDoc.m_strArrMultiMotion_motionDirs[num];

                nLen = strTmpDir.Length;
                nfind = strTmpDir.LastIndexOf('\\');
                filename = strTmpDir.Substring(nfind + 1);

            }
            else
            {
                // Non-multi-motion runs use the single working folder and a Tcl file named after
                // the model.
                OriginalFileName = plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\";
                filename = plDoc.m_strFileName;
            }


            String strModelFolder = OriginalFileName;
            Directory.SetCurrentDirectory(strModelFolder);

            plDoc.m_strModelWorkingFolder = strModelFolder;

            String Openseesexe = "\"" + exe2run + "\" " + filename + ".tcl";
            String tclFileName = filename + ".tcl";
            bool bStatus;
            // Parallel launch: the motion is marked as started, then the first slot whose flag is
            // -1 is taken.
            if (plDoc.m_intFEAType == 3 && plDoc.m_intMultiMotion_numOfThreads >= 1)
            {
                plDoc.m_intMultiMotion_RunningMotionFlag[num] = 1;
                int useThread = -1;
                for (i = 0; i < plDoc.m_intMultiMotion_numOfThreads; ++i)
                {
                    if (plDoc.m_intMultiMotion_RunningThreadFlag[i] == -1)
                    {
                        useThread = i;
                        break;
                    }
                }

                System.Diagnostics.ProcessStartInfo processInfo2;

                processInfo2 = new System.Diagnostics.ProcessStartInfo();
                processInfo2.CreateNoWindow = true;
                processInfo2.UseShellExecute = false;
                processInfo2.FileName = exe2run;
                processInfo2.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                // The Tcl name is quoted so names with spaces reach the solver as one argument.
                processInfo2.Arguments = "\"" + tclFileName + "\"";
                try
                {
                    // Start the process
                    plDoc.m_exeMultiProcess[useThread] = System.Diagnostics.Process.Start(processInfo2);
                    bStatus = true;
                }
                catch (Exception E)
                {
                    System.Console.WriteLine(E.Message);
                    MessageBox.Show(E.Message, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                    bStatus = false;
                }

                if (bStatus)
                {
                    // Slot bookkeeping is updated only when the process actually started.
                    plDoc.m_intMultiMotion_RunningThreadFlag[useThread] = 0;
                    plDoc.m_intMultiMotion_currRunningNum[useThread] = num;
                }


            }
            else
            {

                System.Diagnostics.ProcessStartInfo processInfo;

                processInfo = new System.Diagnostics.ProcessStartInfo();
                processInfo.CreateNoWindow = true;
                processInfo.UseShellExecute = false;
                processInfo.FileName = exe2run;
                processInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                processInfo.Arguments = "\"" + tclFileName + "\"";
                try
                {
                    // Start the process.
                    plDoc.m_exeProcess = System.Diagnostics.Process.Start(processInfo);
                    bStatus = true;
                }
                catch (Exception E)
                {
                    MessageBox.Show(E.Message, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                    bStatus = false;
                }

            }

            // Show is not modal, so this method returns while the solver keeps running.
            if (bStatus)
            {
                if (plDoc.m_intFEAType == 3 && plDoc.m_intMultiMotion_numOfThreads >= 1)
                {
                    multiProcessProgress.Show();
                }
                else
                {
                    processProgress.Show();
                }
            }

            Directory.SetCurrentDirectory(plDoc.m_strModelFolder);

            return bStatus;
        }

        /// <summary>
        /// Direction 0, 1 or 2 picks the X, Y or Z U-Shake text and writes it to cpl1.acc,
        /// cpl1Y.acc or cpl1Z.acc. Each line must hold exactly two numbers. The first number of the
        /// last line is stored as that direction's step value.
        /// </summary>
        private bool ReadUShake(int Direction)
        {
            string UShakeStr = "";
            string acc = "";
            if (Direction == 0)
            {
                UShakeStr = plDoc.m_strUShake;
                acc = "cpl1.acc";
            }
            else if (Direction == 1)
            {
                UShakeStr = plDoc.m_strUShakeY;
                acc = "cpl1Y.acc";
            }
            else if (Direction == 2)
            {
                UShakeStr = plDoc.m_strUShakeZ;
                acc = "cpl1Z.acc";
            }

            // After Trim, trailing line breaks add no empty last line, but a blank line inside the
            // text still fails the two-value check.
            UShakeStr = UShakeStr.Trim();
            int uLen = UShakeStr.Length;
            string tmpstr;
            if (uLen <= 0)
            {
                tmpstr = "U-Shake is chosen as input motion but not defined yet, please go to Input Motion section and define your motion first.";
                MessageBox.Show(tmpstr, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }

            // Accepts both Windows and Unix line endings.
            string[] ss = Regex.Split(UShakeStr, "\r?\n");

            string[] sss;

            double lastPoint = 0.0;

            string outputFolder = "";

            String filename = outputFolder + acc;
            StreamWriter streamMSfile = null;
            try
            {
                streamMSfile = new StreamWriter(filename);
            }
            catch (Exception E)
            {
                tmpstr = String.Format("Error in writing file: '{0}'", E);
                MessageBox.Show(tmpstr, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }

            foreach (var si in ss)
            {
                // A null separator array splits on any whitespace; RemoveEmptyEntries makes runs
                // of spaces or tabs count as one.
                sss = si.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (sss.Length != 2)
                {
                    tmpstr = String.Format("Invalid U-Shake data! Please re-define your input motion.");
                    MessageBox.Show(tmpstr, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                    return false;
                }
                streamMSfile.WriteLine("{0,10:F6} {1,15:E}", Convert.ToDouble(sss[0]), Convert.ToDouble(sss[1]));
                // Overwritten on each line, so only the last line's first value remains, e.g. a
                // last line "20.0 0.001" leaves 20.0.
                lastPoint = Convert.ToDouble(sss[0]);
            }

            streamMSfile.Close();

            if (Direction == 0)
            {
                plDoc.m_dbUshakeNstep = lastPoint;
            }
            else if (Direction == 1)
            {
                plDoc.m_dbUshakeNstepY = lastPoint;
            }
            else if (Direction == 2)
            {
                plDoc.m_dbUshakeNstepZ = lastPoint;
            }

            return true;
        }

    }

}
