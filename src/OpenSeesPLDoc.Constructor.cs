/*
 * Decides which licence level the program runs at, then fills a new document object with empty
 * model storage. It loads a helper assembly from the program folder by reflection and compares the
 * serial and register values it reports with the values read through keylok. It also derives
 * display version strings from the executing assembly, allocates the per-slot material arrays,
 * layer arrays, motion-name collections and view buffers, and finally calls initVariables(true).
 * After the licence check, m_intVersion holds either the dongle code or the educational code.
 * Every failure path lowers it to the educational code, but only the no-key and mismatch paths
 * show a message box.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;
using System.Windows;
using System.Reflection;
using System.Collections.ObjectModel;

#pragma warning disable 162
#pragma warning disable 108

namespace OpenSeesPL
{
    public partial class OpenSeesPLDoc
    {
        /// <summary>
        /// The order of steps matters here. The level codes are set before m_intVersion and the
        /// warning text read them. The licence check finishes before m_strVersionShort is blanked
        /// for the educational level. All arrays and collections exist before initVariables runs.
        /// </summary>
        public OpenSeesPLDoc()
        {
            // These defaults stay in place when the helper file is missing or when loading fails
            // before its getters run. When the getters succeed, their results replace them and
            // become the expected values for the key comparison.
            m_strSerialNumber = "0";
            m_strReg0Number = "0000";
            m_strReg1Number = "0000";

            // Level codes that m_intVersion is compared against, so they are assigned before
            // m_intVersion itself. The element maximum is also formatted into the shared warning
            // text.
            m_intEDUCATIONAL_VERSION_MAXIMUM_NUMBER_OF_ELEMENTS = 50;
            m_intEDUCATIONAL_VERSION_VERSION_NUMBER = 0;
            m_intDONGLE_VERSION_VERSION_NUMBER = 1;
            m_intFULL_VERSION_VERSION_NUMBER = 8;
            m_intUNRESTRICTED_FULL_VERSION_VERSION_NUMBER = 9;

            // Starts at the dongle code and is only ever lowered to the educational code further
            // down, so with this assignment the dongle branch below is always entered.
            m_intVersion = m_intDONGLE_VERSION_VERSION_NUMBER;

            // Warning text appended to the messages below. With a maximum of 50 it reads "must be
            // less than 50" in every message that embeds it.
            string a = String.Format("In Edu Version, the total number of soil elements must be less than {0} for " +
                                    "Pile Group, Outermost Zone, or Piled Raft scenarios. Otherwise, analysis will not be executed " +
                                    "and result will not be displayed either.", m_intEDUCATIONAL_VERSION_MAXIMUM_NUMBER_OF_ELEMENTS);

            // b is shown when IsPresent() returns false, and c when any key value differs from the
            // helper's value. Each message blocks until the user closes the box.
            string b = String.Format("Security key not found or your license ran out! OpenSeesPL will operate as Edu Version.\n\n {0}", a);
            string c = String.Format("Security key found but invalid! OpenSeesPL will operate as Edu Version. \n\n {0}", a);
            string d = String.Format(
                "The current number of active user sessions exceeds the maximum allowed value! OpenSeesPL will operate as Edu Version. \n\n {0}",
                a);

            // Cleared here so that every path that never reaches GetExpDate leaves the expiry text
            // empty.
            m_strExpDate = "";
            if (m_intVersion == m_intDONGLE_VERSION_VERSION_NUMBER)
            {

                // The helper is looked for in the application base folder. If the file is absent,
                // keylok is never queried and the level drops to educational without any message.
                string utilPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PL_util.dll");
                if (File.Exists(utilPath))
                {
                    try
                    {
                        // The type and its three getters are resolved by name at run time. A
                        // missing type (GetType returns null, so CreateInstance throws), a failed
                        // construction or a throwing getter all end in the catch below.
                        Assembly asm = Assembly.LoadFrom(utilPath);
                        Type type = asm.GetType("PL_util.Dongle");
                        object dongle = Activator.CreateInstance(type);

                        // The helper's serial and register texts overwrite the defaults. These
                        // fields keep the helper's values even if the level drops later.
                        m_strSerialNumber = (String)type.InvokeMember("getSerialNumber", BindingFlags.InvokeMethod, null, dongle, null);
                        m_strReg0Number = (String)type.InvokeMember("getReg0Number", BindingFlags.InvokeMethod, null, dongle, null);
                        m_strReg1Number = (String)type.InvokeMember("getReg1Number", BindingFlags.InvokeMethod, null, dongle, null);

                        // When no key is reported, message b is shown and the level drops. The
                        // reads of the serial number, registers and expiry date are then skipped
                        // entirely.
                        if (keylokCSharpDemo.keylok.IsPresent() == false)
                        {
                            System.Windows.MessageBox.Show(b, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            m_intVersion = m_intEDUCATIONAL_VERSION_VERSION_NUMBER;
                        }
                        else
                        {
                            // AuthorizeRead is called once, before the serial and register reads
                            // that follow it.
                            keylokCSharpDemo.keylok.AuthorizeRead();

                            // Each 16-bit value is turned into its decimal text so it can be
                            // compared with the helper's strings. A serial of 1234 becomes "1234",
                            // and ToString adds no leading zeros, so a helper value of "0123"
                            // would not equal a read of 123.
                            UInt16 serialNo = keylokCSharpDemo.keylok.ReadSerialNo();
                            String sn = serialNo.ToString();

                            UInt16 reg0 = keylokCSharpDemo.keylok.ReadRegister(0);
                            String reg0s = reg0.ToString();

                            UInt16 reg1 = keylokCSharpDemo.keylok.ReadRegister(1);
                            String reg1s = reg1.ToString();

                            // A difference in any one of the three values is enough: message c is
                            // shown and the level drops. Execution still continues to the expiry
                            // read, so the expiry text is filled even after a mismatch.
                            if ((sn != m_strSerialNumber) || (reg0s != m_strReg0Number) || (reg1s != m_strReg1Number))
                            {
                                System.Windows.MessageBox.Show(c, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                m_intVersion = m_intEDUCATIONAL_VERSION_VERSION_NUMBER;
                            }

                            m_strExpDate = "";
                            // The returned text is kept on the document whatever level results. If
                            // this call returned null, the Length check below would throw and the
                            // catch would apply.
                            m_strExpDate = keylokCSharpDemo.keylok.GetExpDate();

                            // An empty expiry text lowers the level silently, even when all three
                            // values matched.
                            if (m_strExpDate.Length <= 0)
                            {
                                m_intVersion = m_intEDUCATIONAL_VERSION_VERSION_NUMBER;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception from loading, reflection or keylok lowers the level
                        // without a message. Fields already assigned inside the try keep the
                        // values they had reached.
                        m_intVersion = m_intEDUCATIONAL_VERSION_VERSION_NUMBER;
                    }
                }
                else
                {
                    // Helper file not found beside the executable.
                    m_intVersion = m_intEDUCATIONAL_VERSION_VERSION_NUMBER;
                }
            }

            String str = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            int pos = str.LastIndexOf('.');
            m_strVersion = str.Substring(0, pos);
            pos = m_strVersion.LastIndexOf('.');
            m_strVersionShort = "v" + m_strVersion.Substring(0, pos) + " ";

            // At the educational level no version label is shown, so the short label is emptied
            // after it was built.
            if (m_intVersion == m_intEDUCATIONAL_VERSION_VERSION_NUMBER)
            {
                m_strVersionShort = "";
            }

            // One million slots, each set to an empty string so that no entry is null. The loop
            // uses the count property as its bound, so array length and count agree at this point.
            m_intNUMBEROFSTRINGS = 1000000;
            m_strParam = new String[m_intNUMBEROFSTRINGS];
            for (int ii = 0; ii < m_intNUMBEROFSTRINGS; ii++)
            {
                m_strParam[ii] = "";
            }

            // Allocation sizes for everything below: per-slot arrays get 120 entries and layer
            // arrays 100. They are read only here, so changing these properties later does not
            // resize arrays that already exist.
            m_intOpenSeesPLModelSize = 120;
            m_intMaximumNumberOfLayers = 100;
            m_intNumAnalysisTypes = 10;

            // Each material model keeps one parallel array per parameter, all indexed by the same
            // slot. One slot's full parameter set is therefore read across many arrays at a single
            // index.
            m_USand1A_Rho = new double[m_intOpenSeesPLModelSize];
            m_USand1A_RefPress = new double[m_intOpenSeesPLModelSize];
            m_USand1A_PressDependCoeff = new double[m_intOpenSeesPLModelSize];
            m_USand1A_Gmax = new double[m_intOpenSeesPLModelSize];
            m_USand1A_Bmax = new double[m_intOpenSeesPLModelSize];

            m_USand1A_Rmax = new double[m_intOpenSeesPLModelSize];
            m_USand1A_FrictionAngle = new double[m_intOpenSeesPLModelSize];
            m_USand1A_Cohesion = new double[m_intOpenSeesPLModelSize];
            m_USand1A_FluidRho = new double[m_intOpenSeesPLModelSize];
            m_USand1A_FluidBulk = new double[m_intOpenSeesPLModelSize];
            m_USand1A_HoriPerm = new double[m_intOpenSeesPLModelSize];
            m_USand1A_VertPerm = new double[m_intOpenSeesPLModelSize];

            m_USand1A_PTAngle = new double[m_intOpenSeesPLModelSize];
            m_USand1A_c1 = new double[m_intOpenSeesPLModelSize];
            m_USand1A_d1 = new double[m_intOpenSeesPLModelSize];
            m_USand1A_d2 = new double[m_intOpenSeesPLModelSize];
            m_USand1A_y1 = new double[m_intOpenSeesPLModelSize];
            m_USand1A_y2 = new double[m_intOpenSeesPLModelSize];
            m_USand1A_y3 = new double[m_intOpenSeesPLModelSize];
            // Flag, curve-name and count arrays are per slot too. Bool entries start false, string
            // entries start null (unlike m_strParam), and numeric entries start at zero.
            m_USand1A_ActivateUBackbone = new bool[m_intOpenSeesPLModelSize];
            m_USand1A_ModulusReductionCurve = new String[m_intOpenSeesPLModelSize];
            m_USand1A_NYS = new int[m_intOpenSeesPLModelSize];

            m_USand1B_Rho = new double[m_intOpenSeesPLModelSize];
            m_USand1B_RefPress = new double[m_intOpenSeesPLModelSize];
            m_USand1B_Vs = new double[m_intOpenSeesPLModelSize];
            m_USand1B_PressDependCoeff = new double[m_intOpenSeesPLModelSize];
            m_USand1B_PoissonsRatio = new double[m_intOpenSeesPLModelSize];
            m_USand1B_Cohesion = new double[m_intOpenSeesPLModelSize];
            m_USand1B_FrictionAngle = new double[m_intOpenSeesPLModelSize];
            m_USand1B_Rmax = new double[m_intOpenSeesPLModelSize];
            m_USand1B_NYS = new int[m_intOpenSeesPLModelSize];

            m_UClay1_Rho = new double[m_intOpenSeesPLModelSize];
            m_UClay1_RefPress = new double[m_intOpenSeesPLModelSize];
            m_UClay1_PressDependCoeff = new double[m_intOpenSeesPLModelSize];
            m_UClay1_Gmax = new double[m_intOpenSeesPLModelSize];
            m_UClay1_Bmax = new double[m_intOpenSeesPLModelSize];

            m_UClay1_Rmax = new double[m_intOpenSeesPLModelSize];
            m_UClay1_FrictionAngle = new double[m_intOpenSeesPLModelSize];
            m_UClay1_Cohesion = new double[m_intOpenSeesPLModelSize];
            m_UClay1_FluidRho = new double[m_intOpenSeesPLModelSize];
            m_UClay1_FluidBulk = new double[m_intOpenSeesPLModelSize];
            m_UClay1_HoriPerm = new double[m_intOpenSeesPLModelSize];
            m_UClay1_VertPerm = new double[m_intOpenSeesPLModelSize];

            m_UClay1_ActivateUBackbone = new bool[m_intOpenSeesPLModelSize];
            m_UClay1_ModulusReductionCurve = new String[m_intOpenSeesPLModelSize];
            m_UClay1_NYS = new int[m_intOpenSeesPLModelSize];

            m_UClay2_Rho = new double[m_intOpenSeesPLModelSize];
            m_UClay2_Vs = new double[m_intOpenSeesPLModelSize];
            m_UClay2_PoissonsRatio = new double[m_intOpenSeesPLModelSize];
            m_UClay2_Cohesion = new double[m_intOpenSeesPLModelSize];
            m_UClay2_Rmax = new double[m_intOpenSeesPLModelSize];
            m_UClay2_NYS = new int[m_intOpenSeesPLModelSize];

            m_USand2A_Rho = new double[m_intOpenSeesPLModelSize];
            m_USand2A_RefPress = new double[m_intOpenSeesPLModelSize];
            m_USand2A_PressDependCoeff = new double[m_intOpenSeesPLModelSize];
            m_USand2A_Gmax = new double[m_intOpenSeesPLModelSize];
            m_USand2A_Bmax = new double[m_intOpenSeesPLModelSize];

            m_USand2A_Rmax = new double[m_intOpenSeesPLModelSize];
            m_USand2A_FrictionAngle = new double[m_intOpenSeesPLModelSize];
            m_USand2A_Cohesion = new double[m_intOpenSeesPLModelSize];
            m_USand2A_FluidRho = new double[m_intOpenSeesPLModelSize];
            m_USand2A_FluidBulk = new double[m_intOpenSeesPLModelSize];
            m_USand2A_HoriPerm = new double[m_intOpenSeesPLModelSize];
            m_USand2A_VertPerm = new double[m_intOpenSeesPLModelSize];

            m_USand2A_PTAngle = new double[m_intOpenSeesPLModelSize];
            m_USand2A_c1 = new double[m_intOpenSeesPLModelSize];
            m_USand2A_c3 = new double[m_intOpenSeesPLModelSize];
            m_USand2A_d1 = new double[m_intOpenSeesPLModelSize];
            m_USand2A_d3 = new double[m_intOpenSeesPLModelSize];
            m_USand2A_ActivateUBackbone = new bool[m_intOpenSeesPLModelSize];
            m_USand2A_ModulusReductionCurve = new String[m_intOpenSeesPLModelSize];
            m_USand2A_NYS = new int[m_intOpenSeesPLModelSize];

            m_USand2A_c2 = new double[m_intOpenSeesPLModelSize];
            m_USand2A_d2 = new double[m_intOpenSeesPLModelSize];

            // The advanced parameter arrays of this model are also per slot. Because the bool
            // arrays start false, no slot has the advanced options or the second contraction rule
            // switched on until something sets them.
            m_USand2A_Advanced = new bool[m_intOpenSeesPLModelSize];
            m_USand2A_AdvancedPar_dTmax = new int[m_intOpenSeesPLModelSize];
            m_USand2A_AdvancedPar_vVucetic = new double[m_intOpenSeesPLModelSize];
            m_USand2A_AdvancedPar_ContractionRule2 = new bool[m_intOpenSeesPLModelSize];
            m_USand2A_AdvancedPar_peakShear = new double[m_intOpenSeesPLModelSize];
            m_USand2A_AdvancedPar_ResidualShear = new double[m_intOpenSeesPLModelSize];

            m_USand2B_Rho = new double[m_intOpenSeesPLModelSize];
            m_USand2B_RefPress = new double[m_intOpenSeesPLModelSize];
            m_USand2B_Vs = new double[m_intOpenSeesPLModelSize];
            m_USand2B_PressDependCoeff = new double[m_intOpenSeesPLModelSize];
            m_USand2B_PoissonsRatio = new double[m_intOpenSeesPLModelSize];
            m_USand2B_Cohesion = new double[m_intOpenSeesPLModelSize];
            m_USand2B_FrictionAngle = new double[m_intOpenSeesPLModelSize];
            m_USand2B_Rmax = new double[m_intOpenSeesPLModelSize];
            m_USand2B_NYS = new int[m_intOpenSeesPLModelSize];

            // These Gmax and Bmax arrays for the B models and the second clay model are allocated
            // separately from their groups, with the same slot size as the rest.
            m_USand1B_Gmax = new double[m_intOpenSeesPLModelSize];
            m_USand1B_Bmax = new double[m_intOpenSeesPLModelSize];

            m_UClay2_Gmax = new double[m_intOpenSeesPLModelSize];
            m_UClay2_Bmax = new double[m_intOpenSeesPLModelSize];

            m_USand2B_Gmax = new double[m_intOpenSeesPLModelSize];
            m_USand2B_Bmax = new double[m_intOpenSeesPLModelSize];

            m_builtinSand_Cohesion = new double[m_intOpenSeesPLModelSize];
            m_dbResidual = new double[m_intOpenSeesPLModelSize];
            m_intLayerModulusDistributionType = new int[m_intOpenSeesPLModelSize];

            // Layer arrays use the layer maximum rather than the slot size. The residual and
            // modulus-distribution arrays above, although they carry layer-like data, use the slot
            // size.
            m_intSoilLayerTypes = new int[m_intMaximumNumberOfLayers];
            m_dbSoilLayerHeights = new double[m_intMaximumNumberOfLayers];
            // One entry more than the layer arrays, so a maximum of 100 layers gives 101 heights.
            m_dbVertHeights = new double[m_intMaximumNumberOfLayers + 1];

            // Horizontal mesh settings are kept three times, unsuffixed, X and Y, each with a
            // length, a count, a uniform flag and a top size per slot.
            m_dbHoriLayerLength = new double[m_intOpenSeesPLModelSize];
            m_intHoriNumLayers = new int[m_intOpenSeesPLModelSize];
            m_blHoriUniform = new bool[m_intOpenSeesPLModelSize];
            m_dbHoriTopLayerSize = new double[m_intOpenSeesPLModelSize];

            m_dbHoriLayerLengthX = new double[m_intOpenSeesPLModelSize];
            m_intHoriNumLayersX = new int[m_intOpenSeesPLModelSize];
            m_blHoriUniformX = new bool[m_intOpenSeesPLModelSize];
            m_dbHoriTopLayerSizeX = new double[m_intOpenSeesPLModelSize];

            m_dbHoriLayerLengthY = new double[m_intOpenSeesPLModelSize];
            m_intHoriNumLayersY = new int[m_intOpenSeesPLModelSize];
            m_blHoriUniformY = new bool[m_intOpenSeesPLModelSize];
            m_dbHoriTopLayerSizeY = new double[m_intOpenSeesPLModelSize];

            // Vertical mesh and shear-beam settings per slot, along with the Org modulus and
            // density arrays, all starting at zero or false.
            m_intNumLayers = new int[m_intOpenSeesPLModelSize];
            m_blUniform = new bool[m_intOpenSeesPLModelSize];
            m_dbTopLayerSize = new double[m_intOpenSeesPLModelSize];

            m_intShearBeamNumLayers = new int[m_intOpenSeesPLModelSize];
            m_blShearBeamUniform = new bool[m_intOpenSeesPLModelSize];
            m_dbShearBeamTopLayerSize = new double[m_intOpenSeesPLModelSize];
            m_dbOrgShearModulus = new double[m_intOpenSeesPLModelSize];
            m_dbOrgBulkModulus = new double[m_intOpenSeesPLModelSize];
            m_dbOrgRho = new double[m_intOpenSeesPLModelSize];

            // The multi-motion lists start empty. Each directory collection is paired with the
            // name collection of the same kind, so matching entries share an index.
            m_strArrMultiMotion_binDirs = new StringCollection();
            m_strArrMultiMotion_binNames = new StringCollection();
            m_strArrMultiMotion_earthquakeDirs = new StringCollection();
            m_strArrMultiMotion_earthquakeNames = new StringCollection();
            m_strArrMultiMotion_motionDirs = new StringCollection();
            m_strArrMultiMotion_motionNames = new StringCollection();

            // Eight process slots, each null until a process is stored in it.
            m_exeMultiProcess = new Process[8];

            // The Ortho buffers hold six floats and the centre buffers three. Each has a Def copy,
            // and the Ortho buffer also has an Org copy. All entries start at zero.
            m_dbaOrtho = new float[6];
            m_dbaOrthoOrg = new float[6];
            m_dbModelCenterCoor = new float[3];

            m_dbaOrthoDef = new float[6];
            m_dbaOrthoOrgDef = new float[6];
            m_dbModelCenterCoorDef = new float[3];

            // Output defaults: results are not limited to the final step, and every contour and
            // output category starts switched on.
            m_blFinalStepOnly = false;

            m_blDisplacementContour = true;
            m_blPorePressureContour = true;
            m_blLinkForceContour = true;
            m_blStressContour = true;
            m_blStrainContour = true;

            m_blSoilDisplacement = true;
            m_blPorePressure = true;
            m_blSoilAcceleration = true;
            m_blStress = true;
            m_blStrain = true;

            m_blPileDisplacement = true;
            m_blPileForce = true;
            m_blPileAcceleration = true;

            m_blLinkDisplacement = true;
            m_blLinkForce = true;

            // Called last, once every array and collection allocated above exists.
            initVariables(true);
        }

        /// <summary>
        /// After construction this holds either the dongle code or the educational code. Nothing in
        /// the constructor assigns the full or unrestricted codes to it.
        /// </summary>
        public int m_intVersion { get; set; }
        /// <summary>
        /// Assembly version without its last component, set once in the constructor.
        /// </summary>
        public string m_strVersion { get; set; }
        public string m_strSerialNumber { get; set; }
        public string m_strReg0Number { get; set; }
        public string m_strReg1Number { get; set; }
        /// <summary>
        /// Short display label such as "v3.2 ", or empty at the educational level.
        /// </summary>
        public string m_strVersionShort { get; set; }
        /// <summary>
        /// Empty unless the key path reached GetExpDate; in that case it holds whatever text
        /// GetExpDate returned.
        /// </summary>
        public string m_strExpDate { get; set; }
        /// <summary>
        /// Length used when m_strParam was allocated. Assigning a new array through the setter
        /// below does not update this count.
        /// </summary>
        public int m_intNUMBEROFSTRINGS { get; set; }
        public string[] m_strParam { get; set; }
        /// <summary>
        /// The level codes and the element limit are settable, so any later comparison against
        /// m_intVersion uses whatever values they hold at that time.
        /// </summary>
        public int m_intEDUCATIONAL_VERSION_MAXIMUM_NUMBER_OF_ELEMENTS { get; set; }
        public int m_intUNRESTRICTED_FULL_VERSION_VERSION_NUMBER { get; set; }
        public int m_intEDUCATIONAL_VERSION_VERSION_NUMBER { get; set; }
        public int m_intDONGLE_VERSION_VERSION_NUMBER { get; set; }
        public int m_intFULL_VERSION_VERSION_NUMBER { get; set; }
        /// <summary>
        /// Sizes read once by the constructor to allocate the per-slot and layer arrays.
        /// </summary>
        public int m_intOpenSeesPLModelSize { get; set; }
        public int m_intMaximumNumberOfLayers { get; set; }
        public int m_intNumAnalysisTypes { get; set; }
        public string m_strModelFullPath { get; set; }
        public string m_strModelFolder { get; set; }
        public string m_strModelWorkingFolder { get; set; }
        public string m_strWorkingFilename { get; set; }
        public string m_strTempFolder { get; set; }
        public bool m_blIsModified { get; set; }
        public bool m_blGoodFileName { get; set; }
        public string m_strFileName { get; set; }
        public string m_strFileNameSfx { get; set; }
        public string m_appParentPath { get; set; }
        /// <summary>
        /// m_exeProcess is not assigned in the constructor, while m_exeMultiProcess starts as eight
        /// null slots.
        /// </summary>
        public Process m_exeProcess { get; set; }
        public Process[] m_exeMultiProcess { get; set; }
        public string m_strLocalUserAppDataPath { get; set; }
        public bool m_blModelLocked { get; set; }
        public int m_intUnit { get; set; }

        public int m_intFEAType { get; set; }
        public int m_intNumberOfNaturalFrequencies { get; set; }
        public int m_intPileType { get; set; }
        public double m_dbPileDiameter { get; set; }
        public double m_dbPileHeightAboveSurface { get; set; }
        public double m_dbPileHeightBelowSurface { get; set; }
        public double m_dbTotalPileLength { get; set; }
        public bool m_blFixedHead { get; set; }
        public double m_dbPileHeadForce { get; set; }
        public double m_dbPileHeadNodalMass { get; set; }

        public bool m_blPileGroup { get; set; }
        public int m_intNumPilesX { get; set; }
        public int m_intNumPilesY { get; set; }
        public double m_dbGroupSpacingX { get; set; }
        public double m_dbGroupSpacingY { get; set; }
        public double m_dbPierHeight { get; set; }
        public bool m_blNoRotationX { get; set; }
        public bool m_blNoRotationY { get; set; }
        public bool m_blFlexiblePileBaseX { get; set; }
        public bool m_blFlexiblePileBaseY { get; set; }
        public double m_dbPileBaseRotationX { get; set; }
        public double m_dbPileBaseRotationY { get; set; }

        public int m_intBeamElementType { get; set; }
        public double m_dbPileE { get; set; }
        public double m_dbPileG { get; set; }
        public double m_dbPileRou { get; set; }
        public double m_dbPileA { get; set; }
        public double m_dbPileIy { get; set; }
        public double m_dbPileIz { get; set; }
        public double m_dbPileJx { get; set; }
        public double m_dbPileCrackedAFactor { get; set; }
        public double m_dbPileCrackedIyFactor { get; set; }
        public double m_dbPileCrackedIzFactor { get; set; }
        public double m_dbPileCrackedJxFactor { get; set; }
        public double m_dbAggregatorSectionTangentStiffness { get; set; }
        public double m_dbAggregatorSectionYieldStress { get; set; }
        public double m_dbAggregatorSectionModulusSlope { get; set; }
        public double m_dbAggregatorSectionVYoungsModulus { get; set; }
        public double m_dbAggregatorSectionTYoungsModulus { get; set; }
        public double m_dbAggregatorSectionPYoungsModulus { get; set; }

        public int m_intColumnCrossSectionType { get; set; }
        public int m_intLongitudinalBarSizeNumber { get; set; }
        public int m_intNumLongitudinalBars { get; set; }
        public int m_intTransverseBarSizeNumber { get; set; }
        public double m_dbTransverseBarSpacing { get; set; }
        public double m_dbRecColumnLongitudinalWidth { get; set; }
        public double m_dbRecColumnTransverseWidth { get; set; }
        public int m_intRecColumnLongitudinalBarNumber { get; set; }
        public int m_intRecColumnNumberOfBars { get; set; }
        public int m_intRecColumnTransverseBarNumber { get; set; }
        public double m_dbRecColumnTransverseReinforcementSpacing { get; set; }
        public int m_intNonlinearColumnElementType { get; set; }
        public double m_dbLongitudinalSteelPercentage { get; set; }
        public double m_dbTransverseSteelPercentage { get; set; }
        public double m_dbSteelUnitWeight { get; set; }
        public double m_dbSteelYieldStrength { get; set; }
        public double m_dbSteelStrainLimit { get; set; }
        public double m_dbConcreteUnitWeight { get; set; }
        public double m_dbConcreteUnconfinedStrength { get; set; }
        public int m_intSteelMaterialType { get; set; }
        public int m_intCoverMaterialType { get; set; }
        public int m_intCoreMaterialType { get; set; }
        public double m_dbSteelYoungsModulus { get; set; }
        public double m_dbSteelStrainHardeningRatio { get; set; }
        public double m_dbSteel02_R0 { get; set; }
        public double m_dbSteel02_cR1 { get; set; }
        public double m_dbSteel02_cR2 { get; set; }
        public double m_dbReinforcingSteelUltimateStress { get; set; }
        public double m_dbReinforcingSteelYoungModulus { get; set; }
        public double m_dbReinforcingSteelYoungModulusAtInitStrainHardening { get; set; }
        public double m_dbReinforcingSteelStrainAtInitStrainHardening { get; set; }
        public double m_dbReinforcingSteelStrainAtPeakStress { get; set; }
        public double m_dbCoreConcreteCrushingStrain { get; set; }
        public double m_dbCoreConcreteUnloadingRatio { get; set; }
        public double m_dbCoreConcreteTensileStrength { get; set; }
        public double m_dbCoreConcreteTensileSofteningStiffness { get; set; }
        public double m_dbCoverConcreteStrain { get; set; }
        public double m_dbCoverConcreteCrushingStrain { get; set; }
        public double m_dbCoverConcreteUnloadingRatio { get; set; }
        public double m_dbCoverConcreteTensileStrength { get; set; }
        public double m_dbCoverConcreteTensileSofteningStiffness { get; set; }
        public double m_dbCircularAreaOfIndividualBar { get; set; }
        public double m_dbCircularCoreExternalRadius { get; set; }
        public double m_dbCircularCoreInternalRadius { get; set; }
        public int m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection { get; set; }
        public int m_intCircularCoreNumOfSubdivisionsInRadialDirection { get; set; }
        public double m_dbCircularCoverExternalRadius { get; set; }
        public double m_dbCircularCoverInternalRadius { get; set; }
        public int m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection { get; set; }
        public int m_intCircularCoverNumOfSubdivisionsInRadialDirection { get; set; }
        public int m_intCircularNumOfReinforcingBars { get; set; }
        public double m_dbCircularReinforcingRadius { get; set; }

        public double m_dbSoilTotalHeight { get; set; }
        public int m_intNumberOfSoilLayers { get; set; }
        /// <summary>
        /// Allocated with the layer maximum. The residual and modulus-distribution arrays below use
        /// the slot size instead.
        /// </summary>
        public int[] m_intSoilLayerTypes { get; set; }
        public double[] m_dbSoilLayerHeights { get; set; }
        public double[] m_dbResidual { get; set; }
        public int[] m_intLayerModulusDistributionType { get; set; }
        public bool m_blLiquefactionAnalysis { get; set; }
        public double m_dbWaterTableDepth { get; set; }

        public bool m_blEnablePileZone { get; set; }
        public bool m_blTopLayerSameAsSoil_PileZone { get; set; }
        public int m_intPileAreaSoilType { get; set; }
        public double m_dbPileAreaResidual { get; set; }
        public int m_intPileAreaModulusDistributionType { get; set; }
        public double m_dbPileAreaYoungsModulus { get; set; }
        public double m_dbPileAreaPoissonsRatio { get; set; }
        public double m_dbPileAreaMassDensity { get; set; }
        public double m_dbPileAreaPermeability { get; set; }

        public bool m_blEnableInterfacingLayer { get; set; }
        public double m_dbInterfacingLayerThickness { get; set; }
        public bool m_blTopLayerSameAsSoil_InterfacingLayer { get; set; }
        public int m_intInterfacingLayerSoilType { get; set; }
        public double m_dbInterfacingLayerResidual { get; set; }
        public int m_intInterfacingLayerModulusDistributionType { get; set; }
        public double m_dbInterfacingLayerYoungsModulus { get; set; }
        public double m_dbInterfacingLayerPoissonsRatio { get; set; }
        public double m_dbInterfacingLayerMassDensity { get; set; }
        public double m_dbInterfacingLayerPermeability { get; set; }

        public bool m_blEnableOutermostZone { get; set; }
        public double m_dbOutermostZoneThickness { get; set; }
        public bool m_blTopLayerSameAsSoil_OutermostZone { get; set; }
        public int m_intOutermostZoneSoilType { get; set; }
        public double m_dbOutermostZoneResidual { get; set; }
        public int m_intOutermostZoneModulusDistributionType { get; set; }
        public double m_dbOutermostZoneYoungsModulus { get; set; }
        public double m_dbOutermostZonePoissonsRatio { get; set; }
        public double m_dbOutermostZoneMassDensity { get; set; }
        public double m_dbOutermostZonePermeability { get; set; }
        public bool m_blActivateTensionCutoff { get; set; }

        public bool m_blEnablePiledRaft { get; set; }
        public int m_intPiledRaftSoilLayerType { get; set; }
        public double m_dbPiledRaftCapLongExtent { get; set; }
        public double m_dbPiledRaftCapTranExtent { get; set; }
        public double m_dbPiledRaftSoilLongExtent { get; set; }
        public double m_dbPiledRaftSoilTranExtent { get; set; }

        /// <summary>
        /// Allocated in the constructor with one entry per slot, parallel to the other arrays of
        /// the same model.
        /// </summary>
        public double[] m_USand1A_Rho { get; set; }
        public double[] m_USand1A_RefPress { get; set; }
        public double[] m_USand1A_PressDependCoeff { get; set; }
        public double[] m_USand1A_Gmax { get; set; }

        /// <summary>
        /// Public fields rather than properties from here on. The centre buffers are allocated in
        /// the constructor, but the load, element, built-in and shear-beam arrays and the two
        /// observable lists are not allocated there.
        /// </summary>
        public float[] m_dbModelCenterCoor;
        public float[] m_dbModelCenterCoorDef;

        /// <summary>
        /// Node loads are kept both as one array and as three separate X, Y and Z arrays.
        /// </summary>
        public double[] m_dbNodeLoadfromSurfaceLoad;
        public double[] m_dbNodeLoadfromSurfaceLoadX;
        public double[] m_dbNodeLoadfromSurfaceLoadY;
        public double[] m_dbNodeLoadfromSurfaceLoadZ;

        /// <summary>
        /// Water-pressure node loads are held per direction, in one set without the 20N suffix and
        /// one set with it.
        /// </summary>
        public double[] m_dbWaterPressureNodeLoadfromSurfaceLoadX;
        public double[] m_dbWaterPressureNodeLoadfromSurfaceLoadY;
        public double[] m_dbWaterPressureNodeLoadfromSurfaceLoadZ;

        public double[] m_dbWaterPressureNodeLoadfromSurfaceLoadX20N;
        public double[] m_dbWaterPressureNodeLoadfromSurfaceLoadY20N;
        public double[] m_dbWaterPressureNodeLoadfromSurfaceLoadZ20N;

        /// <summary>
        /// Each view value has a Def partner. Float fields start at zero until something assigns
        /// them.
        /// </summary>
        public float m_dbOffsetKappa;
        public float m_dbOffsetKappaDef;
        public float m_dbOffsetPhi;
        public float m_dbOffsetPhiDef;
        public float m_dbOffsetTheta;
        public float m_dbOffsetThetaDef;
        public float m_dbZoomFactor;
        public float m_dbZoomFactorDef;
        public float[] m_dbaOrtho;
        public float[] m_dbaOrthoOrg;
        public float[] m_dbaOrthoDef;
        public float[] m_dbaOrthoOrgDef;

        /// <summary>
        /// Surface-load node counts and the array of node indices, with counts starting at zero.
        /// </summary>
        public int m_intNumSurfaceLoadNodes;
        public int m_intNumSurfaceLoadNodesTotal;
        public int m_intNumWaterPressureSurfaceLoadNodesTotal;
        public int[] m_intSurfaceLoadNodes;

        //20-node surface water pressure load
        public int m_intNumWaterPressureSurfaceLoadNodes;
        /// <summary>
        /// Index array that goes with the water-pressure node count above.
        /// </summary>
        public int[] m_intWaterPressureSurfaceLoadNodes;

        /// <summary>
        /// Per-element density and permeability arrays and the freefield SigmaV0 array, none of
        /// them allocated in the constructor.
        /// </summary>
        public double[] m_dbEleMassDensity;
        public double[] m_dbEleHoriPerm;
        public double[] m_dbEleVertPerm;
        public double[] m_dbFreefieldSigmaV0;

        /// <summary>
        /// OpenSees system and algorithm names, each paired with a parameter string.
        /// </summary>
        public string m_strOpenSeesSystem;
        public string m_strOpenSeesSystemParams;
        public string m_strOpenSeesAlgorithm;
        public string m_strOpenSeesAlgorithmParams;

        /// <summary>
        /// Built-in soil arrays come in two sets. The second set, suffixed 2, adds
        /// pressure-dependence, friction-angle and permeability arrays, and each set has an int NYS
        /// array.
        /// </summary>
        public double[] m_dbBuildIn_fmass;
        public double[] m_dbBuildIn_fmassEn;
        public double[] m_dbBuildIn_combinedB;
        public double[] m_dbBuildIn_combinedBEn;
        public int[] m_dbBuildIn_NYS;

        public double[] m_dbBuildIn_press_depend_coeff2;
        public double[] m_dbBuildIn_friction_angle2;
        public double[] m_dbBuildIn_fmass2;
        public double[] m_dbBuildIn_fmassEn2;
        public double[] m_dbBuildIn_combinedB2;
        public double[] m_dbBuildIn_combinedBEn2;
        public double[] m_dbBuildIn_perm2;
        public double[] m_dbBuildIn_permEn2;
        public int[] m_dbBuildIn_NYS2;

        /// <summary>
        /// ShearBeamHeight is an array, while the two widths are single values.
        /// </summary>
        public double[] ShearBeamHeight;
        public double shearBeamWidthX;
        public double shearBeamWidthY;

        /// <summary>
        /// Observable string lists for the system and algorithm choices, separate from the single
        /// selected strings above.
        /// </summary>
        public ObservableCollection<string> m_lstOpenSeesSystem;
        public ObservableCollection<string> m_lstOpenSeesAlgorithm;
    }
}
