/*
 * Reads pile element end forces from an analysis output file and keeps their peaks, and checks
 * that result files exist and are not older than the model before any output is shown.
 * ReadMaxForces parses each line of the .pileforce file and converts units when m_intUnit is 1. It
 * scales each element by PileMeshFactor and raises the entries in row num of the caller's arrays.
 * OutputReady picks a .tim, .eig1 or per-motion .tim path from plDoc settings and returns false at
 * the first missing or stale file. In non-quiet mode it also shows a message box.
 */
using System;

using System.Windows;
using System.IO;

namespace OpenSeesPL
{
    /// <summary>
    /// Responsible for performing analysis and other related file operations 
    /// </summary>
    public partial class AnalysisEngine
    {
        /// <summary>
        /// Values only ever grow, so whatever row num already holds acts as a floor. MaxColForces,
        /// MaxColBendingMoments and the base arrays use columns 0..3, and MaxAbutForces uses
        /// columns 0..7.
        /// </summary>
        public void ReadMaxForces(string strFileLocation, int numOutSteps, int num, double[,] MaxColForces, 
                                                                            double[,] MaxColBendingMoments, double[,] MaxColBaseForces, double[,] MaxColBaseBendingMoments, double[,] MaxAbutForces)
        {
            // peaks over the output steps of the pile element forces (.pileforce: time, then per pile element
            // the 12 global end forces Px Py Pz Mx My Mz of node i and node j); index 0 longitudinal (X),
            // 1 transverse (Y), 2 vertical, 3 horizontal SRSS; abutment forces: pile head end [0..3], pile base end [4..7]
            string[] lines;
            try
            {
                // If the file is missing or cannot be read, the exception is swallowed and all
                // arrays are left untouched.
                lines = File.ReadAllLines(strFileLocation + ".pileforce");
            }
            catch
            {
                return;
            }

            int numEles = plDoc.m_intNumPileEles;
            // Without a pile group, the whole mesh is treated as one pile.
            int numPiles = plDoc.m_blPileGroup ? plDoc.m_intNumPilesInMesh : 1;
            if (numEles <= 0 || numPiles <= 0)
                return;
            int above = plDoc.m_intNumPileElesAboveSurface;
            // When there is no height above the surface, the above-surface element count is
            // ignored.
            if (plDoc.m_dbPileHeightAboveSurface <= 0) above = 0;
            // Integer division. For example, 40 elements in a group of 4 piles with 2
            // above-surface elements each gives (40 - 8) / 4 = 8 elements per pile.
            int numElesPerPile = (numEles - (plDoc.m_blPileGroup ? numPiles * above : 0)) / numPiles;

            double[] f = new double[12];
            double[] absForce = new double[4];
            double[] absMoment = new double[4];
            int step = 0;
            double npdsp;

            // Only lines that pass the length check count toward numOutSteps.
            for (int i = 0; i < lines.Length && step < numOutSteps; i++)
            {
                // An empty separator array makes Split break on any whitespace.
                string[] strValues = lines[i].Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                // A line needs one time column plus 12 values per element; 10 elements require at
                // least 121 entries. Shorter lines are skipped.
                if (strValues.Length < 1 + numEles * 12)
                    continue;

                for (int j = 0; j < numEles; j++)
                {
                    npdsp = PileMeshFactor(j);

                    for (int k = 0; k < 12; k++)
                    {
                        // The +1 skips the time column, so element 2, component 0 is read from
                        // entry 25.
                        f[k] = Convert.ToDouble(strValues[j * 12 + k + 1]);
                        if (plDoc.m_intUnit == 1)
                        {
                            if (!plDoc.m_blTclUseSI)
                            {
                                // Components 3-5 and 9-11 are moments. In this branch only the
                                // moments are divided by 12, and forces stay as read.
                                if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11))
                                {
                                    f[k] /= 12.0;
                                }
                            }
                            else
                            {
                                if ((k >= 3 && k <= 5) || (k >= 9 && k <= 11))
                                {
                                    // When the Tcl model ran in SI, moments are converted by
                                    // kNTokip times mToft and forces by kNTokip.
                                    f[k] *= plDoc.kNTokip * plDoc.mToft;
                                }
                                else
                                {
                                    f[k] *= plDoc.kNTokip;
                                }
                            }
                        }
                        // The mesh factor is applied after unit conversion, to all 12 components.
                        f[k] *= npdsp;
                    }

                    // both ends of the element: shear X, Y, axial; moment about Y (X bending), about X (Y bending), torsion
                    for (int e = 0; e < 2; e++)
                    {
                        // The offset is 0 for node i and 6 for node j.
                        int o = e * 6;
                        absForce[0] = Math.Abs(f[o]);
                        absForce[1] = Math.Abs(f[o + 1]);
                        absForce[2] = Math.Abs(f[o + 2]);
                        // Horizontal SRSS of the two shears: shears of 3 and 4 give 5.
                        absForce[3] = Math.Sqrt(f[o] * f[o] + f[o + 1] * f[o + 1]);
                        absMoment[0] = Math.Abs(f[o + 4]);
                        absMoment[1] = Math.Abs(f[o + 3]);
                        absMoment[2] = Math.Abs(f[o + 5]);
                        // The same SRSS is taken over the two bending moments, leaving torsion
                        // out.
                        absMoment[3] = Math.Sqrt(f[o + 3] * f[o + 3] + f[o + 4] * f[o + 4]);

                        for (int m = 0; m < 4; m++)
                        {
                            // Whole-pile peaks span every element, both ends and every counted
                            // step.
                            if (absForce[m] > MaxColForces[num, m]) MaxColForces[num, m] = absForce[m];
                            if (absMoment[m] > MaxColBendingMoments[num, m]) MaxColBendingMoments[num, m] = absMoment[m];
                        }

                        // pile base: node i of the first element of each pile
                        bool blBase = false;
                        bool blHead = false;
                        // With 8 elements per pile, the base rows are j = 0, 8, 16, 24 for 4
                        // piles. Above-surface elements lie past numPiles * numElesPerPile and are
                        // excluded.
                        if (numElesPerPile > 0 && e == 0 && j < numPiles * numElesPerPile && j % numElesPerPile == 0)
                            blBase = true;
                        if (e == 1)
                        {
                            if (plDoc.m_blPileGroup)
                            {
                                // Above-surface elements follow the buried block in groups of size
                                // above, and the head is the last element of each group. With 4
                                // piles, 8 elements per pile and above = 2, the heads are j = 33,
                                // 35, 37, 39.
                                if (above > 0)
                                    blHead = j >= numPiles * numElesPerPile && (j - numPiles * numElesPerPile) % above == above - 1;
                                else
                                    blHead = numElesPerPile > 0 && j % numElesPerPile == numElesPerPile - 1;
                            }
                            else
                            {
                                // For a single pile, the head is node j of the last element.
                                blHead = (j == numEles - 1);
                            }
                        }
                        for (int m = 0; m < 4; m++)
                        {
                            if (blBase)
                            {
                                if (absForce[m] > MaxColBaseForces[num, m]) MaxColBaseForces[num, m] = absForce[m];
                                if (absMoment[m] > MaxColBaseBendingMoments[num, m]) MaxColBaseBendingMoments[num, m] = absMoment[m];
                                // Base forces also feed the base half (columns 4..7) of the
                                // abutment array, while head forces fill columns 0..3.
                                if (absForce[m] > MaxAbutForces[num, m + 4]) MaxAbutForces[num, m + 4] = absForce[m];
                            }
                            if (blHead)
                            {
                                if (absForce[m] > MaxAbutForces[num, m]) MaxAbutForces[num, m] = absForce[m];
                            }
                        }
                    }
                }
                step++;
            }
        }

        /// <summary>
        /// Check whether all output files needed are present
        /// </summary>
        public Boolean OutputReady(Boolean blQuiet)
        {
            // In quiet mode the license check and every message box are skipped.
            if (!blQuiet)
            {
                if (CheckLicense() == false)
                {
                    return false;
                }
            }

            // An empty file name means the model was never saved.
            if (plDoc.m_strFileName.Length == 0)
            {
                if (!blQuiet)
                {
                    System.Windows.MessageBox.Show("Result not available. Please save model & run analysis first.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                return false;
            }

            String strFileName;
            String strFileToOpen;
            String strFileToCheck;
            String strModelFolder;
            String strModelFile;

            int i;

            int intFirstMotion;
            int intLastMotion;

            String strDir;

            int intLastDashIndex;
            String strLast;

            strFileName = plDoc.m_strFileName;
            // This is the per-model result folder: model folder, then file name plus suffix.
            strModelFile = plDoc.m_strModelFolder + "\\" + strFileName + plDoc.m_strFileNameSfx + "\\";
            strModelFolder = plDoc.m_strModelFolder + "\\";
            strFileToOpen = ""; strFileToCheck = "";

            strFileToOpen = strModelFile + plDoc.m_strFileName + ".tim";
            // FEA type 1 writes an .eig1 file instead of a .tim file.
            if (plDoc.m_intFEAType == 1)
                strFileToOpen = strModelFile + plDoc.m_strFileName + ".eig1";

            if (plDoc.m_intFEAType == 3)
            {
                // FEA type 3 needs at least one selected motion, or no path can be built.
                if (plDoc.m_intMultiMotionMotion_numOfSelected <= 0)
                {
                    if (!blQuiet)
                    {
                        System.Windows.MessageBox.Show("Result not available. Please save model & run analysis first.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                    }

                    return false;
                }

                intFirstMotion = 0; intLastMotion = 0;

                for (i = 0; i < plDoc.m_intMultiMotion_numMotions; i++)
                {
                    if (plDoc.m_intMultiMotionMotion_Selected[i] == 1)
                    {
                        intFirstMotion = i;
                        break;
                    }
                }

                // If no entry is flagged 1, the first motion index stays 0 and the last stays the
                // final motion.
                intLastMotion = plDoc.m_intMultiMotion_numMotions - 1;

                for (i = plDoc.m_intMultiMotion_numMotions - 1; i >= 0; i--)
                {
                    if (plDoc.m_intMultiMotionMotion_Selected[i] == 1)
                    {
                        intLastMotion = i;
                        break;
                    }
                }

                strDir = plDoc.m_strArrMultiMotion_motionDirs[intLastMotion];
                // strLast is the last segment of the motion directory. If there is no backslash,
                // LastIndexOf returns -1 and the whole string is kept.
                intLastDashIndex = strDir.LastIndexOf('\\');
                strLast = strDir.Substring(intLastDashIndex + 1);
                // The last selected motion's .tim becomes the file to open and date-check. The
                // first selected motion's .tim is only checked for existence further down.
                strFileToOpen = strModelFolder + plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\" + plDoc.m_strArrMultiMotion_binNames[intLastMotion] + "\\" + plDoc.m_strArrMultiMotion_earthquakeNames[intLastMotion] + "\\" + plDoc.m_strArrMultiMotion_motionNames[intLastMotion] + plDoc.m_strFileNameSfx + "\\" + strLast + ".tim";

                strDir = plDoc.m_strArrMultiMotion_motionDirs[intFirstMotion];
                intLastDashIndex = strDir.LastIndexOf('\\');
                strLast = strDir.Substring(intLastDashIndex + 1);
                strFileToCheck = strModelFolder + plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\" + plDoc.m_strArrMultiMotion_binNames[intFirstMotion] + "\\" + plDoc.m_strArrMultiMotion_earthquakeNames[intFirstMotion] + "\\" + plDoc.m_strArrMultiMotion_motionNames[intFirstMotion] + plDoc.m_strFileNameSfx + "\\" + strLast + ".tim";
            }

            // The .opl model file sits directly in the model folder, not in the result folder.
            String strFileNameOPL = strModelFolder + strFileName + ".opl";

            if (!System.IO.File.Exists(strFileToOpen))
            {
                if (!blQuiet)
                {
                    System.Windows.MessageBox.Show("Result not available. Please save model & run analysis first.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                }

                return false;
            }

            if (!System.IO.File.Exists(strFileNameOPL))
            {
                if (!blQuiet)
                {
                    System.Windows.MessageBox.Show("Model file does not exist. Please save the model first.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                }

                return false;
            }

            DateTime fileDatesTim;
            DateTime fileDatesOPL;

            // For FEA type 3, the date compared is that of the last selected motion's .tim.
            fileDatesTim = System.IO.File.GetLastWriteTime(strFileToOpen);
            fileDatesOPL = System.IO.File.GetLastWriteTime(strFileNameOPL);

            // A model saved after the results were written makes them suspect. Only a Yes answer
            // continues; No or Cancel return false, and quiet mode goes on without asking.
            if (fileDatesOPL > fileDatesTim)
            {
                if (!blQuiet)
                {
                    String strMsg = "Result might not be current. Re-running the analysis is recommended.\n\nDo you want to continue anyway?";
                    MessageBoxResult result = MessageBox.Show(strMsg, "OpenSeesPL", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                    if (result != MessageBoxResult.Yes)
                        return false;
                }
            }


            // for TH file
            if (plDoc.m_intFEAType == 3)
            {

                //for TH file
                if (!System.IO.File.Exists(strFileToCheck))
                {
                    if (!blQuiet)
                    {
                        System.Windows.MessageBox.Show("Result not available. Please save model & run analysis first.", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    return false;
                }

            }

            // All required files exist, and any staleness was accepted or not asked about.
            return true;

        }
    }
}
