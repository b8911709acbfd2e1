using System;
using System.IO;
using System.Text.RegularExpressions;

namespace OpenSeesPL
{
    /// <summary>
    /// Compare with Desra: writes the input of DESRA (one-dimensional effective stress site response)
    /// for the shear beam soil column and its longitudinal base motion, runs DESRA in the model's
    /// working folder and reads its response histories for SoilResponseCompareWithDesra.
    /// US/English units only (ft, lb, sec), as MainWindow.openSoilResponseCompareWithDesraOutput checks.
    ///
    /// Files (DESRA takes file names of at most 20 characters), in the working folder:
    ///   NAME.DSI  input: '#' header lines (WriteProductInfo), then
    ///             MOTION NAME.DSM
    ///             OUTPUT NAME.PL2
    ///             WATERTABLE depth(ft) saturated(1/0)
    ///             BASE type(0 rigid, 1 elastic) unit_weight(pcf) Vs(ft/s)
    ///             SUBLAYERS N
    ///             N lines, from the ground surface down: sublayer soil_layer soil_type top_depth(ft)
    ///                 thickness(ft) unit_weight(pcf) Vs(ft/s) Gmax(psf) ref_pressure(psf)
    ///                 pressure_coeff friction_angle(deg) cohesion(psf)
    ///             END
    ///   NAME.DSM  base motion: "number_of_steps dt", then one line "time acceleration(g)" per step,
    ///             at times dt, 2dt, ...
    ///   NAME.PL2  output of "desra.exe NAME.DSI": "number_of_points number_of_steps number_of_quantities dt",
    ///             then for each step, for each point (0 ground surface ... N base), one line of the quantities:
    ///             0 acceleration (g), 1 velocity (ft/s), 2 displacement (ft), 3 shear strain (%),
    ///             4 shear stress (psf), 5 vertical effective stress (psf), 6 excess pore pressure (psf);
    ///             3 to 6 are those of the sublayer below the point (at the base point: the bottom sublayer).
    /// </summary>
    public class DesraDoc
    {
        public OpenSeesPLDoc plDoc;
        public string m_strFileNameSfx;
        public string m_strFileName;
        public string m_strModelFullPath;
        public string m_strModelFolder;
        public string m_strModelWorkingFolder;
        public string m_strWorkingFilename;
        public string m_appParentPath;
        public System.Diagnostics.Process m_exeProcess;

        public double m_dbDt;                   // Desra output time step
        public double[,,] m_dbPL2;              // Desra output [point, step, quantity]

        public DesraDoc()
        {
            m_strFileNameSfx = "";
            m_strFileName = "";
            m_strModelFullPath = "";
            m_strModelFolder = "";
            m_strModelWorkingFolder = "";
            m_strWorkingFilename = "";
            m_appParentPath = "";
            m_dbDt = 0;
            // The array is empty but has 7 quantities, so GetLength(2) is already 7 before any
            // output is read.
            m_dbPL2 = new double[0, 0, 7];
        }

        /// <summary>
        /// Create Desra input file (NAME.DSI) and base motion file (NAME.DSM) in the current (working) folder
        /// </summary>
        public bool CreateDesraInputFiles(string filename)
        {
            string strInputFile = filename + ".DSI";
            string strMotionFile = filename + ".DSM";
            string strOutputFile = filename + ".PL2";

            // The motion file is written first, so no .DSI is written that names a motion which
            // failed.
            if (!CreateDesraMotionFile(strMotionFile))
            {
                return false;
            }

            StreamWriter fp = null;
            try
            {
                fp = new StreamWriter(strInputFile);
            }
            catch (Exception)
            {
                return false;
            }

            plDoc.WriteProductInfo(fp, strInputFile, "DESRA input: shear beam soil column (ft, lb, sec)");

            fp.Write("MOTION {0}\n", strMotionFile);
            fp.Write("OUTPUT {0}\n", strOutputFile);
            // The saturated flag is 1 only for a liquefaction analysis.
            fp.Write("WATERTABLE {0:g6} {1:d}\n", plDoc.m_dbWaterTableDepth, plDoc.m_blLiquefactionAnalysis ? 1 : 0);

            // base: elastic bedrock (URock) or rigid
            if (plDoc.m_intBedrock == 4)
            {
                // This runs before dbUrockDensity and dbUrockVelocity are read for the elastic
                // base line.
                plDoc.CalculateURock();
                fp.Write("BASE 1 {0:g6} {1:g6}\n", plDoc.dbUrockDensity, plDoc.dbUrockVelocity);
            }
            else
            {
                fp.Write("BASE 0 0 0\n");
            }

            // sublayers: the shear beam elements, from the ground surface down
            int numEles = plDoc.m_intShearBeamConn.GetLength(0);
            fp.Write("SUBLAYERS {0:d}\n", numEles);

            int i, k, nTop, nBottom, intLayer;
            double dbDepth, dbThickness;
            double dbUnitWeight = 0, dbVs = 0, dbGmax = 0, dbRefPress = 0, dbPressCoeff = 0, dbFrictionAngle = 0, dbCohesion = 0;
            for (i = 0; i < numEles; i++)
            {
                // Elements are walked in reverse, so the last shear beam element becomes sublayer
                // 1; this gives the file's ground-surface-down order, and reversing this loop
                // would invert the column.
                k = numEles - 1 - i;
                // Connectivity holds 1-based node numbers, with column 0 the bottom node and
                // column 4 the top node; subtracting 1 indexes m_dbShearBeamCoor.
                nBottom = plDoc.m_intShearBeamConn[k, 0] - 1;
                nTop = plDoc.m_intShearBeamConn[k, 4] - 1;
                // Node z is an elevation that is negative below the ground surface, so depth is
                // its negation: a top node at z = -10 ft gives a top depth of 10 ft.
                dbDepth = -plDoc.m_dbShearBeamCoor[nTop, 2];
                // Top z minus bottom z is positive because the top node is higher: -10 - (-15)
                // gives a 5 ft sublayer.
                dbThickness = plDoc.m_dbShearBeamCoor[nTop, 2] - plDoc.m_dbShearBeamCoor[nBottom, 2];
                intLayer = plDoc.m_intShearBeamMat[k];

                GetDesraSoilValues(intLayer - 1, ref dbUnitWeight, ref dbVs, ref dbGmax, ref dbRefPress,
                    ref dbPressCoeff, ref dbFrictionAngle, ref dbCohesion);

                fp.Write("{0,4:d} {1,4:d} {2,4:d} {3,12:g6} {4,12:g6} {5,12:g6} {6,12:g6} {7,12:g6} {8,12:g6} {9,8:g4} {10,8:g4} {11,12:g6}\n",
                    i + 1, intLayer, plDoc.m_intSoilLayerTypes[intLayer - 1], dbDepth, dbThickness,
                    dbUnitWeight, dbVs, dbGmax, dbRefPress, dbPressCoeff, dbFrictionAngle, dbCohesion);
            }
            fp.Write("END\n");
            fp.Close();

            return true;
        }

        /// <summary>
        /// Soil values of a soil layer (0-based) in Desra's units: unit weight (pcf), Vs (ft/s), Gmax (psf),
        /// reference pressure (psf), pressure dependence coefficient, friction angle (deg), cohesion (psf).
        /// The document holds English values: mass density in pcf, moduli in ksi, stresses in psi.
        /// </summary>
        private void GetDesraSoilValues(int j, ref double dbUnitWeight, ref double dbVs, ref double dbGmax,
            ref double dbRefPress, ref double dbPressCoeff, ref double dbFrictionAngle, ref double dbCohesion)
        {
            // 1 ksi = 1000 psi = 144000 psf.
            double ksiTopsf = 144000.0;
            // 1 psi = 144 psf.
            double psiTopsf = 144.0;
            double dbGmaxksi = 0;
            // Types 0 to 14 and 15 to 17 index built-in tables by type, the clays as t - 15; types
            // 18 to 23 index user arrays by layer j.
            int t = plDoc.m_intSoilLayerTypes[j];

            // These are reset so that a value a type does not define, such as UClay2's reference
            // pressure, is written as 0.
            dbVs = 0;
            dbRefPress = 0;
            dbPressCoeff = 0;
            dbFrictionAngle = 0;
            dbCohesion = 0;
            if (t >= 0 && t < 15) // built-in sand
            {
                dbUnitWeight = plDoc.m_dbBuildIn_massEn[t];
                dbGmaxksi = plDoc.m_dbBuildIn_GEn[t];
                dbRefPress = plDoc.m_dbBuildIn_ref_pressEn[t] * psiTopsf;
                dbPressCoeff = plDoc.m_dbBuildIn_press_depend_coeff[t];
                dbFrictionAngle = plDoc.m_dbBuildIn_friction_angle[t];
                dbCohesion = plDoc.m_builtinSand_Cohesion[t] * psiTopsf;
            }
            else if (t >= 15 && t < 18) // built-in clay
            {
                dbUnitWeight = plDoc.m_dbBuildIn_massEn2[t - 15];
                dbGmaxksi = plDoc.m_dbBuildIn_GEn2[t - 15];
                dbRefPress = plDoc.m_dbBuildIn_ref_pressEn2[t - 15] * psiTopsf;
                dbPressCoeff = plDoc.m_dbBuildIn_press_depend_coeff2[t - 15];
                dbFrictionAngle = plDoc.m_dbBuildIn_friction_angle2[t - 15];
                dbCohesion = plDoc.m_dbBuildIn_cohesionEn[t - 15] * psiTopsf;
            }
            else if (t == 18) // USand1A
            {
                dbUnitWeight = plDoc.m_USand1A_Rho[j];
                dbGmaxksi = plDoc.m_USand1A_Gmax[j];
                dbRefPress = plDoc.m_USand1A_RefPress[j] * psiTopsf;
                dbPressCoeff = plDoc.m_USand1A_PressDependCoeff[j];
                dbFrictionAngle = plDoc.m_USand1A_FrictionAngle[j];
                dbCohesion = plDoc.m_USand1A_Cohesion[j] * psiTopsf;
            }
            else if (t == 19) // USand1B
            {
                dbUnitWeight = plDoc.m_USand1B_Rho[j];
                dbVs = plDoc.m_USand1B_Vs[j];
                dbGmaxksi = plDoc.m_USand1B_Gmax[j];
                dbRefPress = plDoc.m_USand1B_RefPress[j] * psiTopsf;
                dbPressCoeff = plDoc.m_USand1B_PressDependCoeff[j];
                dbFrictionAngle = plDoc.m_USand1B_FrictionAngle[j];
                dbCohesion = plDoc.m_USand1B_Cohesion[j] * psiTopsf;
            }
            else if (t == 20) // UClay1
            {
                dbUnitWeight = plDoc.m_UClay1_Rho[j];
                dbGmaxksi = plDoc.m_UClay1_Gmax[j];
                dbRefPress = plDoc.m_UClay1_RefPress[j] * psiTopsf;
                dbPressCoeff = plDoc.m_UClay1_PressDependCoeff[j];
                dbFrictionAngle = plDoc.m_UClay1_FrictionAngle[j];
                dbCohesion = plDoc.m_UClay1_Cohesion[j] * psiTopsf;
            }
            else if (t == 21) // UClay2
            {
                dbUnitWeight = plDoc.m_UClay2_Rho[j];
                dbVs = plDoc.m_UClay2_Vs[j];
                dbGmaxksi = plDoc.m_UClay2_Gmax[j];
                dbCohesion = plDoc.m_UClay2_Cohesion[j] * psiTopsf;
            }
            else if (t == 22) // USand2A
            {
                dbUnitWeight = plDoc.m_USand2A_Rho[j];
                dbGmaxksi = plDoc.m_USand2A_Gmax[j];
                dbRefPress = plDoc.m_USand2A_RefPress[j] * psiTopsf;
                dbPressCoeff = plDoc.m_USand2A_PressDependCoeff[j];
                dbFrictionAngle = plDoc.m_USand2A_FrictionAngle[j];
                dbCohesion = plDoc.m_USand2A_Cohesion[j] * psiTopsf;
            }
            else if (t == 23) // USand2B
            {
                dbUnitWeight = plDoc.m_USand2B_Rho[j];
                dbVs = plDoc.m_USand2B_Vs[j];
                dbGmaxksi = plDoc.m_USand2B_Gmax[j];
                dbRefPress = plDoc.m_USand2B_RefPress[j] * psiTopsf;
                dbPressCoeff = plDoc.m_USand2B_PressDependCoeff[j];
                dbFrictionAngle = plDoc.m_USand2B_FrictionAngle[j];
                dbCohesion = plDoc.m_USand2B_Cohesion[j] * psiTopsf;
            }

            // Gmax = rho * Vs * Vs / 12000 / 386.4 (ksi, pcf, ft/s)
            if (dbVs <= 0 && dbUnitWeight > 0)
            {
                // Vs is derived only when no Vs was given and unit weight is positive, which
                // avoids a division by zero: 120 pcf and 10 ksi give sqrt(10 * 12000 * 386.4 /
                // 120) = about 621.6 ft/s.
                dbVs = Math.Sqrt(dbGmaxksi * 12000.0 * 386.4 / dbUnitWeight);
            }
            // Gmax is converted to psf, so 10 ksi gives 1440000 psf.
            dbGmax = dbGmaxksi * ksiTopsf;
        }

        /// <summary>
        /// Create Desra base motion file: the longitudinal (X) component of the single motion
        /// at the computation time step, followed by the free vibration
        /// </summary>
        private bool CreateDesraMotionFile(string strMotionFile)
        {
            double dt = plDoc.m_dbComputationTimeStep;
            // dt divides step counts below, so zero or negative values are rejected.
            if (dt <= 0)
            {
                return false;
            }

            int i;
            int numMotionSteps = 0;
            double[] dbTime = null;
            double[] dbAcc = null;
            int numPoints = 0;
            if (plDoc.m_intInputMotion == (int)InputMotionType.BuiltIn)
            {
                // harmonic wave: m_intNumberOfCycles cycles of frequency m_dbFrequency, amplitude m_dbScaleFactor (g)
                if (plDoc.m_dbFrequency <= 0)
                {
                    return false;
                }
                // The cycle count divided by the frequency gives the duration, rounded to whole
                // steps: 10 cycles at 2 Hz with dt 0.01 gives 500 steps.
                numMotionSteps = (int)(plDoc.m_intNumberOfCycles / plDoc.m_dbFrequency / dt + 0.5);
            }
            else
            {
                // U-Shake: "time acceleration(g)" lines, as AnalysisEngine.ReadUShake reads them
                string UShakeStr = plDoc.m_strUShake.Trim();
                if (UShakeStr.Length <= 0)
                {
                    return false;
                }
                // The text is trimmed first, so only interior lines remain, each split on either
                // line ending; an interior blank line has no tokens and rejects the whole motion.
                string[] ss = Regex.Split(UShakeStr, "\r?\n");
                string[] sss;
                dbTime = new double[ss.Length];
                dbAcc = new double[ss.Length];
                try
                {
                    foreach (var si in ss)
                    {
                        // A null separator splits on any whitespace, and each line must give
                        // exactly "time acceleration".
                        sss = si.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                        if (sss.Length != 2)
                        {
                            return false;
                        }
                        dbTime[numPoints] = Convert.ToDouble(sss[0]);
                        dbAcc[numPoints] = Convert.ToDouble(sss[1]);
                        numPoints++;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                // The motion length comes from the last time in the record: a last time of 20 s at
                // dt 0.005 gives 4000 steps.
                numMotionSteps = (int)(dbTime[numPoints - 1] / dt + 0.5);
            }
            // Free vibration steps are appended with zero acceleration: 5 s at dt 0.01 adds 500
            // steps.
            int numSteps = numMotionSteps + (int)(plDoc.m_dbFreeVibrationDuration / dt + 0.5);

            StreamWriter fp = null;
            try
            {
                fp = new StreamWriter(strMotionFile);
            }
            catch (Exception)
            {
                return false;
            }

            fp.Write("{0:d} {1:g}\n", numSteps, dt);
            double dbT, dbA;
            for (i = 0; i < numSteps; i++)
            {
                // Times start at dt, not 0, matching the "dt, 2dt, ..." layout that DESRA reads.
                dbT = (i + 1) * dt;
                dbA = 0;
                if (i < numMotionSteps)
                {
                    if (plDoc.m_intInputMotion == (int)InputMotionType.BuiltIn)
                    {
                        dbA = plDoc.m_dbScaleFactor * Math.Sin(2.0 * Math.PI * plDoc.m_dbFrequency * dbT);
                    }
                    else
                    {
                        // The record is sampled at dbT through plDoc.Interp and scaled like the
                        // harmonic wave.
                        dbA = plDoc.m_dbScaleFactor * plDoc.Interp(dbTime, dbAcc, dbT, numPoints);
                    }
                }
                fp.Write("{0,10:F6} {1,15:E}\n", dbT, dbA);
            }
            fp.Close();

            return true;
        }

        /// <summary>
        /// Start Desra (desra.exe NAME.DSI) in the current (working) folder and wait for it
        /// </summary>
        public bool CreateAnalysis()
        {
            string exe2run = m_appParentPath + "\\desra.exe";
            // A relative name keeps within DESRA's 20-character limit; with no WorkingDirectory
            // set, the process starts in the current folder, which must be the working folder.
            string strInputFile = m_strFileName + ".DSI";

            System.Diagnostics.ProcessStartInfo processInfo;

            processInfo = new System.Diagnostics.ProcessStartInfo();
            processInfo.CreateNoWindow = true;
            // CreateNoWindow only takes effect when UseShellExecute is false.
            processInfo.UseShellExecute = false;
            processInfo.FileName = exe2run;
            processInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            processInfo.Arguments = strInputFile;
            try
            {
                // Start the process and wait for it to finish
                m_exeProcess = System.Diagnostics.Process.Start(processInfo);
                // This blocks the caller until DESRA exits, with no timeout.
                m_exeProcess.WaitForExit();
            }
            catch
            {
                return false;
            }

            // Only exit code 0 counts as success.
            return m_exeProcess.ExitCode == 0;
        }

        /// <summary>
        /// Read Desra output (NAME.PL2) from the current (working) folder into m_dbDt and m_dbPL2
        /// </summary>
        public bool ReadDesraOutputFiles()
        {
            string strOutputFile = m_strFileName + ".PL2";
            string[] strLines;
            try
            {
                strLines = File.ReadAllLines(strOutputFile);
            }
            catch (Exception)
            {
                return false;
            }

            int numPoints, numSteps, numQuantities;
            int i, j, k, n;
            string[] words;
            try
            {
                // header: number of points, number of steps, number of quantities, time step
                n = 0;
                // Blank lines before the header and between data lines are skipped.
                while (n < strLines.Length && strLines[n].Trim().Length == 0)
                {
                    n++;
                }
                if (n >= strLines.Length)
                {
                    return false;
                }
                words = strLines[n++].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                numPoints = Convert.ToInt32(words[0]);
                numSteps = Convert.ToInt32(words[1]);
                numQuantities = Convert.ToInt32(words[2]);
                double dt = Convert.ToDouble(words[3]);
                // Anything other than 7 quantities is rejected, because callers index quantities 0
                // to 6 as documented above.
                if (numQuantities != 7)
                {
                    return false;
                }

                // The file is step-major, with every point for one step before the next step, but
                // the array is indexed [point, step, quantity].
                double[,,] dbPL2 = new double[numPoints, numSteps, numQuantities];
                for (j = 0; j < numSteps; j++)
                {
                    for (i = 0; i < numPoints; i++)
                    {
                        while (n < strLines.Length && strLines[n].Trim().Length == 0)
                        {
                            n++;
                        }
                        if (n >= strLines.Length)
                        {
                            return false;
                        }
                        // Extra tokens on a line are ignored; fewer than 7 throw, and the catch
                        // turns that into false.
                        words = strLines[n++].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                        for (k = 0; k < numQuantities; k++)
                        {
                            dbPL2[i, j, k] = Convert.ToDouble(words[k]);
                        }
                    }
                }

                // The members are assigned only after every line has parsed, so a failed read
                // keeps the previous m_dbDt and m_dbPL2.
                m_dbDt = dt;
                m_dbPL2 = dbPL2;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
