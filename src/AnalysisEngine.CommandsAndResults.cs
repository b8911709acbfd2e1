/*
 * Writes Tcl single-point constraint commands that impose a scaled displacement and rotation on
 * one node, and loads analysis results for display. SpecifyDisp reads the document's displacement
 * and rotation settings and writes one "sp" line to the supplied writer for each nonzero
 * component. ReadSingleOutput picks the working folder and file name from the analysis type and
 * the currently displayed motion. It reads output through analysisRead only when the document's
 * ready flag is false, then on success sets the current directory to the model folder.
 */
using System.IO;

namespace OpenSeesPL
{
    /// <summary>
    /// Contains functions for constructing analysis commands and reading results
    /// </summary>
    public partial class AnalysisEngine
    {
        /// <summary>
        /// Specify displacement for static analysis
        /// </summary>
        public void SpecifyDisp(StreamWriter fp, int node, double factor)
        {
            // Unit code 1 wraps each translation in a Tcl expr that multiplies by $inTom when the
            // script uses SI, otherwise by $in, so the generated script must define that variable
            // before these lines run.
            bool usedInOpenSeesSI = plDoc.m_blTclUseSI;

            // Determine lateral displacement
            if (plDoc.m_intUnit == 1)
            {
                if (usedInOpenSeesSI)
                {
                    // Create lateral displacement in X-direction
                    if (plDoc.m_dbDisplacementX != 0)
                    {
                        // DOFs 1 to 3 are translations, and a zero component writes no line,
                        // leaving that DOF unconstrained here. For example, node 12 with
                        // m_dbDisplacementX 0.5 and factor 2 writes "  sp 12 1 [expr
                        // 1.000000e+000*$inTom]". A factor of 0 still writes lines for nonzero
                        // settings, each with value 0.
                        fp.Write("  sp {0:d} 1 [expr {1:e}*$inTom]\n", node,
                            plDoc.m_dbDisplacementX * factor);
                    }
                    // Create lateral displacement in Y-direction
                    if (plDoc.m_dbDisplacementY != 0)
                    {
                        fp.Write("  sp {0:d} 2 [expr {1:e}*$inTom]\n", node,
                            plDoc.m_dbDisplacementY * factor);
                    }
                    // Create lateral displacement in Z-direction
                    if (plDoc.m_dbDisplacementZ != 0)
                    {
                        fp.Write("  sp {0:d} 3 [expr {1:e}*$inTom]\n", node,
                            plDoc.m_dbDisplacementZ * factor);
                    }
                }
                else
                {
                    // Create lateral displacement in X-direction
                    if (plDoc.m_dbDisplacementX != 0)
                    {
                        fp.Write("  sp {0:d} 1 [expr {1:e}*$in]\n", node,
                            plDoc.m_dbDisplacementX * factor);
                    }
                    // Create lateral displacement in Y-direction
                    if (plDoc.m_dbDisplacementY != 0)
                    {
                        fp.Write("  sp {0:d} 2 [expr {1:e}*$in]\n", node,
                            plDoc.m_dbDisplacementY * factor);
                    }
                    // Create lateral displacement in Z-direction
                    if (plDoc.m_dbDisplacementZ != 0)
                    {
                        fp.Write("  sp {0:d} 3 [expr {1:e}*$in]\n", node,
                            plDoc.m_dbDisplacementZ * factor);
                    }
                }
            }
            else
            {
                // Create lateral displacement in X-direction
                if (plDoc.m_dbDisplacementX != 0)
                {
                    // Any unit code other than 1 writes the scaled value as a plain number with no
                    // unit variable.
                    fp.Write("  sp {0:d} 1 {1:e}\n", node,
                        plDoc.m_dbDisplacementX * factor);
                }
                // Create lateral displacement in Y-direction
                if (plDoc.m_dbDisplacementY != 0)
                {
                    fp.Write("  sp {0:d} 2 {1:e}\n", node,
                        plDoc.m_dbDisplacementY * factor);
                }
                // Create lateral displacement in Z-direction
                if (plDoc.m_dbDisplacementZ != 0)
                {
                    fp.Write("  sp {0:d} 3 {1:e}\n", node,
                        plDoc.m_dbDisplacementZ * factor);
                }
            }

            // Create rotation about X (no unit conversion required)
            if (plDoc.m_dbRotationX != 0)
            {
                // DOFs 4 to 6 are rotations, scaled by factor but never by a unit variable
                // whatever m_intUnit is. Written after the translations, every line comes out in
                // DOF order.
                fp.Write("  sp {0:d} 4 {1:e}\n", node,
                    plDoc.m_dbRotationX * factor);
            }
            // Create rotation about Y (no unit conversion required)
            if (plDoc.m_dbRotationY != 0)
            {
                fp.Write("  sp {0:d} 5 {1:e}\n", node,
                    plDoc.m_dbRotationY * factor);
            }
            // Create rotation about Z (no unit conversion required)
            if (plDoc.m_dbRotationZ != 0)
            {
                fp.Write("  sp {0:d} 6 {1:e}\n", node,
                    plDoc.m_dbRotationZ * factor);
            }
        }

        /// <summary>
        /// Call read for nodal/elemental results
        /// </summary>
        public bool ReadSingleOutput()
        {
            // Set working folders
            if (plDoc.m_intFEAType == 3)
            {
                // FEA type 3 keeps results per motion, and the displayed motion must be flagged 1
                // in the selection array. Otherwise it warns and returns false before the working
                // folder changes or any reading starts.
                if (plDoc.m_intMultiMotionMotion_Selected[plDoc.m_intMultiMotion_currDisplayedMotion] != 1)
                {
                    System.Windows.MessageBox.Show("This motion is not included for analysis. Please click Menu 'Choose Motion' to select a record.\n", "OpenSeesPL",
                      System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                    return false;
                }
                // For example, file "Model", suffix "_out", bin "B1", earthquake "EQ1" and motion
                // "M1" give folder "Model_out\B1\EQ1\M1" and working file name "M1".
                plDoc.m_strModelWorkingFolder = plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\" +
                    plDoc.m_strArrMultiMotion_binNames[plDoc.m_intMultiMotion_currDisplayedMotion] + "\\" +
                    plDoc.m_strArrMultiMotion_earthquakeNames[plDoc.m_intMultiMotion_currDisplayedMotion] + "\\" +
                    plDoc.m_strArrMultiMotion_motionNames[plDoc.m_intMultiMotion_currDisplayedMotion];

                plDoc.m_strWorkingFilename = plDoc.m_strArrMultiMotion_motionNames[plDoc.m_intMultiMotion_currDisplayedMotion];
            }
            else
            {
                // Other analysis types use the model file name as both folder and working file
                // name.
                plDoc.m_strModelWorkingFolder = plDoc.m_strFileName;
                plDoc.m_strWorkingFilename = plDoc.m_strFileName;
            }

            // When the ready flag is already set, reading is skipped and the data already loaded
            // is used.
            if (!plDoc.m_blSingleOutputDataReady)
            {
                Splash.BeginDisplay();
                Splash.Loading("Reading output...\n\nThis may take some time, please wait...");

                if (!analysisRead.ReadOpenSeesOutputFiles())
                {
                    // The splash is closed before returning false so it is not left on screen, and
                    // the current directory is not reset on this path.
                    Splash.EndDisplay();
                    return false;
                }

                Splash.EndDisplay();
            }

            // This runs on every path that returns true, whether output was read or skipped.
            System.IO.Directory.SetCurrentDirectory(plDoc.m_strModelFolder);

            return true;
        }
    }
}
