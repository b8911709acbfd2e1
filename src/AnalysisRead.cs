/*
 * Loads the result files of a finished OpenSees run from the model's working subfolder into arrays
 * held on plDoc, then averages per-element integration-point stress or strain onto mesh nodes.
 * ReadOpenSeesOutputFiles first counts output steps, either from the number of natural frequencies
 * or from the non-blank lines of the .tim file. It sizes every result array with that count plus
 * one row, and reads last-line snapshots of the gravity stages. It then streams the dynamic files
 * one line per step in lockstep with the .tim file. Step values go to row sss+1, while row 0
 * receives the gravity or initial state. RoundStressToNode is called for each snapshot, with a
 * runflag that picks which plDoc array it fills.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;

namespace OpenSeesPL
{
    /// <summary>
    /// Holds no state of its own beyond plDoc; every path, flag, count and output array is read
    /// from or written to that document object.
    /// </summary>
    public class AnalysisRead
    { 
        /// <summary>
        /// Must be assigned before ReadOpenSeesOutputFiles runs, because the first statements
        /// dereference it for node and element counts.
        /// </summary>
        public OpenSeesPLDoc plDoc;
        #region //ReadOpenSeesOutputFiles
        /// <summary>
        /// Returns true after setting plDoc.m_blSingleOutputDataReady, or false when a needed file
        /// cannot be read, the step count is zero or an eigenvalue is negative. Most failures show
        /// a message box first, but a failed read of the input-motion files returns false silently.
        /// Readers that are already open are left as they are on an early return.
        /// </summary>
        public bool ReadOpenSeesOutputFiles()
        {
            // Loop indices; k, l, n and n1 are reused for unrelated purposes further down, so
            // their values do not carry across sections.
            int i, j, k, l, n;
            // Per-entry value counts used as strides: 7 values per element per stress integration
            // point, 6 per strain point, 10 stress-history columns per output element, 4 shear
            // entries per node, 6 values per pile node displacement, 9 force slots per pile
            // element and 3 per link or pile acceleration.
            int soilVarNum = 7, strsVarNum = 6, strsVarNum4 = 10, nodevarNum = 4, varNum2 = 6, vNum = 9, vNum2 = 3, strainVarNum = 6, sectionVarNum = 6;
            // Numnp and numnp9N start from the solid mesh; in shear-beam analysis both are
            // replaced by the shear-beam mesh sizes.
            int Numnp = plDoc.m_intNumnp, numnp9N = plDoc.m_intNumnp9N;
            // In shear-beam mode the node count is the row count of m_dbShearBeamCoor, so every
            // node-sized array below follows that smaller mesh.
            if (plDoc.m_blShearBeamAnalysis) { Numnp = plDoc.m_dbShearBeamCoor.GetLength(0); numnp9N = plDoc.m_intShearBeamNumnp9N; }

            int numnp = plDoc.m_intNumnp;
            int numel = plDoc.m_intNumel;
            // Element count and pore-pressure node count switch to the shear-beam connectivity in
            // the same way, keeping stress and pore-pressure arrays consistent with the selected
            // mesh.
            if (plDoc.m_blShearBeamAnalysis) { numel = plDoc.m_intShearBeamConn.GetLength(0); numnp = Numnp; }
            int nsd = plDoc.m_intNsd;
            int Nint, nodenum, countnum;
            // With 9-node elements and middle nodes shown, nodal arrays also cover the extra nodes
            // and 27 integration-point files are expected; otherwise the count comes from
            // m_intNint. countnum picks which integration point feeds the element time histories.
            if (plDoc.m_intElement94 == 1 && plDoc.m_blShowMiddleNodes)
            {
                Nint = Numnp + numnp9N;
                nodenum = 27;
                countnum = plDoc.m_int20NodeEleStressGaussPointShown;
            }
            else
            {
                Nint = Numnp;
                nodenum = plDoc.m_intNint;
                countnum = plDoc.m_int8NodeEleStressGaussPointShown;
            }
            // Offset into the [point][element][value] stress layout where the block of integration
            // point countnum starts, with points counted from 1. Example: numel 100, countnum 3,
            // strsVarNum 6 gives 100*2*6 = 1200.
            int padcount = numel * (countnum - 1) * strsVarNum;
            // Same offset for the 7-value soil stress layout; with numel 100 and countnum 3 it is
            // 1400.
            int padcount2 = numel * (countnum - 1) * soilVarNum;

            string nwFolder = plDoc.m_strModelWorkingFolder;
            // All result files live in the working folder plus the file-name suffix as a
            // subfolder; the trailing backslash lets names be appended directly.
            string subFolder = nwFolder + plDoc.m_strFileNameSfx + "\\";
            // The .tim file carries one line per recorded step and sets both the step count and
            // the loop length of the main read.
            string filename = subFolder + plDoc.m_strWorkingFilename + ".tim";
            string filenamedisp = subFolder + plDoc.m_strWorkingFilename + ".dsp";
            string filenameacc = subFolder + plDoc.m_strWorkingFilename + ".acc";
            string filenamepwp = subFolder + plDoc.m_strWorkingFilename + ".pwp";

            string filename2;
            int n1 = 30;
            // Thirty slots per file-name family leave room for the 27 integration points of the
            // largest element case; n1 is later reused as an element number.
            string[] filename1 = new string[n1];
            string[] filename3 = new string[n1];
            string[] filename6 = new string[n1];
            string[] filename7 = new string[n1];
            string[] filename8 = new string[n1];
            string[] filename9 = new string[n1];
            string[] filename10 = new string[n1];
            string[] filename11 = new string[n1];
            //path for OpenSees node displacement gravity output
            string filenamegs = subFolder + plDoc.m_strWorkingFilename + ".dg";
            //path for OpenSees node pwp gravity output
            string filenamepp = subFolder + plDoc.m_strWorkingFilename + ".pg";
            //path for OpenSees node displacement gravity output
            string filenamegs0 = subFolder + plDoc.m_strWorkingFilename + ".dg0";
            //path for OpenSees node pwp gravity output
            string filenamepp0 = subFolder + plDoc.m_strWorkingFilename + ".pg0";

            // One eigenvector file name per mode; only the first m_intNumberOfNaturalFrequencies
            // slots are filled.
            string[] filenamegsAll = new string[plDoc.m_intNumberOfNaturalFrequencies + 1];
            // Holds the .frq path, whose non-blank lines give one eigenvalue per mode in the
            // natural-frequency branch.
            string filenamegsIcAll = ""; // initial configuration
            //path for OpenSees natural frequency output
            if (plDoc.m_intFEAType == 1)
            {
                for (i = 0; i < plDoc.m_intNumberOfNaturalFrequencies; i++)
                {
                    // Mode names append the 1-based mode number to the .eig path, giving for
                    // instance "name.eig1" for the first mode.
                    filename2 = subFolder + plDoc.m_strWorkingFilename + ".eig";
                    filenamegsAll[i] = string.Format("{0}{1:d}", filename2, i + 1);
                }
                filenamegsIcAll = subFolder + plDoc.m_strWorkingFilename + ".frq";
            }
            // Base path without extension, used for the gravity stress names and the section force
            // and deformation names below.
            filename2 = subFolder + plDoc.m_strWorkingFilename;
            //path for OpenSees node stress earthquake output
            string filenamegs1 = subFolder + plDoc.m_strWorkingFilename + ".sts";
            for (i = 0; i < nodenum; i++)
            {
                // Dynamic-stage stress files are ".sts" followed by the 1-based point number;
                // strain files are ".str" followed by that number.
                filename1[i] = string.Format("{0}{1:d}", filenamegs1, i + 1);
                filename6[i] = string.Format("{0}{1}.str{2:d}", subFolder, plDoc.m_strWorkingFilename, i + 1);
            }
            //path for OpenSees node stress initial state output
            for (i = 0; i < nodenum; i++)
            {
                // Second gravity-stage stress and strain names end in "g"; their last line is read
                // into the Grav arrays.
                filename3[i] = string.Format("{0}.s{1:d}g", filename2, i + 1);
                filename7[i] = string.Format("{0}{1}.str{2:d}g", subFolder, plDoc.m_strWorkingFilename, i + 1);
            }
            for (i = 0; i < nodenum; i++)
            {
                // First gravity-stage names end in "g0"; their last line is read into the Grav0
                // arrays.
                filename10[i] = string.Format("{0}.s{1:d}g0", filename2, i + 1);
                filename11[i] = string.Format("{0}{1}.str{2:d}g0", subFolder, plDoc.m_strWorkingFilename, i + 1);
            }
            //path for OpenSees Aggregator section output
            for (i = 0; i < plDoc.m_intBeamSectionNint; i++)
            {
                // One section force file (".for") and one section deformation file (".def") per
                // beam-section integration point.
                filename8[i] = string.Format("{0}.for{1:d}", filename2, i + 1);
                filename9[i] = string.Format("{0}.def{1:d}", filename2, i + 1);
            }
            //path for OpenSees soil pile displacement node
            string filenamepiledisp = subFolder + plDoc.m_strWorkingFilename + ".piledisp";
            //path for OpenSees soil pile acceleration node
            string filenamepileacc = subFolder + plDoc.m_strWorkingFilename + ".pileacc";
            //path for OpenSees soil pile force node
            string filenamepileforce = subFolder + plDoc.m_strWorkingFilename + ".pileforce";
            //path for OpenSees soil pile force gravity node
            string filenamepileforceg = subFolder + plDoc.m_strWorkingFilename + ".pileforceg";

            //path for OpenSees pile-to-pile soil link displacement node
            string filenamelinkdisp = subFolder + plDoc.m_strWorkingFilename + ".linkdisp";
            //path for OpenSees pile-to-pile soil link force node
            string filenamelinkforce = subFolder + plDoc.m_strWorkingFilename + ".linkforce";
            //path for OpenSees pile-to-pile soil link force gravity node
            string filenamelinkforceg = subFolder + plDoc.m_strWorkingFilename + ".linkforceg";
            //path for OpenSees pile-to-pile soil link displacement gravity node
            string filenamelinkdispg = subFolder + plDoc.m_strWorkingFilename + ".linkdispg";

            // Motion lengths start large and are replaced by the actual line counts once the
            // motion files are read; they are passed to plDoc.Interp only when m_intFEAType is 2.
            int countxData = 2000000, countyData, countxData2 = 2000000,
                 countxData3 = 2000000;

            // Time and value arrays for the three base-motion components, each filled only when
            // m_intFEAType is 2 or 3.
            double[] xDataArray = null; // x-base acc time from input acc gmotion file
            double[] yDataArray = null; // x-base acc value from input acc gmotion file
            double[] xDataArray2 = null;// y-base acc time from input acc gmotion file
            double[] yDataArray2 = null; // y-base acc value from input acc gmotion file
            double[] xDataArray3 = null; // z-base acc time from input acc gmotion file
            double[] yDataArray3 = null; // z-base acc value from input acc gmotion file

            string xDatafileFullpath = subFolder + "acc_time.txt";   // x-para is time array from input acc gmotion file
            string yDatafileFullpath = subFolder + "acc_value.txt";  // y-para is acc value array from input acc gmotion file
            string xDatafileFullpath2 = subFolder + "acc_timeY.txt"; // x-para is time array from input acc gmotion file
            string yDatafileFullpath2 = subFolder + "acc_valueY.txt";  // y-para is acc value array from input acc gmotion file
            string xDatafileFullpath3 = subFolder + "acc_timeZ.txt"; // x-para is time array from input acc gmotion file
            string yDatafileFullpath3 = subFolder + "acc_valueZ.txt";  // y-para is acc value array from input acc gmotion file

            //read time acc history from the actual input 

            string[] lines1 = null; string[] lines2 = null; string[] sar1 = null; string[] lines = null;
            double[] val1 = new double[6]; double val2 = 0;

            // Milliseconds to wait before the single retry made for each output file that fails to
            // open.
            int readtimecount = 5000;
            bool flag;
            if (plDoc.m_intFEAType == 1) { k = plDoc.m_intNumberOfNaturalFrequencies; } else
            {
                //read results from OpenSees
                k = 0;
                flag = false;
                // The .tim file is tried up to five times, two seconds apart, before giving up.
                for (i = 0; i < 5 && !flag; i++)
                {
                    flag = true;
                    try
                    {
                        lines1 = File.ReadAllLines(filename);
                    }
                    catch (Exception)
                    {
                        flag = false;
                        System.Threading.Thread.Sleep(2000); // delay to redo later
                    }
                }
                if (flag == false)
                {
                    MessageBox.Show(string.Format("Error in reading file: \n '{0}'", filename), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                    return false;
                }
                // Blank lines are dropped so that a trailing newline does not count as a step.
                lines2 = lines1.Where(line1 => line1.Trim().Length > 0).ToArray();
                k = lines2.Length; // time history length
            }
            // Zero steps means either no modes requested or an empty .tim file; nothing is
            // allocated and false is returned.
            if (k <= 0)
            {
                MessageBox.Show("Result not available. Please run analysis first.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            // One row more than the step count so that row 0 can hold the gravity or initial
            // state; a .tim file with 500 lines gives 501 rows.
            int n2 = k + 1;
            plDoc.m_intNumOutSteps = n2;

            // Scale from the motion file's units to acceleration: 9.81 (g in m/s²) by default and
            // 386.4 (g in in/s²) when m_intUnit is 1.
            double accscl = 9.81;
            if (plDoc.m_intUnit == 1) { accscl = 386.4; }
            // With m_intBedrock above zero the motion is scaled by zero, so the base acceleration
            // added to nodal and pile accelerations becomes zero.
            if (plDoc.m_intBedrock > 0) { accscl = 0.0; }
            //read input earthquake acc time history
            if (plDoc.m_intFEAType == 2 || plDoc.m_intFEAType == 3)
            {
                try
                {
                    // Only non-blank lines of the time file are kept; for m_intFEAType 2 it must
                    // have at least as many such lines as the value file.
                    lines = File.ReadAllLines(xDatafileFullpath);
                }
                catch (Exception)
                { return false; }
                sar1 = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                try
                {
                    lines1 = File.ReadAllLines(yDatafileFullpath);
                }
                catch (Exception)
                { return false; }
                lines2 = lines1.Where(line1 => line1.Trim().Length > 0).ToArray();
                // The number of motion samples comes from the value file; the time array is sized
                // to match it.
                countxData = lines2.Length;
                xDataArray = new double[countxData];
                yDataArray = new double[countxData];
                for (countyData = 0; countyData < countxData; countyData++)
                {
                    if (plDoc.m_intFEAType == 2)
                    {
                        // For m_intFEAType 2 the sample times come from the time file as written.
                        xDataArray[countyData] = Convert.ToDouble(sar1[countyData]);
                    }
                    else
                    {
                        // For m_intFEAType 3 the times are computed instead, as the displayed
                        // motion's time step times the 1-based sample index; with step 0.01 the
                        // third sample sits at 0.03.
                        xDataArray[countyData] = plDoc.m_dbMultiMotionMotion_timeStep[plDoc.m_intMultiMotion_currDisplayedMotion] * (countyData + 1);
                    }
                    // Stored values are accscl × m_dbScaleFactor × file value; in SI with factor
                    // 1, a file value of 0.1 becomes 0.981.
                    yDataArray[countyData] = accscl * plDoc.m_dbScaleFactor * Convert.ToDouble(lines2[countyData]);
                }

                try
                {
                    lines = File.ReadAllLines(xDatafileFullpath2);
                }
                catch (Exception)
                { return false; }
                sar1 = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                try
                {
                    lines1 = File.ReadAllLines(yDatafileFullpath2);
                }
                catch (Exception)
                { return false; }
                lines2 = lines1.Where(line1 => line1.Trim().Length > 0).ToArray();
                countxData2 = lines2.Length;
                xDataArray2 = new double[countxData2];
                yDataArray2 = new double[countxData2];
                for (countyData = 0; countyData < countxData2; countyData++)
                {
                    if (plDoc.m_intFEAType == 2)
                    {
                        xDataArray2[countyData] = Convert.ToDouble(sar1[countyData]);
                    }
                    else
                    {
                        xDataArray2[countyData] = plDoc.m_dbMultiMotionMotion_timeStep[plDoc.m_intMultiMotion_currDisplayedMotion] * (countyData + 1);
                    }
                    yDataArray2[countyData] = accscl * plDoc.m_dbScaleFactorY * Convert.ToDouble(lines2[countyData]);
                }

                try
                {
                    lines = File.ReadAllLines(xDatafileFullpath3);
                }
                catch (Exception)
                { return false; }
                sar1 = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                try
                {
                    lines1 = File.ReadAllLines(yDatafileFullpath3);
                }
                catch (Exception)
                { return false; }
                lines2 = lines1.Where(line1 => line1.Trim().Length > 0).ToArray();
                countxData3 = lines2.Length;
                xDataArray3 = new double[countxData3];
                yDataArray3 = new double[countxData3];
                for (countyData = 0; countyData < countxData3; countyData++)
                {
                    if (plDoc.m_intFEAType == 2)
                    {
                        xDataArray3[countyData] = Convert.ToDouble(sar1[countyData]);
                    }
                    else
                    {
                        xDataArray3[countyData] = plDoc.m_dbMultiMotionMotion_timeStep[plDoc.m_intMultiMotion_currDisplayedMotion] * (countyData + 1);
                    }
                    yDataArray3[countyData] = accscl * plDoc.m_dbScaleFactorZ * Convert.ToDouble(lines2[countyData]);
                }
            }

            //read OpenSees output files

            StreamReader reader = null; StreamReader reader2 = null; StreamReader reader3 = null;
            // Fixed pools of 50 readers per kind, indexed by integration point or section point.
            StreamReader[] breader = new StreamReader[50]; StreamReader[] breader2 = new StreamReader[50];
            StreamReader[] breader3 = new StreamReader[50]; StreamReader[] breader4 = new StreamReader[50];
            // The streamed dynamic-stage files are opened here, but not in the natural-frequency
            // branch, which returns before they would be read.
            if (plDoc.m_intFEAType != 1)
            {
                if (plDoc.m_blIncludeSoilDisplacement)
                {
                    try
                    {
                        // Opened as a stream because the main loop reads one line per step rather
                        // than loading the whole file.
                        reader = new StreamReader(filenamedisp);   // reader displacement
                    }
                    catch (Exception)
                    {
                        // A single retry after readtimecount milliseconds; a second failure shows
                        // the exception text and returns false.
                        System.Threading.Thread.Sleep(readtimecount);
                        try
                        {
                            reader = new StreamReader(filenamedisp);
                        }
                        catch (Exception ex)
                        { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                    }
                }
                if (plDoc.m_blIncludeSoilAcceleration)
                {
                    try
                    {
                        reader2 = new StreamReader(filenameacc);   // reader acceleration
                    }
                    catch (Exception)
                    {
                        System.Threading.Thread.Sleep(readtimecount);
                        try
                        {
                            reader2 = new StreamReader(filenameacc);
                        }
                        catch (Exception ex)
                        { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                    }
                }
                if (plDoc.m_blIncludePorePressure)
                {
                    try
                    {
                        reader3 = new StreamReader(filenamepwp);   // reader pwp
                    }
                    catch (Exception)
                    {
                        System.Threading.Thread.Sleep(readtimecount);
                        try
                        {
                            reader3 = new StreamReader(filenamepwp);
                        }
                        catch (Exception ex)
                        { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                    }
                }

                if (plDoc.m_blIncludeSoilStress)
                {
                    // One stress reader per integration point, matching the nodenum files named
                    // earlier.
                    for (i = 0; i < nodenum; i++)
                    {
                        try
                        {
                            breader[i] = new StreamReader(filename1[i]);  // reader stress
                        }
                        catch (Exception)
                        {
                            System.Threading.Thread.Sleep(readtimecount);
                            try
                            {
                                breader[i] = new StreamReader(filename1[i]);
                            }
                            catch (Exception ex)
                            { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                        }
                    }
                }
                if (plDoc.m_blIncludeSoilStrain)
                {
                    for (i = 0; i < nodenum; i++)
                    {
                        // Strain readers are opened only when both soil strain inclusion and
                        // strain output are enabled.
                        if (plDoc.m_blOutputStrains)
                        {
                            try
                            {
                                breader2[i] = new StreamReader(filename6[i]);  // reader strain
                            }
                            catch (Exception)
                            {
                                System.Threading.Thread.Sleep(readtimecount);
                                try
                                {
                                    breader2[i] = new StreamReader(filename6[i]);
                                }
                                catch (Exception ex)
                                { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                            }
                        }
        
                    }
                }
                // Section force and deformation readers are opened for nonlinear piles with a
                // non-zero beam element type.
                if (!plDoc.m_blLinearPile)
                {
                    if (plDoc.m_intBeamElementType != 0)
                    {
                        // Each section point needs both a force reader and a deformation reader;
                        // failure on either returns false.
                        for (i = 0; i < plDoc.m_intNumIntPointsPile; i++)
                        {
                            try
                            {
                                breader3[i] = new StreamReader(filename8[i]);  // reader aggregator section force
                            }
                            catch (Exception)
                            {
                                System.Threading.Thread.Sleep(readtimecount);
                                try
                                {
                                    breader3[i] = new StreamReader(filename8[i]);
                                }
                                catch (Exception ex)
                                { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                            }
                            try
                            {
                                breader4[i] = new StreamReader(filename9[i]);  // reader aggregator section deformation
                            }
                            catch (Exception)
                            {
                                System.Threading.Thread.Sleep(readtimecount);
                                try
                                {
                                    breader4[i] = new StreamReader(filename9[i]);
                                }
                                catch (Exception ex)
                                { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                            }
                        }
                    }
                }
            }

            // Pile node count: one more node than elements for a single pile.
            int plCountPile0 = plDoc.m_intNumPileEles + 1;
            int plCountPile;
            double[] dData, dData2, pwpData, pwpData2, stressData, stressData5;
            // For a pile group each pile gets its elements plus one node; 40 elements over 4 piles
            // gives (10+1)*4 = 44 nodes.
            if (plDoc.m_blPileGroup) { plCountPile0 = (plDoc.m_intNumPileEles / plDoc.m_intNumPilesInMesh + 1) * plDoc.m_intNumPilesInMesh; }
            int plCountPier0 = 0;
            // Pier nodes are added only for a pile group with a positive pier height.
            if (plDoc.m_blPileGroup && plDoc.m_dbPierHeight > 0.0) { plCountPier0 = plDoc.m_intNumPierBeamElements + 1; }
            // Without piles and links, or in shear-beam mode, the displacement rows cover soil
            // nodes only.
            if (plDoc.m_blRemovePileAndRigidLinks || plDoc.m_blShearBeamAnalysis) { plCountPile0 = 0; plCountPier0 = 0; }
            // dData is laid out node-major with nsd components per node: soil nodes first, then
            // pile nodes, then pier nodes.
            dData = new double[(Nint + plCountPile0 + plCountPier0) * nsd];
            // Column 0 of each row is time, and node j component c sits at j*nsd+c+1; with nsd 3,
            // node 2's second component is column 8.
            plDoc.m_dbDisp = new double[n2, (Nint + plCountPile0 + plCountPier0) * nsd + 1];
            // The first gravity stage covers soil nodes only, so its row is shorter than the full
            // displacement row.
            plDoc.m_dbDispGrav0 = new double[1, Nint * nsd + 1];
            // The second gravity stage includes pile and pier nodes; it is the baseline subtracted
            // from later displacements when piles are kept.
            plDoc.m_dbDispGrav = new double[1, (Nint + plCountPile0 + plCountPier0) * nsd + 1];

            dData2 = new double[Nint * nsd];
            pwpData = new double[numnp];
            pwpData2 = new double[numnp];
            // Stress buffers use index value + element*vars + point*numel*vars, holding one whole
            // step for all points.
            stressData = new double[numel * nodenum * soilVarNum];
            stressData5 = new double[numel * nodenum * strsVarNum];
            double[] stressData6;
            // stressData2 and stressData6 keep the gravity-stage values so that row 0 can be
            // filled from them during the first dynamic step.
            double[] stressData2 = new double[numel * nodenum * soilVarNum];
            stressData6 = new double[numel * nodenum * strsVarNum];

            // Section files hold 6 values per element for section type 0 and 4 otherwise; only
            // entries 1 and 2 are stored later.
            if (plDoc.m_intBeamSectionType == 0) { sectionVarNum = 6; }
            else { sectionVarNum = 4; }

            // Pore-pressure and first-stage vertical stress arrays are always allocated, since
            // RoundStressToNode with runflag 0 writes m_dbVertStressGrav0 even without stress
            // contours.
            plDoc.m_dbPorePressure = new double[n2, Numnp];
            plDoc.m_dbPorePressureGrav0 = new double[1, Numnp];
            plDoc.m_dbPorePressureGrav = new double[1, Numnp];
            plDoc.m_dbVertStressGrav0 = new double[1, Nint];
            // Nodal stress arrays are allocated only when stress contours are requested; runflags
            // 1, 2 and 3 write into them.
            if (plDoc.m_blStressContour)
            {
                plDoc.m_dbLongStress = new double[n2, Nint];
                plDoc.m_dbTransStress = new double[n2, Nint];
                plDoc.m_dbVertStress = new double[n2, Nint];
                plDoc.m_dbShearStress = new double[n2, Nint * nodevarNum];
                plDoc.m_dbStressRatio = new double[n2, Nint];
                plDoc.m_dbConfinement = new double[n2, Nint];

                plDoc.m_dbLongStressGrav0 = new double[1, Nint];
                plDoc.m_dbTransStressGrav0 = new double[1, Nint];
                plDoc.m_dbShearStressGrav0 = new double[1, Nint * nodevarNum];
                plDoc.m_dbStressRatioGrav0 = new double[1, Nint];
                plDoc.m_dbConfinementGrav0 = new double[1, Nint];

                plDoc.m_dbLongStressGrav = new double[1, Nint];
                plDoc.m_dbTransStressGrav = new double[1, Nint];
                plDoc.m_dbVertStressGrav = new double[1, Nint];
                plDoc.m_dbShearStressGrav = new double[1, Nint * nodevarNum];
                plDoc.m_dbStressRatioGrav = new double[1, Nint];
                plDoc.m_dbConfinementGrav = new double[1, Nint];
            }
            if (plDoc.m_blStrainContour)
            {
                plDoc.m_dbStrain = new double[n2, Nint * strainVarNum];

                plDoc.m_dbStrainGrav = new double[1, Nint * strainVarNum];
                plDoc.m_dbStrainGrav0 = new double[1, Nint * strainVarNum];
            }

            // Pile results hold 6 values per pile node for displacement and 3 for acceleration.
            plDoc.m_dbPileDisp = new double[n2, plCountPile0 * varNum2];
            // Plastic-hinge flags start at zero and are only ever set to 1 below.
            plDoc.m_intPilePlasticHinge = new int[n2, plCountPile0];
            plDoc.m_dbPileDispGrav = new double[plCountPile0 * varNum2];
            plDoc.m_dbPileAcc = new double[n2, plCountPile0 * vNum2];
            // Nine slots per pile element: six are read from the force file and slots 2, 5 and 8
            // are derived from neighbouring elements.
            plDoc.m_dbPileForce = new double[n2, plDoc.m_intNumPileEles * vNum];
            plDoc.m_dbPileForce2 = new double[n2, plDoc.m_intNumPileEles * vNum];
            plDoc.m_dbLinkDisp = new double[n2, plDoc.m_intNumLinkEles * vNum2];
            plDoc.m_dbLinkDispGrav = new double[plDoc.m_intNumLinkEles * vNum2];
            plDoc.m_dbLinkForce = new double[n2, plDoc.m_intNumLinkEles * vNum2];
            plDoc.m_dbLinkForceGrav = new double[plDoc.m_intNumLinkEles * vNum2];


            // Two stored values per element per section point, at column (element*sectionPoints +
            // point)*2 and the next column.
            if (plDoc.m_intBeamElementType != 0)
            {
                // m_dbPileSectionForce and m_dbPileSectionDeformation share that same column
                // layout.
                plDoc.m_dbPileSectionForce = new double[n2, plDoc.m_intNumPileEles * plDoc.m_intBeamSectionNint * 2];
                plDoc.m_dbPileSectionDeformation = new double[n2, plDoc.m_intNumPileEles * plDoc.m_intBeamSectionNint * 2];
            }
            int numOutLocations = plDoc.m_intNumOutLocations;
            int numOutLocations2 = plDoc.m_intNumOutLocations2;
            plDoc.m_dbTimeHist = new double[plDoc.m_intNumOutSteps];
            // History columns are location-major: location k, node l lands at k*m_intNumOutNodes +
            // l.
            plDoc.m_dbAccHist = new double[plDoc.m_intNumOutSteps, numOutLocations * plDoc.m_intNumOutNodes];
            plDoc.m_dbTransAccHist = new double[plDoc.m_intNumOutSteps, numOutLocations * plDoc.m_intNumOutNodes];
            plDoc.m_dbVertAccHist = new double[plDoc.m_intNumOutSteps, numOutLocations * plDoc.m_intNumOutNodes];
            plDoc.m_dbHoriDispHist = new double[plDoc.m_intNumOutSteps, numOutLocations * plDoc.m_intNumOutNodes];
            plDoc.m_dbTransDispHist = new double[plDoc.m_intNumOutSteps, numOutLocations * plDoc.m_intNumOutNodes];
            plDoc.m_dbVertDispHist = new double[plDoc.m_intNumOutSteps, numOutLocations * plDoc.m_intNumOutNodes];
            plDoc.m_dbEppHist = new double[plDoc.m_intNumOutSteps, numOutLocations * plDoc.m_intNumOutNodes];
            plDoc.m_dbEppRatioHist = new double[plDoc.m_intNumOutSteps, numOutLocations * plDoc.m_intNumOutNodes];
            // Stress histories hold 10 columns per output element and strain histories 6, placed
            // at (location*m_intNumOutEles + element)*width.
            plDoc.m_dbStrsHist = new double[plDoc.m_intNumOutSteps, numOutLocations * plDoc.m_intNumOutEles * strsVarNum4];
            plDoc.m_dbStrainHist = new double[plDoc.m_intNumOutSteps, numOutLocations * plDoc.m_intNumOutEles * strainVarNum];
            //
            plDoc.m_dbAccHist2 = new double[plDoc.m_intNumOutSteps, numOutLocations2 * plDoc.m_intNumOutNodes];
            plDoc.m_dbTransAccHist2 = new double[plDoc.m_intNumOutSteps, numOutLocations2 * plDoc.m_intNumOutNodes];
            plDoc.m_dbVertAccHist2 = new double[plDoc.m_intNumOutSteps, numOutLocations2 * plDoc.m_intNumOutNodes];
            plDoc.m_dbHoriDispHist2 = new double[plDoc.m_intNumOutSteps, numOutLocations2 * plDoc.m_intNumOutNodes];
            plDoc.m_dbTransDispHist2 = new double[plDoc.m_intNumOutSteps, numOutLocations2 * plDoc.m_intNumOutNodes];
            plDoc.m_dbVertDispHist2 = new double[plDoc.m_intNumOutSteps, numOutLocations2 * plDoc.m_intNumOutNodes];
            plDoc.m_dbEppHist2 = new double[plDoc.m_intNumOutSteps, numOutLocations2 * plDoc.m_intNumOutNodes];
            plDoc.m_dbEppRatioHist2 = new double[plDoc.m_intNumOutSteps, numOutLocations2 * plDoc.m_intNumOutNodes];
            plDoc.m_dbStrsHist2 = new double[plDoc.m_intNumOutSteps, numOutLocations2 * plDoc.m_intNumOutEles * strsVarNum4];
            plDoc.m_dbStrainHist2 = new double[plDoc.m_intNumOutSteps, numOutLocations2 * plDoc.m_intNumOutEles * strainVarNum];

            int sss = 0; string[] readstring = null;
            // Natural-frequency branch: row 0 is zeroed and rows 1..N receive mode shapes, with
            // each mode's eigenvalue in column 0.
            if (plDoc.m_intFEAType == 1)
            {
                //read nodal displacement from natural frequency calculations
                plDoc.m_dbDisp[0, 0] = 0.0;
                // Row 0 acts as the undeformed reference shape for the displayed modes.
                for (j = 0; j < (Nint + plCountPile0 + plCountPier0) * nsd; j++)
                {
                    plDoc.m_dbDisp[0, j + 1] = 0.0;
                }
                try
                {
                    // The .frq file supplies the eigenvalue for mode j on its j-th non-blank line.
                    lines = File.ReadAllLines(filenamegsIcAll);
                }
                catch (Exception)
                {
                    System.Threading.Thread.Sleep(readtimecount);
                    try
                    {
                        lines = File.ReadAllLines(filenamegsIcAll);
                    }
                    catch (Exception)
                    { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", filenamegsIcAll), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                }
                sar1 = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                // An empty eigenvalue file counts as a failed run.
                if (sar1.Count() <= 0)
                {
                    MessageBox.Show(string.Format("Empty result file: \n '{0}'", filenamegsIcAll), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false;
                }
                // Every eigenvalue is checked before any mode shape is read, so a single negative
                // value rejects the whole result.
                for (j = 0; j < sar1.Count(); j++)
                {
                    if (Convert.ToDouble(sar1[j]) < 0.0)
                    {
                        MessageBox.Show(string.Format("Negative Eigenvalue! Please check your model and try again!"), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                }
                for (j = 0; j < plDoc.m_intNumberOfNaturalFrequencies; j++)
                {
                    try
                    {
                        lines1 = File.ReadAllLines(filenamegsAll[j]);
                    }
                    catch (Exception)
                    {
                        System.Threading.Thread.Sleep(readtimecount);
                        try
                        {
                            lines1 = File.ReadAllLines(filenamegsAll[j]);
                        }
                        catch (Exception)
                        { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", filenamegsAll[j]), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                    }
                    lines2 = lines1.Where(line1 => line1.Trim().Length > 0).ToArray();
                    plCountPile = lines2.Length;
                    // Only the last non-blank line of each mode file is used; a null separator
                    // with RemoveEmptyEntries splits on any whitespace.
                    readstring = lines2[plCountPile - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                    // Mode values are taken from the first token onward, with no time column
                    // skipped, covering soil, pile and pier nodes.
                    for (i = 0; i < (Nint + plCountPile0 + plCountPier0) * nsd; i++)
                    {
                        plDoc.m_dbDisp[j + 1, i + 1] = Convert.ToDouble(readstring[i]);
                    }
                    // The eigenvalue is stored in the time column so that the viewer rows stay
                    // aligned with mode numbers.
                    plDoc.m_dbDisp[j + 1, 0] = Convert.ToDouble(sar1[j]);
                }

                // Actual step count is modes plus the zero row, and the method ends here without
                // touching any stream readers.
                plDoc.m_intNumOutStepsActual = plDoc.m_intNumberOfNaturalFrequencies + 1;
                plDoc.m_blSingleOutputDataReady = true;
                return true;
            }


            // Scratch for the 12 force values of one element, six per end; indices 3–5 and 9–11
            // receive the extra length conversion below.
            double[] length = new double[12];

            // Force multiplier tied to mesh scale: 1 for shear beam or scale 0, 2 for scale 1 and
            // 4 for scale 2; it is reset before the main loop because pile-group logic overwrites
            // it per element.
            double npdsp = 1.0;

            StreamReader readerd = null;
            StreamReader readera = null;
            StreamReader readerf = null;
            StreamReader readerNodeEndPileForce = null;
            StreamReader readerNodeEndPileDisp = null;
             // Pile displacement, acceleration and force streams are needed only when piles are
             // kept, response profiles are on and the model is not a shear beam.
             if (!plDoc.m_blRemovePileAndRigidLinks && plDoc.m_dbIncludeResponseProfiles && !plDoc.m_blShearBeamAnalysis)
            {
                try
                {
                    readerd = new StreamReader(filenamepiledisp);   // reader displacement
                }
                catch (Exception)
                {
                    System.Threading.Thread.Sleep(readtimecount);
                    try
                    {
                        readerd = new StreamReader(filenamepiledisp);
                    }
                    catch (Exception ex)
                    { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                }
                try
                {
                    readera = new StreamReader(filenamepileacc);   // reader acceleration
                }
                catch (Exception)
                {
                    System.Threading.Thread.Sleep(readtimecount);
                    try
                    {
                        readera = new StreamReader(filenamepileacc);
                    }
                    catch (Exception ex)
                    { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                }
                try
                {
                    readerf = new StreamReader(filenamepileforce);   // reader pileforce
                }
                catch (Exception)
                {
                    System.Threading.Thread.Sleep(readtimecount);
                    try
                    {
                        readerf = new StreamReader(filenamepileforce);
                    }
                    catch (Exception ex)
                    { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                }
                // Link streams are opened only when link forces are displayed and link responses
                // are included.
                if (plDoc.m_blDisplayLinkForce && plDoc.m_dbIncludeLinkResponses && plDoc.m_dbIncludeLinkResponses)
                {
                    try
                    {
                        readerNodeEndPileDisp = new StreamReader(filenamelinkdisp);   // reader Node End Pile Displacement
                    }
                    catch (Exception)
                    {
                        System.Threading.Thread.Sleep(readtimecount);
                        try
                        {
                            readerNodeEndPileDisp = new StreamReader(filenamelinkdisp);
                        }
                        catch (Exception ex)
                        { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                    }

                    try
                    {
                        readerNodeEndPileForce = new StreamReader(filenamelinkforce);   // reader Node End Pile Force
                    }
                    catch (Exception)
                    {
                        System.Threading.Thread.Sleep(readtimecount);
                        try
                        {
                            readerNodeEndPileForce = new StreamReader(filenamelinkforce);
                        }
                        catch (Exception ex)
                        { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                    }
                }
            }


            // Sets npdsp from the mesh scale before the gravity pile forces are read.
            if (plDoc.m_blShearBeamAnalysis)
            {
                npdsp = 1.0;
            }
            else if (plDoc.m_intMeshScale == 1)
            {
                npdsp = 2.0;
            }
            else if (plDoc.m_intMeshScale == 2)
            {
                npdsp = 4.0;
            }

            sss = 0;
            // When no gravity stage was applied, this whole block is skipped and the gravity
            // arrays keep their zero defaults, so later subtractions leave values unchanged.
            if (!plDoc.m_blNoGravityApplied)
            {
                if (plDoc.m_blIncludeSoilDisplacement)
                {
                    try
                    {
                        // The first gravity-stage displacement file; only its last non-blank line,
                        // the final gravity state, is used.
                        lines = File.ReadAllLines(filenamegs0);
                    }
                    catch (Exception)
                    {
                        System.Threading.Thread.Sleep(readtimecount);
                        try
                        {
                            lines = File.ReadAllLines(filenamegs0);
                        }
                        catch (Exception ex)
                        { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                    }
                    sar1 = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                    n = sar1.Length;
                    // Token 0 is time and the node values follow it, so values are read from index
                    // j+1.
                    readstring = sar1[n - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                    for (j = 0; j < Nint * nsd; j++)
                    {
                        // Only soil nodes are read here because m_dbDispGrav0 has room for Nint
                        // nodes only.
                        dData[j] = Convert.ToDouble(readstring[j + 1]); // spare first cell that is for time
                        // Values are scaled by mToin when m_intUnit is 1 and the run was set up in
                        // SI (m_blTclUseSI).
                        if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI)
                        {
                            dData[j] *= plDoc.mToin;
                        }
                    }
                    // Column 0 stores the gravity-stage time; columns 1..3 for each node store its
                    // three displacement components.
                    plDoc.m_dbDispGrav0[0, 0] = Convert.ToDouble(readstring[0]);
                    for (j = 0; j < Nint; j++)
                    {
                        plDoc.m_dbDispGrav0[0, j * nsd + 1] = dData[j * nsd];
                        plDoc.m_dbDispGrav0[0, j * nsd + 2] = dData[j * nsd + 1];
                        plDoc.m_dbDispGrav0[0, j * nsd + 3] = dData[j * nsd + 2];
                    }
                }

                if (plDoc.m_blIncludePorePressure) // Gravity
                {
                    try
                    {
                        lines = File.ReadAllLines(filenamepp0);
                    }
                    catch (Exception)
                    {
                        System.Threading.Thread.Sleep(readtimecount);
                        try
                        {
                            lines = File.ReadAllLines(filenamepp0);
                        }
                        catch (Exception ex)
                        { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                    }
                    sar1 = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                    n = sar1.Length;
                    readstring = sar1[n - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                    // Gravity pore pressures are converted with kPaTopsf under the same unit rule
                    // as displacements.
                    for (j = 0; j < numnp; j++)
                    {
                        pwpData[j] = Convert.ToDouble(readstring[j + 1]); // spare first cell that is for time
                        if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI)
                        {
                            pwpData[j] *= plDoc.kPaTopsf;
                        }
                        // pwpData2 keeps the gravity pore pressure as the baseline from which
                        // excess pore pressure is computed at every step.
                        pwpData2[j] = pwpData[j];
                        plDoc.m_dbPorePressureGrav0[0, j] = pwpData[j];
                    }
                }

                sss = 0;

                if (plDoc.m_blIncludeSoilStress)
                {
                    // Reads the last line of each first-stage gravity stress file, one file per
                    // integration point.
                    for (l = 0; l < nodenum; l++)
                    {
                        try
                        {
                            lines = File.ReadAllLines(filename10[l]);
                        }
                        catch (Exception)
                        {
                            System.Threading.Thread.Sleep(readtimecount);
                            try
                            {
                                lines = File.ReadAllLines(filename10[l]);
                            }
                            catch (Exception ex)
                            { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                        }
                        sar1 = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                        n = sar1.Length;
                        readstring = sar1[n - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                        for (j = 0; j < numel; j++)
                        {
                            countnum = soilVarNum;
                            for (k = 0; k < countnum; k++)
                            {
                                // Values land in stressData at value + element*7 + point*numel*7,
                                // read from the token one further along because of the time
                                // column.
                                stressData[k + j * soilVarNum + l * numel * soilVarNum] = Convert.ToDouble(readstring[k + j * soilVarNum + 1]);
                                // In converted units the first six values are scaled by kPaTopsf;
                                // the seventh (k = countnum-1) is left as read.
                                if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI && countnum == soilVarNum)
                                {
                                    if (k < countnum - 1)
                                        stressData[k + j * soilVarNum + l * numel * soilVarNum] *= plDoc.kPaTopsf;
                                }
                                // The copy in stressData2 lets the first dynamic step write row 0
                                // without re-reading the file.
                                stressData2[k + j * soilVarNum + l * numel * soilVarNum] = stressData[k + j * soilVarNum + l * numel * soilVarNum];
                            }
                        }
                    }
                    //Round stress to node based on number of elements containing this node (if we say numel=100, numnp=121.
                    //for node 1, m=1, for node2 m =2, but for node 11 m=2, so just like take the average of them)
                    RoundStressToNode(sss, Nint, numel, nodenum, soilVarNum, stressData, 0);
                }
                if (plDoc.m_blIncludeSoilStrain)
                {
                    for (l = 0; l < nodenum; l++)
                    {
                        // First-stage gravity strains are read only when strain output is enabled,
                        // and they are averaged to nodes with runflag 4 only when strain contours
                        // are on.
                        if (plDoc.m_blOutputStrains)
                        {
                            for (l = 0; l < nodenum; l++)
                            {
                                try
                                {
                                    lines = File.ReadAllLines(filename11[l]);
                                }
                                catch (Exception)
                                {
                                    System.Threading.Thread.Sleep(readtimecount);
                                    try
                                    {
                                        lines = File.ReadAllLines(filename11[l]);
                                    }
                                    catch (Exception ex)
                                    { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                                }
                                sar1 = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                                n = sar1.Length;
                                readstring = sar1[n - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                                for (j = 0; j < numel; j++)
                                {
                                    countnum = strainVarNum;
                                    for (k = 0; k < countnum; k++)
                                    {
                                        // Strains get no unit conversion, unlike stresses and
                                        // displacements.
                                        stressData5[k + j * strainVarNum + l * numel * strainVarNum] = Convert.ToDouble(readstring[k + j * strainVarNum + 1]);
                                    }
                                }
                            }
                            if (plDoc.m_blStrainContour)
                            {
                                // runflag 4 writes the averaged strains into m_dbStrainGrav0.
                                RoundStressToNode(sss, Nint, numel, nodenum, strainVarNum, stressData5, 4);
                            }
                        }
                    }
                }
                    // The second gravity stage is read only with piles kept and outside shear-beam
                    // mode; its values become the baseline for the dynamic step.
                    if (!plDoc.m_blRemovePileAndRigidLinks && !plDoc.m_blShearBeamAnalysis)
                    {
                        sss = 0;
                        try
                        {
                            // The .dg file includes pile and pier nodes, so the loop below reads
                            // the full soil-plus-pile row.
                            lines = File.ReadAllLines(filenamegs);
                        }
                        catch (Exception)
                        {
                            System.Threading.Thread.Sleep(readtimecount);
                            try
                            {
                                lines = File.ReadAllLines(filenamegs);
                            }
                            catch (Exception ex)
                            { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                        }
                        sar1 = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                        n = sar1.Length;
                        readstring = sar1[n - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                        // dData holds this stage's displacements after the loop, and later reads
                        // in this block rely on that.
                        for (j = 0; j < (Nint + plCountPile0 + plCountPier0) * nsd; j++)
                        {
                            dData[j] = Convert.ToDouble(readstring[j + 1]); // spare first cell that is for time
                            if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI)
                            {
                                dData[j] *= plDoc.mToin;
                            }
                        }
                        plDoc.m_dbDispGrav0[0, 0] = Convert.ToDouble(readstring[0]);
                        for (j = 0; j < Nint + plCountPile0 + plCountPier0; j++)
                        {
                            // Fills m_dbDispGrav with three components per node, in the same
                            // column layout as m_dbDisp.
                            plDoc.m_dbDispGrav[0, j * nsd + 1] = dData[j * nsd];
                            plDoc.m_dbDispGrav[0, j * nsd + 2] = dData[j * nsd + 1];
                            plDoc.m_dbDispGrav[0, j * nsd + 3] = dData[j * nsd + 2];
                        }

                        if (plDoc.m_blIncludePorePressure) // Gravity
                        {
                            try
                            {
                                // The second-stage pore pressure replaces pwpData2, so excess pore
                                // pressure is measured from this stage when it is read.
                                lines = File.ReadAllLines(filenamepp);
                            }
                            catch (Exception)
                            {
                                System.Threading.Thread.Sleep(readtimecount);
                                try
                                {
                                    lines = File.ReadAllLines(filenamepp);
                                }
                                catch (Exception ex)
                                { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                            }
                            sar1 = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                            n = sar1.Length;
                            readstring = sar1[n - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                            for (j = 0; j < numnp; j++)
                            {
                                pwpData[j] = Convert.ToDouble(readstring[j + 1]); // spare first cell that is for time
                                if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI)
                                {
                                    pwpData[j] *= plDoc.kPaTopsf;
                                }
                                // Both the baseline and m_dbPorePressureGrav take the converted
                                // values.
                                pwpData2[j] = pwpData[j];
                                plDoc.m_dbPorePressureGrav[0, j] = pwpData[j];
                            }
                        }

                        if (plDoc.m_blIncludeSoilStress)
                        {
                            for (l = 0; l < nodenum; l++)
                            {
                                try
                                {
                                    // Second-stage gravity stresses overwrite stressData2, so row
                                    // 0 of the stress histories and contours reflects this stage.
                                    lines = File.ReadAllLines(filename3[l]);
                                }
                                catch (Exception)
                                {
                                    System.Threading.Thread.Sleep(readtimecount);
                                    try
                                    {
                                        lines = File.ReadAllLines(filename3[l]);
                                    }
                                    catch (Exception ex)
                                    { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                                }
                                sar1 = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                                n = sar1.Length;
                                readstring = sar1[n - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                                for (j = 0; j < numel; j++)
                                {
                                    countnum = soilVarNum;
                                    for (k = 0; k < countnum; k++)
                                    {
                                        stressData[k + j * soilVarNum + l * numel * soilVarNum] = Convert.ToDouble(readstring[k + j * soilVarNum + 1]);
                                        if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI && countnum == soilVarNum)
                                        {
                                            if (k < countnum - 1)
                                                stressData[k + j * soilVarNum + l * numel * soilVarNum] *= plDoc.kPaTopsf;
                                        }
                                        // The gravity copy is kept after unit conversion, matching
                                        // the values stored for dynamic steps.
                                        stressData2[k + j * soilVarNum + l * numel * soilVarNum] = stressData[k + j * soilVarNum + l * numel * soilVarNum];
                                    }
                                }
                            }
                            // runflag 1 averages this stage into the nodal Grav arrays, which
                            // exist only when stress contours are on.
                            if (plDoc.m_blStressContour)
                            { RoundStressToNode(sss, Nint, numel, nodenum, soilVarNum, stressData, 1); }
                        }
                        if (plDoc.m_blIncludeSoilStrain)
                        {
                            for (l = 0; l < nodenum; l++)
                            {
                                for (l = 0; l < nodenum; l++)
                                {
                                    try
                                    {
                                        // Second-stage gravity strains; stressData6 keeps a copy
                                        // for row 0 of the strain histories.
                                        lines = File.ReadAllLines(filename7[l]);
                                    }
                                    catch (Exception)
                                    {
                                        System.Threading.Thread.Sleep(readtimecount);
                                        try
                                        {
                                            lines = File.ReadAllLines(filename7[l]);
                                        }
                                        catch (Exception ex)
                                        { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                                    }
                                    sar1 = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                                    n = sar1.Length;
                                    readstring = sar1[n - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                                    for (j = 0; j < numel; j++)
                                    {
                                        countnum = strainVarNum;
                                        for (k = 0; k < countnum; k++)
                                        {
                                            stressData5[k + j * strainVarNum + l * numel * strainVarNum] = Convert.ToDouble(readstring[k + j * strainVarNum + 1]);
                                            // The copy is taken value by value as each strain is
                                            // read.
                                            stressData6[k + j * strainVarNum + l * numel * strainVarNum] = stressData5[k + j * strainVarNum + l * numel * strainVarNum];
                                        }
                                    }
                                }
                                if (plDoc.m_blStrainContour)
                                {
                                    // runflag 5 stores the nodal average into m_dbStrainGrav.
                                    RoundStressToNode(sss, Nint, numel, nodenum, strainVarNum, stressData5, 5);
                                }
                            }
                        }

                        // Gravity pile forces go into row 0 of m_dbPileForce and m_dbPileForce2,
                        // using the same mapping as the dynamic steps.
                        if (!plDoc.m_blRemovePileAndRigidLinks && plDoc.m_dbIncludeResponseProfiles)
                        {
                            try
                            {
                                lines = File.ReadAllLines(filenamepileforceg);
                            }
                            catch (Exception)
                            {
                                System.Threading.Thread.Sleep(readtimecount);
                                try
                                {
                                    lines = File.ReadAllLines(filenamepileforceg);
                                }
                                catch (Exception ex)
                                { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                            }
                            sar1 = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                            n = sar1.Length;
                            readstring = sar1[n - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                            // Each pile element contributes 12 tokens after the time token, at
                            // offsets j*12+1 through j*12+12.
                            for (j = 0; j < plDoc.m_intNumPileEles; j++)
                            {
                                if (plDoc.m_blPileGroup)
                                {
                                    // In a pile group the multiplier is 1 for mesh scale 0 or an
                                    // even m_intNumPilesY; otherwise elements of the first
                                    // m_intNumPilesX piles get 2. With m_intNumPilesX 2, 40
                                    // elements and 4 piles, elements 0–19 get 2.
                                    if (plDoc.m_intMeshScale == 0) { npdsp = 1.0; }
                                    else if (plDoc.m_intNumPilesY / 2 * 2 == plDoc.m_intNumPilesY) { npdsp = 1.0; }
                                    else if ((j >= 0) && (j < plDoc.m_intNumPilesX * plDoc.m_intNumPileEles / plDoc.m_intNumPilesInMesh)) { npdsp = 2.0; }
                                    else { npdsp = 1.0; }
                                }
                                // Converts each of the 12 values when m_intUnit is 1, choosing the
                                // factor by position.
                                for (k = 0; k < 12; k++)
                                {
                                    length[k] = Convert.ToDouble(readstring[k + j * 12 + 1]);
                                    if (plDoc.m_intUnit == 1)
                                    {
                                        if (!plDoc.m_blTclUseSI)
                                        {
                                            // Without SI input only positions 3–5 and 9–11 change,
                                            // each divided by 12.
                                            if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11))
                                            {
                                                length[k] /= 12.0;
                                            }
                                        }
                                        else
                                        {
                                            if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11))
                                            {
                                                // With SI input those positions use kNTokip × mToft,
                                                // while all other positions use kNTokip alone.
                                                length[k] *= plDoc.kNTokip * plDoc.mToft;
                                            }
                                            else
                                            {
                                                length[k] *= plDoc.kNTokip;
                                            }
                                        }
                                    }
                                }
                                // Slots 0, 1, 3, 4, 6 and 7 of m_dbPileForce take end-i values 4,
                                // 0, 3, 1, −5 and −2, each times npdsp; element 2 writes columns
                                // 18 upward.
                                plDoc.m_dbPileForce[sss, j * vNum] = length[4] * npdsp;
                                plDoc.m_dbPileForce[sss, j * vNum + 1] = length[0] * npdsp;
                                // m_dbPileForce2 takes the matching end-j values 10, 6, 9, 7, 11
                                // and 8, with signs flipped relative to the end-i slots.
                                plDoc.m_dbPileForce2[sss, j * vNum] = -length[10] * npdsp;
                                plDoc.m_dbPileForce2[sss, j * vNum + 1] = -length[6] * npdsp;
                                plDoc.m_dbPileForce[sss, j * vNum + 3] = length[3] * npdsp;
                                plDoc.m_dbPileForce[sss, j * vNum + 4] = length[1] * npdsp;
                                plDoc.m_dbPileForce2[sss, j * vNum + 3] = -length[9] * npdsp;
                                plDoc.m_dbPileForce2[sss, j * vNum + 4] = -length[7] * npdsp;
                                plDoc.m_dbPileForce[sss, j * vNum + 6] = -length[5] * npdsp;
                                plDoc.m_dbPileForce[sss, j * vNum + 7] = -length[2] * npdsp;
                                plDoc.m_dbPileForce2[sss, j * vNum + 6] = length[11] * npdsp;
                                plDoc.m_dbPileForce2[sss, j * vNum + 7] = length[8] * npdsp;
                            }
                            // Gravity link forces keep only end-j values 6, 7 and 8; the first and
                            // third are scaled by each link's m_dbLinkMeshFactor and the second is
                            // not.
                            if (plDoc.m_blDisplayLinkForce && plDoc.m_dbIncludeLinkResponses && plDoc.m_dbIncludeLinkResponses)
                            {
                                try
                                {
                                    lines = File.ReadAllLines(filenamelinkforceg);
                                }
                                catch (Exception)
                                {
                                    System.Threading.Thread.Sleep(readtimecount);
                                    try
                                    {
                                        lines = File.ReadAllLines(filenamelinkforceg);
                                    }
                                    catch (Exception ex)
                                    { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                                }
                                sar1 = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                                n = sar1.Length;
                                readstring = sar1[n - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                                for (j = 0; j < plDoc.m_intNumLinkEles; j++)
                                {
                                    for (k = 0; k < 12; k++)
                                    {
                                        length[k] = Convert.ToDouble(readstring[k + j * 12 + 1]);
                                        if (plDoc.m_intUnit == 1)
                                        {
                                            if (!plDoc.m_blTclUseSI)
                                            {
                                                if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11))
                                                {
                                                    length[k] /= 12.0;
                                                }
                                            }
                                            else
                                            {
                                                if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11))
                                                {
                                                    length[k] *= plDoc.kNTokip * plDoc.mToft;
                                                }
                                                else
                                                {
                                                    length[k] *= plDoc.kNTokip;
                                                }
                                            }
                                        }
                                    }
                                    // Three stored values per link at j*3, matching the layout of
                                    // m_dbLinkForce.
                                    plDoc.m_dbLinkForceGrav[j * vNum2] = length[6] * plDoc.m_dbLinkMeshFactor[j];
                                    plDoc.m_dbLinkForceGrav[j * vNum2 + 1] = length[7];
                                    plDoc.m_dbLinkForceGrav[j * vNum2 + 2] = length[8] * plDoc.m_dbLinkMeshFactor[j];
                                }
                                try
                                {
                                    // Gravity link displacements are read three per link after the
                                    // time token and scaled by mToin under the SI rule.
                                    lines = File.ReadAllLines(filenamelinkdispg);
                                }
                                catch (Exception)
                                {
                                    System.Threading.Thread.Sleep(readtimecount);
                                    try
                                    {
                                        lines = File.ReadAllLines(filenamelinkdispg);
                                    }
                                    catch (Exception ex)
                                    { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
                                }
                                sar1 = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                                n = sar1.Length;
                                readstring = sar1[n - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                                for (j = 0; j < plDoc.m_intNumLinkEles; j++)
                                {
                                    for (k = 0; k < vNum2; k++)
                                    {
                                        // Entries are indexed j*3+k, so link j's values sit at
                                        // tokens 3j+1 to 3j+3.
                                        plDoc.m_dbLinkDispGrav[j * vNum2 + k] = Convert.ToDouble(readstring[k + j * vNum2 + 1]);
                                        if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI)
                                        {
                                            plDoc.m_dbLinkDispGrav[j * vNum2 + k] *= plDoc.mToin;
                                        }
                                    }
                                }
                                for (j = 0; j < plDoc.m_intNumLinkEles; j++)
                                {
                                    for (k = 0; k < vNum2; k++)
                                    {
                                        plDoc.m_dbLinkDispGrav[j * vNum2 + k] -= dData[k];
                                    }
                                }
                            }
                        }
                    }
            }
            double sigmaV01 = 0;
            double cmassz01 = 0;
            double nodedepth = 0;
            double hi1 = 0;
            // eleMassDensity is called before m_dbEleMassDensity is read below.
            plDoc.eleMassDensity();
            // One free-field vertical stress per output element, used as the divisor of the excess
            // pore-pressure ratio.
            plDoc.m_dbFreefieldSigmaV0 = new double[plDoc.m_intNumOutEles];
            for (j = 0; j < plDoc.m_intNumOutEles; j++)
            {
                // Element numbers come from the middle output location when m_intMeshScale is 2
                // and from the last location otherwise; with 5 locations these are index 2 and
                // index 4.
                n = plDoc.m_intOutEles[plDoc.m_intMeshScale == 2 ? (numOutLocations - 1) / 2 : numOutLocations - 1, j];
                // Unit weight is the element's mass density times 9.81; element numbers are
                // 1-based, hence n-1.
                cmassz01 = plDoc.m_dbEleMassDensity[n - 1] * 9.81;
                nodedepth = plDoc.m_dbOutNodeDepths[j + 1];
                hi1 = plDoc.m_dbOutNodeDepths[j + 1] - plDoc.m_dbOutNodeDepths[j];
                if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI)
                {
                    cmassz01 = plDoc.m_dbEleMassDensity[n - 1] * plDoc.pcfToton_m3 * 9.81;
                    nodedepth = plDoc.m_dbOutNodeDepths[j + 1] * plDoc.ftTom;
                    hi1 = (plDoc.m_dbOutNodeDepths[j + 1] - plDoc.m_dbOutNodeDepths[j]) * plDoc.ftTom;
                }
                // Vertical stress accumulates layer by layer down the output column: unit weight ×
                // layer thickness between successive output node depths.
                sigmaV01 += cmassz01 * hi1;
                plDoc.m_dbFreefieldSigmaV0[j] = sigmaV01;
                // Below the water table, 9.81 per unit of depth below it is subtracted. Example: a
                // total of 19.62 at depth 1 with the table at 0 gives 9.81.
                if (nodedepth > plDoc.m_dbWaterTableDepth)
                {
                    plDoc.m_dbFreefieldSigmaV0[j] -= 9.81 * (nodedepth - plDoc.m_dbWaterTableDepth);
                }
                // In converted-SI runs the sum is computed in SI values and turned back with
                // kPaTopsf, matching the units of the pore pressures it divides.
                if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI)
                {
                    plDoc.m_dbFreefieldSigmaV0[j] *= plDoc.kPaTopsf;
                }
            }

            double xData, yData, zData;

            double[] xDatasoli = new double[3];
            double[] xyz0 = new double[3];
            // npdsp is reset because the gravity pile-force loop may have left it at a per-element
            // pile-group value.
            npdsp = 1.0;
            if (plDoc.m_blShearBeamAnalysis)
            {
                npdsp = 1.0;
            }
            else if (plDoc.m_intMeshScale == 1)
            {
                npdsp = 2.0;
            }
            else if (plDoc.m_intMeshScale == 2)
            {
                npdsp = 4.0;
            }
            //read results from central OpenSees output file
            StreamReader freader;
            sss = 0; // start from 0 for time
            // The .tim file is reopened as a stream; each of its lines drives one step of every
            // companion reader.
            try
            {
                freader = new StreamReader(filename);
            }
            catch (Exception)
            {
                System.Threading.Thread.Sleep(readtimecount);
                try
                {
                    freader = new StreamReader(filename);
                }
                catch (Exception ex)
                { MessageBox.Show(string.Format("Error in reading file: \n '{0}'", ex), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning); return false; }
            }

            sss = 0;
            string sreader;
            double fij, sigmaV0;
            int n0;

            #region //read results from central OpenSees output file
            // Main loop: for each .tim line, one line is read from every open companion stream, so
            // each of them is expected to hold a line for every step.
            while (!freader.EndOfStream)
            {
                sreader = freader.ReadLine();
                // Only token 0, the step time, is taken from the .tim line.
                readstring = sreader.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                val2 = Convert.ToDouble(readstring[0]);

                if (!plDoc.m_blRemovePileAndRigidLinks)
                {
                    // Nodes whose gravity displacement is subtracted: soil plus pile and pier
                    // nodes when piles are kept, otherwise soil nodes only.
                    n = Nint + plCountPile0 + plCountPier0;
                }
                else { n = Nint + 0 + 0; }

                // Displacements of this step are read into dData, converted, then made relative to
                // the gravity state node by node.
                if (plDoc.m_blIncludeSoilDisplacement)
                {
                    sreader = reader.ReadLine();
                    readstring = sreader.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                    for (j = 0; j < (Nint + plCountPile0 + plCountPier0) * nsd; j++)
                    {
                        dData[j] = Convert.ToDouble(readstring[j + 1]); // spare first cell that is for time
                        if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI)
                        {
                            dData[j] *= plDoc.mToin;
                        }
                    }
                    xyz0[0] = dData[0];
                    xyz0[1] = dData[1];
                    xyz0[2] = dData[2];
                    for (j = 0; j < n; j++)
                    {
                        // With m_blFixedVert, soil nodes flagged 1 in m_intSideNodeFlag keep their
                        // raw values; pile and pier nodes (j >= Nint) are always corrected.
                        if (!plDoc.m_blFixedVert || j >= Nint || plDoc.m_intSideNodeFlag[j] != 1)
                        {
                            {
                                // The baseline is the second gravity stage when piles are kept and
                                // the first stage otherwise, the only one sized for soil nodes.
                                if (!plDoc.m_blRemovePileAndRigidLinks)
                                {
                                    dData[j * nsd] -= plDoc.m_dbDispGrav[0, j * nsd + 1];
                                    dData[j * nsd + 1] -= plDoc.m_dbDispGrav[0, j * nsd + 2];
                                    dData[j * nsd + 2] -= plDoc.m_dbDispGrav[0, j * nsd + 3];
                                }
                                else
                                {
                                    dData[j * nsd] -= plDoc.m_dbDispGrav0[0, j * nsd + 1];
                                    dData[j * nsd + 1] -= plDoc.m_dbDispGrav0[0, j * nsd + 2];
                                    dData[j * nsd + 2] -= plDoc.m_dbDispGrav0[0, j * nsd + 3];
                                }
                            }
                        }
                    }
                }
                // Nodal accelerations are read as output, then the base motion at this step's time
                // is added to each component.
                if (plDoc.m_blIncludeSoilAcceleration)
                {
                    xData = 0.0; yData = 0.0; zData = 0.0; // TH data
                    // Only m_intFEAType 2 interpolates the input motion; other types add zeros.
                    if (plDoc.m_intFEAType == 2)
                    {
                        #region //interpolate input acc values to match output time
                        if (plDoc.m_blInputMotionX)
                        {
                            // plDoc.Interp is given the motion arrays, the step time val2 and the
                            // sample count; disabled directions use 0.
                            xData = plDoc.Interp(xDataArray, yDataArray, val2, countxData);
                        }
                        else { xData = 0.0; }
                        if (plDoc.m_blInputMotionY)
                        {
                            yData = plDoc.Interp(xDataArray2, yDataArray2, val2, countxData2);
                        }
                        else { yData = 0.0; }
                        if (plDoc.m_blInputMotionZ)
                        {
                            zData = plDoc.Interp(xDataArray3, yDataArray3, val2, countxData3);
                        }
                        else { zData = 0.0; }
                        #endregion
                    }
                    xDatasoli[0] = xData;
                    xDatasoli[1] = yData;
                    xDatasoli[2] = zData;

                    sreader = reader2.ReadLine();
                    readstring = sreader.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                    for (j = 0; j < Nint; j++)
                    {
                        for (k = 0; k < nsd; k++)
                        {
                            // Values are read from token j*nsd+k+1 to skip the time column, then
                            // converted under the SI rule.
                            dData2[j * nsd + k] = Convert.ToDouble(readstring[j * nsd + k + 1]); // spare first cell that is for time
                            if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI)
                            {
                                dData2[j * nsd + k] *= plDoc.mToin;
                            }
                            // xDatasoli has three entries, so this addition expects nsd to be 3.
                            dData2[j * nsd + k] += xDatasoli[k];
                        }
                    }
                }
                // Pore pressures for this step go to row sss+1; the first step also places the
                // gravity baseline in row 0.
                if (plDoc.m_blIncludePorePressure)
                {
                    sreader = reader3.ReadLine();
                    readstring = sreader.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                    for (j = 0; j < numnp; j++)
                    {
                        pwpData[j] = Convert.ToDouble(readstring[j + 1]); // spare first cell that is for time
                        if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI)
                        {
                            pwpData[j] *= plDoc.kPaTopsf;
                        }
                        // Row 0 gets pwpData2, the last gravity baseline read, or zeros if no
                        // gravity stage was read.
                        if (sss == 0)
                        {
                            plDoc.m_dbPorePressure[sss, j] = pwpData2[j];
                        }
                        plDoc.m_dbPorePressure[sss + 1, j] = pwpData[j];
                    }
                }
                // Reads one line from every integration-point stress stream into stressData, with
                // the same layout and unit rule as the gravity reads.
                if (plDoc.m_blIncludeSoilStress)
                {
                    for (l = 0; l < nodenum; l++)
                    {
                        sreader = breader[l].ReadLine();
                        readstring = sreader.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                        for (j = 0; j < numel; j++)
                        {
                            countnum = soilVarNum;
                            for (k = 0; k < countnum; k++)
                            {
                                stressData[k + j * soilVarNum + l * numel * soilVarNum] = Convert.ToDouble(readstring[k + j * soilVarNum + 1]);
                                if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI && countnum == soilVarNum)
                                {
                                    if (k < countnum - 1)
                                        stressData[k + j * soilVarNum + l * numel * soilVarNum] *= plDoc.kPaTopsf;
                                }
                            }
                        }
                    }
                    if (plDoc.m_blStressContour)
                    {
                        // runflag 2 averages this step's stresses into row sss+1 of the nodal
                        // stress arrays.
                        RoundStressToNode(sss, Nint, numel, nodenum, soilVarNum, stressData, 2);
                        if (sss == 0)
                        {
                            // On the first step runflag 3 fills row 0 from the gravity copy in
                            // stressData2.
                            RoundStressToNode(sss, Nint, numel, nodenum, soilVarNum, stressData2, 3);
                        }
                    }
                }
                // Strain streams are read the same way; runflag 6 fills row sss+1 and, on the
                // first step, runflag 7 fills row 0 from stressData6.
                if (plDoc.m_blIncludeSoilStrain)
                {
                    for (l = 0; l < nodenum; l++)
                    {
                        sreader = breader2[l].ReadLine();
                        readstring = sreader.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                        for (j = 0; j < numel; j++)
                        {
                            countnum = strainVarNum;
                            for (k = 0; k < countnum; k++)
                            {
                                stressData5[k + j * strainVarNum + l * numel * strainVarNum] = Convert.ToDouble(readstring[k + j * strainVarNum + 1]);
                            }
                        }
                    }
                    if (plDoc.m_blStrainContour)
                    {
                        RoundStressToNode(sss, Nint, numel, nodenum, strainVarNum, stressData5, 6);
                        if (sss == 0)
                        {
                            RoundStressToNode(sss, Nint, numel, nodenum, strainVarNum, stressData6, 7);
                        }
                    }
                }
                // Section force and deformation streams are read one line per section point, under
                // the same conditions used when closing them.
                if ((plDoc.m_intBeamElementType != 0) && !plDoc.m_blRemovePileAndRigidLinks && plDoc.m_dbIncludeResponseProfiles && !plDoc.m_blShearBeamAnalysis)
                {
                    for (l = 0; l < plDoc.m_intBeamSectionNint; l++)
                    {
                        sreader = breader3[l].ReadLine();
                        readstring = sreader.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                        for (j = 0; j < plDoc.m_intNumPileEles; j++)
                        {
                            // The pile-group multiplier is recomputed per element with the same
                            // rule as for gravity pile forces.
                            if (plDoc.m_blPileGroup)
                            {
                                if (plDoc.m_intMeshScale == 0) { npdsp = 1.0; }
                                else if (plDoc.m_intNumPilesY / 2 * 2 == plDoc.m_intNumPilesY) { npdsp = 1.0; }
                                else if ((j >= 0) && (j < plDoc.m_intNumPilesX * plDoc.m_intNumPileEles / plDoc.m_intNumPilesInMesh)) { npdsp = 2.0; }
                                else { npdsp = 1.0; }
                            }
                            for (k = 0; k < sectionVarNum; k++)
                            {
                                // Each element contributes sectionVarNum values; only entries 1
                                // and 2 are kept.
                                val1[k] = Convert.ToDouble(readstring[j * sectionVarNum + k + 1]);
                            }
                            // Section forces are scaled by kNTokip × mToft for SI input or divided
                            // by 12 otherwise, when m_intUnit is 1.
                            if (plDoc.m_intUnit == 1)
                            {
                                if (plDoc.m_blTclUseSI)
                                {
                                    val1[1] *= plDoc.kNTokip * plDoc.mToft;
                                    val1[2] *= plDoc.kNTokip * plDoc.mToft;
                                }
                                else
                                {
                                    val1[1] /= 12.0;
                                    val1[2] /= 12.0;
                                }
                            }
                            // Force entries are multiplied by npdsp, while the deformation entries
                            // below are not.
                            plDoc.m_dbPileSectionForce[sss + 1, (j * plDoc.m_intBeamSectionNint + l) * 2] = val1[1] * npdsp;
                            plDoc.m_dbPileSectionForce[sss + 1, (j * plDoc.m_intBeamSectionNint + l) * 2 + 1] = val1[2] * npdsp;
                        }
                        sreader = breader4[l].ReadLine();
                        readstring = sreader.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                        for (j = 0; j < plDoc.m_intNumPileEles; j++)
                        {
                            for (k = 0; k < sectionVarNum; k++)
                            {
                                val1[k] = Convert.ToDouble(readstring[j * sectionVarNum + k + 1]);
                            }
                            // Deformations are divided by mToin under the SI rule rather than
                            // multiplied.
                            if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI)
                            {
                                val1[1] /= plDoc.mToin;
                                val1[2] /= plDoc.mToin;
                            }
                            plDoc.m_dbPileSectionDeformation[sss + 1, (j * plDoc.m_intBeamSectionNint + l) * 2] = val1[1];
                            plDoc.m_dbPileSectionDeformation[sss + 1, (j * plDoc.m_intBeamSectionNint + l) * 2 + 1] = val1[2];
                        }                        
                    }
                }
                // Pile response streams are read with the same condition under which they were
                // opened.
                if (!plDoc.m_blRemovePileAndRigidLinks && plDoc.m_dbIncludeResponseProfiles && !plDoc.m_blShearBeamAnalysis)
                {
                    sreader = readerd.ReadLine();
                    readstring = sreader.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                    for (j = 0; j < plCountPile0; j++)
                    {
                        for (k = 0; k < varNum2; k++)
                        {
                            plDoc.m_dbPileDisp[sss + 1, j * varNum2 + k] = Convert.ToDouble(readstring[j * varNum2 + k + 1]);
                            // Of the six values per pile node, only the first three are converted
                            // and offset; the other three are stored as read.
                            if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI && k < 3)
                            {
                                plDoc.m_dbPileDisp[sss + 1, j * varNum2 + k] *= plDoc.mToin;
                            }
                            if (k < 3)
                            {
                                // Pile nodes follow the Nint soil nodes in m_dbDispGrav, so pile
                                // node j's gravity value is at column (Nint+j)*nsd+k+1.
                                plDoc.m_dbPileDisp[sss + 1, j * varNum2 + k] -= plDoc.m_dbDispGrav[0, (Nint + j) * nsd + k + 1];
                                if (sss == 0)
                                {
                                    // On the first step the subtracted gravity values are also
                                    // kept in m_dbPileDispGrav.
                                    plDoc.m_dbPileDispGrav[j * varNum2 + k] = plDoc.m_dbDispGrav[0, (Nint + j) * nsd + k + 1];
                                }
                            }
                        }
                    }
                    sreader = readera.ReadLine();
                    readstring = sreader.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                    for (j = 0; j < plCountPile0; j++)
                    {
                        for (k = 0; k < vNum2; k++)
                        {
                            // Pile accelerations take the same base-motion addition as the soil
                            // nodes, three components per pile node.
                            plDoc.m_dbPileAcc[sss + 1, j * vNum2 + k] = Convert.ToDouble(readstring[j * vNum2 + k + 1]);
                            if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI)
                            {
                                plDoc.m_dbPileAcc[sss + 1, j * vNum2 + k] *= plDoc.mToin;
                            }
                            // xDatasoli holds this step's base motion from the soil-acceleration
                            // block, or zeros if that block was skipped.
                            plDoc.m_dbPileAcc[sss + 1, j * vNum2 + k] += xDatasoli[k];
                        }
                    }

                    // Dynamic pile forces use the same scaling and slot mapping as the gravity
                    // pile forces, written to row sss+1.
                    sreader = readerf.ReadLine();
                    readstring = sreader.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                    for (j = 0; j < plDoc.m_intNumPileEles; j++)
                    {
                        if (plDoc.m_blPileGroup)
                        {
                            if (plDoc.m_intMeshScale == 0) { npdsp = 1.0; }
                            else if (plDoc.m_intNumPilesY / 2 * 2 == plDoc.m_intNumPilesY) { npdsp = 1.0; }
                            else if ((j >= 0) && (j < plDoc.m_intNumPilesX * plDoc.m_intNumPileEles / plDoc.m_intNumPilesInMesh)) { npdsp = 2.0; }
                            else { npdsp = 1.0; }
                        }
                        for (k = 0; k < 12; k++)
                        {
                            length[k] = Convert.ToDouble(readstring[j * 12 + k + 1]);
                            if (plDoc.m_intUnit == 1)
                            {
                                if (!plDoc.m_blTclUseSI)
                                {
                                    if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11))
                                    {
                                        length[k] /= 12.0;
                                    }
                                }
                                else
                                {
                                    if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11))
                                    {
                                        length[k] *= plDoc.kNTokip * plDoc.mToft;
                                    }
                                    else
                                    {
                                        length[k] *= plDoc.kNTokip;
                                    }
                                }
                            }
                        }
                        // Slots 2, 5 and 8 are left for the derivative loops below.
                        plDoc.m_dbPileForce[sss + 1, j * vNum] = length[4] * npdsp;
                        plDoc.m_dbPileForce[sss + 1, j * vNum + 1] = length[0] * npdsp;
                        plDoc.m_dbPileForce2[sss + 1, j * vNum] = -length[10] * npdsp;
                        plDoc.m_dbPileForce2[sss + 1, j * vNum + 1] = -length[6] * npdsp;
                        plDoc.m_dbPileForce[sss + 1, j * vNum + 3] = length[3] * npdsp;
                        plDoc.m_dbPileForce[sss + 1, j * vNum + 4] = length[1] * npdsp;
                        plDoc.m_dbPileForce2[sss + 1, j * vNum + 3] = -length[9] * npdsp;
                        plDoc.m_dbPileForce2[sss + 1, j * vNum + 4] = -length[7] * npdsp;
                        plDoc.m_dbPileForce[sss + 1, j * vNum + 6] = -length[5] * npdsp;
                        plDoc.m_dbPileForce[sss + 1, j * vNum + 7] = -length[2] * npdsp;
                        plDoc.m_dbPileForce2[sss + 1, j * vNum + 6] = length[11] * npdsp;
                        plDoc.m_dbPileForce2[sss + 1, j * vNum + 7] = length[8] * npdsp;
                        // For beam element type 1, a node is flagged when slot 0 or slot 3 reaches
                        // the absolute m_dbAggregatorSectionYieldStress.
                        if (plDoc.m_intBeamElementType == 1)
                        {   //for aggregator elements
                            if ((Math.Abs(plDoc.m_dbPileForce[sss + 1, j * vNum]) >= Math.Abs(plDoc.m_dbAggregatorSectionYieldStress)) || (Math.Abs(plDoc.m_dbPileForce[sss + 1, j * vNum + 3]) >= Math.Abs(plDoc.m_dbAggregatorSectionYieldStress)))
                            {
                                // End-i values flag node j and end-j values flag node j+1, so a
                                // shared node can be flagged from either neighbour.
                                plDoc.m_intPilePlasticHinge[sss + 1, j] = 1;
                            }
                            if ((Math.Abs(plDoc.m_dbPileForce2[sss + 1, j * vNum]) >= Math.Abs(plDoc.m_dbAggregatorSectionYieldStress)) || (Math.Abs(plDoc.m_dbPileForce2[sss + 1, j * vNum + 3]) >= Math.Abs(plDoc.m_dbAggregatorSectionYieldStress)))
                            {
                                plDoc.m_intPilePlasticHinge[sss + 1, j + 1] = 1;
                            }
                        }
                    }
                    // Slot 2 becomes the change of slot 1 between this element and the next,
                    // divided by the difference in m_dbPileNodeHeights.
                    double iForce = 0, ipForce = 0;
                    for (j = 0; j < plDoc.m_intNumPileEles; j++)
                    {
                        iForce = plDoc.m_dbPileForce[sss + 1, j * vNum + 1];
                        // l is the position of the next element within its pile; at the last
                        // element of a pile it wraps to 0.
                        l = (j + 1) % (plDoc.m_intNumPileEles / plDoc.m_intNumPilesInMesh);
                        // At a pile's last element there is no next element in the same pile, so
                        // the element's own value is used.
                        if (l != 0)
                        {
                            ipForce = plDoc.m_dbPileForce[sss + 1, (j + 1) * vNum + 1];
                        }
                        else
                        {
                            ipForce = iForce;
                        }
                        // When l is 0 the slot is not written and keeps its earlier value.
                        // Example: 10 elements per pile, j=3 gives l=4 and (F4−F3)/(h4−h3).
                        if (l > 0)
                        {
                            plDoc.m_dbPileForce[sss + 1, j * vNum + 2] = (ipForce - iForce) / (plDoc.m_dbPileNodeHeights[l] - plDoc.m_dbPileNodeHeights[l - 1]);
                        }
                        // m_dbPileForce2 copies the derived slot, so both ends show the same
                        // value.
                        plDoc.m_dbPileForce2[sss + 1, j * vNum + 2] = plDoc.m_dbPileForce[sss + 1, j * vNum + 2];
                    }
                    //V,y
                    for (j = 0; j < plDoc.m_intNumPileEles; j++)
                    {
                        // Slot 5 is derived from slot 4 with the same neighbour and height rule.
                        iForce = plDoc.m_dbPileForce[sss + 1, j * vNum + 4];
                        l = (j + 1) % (plDoc.m_intNumPileEles / plDoc.m_intNumPilesInMesh);
                        if (l != 0)
                        {
                            ipForce = plDoc.m_dbPileForce[sss + 1, (j + 1) * vNum + 4];
                        }
                        else
                        {
                            ipForce = iForce;
                        }
                        if (l > 0)
                        {
                            plDoc.m_dbPileForce[sss + 1, j * vNum + 5] = (ipForce - iForce) / (plDoc.m_dbPileNodeHeights[l] - plDoc.m_dbPileNodeHeights[l - 1]);
                        }
                        plDoc.m_dbPileForce2[sss + 1, j * vNum + 5] = plDoc.m_dbPileForce[sss + 1, j * vNum + 5];
                    }
                    //M,y
                    for (j = 0; j < plDoc.m_intNumPileEles; j++)
                    {
                        // Slot 8 is derived from slot 7 in the same way.
                        iForce = plDoc.m_dbPileForce[sss + 1, j * vNum + 7];
                        l = (j + 1) % (plDoc.m_intNumPileEles / plDoc.m_intNumPilesInMesh);
                        if (l != 0)
                        {
                            ipForce = plDoc.m_dbPileForce[sss + 1, (j + 1) * vNum + 7];
                        }
                        else
                        {
                            ipForce = iForce;
                        }
                        if (l > 0)
                        {
                            plDoc.m_dbPileForce[sss + 1, j * vNum + 8] = (ipForce - iForce) / (plDoc.m_dbPileNodeHeights[l] - plDoc.m_dbPileNodeHeights[l - 1]);
                        }
                        plDoc.m_dbPileForce2[sss + 1, j * vNum + 8] = plDoc.m_dbPileForce[sss + 1, j * vNum + 8];
                    }

                    // Dynamic link forces use the same 12-value conversion and keep end-j values
                    // 6, 7 and 8.
                    if (plDoc.m_blDisplayLinkForce && plDoc.m_dbIncludeLinkResponses)
                    {
                        sreader = readerNodeEndPileForce.ReadLine();
                        readstring = sreader.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                        for (j = 0; j < plDoc.m_intNumLinkEles; j++)
                        {
                            for (k = 0; k < 12; k++)
                            {
                                length[k] = Convert.ToDouble(readstring[j * 12 + k + 1]);
                                if (plDoc.m_intUnit == 1)
                                {
                                    if (!plDoc.m_blTclUseSI)
                                    {
                                        if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11))
                                        {
                                            length[k] /= 12.0;
                                        }
                                    }
                                    else
                                    {
                                        if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11))
                                        {
                                            length[k] *= plDoc.kNTokip * plDoc.mToft;
                                        }
                                        else
                                        {
                                            length[k] *= plDoc.kNTokip;
                                        }
                                    }
                                }
                            }
                            plDoc.m_dbLinkForce[sss + 1, j * vNum2] = length[6] * plDoc.m_dbLinkMeshFactor[j];
                            plDoc.m_dbLinkForce[sss + 1, j * vNum2 + 1] = length[7];
                            plDoc.m_dbLinkForce[sss + 1, j * vNum2 + 2] = length[8] * plDoc.m_dbLinkMeshFactor[j];
                            // On the first step row 0 takes the gravity link forces read earlier.
                            if (sss == 0)
                            {
                                plDoc.m_dbLinkForce[sss, j * vNum2] = plDoc.m_dbLinkForceGrav[j * vNum2];
                                plDoc.m_dbLinkForce[sss, j * vNum2 + 1] = plDoc.m_dbLinkForceGrav[j * vNum2 + 1];
                                plDoc.m_dbLinkForce[sss, j * vNum2 + 2] = plDoc.m_dbLinkForceGrav[j * vNum2 + 2];
                            }
                        }


                        // Link displacements are read three per link and converted, then made
                        // relative to m_dbLinkDispGrav.
                        sreader = readerNodeEndPileDisp.ReadLine();
                        readstring = sreader.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                        for (j = 0; j < plDoc.m_intNumLinkEles; j++)
                        {
                            for (k = 0; k < vNum2; k++)
                            {
                                plDoc.m_dbLinkDisp[sss + 1, j * vNum2 + k] = Convert.ToDouble(readstring[j * vNum2 + k + 1]);
                                if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI)
                                {
                                    plDoc.m_dbLinkDisp[sss + 1, j * vNum2 + k] *= plDoc.mToin;
                                }
                            }
                        }

                        // Subtraction happens after all links are read, using the gravity values
                        // stored in the same j*3+k layout.
                        for (j = 0; j < plDoc.m_intNumLinkEles; j++)
                        {
                            for (k = 0; k < vNum2; k++)
                            {
                                plDoc.m_dbLinkDisp[sss + 1, j * vNum2 + k] -= plDoc.m_dbLinkDispGrav[j * vNum2 + k];
                            }
                        }
                    }
                }

                #region // Time histories
                // Element histories at the first set of output locations; with m_intMeshScale 2
                // only locations up to (count−1)/2 are filled, so 5 locations give 0, 1 and 2.
                for (n = 0; n < numOutLocations; n++)
                {
                    for (i = 0; i < plDoc.m_intNumOutEles; i++)
                    {
                        if (plDoc.m_intMeshScale != 2 || n <= (numOutLocations - 1) / 2)
                        {
                            #region  // Save time history at Integration Node for all Elements
                            #region // 20190205, correct stress-xy (switch 0 & 3) for IntegrationNode
                            // n1 is a 1-based element number and k the first of the element's 10
                            // history columns.
                            n1 = plDoc.m_intOutEles[n, i];
                            k = (n * plDoc.m_intNumOutEles + i) * strsVarNum4;
                            // Strain values 5, 4 and 3 of integration point countnum fill columns
                            // 0, 3 and 8, with padcount selecting that point's block.
                            if (plDoc.m_blIncludeSoilStrain)
                            {
                                plDoc.m_dbStrsHist[sss + 1, k + 0] = stressData5[(n1 - 1) * strsVarNum + 5 + padcount];
                                plDoc.m_dbStrsHist[sss + 1, k + 3] = stressData5[(n1 - 1) * strsVarNum + 4 + padcount];
                                plDoc.m_dbStrsHist[sss + 1, k + 8] = stressData5[(n1 - 1) * strsVarNum + 3 + padcount];
                                if (sss == 0)
                                {
                                    plDoc.m_dbStrsHist[sss, k + 0] = stressData6[(n1 - 1) * strsVarNum + 5 + padcount];
                                    plDoc.m_dbStrsHist[sss, k + 3] = stressData6[(n1 - 1) * strsVarNum + 4 + padcount];
                                    plDoc.m_dbStrsHist[sss, k + 8] = stressData6[(n1 - 1) * strsVarNum + 3 + padcount];
                                }
                            }
                            if (plDoc.m_blIncludeSoilStress)
                            {
                                // Stress value 5 fills column 1, value 4 column 4, values 0–2
                                // columns 5–7 and value 3 column 9.
                                plDoc.m_dbStrsHist[sss + 1, k + 1] = stressData[(n1 - 1) * soilVarNum + 5 + padcount2];
                                // Column 2 is the negated mean of values 0–2; stresses −100, −100
                                // and −200 give 133.33.
                                fij = (stressData[(n1 - 1) * soilVarNum + 0 + padcount2] + stressData[(n1 - 1) * soilVarNum + 1 + padcount2] + stressData[(n1 - 1) * soilVarNum + 2 + padcount2]) / 3.0;
                                plDoc.m_dbStrsHist[sss + 1, k + 2] = -fij;
                                plDoc.m_dbStrsHist[sss + 1, k + 4] = stressData[(n1 - 1) * soilVarNum + 4 + padcount2];
                                plDoc.m_dbStrsHist[sss + 1, k + 5] = stressData[(n1 - 1) * soilVarNum + 0 + padcount2];
                                plDoc.m_dbStrsHist[sss + 1, k + 6] = stressData[(n1 - 1) * soilVarNum + 1 + padcount2];
                                plDoc.m_dbStrsHist[sss + 1, k + 7] = stressData[(n1 - 1) * soilVarNum + 2 + padcount2];
                                plDoc.m_dbStrsHist[sss + 1, k + 9] = stressData[(n1 - 1) * soilVarNum + 3 + padcount2];
                                // On the first step row 0 is filled from the gravity copies with
                                // the same mapping.
                                if (sss == 0)
                                {
                                    plDoc.m_dbStrsHist[sss, k + 1] = stressData2[(n1 - 1) * soilVarNum + 5 + padcount2];
                                    fij = (stressData2[(n1 - 1) * soilVarNum + 0 + padcount2] + stressData2[(n1 - 1) * soilVarNum + 1 + padcount2] + stressData2[(n1 - 1) * soilVarNum + 2 + padcount2]) / 3.0;
                                    plDoc.m_dbStrsHist[sss, k + 2] = -fij;
                                    plDoc.m_dbStrsHist[sss, k + 4] = stressData2[(n1 - 1) * soilVarNum + 4 + padcount2];
                                    plDoc.m_dbStrsHist[sss, k + 5] = stressData2[(n1 - 1) * soilVarNum + 0 + padcount2];
                                    plDoc.m_dbStrsHist[sss, k + 6] = stressData2[(n1 - 1) * soilVarNum + 1 + padcount2];
                                    plDoc.m_dbStrsHist[sss, k + 7] = stressData2[(n1 - 1) * soilVarNum + 2 + padcount2];
                                    plDoc.m_dbStrsHist[sss, k + 9] = stressData2[(n1 - 1) * soilVarNum + 3 + padcount2];
                                }
                            }

                            if (plDoc.m_blIncludeSoilStrain)
                            {
                                // Strain histories hold all six strain values of the chosen
                                // integration point per output element.
                                k = (n * plDoc.m_intNumOutEles + i) * strainVarNum;
                                for (j = 0; j < strainVarNum; j++)
                                {
                                    plDoc.m_dbStrainHist[sss + 1, k + j] = stressData5[(n1 - 1) * strsVarNum + j + padcount];
                                }
                                if (sss == 0)
                                {
                                    for (j = 0; j < strainVarNum; j++)
                                    {
                                        plDoc.m_dbStrainHist[sss, k + j] = stressData6[(n1 - 1) * strsVarNum + j + padcount];
                                    }
                                }
                            }

                            #endregion
                            #endregion
                        }
                    }
                }
                // The second location set is filled entirely only for m_intMeshScale 0; otherwise
                // only locations up to (count−1)/2.
                for (n = 0; n < numOutLocations2; n++)
                {
                    for (i = 0; i < plDoc.m_intNumOutEles; i++)
                    {
                        // The column layout matches the first set, using m_intOutEles2 for element
                        // numbers.
                        if (plDoc.m_intMeshScale == 0 || n <= (numOutLocations2 - 1) / 2)
                        {
                            #region  // Save time history at Integration Node for all Elements
                            #region // 20190205, correct stress-xy (switch 0 & 3) for IntegrationNode
                            n1 = plDoc.m_intOutEles2[n, i];
                            k = (n * plDoc.m_intNumOutEles + i) * strsVarNum4;
                            if (plDoc.m_blIncludeSoilStrain)
                            {
                                plDoc.m_dbStrsHist2[sss + 1, k + 0] = stressData5[(n1 - 1) * strsVarNum + 5 + padcount];
                                plDoc.m_dbStrsHist2[sss + 1, k + 3] = stressData5[(n1 - 1) * strsVarNum + 4 + padcount];
                                plDoc.m_dbStrsHist2[sss + 1, k + 8] = stressData5[(n1 - 1) * strsVarNum + 3 + padcount];
                                if (sss == 0)
                                {
                                    plDoc.m_dbStrsHist2[sss, k + 0] = stressData6[(n1 - 1) * strsVarNum + 5 + padcount];
                                    plDoc.m_dbStrsHist2[sss, k + 3] = stressData6[(n1 - 1) * strsVarNum + 4 + padcount];
                                    plDoc.m_dbStrsHist2[sss, k + 8] = stressData6[(n1 - 1) * strsVarNum + 3 + padcount];
                                }
                            }
                            if (plDoc.m_blIncludeSoilStress)
                            {
                                plDoc.m_dbStrsHist2[sss + 1, k + 1] = stressData[(n1 - 1) * soilVarNum + 5 + padcount2];
                                fij = (stressData[(n1 - 1) * soilVarNum + 0 + padcount2] + stressData[(n1 - 1) * soilVarNum + 1 + padcount2] + stressData[(n1 - 1) * soilVarNum + 2 + padcount2]) / 3.0;
                                plDoc.m_dbStrsHist2[sss + 1, k + 2] = -fij;
                                plDoc.m_dbStrsHist2[sss + 1, k + 4] = stressData[(n1 - 1) * soilVarNum + 4 + padcount2];
                                plDoc.m_dbStrsHist2[sss + 1, k + 5] = stressData[(n1 - 1) * soilVarNum + 0 + padcount2];
                                plDoc.m_dbStrsHist2[sss + 1, k + 6] = stressData[(n1 - 1) * soilVarNum + 1 + padcount2];
                                plDoc.m_dbStrsHist2[sss + 1, k + 7] = stressData[(n1 - 1) * soilVarNum + 2 + padcount2];
                                plDoc.m_dbStrsHist2[sss + 1, k + 9] = stressData[(n1 - 1) * soilVarNum + 3 + padcount2];
                                if (sss == 0)
                                {
                                    plDoc.m_dbStrsHist2[sss, k + 1] = stressData2[(n1 - 1) * soilVarNum + 5 + padcount2];
                                    fij = (stressData2[(n1 - 1) * soilVarNum + 0 + padcount2] + stressData2[(n1 - 1) * soilVarNum + 1 + padcount2] + stressData2[(n1 - 1) * soilVarNum + 2 + padcount2]) / 3.0;
                                    plDoc.m_dbStrsHist2[sss, k + 2] = -fij;
                                    plDoc.m_dbStrsHist2[sss, k + 4] = stressData2[(n1 - 1) * soilVarNum + 4 + padcount2];
                                    plDoc.m_dbStrsHist2[sss, k + 5] = stressData2[(n1 - 1) * soilVarNum + 0 + padcount2];
                                    plDoc.m_dbStrsHist2[sss, k + 6] = stressData2[(n1 - 1) * soilVarNum + 1 + padcount2];
                                    plDoc.m_dbStrsHist2[sss, k + 7] = stressData2[(n1 - 1) * soilVarNum + 2 + padcount2];
                                    plDoc.m_dbStrsHist2[sss, k + 9] = stressData2[(n1 - 1) * soilVarNum + 3 + padcount2];
                                }
                            }
                            if (plDoc.m_blIncludeSoilStrain)
                            {
                                k = (n * plDoc.m_intNumOutEles + i) * strainVarNum;
                                for (j = 0; j < strainVarNum; j++)
                                {
                                    plDoc.m_dbStrainHist2[sss + 1, k + j] = stressData5[(n1 - 1) * strsVarNum + j + padcount];
                                }
                                if (sss == 0)
                                {
                                    for (j = 0; j < strainVarNum; j++)
                                    {
                                        plDoc.m_dbStrainHist2[sss, k + j] = stressData6[(n1 - 1) * strsVarNum + j + padcount];
                                    }
                                }
                            }
                            #endregion
                            #endregion
                        }
                    }
                }
                // Step time for row sss+1; row 0 keeps the default zero.
                plDoc.m_dbTimeHist[sss + 1] = val2;
                // Node histories are filled when at least one soil result type is included;
                // disabled types contribute the buffers' current contents.
                if (plDoc.m_blIncludeSoilDisplacement || plDoc.m_blIncludeSoilAcceleration || plDoc.m_blIncludePorePressure || plDoc.m_blIncludeSoilStress || plDoc.m_blIncludeSoilStrain)
                {
                    #region // Save time history at all OutLocations
                    // Same location filter as for element histories: with m_intMeshScale 2 only
                    // locations up to the middle one.
                    for (k = 0; k < numOutLocations; k++)
                    {
                        if (plDoc.m_intMeshScale != 2 || k <= (numOutLocations - 1) / 2)
                        {
                            for (l = 0; l < plDoc.m_intNumOutNodes; l++)
                            {
                                // Node numbers are 1-based; n0 indexes acceleration and
                                // displacement, n1 pore pressure.
                                n0 = plDoc.m_intOutNodes[k, l];
                                n1 = plDoc.m_intOutNodes[k, l];
                                // n2 is reused here as the history column; the step count it held
                                // is no longer needed.
                                n2 = k * plDoc.m_intNumOutNodes + l;
                                plDoc.m_dbTimeHist[sss + 1] = val2;
                                // Accelerations come from dData2, which already includes the base
                                // motion.
                                plDoc.m_dbAccHist[sss + 1, n2] = dData2[(n0 - 1) * nsd];
                                plDoc.m_dbTransAccHist[sss + 1, n2] = dData2[(n0 - 1) * nsd + 1];
                                plDoc.m_dbVertAccHist[sss + 1, n2] = dData2[(n0 - 1) * nsd + 2];

                                // Displacements are stored relative to node 1: a node at 0.03 with
                                // node 1 at 0.01 records 0.02.
                                plDoc.m_dbHoriDispHist[sss + 1, n2] = dData[(n0 - 1) * nsd] - dData[0];
                                plDoc.m_dbTransDispHist[sss + 1, n2] = dData[(n0 - 1) * nsd + 1] - dData[1];
                                plDoc.m_dbVertDispHist[sss + 1, n2] = dData[(n0 - 1) * nsd + 2] - dData[2];

                                // Excess pore pressure is the current value minus the gravity
                                // baseline pwpData2.
                                plDoc.m_dbEppHist[sss + 1, n2] = pwpData[n1 - 1] - pwpData2[n1 - 1];
                                // The ratio is computed for nodes after the first only, each
                                // divided by the absolute free-field stress of output element l−1;
                                // excess 20 over stress 80 gives 0.25, and node 0 keeps zero.
                                if (l > 0 && plDoc.m_blLiquefactionAnalysis)
                                {
                                    n0 = plDoc.m_intOutEles[k, l - 1];
                                    sigmaV0 = plDoc.m_dbFreefieldSigmaV0[l - 1];
                                    plDoc.m_dbEppRatioHist[sss + 1, n2] = (pwpData[n1 - 1] - pwpData2[n1 - 1]) / Math.Abs(sigmaV0);
                                }
                            }
                        }
                    }
                    // The second node set uses the same formulas with m_intOutNodes2 and the
                    // m_intMeshScale 0 filter.
                    for (k = 0; k < numOutLocations2; k++)
                    {
                        if (plDoc.m_intMeshScale == 0 || k <= (numOutLocations2 - 1) / 2)
                        {
                            for (l = 0; l < plDoc.m_intNumOutNodes; l++)
                            {
                                n0 = plDoc.m_intOutNodes2[k, l];
                                n1 = plDoc.m_intOutNodes2[k, l];
                                n2 = k * plDoc.m_intNumOutNodes + l;
                                plDoc.m_dbAccHist2[sss + 1, n2] = dData2[(n0 - 1) * nsd];
                                plDoc.m_dbTransAccHist2[sss + 1, n2] = dData2[(n0 - 1) * nsd + 1];
                                plDoc.m_dbVertAccHist2[sss + 1, n2] = dData2[(n0 - 1) * nsd + 2];

                                plDoc.m_dbHoriDispHist2[sss + 1, n2] = dData[(n0 - 1) * nsd] - dData[0];
                                plDoc.m_dbTransDispHist2[sss + 1, n2] = dData[(n0 - 1) * nsd + 1] - dData[1];
                                plDoc.m_dbVertDispHist2[sss + 1, n2] = dData[(n0 - 1) * nsd + 2] - dData[2];

                                plDoc.m_dbEppHist2[sss + 1, n2] = pwpData[n1 - 1] - pwpData2[n1 - 1];
                                if (l > 0 && plDoc.m_blLiquefactionAnalysis)
                                {
                                    n0 = plDoc.m_intOutEles2[k, l - 1];
                                    sigmaV0 = plDoc.m_dbFreefieldSigmaV0[l - 1];
                                    plDoc.m_dbEppRatioHist2[sss + 1, n2] = (pwpData[n1 - 1] - pwpData2[n1 - 1]) / Math.Abs(sigmaV0);
                                }
                            }
                        }
                    }
                    #endregion
                }
                #endregion
                #region // Save nodal displacements (on both original mesh and pile row locations)
                // Full nodal displacements are stored only when soil displacements were read; row
                // 0 keeps zeros apart from time.
                if (plDoc.m_blIncludeSoilDisplacement)
                {
                    if (sss == 0)
                    {
                        plDoc.m_dbDisp[sss, 0] = 0.0;
                    }
                    // Column 0 is the step time, followed by three components per node.
                    plDoc.m_dbDisp[sss + 1, 0] = val2;
                    for (k = 0; k < (Nint + plCountPile0 + plCountPier0); k++)
                    {
                        // As in the histories, each node is stored relative to node 1, so node 1
                        // always records zero.
                        plDoc.m_dbDisp[sss + 1, k * nsd + 1] = dData[k * nsd] - dData[0];
                        plDoc.m_dbDisp[sss + 1, k * nsd + 2] = dData[k * nsd + 1] - dData[1];
                        plDoc.m_dbDisp[sss + 1, k * nsd + 3] = dData[k * nsd + 2] - dData[2];
                    }

                }
                #endregion
                // sss counts steps read; it decides which row is written and when row-0 copies are
                // made.
                sss++;
            }
            #endregion
            // Actual step count includes row 0; a .tim file with 500 lines gives 501.
            plDoc.m_intNumOutStepsActual = sss + 1;
            // Streams are closed only on this successful path.
            freader.Close();
            #region // Closing all opened files
            // Each close is guarded by the condition used to read that stream inside the loop.
            if (!plDoc.m_blRemovePileAndRigidLinks && plDoc.m_dbIncludeResponseProfiles && !plDoc.m_blShearBeamAnalysis)
            {
                readerd.Close();
                readera.Close();
                readerf.Close();
                if (plDoc.m_blDisplayLinkForce && plDoc.m_dbIncludeLinkResponses)
                {
                    readerNodeEndPileForce.Close();
                    readerNodeEndPileDisp.Close();
                }
            }
            if (plDoc.m_blIncludeSoilDisplacement)
            {
                reader.Close();
            }
            if (plDoc.m_blIncludeSoilAcceleration)
            {
                reader2.Close();
            }
            if (plDoc.m_blIncludePorePressure)
            {
                reader3.Close();
            }
            // Stress and strain readers are closed per integration point, using the same counts as
            // when they were opened.
            if (plDoc.m_blIncludeSoilStress)
            {
                for (i = 0; i < nodenum; i++)
                {
                    breader[i].Close();
                }
            }

            if (plDoc.m_blIncludeSoilStrain)
            {
                for (i = 0; i < nodenum; i++)
                {
                    if (plDoc.m_blOutputStrains)
                    {
                        breader2[i].Close();
                    }
                }
            }

            if ((plDoc.m_intBeamElementType != 0) && !plDoc.m_blRemovePileAndRigidLinks && plDoc.m_dbIncludeResponseProfiles && !plDoc.m_blShearBeamAnalysis)
            {
                for (i = 0; i < plDoc.m_intBeamSectionNint; i++)
                {
                    breader3[i].Close();
                    breader4[i].Close();
                }
            }
            #endregion
            // Marks the document's output arrays as filled for the viewer.
            plDoc.m_blSingleOutputDataReady = true;
            return true;
        }
        #endregion

        /// <summary>
        /// Averages one snapshot of integration-point values onto nodes: each point's values are
        /// added to the node it maps to, and each sum is divided by the number of contributions.
        /// count is the target row and runflag picks the target arrays. Stress holds Nint blocks of
        /// Numel×NumStressOut values, and Numnp bounds the node indices taken from the
        /// connectivity.
        /// </summary>
        public void RoundStressToNode(int count, int Numnp, int Numel, int Nint, int NumStressOut, double[] Stress, int runflag)
        {
            //Round stress to node based on number of elements containing this node (if we say numel=100, numnp=121.
            //for node 1, m=1, for node2 m =2, but for node 11 m=2, so just like take the average of them)
            int i, j, n;
            // Output strides: 4 shear entries per node for stress, 6 strain components per node.
            int nodevarNum = 4, strainVarNum = 6;
            // Maps integration point j to a 1-based local node column of the connectivity; the
            // 27-point case maps point j to local node j+1.
            int[] NodeIntegration = null, NodeIntegration9 = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14,
                                                                15,16,17,18,19,20,21,22,23,24,25,26,27};
            // 8-node ordering: point 0 → local node 1, point 1 → local node 5, point 2 → local
            // node 4, and so on.
            int[] NodeIntegration8 = { 1, 5, 4, 8, 2, 6, 3, 7 }; int r;
            int[,] conn;
            double[] stressXSum = new double[Numnp];
            double[] paraBarSiqSum = new double[Numnp];
            double[] stressRatioSum = new double[Numnp];
            double[] confinementSum = new double[Numnp];
            double[] longiStressSum = new double[Numnp];
            double[] transStressSum = new double[Numnp];
            double[] shearXYSum = new double[Numnp];
            double[] shearXZSum = new double[Numnp];
            double[] shearYZSum = new double[Numnp];

            int[] eleCount = new int[Numnp];

            // A 27-point request averages only the first 20 point blocks.
            if (Nint == 27) { Nint = 20; }
            // Connectivity and point mapping follow the same mesh and middle-node choice made in
            // ReadOpenSeesOutputFiles.
            if (plDoc.m_blShearBeamAnalysis)
            {
                if (plDoc.m_intElement94 == 1 && plDoc.m_blShowMiddleNodes)
                {
                    conn = plDoc.m_intShearBeamConn9N; NodeIntegration = NodeIntegration9;
                }
                else
                {
                    conn = plDoc.m_intShearBeamConn; NodeIntegration = NodeIntegration8;
                }
            }
            else
            {
                if (plDoc.m_intElement94 == 1 && plDoc.m_blShowMiddleNodes)
                {
                    conn = plDoc.m_intConn9N; NodeIntegration = NodeIntegration9;
                }
                else
                {
                    conn = plDoc.m_intConn; NodeIntegration = NodeIntegration8;
                }
            }
            for (i = 0; i < Numnp; i++)
            {
                eleCount[i] = 0; stressXSum[i] = 0.0;
                paraBarSiqSum[i] = 0.0; stressRatioSum[i] = 0.0;
                confinementSum[i] = 0.0; longiStressSum[i] = 0.0;
                transStressSum[i] = 0.0; shearXYSum[i] = 0.0; shearXZSum[i] = 0.0; shearYZSum[i] = 0.0;
            }

            // Every element adds each of its point values to the node of the matching local
            // column.
            for (i = 0; i < Numel; i++)
            {
                { 
                    for (j = 0; j < Nint; j++)
                    {
                        // Entries of zero or less would skip a point; the current tables hold only
                        // positive entries.
                        if (NodeIntegration[j] > 0)
                        {
                            // conn holds 1-based global node numbers, hence the later n-1 index.
                            n = conn[i, NodeIntegration[j] - 1];
                            // Start of point j, element i in the Stress layout; Numel 100,
                            // NumStressOut 7, j 2, i 5 give 2*700+35 = 1435.
                            r = j * Numel * NumStressOut + i * NumStressOut;
                            // Octahedral shear stress, one third of sqrt of squared normal
                            // differences plus six times the squared shears; a stress of 100 in
                            // value 0 alone gives 141.42/3 = 47.14.
                            double paraBarSiq = 1.0 / 3.0 * Math.Sqrt((Stress[r] - Stress[r + 1]) * (Stress[r] - Stress[r + 1])
                                + (Stress[r + 1] - Stress[r + 2]) * (Stress[r + 1] - Stress[r + 2]) + (Stress[r + 2] - Stress[r]) * (Stress[r + 2] - Stress[r])
                                + 6.0 * (Stress[r + 3] * Stress[r + 3] + Stress[r + 4] * Stress[r + 4] + Stress[r + 5] * Stress[r + 5]));

                            // Value 2 feeds the vertical arrays, values 0 and 1 the longitudinal
                            // and transverse ones, values 3–5 the three shear components.
                            stressXSum[n - 1] += Stress[r + 2];
                            paraBarSiqSum[n - 1] += paraBarSiq;
                            // Value 6 exists only in the 7-value stress layout, so it is read only
                            // for runflag 0–3; strain blocks have 6 values.
                            if (runflag <= 3)
                            {
                                stressRatioSum[n - 1] += Stress[r + 6];
                            }                            
                            // Confinement is the mean of values 0–2 at each point.
                            confinementSum[n - 1] += (Stress[r] + Stress[r + 1] + Stress[r + 2]) / 3.0;

                            longiStressSum[n - 1] += Stress[r];
                            transStressSum[n - 1] += Stress[r + 1];
                            shearXYSum[n - 1] += Stress[r + 3];
                            shearXZSum[n - 1] += Stress[r + 4];
                            shearYZSum[n - 1] += Stress[r + 5];

                            // A node shared by four elements ends with a count of 4, so its stored
                            // value is the plain mean of the four contributions.
                            eleCount[n - 1]++;
                        }
                    }
                }
            }
            // runflag 0–3 write stress arrays (first gravity stage, second gravity stage, row
            // count+1, row 0); runflag 4–7 write strain arrays in the same order. Nodes with zero
            // contributions are left unchanged.
            if (runflag == 0)
            {
                for (i = 0; i < Numnp; i++)
                {
                    if (eleCount[i] > 0)
                    {
                        // m_dbVertStressGrav0 is always allocated, so it is filled even when the
                        // other Grav0 arrays, which exist only with stress contours, are skipped.
                        plDoc.m_dbVertStressGrav0[count, i] = stressXSum[i] / eleCount[i];
                        if (plDoc.m_blStressContour)
                        {
                            plDoc.m_dbLongStressGrav0[count, i] = longiStressSum[i] / eleCount[i];
                            plDoc.m_dbTransStressGrav0[count, i] = transStressSum[i] / eleCount[i];
                            plDoc.m_dbShearStressGrav0[count, i * nodevarNum + 0] = paraBarSiqSum[i] / eleCount[i];// Shear Stress
                            plDoc.m_dbShearStressGrav0[count, i * nodevarNum + 1] = shearXYSum[i] / eleCount[i];
                            plDoc.m_dbShearStressGrav0[count, i * nodevarNum + 2] = shearXZSum[i] / eleCount[i];
                            plDoc.m_dbShearStressGrav0[count, i * nodevarNum + 3] = shearYZSum[i] / eleCount[i];
                            plDoc.m_dbStressRatioGrav0[count, i] = stressRatioSum[i] / eleCount[i];// Stress Ratio
                            plDoc.m_dbConfinementGrav0[count, i] = confinementSum[i] / eleCount[i];
                        }
                    }
                }
                return;
            }
            else if (runflag == 1)
            {
                // Second-stage gravity results; the caller invokes this only when stress contours
                // are on, the only case in which these arrays exist.
                for (i = 0; i < Numnp; i++)
                {
                    if (eleCount[i] > 0)
                    {
                        plDoc.m_dbLongStressGrav[count, i] = longiStressSum[i] / eleCount[i];
                        plDoc.m_dbTransStressGrav[count, i] = transStressSum[i] / eleCount[i];
                        plDoc.m_dbVertStressGrav[count, i] = stressXSum[i] / eleCount[i];
                        plDoc.m_dbShearStressGrav[count, i * nodevarNum + 0] = paraBarSiqSum[i] / eleCount[i];// Shear Stress
                        plDoc.m_dbShearStressGrav[count, i * nodevarNum + 1] = shearXYSum[i] / eleCount[i];
                        plDoc.m_dbShearStressGrav[count, i * nodevarNum + 2] = shearXZSum[i] / eleCount[i];
                        plDoc.m_dbShearStressGrav[count, i * nodevarNum + 3] = shearYZSum[i] / eleCount[i];
                        plDoc.m_dbStressRatioGrav[count, i] = stressRatioSum[i] / eleCount[i];// Stress Ratio
                        plDoc.m_dbConfinementGrav[count, i] = confinementSum[i] / eleCount[i];
                    }
                }
                return;
            }
            else if (runflag == 2)
            {
                // Dynamic stresses go one row below the step index, since row 0 is reserved for
                // the gravity state.
                for (i = 0; i < Numnp; i++)
                {
                    if (eleCount[i] > 0)
                    {
                        plDoc.m_dbLongStress[count + 1, i] = longiStressSum[i] / eleCount[i];
                        plDoc.m_dbTransStress[count + 1, i] = transStressSum[i] / eleCount[i];
                        plDoc.m_dbVertStress[count + 1, i] = stressXSum[i] / eleCount[i];
                        plDoc.m_dbShearStress[count + 1, i * nodevarNum + 0] = paraBarSiqSum[i] / eleCount[i];// Shear Stress
                        plDoc.m_dbShearStress[count + 1, i * nodevarNum + 1] = shearXYSum[i] / eleCount[i];
                        plDoc.m_dbShearStress[count + 1, i * nodevarNum + 2] = shearXZSum[i] / eleCount[i];
                        plDoc.m_dbShearStress[count + 1, i * nodevarNum + 3] = shearYZSum[i] / eleCount[i];
                        plDoc.m_dbStressRatio[count + 1, i] = stressRatioSum[i] / eleCount[i];// Stress Ratio
                        plDoc.m_dbConfinement[count + 1, i] = confinementSum[i] / eleCount[i];
                    }
                }
                return;
            }
            else if (runflag == 3)
            {
                // runflag 3 writes row 0 only when count is 0 and otherwise writes nothing.
                if (count == 0)
                {
                    for (i = 0; i < Numnp; i++)
                    {
                        if (eleCount[i] > 0)
                        {
                            plDoc.m_dbLongStress[count, i] = longiStressSum[i] / eleCount[i];
                            plDoc.m_dbTransStress[count, i] = transStressSum[i] / eleCount[i];
                            plDoc.m_dbVertStress[count, i] = stressXSum[i] / eleCount[i];
                            plDoc.m_dbShearStress[count, i * nodevarNum + 0] = paraBarSiqSum[i] / eleCount[i];// Shear Stress
                            plDoc.m_dbShearStress[count, i * nodevarNum + 1] = shearXYSum[i] / eleCount[i];
                            plDoc.m_dbShearStress[count, i * nodevarNum + 2] = shearXZSum[i] / eleCount[i];
                            plDoc.m_dbShearStress[count, i * nodevarNum + 3] = shearYZSum[i] / eleCount[i];
                            plDoc.m_dbStressRatio[count, i] = stressRatioSum[i] / eleCount[i];// Stress Ratio
                            plDoc.m_dbConfinement[count, i] = confinementSum[i] / eleCount[i];
                        }
                    }
                    return;
                }
            }
            else if (runflag == 4)
            {
                // For strains the sums hold strain values: value 0 goes to slot 0, 1 to slot 1, 2
                // to slot 2 and 3–5 to slots 3–5.
                for (i = 0; i < Numnp; i++)
                {
                    if (eleCount[i] > 0)
                    {
                        plDoc.m_dbStrainGrav0[count, i * strainVarNum + 0] = longiStressSum[i] / eleCount[i];
                        plDoc.m_dbStrainGrav0[count, i * strainVarNum + 1] = transStressSum[i] / eleCount[i];
                        plDoc.m_dbStrainGrav0[count, i * strainVarNum + 2] = stressXSum[i] / eleCount[i];
                        plDoc.m_dbStrainGrav0[count, i * strainVarNum + 3] = shearXYSum[i] / eleCount[i];
                        plDoc.m_dbStrainGrav0[count, i * strainVarNum + 4] = shearXZSum[i] / eleCount[i];
                        plDoc.m_dbStrainGrav0[count, i * strainVarNum + 5] = shearYZSum[i] / eleCount[i];
                    }
                }
                return;
            }
            else if (runflag == 5)
            {
                // Second-stage gravity strains, six per node, in the same order.
                for (i = 0; i < Numnp; i++)
                {
                    if (eleCount[i] > 0)
                    {
                        plDoc.m_dbStrainGrav[count, i * strainVarNum + 0] = longiStressSum[i] / eleCount[i];
                        plDoc.m_dbStrainGrav[count, i * strainVarNum + 1] = transStressSum[i] / eleCount[i];
                        plDoc.m_dbStrainGrav[count, i * strainVarNum + 2] = stressXSum[i] / eleCount[i];
                        plDoc.m_dbStrainGrav[count, i * strainVarNum + 3] = shearXYSum[i] / eleCount[i];
                        plDoc.m_dbStrainGrav[count, i * strainVarNum + 4] = shearXZSum[i] / eleCount[i];
                        plDoc.m_dbStrainGrav[count, i * strainVarNum + 5] = shearYZSum[i] / eleCount[i];
                    }
                }
                return;
            }
            else if (runflag == 6)
            {
                // Dynamic strains go to row count+1, matching the stress layout.
                for (i = 0; i < Numnp; i++)
                {
                    if (eleCount[i] > 0)
                    {
                        plDoc.m_dbStrain[count + 1, i * strainVarNum + 0] = longiStressSum[i] / eleCount[i];
                        plDoc.m_dbStrain[count + 1, i * strainVarNum + 1] = transStressSum[i] / eleCount[i];
                        plDoc.m_dbStrain[count + 1, i * strainVarNum + 2] = stressXSum[i] / eleCount[i];
                        plDoc.m_dbStrain[count + 1, i * strainVarNum + 3] = shearXYSum[i] / eleCount[i];
                        plDoc.m_dbStrain[count + 1, i * strainVarNum + 4] = shearXZSum[i] / eleCount[i];
                        plDoc.m_dbStrain[count + 1, i * strainVarNum + 5] = shearYZSum[i] / eleCount[i];
                    }
                }
                return;
            }
            else if (runflag == 7 && count == 0)
            {
                for (i = 0; i < Numnp; i++)
                {
                    if (eleCount[i] > 0)
                    {
                        plDoc.m_dbStrain[count, i * strainVarNum + 0] = longiStressSum[i] / eleCount[i];
                        plDoc.m_dbStrain[count, i * strainVarNum + 1] = transStressSum[i] / eleCount[i];
                        plDoc.m_dbStrain[count, i * strainVarNum + 2] = stressXSum[i] / eleCount[i];
                        plDoc.m_dbStrain[count, i * strainVarNum + 3] = shearXYSum[i] / eleCount[i];
                        plDoc.m_dbStrain[count, i * strainVarNum + 4] = shearXZSum[i] / eleCount[i];
                        plDoc.m_dbStrain[count, i * strainVarNum + 5] = shearYZSum[i] / eleCount[i];
                    }
                }
            }
        }
    }
}
