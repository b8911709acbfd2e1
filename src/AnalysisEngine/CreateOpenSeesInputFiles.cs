/*
 * Writes the OpenSees Tcl script for a 3D pile-ground model from the data held in plDoc. For base
 * shaking, it first prepares the input motion text files that the script reads.
 * CreateOpenSeesInputFiles sets the unit factors, writes or converts the motion files, opens
 * NAME.tcl and passes the writer to WriteTclFile. WriteTclFile emits, in order, the units, the
 * trace procedures, the soil nodes, materials, elements, boundaries and dashpots, the pile nodes,
 * the recorder node lists, the gravity stages, and then one modal, pushover or base-shaking stage.
 * The m_ fields carry state between these writers: the unit factors feed every writer, and the
 * element tag bases are chained, so each block and each recorder range depends on the block
 * written before it. The generated script keeps traceTot.txt and traceCurr.txt current so progress
 * windows can poll the run.
 */
using System;
using System.IO;
using System.Windows;

namespace OpenSeesPL
{
    /// <summary>
    /// Writes the OpenSees Tcl input file of the model (NAME.tcl in the current working folder)
    /// </summary>
    public partial class AnalysisEngine
    {
        // unit factors from the document's units to the units the Tcl script runs in
        private double m_dbFL;          // length (m / ft)
        private double m_dbFModulus;    // moduli (kPa / ksi)
        private double m_dbFPress;      // pressures, strengths (kPa / psi)
        private double m_dbFDen;        // mass density (ton/m^3 / pcf)
        private double m_dbFPerm;       // permeability, velocity (m/s / ft/s)
        private double m_dbFForce;      // force (kN / kip)
        private double m_dbFMoment;     // moment (kN-m / kip-ft)
        private double m_dbFMass;       // nodal mass (Mg / lbm)
        /// <summary>
        /// Gravity is 9.81 for SI documents and for English documents analysed in SI, and 386.4
        /// (in/s^2) for the in-kip-sec script. It is used for the soil body forces, the
        /// permeability conversion, the horizontal gravity and the rigid-base acceleration scaling.
        /// </summary>
        private double m_dbG;           // gravitational acceleration in Tcl units
        private double m_dbPa;          // atmospheric pressure in Tcl units

        /// <summary>
        /// Set in WritePileNodes to the number of middle nodes plus two per base dashpot, so beam
        /// tags are shifted past those tags. Example: m_intNumnp 500, no middle nodes, 10 dashpots
        /// gives offset 20, so beam index 0 becomes tag 500+0+1+20 = 521. It stays 0 until
        /// WritePileNodes runs.
        /// </summary>
        private int m_intBeamTagOffset; // beam node tag = mesh tag (m_intNumnp + beam index + 1) + offset
        /// <summary>
        /// Set to 4 for the u-p formulation (three displacements plus pore pressure) and 3
        /// otherwise; it is written as the -ndf of the soil model builder.
        /// </summary>
        private int m_intNdfSoil;
        /// <summary>
        /// True unless the document asks for the non-u-p formulation. It selects the u-p element
        /// types, the fourth (pore pressure) fix column and the extra 0.0 load component on u-p
        /// corner nodes.
        /// </summary>
        private bool m_blUP;
        private int m_intNumSoilNodes;  // corner nodes (+ 20-node middle nodes)
        /// <summary>
        /// Set by WriteSoilMaterials before WriteSoilElements loops over it. Soil elements are
        /// tagged 1 to this count, and the dashpot tag base starts right after it.
        /// </summary>
        private int m_intNumSoilEles;
        /// <summary>
        /// Filled by WritePileNodes in the node order the output side reads. It feeds $pileNodes
        /// and $pileOnlyNodes, the pile surface and base nodes of AbutNodes, and the base-node
        /// lookup of the rotational base springs.
        /// </summary>
        private int[] m_intPileNodeTags;
        /// <summary>
        /// Empty unless a pile group has a pier and either the cap is removed or pier elements
        /// exist; when the cap is removed, every entry is the pile head tag.
        /// </summary>
        private int[] m_intPierNodeTags;
        /// <summary>
        /// Element tag bases, each starting right after the previous block: dashpots after the soil
        /// elements, piles after two tags per dashpot, links after the piles, cap links after the
        /// links, and the pier after the cap links actually written. The recorders build their
        /// -eleRange arguments from these values, so they must be set before the recorders are
        /// written.
        /// </summary>
        private int m_intEleTagDashpot;
        private int m_intEleTagPile;
        private int m_intEleTagLink;
        private int m_intEleTagCapLink;
        private int m_intEleTagPier;

        /// <summary>
        /// Create the OpenSees input file (strFileName.tcl) for motion number num
        /// </summary>
        public bool CreateOpenSeesInputFiles(int num, String strFileName)
        {
            // The same base name becomes the Tcl variable $name, so every recorder file shares it;
            // for example, "run1" gives run1.tcl, run1.tim and run1.dg0.
            String tclFileName = strFileName + ".tcl";
            String tmpStr;

            // Every writer multiplies document values by these factors, so they must be set before
            // WriteTclFile runs.
            SetTclUnitFactors();

            // FEA type 2 (base shaking) builds the acc/vel text files and sets m_dbMotionDuration.
            // FEA type 3 (multiple motions) on an elastic bedrock only derives velocity files from
            // existing acc files. Either failure has already shown a message, and then no Tcl file
            // is written.
            if (plDoc.m_intFEAType == 2)
            {
                if (CreateBaseShakingMotionFiles() == false)
                {
                    return false;
                }
            }
            else if (plDoc.m_intFEAType == 3 && plDoc.m_intBedrock > 0)
            {
                if (CreateVelocityFiles() == false)
                {
                    return false;
                }
            }

            StreamWriter fp = null;
            // If the Tcl file cannot be created, the exception text is shown in a message box and
            // the method returns false before anything is written.
            try
            {
                fp = new StreamWriter(tclFileName, false);
            }
            catch (Exception E)
            {
                tmpStr = String.Format("Error in writing file: '{0}'", E);
                MessageBox.Show(tmpStr, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                return false;
            }

            // The product header goes in front of the script body.
            plDoc.WriteProductInfo(fp, tclFileName, "OpenSees input file for 3D pile-ground interaction");

            WriteTclFile(fp, num, strFileName);

            // Closing the writer flushes the whole script; only after this is the file complete on
            // disk.
            fp.Close();

            return true;
        }

        /// <summary>
        /// The whole script: model, stages, recorders and trace files
        /// </summary>
        public void WriteTclFile(StreamWriter fp, int num, String strFileName)
        {
            // A pile exists only when it is not removed and the run is not a shear-beam analysis.
            // This flag decides the pile nodes, the pile elements, the recorder node lists and the
            // run count.
            bool blShearBeam = plDoc.m_blShearBeamAnalysis;
            bool blPile = !plDoc.m_blRemovePileAndRigidLinks && !blShearBeam;

            fp.Write("# remove any existing old files so post-processing would not read wrong files\n");
            // traceStop.txt is deleted as well, since the multi-motion window creates it to stop a
            // run and a leftover copy would end the new base-shaking loop at its first step.
            fp.Write("file delete traceTot.txt traceCurr.txt traceStop.txt\n");
            fp.Write("wipe\n\n");

            // The unit block comes first because later lines of the script use $g and, in
            // in-kip-sec scripts, the unit variables.
            WriteTclUnits(fp);

            // Every recorder writes to $name.<extension>, so the output files are named after the
            // Tcl file.
            fp.Write("set name \"{0}\"\n", strFileName);
            fp.Write("set accGravity {0:g}  ;# acceleration of gravity\n", m_dbG);
            fp.Write("set pi 3.1415926535\n\n");

            // The trace procedures must be defined before any stage calls traceRun or traceCurr.
            WriteTraceProcs(fp);

            //
            // soil domain
            //
            m_blUP = !plDoc.m_blNonUPFormulation;
            // Middle nodes of 20-node u-p elements override this with -ndf 3 in WriteSoilNodes.
            m_intNdfSoil = m_blUP ? 4 : 3;

            fp.Write("#############################################################\n");
            fp.Write("# soil domain\n");
            fp.Write("model BasicBuilder -ndm 3 -ndf {0:d}\n\n", m_intNdfSoil);

            // Order matters. WriteSoilMaterials sets m_intNumSoilEles, which WriteSoilElements
            // loops over and which the next line turns into the dashpot tag base; the dashpots are
            // written after the boundary conditions.
            WriteSoilNodes(fp);
            WriteSoilMaterials(fp);
            WriteSoilElements(fp);
            // Example: 1000 soil elements put the first dashpot element at tag 1001.
            m_intEleTagDashpot = m_intNumSoilEles + 1;
            WriteSoilBoundaryConditions(fp);
            if (plDoc.m_intBedrock > 0)
            {
                WriteDashpots(fp);
            }

            //
            // pile structure nodes (the elements are added after the soil gravity stages)
            //
            if (blPile)
            {
                // Only the pile nodes are written here, so the recorder lists can name them. The
                // pile elements follow the soil gravity runs, or are written at once when no
                // gravity is applied.
                WritePileNodes(fp);
            }

            // Needs m_intPileNodeTags and m_intPierNodeTags from WritePileNodes when blPile is
            // true.
            WriteRecorderLists(fp, blPile);

            //
            // stages
            //
            int totalRunNo = GetTotalRunNumber(blPile);

            // WriteGravityStages adds the pile elements itself after the soil gravity runs.
            // Without gravity, the pile elements are added here, before the analysis stage.
            if (!plDoc.m_blNoGravityApplied)
            {
                WriteGravityStages(fp, blPile);
            }
            else if (blPile)
            {
                WritePileElements(fp);
            }

            fp.Write("#############################################################\n");
            fp.Write("# analysis stage\n");
            // The gravity analysis objects and recorders are dropped, and the time is reset to 0
            // with existing loads held constant, so the analysis stage starts its own time
            // history.
            fp.Write("wipeAnalysis\n");
            fp.Write("remove recorders\n");
            fp.Write("setTime 0.0\n");
            fp.Write("loadConst -time 0.0\n\n");

            // FEA type 1 is the eigenvalue analysis, 0 is the pushover, and the other types (2 and
            // 3) are base shaking.
            if (plDoc.m_intFEAType == 1)
            {
                WriteModalStage(fp, totalRunNo);
            }
            else
            {
                // With gravity and a pile, WriteGravityRecorders already records .coldispg and
                // .abutdg through the pile run. Otherwise these two files get a single record of
                // the state before shaking.
                if ((plDoc.m_blNoGravityApplied || !blPile) && plDoc.m_intFEAType == 3)
                {
                    // without gravity stages or without a pile the initial head and abutment-node displacements are recorded once here
                    int head = HeadNode(blPile);
                    fp.Write("set rg1 [recorder Node -file $name.coldispg -time -node {0:d} -dof 1 2 3 4 5 6 disp]\n", head);
                    fp.Write("set rg2 [recorder Node -file $name.abutdg -time -node {0} -dof 1 2 3 disp]\n", AbutNodes(blPile));
                    fp.Write("record\n");
                    fp.Write("remove recorder $rg1\n");
                    fp.Write("remove recorder $rg2\n");
                }
                // These recorders carry no -dT here. WriteBaseShakingStage replaces them with -dT
                // versions when an output interval is set.
                WriteOutputRecorders(fp, blPile, "");
                if (plDoc.m_intFEAType == 0)
                {
                    WritePushoverStage(fp, totalRunNo);
                }
                else
                {
                    WriteBaseShakingStage(fp, num, totalRunNo);
                }
            }

            fp.Write("\n");
            fp.Write("wipe  ;# flush output stream\n");
            // After the final wipe, the last time reached is written without the 0.99 cap of
            // traceCurr, so the progress display can reach 100 %.
            fp.Write("set fileId [open $tracefnameCurr \"w\"]\n");
            fp.Write("puts $fileId $traceLastTime\n");
            fp.Write("close $fileId\n");
        }

        #region units

        /// <summary>
        /// The SI document (unit 0) keeps every factor at 1, g at 9.81 and the atmospheric pressure
        /// at 101 kPa. An English document either converts to SI with the document's factors or
        /// runs in in-kip-sec. Example for in-kip-sec density: 120 pcf times 1/1000/1728/386.4
        /// gives about 1.797e-7 kip-s^2/in^4. Lengths and permeabilities are multiplied by 12 (ft
        /// to in), psi is turned into ksi by 0.001, and moments in kip-ft are multiplied by 12.
        /// </summary>
        private void SetTclUnitFactors()
        {
            m_dbFL = 1.0; m_dbFModulus = 1.0; m_dbFPress = 1.0; m_dbFDen = 1.0; m_dbFPerm = 1.0;
            m_dbFForce = 1.0; m_dbFMoment = 1.0; m_dbFMass = 1.0;
            m_dbG = 9.81;
            m_dbPa = 101.0;

            if (plDoc.m_intUnit == 1)
            {
                if (plDoc.m_blTclUseSI)
                {
                    m_dbFL = plDoc.ftTom;
                    m_dbFModulus = plDoc.ksiTokPa;
                    m_dbFPress = plDoc.psiTokPa;
                    m_dbFDen = plDoc.pcfToton_m3;
                    m_dbFPerm = plDoc.ftTom;
                    m_dbFForce = plDoc.kipTokN;
                    m_dbFMoment = plDoc.kipftTokNm;
                    m_dbFMass = plDoc.lbmToMg;
                }
                else
                {
                    // in, kip, sec
                    m_dbFL = 12.0;
                    m_dbFModulus = 1.0;
                    m_dbFPress = 0.001;
                    m_dbFDen = 1.0 / 1000.0 / 1728.0 / 386.4;
                    m_dbFPerm = 12.0;
                    m_dbFForce = 1.0;
                    m_dbFMoment = 12.0;
                    m_dbFMass = 1.0 / 1000.0 / 386.4;
                    m_dbG = 386.4;
                    m_dbPa = 101.0 * plDoc.kPaToksi;
                }
            }
        }

        /// <summary>
        /// An SI document only defines $g. An English document analysed in SI defines $g as 9.81.
        /// The in-kip-sec script defines its unit variables, with $g = 32.2 ft/s^2 expressed in
        /// inches. Both English cases then get the conversion factors as Tcl variables.
        /// </summary>
        private void WriteTclUnits(StreamWriter fp)
        {
            if (plDoc.m_intUnit == 0)
            {
                fp.Write("#SI units (m, s, KN, ton)\n");
                fp.Write("set g 9.81\n\n");
                return;
            }

            if (plDoc.m_blTclUseSI)
            {
                fp.Write("# the model is defined in English units and analysed in SI units (m, s, KN, ton)\n");
                fp.Write("set g 9.81\n");
            }
            else
            {
                fp.Write("# define UNITS ---------------------------------------------\n");
                fp.Write("set in 1.;              # define basic units -- output units\n");
                fp.Write("set kip 1.;              # define basic units -- output units\n");
                fp.Write("set sec 1.;             # define basic units -- output units\n");
                fp.Write("set ft [expr 12.*$in];          # define engineering units\n");
                fp.Write("set ft2 [expr $ft*$ft];                 \n");
                fp.Write("set ft4 [expr $ft2*$ft2]; \n");
                fp.Write("set ksi [expr $kip/pow($in,2)];\n");
                fp.Write("set psi [expr $ksi/1000.];\n");
                fp.Write("set lbf [expr $psi*$in*$in];                    # pounds force\n");
                fp.Write("set pcf [expr $lbf/pow($ft,3)];         # pounds per cubic foot\n");
                fp.Write("set psf [expr $lbf/pow($ft,2)];         # pounds per square foot\n");
                fp.Write("set in2 [expr $in*$in];                                 # inch^2\n");
                fp.Write("set in4 [expr $in*$in*$in*$in];                 # inch^4\n");
                fp.Write("set g [expr 32.2*$ft/pow($sec,2)];      # gravitational acceleration\n");
            }
            fp.Write("\n");
            // Each factor is written with six decimal places in exponent format. $lbsTokN is
            // derived as kipTokN / 1000.
            fp.Write("set psfTokPa   {0:e6}\n", plDoc.psfTokPa);
            fp.Write("set psiTokPa   {0:e6}\n", plDoc.psiTokPa);
            fp.Write("set ksiTokPa   {0:e6}\n", plDoc.ksiTokPa);
            fp.Write("set ftTom   {0:e6}\n", plDoc.ftTom);
            fp.Write("set inTom   {0:e6}\n", plDoc.inTom);
            fp.Write("set kipsTokN   {0:e6}\n", plDoc.kipTokN);
            fp.Write("set lbsTokN {0:e6}\n", plDoc.kipTokN / 1000.0);
            fp.Write("set kipsftTokNm   {0:e6}\n", plDoc.kipftTokNm);
            fp.Write("set pcfToton_m3   {0:e6}\n", plDoc.pcfToton_m3);
            fp.Write("\n");
        }

        #endregion

        #region trace files

        // traceTot.txt: "run number, total time of the run"; traceCurr.txt: time reached in the run.
        // Progress polls both (run 1 .. total run number); MultiProcessProgress (multiple motions)
        // polls run 1 (own weight) and run 2 (base shaking) and stops a run through traceStop.txt.
        private void WriteTraceProcs(StreamWriter fp)
        {
            fp.Write("#create trace file for progress bar display\n");
            fp.Write("set tracefnameTot \"traceTot.txt\"\n");
            fp.Write("set tracefnameCurr \"traceCurr.txt\"\n");
            fp.Write("set tracefnameStop \"traceStop.txt\"\n");
            // traceRun stores the run's total in the globals used by traceCurr and by the final
            // trace after wipe, resets traceLastTime, writes "runNo total" to traceTot.txt and
            // resets traceCurr.txt to 0.
            fp.Write("proc traceRun {runNo totTime} {\n");
            fp.Write("    global tracefnameTot tracefnameCurr traceTotTime traceLastTime\n");
            fp.Write("    set traceTotTime $totTime\n");
            fp.Write("    set traceLastTime 0\n");
            fp.Write("    set fileId [open $tracefnameTot \"w\"]\n");
            fp.Write("    puts $fileId \"$runNo $totTime\"\n");
            fp.Write("    close $fileId\n");
            fp.Write("    set fileId [open $tracefnameCurr \"w\"]\n");
            fp.Write("    puts $fileId 0\n");
            fp.Write("    close $fileId\n");
            fp.Write("}\n");
            fp.Write("# the time reached stays under 99 % of the run until the final trace after wipe\n");
            // Example: with a total of 20 and a current time of 20.0, traceCurr.txt gets 19.8. The
            // uncapped value is written only once, after the final wipe in WriteTclFile.
            fp.Write("proc traceCurr {currTime} {\n");
            fp.Write("    global tracefnameCurr traceTotTime traceLastTime\n");
            fp.Write("    set traceLastTime $currTime\n");
            fp.Write("    set fileId [open $tracefnameCurr \"w\"]\n");
            fp.Write("    puts $fileId [expr {min($currTime, 0.99*$traceTotTime)}]\n");
            fp.Write("    close $fileId\n");
            fp.Write("}\n\n");
        }

        /// <summary>
        /// Without gravity the analysis stage is the only run. Otherwise the runs are elastic
        /// gravity, soil gravity, the pile stage (with a pile only) and the analysis, plus one for
        /// horizontal gravity. Example: a pile and an inclined model give 5, and the analysis stage
        /// is reported as run 5.
        /// </summary>
        private int GetTotalRunNumber(bool blPile)
        {
            if (plDoc.m_blNoGravityApplied)
                return 1;
            int total = blPile ? 4 : 3;
            if (HasHorizontalGravity())
                total++;
            return total;
        }

        private bool HasHorizontalGravity()
        {
            // The inclination (in degrees, as WriteGravityStages converts it) must differ from 0
            // by more than 1e-6, and at least one horizontal-gravity step count must be positive.
            return Math.Abs(plDoc.m_dbModelInclination) > 0.000001 &&
                plDoc.m_intOSanalyzeNum_HoriGrav1 + plDoc.m_intOSanalyzeNum_HoriGrav2 > 0;
        }

        // run number written to traceTot.txt: the multi-motion window knows two runs only
        private int TraceRunNumber(int runNo, int totalRunNo)
        {
            // In a multi-motion run with threads, every gravity run reports 1 and only the last
            // run reports 2. Example: total 4 maps runs 1, 2 and 3 to 1 and run 4 to 2.
            if (plDoc.m_intFEAType == 3 && plDoc.m_intMultiMotion_numOfThreads >= 1)
            {
                return (runNo == totalRunNo) ? 2 : 1;
            }
            return runNo;
        }

        #endregion

        #region soil domain

        /// <summary>
        /// The shear-beam mesh takes its corner count from the row count of its coordinate array;
        /// the full mesh uses m_intNumnp.
        /// </summary>
        private int NumCornerNodes()
        {
            if (plDoc.m_blShearBeamAnalysis)
                return plDoc.m_dbShearBeamCoor.GetLength(0);
            return plDoc.m_intNumnp;
        }

        /// <summary>
        /// Middle nodes exist only for element type 1 (20-node bricks). They are numbered directly
        /// after the corner nodes.
        /// </summary>
        private int NumMiddleNodes()
        {
            if (plDoc.m_intElement94 != 1)
                return 0;
            if (plDoc.m_blShearBeamAnalysis)
                return plDoc.m_intShearBeamNumnp9N;
            return plDoc.m_intNumnp9N;
        }

        /// <summary>
        /// Tags are 1-based. Tags up to the corner count index the corner array; higher tags index
        /// the middle-node array. Example: 500 corner nodes and tag 503 read row 2 of the
        /// middle-node array. The coordinates stay in document units.
        /// </summary>
        private void GetSoilNodeCoor(int tag, double[] xyz)
        {
            int nc = NumCornerNodes();
            double[,] coor = plDoc.m_blShearBeamAnalysis ? plDoc.m_dbShearBeamCoor : plDoc.m_dbCoor;
            double[,] coor9N = plDoc.m_blShearBeamAnalysis ? plDoc.m_dbShearBeamCoor9N : plDoc.m_dbCoor9N;
            for (int k = 0; k < 3; k++)
            {
                if (tag <= nc)
                    xyz[k] = coor[tag - 1, k];
                else
                    xyz[k] = coor9N[tag - nc - 1, k];
            }
        }

        /// <summary>
        /// The 20-node connectivity is used with element type 1 and the 8-node one otherwise, for
        /// both the shear-beam and the full mesh.
        /// </summary>
        private int[,] SoilConnectivity()
        {
            if (plDoc.m_blShearBeamAnalysis)
                return (plDoc.m_intElement94 == 1) ? plDoc.m_intShearBeamConn9N : plDoc.m_intShearBeamConn;
            return (plDoc.m_intElement94 == 1) ? plDoc.m_intConn9N : plDoc.m_intConn;
        }

        /// <summary>
        /// ele is 0-based, while the script's element tag is ele + 1.
        /// </summary>
        private int SoilMaterialID(int ele)
        {
            if (plDoc.m_blShearBeamAnalysis)
                return plDoc.m_intShearBeamMat[ele];
            return plDoc.m_intMat[ele];
        }

        /// <summary>
        /// Also fixes m_intNumSoilNodes, which WritePushoverStage uses to tell soil nodes from beam
        /// nodes. Coordinates are scaled to Tcl length units here.
        /// </summary>
        private void WriteSoilNodes(StreamWriter fp)
        {
            int nc = NumCornerNodes();
            int n9 = NumMiddleNodes();
            double[] xyz = new double[3];
            m_intNumSoilNodes = nc + n9;

            fp.Write("# soil nodes\n");
            for (int i = 1; i <= nc + n9; i++)
            {
                GetSoilNodeCoor(i, xyz);
                // Only middle nodes take this branch. Corner nodes use the builder's ndf, which is
                // 4 in u-p.
                if (m_blUP && i > nc)
                {
                    // 20_8_BrickUP: pore pressure at the corner nodes only
                    fp.Write("node {0,8:d} {1,15:e6} {2,15:e6} {3,15:e6} -ndf 3\n", i,
                        xyz[0] * m_dbFL, xyz[1] * m_dbFL, xyz[2] * m_dbFL);
                }
                else
                {
                    fp.Write("node {0,8:d} {1,15:e6} {2,15:e6} {3,15:e6}\n", i,
                        xyz[0] * m_dbFL, xyz[1] * m_dbFL, xyz[2] * m_dbFL);
                }
            }
            fp.Write("\n");
        }

        // the soil model and the index of its parameters for a material ID of the mesh
        private void GetSoilType(int matID, out int soilType, out int loc)
        {
            // IDs 1 to 100 are soil layers with parameter index ID-1; for example, ID 5 reads
            // m_intSoilLayerTypes[4] with loc 4. IDs 101, 102 and 103 are the pile zone, the
            // interfacing layer and the outermost zone. Every other ID, including 104, falls to
            // the piled-raft zone.
            if (matID >= 1 && matID <= 100)
            {
                soilType = plDoc.m_intSoilLayerTypes[matID - 1];
                loc = matID - 1;
            }
            else if (matID == 101)
            {
                soilType = plDoc.m_intPileAreaSoilType;
                loc = plDoc.m_intPileZoneMatLoc;
            }
            else if (matID == 102)
            {
                soilType = plDoc.m_intInterfacingLayerSoilType;
                loc = plDoc.m_intInterfacingLayerMatLoc;
            }
            else if (matID == 103)
            {
                soilType = plDoc.m_intOutermostZoneSoilType;
                loc = plDoc.m_intOutermostZoneMatLoc;
            }
            else
            {
                soilType = plDoc.m_intPiledRaftSoilLayerType;
                loc = plDoc.m_intPiledRaftZoneMatLoc;
            }
        }

        // mass density, fluid mass density, fluid bulk modulus, horizontal and vertical permeability of soil element ele (Tcl units)
        private void GetSoilFluidProperties(int ele, out double rho, out double rhoF, out double bulkF, out double permH, out double permV)
        {
            int t, loc;
            GetSoilType(SoilMaterialID(ele), out t, out loc);

            // The density comes from the per-element array that WriteSoilMaterials refreshes
            // through eleMassDensity before any material or element line is written.
            rho = plDoc.m_dbEleMassDensity[ele] * m_dbFDen;
            permH = plDoc.m_dbEleHoriPerm[ele];
            permV = plDoc.m_dbEleVertPerm[ele];
            rhoF = 1.0; bulkF = 2.2e6;
            // The defaults are 1.0 ton/m^3 and 2.2e6 kPa, turned into pcf and ksi for English
            // documents, so every branch below is in document units before the Tcl factors are
            // applied. Soil types 18, 20 and 22 replace them with their own fluid values.
            if (plDoc.m_intUnit == 1) { rhoF *= plDoc.ton_m3Topcf; bulkF *= plDoc.kPaToksi; }
            if (t == 18)
            {
                rhoF = plDoc.m_USand1A_FluidRho[loc]; bulkF = plDoc.m_USand1A_FluidBulk[loc];
            }
            else if (t == 20)
            {
                rhoF = plDoc.m_UClay1_FluidRho[loc]; bulkF = plDoc.m_UClay1_FluidBulk[loc];
            }
            else if (t == 22)
            {
                rhoF = plDoc.m_USand2A_FluidRho[loc]; bulkF = plDoc.m_USand2A_FluidBulk[loc];
            }

            // rhoF must already be in Tcl units here, because the permeability division below uses
            // it. SI example: k = 1e-5 m/s with rhoF 1.0 and g 9.81 gives 1e-5/9.81 ≈ 1.02e-6.
            rhoF *= m_dbFDen;
            // fluid bulk modulus: kPa (SI), ksi (English)
            bulkF *= m_dbFModulus;
            // permeability k [length/s] -> k/(rhoF g) as OpenSees u-p elements take it
            permH = permH * m_dbFPerm / (m_dbG * rhoF);
            permV = permV * m_dbFPerm / (m_dbG * rhoF);
        }

        /// <summary>
        /// Writes one nDMaterial per material ID in use, with the material tag equal to the ID, so
        /// each soil element can refer to its own ID.
        /// </summary>
        private void WriteSoilMaterials(StreamWriter fp)
        {
            int numEles = plDoc.m_blShearBeamAnalysis ? plDoc.m_intShearBeamConn.GetLength(0) : plDoc.m_intNumel;
            m_intNumSoilEles = numEles;
            // Walking the elements backwards leaves first[id] at the lowest element using that ID,
            // stored 1-based so 0 means unused. Example: elements 3 and 7 (0-based) with ID 2 end
            // with first[2] = 4. IDs outside 1..104 get no material line.
            int[] first = new int[105];    // first element (1-based) of each material ID
            for (int i = numEles - 1; i >= 0; i--)
            {
                int id = SoilMaterialID(i);
                if (id >= 1 && id <= 104) first[id] = i + 1;
            }
            // Called before any material or element line is written; both read m_dbEleMassDensity
            // afterwards.
            plDoc.eleMassDensity();

            fp.Write("# soil materials\n");
            for (int id = 1; id <= 104; id++)
            {
                // The material's density and fluid values come from the first element that uses
                // the ID.
                if (first[id] > 0) WriteSoilMaterial(fp, id, first[id] - 1);
            }
            fp.Write("\n");
        }

        /// <summary>
        /// Writes the user's backbone points only when the curve is activated, non-blank, converts
        /// successfully and yields a positive count. Otherwise it writes the number of yield
        /// surfaces in the same position. No newline is added, so callers finish the line.
        /// </summary>
        private void WriteBackbone(StreamWriter fp, bool activate, string curve, int nys)
        {
            double[] pts = null;
            int n = 0;
            if (activate && curve != null && curve.Trim().Length > 0 && plDoc.ConvertStringToNumbers(curve, 2, ref n, ref pts) && n > 0)
                OpenSeesPLDoc.WriteBackboneCurve(fp, n, pts);
            else
                fp.Write(" {0:d}", nys);
        }

        private void WriteSoilMaterial(StreamWriter fp, int id, int ele)
        {
            int t, loc;
            GetSoilType(id, out t, out loc);
            bool en = plDoc.m_intUnit == 1;
            double rho, rhoF, bulkF, permH, permV;
            GetSoilFluidProperties(ele, out rho, out rhoF, out bulkF, out permH, out permV);

            // The global elastic material replaces every soil model. Poisson's ratio comes from
            // K0, and the shear and bulk moduli come from E. Example: K0 0.5 gives nu 1/3; with E
            // 30000, G = 30000/(2·4/3) = 11250 and B = 30000/(3·1/3) = 30000.
            if (plDoc.m_blGlobalElasticMat)
            {
                // one elastic material (E, Poisson's ratio from K0) for the whole soil domain: a multi-yield
                // material kept in its elastic stage (7 stress columns)
                double nu = plDoc.m_dbGlobalK0 / (1.0 + plDoc.m_dbGlobalK0);
                double E = plDoc.m_dbGlobalE * m_dbFModulus;
                fp.Write("nDMaterial PressureIndependMultiYield {0:d} 3 {1:e6} {2:e6} {3:e6} {4:e6} 0.1\n", id,
                    rho, E / (2.0 * (1.0 + nu)), E / (3.0 * (1.0 - 2.0 * nu)), E);
                return;
            }

            // fM scales moduli and fP scales pressures and strengths; the other arguments (angles,
            // ratios, counts) are unit-free.
            double fM = m_dbFModulus, fP = m_dbFPress;
            // Built-in sands use types 0 to 14 as the direct index of the built-in arrays. English
            // documents read the En arrays for G, B, the reference pressure and y1. Rmax is
            // entered in percent, so 10 becomes 0.1.
            if (t < 15)
            {
                // built-in sand (PressureDependMultiYield)
                double G = en ? plDoc.m_dbBuildIn_GEn[t] : plDoc.m_dbBuildIn_G[t];
                double B = en ? plDoc.m_dbBuildIn_BEn[t] : plDoc.m_dbBuildIn_B[t];
                double refP = en ? plDoc.m_dbBuildIn_ref_pressEn[t] : plDoc.m_dbBuildIn_ref_press[t];
                double y1 = en ? plDoc.m_dbBuildIn_y1En[t] : plDoc.m_dbBuildIn_y1[t];
                fp.Write("nDMaterial PressureDependMultiYield {0:d} 3 {1:e6} {2:e6} {3:e6} {4:g} {5:g} {6:e6} {7:g} \\\n", id,
                    rho, G * fM, B * fM, plDoc.m_dbBuildIn_friction_angle[t], plDoc.m_dbBuildIn_rmax[t] / 100.0,
                    refP * fP, plDoc.m_dbBuildIn_press_depend_coeff[t]);
                fp.Write("    {0:g} {1:g} {2:g} {3:g} {4:e6} {5:g} {6:g} {7:d} \\\n",
                    plDoc.m_dbBuildIn_PT_angle[t], plDoc.m_dbBuildIn_c1[t], plDoc.m_dbBuildIn_d1[t], plDoc.m_dbBuildIn_d2[t],
                    y1 * fP, plDoc.m_dbBuildIn_y2[t], plDoc.m_dbBuildIn_y3[t], plDoc.m_dbBuildIn_NYS[t]);
                // The last line carries the void ratio, four constants, the atmospheric pressure
                // in Tcl units and the cohesion.
                fp.Write("    {0:g} 0.9 0.02 0.7 {1:g} {2:e6}\n", plDoc.m_dbBuildIn_e[t], m_dbPa, plDoc.m_builtinSand_Cohesion[t] * fP);
            }
            else if (t < 18)
            {
                // built-in clay (PressureIndependMultiYield)
                int c = t - 15;
                // Built-in clays are types 15 to 17, read at index t-15 (0 to 2), with English
                // arrays for G, B, the reference pressure and the cohesion.
                double G = en ? plDoc.m_dbBuildIn_GEn2[c] : plDoc.m_dbBuildIn_G2[c];
                double B = en ? plDoc.m_dbBuildIn_BEn2[c] : plDoc.m_dbBuildIn_B2[c];
                double refP = en ? plDoc.m_dbBuildIn_ref_pressEn2[c] : plDoc.m_dbBuildIn_ref_press2[c];
                double coh = en ? plDoc.m_dbBuildIn_cohesionEn[c] : plDoc.m_dbBuildIn_cohesion[c];
                fp.Write("nDMaterial PressureIndependMultiYield {0:d} 3 {1:e6} {2:e6} {3:e6} {4:e6} {5:g} {6:g} {7:e6} {8:g} {9:d}\n", id,
                    rho, G * fM, B * fM, coh * fP, plDoc.m_dbBuildIn_rmax2[c] / 100.0, plDoc.m_dbBuildIn_friction_angle2[c],
                    refP * fP, plDoc.m_dbBuildIn_press_depend_coeff2[c], plDoc.m_dbBuildIn_NYS2[c]);
            }
            else if (t == 18)
            {
                // U-Sand1A
                fp.Write("nDMaterial PressureDependMultiYield {0:d} 3 {1:e6} {2:e6} {3:e6} {4:g} {5:g} {6:e6} {7:g} \\\n", id,
                    rho, plDoc.m_USand1A_Gmax[loc] * fM, plDoc.m_USand1A_Bmax[loc] * fM, plDoc.m_USand1A_FrictionAngle[loc],
                    plDoc.m_USand1A_Rmax[loc] / 100.0, plDoc.m_USand1A_RefPress[loc] * fP, plDoc.m_USand1A_PressDependCoeff[loc]);
                // No newline here: WriteBackbone appends the yield-surface count or the curve, and
                // the next write continues with a line break.
                fp.Write("    {0:g} {1:g} {2:g} {3:g} {4:e6} {5:g} {6:g}", plDoc.m_USand1A_PTAngle[loc],
                    plDoc.m_USand1A_c1[loc], plDoc.m_USand1A_d1[loc], plDoc.m_USand1A_d2[loc],
                    plDoc.m_USand1A_y1[loc] * fP, plDoc.m_USand1A_y2[loc], plDoc.m_USand1A_y3[loc]);
                WriteBackbone(fp, plDoc.m_USand1A_ActivateUBackbone[loc], plDoc.m_USand1A_ModulusReductionCurve[loc], plDoc.m_USand1A_NYS[loc]);
                fp.Write(" \\\n    0.6 0.9 0.02 0.7 {0:g} {1:e6}\n", m_dbPa, plDoc.m_USand1A_Cohesion[loc] * fP);
            }
            else if (t == 19 || t == 23)
            {
                // U-Sand1B (PressureDependMultiYield) and U-Sand2B (PressureDependMultiYield02), given by Vs:
                // no phase transformation (85 deg) and no dilatancy
                if (t == 19)
                {
                    fp.Write("nDMaterial PressureDependMultiYield {0:d} 3 {1:e6} {2:e6} {3:e6} {4:g} {5:g} {6:e6} {7:g} \\\n", id,
                        rho, plDoc.m_USand1B_Gmax[loc] * fM, plDoc.m_USand1B_Bmax[loc] * fM, plDoc.m_USand1B_FrictionAngle[loc],
                        plDoc.m_USand1B_Rmax[loc] / 100.0, plDoc.m_USand1B_RefPress[loc] * fP, plDoc.m_USand1B_PressDependCoeff[loc]);
                    // Apart from the yield-surface count, the second line is fixed, so this
                    // material takes only moduli, friction angle, Rmax, reference pressure and
                    // pressure coefficient from the document.
                    fp.Write("    85 0 0 0 0 0 0 {0:d} \\\n", plDoc.m_USand1B_NYS[loc]);
                    fp.Write("    0.6 0.9 0.02 0.7 {0:g} {1:e6}\n", m_dbPa, plDoc.m_USand1B_Cohesion[loc] * fP);
                }
                else
                {
                    fp.Write("nDMaterial PressureDependMultiYield02 {0:d} 3 {1:e6} {2:e6} {3:e6} {4:g} {5:g} {6:e6} {7:g} \\\n", id,
                        rho, plDoc.m_USand2B_Gmax[loc] * fM, plDoc.m_USand2B_Bmax[loc] * fM, plDoc.m_USand2B_FrictionAngle[loc],
                        plDoc.m_USand2B_Rmax[loc] / 100.0, plDoc.m_USand2B_RefPress[loc] * fP, plDoc.m_USand2B_PressDependCoeff[loc]);
                    // The PressureDependMultiYield02 layout has two fewer values here than the
                    // line of type 19, followed by its own fixed constants on the last line.
                    fp.Write("    85 0 0 0 0 {0:d} \\\n", plDoc.m_USand2B_NYS[loc]);
                    fp.Write("    5.0 3.0 1.0 0.0 0.6 0.9 0.02 0.7 {0:g} {1:e6}\n", m_dbPa, plDoc.m_USand2B_Cohesion[loc] * fP);
                }
            }
            else if (t == 20)
            {
                // U-Clay1
                fp.Write("nDMaterial PressureIndependMultiYield {0:d} 3 {1:e6} {2:e6} {3:e6} {4:e6} {5:g} {6:g} {7:e6} {8:g}", id,
                    rho, plDoc.m_UClay1_Gmax[loc] * fM, plDoc.m_UClay1_Bmax[loc] * fM, plDoc.m_UClay1_Cohesion[loc] * fP,
                    plDoc.m_UClay1_Rmax[loc] / 100.0, plDoc.m_UClay1_FrictionAngle[loc], plDoc.m_UClay1_RefPress[loc] * fP,
                    plDoc.m_UClay1_PressDependCoeff[loc]);
                // The line is still open after the pressure coefficient: the backbone or
                // yield-surface count ends it, and the next write adds the newline.
                WriteBackbone(fp, plDoc.m_UClay1_ActivateUBackbone[loc], plDoc.m_UClay1_ModulusReductionCurve[loc], plDoc.m_UClay1_NYS[loc]);
                fp.Write("\n");
            }
            else if (t == 21)
            {
                // U-Clay2, given by Vs
                fp.Write("nDMaterial PressureIndependMultiYield {0:d} 3 {1:e6} {2:e6} {3:e6} {4:e6} {5:g} 0 {6:g} 0 {7:d}\n", id,
                    rho, plDoc.m_UClay2_Gmax[loc] * fM, plDoc.m_UClay2_Bmax[loc] * fM, plDoc.m_UClay2_Cohesion[loc] * fP,
                    plDoc.m_UClay2_Rmax[loc] / 100.0, 100.0 * m_dbPa / 101.0, plDoc.m_UClay2_NYS[loc]);
            }
            else
            {
                // U-Sand2A (PressureDependMultiYield02; PressureDependMultiYield02Res with the advanced parameters)
                fp.Write("nDMaterial {8} {0:d} 3 {1:e6} {2:e6} {3:e6} {4:g} {5:g} {6:e6} {7:g} \\\n", id,
                    rho, plDoc.m_USand2A_Gmax[loc] * fM, plDoc.m_USand2A_Bmax[loc] * fM, plDoc.m_USand2A_FrictionAngle[loc],
                    plDoc.m_USand2A_Rmax[loc] / 100.0, plDoc.m_USand2A_RefPress[loc] * fP, plDoc.m_USand2A_PressDependCoeff[loc],
                    plDoc.m_USand2A_Advanced[loc] ? "PressureDependMultiYield02Res" : "PressureDependMultiYield02");
                // Any type not matched above (22 or higher) is written as U-Sand2A. c2 and d2
                // follow on the next line after the backbone.
                fp.Write("    {0:g} {1:g} {2:g} {3:g} {4:g}", plDoc.m_USand2A_PTAngle[loc],
                    plDoc.m_USand2A_c1[loc], plDoc.m_USand2A_c3[loc], plDoc.m_USand2A_d1[loc], plDoc.m_USand2A_d3[loc]);
                WriteBackbone(fp, plDoc.m_USand2A_ActivateUBackbone[loc], plDoc.m_USand2A_ModulusReductionCurve[loc], plDoc.m_USand2A_NYS[loc]);
                fp.Write(" \\\n    {0:g} {1:g} 1.0 0.0 0.6 0.9 0.02 0.7 {2:g} {3:e6}", plDoc.m_USand2A_c2[loc], plDoc.m_USand2A_d2[loc],
                    m_dbPa, plDoc.m_USand2A_Cohesion[loc] * fP);
                // The Res variant takes five more values at the end of the same line; the
                // contraction rule is written as 1 or 0.
                if (plDoc.m_USand2A_Advanced[loc])
                {
                    // dTmax vVucetic cRule peakShear residualShear
                    fp.Write(" {0:d} {1:g} {2:d} {3:e6} {4:e6}", plDoc.m_USand2A_AdvancedPar_dTmax[loc], plDoc.m_USand2A_AdvancedPar_vVucetic[loc],
                        plDoc.m_USand2A_AdvancedPar_ContractionRule2[loc] ? 1 : 0, plDoc.m_USand2A_AdvancedPar_peakShear[loc] * fP,
                        plDoc.m_USand2A_AdvancedPar_ResidualShear[loc] * fP);
                }
                fp.Write("\n");
            }
        }

        /// <summary>
        /// Every soil element gets tag i+1, its connectivity row and its own material ID, so the ID
        /// must have a material from WriteSoilMaterials. The element type is 20-node for type 1,
        /// bbar for type 2 and standard otherwise, each in its u-p form when m_blUP is set.
        /// </summary>
        private void WriteSoilElements(StreamWriter fp)
        {
            int[,] conn = SoilConnectivity();
            int nen = (plDoc.m_intElement94 == 1) ? 20 : 8;
            double rho, rhoF, bulkF, permH, permV;

            fp.Write("# soil elements\n");
            // The loop bound comes from WriteSoilMaterials, which must run first.
            for (int i = 0; i < m_intNumSoilEles; i++)
            {
                int id = SoilMaterialID(i);
                GetSoilFluidProperties(i, out rho, out rhoF, out bulkF, out permH, out permV);

                string eleType;
                if (plDoc.m_intElement94 == 1)
                    eleType = m_blUP ? "20_8_BrickUP" : "20NodeBrick";
                else if (plDoc.m_intElement94 == 2)
                    eleType = m_blUP ? "bbarBrickUP" : "bbarBrick";
                else
                    eleType = m_blUP ? "brickUP" : "stdBrick";

                fp.Write("element {0} {1,7:d}", eleType, i + 1);
                for (int j = 0; j < nen; j++)
                {
                    fp.Write(" {0:d}", conn[i, j]);
                }
                // The u-p arguments are the material, fluid bulk modulus, fluid density, the x and
                // y permeabilities (both horizontal), the z permeability, and a body force acting
                // only in z as -g.
                if (m_blUP)
                {
                    // During gravity, all elements start with the global permeability;
                    // WriteSoilPermeability restores each soil's own value after the gravity
                    // stages.
                    if (GlobalPermInGravity())
                    {
                        permH = plDoc.m_dbGlobalPermH * m_dbFPerm / (m_dbG * rhoF);
                        permV = plDoc.m_dbGlobalPermV * m_dbFPerm / (m_dbG * rhoF);
                    }
                    fp.Write(" {0:d} {1:e6} {2:e6} {3:e6} {4:e6} {5:e6} 0.0 0.0 {6:g}\n", id, bulkF, rhoF, permH, permH, permV, -m_dbG);
                }
                else if (plDoc.m_intElement94 == 1)
                {
                    // The 20-node brick takes a body acceleration and the element density
                    // separately.
                    fp.Write(" {0:d} 0.0 0.0 {1:g} {2:e6}\n", id, -m_dbG, rho);
                }
                else
                {
                    // The standard and bbar bricks take a body force per volume. Example: rho 2.0
                    // ton/m^3 gives -19.62 in z.
                    fp.Write(" {0:d} 0.0 0.0 {1:e6}\n", id, -m_dbG * rho);
                }
            }
            fp.Write("\n");
        }

        /// <summary>
        /// Applies to corner and middle nodes. Base nodes always fix z; lateral nodes fix x and/or
        /// y per the mesh and boundary type; u-p corner nodes also fix pore pressure where drained.
        /// It then lists nodes to fix vertically during gravity and writes the equalDOF ties of the
        /// lateral boundaries.
        /// </summary>
        private void WriteSoilBoundaryConditions(StreamWriter fp)
        {
            int nc = NumCornerNodes();
            int nAll = nc + NumMiddleNodes();
            double tol = 0.00001;
            double[] xyz = new double[3];
            bool blShearBeam = plDoc.m_blShearBeamAnalysis;

            // Lateral faces are fixed in x and y when a pushover is applied at location 0 or the
            // boundary type is 1. A half mesh (scale 1) fixes y only, and a quarter mesh (scale 2)
            // fixes both. In any other case the faces stay free and are tied by equalDOF below.
            // The shear-beam mesh never fixes them.
            int fixX = 0, fixY = 0;
            if (!blShearBeam)
            {
                if ((plDoc.m_intFEAType == 0 && plDoc.m_intAppliedLocation == 0) || plDoc.m_intBoundaryConditionType == 1)
                {
                    fixX = 1; fixY = 1;
                }
                else if (plDoc.m_intMeshScale == 1)
                {
                    fixY = 1;
                }
                else if (plDoc.m_intMeshScale == 2)
                {
                    fixX = 1; fixY = 1;
                }
            }

            fp.Write("# boundary conditions\n");
            for (int i = 1; i <= nAll; i++)
            {
                GetSoilNodeCoor(i, xyz);
                int fx = 0, fy = 0, fz = 0, fpp = 0;
                // Matching uses a 1e-5 tolerance in document units against the four lateral
                // boundary coordinates.
                bool onX = Math.Abs(xyz[0] - plDoc.m_dbBcX1) < tol || Math.Abs(xyz[0] - plDoc.m_dbBcX2) < tol;
                bool onY = Math.Abs(xyz[1] - plDoc.m_dbBcY1) < tol || Math.Abs(xyz[1] - plDoc.m_dbBcY2) < tol;
                if (Math.Abs(xyz[2] - plDoc.m_dbBcZ2) < tol)
                {
                    // base: rigid bedrock fixed; elastic bedrock carried by the dashpots horizontally
                    fz = 1;
                    // A rigid bedrock fixes the base in all three directions. An elastic bedrock
                    // fixes only z, and the dashpots carry x and y.
                    if (plDoc.m_intBedrock == 0) { fx = 1; fy = 1; }
                }
                else if (onX && onY)
                {
                    fx = fixX; fy = fixY;
                }
                else if (onX)
                {
                    fx = fixX;
                }
                else if (onY)
                {
                    fy = fixY;
                }
                // With vertical fixity, any lateral node is fixed in z as well, including corner
                // and edge nodes.
                if (plDoc.m_blFixedVert && (onX || onY))
                {
                    fz = 1;
                }

                // Only corner nodes have the pore pressure dof in u-p, so middle nodes fall to the
                // three-column branch.
                if (m_blUP && i <= nc)
                {
                    // pore pressure fixed (drained) above the water table and at a pervious ground surface
                    double depth = -xyz[2];
                    // z is 0 at the ground surface and negative below it, so depth = -z.
                    bool surface = Math.Abs(xyz[2]) < tol;
                    // Pore pressure is fixed everywhere when no liquefaction analysis is run,
                    // above the water table, and on a pervious ground surface. Example: water
                    // table 3 and a node at depth 2 gives fpp = 1.
                    if (!plDoc.m_blLiquefactionAnalysis || depth < plDoc.m_dbWaterTableDepth - tol ||
                        (surface && !plDoc.m_blImperviousGroundSurface))
                    {
                        fpp = 1;
                    }
                    // A fix line is written only when at least one dof is fixed.
                    if (fx + fy + fz + fpp > 0)
                        fp.Write("fix {0,8:d} {1:d} {2:d} {3:d} {4:d}\n", i, fx, fy, fz, fpp);
                }
                else if (fx + fy + fz > 0)
                {
                    fp.Write("fix {0,8:d} {1:d} {2:d} {3:d}\n", i, fx, fy, fz);
                }
            }

            // The list is needed only when vertical fixity is limited to gravity. It collects
            // lateral nodes off the base, which WriteGravityStages fixes in z and later releases
            // with remove sp.
            if (plDoc.m_blFixedVertGrav && !plDoc.m_blFixedVert)
            {
                fp.Write("# lateral boundaries fixed vertically during gravity (released afterwards)\n");
                fp.Write("set gravVertFixNodes {}\n");
                for (int i = 1; i <= nAll; i++)
                {
                    GetSoilNodeCoor(i, xyz);
                    bool onX = Math.Abs(xyz[0] - plDoc.m_dbBcX1) < tol || Math.Abs(xyz[0] - plDoc.m_dbBcX2) < tol;
                    bool onY = Math.Abs(xyz[1] - plDoc.m_dbBcY1) < tol || Math.Abs(xyz[1] - plDoc.m_dbBcY2) < tol;
                    if ((onX || onY) && Math.Abs(xyz[2] - plDoc.m_dbBcZ2) >= tol)
                        fp.Write("lappend gravVertFixNodes {0:d}\n", i);
                }
            }

            // tied (equal DOF) lateral boundaries
            if (plDoc.m_intBoundaryConditionType != 1 || blShearBeam)
            {
                // Each tie row holds two node tags followed by three flags for dofs 1 to 3.
                int[,] ties;
                int numTies;
                if (blShearBeam)
                {
                    ties = plDoc.m_intShearBeamTiedNodes;
                    numTies = ties.GetLength(0);
                }
                else if (plDoc.m_intElement94 == 1)
                {
                    ties = plDoc.m_intTiedNodes9N;
                    numTies = plDoc.m_intNumTiedNodes9N;
                }
                else
                {
                    ties = plDoc.m_intTiedNodes;
                    numTies = plDoc.m_intNumTiedNodes;
                }
                fp.Write("# tied lateral boundary nodes\n");
                for (int i = 0; i < numTies; i++)
                {
                    // Rows with a non-positive tag, or with the same node twice, are skipped.
                    if (ties[i, 0] <= 0 || ties[i, 1] <= 0 || ties[i, 0] == ties[i, 1])
                        continue;
                    // Example: row {12, 40, 1, 1, 0} writes "equalDOF 12 40 1 2". A row with no
                    // flag set writes nothing.
                    string dofs = "";
                    for (int k = 0; k < 3; k++)
                    {
                        if (ties[i, k + 2] != 0) dofs += String.Format(" {0:d}", k + 1);
                    }
                    if (dofs.Length > 0)
                        fp.Write("equalDOF {0:d} {1:d}{2}\n", ties[i, 0], ties[i, 1], dofs);
                }
            }
            fp.Write("\n");
        }

        /// <summary>
        /// Bedrock type 4 takes the density and Vs computed by CalculateURock; other elastic
        /// bedrock types use the entered values. The velocity is scaled with the length-per-second
        /// factor.
        /// </summary>
        private void WriteDashpots(StreamWriter fp)
        {
            double rockRho, rockVs;
            if (plDoc.m_intBedrock == 4)
            {
                plDoc.CalculateURock();
                rockRho = plDoc.dbUrockDensity;
                rockVs = plDoc.dbUrockVelocity;
            }
            else
            {
                rockRho = plDoc.m_dbUrockMassDensity;
                rockVs = plDoc.m_dbUrockShearWaveVelocity;
            }
            rockRho *= m_dbFDen;
            rockVs *= m_dbFPerm;

            int n = plDoc.m_intNumBaseDashpotEles;
            double[] xyz = new double[3];
            fp.Write("# Lysmer dashpots of the elastic bedrock (x through the first, y through the second dashpot node)\n");
            fp.Write("set rockDen {0:e6}\n", rockRho);
            fp.Write("set rockVs {0:e6}\n", rockVs);
            // Row k of m_intBaseDashpotEles holds two new dashpot nodes and, in column 2, the base
            // soil node. Each dashpot node sits at the base node's coordinates, is fully fixed and
            // has the same ndf as the base node.
            for (int k = 0; k < n; k++)
            {
                int baseNode = plDoc.m_intBaseDashpotEles[k, 2];
                GetSoilNodeCoor(baseNode, xyz);
                string ndf = IsUpNode(baseNode) ? "4" : "3";
                string fix = IsUpNode(baseNode) ? "1 1 1 1" : "1 1 1";
                // Each dashpot gets its own viscous material: tag 100000+k+1 with coefficient
                // rho·Vs·area, where the area is scaled by length squared.
                fp.Write("uniaxialMaterial Viscous {0:d} [expr $rockDen*$rockVs*{1:e6}] 1\n",
                    100000 + k + 1, plDoc.m_dbBaseDashpotArea[k] * m_dbFL * m_dbFL);
                for (int d = 0; d < 2; d++)
                {
                    int dn = plDoc.m_intBaseDashpotEles[k, d];
                    fp.Write("node {0:d} {1:e6} {2:e6} {3:e6} -ndf {4}\n", dn, xyz[0] * m_dbFL, xyz[1] * m_dbFL, xyz[2] * m_dbFL, ndf);
                    fp.Write("fix {0:d} {1}\n", dn, fix);
                    // Element tags are the dashpot base plus 2k+d, where d = 0 acts in x and d = 1
                    // in y. Example: base 1001 and k = 3 give elements 1007 and 1008.
                    fp.Write("element zeroLength {0:d} {1:d} {2:d} -mat {3:d} -dir {4:d}\n", m_intEleTagDashpot + 2 * k + d, dn, baseNode,
                        100000 + k + 1, d + 1);
                }
            }
            fp.Write("\n");
        }

        #endregion

        #region pile structure

        /// <summary>
        /// beamIndex is 0-based. The result depends on m_intBeamTagOffset, so it is valid only
        /// after WritePileNodes has set the offset.
        /// </summary>
        private int BeamTag(int beamIndex)
        {
            return plDoc.m_intNumnp + beamIndex + 1 + m_intBeamTagOffset;
        }

        // a node tag of the mesh (soil tag, or m_intNumnp + beam index + 1) as it is in the script
        private int MeshNodeTag(int tag)
        {
            // Mesh tags above m_intNumnp are beam nodes (m_intNumnp + index + 1) and get the same
            // offset as BeamTag; soil tags pass unchanged.
            if (tag > plDoc.m_intNumnp)
                return tag + m_intBeamTagOffset;
            return tag;
        }

        private void WritePileNodes(StreamWriter fp)
        {
            // The offset is fixed here, before the first BeamTag call; every later pile, link,
            // cap, pier, spring and recorder tag depends on it.
            m_intBeamTagOffset = NumMiddleNodes();
            if (plDoc.m_intBedrock > 0)
                m_intBeamTagOffset += 2 * plDoc.m_intNumBaseDashpotEles;

            fp.Write("#############################################################\n");
            fp.Write("# pile nodes\n");
            fp.Write("model BasicBuilder -ndm 3 -ndf 6\n");
            // Pile nodes are written with the 6-dof builder in beam index order, scaled to Tcl
            // length units.
            for (int i = 0; i < plDoc.m_intNumBeamNodes; i++)
            {
                fp.Write("node {0,8:d} {1,15:e6} {2,15:e6} {3,15:e6}\n", BeamTag(i),
                    plDoc.m_dbBeamCoor[i, 0] * m_dbFL, plDoc.m_dbBeamCoor[i, 1] * m_dbFL, plDoc.m_dbBeamCoor[i, 2] * m_dbFL);
            }

            // pile nodes in the order of the output side (pile after pile, from the base up)
            int plCountPile0 = plDoc.m_intNumPileEles + 1;
            // A group reserves one node more than the elements per pile, for each pile. Example: 3
            // piles and 30 elements give (10+1)·3 = 33 slots.
            if (plDoc.m_blPileGroup)
            {
                plCountPile0 = (plDoc.m_intNumPileEles / plDoc.m_intNumPilesInMesh + 1) * plDoc.m_intNumPilesInMesh;
            }
            m_intPileNodeTags = new int[plCountPile0];
            // Group element rows hold all embedded elements pile by pile, followed by all
            // above-surface elements pile by pile. Each pile contributes its embedded start nodes,
            // the end node of its last embedded element, and then the end nodes of its
            // above-surface elements. Example: 2 piles, 24 elements, 2 above each give 10 embedded
            // per pile and 13 tags per pile, filling 26 slots.
            if (plDoc.m_blPileGroup)
            {
                int above = plDoc.m_intNumPileElesAboveSurface;
                if (plDoc.m_dbPileHeightAboveSurface <= 0) above = 0;
                // The embedded count per pile excludes the above-surface elements, which count
                // only when the pile rises above the surface.
                int numElesPerPile = (plDoc.m_intNumPileEles - plDoc.m_intNumPilesInMesh * above) / plDoc.m_intNumPilesInMesh;
                int numEmbeddedEles = plDoc.m_intNumPilesInMesh * numElesPerPile;
                int k = 0;
                for (int i = 0; i < plDoc.m_intNumPilesInMesh; i++)
                {
                    for (int j = 0; j <= numElesPerPile; j++)
                    {
                        int beamNode = (j == numElesPerPile) ? plDoc.m_intPileEles[i * numElesPerPile + j - 1, 1] : plDoc.m_intPileEles[i * numElesPerPile + j, 0];
                        // The k guard keeps the writes inside the reserved slots.
                        if (k < plCountPile0) m_intPileNodeTags[k++] = BeamTag(beamNode);
                    }
                    for (int j = 0; j < above; j++)
                    {
                        int beamNode = plDoc.m_intPileEles[numEmbeddedEles + i * above + j, 1];
                        if (k < plCountPile0) m_intPileNodeTags[k++] = BeamTag(beamNode);
                    }
                }
            }
            else
            {
                // A single pile takes the start node of each element and the end node of the last
                // element.
                for (int i = 0; i < plCountPile0; i++)
                {
                    int beamNode = (i < plDoc.m_intNumPileEles) ? plDoc.m_intPileEles[i, 0] : plDoc.m_intPileEles[i - 1, 1];
                    m_intPileNodeTags[i] = BeamTag(beamNode);
                }
            }

            m_intPierNodeTags = new int[0];
            if (plDoc.m_blPileGroup && plDoc.m_dbPierHeight > 0.0 && (plDoc.m_blRemovePileCap || plDoc.m_intPierEles != null))
            {
                // without the pile cap the pier rows of the output hold the pile head
                m_intPierNodeTags = new int[plDoc.m_intNumPierBeamElements + 1];
                // Without a cap, every pier row repeats the pile head tag. Otherwise it uses the
                // first pier element's start node and each element's end node.
                for (int j = 0; j <= plDoc.m_intNumPierBeamElements; j++)
                {
                    m_intPierNodeTags[j] = plDoc.m_blRemovePileCap ? MeshNodeTag(plDoc.m_intPointLoadNode) :
                        BeamTag((j == 0) ? plDoc.m_intPierEles[0, 0] : plDoc.m_intPierEles[j - 1, 1]);
                }
            }

            // pile head nodal mass
            if (plDoc.m_dbPileHeadNodalMass > 0)
            {
                // The mass is scaled by the mesh share, so a half mesh gets 0.5 of the entered
                // mass. It is written in the three translations only.
                double m = plDoc.m_dbPileHeadNodalMass * m_dbFMass * MeshLoadScale();
                fp.Write("mass {0:d} {1:e6} {1:e6} {1:e6} 0.0 0.0 0.0\n", MeshNodeTag(plDoc.m_intPointLoadNode), m);
            }
            fp.Write("\n");
        }

        /// <summary>
        /// Adds the 6-dof pile, rigid link, pile cap and pier elements, the ties to the soil, the
        /// head rotation fixities and the optional base springs. It must run after WritePileNodes,
        /// which fixed the beam tags and m_intPileNodeTags.
        /// </summary>
        private void WritePileElements(StreamWriter fp)
        {
            // Section values include the cracked factors. Areas scale with length squared and
            // inertias with length to the fourth. rhoA is mass per unit length.
            double E = plDoc.m_dbPileE * m_dbFModulus;
            double G = plDoc.m_dbPileG * m_dbFModulus;
            double A = plDoc.m_dbPileA * plDoc.m_dbPileCrackedAFactor * m_dbFL * m_dbFL;
            double Iy = plDoc.m_dbPileIy * plDoc.m_dbPileCrackedIyFactor * Math.Pow(m_dbFL, 4);
            double Iz = plDoc.m_dbPileIz * plDoc.m_dbPileCrackedIzFactor * Math.Pow(m_dbFL, 4);
            double J = plDoc.m_dbPileJx * plDoc.m_dbPileCrackedJxFactor * Math.Pow(m_dbFL, 4);
            double rhoA = plDoc.m_dbPileRou * m_dbFDen * A;
            // Rigid links and cap links multiply E and G by this stiffness factor.
            double k = plDoc.m_dbRigidLinkStiffness;

            fp.Write("#############################################################\n");
            fp.Write("# pile structure\n");
            fp.Write("model BasicBuilder -ndm 3 -ndf 6\n");
            fp.Write("geomTransf Linear 1 0 1 0   ;# vertical members\n");
            fp.Write("geomTransf Linear 2 0 0 1   ;# horizontal members (links, pile cap)\n");

            // On an elastic bedrock, the pile tags skip the two dashpot elements per dashpot.
            m_intEleTagPile = m_intEleTagDashpot + ((plDoc.m_intBedrock > 0) ? 2 * plDoc.m_intNumBaseDashpotEles : 0);
            fp.Write("# pile elements (a pile cut by a symmetry plane of the mesh keeps its part of the section)\n");
            for (int i = 0; i < plDoc.m_intNumPileEles; i++)
            {
                int n1 = BeamTag(plDoc.m_intPileEles[i, 0]);
                int n2 = BeamTag(plDoc.m_intPileEles[i, 1]);
                // A pile on a symmetry plane keeps its share of the section. Example: factor 2
                // halves A, I, J and the mass.
                double r = 1.0 / PileMeshFactor(i);
                WriteBeamElement(fp, m_intEleTagPile + i, n1, n2, 1, E, G, A * r, Iy * r, Iz * r, J * r, rhoA * r);
            }

            // rigid links from the pile axis to the soil nodes around it
            m_intEleTagLink = m_intEleTagPile + plDoc.m_intNumPileEles;
            fp.Write("# rigid links\n");
            for (int i = 0; i < plDoc.m_intNumLinkEles; i++)
            {
                int n1 = BeamTag(plDoc.m_intLinkEles[i, 0]);
                int n2 = BeamTag(plDoc.m_intLinkEles[i, 1]);
                double r = 1.0 / plDoc.m_dbLinkMeshFactor[i];
                // Links use transformation 2 with no mass. Their section is divided by each link's
                // own mesh factor.
                fp.Write("element elasticBeamColumn {0:d} {1:d} {2:d} {3:e6} {4:e6} {5:e6} {6:e6} {7:e6} {8:e6} 2\n",
                    m_intEleTagLink + i, n1, n2, A * r, E * k, G * k, J * r, Iy * r, Iz * r);
            }

            // the rigid links are tied to the soil nodes
            fp.Write("# link nodes tied to the soil\n");
            for (int i = 0; i < plDoc.m_intNumTiedPileNodes; i++)
            {
                // Rows with a non-positive soil node are skipped. The beam side is a mesh tag, so
                // MeshNodeTag maps it to the script tag.
                if (plDoc.m_intTiedPileNodes[i, 0] <= 0)
                    continue;
                int soilNode = plDoc.m_intTiedPileNodes[i, 0];
                int beamNode = MeshNodeTag(plDoc.m_intTiedPileNodes[i, 1]);
                fp.Write("equalDOF {0:d} {1:d} 1 2 3\n", soilNode, beamNode);
            }

            // pile cap links (pile group)
            m_intEleTagCapLink = m_intEleTagLink + plDoc.m_intNumLinkEles;
            int numCapLinks = 0;
            // Cap links exist only for a pile group with the cap kept and a pier or fixed head.
            // Rows joining a node to itself are skipped, and numCapLinks counts only written
            // elements, so the pier tags follow directly.
            if (plDoc.m_blPileGroup && !plDoc.m_blRemovePileCap && (plDoc.m_dbPierHeight > 0 || plDoc.m_blFixedHead) && plDoc.m_ElePileCapLink != null)
            {
                fp.Write("# pile cap\n");
                for (int i = 0; i < plDoc.m_ElePileCapLink.GetLength(0); i++)
                {
                    int b1 = plDoc.m_ElePileCapLink[i, 0];
                    int b2 = plDoc.m_ElePileCapLink[i, 1];
                    if (b1 == b2) continue;
                    fp.Write("element elasticBeamColumn {0:d} {1:d} {2:d} {3:e6} {4:e6} {5:e6} {6:e6} {7:e6} {8:e6} 2\n",
                        m_intEleTagCapLink + numCapLinks, BeamTag(b1), BeamTag(b2), A, E * k, G * k, J, Iy, Iz);
                    numCapLinks++;
                }
            }

            // pier
            m_intEleTagPier = m_intEleTagCapLink + numCapLinks;
            // Pier elements take the mesh share (0.5 for a half mesh) instead of the per-element
            // pile factor.
            if (m_intPierNodeTags.Length > 1 && !plDoc.m_blRemovePileCap)
            {
                fp.Write("# pier\n");
                for (int j = 0; j < plDoc.m_intNumPierBeamElements; j++)
                {
                    double r = MeshLoadScale();
                    WriteBeamElement(fp, m_intEleTagPier + j, BeamTag(plDoc.m_intPierEles[j, 0]), BeamTag(plDoc.m_intPierEles[j, 1]),
                        1, E, G, A * r, Iy * r, Iz * r, J * r, rhoA * r);
                }
            }

            // head and base conditions
            int headNode = MeshNodeTag(plDoc.m_intPointLoadNode);
            // A group fixes the head rotations about x and y by their own flags. A single pile
            // with a fixed head fixes both rotations, leaving translations and torsion free.
            if (plDoc.m_blPileGroup)
            {
                if (plDoc.m_blNoRotationX || plDoc.m_blNoRotationY)
                {
                    fp.Write("fix {0:d} 0 0 0 {1:d} {2:d} 0\n", headNode, plDoc.m_blNoRotationX ? 1 : 0, plDoc.m_blNoRotationY ? 1 : 0);
                }
            }
            else if (plDoc.m_blFixedHead)
            {
                fp.Write("fix {0:d} 0 0 0 1 1 0\n", headNode);
            }

            if (plDoc.m_blFlexiblePileBaseX || plDoc.m_blFlexiblePileBaseY)
            {
                fp.Write("# rotational springs at the pile base\n");
                // Each pile is taken to own an equal block of m_intPileNodeTags, and the first tag
                // of block p is used as its base. Example: 26 tags and 2 piles give blocks of 13,
                // so pile 1 starts at index 13.
                int perPile = m_intPileNodeTags.Length / Math.Max(plDoc.m_blPileGroup ? plDoc.m_intNumPilesInMesh : 1, 1);
                int numPiles = plDoc.m_blPileGroup ? plDoc.m_intNumPilesInMesh : 1;
                // Spring elements follow the pier elements. Spring nodes start after the last beam
                // node tag, at one new node per pile.
                int springTag = m_intEleTagPier + plDoc.m_intNumPierBeamElements + 1;
                int springNode = plDoc.m_intNumnp + m_intBeamTagOffset + plDoc.m_intNumBeamNodes + 1;
                // Both rotational materials are defined even when only one direction is flexible;
                // the element names only the active ones.
                fp.Write("uniaxialMaterial Elastic 901 {0:e6}\n", plDoc.m_dbPileBaseRotationX * m_dbFMoment);
                fp.Write("uniaxialMaterial Elastic 902 {0:e6}\n", plDoc.m_dbPileBaseRotationY * m_dbFMoment);
                for (int p = 0; p < numPiles; p++)
                {
                    int baseNode = m_intPileNodeTags[p * perPile];
                    // The spring node copies the base node's coordinates at run time through
                    // nodeCoord and is fully fixed.
                    fp.Write("node {0:d} [nodeCoord {1:d} 1] [nodeCoord {1:d} 2] [nodeCoord {1:d} 3]\n", springNode, baseNode);
                    fp.Write("fix {0:d} 1 1 1 1 1 1\n", springNode);
                    string mats = "", dirs = "";
                    if (plDoc.m_blFlexiblePileBaseX) { mats += " 901"; dirs += " 4"; }
                    if (plDoc.m_blFlexiblePileBaseY) { mats += " 902"; dirs += " 5"; }
                    fp.Write("element zeroLength {0:d} {1:d} {2:d} -mat{3} -dir{4}\n", springTag, springNode, baseNode, mats, dirs);
                    springTag++;
                    springNode++;
                }
            }
            fp.Write("\n");
        }

        // the factor by which the output side multiplies the forces of pile element j (AnalysisRead: npdsp)
        private double PileMeshFactor(int j)
        {
            // The full mesh gives 1, a half mesh 2 and a quarter mesh 4.
            double npdsp = 1.0;
            if (plDoc.m_intMeshScale == 1) npdsp = 2.0;
            else if (plDoc.m_intMeshScale == 2) npdsp = 4.0;
            // In a group, only the first NumPilesX·NumPileEles/NumPilesInMesh elements get 2, and
            // only when the mesh is not full and the Y pile count is odd. Example: 3 piles in x, 6
            // in the mesh and 60 elements give elements 0 to 29 a factor of 2.
            if (plDoc.m_blPileGroup)
            {
                if (plDoc.m_intMeshScale == 0) { npdsp = 1.0; }
                else if (plDoc.m_intNumPilesY / 2 * 2 == plDoc.m_intNumPilesY) { npdsp = 1.0; }
                else if ((j >= 0) && (j < plDoc.m_intNumPilesX * plDoc.m_intNumPileEles / plDoc.m_intNumPilesInMesh)) { npdsp = 2.0; }
                else { npdsp = 1.0; }
            }
            return npdsp;
        }

        // the part of the whole model that the mesh holds (full, half, quarter): loads and masses at the pile head
        private double MeshLoadScale()
        {
            if (plDoc.m_intMeshScale == 1) return 0.5;
            if (plDoc.m_intMeshScale == 2) return 0.25;
            return 1.0;
        }

        private void WriteBeamElement(StreamWriter fp, int tag, int n1, int n2, int transf, double E, double G, double A,
            double Iy, double Iz, double J, double rhoA)
        {
            // The argument order here is A, E, G, J, Iy, Iz, then the transformation and the mass
            // per length, while callers pass Iy, Iz, J.
            fp.Write("element elasticBeamColumn {0:d} {1:d} {2:d} {3:e6} {4:e6} {5:e6} {6:e6} {7:e6} {8:e6} {9:d} -mass {10:e6}\n",
                tag, n1, n2, A, E, G, J, Iy, Iz, transf, rhoA);
        }

        #endregion

        #region recorders

        // node lists that the recorders use
        private void WriteRecorderLists(StreamWriter fp, bool blPile)
        {
            // The Tcl lists are built with loops in the script. Example: 500 nodes writes "for
            // {set i 1} {$i <= 500} {incr i} {lappend soilNodes $i}", where the doubled braces of
            // the format string become single braces.
            int nc = NumCornerNodes();
            int nint = NintNodes();

            fp.Write("# node lists for the recorders\n");
            fp.Write("set soilNodes {}\n");
            fp.Write("for {{set i 1}} {{$i <= {0}}} {{incr i}} {{lappend soilNodes $i}}\n", nint);
            fp.Write("set cornerNodes {}\n");
            fp.Write("for {{set i 1}} {{$i <= {0}}} {{incr i}} {{lappend cornerNodes $i}}\n", nc);
            // Without a pile, both pile lists stay empty. These writes pass no arguments, so their
            // braces are written literally.
            fp.Write("set pileNodes {");
            if (blPile)
            {
                for (int i = 0; i < m_intPileNodeTags.Length; i++) fp.Write(" {0:d}", m_intPileNodeTags[i]);
                for (int i = 0; i < m_intPierNodeTags.Length; i++) fp.Write(" {0:d}", m_intPierNodeTags[i]);
            }
            fp.Write(" }\n");
            fp.Write("set pileOnlyNodes {");
            if (blPile)
            {
                for (int i = 0; i < m_intPileNodeTags.Length; i++) fp.Write(" {0:d}", m_intPileNodeTags[i]);
            }
            fp.Write(" }\n");
            // $allNodes is the soil list followed by the pile and pier tags, in the order the
            // output side reads the displacement columns.
            fp.Write("set allNodes [concat $soilNodes $pileNodes]\n\n");
        }

        // number of soil nodes the output side reads (corner nodes, plus the middle nodes when shown)
        private int NintNodes()
        {
            // Middle nodes count only for 20-node bricks with middle nodes shown.
            int n = NumCornerNodes();
            if (plDoc.m_intElement94 == 1 && plDoc.m_blShowMiddleNodes)
                n += NumMiddleNodes();
            return n;
        }

        // number of integration points (stress files .sts1 ...) the output side reads
        private int NumStressPoints()
        {
            // 27 stress points are used for shown 20-node bricks; otherwise the document's
            // integration point count is used.
            if (plDoc.m_intElement94 == 1 && plDoc.m_blShowMiddleNodes)
                return 27;
            return plDoc.m_intNint;
        }

        // gravity recorders: sfx "0" (soil only, .dg0 .pg0 .sNg0 .strNg0) or "" (with the pile, .dg .pg .sNg .strNg .pileforceg .linkforceg .linkdispg)
        private void WriteGravityRecorders(StreamWriter fp, bool blPile, string sfx)
        {
            // The "0" runs and soil-only models record soil nodes only; the pile stage records all
            // nodes. {*} expands the Tcl list into separate node arguments.
            string nodes = (sfx.Length > 0 || !blPile) ? "$soilNodes" : "$allNodes";
            fp.Write("recorder Node -file $name.dg{0} -time -node {{*}}{1} -dof 1 2 3 disp\n", sfx, nodes);
            // pore pressure (dof 4; 0 at dry soil nodes)
            if (m_blUP || plDoc.m_blIncludePorePressure)
                fp.Write("recorder Node -file $name.pg{0} -time -node {{*}}$cornerNodes -dof 4 vel\n", sfx);
            int np = NumStressPoints();
            for (int l = 1; l <= np; l++)
            {
                // One file per integration point l records material point l of elements 1 to
                // m_intNumSoilEles. Example: l = 2 and sfx "0" give $name.s2g0 and $name.str2g0.
                fp.Write("recorder Element -file $name.s{0:d}g{1} -time -eleRange 1 {2:d} material {0:d} stress\n", l, sfx, m_intNumSoilEles);
                fp.Write("recorder Element -file $name.str{0:d}g{1} -time -eleRange 1 {2:d} material {0:d} strain\n", l, sfx, m_intNumSoilEles);
            }
            // Pile element, link and column recorders exist only in the pile gravity stage.
            if (sfx.Length == 0 && blPile)
            {
                if (plDoc.m_intNumPileEles > 0)
                    fp.Write("recorder Element -file $name.pileforceg -time -eleRange {0:d} {1:d} globalForce\n",
                        m_intEleTagPile, m_intEleTagPile + plDoc.m_intNumPileEles - 1);
                if (plDoc.m_intNumLinkEles > 0)
                {
                    fp.Write("recorder Element -file $name.linkforceg -time -eleRange {0:d} {1:d} globalForce\n",
                        m_intEleTagLink, m_intEleTagLink + plDoc.m_intNumLinkEles - 1);
                    fp.Write("recorder Node -file $name.linkdispg -time -node {0} -dof 1 2 3 disp\n", LinkNodes());
                }
                if (plDoc.m_intFEAType == 3)
                {
                    fp.Write("recorder Node -file $name.coldispg -time -node {0:d} -dof 1 2 3 4 5 6 disp\n", MeshNodeTag(plDoc.m_intPointLoadNode));
                    fp.Write("recorder Node -file $name.abutdg -time -node {0} -dof 1 2 3 disp\n", AbutNodes(blPile));
                }
            }
        }

        // pile head; without a pile the ground surface node of the first out location (the pile axis, or the shear beam)
        private int HeadNode(bool blPile)
        {
            // Without a pile, the first out location's surface node is used, taken straight from
            // m_intOutNodes.
            return blPile ? MeshNodeTag(plDoc.m_intPointLoadNode) : plDoc.m_intOutNodes[0, 0];
        }

        // the link elements' pile-side nodes (.linkdisp, .linkdispg)
        private string LinkNodes()
        {
            // Column 1 of each link row is the beam-side node; the tags are joined by single
            // spaces.
            string nodes = "";
            for (int i = 0; i < plDoc.m_intNumLinkEles; i++) nodes += (i > 0 ? " " : "") + BeamTag(plDoc.m_intLinkEles[i, 1]);
            return nodes;
        }

        // pile head, pile at the ground surface, pile base; free field at the ground surface and at the base;
        // without a pile the first three are the surface, surface and base nodes of the first out location
        private string AbutNodes(bool blPile)
        {
            // Without a pile, head and surface are the same node and the base is the last out node
            // of the first location.
            int head = HeadNode(blPile);
            int surf = head, bas = plDoc.m_intOutNodes[0, plDoc.m_intNumOutNodes - 1];
            if (blPile)
            {
                int numPiles = plDoc.m_blPileGroup ? plDoc.m_intNumPilesInMesh : 1;
                // The surface node index is the embedded element count of one pile, clamped into
                // the array. Example: a single pile with 20 elements, 4 of them above ground, uses
                // tag index 16. The base is index 0.
                int above = (plDoc.m_dbPileHeightAboveSurface > 0) ? plDoc.m_intNumPileElesAboveSurface : 0;
                int embedded = (plDoc.m_intNumPileEles - numPiles * above) / numPiles;
                surf = m_intPileNodeTags[Math.Min(Math.Max(embedded, 0), m_intPileNodeTags.Length - 1)];
                bas = m_intPileNodeTags[0];
            }
            int nLoc = plDoc.m_intNumOutLocations;
            // The free field is the last out location, or the middle one for a quarter mesh; for
            // example, 5 locations in a quarter mesh give location 2.
            int ff = plDoc.m_intMeshScale == 2 ? (nLoc - 1) / 2 : nLoc - 1;
            int ffSurf = plDoc.m_intOutNodes[ff, 0];
            int ffBase = plDoc.m_intOutNodes[ff, plDoc.m_intNumOutNodes - 1];
            // Six tags are written, with the free-field base tag repeated in the last two places.
            return String.Format("{0:d} {1:d} {2:d} {3:d} {4:d} {4:d}", head, surf, bas, ffSurf, ffBase);
        }

        // recorders of the analysis stage, read by AnalysisRead.ReadOpenSeesOutputFiles and ReadMultiMotionOutput
        private void WriteOutputRecorders(StreamWriter fp, bool blPile, string dT)
        {
            // dT is "" or " -dT value" and is appended directly after -time. $name.tim records
            // node 1 only to give the time column of the run.
            fp.Write("# recorders\n");
            fp.Write("recorder Node -file $name.tim -time{0} -node 1 -dof 1 disp\n", dT);
            if (plDoc.m_blIncludeSoilDisplacement)
                fp.Write("recorder Node -file $name.dsp -time{0} -node {{*}}$allNodes -dof 1 2 3 disp\n", dT);
            if (plDoc.m_blIncludeSoilAcceleration)
                fp.Write("recorder Node -file $name.acc -time{0} -node {{*}}$soilNodes -dof 1 2 3 accel\n", dT);
            if (plDoc.m_blIncludePorePressure)
                fp.Write("recorder Node -file $name.pwp -time{0} -node {{*}}$cornerNodes -dof 4 vel\n", dT);
            int np = NumStressPoints();
            for (int l = 1; l <= np; l++)
            {
                if (plDoc.m_blIncludeSoilStress)
                    fp.Write("recorder Element -file $name.sts{0:d} -time{1} -eleRange 1 {2:d} material {0:d} stress\n", l, dT, m_intNumSoilEles);
                // Strains are recorded only when both strain flags are set; stresses need only
                // their own flag.
                if (plDoc.m_blIncludeSoilStrain && plDoc.m_blOutputStrains)
                    fp.Write("recorder Element -file $name.str{0:d} -time{1} -eleRange 1 {2:d} material {0:d} strain\n", l, dT, m_intNumSoilEles);
            }
            if (blPile && plDoc.m_intNumPileEles > 0)
            {
                // The pile element range runs from the pile tag base over the pile element count,
                // set in WritePileElements.
                string pileEles = String.Format("-eleRange {0:d} {1:d}", m_intEleTagPile, m_intEleTagPile + plDoc.m_intNumPileEles - 1);
                fp.Write("recorder Node -file $name.piledisp -time{0} -node {{*}}$pileOnlyNodes -dof 1 2 3 4 5 6 disp\n", dT);
                fp.Write("recorder Node -file $name.pileacc -time{0} -node {{*}}$pileOnlyNodes -dof 1 2 3 accel\n", dT);
                fp.Write("recorder Element -file $name.pileforce -time{0} {1} globalForce\n", dT, pileEles);
                if (plDoc.m_intNumLinkEles > 0)
                {
                    fp.Write("recorder Node -file $name.linkdisp -time{0} -node {1} -dof 1 2 3 disp\n", dT, LinkNodes());
                    fp.Write("recorder Element -file $name.linkforce -time{0} -eleRange {1:d} {2:d} globalForce\n", dT,
                        m_intEleTagLink, m_intEleTagLink + plDoc.m_intNumLinkEles - 1);
                }
            }
            // Multi-motion runs record the head displacement and acceleration and the abutment set
            // that ReadMultiMotionOutput expects.
            if (plDoc.m_intFEAType == 3)
            {
                int head = HeadNode(blPile);
                fp.Write("recorder Node -file $name.coldisp -time{0} -node {1:d} -dof 1 2 3 4 5 6 disp\n", dT, head);
                fp.Write("recorder Node -file $name.colacc -time{0} -node {1:d} -dof 1 2 3 accel\n", dT, head);
                fp.Write("recorder Node -file $name.abutdsp -time{0} -node {1} -dof 1 2 3 disp\n", dT, AbutNodes(blPile));
            }
            fp.Write("\n");
        }

        #endregion

        #region stages

        // constraints Transformation, numberer RCM, test NormDispIncr; system and algorithm of Analysis Options
        private void WriteSolver(StreamWriter fp, double tol, int maxIter, string system, string algorithm)
        {
            fp.Write("constraints Transformation\n");
            fp.Write("numberer RCM\n");
            fp.Write("system {0}\n", system);
            // The final 0 of the test is the print flag.
            fp.Write("test NormDispIncr {0:g} {1:d} 0\n", tol, maxIter);
            fp.Write("algorithm {0}\n", algorithm);
        }

        private string SystemString()
        {
            // A blank system falls back to SparseGeneral; extra parameters are appended after a
            // single space.
            string s = plDoc.m_strOpenSeesSystem;
            if (s == null || s.Trim().Length == 0) s = "SparseGeneral";
            if (plDoc.m_strOpenSeesSystemParams != null && plDoc.m_strOpenSeesSystemParams.Trim().Length > 0)
                s += " " + plDoc.m_strOpenSeesSystemParams.Trim();
            return s;
        }

        private string AlgorithmString()
        {
            // A blank algorithm falls back to ModifiedNewton, with any extra parameters appended
            // the same way.
            string s = plDoc.m_strOpenSeesAlgorithm;
            if (s == null || s.Trim().Length == 0) s = "ModifiedNewton";
            if (plDoc.m_strOpenSeesAlgorithmParams != null && plDoc.m_strOpenSeesAlgorithmParams.Trim().Length > 0)
                s += " " + plDoc.m_strOpenSeesAlgorithmParams.Trim();
            return s;
        }

        /// <summary>
        /// Switches every material ID used by an element to the given stage: 0 is the elastic stage
        /// of the gravity runs and 1 is the nonlinear stage. With the global elastic material,
        /// nothing is written, so the soil stays elastic.
        /// </summary>
        private void WriteMaterialStage(StreamWriter fp, int stage)
        {
            bool[] used = new bool[105];
            for (int i = 0; i < m_intNumSoilEles; i++)
            {
                int id = SoilMaterialID(i);
                if (id >= 1 && id <= 104) used[id] = true;
            }
            if (plDoc.m_blGlobalElasticMat)
                return;
            for (int id = 1; id <= 104; id++)
            {
                if (used[id])
                    fp.Write("updateMaterialStage -material {0:d} -stage {1:d}\n", id, stage);
            }
        }

        // gravity stages: run 1 elastic soil, (horizontal gravity), run 2 soil gravity, run 3 pile added
        private void WriteGravityStages(StreamWriter fp, bool blPile)
        {
            // The analysis type selects the step counts, time steps and tolerances of each gravity
            // run.
            int at = plDoc.m_intAnalysisType;
            int totalRunNo = GetTotalRunNumber(blPile);
            int runNo = 1;
            // Newmark beta is (gamma + 0.5)^2/4. With gamma = 5/6, that is (4/3)^2/4 ≈ 0.444, for
            // a numerically damped gravity run.
            double gamma = 5.0 / 6.0;

            fp.Write("#############################################################\n");
            fp.Write("# GRAVITY APPLICATION (elastic behavior)\n");
            WriteMaterialStage(fp, 0);
            // A u-p model needs a fourth 0 so that only z is fixed. The string is written without
            // format arguments, so its braces stay single.
            if (plDoc.m_blFixedVertGrav && !plDoc.m_blFixedVert)
            {
                fp.Write("foreach n $gravVertFixNodes {fix $n 0 0 1" + (m_blUP ? " 0" : "") + "}\n");
            }
            WriteSolver(fp, plDoc.m_dbOStestTol1[at], plDoc.m_intOStestNumIter1[at], SystemString(), AlgorithmString());
            fp.Write("integrator Newmark {0:g} [expr pow({0:g}+0.5, 2)/4]\n", gamma);
            fp.Write("analysis Transient\n\n");

            // The "0" recorders catch the soil-only gravity state.
            WriteGravityRecorders(fp, blPile, "0");
            WriteAnalyzeSteps(fp, TraceRunNumber(runNo, totalRunNo), plDoc.m_intOSanalyzeNum1[at], plDoc.m_dbOStestDt1[at]);
            fp.Write("puts \"Run {0:d} done.\"\n\n", runNo);
            runNo++;

            // Horizontal gravity acts as a constant uniform excitation in x. Example: 2 degrees
            // gives -9.81·sin(0.0349) ≈ -0.342. Both step counts run with one time step.
            if (HasHorizontalGravity())
            {
                double ang = plDoc.m_dbModelInclination * Math.PI / 180.0;
                fp.Write("# horizontal gravity due to the model inclination\n");
                fp.Write("timeSeries Constant 10 -factor {0:e6}\n", -m_dbG * Math.Sin(ang));
                fp.Write("pattern UniformExcitation 10 1 -accel 10\n");
                WriteAnalyzeSteps(fp, TraceRunNumber(runNo, totalRunNo), plDoc.m_intOSanalyzeNum_HoriGrav1 + plDoc.m_intOSanalyzeNum_HoriGrav2,
                    plDoc.m_dbOStestDt_HoriGrav);
                fp.Write("puts \"Run {0:d} done.\"\n\n", runNo);
                runNo++;
            }

            // A nonlinear analysis switches the soil to stage 1 before the soil gravity run;
            // otherwise the soil stays in its elastic stage.
            fp.Write("# soil gravity ({0})\n", plDoc.m_intAnalysisType == 1 ? "nonlinear" : "linearly elastic");
            if (plDoc.m_intAnalysisType == 1)
            {
                WriteMaterialStage(fp, 1);
            }
            WriteAnalyzeSteps(fp, TraceRunNumber(runNo, totalRunNo), plDoc.m_intOSanalyzeNum2[at], plDoc.m_dbOStestDt2[at]);
            fp.Write("puts \"Run {0:d} done.\"\n\n", runNo);
            runNo++;

            if (blPile)
            {
                fp.Write("#############################################################\n");
                fp.Write("# GRAVITY APPLICATION (adding pile structure)\n");
                fp.Write("remove recorders\n");
                // The pile elements are created only now, on a soil already under gravity. The
                // analysis is rebuilt afterwards because the model changed.
                WritePileElements(fp);
                fp.Write("wipeAnalysis\n");
                WriteSolver(fp, plDoc.m_dbOStestTol3[at], plDoc.m_intOStestNumIter3[at], SystemString(), AlgorithmString());
                fp.Write("integrator Newmark {0:g} [expr pow({0:g}+0.5, 2)/4]\n", gamma);
                fp.Write("analysis Transient\n\n");
                WriteGravityRecorders(fp, blPile, "");
                WriteAnalyzeSteps(fp, TraceRunNumber(runNo, totalRunNo), plDoc.m_intOSanalyzeNum3[at], plDoc.m_dbOStestDt3[at]);
                fp.Write("puts \"Run {0:d} done.\"\n\n", runNo);
                // The vertical head load reuses the pile run's trace number, so it adds no run to
                // the total.
                if (plDoc.m_dbPileHeadForce != 0)
                {
                    WritePileHeadLoadStage(fp, TraceRunNumber(runNo, totalRunNo), gamma);
                }
            }
            else
            {
                fp.Write("remove recorders\n");
            }

            // The temporary vertical fixities are released after every gravity run and before the
            // analysis stage.
            if (plDoc.m_blFixedVertGrav && !plDoc.m_blFixedVert)
            {
                fp.Write("foreach n $gravVertFixNodes {remove sp $n 3}\n");
            }

            // Only needed when the gravity runs used the global permeability.
            if (GlobalPermInGravity())
            {
                WriteSoilPermeability(fp);
            }
        }

        // the global permeability: drained gravity stages of a u-p soil domain
        private bool GlobalPermInGravity()
        {
            // True only for u-p models that use the global permeability and have gravity stages.
            return m_blUP && plDoc.m_blGlobalPermeabilityMat && !plDoc.m_blNoGravityApplied;
        }

        // each soil's own permeability after the gravity stages (parameters 2e-1 hPerm and 2e vPerm of soil element e)
        private void WriteSoilPermeability(StreamWriter fp)
        {
            // For each material ID, one Tcl loop updates all elements of that ID. The permeability
            // comes from the ID's first element, the same one its material used.
            double rho, rhoF, bulkF, permH, permV;
            fp.Write("# soil permeability\n");
            for (int id = 1; id <= 104; id++)
            {
                string eles = "";
                int ele = -1;
                for (int i = 0; i < m_intNumSoilEles; i++)
                {
                    if (SoilMaterialID(i) != id) continue;
                    eles += String.Format(" {0:d}", i + 1);
                    if (ele < 0) ele = i;
                }
                if (ele < 0) continue;
                GetSoilFluidProperties(ele, out rho, out rhoF, out bulkF, out permH, out permV);
                // Example: elements 3, 7 and 9 write "foreach e { 3 7 9 } {", with the doubled
                // braces of the format string becoming single braces.
                fp.Write("foreach e {{{0} }} {{\n", eles);
                // Parameter tags 2e-1 and 2e are unique per element; for example, element 7 uses
                // 13 and 14.
                fp.Write("    parameter [expr 2*$e-1] element $e hPerm\n");
                fp.Write("    parameter [expr 2*$e] element $e vPerm\n");
                fp.Write("    updateParameter [expr 2*$e-1] {0:e6}\n", permH);
                fp.Write("    updateParameter [expr 2*$e] {0:e6}\n", permV);
                fp.Write("}\n");
            }
            fp.Write("\n");
        }

        // the axial load of Pile Parameters (per pile) on the pile head(s), downward, after the pile is added, then kept
        // constant; steps and tolerances of GravityAnalysis_ForApplyVerticalLoadOnly; traced as the run of the pile stage
        private void WritePileHeadLoadStage(StreamWriter fp, int runNo, double gamma)
        {
            // The steps and tolerances come from the vertical-load analysis type, not the current
            // one; at least one step is run.
            int at = (int)OpenSeesPLDoc.AnalysisType.GravityAnalysis_ForApplyVerticalLoadOnly;
            int nSteps = Math.Max(plDoc.m_intOSanalyzeNum3[at], 1);
            double dt = plDoc.m_dbOStestDt3[at];
            double P = -plDoc.m_dbPileHeadForce * m_dbFForce;

            fp.Write("#############################################################\n");
            fp.Write("# GRAVITY APPLICATION (vertical load on the pile head)\n");
            fp.Write("loadConst -time 0.0\n");
            // After the time reset, the linear series reaches factor 1 at nSteps·dt. Example: 10
            // steps of 0.1 give a factor of 1.0, so the full load is on at t = 1.0.
            fp.Write("timeSeries Linear 40 -factor {0:e6}\n", 1.0 / (nSteps * dt));
            fp.Write("pattern Plain 40 40 {\n");
            if (plDoc.m_blPileGroup)
            {
                // each pile head; a pile cut by the symmetry plane of a half mesh keeps its part of the load
                for (int i = 0; i < plDoc.m_intNumPilesInMesh; i++)
                {
                    // The first NumPilesX piles of a group are divided by the element-0 mesh
                    // factor; the others carry the full load.
                    double r = (i < plDoc.m_intNumPilesX) ? 1.0 / PileMeshFactor(0) : 1.0;
                    fp.Write("    load {0:d} 0.0 0.0 {1:e6} 0.0 0.0 0.0\n", BeamTag(plDoc.m_intPileCapNodes[i]), P * r);
                }
            }
            else
            {
                fp.Write("    load {0:d} 0.0 0.0 {1:e6} 0.0 0.0 0.0\n", MeshNodeTag(plDoc.m_intPointLoadNode), P * MeshLoadScale());
            }
            fp.Write("}\n");
            fp.Write("wipeAnalysis\n");
            WriteSolver(fp, plDoc.m_dbOStestTol3[at], plDoc.m_intOStestNumIter3[at], SystemString(), AlgorithmString());
            fp.Write("integrator Newmark {0:g} [expr pow({0:g}+0.5, 2)/4]\n", gamma);
            fp.Write("analysis Transient\n\n");
            WriteAnalyzeSteps(fp, runNo, nSteps, dt);
            // Holds the full head load constant through the following stages.
            fp.Write("loadConst -time 0.0\n");
            fp.Write("puts \"Vertical load on the pile head done.\"\n\n");
        }

        /// <summary>
        /// The traced total is the step count, and traceCurr writes the step index. A failed step
        /// makes the script return the error code instead of continuing the stage.
        /// </summary>
        private void WriteAnalyzeSteps(StreamWriter fp, int runNo, int nSteps, double dt)
        {
            if (nSteps < 1) nSteps = 1;
            fp.Write("traceRun {0:d} {1:g}\n", runNo, nSteps);
            fp.Write("for {{set i 1}} {{$i <= {0}}} {{incr i}} {{\n", nSteps);
            fp.Write("    set ok [analyze 1 {0:g}]\n", dt);
            fp.Write("    if {$ok != 0} { return $ok }\n");
            fp.Write("    traceCurr $i\n");
            fp.Write("}\n");
        }

        /// <summary>
        /// Runs an eigen analysis for the requested number of modes. Each mode's shape goes to
        /// $name.eig&lt;i&gt; over all nodes, and the frequencies go to $name.frq. Example:
        /// eigenvalue 400 gives 20/(2π) ≈ 3.18 Hz.
        /// </summary>
        private void WriteModalStage(StreamWriter fp, int totalRunNo)
        {
            int n = plDoc.m_intNumberOfNaturalFrequencies;
            fp.Write("# eigenvalue analysis\n");
            fp.Write("traceRun {0:d} 1\n", TraceRunNumber(totalRunNo, totalRunNo));
            for (int i = 1; i <= n; i++)
            {
                fp.Write("recorder Node -file $name.eig{0:d} -node {{*}}$allNodes -dof 1 2 3 \"eigen {0:d}\"\n", i);
            }
            fp.Write("set lambda [eigen {0:d}]\n", n);
            fp.Write("set fileId [open $name.frq \"w\"]\n");
            fp.Write("# natural frequencies (Hz); a negative eigenvalue is written as it is\n");
            fp.Write("foreach lam $lambda {\n");
            fp.Write("    if {$lam < 0} {puts $fileId $lam} else {puts $fileId [expr sqrt($lam)/(2.0*$pi)]}\n");
            fp.Write("}\n");
            fp.Write("close $fileId\n");
            // record writes the eigenvector recorders once after eigen.
            fp.Write("record\n");
            fp.Write("traceCurr 1\n");
        }

        private void WriteRayleigh(StreamWriter fp)
        {
            double am = plDoc.m_dbAm, ak = plDoc.m_dbAk;
            // With damping ratios, the mass and stiffness coefficients come from the two
            // frequencies. Example: 1 and 5 Hz at 5 % each give am ≈ 0.524 and ak ≈ 0.00265. Equal
            // frequencies keep the entered coefficients.
            if (plDoc.m_blByDampingRatios)
            {
                double w1 = 2.0 * Math.PI * plDoc.m_dbFrequency1;
                double w2 = 2.0 * Math.PI * plDoc.m_dbFrequency2;
                double z1 = plDoc.m_dbDampingratio1 / 100.0, z2 = plDoc.m_dbDampingratio2 / 100.0;
                if (Math.Abs(w2 * w2 - w1 * w1) > 1e-12)
                {
                    am = 2.0 * w1 * w2 * (z1 * w2 - z2 * w1) / (w2 * w2 - w1 * w1);
                    ak = 2.0 * (z2 * w2 - z1 * w1) / (w2 * w2 - w1 * w1);
                }
            }
            // Damping type 1 overrides with one ratio over the range: am = 2ζw1w2/(w1+w2) and ak =
            // 2ζ/(w1+w2).
            if (plDoc.m_intDampingType == 1)
            {
                // Luco damping: one ratio over the frequency range
                double w1 = 2.0 * Math.PI * plDoc.m_dbFrequency1;
                double w2 = 2.0 * Math.PI * plDoc.m_dbFrequency2;
                am = 2.0 * plDoc.m_dbDampingRatio * w1 * w2 / (w1 + w2);
                ak = 2.0 * plDoc.m_dbDampingRatio / (w1 + w2);
            }
            // stiffness proportional part on the initial, current or last committed tangent
            if (plDoc.m_intTangentType == 1)
                fp.Write("rayleigh {0:e6} {1:e6} 0.0 0.0\n", am, ak);
            else if (plDoc.m_intTangentType == 2)
                fp.Write("rayleigh {0:e6} 0.0 0.0 {1:e6}\n", am, ak);
            else
                fp.Write("rayleigh {0:e6} 0.0 {1:e6} 0.0\n", am, ak);
        }

        /// <summary>
        /// The traced total is the analysis time, and traceCurr reports [getTime]. Example: total
        /// 20 with dt 0.005 gives 4000 steps.
        /// </summary>
        private void WriteTransientLoop(StreamWriter fp, int runNo, double dt, double totalTime, bool blStopFile)
        {
            fp.Write("traceRun {0:d} {1:g}\n", runNo, totalTime);
            fp.Write("set dt {0:g}\n", dt);
            fp.Write("set nSteps [expr int({0:g}/$dt + 0.5)]\n", totalTime);
            fp.Write("set startT [clock seconds]\n");
            fp.Write("for {set i 1} {$i <= $nSteps} {incr i} {\n");
            fp.Write("    set ok [analyze 1 $dt]\n");
            fp.Write("    if {$ok != 0} {\n");
            // A failed step is retried as four quarter steps; if that also fails, the loop stops
            // and the script goes on to the final trace.
            fp.Write("        set ok [analyze 4 [expr $dt/4.0]]\n");
            fp.Write("        if {$ok != 0} { break }\n");
            fp.Write("    }\n");
            fp.Write("    traceCurr [getTime]\n");
            if (blStopFile)
            {
                // Only base shaking checks the stop file, which the multi-motion window creates.
                fp.Write("    if {[file exists $tracefnameStop]} { break }\n");
            }
            fp.Write("}\n");
            fp.Write("set endT [clock seconds]\n");
            fp.Write("puts \"Execution time: [expr $endT-$startT] seconds.\"\n");
        }

        /// <summary>
        /// Rebuilds the analysis with the dynamic tolerance, iteration limit and Newmark gamma;
        /// Rayleigh damping is set before the analysis is created.
        /// </summary>
        private void WriteDynamicAnalysis(StreamWriter fp)
        {
            fp.Write("wipeAnalysis\n");
            WriteSolver(fp, plDoc.m_dbOpenSees_tol, plDoc.m_intOpenSees_maxNumIter, SystemString(), AlgorithmString());
            double gamma = plDoc.m_dbOpenSees_gamma;
            fp.Write("integrator Newmark {0:g} [expr pow({0:g}+0.5, 2)/4]\n", gamma);
            WriteRayleigh(fp);
            fp.Write("analysis Transient\n\n");
        }

        /// <summary>
        /// Example: dt 0.01 and an interval of 5 give " -dT 0.05". An interval of 1 or less records
        /// every step.
        /// </summary>
        private string OutputDT(double dt)
        {
            if (plDoc.m_intOutputInterval > 1)
                return String.Format(" -dT {0:g}", dt * plDoc.m_intOutputInterval);
            return "";
        }

        private void WriteBaseShakingStage(StreamWriter fp, int num, int totalRunNo)
        {
            double dt, totalTime;
            bool[] dirOn = new bool[3];
            double[] scale = new double[3];
            string[] sfx = { "", "Y", "Z" };

            // In multi-motion runs, computation starts at the step nearest the compute start time.
            // Example: 2000 points at 0.01 with start 1.0 give startmnum 100 and a duration of
            // 19.0. All three directions are applied.
            if (plDoc.m_intFEAType == 3)
            {
                dt = plDoc.m_dbMultiMotion_TimeStep;
                double motionDt = plDoc.m_dbMultiMotionMotion_timeStep[num];
                int startmnum = (int)(plDoc.m_dbComputeStartTime / motionDt + 0.5);
                double duration = (plDoc.m_intMultiMotionMotion_numOfPoints[num] - startmnum) * motionDt;
                if (plDoc.m_intMultiMotion_ComputeResponseType == 1)
                    totalTime = plDoc.m_dbMultiMotion_TotalTime;
                else
                    totalTime = duration + plDoc.m_dbMultiMotion_FreeVibrationDuration;
                dirOn[0] = true; dirOn[1] = true; dirOn[2] = true;
            }
            else
            {
                // Base shaking uses the longest motion duration set by
                // CreateBaseShakingMotionFiles, so that method must run first.
                dt = plDoc.m_dbComputationTimeStep;
                dirOn[0] = plDoc.m_blInputMotionX; dirOn[1] = plDoc.m_blInputMotionY; dirOn[2] = plDoc.m_blInputMotionZ;
                totalTime = m_dbMotionDuration + plDoc.m_dbFreeVibrationDuration;
            }
            scale[0] = plDoc.m_dbScaleFactor; scale[1] = plDoc.m_dbScaleFactorY; scale[2] = plDoc.m_dbScaleFactorZ;

            // the output recorders again, with the output interval
            string dT = OutputDT(dt);
            // Recorders are replaced only when an output interval applies. The pile flag is
            // rebuilt the same way as in WriteTclFile.
            if (dT.Length > 0)
            {
                fp.Write("remove recorders\n");
                WriteOutputRecorders(fp, !plDoc.m_blRemovePileAndRigidLinks && !plDoc.m_blShearBeamAnalysis, dT);
            }

            fp.Write("# base shaking\n");
            for (int d = 0; d < 3; d++)
            {
                if (!dirOn[d]) continue;
                // On an elastic bedrock, the time and velocity values are written inline into the
                // Path series; series tags are 20, 21 and 22 by direction.
                if (plDoc.m_intBedrock > 0)
                {
                    // elastic bedrock: the input (upward) motion is a force rho*Vs*A*velocity on the base nodes
                    fp.Write("timeSeries Path {0:d} -time {{", 20 + d);
                    WriteFileValues(fp, "acc_time" + sfx[d] + ".txt");
                    fp.Write("} -values {");
                    WriteFileValues(fp, "vel_value" + sfx[d] + ".txt");
                    fp.Write("}} -factor {0:e6}\n", scale[d] * (m_dbFL / (plDoc.m_intUnit == 1 ? plDoc.ftTom : 1.0)));
                    // Only x and y get base force patterns. Each base node gets 2·rho·Vs·area
                    // times the velocity series, with a 0.0 pore-pressure component on u-p corner
                    // nodes.
                    if (d < 2)
                    {
                        fp.Write("pattern Plain {0:d} {1:d} {{\n", 20 + d, 20 + d);
                        for (int k = 0; k < plDoc.m_intNumBaseDashpotEles; k++)
                        {
                            double c = plDoc.m_dbBaseDashpotArea[k] * m_dbFL * m_dbFL;
                            int node = plDoc.m_intBaseDashpotEles[k, 2];
                            if (d == 0)
                                fp.Write("    load {0:d} [expr 2.0*$rockDen*$rockVs*{1:e6}] 0.0 0.0{2}\n", node, c, IsUpNode(node) ? " 0.0" : "");
                            else
                                fp.Write("    load {0:d} 0.0 [expr 2.0*$rockDen*$rockVs*{1:e6}] 0.0{2}\n", node, c, IsUpNode(node) ? " 0.0" : "");
                        }
                        fp.Write("}\n");
                    }
                }
                else
                {
                    // On a rigid base, the acceleration files drive a uniform excitation in
                    // direction d+1, scaled by the factor times $accGravity.
                    fp.Write("timeSeries Path {0:d} -filePath acc_value{1}.txt -fileTime acc_time{1}.txt -factor [expr {2:e6}*$accGravity]\n",
                        20 + d, sfx[d], scale[d]);
                    fp.Write("pattern UniformExcitation {0:d} {1:d} -accel {0:d}\n", 20 + d, d + 1);
                }
            }
            fp.Write("\n");

            // A nonlinear analysis switches the soil to stage 1 only now, after the gravity runs.
            if (plDoc.m_intAnalysisType == 1)
            {
                WriteMaterialStage(fp, 1);
            }
            WriteDynamicAnalysis(fp);
            WriteTransientLoop(fp, TraceRunNumber(totalRunNo, totalRunNo), dt, totalTime, true);
        }

        /// <summary>
        /// Only u-p corner nodes carry the fourth dof, so loads on them need an extra 0.0.
        /// </summary>
        private bool IsUpNode(int node)
        {
            return m_blUP && node <= NumCornerNodes();
        }

        /// <summary>
        /// Each non-blank trimmed line becomes one list item. If the file cannot be read, nothing
        /// is written and the Tcl list stays empty.
        /// </summary>
        private void WriteFileValues(StreamWriter fp, string file)
        {
            string[] lines;
            try
            {
                lines = File.ReadAllLines(file);
            }
            catch
            {
                return;
            }
            foreach (string s in lines)
            {
                if (s.Trim().Length > 0) fp.Write(" {0}", s.Trim());
            }
        }

        #endregion

        #region pushover

        // the factor history of the pushover in units of the increment (force or displacement per step)
        private double[] PushoverFactors(out double dtLoad)
        {
            // dtLoad stays 1 for static pushovers, so with LoadControl 1 step i applies factor
            // f[i].
            dtLoad = 1.0;
            int i, n;
            double[] f;

            // U-Push prefixes a 0 to the entered factors; a dynamic U-Push spreads them over the
            // loading duration. If the string cannot be converted, the history is just {0, 1}.
            if (plDoc.m_intPushoverType == 2)
            {
                // U-Push factors
                double[] arr = null;
                n = 0;
                if (!plDoc.ConvertStringToNumbers(plDoc.m_strUPushInfo, 1, ref n, ref arr) || n <= 0)
                {
                    return new double[] { 0.0, 1.0 };
                }
                f = new double[n + 1];
                f[0] = 0.0;
                for (i = 0; i < n; i++) f[i + 1] = arr[i];
                if (plDoc.m_blDynamicPushover) dtLoad = plDoc.m_dbDynamicPushoverDuration / n;
                return f;
            }

            // Example: 8 steps per cycle and no increase give q = 2, and the values 0, 1, 2, 1, 0,
            // -1, -2, -1, 0, 1, and so on, cut at the rounded total loading time plus one entry.
            if (plDoc.m_intPushoverType == 1 && !plDoc.m_blDynamicPushover)
            {
                // cyclic: each cycle goes up a quarter, down a half and up a quarter of its steps
                int total = (int)(plDoc.m_dbTotalLoadingTime + 0.5);
                System.Collections.Generic.List<double> lst = new System.Collections.Generic.List<double>();
                lst.Add(0.0);
                double v = 0.0;
                int cycle = 0;
                while (lst.Count <= total)
                {
                    int steps = plDoc.m_intNumberOfStepsPerCycle + cycle * plDoc.m_intNumberOfIncreasingStepsPerCycle;
                    // Each cycle has at least 4 steps, and its length grows by the increasing
                    // steps per cycle.
                    if (steps < 4) steps = 4;
                    int q = steps / 4;
                    for (i = 0; i < q && lst.Count <= total; i++) { v += 1.0; lst.Add(v); }
                    for (i = 0; i < 2 * q && lst.Count <= total; i++) { v -= 1.0; lst.Add(v); }
                    for (i = 0; i < q && lst.Count <= total; i++) { v += 1.0; lst.Add(v); }
                    cycle++;
                }
                return lst.ToArray();
            }

            if (plDoc.m_blDynamicPushover)
            {
                dtLoad = plDoc.m_dbDynamicPushoverTimeStep;
                // The history has one value per time step up to the total compute time.
                n = (int)(plDoc.m_dbDynamicTotalComputeTime / dtLoad + 0.5);
                f = new double[n + 1];
                for (i = 0; i <= n; i++)
                {
                    double t = i * dtLoad;
                    if (plDoc.m_intPushoverType == 1)
                    {
                        // sine wave with increasing amplitude
                        if (t <= plDoc.m_dbSineWaveDuration)
                            f[i] = (1.0 + plDoc.m_dbSineWaveSlope * t) * Math.Sin(2.0 * Math.PI * plDoc.m_dbSineWaveFrequency * t);
                        else if (plDoc.m_intLoadingAfterward == 0)
                            f[i] = f[i - 1];
                        else
                            f[i] = 0.0;
                    }
                    else
                    {
                        // monotonic over the loading duration
                        double tl = Math.Min(t, plDoc.m_dbDynamicPushoverDuration);
                        f[i] = tl / dtLoad;
                    }
                }
                return f;
            }

            // static monotonic
            n = (int)(plDoc.m_dbTotalLoadingTime + 0.5);
            f = new double[n + 1];
            for (i = 0; i <= n; i++) f[i] = i;
            return f;
        }

        // nodes that take the pushover and their factors: the pile head, or the soil nodes of the far lateral
        // boundary that the mesh chose for the shear-beam (factor 1) and profile pushover (m_dbAppliedNodesLoadFactor)
        private void PushoverNodes(out int[] nodes, out double[] factors)
        {
            // A single node is used for a pushover at location 0, for a missing applied-node list
            // and for the shear beam.
            if (plDoc.m_intAppliedLocation == 0 || plDoc.m_intAppliedNodes == null || plDoc.m_blShearBeamAnalysis)
            {
                int node = MeshNodeTag(plDoc.m_intPointLoadNode);
                // With the pile removed, the load goes to the soil node tied to the pile's surface
                // node, or to the first ground surface node when no tie matches.
                if (plDoc.m_blRemovePileAndRigidLinks && !plDoc.m_blShearBeamAnalysis)
                {
                    // no pile: the soil node that the pile would be tied to at the ground surface
                    node = plDoc.m_intGroundSurfaceNodes[0];
                    for (int i = 0; i < plDoc.m_intNumTiedPileNodes; i++)
                    {
                        if (plDoc.m_intTiedPileNodes[i, 1] == plDoc.m_intPileNodeAtSurface && plDoc.m_intTiedPileNodes[i, 0] > 0)
                        {
                            node = plDoc.m_intTiedPileNodes[i, 0];
                            break;
                        }
                    }
                }
                nodes = new int[] { node };
                factors = new double[] { 1.0 };
                return;
            }
            // Profile pushover (location 2) takes each node's load factor; any other location uses
            // 1.
            int n = plDoc.m_intNumAppliedNodes;
            nodes = new int[n];
            factors = new double[n];
            for (int i = 0; i < n; i++)
            {
                nodes[i] = plDoc.m_intAppliedNodes[i];
                factors[i] = (plDoc.m_intAppliedLocation == 2) ? plDoc.m_dbAppliedNodesLoadFactor[i] : 1.0;
            }
        }

        // surface load (pressure X, Y, Z per step) on the ground surface: nodal forces from the top faces of the surface elements
        private void WriteSurfaceLoads(StreamWriter fp)
        {
            // Nothing is written when all three pressures are 0 or when there is no list of
            // surface elements.
            if (plDoc.m_dbSurfaceLoadX == 0 && plDoc.m_dbSurfaceLoadY == 0 && plDoc.m_dbSurfaceLoadZ == 0)
                return;
            if (plDoc.m_intSoilElementsAtGroundSurface == null)
                return;
            // The top face is taken as columns 4 to 7 of the 8-node connectivity, even for 20-node
            // meshes, and the element numbers are 1-based.
            int[,] conn = plDoc.m_blShearBeamAnalysis ? plDoc.m_intShearBeamConn : plDoc.m_intConn;
            double[] area = new double[NumCornerNodes() + 1];
            double[] a = new double[3], b = new double[3], c = new double[3], d = new double[3];
            foreach (int e in plDoc.m_intSoilElementsAtGroundSurface)
            {
                if (e <= 0) continue;
                GetSoilNodeCoor(conn[e - 1, 4], a);
                GetSoilNodeCoor(conn[e - 1, 5], b);
                GetSoilNodeCoor(conn[e - 1, 6], c);
                GetSoilNodeCoor(conn[e - 1, 7], d);
                // The plan area is half the cross product of the diagonals. Example: a 2 by 2 face
                // has diagonals (2, 2) and (-2, 2), giving 0.5·8 = 4.
                double A = 0.5 * Math.Abs((c[0] - a[0]) * (d[1] - b[1]) - (d[0] - b[0]) * (c[1] - a[1]));
                // Each corner takes a quarter of the face area, and shared nodes add up the
                // quarters of all their faces.
                for (int k = 4; k < 8; k++) area[conn[e - 1, k]] += A / 4.0;
            }
            // Pressure times area in document units becomes force through the pressure and
            // length-squared factors. Vertical pressure acts downward.
            double f = m_dbFPress * m_dbFL * m_dbFL;
            for (int n = 1; n < area.Length; n++)
            {
                if (area[n] <= 0) continue;
                fp.Write("    load {0:d} {1:e6} {2:e6} {3:e6}{4}\n", n, plDoc.m_dbSurfaceLoadX * f * area[n],
                    plDoc.m_dbSurfaceLoadY * f * area[n], -plDoc.m_dbSurfaceLoadZ * f * area[n], IsUpNode(n) ? " 0.0" : "");
            }
        }

        /// <summary>
        /// The pushover uses one Path series (tag 30) and one Plain pattern holding forces, imposed
        /// displacements and surface loads. A static pushover uses LoadControl 1; a dynamic one
        /// uses the transient loop without the stop file.
        /// </summary>
        private void WritePushoverStage(StreamWriter fp, int totalRunNo)
        {
            double dtLoad;
            double[] f = PushoverFactors(out dtLoad);
            int[] nodes;
            double[] factors;
            PushoverNodes(out nodes, out factors);
            // Example: a half mesh halves each force factor.
            if (plDoc.m_blForceBasedPushover)
            {
                // forces on the part of the model the mesh holds; imposed displacements stay as they are
                for (int i = 0; i < factors.Length; i++) factors[i] *= MeshLoadScale();
            }

            fp.Write("# pushover\n");
            // The series values are the pushover factors spaced by dtLoad, and every nodal value
            // below is multiplied by them.
            fp.Write("timeSeries Path 30 -dt {0:g} -values {{", dtLoad);
            for (int i = 0; i < f.Length; i++) fp.Write(" {0:g}", f[i]);
            fp.Write(" }\n");
            fp.Write("pattern Plain 30 30 {\n");
            for (int i = 0; i < nodes.Length; i++)
            {
                // Tags up to m_intNumSoilNodes are soil nodes, with three translations plus pore
                // pressure on u-p corners; higher tags are 6-dof beam nodes.
                if (plDoc.m_blForceBasedPushover && nodes[i] <= m_intNumSoilNodes)
                {
                    // a soil node (translations, and the pore pressure dof)
                    fp.Write("    load {0:d} {1:e6} {2:e6} {3:e6}{4}\n", nodes[i],
                        plDoc.m_dbForceX * m_dbFForce * factors[i], plDoc.m_dbForceY * m_dbFForce * factors[i],
                        plDoc.m_dbForceZ * m_dbFForce * factors[i], IsUpNode(nodes[i]) ? " 0.0" : "");
                }
                else if (plDoc.m_blForceBasedPushover)
                {
                    fp.Write("    load {0:d} {1:e6} {2:e6} {3:e6} {4:e6} {5:e6} {6:e6}\n", nodes[i],
                        plDoc.m_dbForceX * m_dbFForce * factors[i], plDoc.m_dbForceY * m_dbFForce * factors[i],
                        plDoc.m_dbForceZ * m_dbFForce * factors[i], plDoc.m_dbMomentX * m_dbFMoment * factors[i],
                        plDoc.m_dbMomentY * m_dbFMoment * factors[i], plDoc.m_dbMomentZ * m_dbFMoment * factors[i]);
                }
                else
                {
                    SpecifyDisp(fp, nodes[i], factors[i]);
                }
            }
            WriteSurfaceLoads(fp);
            fp.Write("}\n\n");

            double totalTime = (f.Length - 1) * dtLoad;
            // A dynamic pushover uses the dynamic time step and total compute time; the stop file
            // is not checked.
            if (plDoc.m_blDynamicPushover)
            {
                if (plDoc.m_intAnalysisType == 1) WriteMaterialStage(fp, 1);
                WriteDynamicAnalysis(fp);
                WriteTransientLoop(fp, TraceRunNumber(totalRunNo, totalRunNo), plDoc.m_dbDynamicPushoverTimeStep,
                    plDoc.m_dbDynamicTotalComputeTime, false);
            }
            else
            {
                if (plDoc.m_intAnalysisType == 1) WriteMaterialStage(fp, 1);
                fp.Write("wipeAnalysis\n");
                WriteSolver(fp, plDoc.m_dbOpenSees_tol, plDoc.m_intOpenSees_maxNumIter, SystemString(), AlgorithmString());
                // Each static step advances the load factor by 1 and stops at the first failure,
                // with the trace total equal to the step count.
                fp.Write("integrator LoadControl 1\n");
                fp.Write("analysis Static\n\n");
                fp.Write("traceRun {0:d} {1:d}\n", TraceRunNumber(totalRunNo, totalRunNo), f.Length - 1);
                fp.Write("for {{set i 1}} {{$i <= {0}}} {{incr i}} {{\n", f.Length - 1);
                fp.Write("    set ok [analyze 1]\n");
                fp.Write("    if {$ok != 0} { break }\n");
                fp.Write("    traceCurr $i\n");
                fp.Write("}\n");
            }
        }

        #endregion

        #region base shaking input motion files

        /// <summary>
        /// The longest motion duration over the three directions, set by
        /// CreateBaseShakingMotionFiles and read by WriteBaseShakingStage for base shaking.
        /// </summary>
        private double m_dbMotionDuration;

        // acc_time*.txt / acc_value*.txt (and vel_value*.txt for an elastic bedrock) of the three directions
        private bool CreateBaseShakingMotionFiles()
        {
            // Each direction ends with acc_time, acc_value and vel_value files split from its cpl
            // file, whether the direction is used or not.
            string[] sfx = { "", "Y", "Z" };
            bool[] on = { plDoc.m_blInputMotionX, plDoc.m_blInputMotionY, plDoc.m_blInputMotionZ };
            int[] type = { plDoc.m_intInputMotion, plDoc.m_intInputMotionY, plDoc.m_intInputMotionZ };
            double[] freq = { plDoc.m_dbFrequency, plDoc.m_dbFrequencyY, plDoc.m_dbFrequencyZ };
            int[] cycles = { plDoc.m_intNumberOfCycles, plDoc.m_intNumberOfCyclesY, plDoc.m_intNumberOfCyclesZ };
            string[] cpl = { "cpl1.acc", "cpl1Y.acc", "cpl1Z.acc" };
            m_dbMotionDuration = 0.0;

            for (int d = 0; d < 3; d++)
            {
                // U-Shake input is read by ReadUShake, and the duration is taken from that
                // direction's Ushake step field.
                if (on[d] && type[d] == 1)
                {
                    if (ReadUShake(d) == false) return false;
                    double last = (d == 0) ? plDoc.m_dbUshakeNstep : ((d == 1) ? plDoc.m_dbUshakeNstepY : plDoc.m_dbUshakeNstepZ);
                    m_dbMotionDuration = Math.Max(m_dbMotionDuration, last);
                }
                else
                {
                    StreamWriter sw = null;
                    try
                    {
                        sw = new StreamWriter(cpl[d], false);
                    }
                    catch (Exception E)
                    {
                        MessageBox.Show(String.Format("Error in writing file: '{0}'", E), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                        return false;
                    }
                    // A harmonic record of unit amplitude runs over cycles/frequency at the
                    // computation time step. Example: 2 Hz and 5 cycles at 0.01 give 250 rows
                    // after the zero row and a duration of 2.5.
                    if (on[d] && freq[d] > 0 && cycles[d] > 0)
                    {
                        // harmonic base motion (g)
                        double dur = cycles[d] / freq[d];
                        double dt = plDoc.m_dbComputationTimeStep;
                        int n = (int)(dur / dt + 0.5);
                        sw.WriteLine("{0,10:F6} {1,15:E}", 0.0, 0.0);
                        for (int i = 1; i <= n; i++)
                        {
                            double t = i * dt;
                            sw.WriteLine("{0,10:F6} {1,15:E}", t, Math.Sin(2.0 * Math.PI * freq[d] * t));
                        }
                        m_dbMotionDuration = Math.Max(m_dbMotionDuration, n * dt);
                    }
                    else
                    {
                        // An unused or non-harmonic direction gets a two-point zero record
                        // reaching 1e6 s, so its series stays 0 for any run length.
                        sw.WriteLine("{0,10:F6} {1,15:E}", 0.0, 0.0);
                        sw.WriteLine("{0,10:F6} {1,15:E}", 1.0e6, 0.0);
                    }
                    sw.Close();
                }
                // Any failure of SplitFile shows a message and stops before the Tcl file is
                // opened.
                if (!plDoc.SplitFile(cpl[d], "acc_time" + sfx[d] + ".txt", "acc_value" + sfx[d] + ".txt", "vel_value" + sfx[d] + ".txt"))
                {
                    MessageBox.Show(String.Format("Error in writing file: '{0}'", "acc_time" + sfx[d] + ".txt"), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                    return false;
                }
            }
            return true;
        }

        // vel_value*.txt of the motion's acc files (multiple motions on an elastic bedrock)
        private bool CreateVelocityFiles()
        {
            // For multiple motions, each direction's time and acceleration files are joined line
            // by line into its cpl file and split again to add the velocity file.
            string[] sfx = { "", "Y", "Z" };
            for (int d = 0; d < 3; d++)
            {
                string t = "acc_time" + sfx[d] + ".txt", a = "acc_value" + sfx[d] + ".txt", cpl = "cpl1" + sfx[d] + ".acc";
                try
                {
                    string[] times = File.ReadAllLines(t), accs = File.ReadAllLines(a);
                    // Rows beyond the shorter of the two files are dropped. A missing file for any
                    // direction shows a message and ends with false.
                    string[] lines = new string[Math.Min(times.Length, accs.Length)];
                    for (int i = 0; i < lines.Length; i++) lines[i] = times[i] + " " + accs[i];
                    File.WriteAllLines(cpl, lines);
                }
                catch (Exception E)
                {
                    MessageBox.Show(String.Format("Error in reading file: '{0}'", E), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                    return false;
                }
                if (!plDoc.SplitFile(cpl, t, a, "vel_value" + sfx[d] + ".txt"))
                {
                    MessageBox.Show(String.Format("Error in writing file: '{0}'", "vel_value" + sfx[d] + ".txt"), "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
