/*
 * Builds per-motion summary results for a multi-motion run by reading text output files into
 * arrays on plDoc. It first loads four rows of intensity measures for each motion flagged 1 from
 * the run's .IM file. Then, for each selected motion, it checks that the .tim output reached its
 * expected end time and reads the three input acceleration records. It scans the column
 * displacement, column acceleration and abutment displacement files row by row, keeping running
 * maxima and last-row (residual) values. Finally it writes run statuses to an .RD file, counts
 * completed motions, restores the working directory and sets a flag so later calls return at once.
 */
using System;
using System.IO;
using System.Linq;

namespace OpenSeesPL
{
    public partial class AnalysisEngine
    {
        /// <summary>
        /// Returns true when results are ready, either cached from an earlier call or read now.
        /// Returns false as soon as a needed file cannot be opened or the .RD file cannot be
        /// created. Parse errors are not caught and propagate as exceptions, for example a
        /// non-numeric field, a row with too few fields, or a file shorter than the rows it must
        /// supply.
        /// </summary>
        public bool ReadMultiMotionOutput()
        {

            // Once a full read has succeeded this flag stays set, so nothing below is read again
            // until other code clears it.
            if (plDoc.m_blMultiMotionOutputDataReady)
                return true;
            string strLine;
            string strFileName = plDoc.m_strFileName;
            string motionFolder = strFileName + plDoc.m_strFileNameSfx + "\\";
            string motionOutFile = motionFolder + plDoc.m_strFileName + ".tim";
            // Holds the last time found in a motion's .tim file. It is also the time at which the
            // input records are first interpolated.
            double dbTimeStep = 0;
            double PileheadDrift;
            // Scratch for one .abutdsp row: 18 values after the baseline is subtracted and, where
            // it applies, after scaling.
            double[] dbStrainData = new double[18];
            // Shared scratch: during the column scans it holds absolute drift or acceleration
            // components, and later the 18 baseline values from the last .abutdg row.
            double[] dbZero = new double[18];
            // Input acceleration added to the column acceleration; it stays zero unless
            // m_intFEAType is 3. Later it is reused for the relative abutment displacements.
            double[] dbDisp = new double[3];
            int j;
            int sMotions;
            int k;
            int nn;
            string colFolder;
            StreamReader resFile = null;
            const int MAX_NUM_FILES = 2000000;
            int valSize = MAX_NUM_FILES;
            int valYSize = MAX_NUM_FILES;
            int valZSize = MAX_NUM_FILES;

            // Every result array below is allocated anew with one row per motion, so each call
            // starts from zeros. In the response arrays filled here, indices 0 to 2 hold
            // components and 3 holds the SRSS of 0 and 1. The 8-wide arrays repeat that layout for
            // a second abutment at indices 4 to 7.
            sMotions = plDoc.m_intMultiMotion_numMotions;
            plDoc.m_dbMaxDriftRatio = new double[sMotions, 4];
            plDoc.m_dbResidualDriftRatio = new double[sMotions, 4];
            plDoc.m_dbMaxDriftRatioSRSS = new double[sMotions];
            plDoc.m_dbResidualDriftRatioSRSS = new double[sMotions];
            plDoc.m_dbMaxPilecapDisp = new double[sMotions, 4];
            plDoc.m_dbResidualPilecapDisp = new double[sMotions, 4];
            plDoc.m_dbMaxPilecapDispSRSS = new double[sMotions];
            plDoc.m_dbResidualPilecapDispSRSS = new double[sMotions];
            plDoc.m_dbMaxPilecapAcc = new double[sMotions, 4];
            plDoc.m_dbResidualPilecapAcc = new double[sMotions, 4];
            plDoc.m_dbMaxPilecapAccSRSS = new double[sMotions];
            plDoc.m_dbResidualPilecapAccSRSS = new double[sMotions];
            plDoc.m_dbMaxBridgeAcc = new double[sMotions, 4];
            plDoc.m_dbMaxBridgeDisp = new double[sMotions, 4];
            plDoc.m_dbMaxFreefieldAcc = new double[sMotions, 4];
            plDoc.m_dbMaxInputAcc = new double[sMotions, 4];
            plDoc.m_dbMaxRelDeckAbutDisp = new double[sMotions, 8];
            plDoc.m_dbResidualRelDeckAbutDisp = new double[sMotions, 8];
            plDoc.m_dbMaxBearingDisp = new double[sMotions, 8];
            plDoc.m_dbResidualBearingDisp = new double[sMotions, 8];
            plDoc.m_dbMaxApproachDisp = new double[sMotions, 8];
            plDoc.m_dbResidualApproachDisp = new double[sMotions, 8];
            plDoc.m_dbMaxAbutFoundDisp = new double[sMotions, 8];
            plDoc.m_dbResidualAbutFoundDisp = new double[sMotions, 8];
            plDoc.m_dbMaxColForces = new double[sMotions, 4];
            plDoc.m_dbMaxColBendingMoments = new double[sMotions, 4];
            plDoc.m_dbMaxColBaseForces = new double[sMotions, 4];
            plDoc.m_dbMaxColBaseBendingMoments = new double[sMotions, 4];

            plDoc.m_dbMaxAbutForces = new double[sMotions, 8];
            plDoc.m_dbPGA = new double[sMotions, 4];
            plDoc.m_dbPGV = new double[sMotions, 4];
            plDoc.m_dbPGD = new double[sMotions, 4];
            plDoc.m_dbSMD = new double[sMotions, 4];
            plDoc.m_dbCAV = new double[sMotions, 4];
            plDoc.m_dbAriasBracketed = new double[sMotions, 4];
            plDoc.m_dbSa = new double[sMotions, 4];
            plDoc.m_dbSv = new double[sMotions, 4];
            plDoc.m_dbSd = new double[sMotions, 4];
            plDoc.m_dbPSa = new double[sMotions, 4];
            plDoc.m_dbPSv = new double[sMotions, 4];
            double[] timeIn, acc_value_in, timeIny, acc_value_iny, timeInz, acc_value_inz;
            int j1;
            double[] forceData;
            int i, j2, k2;
            string motionInFile, motionInFileY, motionInFileZ;
            double PileExposedHeight;
            int jInt, jIntOld;
            int intNumCol;
            int intNumHori;
            int intNumCol_RES;
            string strResultFile;
            string[] strDmBuffer = new string[5];
            strDmBuffer[0] = plDoc.m_strFileName;
            strDmBuffer[1] = plDoc.m_strFileNameSfx;
            strDmBuffer[2] = "\\";
            strDmBuffer[3] = plDoc.m_strFileName;
            strDmBuffer[4] = ".IM";
            string resultFile = String.Concat(strDmBuffer);


            try
            {
                // This is the first file access. A failure returns false with the newly zeroed
                // arrays already attached to plDoc.
                resFile = new StreamReader(resultFile);
            }
            catch
            {
                return false;
            }
            k = 0;
            //header
            for (i = 0; i < sMotions; i++)
            {
                // Only motions flagged exactly 1 consume lines here. The .IM file must therefore
                // list four lines for each such motion, in motion order. Motions with other
                // nonzero flags are still processed below but read nothing from this file.
                if (plDoc.m_intMultiMotionMotion_Selected[i] == 1)
                {
                    //PGA for structural vector analysis
                    for (int kk = 0; kk < 4; kk++)
                    {
                        strLine = resFile.ReadLine();
                        // An empty separator array splits on whitespace, and RemoveEmptyEntries
                        // drops runs of blanks, so fields may be separated by any amount of space.
                        // Each line needs at least eleven numbers, which are taken in a fixed
                        // order.
                        string[] lineBreaks = strLine.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                        // k is reset for every line, so the eleven fields are always taken from
                        // the start of that line.
                        k = 0;
                        plDoc.m_dbPGA[i, kk] = Convert.ToDouble(lineBreaks[k++]);
                        plDoc.m_dbPGV[i, kk] = Convert.ToDouble(lineBreaks[k++]);
                        plDoc.m_dbPGD[i, kk] = Convert.ToDouble(lineBreaks[k++]);
                        plDoc.m_dbSMD[i, kk] = Convert.ToDouble(lineBreaks[k++]);
                        plDoc.m_dbCAV[i, kk] = Convert.ToDouble(lineBreaks[k++]);
                        plDoc.m_dbAriasBracketed[i, kk] = Convert.ToDouble(lineBreaks[k++]);
                        plDoc.m_dbSa[i, kk] = Convert.ToDouble(lineBreaks[k++]);
                        plDoc.m_dbSv[i, kk] = Convert.ToDouble(lineBreaks[k++]);
                        plDoc.m_dbSd[i, kk] = Convert.ToDouble(lineBreaks[k++]);
                        plDoc.m_dbPSa[i, kk] = Convert.ToDouble(lineBreaks[k++]);
                        plDoc.m_dbPSv[i, kk] = Convert.ToDouble(lineBreaks[k++]);
                    }
                }
            }
            // Closed as soon as the header rows are read; any lines after the last flagged motion
            // are ignored.
            resFile.Close();
            // These fixed sizes give colDispStart 6 rows ((4 - 1) * 2) and a single node group per
            // row, so each row of the column files is read only from offset 1.
            int totalNodesPerRow = 4;
            int numEleRow = 2;
            intNumCol = (totalNodesPerRow - 1) * numEleRow;
            intNumCol_RES = (totalNodesPerRow - 1) * numEleRow;
            intNumHori = 1;
            // One baseline pair per column group. It must be filled from .coldispg before .coldisp
            // is read, because every .coldisp row subtracts it.
            double[,] colDispStart = new double[intNumCol_RES, 2];
            // Main pass: each motion with a nonzero selection flag is checked for completion and,
            // if complete, its response files are scanned. A motion that fails the check is marked
            // -1 in m_intMultiMotion_runDone and skipped.
            for (int i2 = 0; i2 < sMotions; i2++)
            {
                if (plDoc.m_intMultiMotionMotion_Selected[i2] != 0)
                {
                    strResultFile = plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\" + plDoc.m_strArrMultiMotion_binNames[i2] + "\\" + plDoc.m_strArrMultiMotion_earthquakeNames[i2] + "\\" + plDoc.m_strArrMultiMotion_motionNames[i2] + plDoc.m_strFileNameSfx + "\\";
                    String motionDir = plDoc.m_strArrMultiMotion_motionDirs[i2];
                    int len = motionDir.Length;
                    int indexOfDash = motionDir.LastIndexOf('\\');
                    // Keeps the text after the last backslash of the motion directory, so a\b\EQ1
                    // gives EQ1. With no backslash, LastIndexOf returns -1 and the whole string is
                    // kept.
                    String motionName = motionDir.Substring(indexOfDash + 1, len - (indexOfDash + 1));
                    motionOutFile = strResultFile + motionName + ".tim";
                    nn = 0;
                    string[] lines;
                    try
                    {
                        // A missing .tim file aborts the whole read with false, not just this
                        // motion. Motions already processed keep their values and the ready flag
                        // stays unset.
                        lines = System.IO.File.ReadAllLines(motionOutFile);
                    }
                    catch
                    {
                        return false;
                    }
                    // Remove empty lines
                    string[] file = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                    // Blank lines are already removed, so an empty file means the run wrote no
                    // rows. The motion is marked -1, and because nn stays 0 the j1 check below
                    // marks it again and skips the reads.
                    if (file.Length == 0)
                        plDoc.m_intMultiMotion_runDone[i2] = -1;
                    else
                    {
                        nn = file.Length;
                        // The first field of the last non-empty .tim line is the last time the run
                        // reached.
                        String[] StrValues1 = (file[nn - 1].Split(new char[0], StringSplitOptions.RemoveEmptyEntries));
                        dbTimeStep = (Convert.ToDouble(StrValues1[0]));
                        // Response type 1 counts a run complete only if that last time reaches
                        // m_dbMultiMotion_TotalTime. An incomplete run is marked -1 and the loop
                        // moves to the next motion, leaving that motion's arrays at zero.
                        if (plDoc.m_intMultiMotion_ComputeResponseType == 1)  //Time Series, which must run the entire duration
                        {
                            if (dbTimeStep < plDoc.m_dbMultiMotion_TotalTime)
                            {
                                plDoc.m_intMultiMotion_runDone[i2] = -1;
                                continue;
                            }
                        }
                        else
                        {    //Historical
                            // Otherwise the run must reach 95% of the record length. For example,
                            // 2000 points at a step of 0.01 give 20, so a last time below 19 marks
                            // the motion -1 and skips it.
                            if (dbTimeStep < (0.95 * plDoc.m_intMultiMotionMotion_numOfPoints[i2] * plDoc.m_dbMultiMotionMotion_timeStep[i2]))
                            {
                                plDoc.m_intMultiMotion_runDone[i2] = -1;
                                continue;
                            }

                        }
                    }
                    // j1 is the number of non-empty .tim lines and sets how many rows are read
                    // from .coldisp, .colacc and .abutdsp, so each of those must hold at least j1
                    // non-empty lines. It is also passed to ReadMaxForces.
                    j1 = nn;
                    if (j1 <= 0)
                        plDoc.m_intMultiMotion_runDone[i2] = -1;
                    else
                    {
                        // The three input records hold one acceleration value per non-empty line,
                        // one record for each of the components stored at indices 0, 1 and 2.
                        motionInFile = strResultFile + "acc_value.txt";
                        motionInFileY = strResultFile + "acc_valueY.txt";
                        motionInFileZ = strResultFile + "acc_valueZ.txt";
                        try
                        {
                            lines = System.IO.File.ReadAllLines(motionInFile);
                        }
                        catch
                        {
                            return false;
                        }
                        // Remove empty lines
                        file = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                        valSize = file.Length;
                        timeIn = new double[valSize];
                        acc_value_in = new double[valSize];
                        for (j = 0; j < valSize; j++)
                        {
                            // Sample j is placed at (j + 1) steps, so the first value sits at one
                            // time step rather than at zero; a step of 0.01 puts sample 0 at 0.01.
                            timeIn[j] = plDoc.m_dbMultiMotionMotion_timeStep[i2] * (j + 1);
                            // Values are scaled by m_dbScaleFactor. The peak starts from the zero
                            // the array was allocated with, so it ends as the largest absolute
                            // scaled value.
                            acc_value_in[j] = plDoc.m_dbScaleFactor * Convert.ToDouble(file[j]);
                            if (Math.Abs(acc_value_in[j]) > plDoc.m_dbMaxInputAcc[i2, 0])
                                plDoc.m_dbMaxInputAcc[i2, 0] = Math.Abs(acc_value_in[j]);
                        }
                        try
                        {
                            lines = System.IO.File.ReadAllLines(motionInFileY);
                        }
                        catch
                        {
                            return false;
                        }
                        // Remove empty lines
                        file = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                        valYSize = file.Length;
                        timeIny = new double[valYSize];
                        acc_value_iny = new double[valYSize];
                        for (j = 0; j < valYSize; j++)
                        {
                            timeIny[j] = plDoc.m_dbMultiMotionMotion_timeStep[i2] * (j + 1);
                            acc_value_iny[j] = plDoc.m_dbScaleFactor * Convert.ToDouble(file[j]);
                            if (Math.Abs(acc_value_iny[j]) > plDoc.m_dbMaxInputAcc[i2, 1])
                                plDoc.m_dbMaxInputAcc[i2, 1] = Math.Abs(acc_value_iny[j]);
                        }
                        // Horizontal vector peak: the SRSS of the first two records at each
                        // sample, seeded at sample 0 and then maximised; 0.3 and 0.4 give 0.5. The
                        // loop runs over the first record's length, so the second record needs at
                        // least that many lines.
                        for (int jj = 0; jj < valSize; jj++)
                        {
                            double PGAVectorY = (Math.Sqrt(acc_value_in[jj] * acc_value_in[jj] + acc_value_iny[jj] * acc_value_iny[jj]));
                            if (jj == 0)
                            {
                                plDoc.m_dbMaxInputAcc[i2, 3] = PGAVectorY;
                            }
                            else
                            {
                                if (PGAVectorY > plDoc.m_dbMaxInputAcc[i2, 3])
                                    plDoc.m_dbMaxInputAcc[i2, 3] = PGAVectorY;
                            }
                        }
                        try
                        {
                            lines = System.IO.File.ReadAllLines(motionInFileZ);
                        }
                        catch
                        {
                            return false;
                        }
                        // Remove empty lines
                        file = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                        valZSize = file.Length;
                        timeInz = new double[valZSize];
                        acc_value_inz = new double[valZSize];
                        for (j = 0; j < valZSize; j++)
                        {
                            timeInz[j] = plDoc.m_dbMultiMotionMotion_timeStep[i2] * (j + 1);
                            acc_value_inz[j] = plDoc.m_dbScaleFactor * Convert.ToDouble(file[j]);
                            if (Math.Abs(acc_value_inz[j]) > plDoc.m_dbMaxInputAcc[i2, 2])
                                plDoc.m_dbMaxInputAcc[i2, 2] = Math.Abs(acc_value_inz[j]);
                        }
                        // Base path for this motion's force output. It is passed to ReadMaxForces
                        // with the row count j1, the motion index i2 and the column and abutment
                        // force arrays.
                        string inputDataFolder = strResultFile + motionName;

                        // Read column forces
                        ReadMaxForces(inputDataFolder, j1, i2, plDoc.m_dbMaxColForces,
                                                               plDoc.m_dbMaxColBendingMoments,
                                                               plDoc.m_dbMaxColBaseForces,
                                                               plDoc.m_dbMaxColBaseBendingMoments,
                                                               plDoc.m_dbMaxAbutForces);
                        // END --- Read column forces

                        forceData = new double[6];
                        // j2 is the number of values per node group taken from each .coldisp row,
                        // and k2 the number taken from each .colacc row. The + 1 offset skips
                        // column 0, which .colacc uses for the row time.
                        j2 = 6;
                        k2 = 3;
                        // Drift ratios are divided by this height, so it must be nonzero;
                        // otherwise the ratios become infinite or NaN.
                        PileExposedHeight = plDoc.m_dbPileHeight;

                        colFolder = plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\" + plDoc.m_strArrMultiMotion_binNames[i2] + "\\" + plDoc.m_strArrMultiMotion_earthquakeNames[i2] + "\\" + plDoc.m_strArrMultiMotion_motionNames[i2] + plDoc.m_strFileNameSfx + "\\";
                        String pileMotionName = colFolder + motionName;

                        // The last non-empty row of .coldispg gives the baseline displacement from
                        // which each .coldisp row is measured.
                        string resColDispFile = pileMotionName + ".coldispg";
                        try
                        {
                            lines = System.IO.File.ReadAllLines(resColDispFile);
                        }
                        catch
                        {
                            return false;
                        }
                        // Remove empty lines
                        file = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                        nn = file.Length;
                        // Only the last non-empty row is used, and an empty .coldispg makes the
                        // index nn - 1 invalid, which throws.
                        String[] strdmBuffer = (file[nn - 1].Split(new char[0], StringSplitOptions.RemoveEmptyEntries));
                        // With intNumHori at 1 this loop runs once with jIntOld 0. The test 1 %
                        // (m_intNumPileElesAboveSurface + 1) == 0 then holds only when that count
                        // is 0. In that case jInt is 1 and row 0 of colDispStart takes the first
                        // two values.
                        for (jIntOld = 0; jIntOld < intNumHori; jIntOld++)
                        {
                            for (j = 0; j < j2; j++)
                                forceData[j] = Convert.ToDouble(strdmBuffer[jIntOld * j2 + j + 1]);
                            if ((jIntOld + 1) % (plDoc.m_intNumPileElesAboveSurface + 1) == 0)
                            {

                                // Only unit system 1 with SI Tcl output rescales, by plDoc.mToft,
                                // and only the two components that are kept.
                                if (plDoc.m_intUnit == 1)
                                {
                                    if (plDoc.m_blTclUseSI)
                                    {
                                        forceData[0] *= plDoc.mToft;
                                        forceData[1] *= plDoc.mToft;
                                    }
                                }
                                jInt = (jIntOld + 1) / (plDoc.m_intNumPileElesAboveSurface + 1);
                                colDispStart[jInt - 1, 0] = forceData[0];
                                colDispStart[jInt - 1, 1] = forceData[1];
                            }
                        }
                        // Each of the first j1 rows of .coldisp is compared with the baseline. The
                        // absolute differences give the drift components whose maxima and last-row
                        // values are stored.
                        string resColDispPilecap = pileMotionName + ".coldisp";
                        try
                        {
                            lines = System.IO.File.ReadAllLines(resColDispPilecap);
                        }
                        catch
                        {
                            return false;
                        }
                        // Remove empty lines
                        file = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                        nn = file.Length;
                        for (i = 0; i < j1; i++)
                        {
                            strdmBuffer = (file[i].Split(new char[0], StringSplitOptions.RemoveEmptyEntries));
                            for (jIntOld = 0; jIntOld < intNumHori; jIntOld++)
                            {
                                for (j = 0; j < j2; j++)
                                    forceData[j] = Convert.ToDouble(strdmBuffer[jIntOld * j2 + j + 1]);
                                if ((jIntOld + 1) % (plDoc.m_intNumPileElesAboveSurface + 1) == 0)
                                {

                                    if (plDoc.m_intUnit == 1)
                                    {
                                        if (plDoc.m_blTclUseSI)
                                        {
                                            forceData[0] *= plDoc.mToft;
                                            forceData[1] *= plDoc.mToft;
                                        }
                                    }
                                    jInt = (jIntOld + 1) / (plDoc.m_intNumPileElesAboveSurface + 1);
                                    // Drift components are absolute offsets from the baseline;
                                    // 0.12 against a baseline of 0.02 gives 0.10. PileheadDrift is
                                    // their SRSS.
                                    dbZero[0] = Math.Abs(forceData[0] - colDispStart[jInt - 1, 0]);
                                    dbZero[1] = Math.Abs(forceData[1] - colDispStart[jInt - 1, 1]);
                                    PileheadDrift = Math.Sqrt(dbZero[0] * dbZero[0] + dbZero[1] * dbZero[1]);
                                    for (j = 0; j < 2; j++)
                                    {
                                        // Row 0 of group 1 seeds the maximum instead of comparing
                                        // it with an old value, and later rows only raise it.
                                        // Component index 2 is never written here and stays 0.
                                        if (i == 0 && jInt == 1)
                                        {
                                            plDoc.m_dbMaxDriftRatio[i2, j] = (dbZero[j]);
                                        }
                                        else
                                        {
                                            if (Math.Abs(dbZero[j]) > plDoc.m_dbMaxDriftRatio[i2, j])
                                                plDoc.m_dbMaxDriftRatio[i2, j] = (dbZero[j]);
                                        }
                                        // Residuals come only from the last row read (i == j1 -
                                        // 1). When more than one group qualifies, they take the
                                        // largest value over the groups.
                                        if (i == (j1 - 1))
                                        {
                                            if (jInt == 1)
                                            {
                                                plDoc.m_dbResidualDriftRatio[i2, j] = (dbZero[j]);
                                            }
                                            else
                                            {
                                                if (Math.Abs(dbZero[j]) > plDoc.m_dbResidualDriftRatio[i2, j])
                                                    plDoc.m_dbResidualDriftRatio[i2, j] = (dbZero[j]);
                                            }
                                        }
                                    }
                                    PileheadDrift = Math.Sqrt(dbZero[0] * dbZero[0] + dbZero[1] * dbZero[1]);
                                    if (i == 0 && jInt == 1)
                                    {
                                        plDoc.m_dbMaxDriftRatioSRSS[i2] = PileheadDrift;
                                    }
                                    else
                                    {
                                        if (PileheadDrift > plDoc.m_dbMaxDriftRatioSRSS[i2])
                                            plDoc.m_dbMaxDriftRatioSRSS[i2] = PileheadDrift;
                                    }
                                    if (i == (j1 - 1))
                                    {
                                        if (jInt == 1)
                                        {
                                            plDoc.m_dbResidualDriftRatioSRSS[i2] = PileheadDrift;
                                        }
                                        else
                                        {
                                            if (PileheadDrift > plDoc.m_dbResidualDriftRatioSRSS[i2])
                                                plDoc.m_dbResidualDriftRatioSRSS[i2] = PileheadDrift;
                                        }
                                    }
                                    // Index 3 mirrors the SRSS maximum and residual, so the
                                    // percent conversion below treats all four entries alike.
                                    plDoc.m_dbMaxDriftRatio[i2, 3] = plDoc.m_dbMaxDriftRatioSRSS[i2];
                                    plDoc.m_dbResidualDriftRatio[i2, 3] = plDoc.m_dbResidualDriftRatioSRSS[i2];
                                }
                            }
                        }
                        //ratio to the height of column using allowable dirft as the damage index
                        for (j = 0; j < 4; j++)
                        {
                            // The raw maximum drift is copied to m_dbMaxBridgeDisp, multiplied by
                            // 12 when m_intUnit is 1, before the drift arrays become percent of
                            // the height; 0.05 over a height of 5 gives 1.0. Converting first
                            // would store a ratio as the displacement.
                            plDoc.m_dbMaxBridgeDisp[i2, j] = plDoc.m_dbMaxDriftRatio[i2, j];
                            if (plDoc.m_intUnit == 1)
                            {
                                plDoc.m_dbMaxBridgeDisp[i2, j] *= 12;
                            }
                            plDoc.m_dbMaxDriftRatio[i2, j] = (plDoc.m_dbMaxDriftRatio[i2, j]) / PileExposedHeight * 100;
                            plDoc.m_dbResidualDriftRatio[i2, j] = (plDoc.m_dbResidualDriftRatio[i2, j]) / PileExposedHeight * 100;
                        }
                        // Next calculate seismic response
                        double PilecapMotion = 0.0;
                        double PilecapMotionY = 0.0;
                        double PilecapMotionZ = 0.0;
                        // Input acceleration is added to the column response only for analysis
                        // type 3. For other types dbDisp stays zero, and the stored peaks come
                        // from the file values alone.
                        if (plDoc.m_intFEAType == 3)  //seismic response analysis
                        {
                            // These are taken at the last time reached. Inside the .colacc loop
                            // they are replaced by values at each row's own time.
                            PilecapMotion = plDoc.Interp(timeIn, acc_value_in, dbTimeStep, valSize);
                            PilecapMotionY = plDoc.Interp(timeIny, acc_value_iny, dbTimeStep, valYSize);
                            PilecapMotionZ = plDoc.Interp(timeInz, acc_value_inz, dbTimeStep, valZSize);
                        }

                        dbDisp[0] = PilecapMotion;
                        dbDisp[1] = PilecapMotionY;
                        dbDisp[2] = PilecapMotionZ;

                        // Each of the first j1 rows of .colacc gives three accelerations from
                        // offset 1 onward, with the row time in column 0.
                        string resColFile = pileMotionName + ".colacc";
                        try
                        {
                            lines = System.IO.File.ReadAllLines(resColFile);
                        }
                        catch
                        {
                            return false;
                        }
                        // Remove empty lines
                        file = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                        nn = file.Length;
                        for (i = 0; i < j1; i++)
                        {
                            strdmBuffer = (file[i].Split(new char[0], StringSplitOptions.RemoveEmptyEntries));
                            for (jIntOld = 0; jIntOld < intNumHori; jIntOld++)
                            {
                                for (j = 0; j < k2; j++)
                                    forceData[j] = Convert.ToDouble(strdmBuffer[jIntOld * k2 + j + 1]);
                                if ((jIntOld + 1) % (plDoc.m_intNumPileElesAboveSurface + 1) == 0) //only get pilecap output
                                {
                                    // Accelerations are divided by 9.806 for unit system 0 and for
                                    // unit system 1 with SI Tcl output; otherwise they are used as
                                    // read.
                                    if (plDoc.m_intUnit == 0 || (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI))
                                    {
                                        forceData[0] /= 9.806;
                                        forceData[1] /= 9.806;
                                        forceData[2] /= 9.806;
                                    }
                                    jInt = (jIntOld + 1) / (plDoc.m_intNumPileElesAboveSurface + 1);
                                    if (plDoc.m_intFEAType == 3)  //seismic response analysis
                                    {
                                        // The input records are interpolated by plDoc.Interp at
                                        // this row's time, so each ground value matches the
                                        // response sample it is added to.
                                        double dbRowTime = Convert.ToDouble(strdmBuffer[0]);
                                        dbDisp[0] = plDoc.Interp(timeIn, acc_value_in, dbRowTime, valSize);
                                        dbDisp[1] = plDoc.Interp(timeIny, acc_value_iny, dbRowTime, valYSize);
                                        dbDisp[2] = plDoc.Interp(timeInz, acc_value_inz, dbRowTime, valZSize);
                                    }
                                    // Each stored component is the absolute sum of the file
                                    // acceleration and the input acceleration. Index 3 keeps the
                                    // SRSS of the first two; 3 and 4 give 5.
                                    dbZero[0] = Math.Abs(forceData[0] + dbDisp[0]);
                                    dbZero[1] = Math.Abs(forceData[1] + dbDisp[1]);
                                    dbZero[2] = Math.Abs(forceData[2] + dbDisp[2]);
                                    PileheadDrift = Math.Sqrt(dbZero[0] * dbZero[0] + dbZero[1] * dbZero[1]);
                                    for (j = 0; j < 3; j++)
                                    {
                                        // Same seeding as the drift scan: row 0 of group 1 sets
                                        // the peaks and later rows only raise them.
                                        if (i == 0 && jInt == 1)
                                        {
                                            plDoc.m_dbMaxBridgeAcc[i2, j] = dbZero[j];
                                        }
                                        else
                                        {
                                            if (Math.Abs(dbZero[j]) > plDoc.m_dbMaxBridgeAcc[i2, j])
                                                plDoc.m_dbMaxBridgeAcc[i2, j] = (dbZero[j]);
                                        }
                                    }
                                    PileheadDrift = Math.Sqrt(dbZero[0] * dbZero[0] + dbZero[1] * dbZero[1]);
                                    if (i == 0 && jInt == 1)
                                    {
                                        plDoc.m_dbMaxBridgeAcc[i2, 3] = (PileheadDrift);
                                    }
                                    else
                                    {
                                        if (PileheadDrift > plDoc.m_dbMaxBridgeAcc[i2, 3])
                                            plDoc.m_dbMaxBridgeAcc[i2, 3] = (PileheadDrift);
                                    }
                                }
                            }
                        }
                        // Read data from ".abutdg" and ".abutdsp" files
                        string resAbutFile = pileMotionName + ".abutdg";   // gap displacement
                        try
                        {
                            lines = System.IO.File.ReadAllLines(resAbutFile);
                        }
                        catch
                        {
                            return false;
                        }
                        // Remove empty lines
                        file = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                        nn = file.Length;
                        // The last non-empty .abutdg row supplies 18 baseline values from columns
                        // 1 to 18 into dbZero, overwriting the drift scratch. Each .abutdsp row is
                        // measured from these values.
                        String[] strVals = (file[nn - 1].Split(new char[0], StringSplitOptions.RemoveEmptyEntries));
                        for (i = 0; i < 18; i++)
                            dbZero[i] = Convert.ToDouble(strVals[i + 1]);
                        // Each of the first j1 rows needs at least 19 fields. Column 0 is skipped
                        // and columns 1 to 18 are read as three triples per abutment.
                        string resdAbutFile = pileMotionName + ".abutdsp";  // abutment global displacement
                        try
                        {
                            lines = System.IO.File.ReadAllLines(resdAbutFile);
                        }
                        catch
                        {
                            return false;
                        }
                        // Remove empty lines
                        file = lines.Where(line1 => line1.Trim().Length > 0).ToArray();
                        nn = file.Length;
                        for (i = 0; i < j1; i++)
                        {
                            strVals = (file[i].Split(new char[0], StringSplitOptions.RemoveEmptyEntries));
                            for (j = 0; j < 18; j++)
                            {
                                dbStrainData[j] = Convert.ToDouble(strVals[j + 1]);
                                // The baseline is subtracted first and mToin scaling, for unit
                                // system 1 with SI Tcl output, is applied afterwards, so it is the
                                // difference that gets scaled.
                                dbStrainData[j] -= dbZero[j];
                                if (plDoc.m_intUnit == 1 && plDoc.m_blTclUseSI)
                                    dbStrainData[j] *= plDoc.mToin;
                            }
                            // First abutment: the relative displacement is values 0-2 minus values
                            // 3-5, and the foundation displacement is values 6-8. Results go to
                            // indices 0-2, with the SRSS at 3.
                            for (j = 0; j < 3; j++)
                            {
                                dbDisp[j] = dbStrainData[j] - dbStrainData[j + 3];
                                if (i == 0)
                                {
                                    // For the relative deck-abutment array only negative
                                    // differences count. A non-negative first row stores 1e-20
                                    // rather than zero, and later rows update only when the
                                    // difference is negative. The bearing and approach arrays take
                                    // the plain absolute difference, so both hold the same
                                    // numbers.
                                    if (dbDisp[j] >= 0)
                                    {
                                        plDoc.m_dbMaxRelDeckAbutDisp[i2, j] = (0.00000000000000000001);
                                    }
                                    else
                                    {
                                        plDoc.m_dbMaxRelDeckAbutDisp[i2, j] = Math.Abs(dbDisp[j]);
                                    }
                                    plDoc.m_dbMaxBearingDisp[i2, j] = Math.Abs(dbDisp[j]);
                                    plDoc.m_dbMaxApproachDisp[i2, j] = Math.Abs(dbDisp[j]);
                                    plDoc.m_dbMaxAbutFoundDisp[i2, j] = Math.Abs(dbStrainData[j + 6]);
                                }
                                else
                                {
                                    if (dbDisp[j] < 0)
                                    {
                                        if (Math.Abs(dbDisp[j]) > plDoc.m_dbMaxRelDeckAbutDisp[i2, j])
                                            plDoc.m_dbMaxRelDeckAbutDisp[i2, j] = Math.Abs(dbDisp[j]);
                                    }
                                    if (Math.Abs(dbDisp[j]) > plDoc.m_dbMaxBearingDisp[i2, j])
                                        plDoc.m_dbMaxBearingDisp[i2, j] = Math.Abs(dbDisp[j]);
                                    if (Math.Abs(dbDisp[j]) > plDoc.m_dbMaxApproachDisp[i2, j])
                                        plDoc.m_dbMaxApproachDisp[i2, j] = Math.Abs(dbDisp[j]);
                                    if (Math.Abs(dbStrainData[j + 6]) > plDoc.m_dbMaxAbutFoundDisp[i2, j])
                                        plDoc.m_dbMaxAbutFoundDisp[i2, j] = Math.Abs(dbStrainData[j + 6]);
                                }
                                // On the last row the residuals are overwritten outright, with the
                                // same sign rule for the relative deck-abutment entry.
                                if (i == j1 - 1)
                                {
                                    if (dbDisp[j] >= 0)
                                    {
                                        plDoc.m_dbResidualRelDeckAbutDisp[i2, j] = (0.00000000000000000001);
                                    }
                                    else
                                    {
                                        plDoc.m_dbResidualRelDeckAbutDisp[i2, j] = Math.Abs(dbDisp[j]);
                                    }
                                    plDoc.m_dbResidualBearingDisp[i2, j] = Math.Abs(dbDisp[j]);
                                    plDoc.m_dbResidualApproachDisp[i2, j] = Math.Abs(dbDisp[j]);
                                    plDoc.m_dbResidualAbutFoundDisp[i2, j] = Math.Abs(dbStrainData[j + 6]);
                                }
                            }
                            // The SRSS at index 3 uses both components regardless of sign, so it
                            // can exceed the sign-filtered component peaks. The foundation SRSS
                            // uses values 6 and 7.
                            PileheadDrift = Math.Sqrt(dbDisp[0] * dbDisp[0] + dbDisp[1] * dbDisp[1]);
                            double abut1foundDrift = Math.Sqrt(dbStrainData[6] * dbStrainData[6] + dbStrainData[7] * dbStrainData[7]);
                            if (i == 0)
                            {
                                plDoc.m_dbMaxRelDeckAbutDisp[i2, 3] = PileheadDrift;
                                plDoc.m_dbMaxBearingDisp[i2, 3] = PileheadDrift;
                                plDoc.m_dbMaxApproachDisp[i2, 3] = PileheadDrift;
                                plDoc.m_dbMaxAbutFoundDisp[i2, 3] = abut1foundDrift;
                            }
                            else
                            {
                                if (PileheadDrift > plDoc.m_dbMaxRelDeckAbutDisp[i2, 3])
                                    plDoc.m_dbMaxRelDeckAbutDisp[i2, 3] = PileheadDrift;
                                if (PileheadDrift > plDoc.m_dbMaxBearingDisp[i2, 3])
                                    plDoc.m_dbMaxBearingDisp[i2, 3] = PileheadDrift;
                                if (PileheadDrift > plDoc.m_dbMaxApproachDisp[i2, 3])
                                    plDoc.m_dbMaxApproachDisp[i2, 3] = PileheadDrift;
                                if (abut1foundDrift > plDoc.m_dbMaxAbutFoundDisp[i2, 3])
                                    plDoc.m_dbMaxAbutFoundDisp[i2, 3] = abut1foundDrift;
                            }
                            if (i == j1 - 1)
                            {
                                plDoc.m_dbResidualRelDeckAbutDisp[i2, 3] = PileheadDrift;
                                plDoc.m_dbResidualBearingDisp[i2, 3] = PileheadDrift;
                                plDoc.m_dbResidualApproachDisp[i2, 3] = PileheadDrift;
                                plDoc.m_dbResidualAbutFoundDisp[i2, 3] = abut1foundDrift;
                            }
                            // Second abutment: values 9-11 minus values 12-14, with foundation
                            // values 15-17, stored at indices 4-6 and the SRSS at 7. Here the
                            // relative deck-abutment entry counts only positive differences and
                            // uses the 1e-20 placeholder for zero or negative ones.
                            for (j = 0; j < 3; j++)
                            {
                                dbDisp[j] = dbStrainData[j + 9] - dbStrainData[j + 12];
                                if (i == 0)
                                {
                                    if (dbDisp[j] <= 0)
                                    {
                                        plDoc.m_dbMaxRelDeckAbutDisp[i2, j + 4] = (0.00000000000000000001);
                                    }
                                    else
                                    {
                                        plDoc.m_dbMaxRelDeckAbutDisp[i2, j + 4] = Math.Abs(dbDisp[j]);
                                    }
                                    plDoc.m_dbMaxBearingDisp[i2, j + 4] = Math.Abs(dbDisp[j]);
                                    plDoc.m_dbMaxApproachDisp[i2, j + 4] = Math.Abs(dbDisp[j]);
                                    plDoc.m_dbMaxAbutFoundDisp[i2, j + 4] = Math.Abs(dbStrainData[j + 15]);
                                }
                                else
                                {
                                    if (dbDisp[j] > 0)
                                    {
                                        if (Math.Abs(dbDisp[j]) > plDoc.m_dbMaxRelDeckAbutDisp[i2, j + 4])
                                            plDoc.m_dbMaxRelDeckAbutDisp[i2, j + 4] = Math.Abs(dbDisp[j]);
                                    }
                                    if (Math.Abs(dbDisp[j]) > plDoc.m_dbMaxBearingDisp[i2, j + 4])
                                        plDoc.m_dbMaxBearingDisp[i2, j + 4] = Math.Abs(dbDisp[j]);
                                    if (Math.Abs(dbDisp[j]) > plDoc.m_dbMaxApproachDisp[i2, j + 4])
                                        plDoc.m_dbMaxApproachDisp[i2, j + 4] = Math.Abs(dbDisp[j]);
                                    if (Math.Abs(dbStrainData[j + 15]) > plDoc.m_dbMaxAbutFoundDisp[i2, j + 4])
                                        plDoc.m_dbMaxAbutFoundDisp[i2, j + 4] = Math.Abs(dbStrainData[j + 15]);
                                }
                                if (i == j1 - 1)
                                {
                                    if (dbDisp[j] <= 0)
                                    {
                                        plDoc.m_dbResidualRelDeckAbutDisp[i2, j + 4] = (0.00000000000000000001);
                                    }
                                    else
                                    {
                                        plDoc.m_dbResidualRelDeckAbutDisp[i2, j + 4] = Math.Abs(dbDisp[j]);
                                    }
                                    plDoc.m_dbResidualBearingDisp[i2, j + 4] = Math.Abs(dbDisp[j]);
                                    plDoc.m_dbResidualApproachDisp[i2, j + 4] = Math.Abs(dbDisp[j]);
                                    plDoc.m_dbResidualAbutFoundDisp[i2, j + 4] = Math.Abs(dbStrainData[j + 15]);
                                }
                            }
                            // SRSS of the second abutment's first two relative components, and of
                            // foundation values 15 and 16.
                            PileheadDrift = Math.Sqrt(dbDisp[0] * dbDisp[0] + dbDisp[1] * dbDisp[1]);
                            double abut2foundDrift = Math.Sqrt(dbStrainData[15] * dbStrainData[15] + dbStrainData[16] * dbStrainData[16]);
                            if (i == 0)
                            {
                                plDoc.m_dbMaxRelDeckAbutDisp[i2, 7] = PileheadDrift;
                                plDoc.m_dbMaxBearingDisp[i2, 7] = PileheadDrift;
                                plDoc.m_dbMaxApproachDisp[i2, 7] = PileheadDrift;
                                plDoc.m_dbMaxAbutFoundDisp[i2, 7] = abut2foundDrift;
                            }
                            else
                            {
                                if (PileheadDrift > plDoc.m_dbMaxRelDeckAbutDisp[i2, 7])
                                    plDoc.m_dbMaxRelDeckAbutDisp[i2, 7] = PileheadDrift;
                                if (PileheadDrift > plDoc.m_dbMaxBearingDisp[i2, 7])
                                    plDoc.m_dbMaxBearingDisp[i2, 7] = PileheadDrift;
                                if (PileheadDrift > plDoc.m_dbMaxApproachDisp[i2, 7])
                                    plDoc.m_dbMaxApproachDisp[i2, 7] = PileheadDrift;
                                if (abut2foundDrift > plDoc.m_dbMaxAbutFoundDisp[i2, 7])
                                    plDoc.m_dbMaxAbutFoundDisp[i2, 7] = abut2foundDrift;
                            }
                            if (i == j1 - 1)
                            {
                                plDoc.m_dbResidualRelDeckAbutDisp[i2, 7] = PileheadDrift;
                                plDoc.m_dbResidualBearingDisp[i2, 7] = PileheadDrift;
                                plDoc.m_dbResidualApproachDisp[i2, 7] = PileheadDrift;
                                plDoc.m_dbResidualAbutFoundDisp[i2, 7] = abut2foundDrift;
                            }
                        }
                    }
                }
            }

            StreamWriter outputResDb = null;
            string[] strDmBuffer1 = new string[5];
            strDmBuffer1[0] = plDoc.m_strFileName;
            strDmBuffer1[1] = plDoc.m_strFileNameSfx;
            strDmBuffer1[2] = "\\";
            strDmBuffer1[3] = plDoc.m_strFileName;
            strDmBuffer1[4] = ".RD";
            string outputResDbName = String.Concat(strDmBuffer1);

            try
            {
                // Creating the writer replaces any existing .RD file. A failure returns false
                // before the summary counts below are rebuilt.
                outputResDb = new StreamWriter(outputResDbName);
            }
            catch
            {
                return false;
            }

            outputResDb.WriteLine("{0:d}", plDoc.m_intMultiMotion_numMotions);
            for (i = 0; i < plDoc.m_intMultiMotion_numMotions; i++)
                outputResDb.WriteLine("{0:d}", plDoc.m_intMultiMotion_runDone[i]);
            outputResDb.Close();

            // Comes FIRST in multi-motion output. Needed for formatted output below to print correct results summary
            plDoc.m_intBinFirstMotion = new int[plDoc.m_intMultiMotion_numMotions];
            // m_intNumActual counts motions that are selected and not marked -1. The new zeroed
            // array gets a 1 at the first such motion in each consecutive run of equal motion
            // names.
            plDoc.m_intNumActual = 0;
            bool isFirstMotion = true;
            for (i = 0; i < plDoc.m_intMultiMotion_numMotions; i++)
            {
                // For names A, A, B where the first A is marked -1, the flag stays set through
                // index 0, is used at index 1, and is set again at B, giving 0, 1, 1. Only
                // adjacent equal names form one run.
                if ((i == 0) || (i > 0 && plDoc.m_strArrMultiMotion_motionNames[i].CompareTo(plDoc.m_strArrMultiMotion_motionNames[(i - 1)]) != 0))
                {
                    isFirstMotion = true;
                }
                if (plDoc.m_intMultiMotionMotion_Selected[i] != 0 && plDoc.m_intMultiMotion_runDone[i] != -1)
                {
                    plDoc.m_intNumActual += 1;
                    if (isFirstMotion)
                    {
                        plDoc.m_intBinFirstMotion[i] = 1;
                        isFirstMotion = false;
                    }
                }
            }
            // Change back working directory
            Directory.SetCurrentDirectory(plDoc.m_strModelFolder);
            // The ready flag is set only after every file has been read and the .RD file written,
            // so any earlier false return makes a later call redo the whole read.
            plDoc.m_blMultiMotionOutputDataReady = true;
            return true;
        }
    }
}
