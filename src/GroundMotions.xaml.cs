/*
 * Computes ground-motion intensity measures for the motions described in plDoc. For each selected
 * motion it reads three acceleration component files from the motion's folder and derives a
 * horizontal resultant. CalculateMultiMotionIM loops over the motions and calls
 * CalculateSingleMotionIM for each. That method uses FindMotionComponents to order the files,
 * scales each series, integrates velocity and displacement by the trapezoid rule, and hands each
 * acceleration series to CalculateIntensityMeasures, which returns eleven measures. Those measures
 * include a linear oscillator response from cdm2 at period 1 with 5% damping; epp2 supplies an
 * elastic-plastic restoring force to cdm2 only when a positive yield value is given. plDoc must be
 * assigned before any calculation runs.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;


namespace OpenSeesPL
{
    public partial class GroundMotions : Window
    {
        public AnalysisEngine analysisEngine;
        public OpenSeesPLMainWindow mainWindow;
        /// <summary>
        /// Supplies the unit setting, scale factors, motion folders, point counts and time steps,
        /// and receives the result arrays.
        /// </summary>
        public OpenSeesPLDoc plDoc;

        public GroundMotions()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        //______________________________________________________________________
        public bool CalculateMultiMotionIM()
        {

            String Path;
            Path = "";
            int Unit;
            Unit = plDoc.m_intUnit;
            // Each result array has one row per motion and four columns: the two horizontal
            // components, the vertical one, then the horizontal resultant. The arrays are
            // reallocated on every call, and rows for unselected motions stay zero.
            plDoc.m_dbPGA = new double[plDoc.m_intMultiMotion_numMotions, 4];
            plDoc.m_dbPGV = new double[plDoc.m_intMultiMotion_numMotions, 4];
            plDoc.m_dbPGD = new double[plDoc.m_intMultiMotion_numMotions, 4];
            plDoc.m_dbSMD = new double[plDoc.m_intMultiMotion_numMotions, 4];
            plDoc.m_dbCAV = new double[plDoc.m_intMultiMotion_numMotions, 4];
            plDoc.m_dbAriasBracketed = new double[plDoc.m_intMultiMotion_numMotions, 4];
            plDoc.m_dbSa = new double[plDoc.m_intMultiMotion_numMotions, 4];
            plDoc.m_dbSv = new double[plDoc.m_intMultiMotion_numMotions, 4];
            plDoc.m_dbSd = new double[plDoc.m_intMultiMotion_numMotions, 4];
            plDoc.m_dbPSa = new double[plDoc.m_intMultiMotion_numMotions, 4];
            plDoc.m_dbPSv = new double[plDoc.m_intMultiMotion_numMotions, 4];

            int i, j;
            double[,] dbAcc = null;
            double[,] dbVel = null;
            double[,] dbDisp = null;
            double[,] dbIM = null;
            double timestep = 0;
            int points = 0;

            for (i = 0; i < plDoc.m_intMultiMotion_numMotions; i++)
            {
                if (plDoc.m_intMultiMotionMotion_Selected[i] != 0)
                {
                    timestep = plDoc.m_dbMultiMotionMotion_timeStep[i];
                    points = plDoc.m_intMultiMotionMotion_numOfPoints[i];
                    // Buffers are sized from each motion's own point count, so motions of
                    // different lengths are handled; dbIM holds 4 series by 11 measures.
                    dbAcc = new double[4, points];
                    dbVel = new double[4, points];
                    dbDisp = new double[4, points];
                    dbIM = new double[4, 11];

                    Path = plDoc.m_strArrMultiMotion_motionDirs[i];
                    CalculateSingleMotionIM(Path, points, timestep, ref dbAcc, ref dbVel, ref dbDisp, ref dbIM);
                    for (j = 0; j < 4; j++)
                    {
                        // Column j of each plDoc array takes one measure index from row j of dbIM,
                        // for example PGA from index 0 and pseudo-velocity from index 10.
                        plDoc.m_dbPGA[i, j] = dbIM[j, 0];
                        plDoc.m_dbPGV[i, j] = dbIM[j, 1];
                        plDoc.m_dbPGD[i, j] = dbIM[j, 2];
                        plDoc.m_dbSMD[i, j] = dbIM[j, 3];
                        plDoc.m_dbCAV[i, j] = dbIM[j, 4];
                        plDoc.m_dbAriasBracketed[i, j] = dbIM[j, 5];
                        plDoc.m_dbSa[i, j] = dbIM[j, 6];
                        plDoc.m_dbSv[i, j] = dbIM[j, 7];
                        plDoc.m_dbSd[i, j] = dbIM[j, 8];
                        plDoc.m_dbPSa[i, j] = dbIM[j, 9];
                        plDoc.m_dbPSv[i, j] = dbIM[j, 10];
                    }
                }
            }
            return true;
        }

        //_____________________________________________________________________________________
        public bool CalculateSingleMotionIM(string path, int numPoints, double timestep, ref double[,] dbAcc, ref double[,] dbVel, ref double[,] dbDisp, ref double[,] dbIM)
        {
            // Fills rows 0-2 of dbAcc, dbVel and dbDisp from the three files and row 3 with the
            // horizontal resultant, and fills dbIM with 11 measures per row. It returns false
            // after a message box if a file cannot be read or a line is not a number. Each file
            // needs at least numPoints lines, one value per line.
            String[] strMotionFiles;
            double[] dbGroundIM;
            double g;

            strMotionFiles = new String[3];
            dbGroundIM = new double[11];
            // Gravity is in cm/s² by default, or in/s² when the unit setting is 1. Acceleration
            // values are treated as multiples of g and multiplied by it when integrated.
            g = 980.6;
            if (plDoc.m_intUnit == 1)
                g = 386.4;
            FindMotionComponents(path, ref strMotionFiles);

            int i, j;
            double[] Acct, AccXt, AccYt, AccMagt, DispXt, DispYt, VelXt, VelYt, VelMagt, DispMagt;
            Acct = new double[numPoints];
            AccXt = new double[numPoints];
            AccYt = new double[numPoints];
            AccMagt = new double[numPoints];
            DispXt = new double[numPoints];
            DispYt = new double[numPoints];
            VelXt = new double[numPoints];
            VelYt = new double[numPoints];
            VelMagt = new double[numPoints];
            DispMagt = new double[numPoints];
            string[] strLines = null;
            string str = "";

            for (j = 0; j < 3; j++)
            {
                try
                {
                    // File order comes from FindMotionComponents: indices 0 and 1 are horizontal
                    // and index 2 is vertical.
                    strLines = File.ReadAllLines(strMotionFiles[j]);
                }
                catch (Exception ex)
                {
                    str = String.Format("Error in reading file: '{0}'", ex);
                    System.Windows.MessageBox.Show(str, "OpenSeesPL",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Question);
                    return false;
                }
                // A fresh array per component, so the series passed to CalculateIntensityMeasures
                // holds only this component.
                Acct = new double[numPoints];
                for (i = 0; i < numPoints; i++)
                {
                    try
                    {
                        Acct[i] = Convert.ToDouble(strLines[i]);
                    }
                    catch (Exception ex)
                    {
                        str = String.Format("Error in reading file: '{0}': Line: {1:d}", ex, i + 1);
                        System.Windows.MessageBox.Show(str, "OpenSeesPL",
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Question);
                        return false;
                    }
                    // Component 0 uses m_dbScaleFactor, component 1 the Y factor and component 2
                    // the Z factor. Scaling happens before any measure is computed, so every
                    // result reflects the scaled motion.
                    if (j == 0)
                        Acct[i] = Acct[i] * plDoc.m_dbScaleFactor;
                    else if (j == 1)
                        Acct[i] = Acct[i] * plDoc.m_dbScaleFactorY;
                    else
                        Acct[i] = Acct[i] * plDoc.m_dbScaleFactorZ;
                    // record east-west and north-south acc for the resultant motion
                    if (j == 0)
                        AccXt[i] = Acct[i];
                    else if (j == 1)
                        AccYt[i] = Acct[i];
                    dbAcc[j, i] = Acct[i];
                }
                // dbGroundIM is reused across calls; each call overwrites all 11 entries.
                CalculateIntensityMeasures(Acct, numPoints, timestep, ref dbGroundIM);
                for (i = 0; i < 11; i++)
                    dbIM[j, i] = dbGroundIM[i];
            }

            // to get resultant acc 
            for (i = 0; i < numPoints; i++)
            {
                // The horizontal vector magnitude, e.g. 0.3 and 0.4 give 0.5; the vertical
                // component is excluded.
                AccMagt[i] = Math.Sqrt(AccXt[i] * AccXt[i] + AccYt[i] * AccYt[i]);
                dbAcc[3, i] = AccMagt[i];
            }
            for (j = 0; j < 3; j++)
            {
                for (i = 1; i < numPoints; i++)
                {
                    // Trapezoid rule from rest: v[i] = v[i-1] + (a[i-1]+a[i])·dt·g/2. Index 0
                    // stays 0 because new arrays start zeroed.
                    dbVel[j, i] = dbVel[j, i - 1] + (dbAcc[j, i - 1] + dbAcc[j, i]) * timestep * g / 2;
                }
            }
            for (i = 1; i < numPoints; i++)
            {
                // The resultant velocity is the magnitude of separately integrated X and Y
                // velocities. Integrating the acceleration magnitude instead would give a series
                // that never decreases.
                VelXt[i] = VelXt[i - 1] + (AccXt[i - 1] + AccXt[i]) * timestep * g / 2;
                VelYt[i] = VelYt[i - 1] + (AccYt[i - 1] + AccYt[i]) * timestep * g / 2;
                VelMagt[i] = Math.Sqrt(VelXt[i] * VelXt[i] + VelYt[i] * VelYt[i]);
                dbVel[3, i] = VelMagt[i];
            }
            for (j = 0; j < 3; j++)
            {
                for (i = 1; i < numPoints; i++)
                {
                    // Displacement integrates velocity without the g factor, since velocity is
                    // already in length per time.
                    dbDisp[j, i] = dbDisp[j, i - 1] + (dbVel[j, i - 1] + dbVel[j, i]) * timestep / 2;
                }
            }
            // The peak resultant velocity is taken from VelMagt, not from the measures later
            // computed on AccMagt.
            dbGroundIM[1] = 0;
            for (i = 0; i < numPoints; i++)
            {
                if (Math.Abs(VelMagt[i]) > dbGroundIM[1])
                    dbGroundIM[1] = Math.Abs(VelMagt[i]);
                if (i > 0)
                {
                    DispXt[i] = DispXt[i - 1] + (VelXt[i - 1] + VelXt[i]) * timestep / 2;
                    DispYt[i] = DispYt[i - 1] + (VelYt[i - 1] + VelYt[i]) * timestep / 2;
                    DispMagt[i] = Math.Sqrt(DispXt[i] * DispXt[i] + DispYt[i] * DispYt[i]);
                    dbDisp[3, i] = DispMagt[i];
                }
            }
            dbGroundIM[2] = 0;
            for (i = 0; i < numPoints; i++)
                if (Math.Abs(DispMagt[i]) > dbGroundIM[2])
                    dbGroundIM[2] = Math.Abs(DispMagt[i]);

            // These peaks are saved because the next call overwrites dbGroundIM. They then replace
            // PGV and PGD in row 3, so that row uses vector-based peaks while its other measures
            // come from AccMagt.
            double resPGV = dbGroundIM[1];
            double resPGD = dbGroundIM[2];
            CalculateIntensityMeasures(AccMagt, numPoints, timestep, ref dbGroundIM);
            j = 3;
            for (i = 0; i < 11; i++)
                dbIM[j, i] = dbGroundIM[i];
            dbIM[j, 1] = resPGV;
            dbIM[j, 2] = resPGD;
            return true;
        }
        // ----------------------------------------------------------------
        // Calculate Intensity Measures
        // ----------------------------------------------------------------
        public bool CalculateIntensityMeasures(double[] Acc, int NumPoints, double Timestep, ref double[] IM)
        {
            // Fills IM[0..10] with peak acceleration, velocity and displacement, then the span
            // between the 5% and 95% energy points (stored as ModeFreq), CAV, the energy between
            // those points, and five spectral values. Acc is in units of g, and NumPoints must be
            // at least 1 because index 0 is read directly.
            int i;
            double MaxAcc, MaxVel, MaxDisp, ModeFreq, CAV;
            double[] Vel = new double[NumPoints];
            double[] Disp = new double[NumPoints];
            double[] Energy = new double[NumPoints];
            double pi, g;
            g = 980.6;
            pi = Math.Acos(-1.0);
            if (plDoc.m_intUnit == 1)
                g = 386.4;
            MaxAcc = 0.0;
            MaxVel = 0.0;
            MaxDisp = 0.0;
            CAV = 0.0;
            Vel[0] = 0;
            for (i = 0; i < NumPoints; i++)
            {
                if (Math.Abs(Acc[i]) > MaxAcc)
                    MaxAcc = Math.Abs(Acc[i]);
                if (i > 0)
                    Vel[i] = Vel[i - 1] + (Acc[i - 1] + Acc[i]) * Timestep * g / 2;
                // A rectangle sum of |a|·dt·g, so CAV grows at every nonzero sample and is in
                // velocity units.
                CAV = CAV + Math.Abs(Acc[i]) * Timestep * g;
            }
            Disp[0] = 0;
            for (i = 0; i < NumPoints; i++)
            {
                if (Math.Abs(Vel[i]) > MaxVel)
                    MaxVel = Math.Abs(Vel[i]);
                if (i > 0)
                    Disp[i] = Disp[i - 1] + (Vel[i - 1] + Vel[i]) * Timestep / 2;
            }
            for (i = 0; i < NumPoints; i++)
            {
                if (Math.Abs(Disp[i]) > MaxDisp)
                    MaxDisp = Math.Abs(Disp[i]);
            }
            // Cumulative sum of π/2·g·a²·dt (the g factors reduce to one), giving a non-decreasing
            // series whose last value is the total.
            Energy[0] = pi / 2 / g * Acc[0] * Acc[0] * Timestep * g * g;
            for (i = 1; i < NumPoints; i++)
                Energy[i] = Energy[i - 1] + pi / 2 / g * Acc[i] * Acc[i] * Timestep * g * g;
            double maxEnergy = Energy[NumPoints - 1];
            int ClipInit = 0;
            int ClipFin = NumPoints - 1;
            // ClipInit ends as the last index below 5% of the total and ClipFin as the first index
            // above 95%. For example, energies 0,1,5,9,10 give ClipInit 0 and ClipFin 4, a span of
            // 4·dt and a Den of 10.
            for (i = 0; i < NumPoints; i++)
            {
                if (Energy[i] < 0.05 * maxEnergy)
                    ClipInit = i;
                if (Energy[i] > 0.95 * maxEnergy && ClipFin == NumPoints - 1)
                    ClipFin = i;
            }
            ModeFreq = (ClipFin - ClipInit) * Timestep;
            // A near-zero total, as with an all-zero record, sets the span to 0 instead of the
            // full record length.
            if (Math.Abs(maxEnergy) < 1.0e-10)
                ModeFreq = 0;
            double Den = Energy[ClipFin] - Energy[ClipInit];

            // Only one period is evaluated: period 1, damping 0.05 and scale 1. An fy of -1
            // selects the linear branch in cdm2.
            int count = 1;
            double[] xRatio = new double[1];
            xRatio[0] = 1;
            double mu = 1;
            double eta = 0.05;
            double fy = -1;

            double[,] Sa = new double[1, 5];
            double[] max = new double[6];
            for (i = 0; i < count; i++)
            {
                cdm2(Acc, xRatio[i], Timestep, NumPoints, ref max, mu, eta, fy, g);
                // max[2] is the peak absolute acceleration, converted back to g; max[1] is the
                // peak relative velocity and max[0] the peak relative displacement.
                Sa[i, 0] = max[2] / g;
                Sa[i, 1] = max[1];
                Sa[i, 2] = max[0];
                // Pseudo-acceleration is Sd·(2π/T)²/g and pseudo-velocity is Sd·2π/T; for T 1 and
                // Sd 2 these are about 78.96/g and 12.57.
                Sa[i, 3] = max[0] * (2.0 * pi / xRatio[i]) * (2.0 * pi / xRatio[i]) / g;
                Sa[i, 4] = max[0] * (2.0 * pi / xRatio[i]);
            }

            IM[0] = MaxAcc; // PGA
            IM[1] = MaxVel; // PGV
            IM[2] = MaxDisp; // PGD
            IM[3] = ModeFreq;
            IM[4] = CAV;
            IM[5] = Den;
            IM[6] = Sa[0, 0];
            IM[7] = Sa[0, 1];
            IM[8] = Sa[0, 2];
            IM[9] = Sa[0, 3];//PSA
            IM[10] = Sa[0, 4];// PSV   
            return true;
        }

        //____________________________________________________________________________________
        public int cdm2(double[] Acc, double T, double dtin, int points, ref double[] max, double sf, double xi, double fy, double g)
        {
            // Integrates, per unit mass and by the central difference method, an oscillator of
            // period T and damping ratio xi under the ground acceleration scaled by sf. It writes
            // peak relative displacement, relative velocity and absolute acceleration to
            // max[0..2], and max[3..5] from the epp2 yield count and plastic sums. Always returns
            // 0.
            double omeg, c, k, mass, p, temp, alpha;
            int i;
            // V starts with two zero entries and each step writes one entry ahead, so the arrays
            // need points+2 slots.
            double[] V = new double[points + 2];
            double[] response = new double[points + 2];
            double[] response2 = new double[points + 2];

            int am = 0;
            double sigb = 0.0, ddeps = 0.0, yex = 0.0;
            double pplstr = 0.0, nplstr = 0.0, fr = 0.0;
            temp = Math.Acos(-1.0);
            // omeg is the squared circular frequency (2π/T)² and c is the damping term
            // 2·xi·(2π/T). For T 1 and xi 0.05 they are about 39.48 and 0.628.
            omeg = 4 * temp * temp / T / T;
            c = 4 * temp * xi / T;
            mass = fy / omeg;
            // p, k and alpha are the coefficients of u[i+1], u[i-1] and u[i] in the discrete
            // equation (u[i+1]-2u[i]+u[i-1])/dt² + c(u[i+1]-u[i-1])/(2dt) + omeg·u[i] = load, so
            // u[i+1] = (load - k·u[i-1] - alpha·u[i])/p.
            p = 1.0 / dtin / dtin + c / 2 / dtin;
            k = 1 / dtin / dtin - c / 2 / dtin;
            alpha = omeg - 2 / dtin / dtin;

            max[0] = 0;
            max[1] = 0;
            max[2] = 0;
            max[3] = 0;
            max[4] = 0;
            max[5] = 0;

            V[0] = 0;
            response[0] = 0.0;
            response2[0] = 0.0;
            V[1] = 0.0;
            for (i = 1; i <= points; i++)
            {
                double acc = 0, pt = 0;
                acc = Acc[i - 1];
                acc = acc * sf;
                // The effective load is minus the scaled ground acceleration, converted to length
                // units.
                acc = 0 - acc * g;
                if (fy < 0.0)
                {
                    pt = acc - k * V[i - 1] - alpha * V[i];
                }
                else
                {
                    // With a positive yield value the restoring force fr from epp2 replaces
                    // omeg·u, so only the -2/dt² part of alpha remains in the load.
                    epp2(fy, omeg, 0.0, ref ddeps, ref fr, ref sigb, ref am, ref V[i],
                                     ref yex, ref pplstr, ref nplstr);
                    pt = acc - k * V[i - 1] + 2 / dtin / dtin * V[i] - fr;
                }
                V[i + 1] = pt / p;
                response[i] = (V[i + 1] - V[i - 1]) / 2 / dtin;
                // The second difference minus the load is relative plus ground acceleration, which
                // is the absolute acceleration.
                response2[i] = (V[i + 1] - 2 * V[i] + V[i - 1]) / dtin / dtin - acc;
                if (Math.Abs(V[i + 1]) > max[0])
                    max[0] = Math.Abs(V[i + 1]);
                if (Math.Abs(response[i]) > max[1])
                    max[1] = Math.Abs(response[i]);
                if (Math.Abs(response2[i]) > max[2])
                    max[2] = Math.Abs(response2[i]);
            }
            max[3] = yex;
            max[4] = pplstr - nplstr;
            max[5] = (pplstr - nplstr) / mass;
            return (0);
        }
        //___________________________________________________________________
        private void epp2(double fy, double k, double alpha, ref double u1, ref double fr,
                         ref double sigb, ref int code, ref double u,
                         ref double yex, ref double pplstr, ref double nplstr)
        {
            // Updates the restoring force fr for a displacement step from u1 to u, with initial
            // stiffness k and post-yield stiffness alpha·k. code 0 means elastic and 1 yielding,
            // and sigb shifts the centre of the elastic range. yex counts yield onsets, while
            // pplstr and nplstr sum positive and negative plastic increments. u1 is set to u at
            // the end, so each call continues from the previous step.
            double ep;
            double diff;
            ep = alpha * k;
            diff = u - u1;
            // The elastic path is taken when elastic, or when yielding and the step runs against
            // fr - sigb, which means unloading.
            if (code == 0 || (code == 1 && (fr - sigb) * diff < 0))
            {
                double xi;
                if (diff > 0)
                {
                    // xi is the displacement left before the force reaches sigb ± fy in the step's
                    // direction.
                    xi = (fy + sigb - fr) / (k);
                }
                else if (diff < 0)
                {
                    xi = (-fy + sigb - fr) / (k);
                }
                else
                {
                    xi = (sigb - fr) / (k);
                }
                fr = fr + k * diff;
                code = 0;
                // If the step overshoots that bound, only the part beyond it uses the reduced
                // stiffness and counts as plastic.
                if (Math.Abs(diff) > Math.Abs(xi))
                {
                    fr = fr + (ep - k) * (diff - xi);
                    sigb = sigb + ep * (diff - xi);
                    code = 1;
                    if (diff > 0)
                    {
                        yex = yex + 1;
                        pplstr = pplstr + (diff - xi);
                    }
                    else if (diff < 0)
                    {
                        yex = yex + 1;
                        nplstr = nplstr + (diff - xi);
                    }
                }
            }
            else
            {
                // Still yielding in the same direction, so the whole step is plastic at stiffness
                // ep.
                fr = fr + ep * diff;
                sigb = sigb + ep * diff;
                code = 1;
                if (diff > 0)
                    pplstr = pplstr + diff;
                if (diff < 0)
                    nplstr = nplstr + diff;
            }
            u1 = u;
        }

        //____________________________________________________________________________________
        public bool FindMotionComponents(String path, ref String[] MotionFiles)
        {
            // Finds the three component files in the folder at path and writes them to MotionFiles
            // as first horizontal, second horizontal and vertical. Returns false with a message
            // box unless the folder holds exactly three .DATA and three .INFO files.
            String strName, strN, strE, str, Dir;
            int lenstrN, n;
            System.Collections.Specialized.StringCollection MotionFilesFinal =
                new System.Collections.Specialized.StringCollection();
            System.Collections.Specialized.StringCollection MotionFilesInfo =
                new System.Collections.Specialized.StringCollection();

            String stra = "";
            // The folder's last path segment is the record name that the file names are searched
            // for.
            n = path.LastIndexOf('\\');
            strName = path.Substring(n + 1);
            String[] files = System.IO.Directory.GetFiles(path);
            foreach (String file in files)
            {
                // The extension is compared case-insensitively, using the last five characters of
                // the name.
                stra = file.Substring(file.Length - 5).ToUpper();
                if (stra == ".INFO")
                    MotionFilesInfo.Add(file);
                else if (stra == ".DATA")
                    MotionFilesFinal.Add(file);
            }
            if (MotionFilesFinal.Count != 3 || MotionFilesInfo.Count != 3)
            {
                System.Windows.MessageBox.Show("Error in locating input motion files.", "OpenSeesPL",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            strN = "";
            strE = "";
            Dir = "";
            for (int k = 0; k < 3; k++)
            {
                stra = MotionFilesFinal[k];
                stra = stra.ToUpper();
                // A file is taken as vertical if its upper-cased name contains one of three
                // endings. The other two become horizontal in the order Directory.GetFiles returns
                // them, which is not guaranteed to be sorted.
                if (stra.IndexOf("UP.AT2.DATA") != -1 || stra.IndexOf("DWN.AT2.DATA") != -1 || stra.IndexOf("-V.AT2.DATA") != -1)
                    Dir = MotionFilesFinal[k];
                else if (strN == "")
                    strN = MotionFilesFinal[k];
                else
                    strE = MotionFilesFinal[k];
            }

            lenstrN = strName.Length;
            n = strN.LastIndexOf(strName);
            String strx;
            // Takes the three characters right after the record name in each horizontal file name.
            strx = strN.Substring(n + lenstrN, 3);
            n = strE.LastIndexOf(strName);
            String stry;
            stry = strE.Substring(n + lenstrN, 3);
            // When the first suffix contains a compass letter, both suffixes are parsed as
            // numbers, and a parse failure leaves them at 0. The files are swapped only when the
            // first value exceeds the second, which puts the smaller number at index 0.
            if (strx.ToUpper().IndexOfAny("EWNS".ToCharArray()) != -1)
            {
                double x = 0;
                double y = 0;
                try
                {
                    x = Convert.ToDouble(strx);
                    y = Convert.ToDouble(stry);
                }
                catch (Exception)
                {
                }
                if (x > y)
                {
                    str = strE;
                    strE = strN;
                    strN = str;
                }
            }
            MotionFiles[0] = strN;
            MotionFiles[1] = strE;
            MotionFiles[2] = Dir;
            return true;
        }
    }
}
