/*
 * Runs the main window of a WPF application that sets up, saves, analyses and displays pile–soil
 * finite element models, with an OpenTK GL control hosted inside it for the 3D mesh view. All
 * model state lives in one OpenSeesPLDoc instance. The constructor, NewModel, OpenFile and
 * CreateNewRandomModel each build the helper objects (analysis engine, mesh builder, mesh view,
 * ground motions) and point them at that document and at this window. Model files hold a fixed
 * count of length-prefixed strings, which TransferParams maps to and from the document fields.
 * Handlers validate input before an analysis, open result windows only once output is ready, keep
 * a recent-file list in an ini file, and hold a Word report document open through COM until the
 * session ends.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Forms.Integration;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using Microsoft.Win32;
using MSWord = Microsoft.Office.Interop.Word;

namespace OpenSeesPL
{
    public partial class OpenSeesPLMainWindow : System.Windows.Window
    {
        /// <summary>
        /// The OpenTK GL surface. It is created once in the constructor, placed into the
        /// WindowsFormsHost by the first InitialUpdate, and handed to every new MeshView, so the
        /// same control survives new, opened and randomised models.
        /// </summary>
        public GLControl glc;
        /// <summary>
        /// Becomes true at the end of the first InitialUpdate. It keeps the GL event handlers from
        /// being subscribed again on later calls, stops glc_Paint from drawing before setup is
        /// complete, and keeps txtNumberOfModes_TextChanged from marking the model modified while
        /// the window is still being filled.
        /// </summary>
        private bool loaded = false;
        public string[] m_strArgs;
        /// <summary>
        /// Rotate and pan are exclusive mouse modes. Checking either toolbar button clears the
        /// other flag, but unchecking a button can leave both false, and then left drags change
        /// nothing in the view.
        /// </summary>
        private bool m_bl3DRatate;
        private bool m_blPan;
        /// <summary>
        /// Stays true until updateFileMenu has inserted the separator above the recent-file
        /// entries, so that separator is added only once for the life of the window.
        /// </summary>
        private bool firstTime = true;
        /// <summary>
        /// Set to true whenever a model is created, opened or randomised. The next glc_Paint uses
        /// it to nudge the window height once and then clears it.
        /// </summary>
        private bool firstTimeGL = true;
        /// <summary>
        /// These four fields are a staging area filled by CheckFileName. They are copied into plDoc
        /// only after a file has been read or written successfully, so a rejected or failed open
        /// leaves the document's own name fields untouched.
        /// </summary>
        private bool m_blGoodFileName;
        private string m_strFileName = "";
        private string m_strModelFullPath = "";
        private string m_strModelFolder = "";
        private string m_strModelWorkingFolder = "";
        private bool m_blImport;
        /// <summary>
        /// Recent-file menu layout. A separator goes at index 4 of the File menu and entries follow
        /// from index 5. At most 9 files are kept, matching the nine RecentFileN_Click handlers,
        /// and paths of 30 or more characters are shortened for display.
        /// m_intCurrentRecentFileMenuItems counts the entries now in the menu so the next rebuild
        /// can remove exactly those.
        /// </summary>
        public int m_intCurrentRecentFileMenuItems;
        public int m_intMaxNumberOfRecentFiles;
        public int m_intRecentFileMenuItemStartLocation;
        public int m_intRecentFileMenuItemDisplayingLength;
        /// <summary>
        /// Full path of OpenSeesPL.ini. InitialUpdate sets it before calling readInitFile, and
        /// updateRecentFileList rewrites the file at this path.
        /// </summary>
        private string m_strInitFile;
        /// <summary>
        /// Newest path first. InitialUpdate recreates it on every call and refills it from the ini
        /// file, so no in-memory entries survive a new or opened model except through the file.
        /// </summary>
        public StringCollection m_strcolRecentFiles;
        /// <summary>
        /// Pixel position of the last mouse press on glc. glc_MouseMove measures rotation drags
        /// from here and glc_MouseUp measures pan drags from here.
        /// </summary>
        private int _mouseStartX;
        private int _mouseStartY;
        /// <summary>
        /// angleX and angleY follow the mouse live during a drag. angleXS and angleYS are the
        /// angles committed at the last button release, and each new drag adds its offset to these
        /// committed values.
        /// </summary>
        private float angleX, angleXS = 0;
        private float angleY, angleYS = 0;
        /// <summary>
        /// Changed by right-button drags and never set below 2.9; distanceS is the value committed
        /// at the last release, which the next right drag starts from.
        /// </summary>
        private float distance = 5.0f;
        private float distanceS = 5.0f;

        /// <summary>
        /// The single model document that every helper and dialog reads and writes. It is never
        /// replaced, only reinitialised with initVariables, so references already handed to other
        /// objects stay pointed at live data.
        /// </summary>
        public OpenSeesPLDoc plDoc;
        /// <summary>
        /// Bound as the window's DataContext. CheckValid reads its Valid flag, and file operations
        /// clear and set IsGoodFileName around each open or save.
        /// </summary>
        public MainWindowData mainWindowData;
        /// <summary>
        /// Built once and never replaced. It converts between plDoc's typed fields and the
        /// plDoc.m_strParam string array that .opl files store, in both directions.
        /// </summary>
        public TransferParams transferParams;
        /// <summary>
        /// meshView, feMesh, groundMotions and the three analysis objects are replaced with fresh
        /// instances by NewModel, OpenFile and CreateNewRandomModel. Each of those methods must set
        /// every cross-reference again, because a new instance starts with none of them.
        /// </summary>
        public MeshView meshView;
        public FiniteElementMesh feMesh;
        public GroundMotions groundMotions;
        public AnalysisEngine analysisEngine;
        public AnalysisMisc analysisMisc;
        public AnalysisRead analysisRead;
        /// <summary>
        /// Result windows. When the matching plDoc "opened" flag is set, the existing instance in
        /// the field is activated and shown again; otherwise a new window is created and stored
        /// here.
        /// </summary>
        public SoilResponseHistories soilResponseHistories;
        public DeformedMesh deformedMesh;
        public PileResponseProfiles pileResponseProfiles;
        public PileResponseHistories pileResponseHistories;
        public PileResponseRelationships pileResponseRelationships;
        public PileMaxForces pileMaxForces;
        public PilePeakAcc pilePeakAcc;
        public LinkResponseHistories linkResponseHistories;
        private AboutOpenSeesPL winAboutOpenSeesPL;
        private MeshParameters winMeshParameters;
        private SoilResponseCompareWithDesra soilResponseCompareWithDesra;

        /// <summary>
        /// Created anew for each Desra comparison and passed on to the comparison window, so each
        /// run's results replace the previous ones.
        /// </summary>
        public DesraDoc dsrDoc;
        /// <summary>
        /// Session temp folder chosen by the constructor. It ends with a backslash when the session
        /// folder exists, so file names can be appended to it directly.
        /// </summary>
        public string m_strTempFolder = "";

        /// <summary>
        /// True while the self-test is running. btnTester_Click changes it together with the button
        /// caption and status text.
        /// </summary>
        public bool m_blTesting = false;
        /// <summary>
        /// One-shot timer used by the self-test. Window_Loaded sets its 500 ms interval and Tick
        /// handler, and the handler stops the timer on its first tick.
        /// </summary>
        public readonly System.Windows.Threading.DispatcherTimer dispatcherTimer;
        
        /// <summary>
        /// Builds the helper objects, wires them to the shared document, chooses a per-session temp
        /// folder, and sets process-wide text rendering defaults and the main thread's culture.
        /// Controls are filled later by Window_Loaded through InitialUpdate.
        /// </summary>
        public OpenSeesPLMainWindow()
        {
            InitializeComponent();
            // Every helper is created before any wiring, because the assignments that follow link
            // the helpers to each other as well as to plDoc.
            glc = new GLControl();
            plDoc = new OpenSeesPLDoc();
            transferParams = new TransferParams();
            groundMotions = new GroundMotions();
            analysisEngine = new AnalysisEngine();
            analysisMisc = new AnalysisMisc();
            analysisRead = new AnalysisRead();
            feMesh = new FiniteElementMesh();
            meshView = new MeshView();
            mainWindowData = new MainWindowData();

            // Starting values for the bound view model. InitialUpdate later replaces NumModes with
            // the document's own mode count.
            mainWindowData.NumModes = "10";
            mainWindowData.IsModified = false;
            mainWindowData.IsGoodFileName = false;
            this.DataContext = mainWindowData;

            // Wiring step: each helper receives plDoc, and the engine and ground motions also
            // receive this window and each other. NewModel, OpenFile and CreateNewRandomModel
            // repeat the same block for their new instances.
            transferParams.plDoc = plDoc;

            analysisEngine.plDoc = plDoc;
            analysisEngine.mainWindow = this;
            analysisEngine.groundMotions = groundMotions;
            analysisEngine.analysisMisc = analysisMisc;
            analysisEngine.analysisRead = analysisRead;
            analysisMisc.plDoc = plDoc;
            analysisRead.plDoc = plDoc;
            feMesh.plDoc = plDoc;
            meshView.glc = glc;
            meshView.plDoc = plDoc;
            meshView.m_blDeformedMesh = false;
            groundMotions.plDoc = plDoc;
            groundMotions.mainWindow = this;
            groundMotions.analysisEngine = analysisEngine;

            // Counts running processes named openseespl, this one included. When more than one
            // instance is running, the count is appended to the session folder name; for example,
            // a second instance adds "-2", so concurrent instances don't share a folder.
            Process[] localByName = Process.GetProcessesByName("openseespl");
            int localByNameLength = localByName.GetLength(0);
            
            // The Motions folder beside the executable is the default motion library until a model
            // is opened or saved with its own motion folder.
            plDoc.m_appParentPath = System.Windows.Forms.Application.StartupPath;
            plDoc.m_strMultiMotion_motionFolder = plDoc.m_appParentPath + "\\Motions";
            plDoc.ReReadMotions();
            plDoc.m_strTempFolder = System.IO.Path.GetTempPath();

            DateTime dt = System.DateTime.Today;
            
            // Date stamp formed from a four-digit year followed by a two-digit month and a
            // two-digit day. Instances started on the same day with the same process count
            // therefore get the same folder name.
            string PID = String.Format("{0:d4}{1:d2}{2:d2}",
                dt.Year, dt.Month, dt.Day);

            string dir = System.IO.Path.GetTempPath();
            // GetTempPath ends with a separator, so the session folder sits directly inside the
            // user temp folder. Window_Closing deletes it later only while the path still contains
            // "OpenSeesPL.Session".
            string NewDir = dir + "_OpenSeesPL.Session" + PID;
            if (localByNameLength > 1) NewDir += String.Format("-{0:d}", localByNameLength);
            // CreateDirectory accepts a folder that already exists, so a session folder left from
            // an earlier run on the same day is reused.
            System.IO.Directory.CreateDirectory(NewDir);

            if (System.IO.Directory.Exists(NewDir))
            {
                // The trailing backslash lets later code append file names directly. The else
                // branch keeps the plain temp path, which already ends with a separator.
                m_strTempFolder = NewDir + "\\";
            }
            else
            {
                m_strTempFolder = dir;
            }

            plDoc.m_strTempFolder = m_strTempFolder;

            m_intCurrentRecentFileMenuItems = 0;
            m_intRecentFileMenuItemStartLocation = 4;
            m_intRecentFileMenuItemDisplayingLength = 30;
            // Nine matches the nine RecentFileN_Click handlers, each of which opens the entry at
            // its own position in m_strcolRecentFiles.
            m_intMaxNumberOfRecentFiles = 9;

            // OverrideMetadata changes the default for every FrameworkElement in the process, and
            // WPF accepts only one override per type. Constructing this window a second time in
            // the same process would therefore throw here.
            RenderOptions.ClearTypeHintProperty.OverrideMetadata(typeof(FrameworkElement),
                new FrameworkPropertyMetadata
                {
                    DefaultValue = ClearTypeHint.Enabled
                }
            );

            // Display formatting gives pixel-aligned text, and it is applied through the same
            // process-wide default as the ClearType hint.
            TextOptions.TextFormattingModeProperty.OverrideMetadata(typeof(FrameworkElement),
                new FrameworkPropertyMetadata
                {
                    DefaultValue = TextFormattingMode.Display
                }
            );

            System.Threading.Thread.CurrentThread.Name = "MainThread";
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            m_strArgs = null;

            // Only the timer object is created here; its interval and Tick handler are attached in
            // Window_Loaded.
            dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            m_blTesting = false;
        }

        #region Initialize

        /// <summary>
        /// Finishes startup after the XAML is live. It configures the self-test timer, hides
        /// build-specific controls, shows the version label, runs InitialUpdate, and then opens a
        /// model named on the command line, if there is one.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // Sets a 500 ms delay between btnTester_Click starting the timer and the tick that
            // builds and runs the random model.
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);

            // Outside the PL180 build, the tester button, a separator and the Desra comparison
            // menu item are removed from the layout. Each Hidden assignment is overwritten at
            // once, so Collapsed is the state that takes effect.
            if(plDoc.m_intVersion != (int)PLVersion.PL180)
            {
                btnTester.Visibility = System.Windows.Visibility.Hidden;
                btnTester.Visibility = System.Windows.Visibility.Collapsed;
                mnuDisplaySeparator1.Visibility = System.Windows.Visibility.Hidden;
                mnuDisplaySeparator1.Visibility = System.Windows.Visibility.Collapsed;
                mnuDisplayCompareWithDesra.Visibility = System.Windows.Visibility.Hidden;
                mnuDisplayCompareWithDesra.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (plDoc.m_intVersion == (int)PLVersion.EDU)
            {
                // EDU builds show the soil-element limit as a tooltip. Clicking the label shows
                // the same limit in a message box through txtVersion_PreviewMouseDown.
                txtVersion.ToolTip = "Total number of soil elements must be less than 50 for Pile Group, Outermost Zone, or Piled Raft scenarios.";
                
                txtVersion.Text = string.Format("Edu Version {0}", plDoc.m_strVersion);
                
                txtVersion.Visibility = System.Windows.Visibility.Visible;
                txtVersion.Foreground = System.Windows.Media.Brushes.Brown;
            }
            else
            {
                txtVersion.ToolTip = "";
                txtVersion.Text = string.Format("Version {0}", plDoc.m_strVersion);
                txtVersion.Visibility = System.Windows.Visibility.Visible;
                txtVersion.Foreground = System.Windows.Media.Brushes.Brown;
            }

            pnlMultiMotion.Visibility = System.Windows.Visibility.Hidden;
            pnlMultiMotion.Visibility = System.Windows.Visibility.Collapsed;
            // InitialUpdate must run before a command-line file is opened, because it creates
            // m_strcolRecentFiles and sets m_strInitFile, and OpenFile's call to
            // updateRecentFileList needs both.
            InitialUpdate();

            // Element 0 is the program path, so element 1, when present, is treated as the path of
            // a model to open.
            m_strArgs = Environment.GetCommandLineArgs();
            
            if (m_strArgs.Length >= 2)
            {
                // OpenFile has already recorded the path in the recent list. Recording it again
                // still leaves a single entry, because updateRecentFileList inserts at the front
                // and then removes the first older copy.
                if(!(OpenFile(m_strArgs[1])))return;
                updateRecentFileList(m_strArgs[1]);
            }
        }

        /// <summary>
        /// Writes five random test models named TestModel001.opl to TestModel005.opl into a fixed
        /// folder; the {0:d3} format pads j+1 to three digits. Each model starts from
        /// TransferParams.CreateRandomModel, with one soil layer set beforehand, and is then forced
        /// to a pushover SI setup with zero loads. It is serialised in the same string layout that
        /// saveModelFile writes and readModel reads.
        /// </summary>
        private void CreateTestModels()
        {
            int i, j;
            int CaseCounter = 5;
            BinaryWriter file;
            
            for (j = 0; j < CaseCounter; j++)
            {
                string FullPath = string.Format("C:\\Users\\dalrara\\Documents\\_PL\\_TestModels\\TestModel{0:d3}.opl", j+1);

                file = new BinaryWriter(File.Open(FullPath, FileMode.Create));

                plDoc.m_intNumberOfSoilLayers = 1;

                transferParams.CreateRandomModel();
                
                // These assignments come after CreateRandomModel, so they override whatever it
                // chose for these particular fields, while its other random choices stay as they
                // are.
                plDoc.m_intUnit = (int)(OpenSeesPLDoc.Unit.SI);
                plDoc.m_intFEAType = (int)(OpenSeesPLDoc.FEAType.Pushover);
                plDoc.m_intPileType = (int)(OpenSeesPLDoc.PileType.RealPile);
                plDoc.m_blPileGroup = false;
                plDoc.m_intBeamElementType = (int)(OpenSeesPLDoc.BeamElementType.Displacement_Based);
                plDoc.m_blLiquefactionAnalysis = false;
                plDoc.m_dbSurfaceInclination = 0.0;
                plDoc.m_dbModelInclination = 0.0;
                plDoc.m_dbPileRadiusExpansion = 0.0;
                plDoc.m_intAnalysisType = (int)(OpenSeesPLDoc.AnalysisType.Static);
                plDoc.m_intElement94 = (int)(OpenSeesPLDoc.Element94U.Tied_Normal);
                plDoc.m_blNoGravityApplied = false;
                plDoc.m_intAppliedLocation = (int)(OpenSeesPLDoc.OutermostZone_Applied.First_Node);
                plDoc.m_dbHoriLayerLength[3] = 0.0;
                plDoc.m_blEnableOutermostZone = false;
                plDoc.m_blRescaleMesh = false;
                plDoc.m_blDynamicPushover = false;
                plDoc.m_intPushoverType = (int)(OpenSeesPLDoc.PushoverType.Force);
                plDoc.m_dbForceY = 0.0;
                plDoc.m_dbForceZ = 0.0;
                plDoc.m_dbMomentX = 0.0;
                plDoc.m_dbMomentY = 0.0;
                plDoc.m_dbMomentZ = 0.0;
                plDoc.m_dbDisplacementY = 0.0;
                plDoc.m_dbDisplacementZ = 0.0;
                plDoc.m_dbRotationX = 0.0;
                plDoc.m_dbRotationY = 0.0;
                plDoc.m_dbRotationZ = 0.0;

                // TransferToParam fills m_strParam from the fields just set. The loop then writes
                // the first m_intNUMBEROFSTRINGS entries as length-prefixed strings, in the order
                // readModel reads them back.
                transferParams.TransferToParam();

                for (i = 0; i < plDoc.m_intNUMBEROFSTRINGS; i++)
                {
                    file.Write(plDoc.m_strParam[i]);
                }

                file.Close();
            }
        }

        /// <summary>
        /// Reads testCreateOneEle.cs from the current directory and writes testCreateOneEle_out.cs,
        /// with every printf-style specifier on each line turned into a .NET composite format item
        /// by FormatCStyleStrings.
        /// </summary>
        private void ConvertTcl()
        {
            string[] FixedOutput = System.IO.File.ReadAllLines("testCreateOneEle.cs");
            StreamWriter outFile;
            outFile = new StreamWriter("testCreateOneEle_out.cs");

            for (int i = 0; i < FixedOutput.Length; i++)
            {
                outFile.WriteLine(FormatCStyleStrings(FixedOutput[i]));
            }
            outFile.Close();
        }

        /// <summary>
        /// Running placeholder index for the line being converted. FormatCStyleStrings resets it to
        /// 0, so each line numbers its items starting from {0}.
        /// </summary>
        private int formatCount { get; set; }

        private string FormatCStyleStrings(string input)
        {
            formatCount = 0;

            // Matches % followed by an optional width, or width.precision, and one of the letters
            // d, f, e, g or s, capturing these as Number and Type. Because Number must start with
            // a digit, a specifier such as "%.2f" does not match and stays as written; flags such
            // as '-' are not matched either.
            string pattern = @"%(?<Number>\d+(\.\d+)?)?(?<Type>d|f|e|g|s)";

            // Regex.Replace calls FormatReplacement once for each match, from left to right, so
            // the placeholders are numbered in order of appearance on the line.
            string converted = System.Text.RegularExpressions.Regex.Replace(input, pattern, FormatReplacement);
            return converted;
        }

        /// <summary>
        /// Turns one match into a composite format item. Worked examples, with formatCount starting
        /// at 0: "%10.3f" has Number "10.3", split into "10" and "3", and gives "{0,10:f3}"; "%d"
        /// gives "{0:d}"; and "%5s" gives "{0,5}", because s maps to no format string at all.
        /// </summary>
        private string FormatReplacement(System.Text.RegularExpressions.Match m)
        {
            string width = m.Groups["Number"].Value;
            string type = m.Groups["Type"].Value;

            string left = "";
            string right = "";

            // A .NET format item has no counterpart to s, so only the alignment can be carried
            // over; the other letters become a ":" format string.
            if (type == "s")
            {
                type = "";
            }
            else
            {
                type = ":" + type;
            }
            
            // The width becomes the alignment written after a comma, and any precision is appended
            // directly after the format letter.
            if (width.Length > 0)
            {
                char[] delimiterChars = { '.' };
                string[] NumberFormat = width.Split(delimiterChars,
                  StringSplitOptions.RemoveEmptyEntries);

                // With two parts, "10.3" gives left ",10" and right "3". The regex requires digits
                // on both sides of the dot, so RemoveEmptyEntries never has an empty part to drop
                // here.
                if(NumberFormat.Length > 1)
                {
                    left = "," + NumberFormat[0];
                    right = NumberFormat[1];
                }
                else
                {
                    left = "," + width;
                }
            }

            // The post-increment uses the current index in this item and then advances it, ready
            // for the next match on the same line.
            return "{" + formatCount++ + left + type + right + "}";
        }

        /// <summary>
        /// Reads SItoUS_list.txt and writes UStoSI_list_out.txt. In every statement containing
        /// "*=", each conversion factor name of the form AToB is reversed to BToA; lines without
        /// "*=" are copied unchanged.
        /// </summary>
        private void processUnitConversion()
        {
            string[] FixedOutput = System.IO.File.ReadAllLines("SItoUS_list.txt");
            string[] words;
            StreamWriter outFile;

            outFile = new StreamWriter("UStoSI_list_out.txt");

            for (int i = 0; i < FixedOutput.Length; i++)
            {
                // Splitting on "*=" gives the assignment target in words[0] and the factor
                // expression in words[1].
                words = FixedOutput[i].Split(new string[] { "*=" }, StringSplitOptions.None);

                if (words.Length > 1)
                {
                    char[] delimiterChars = { '*', '/', ';' };
                    // The expression is split on '*', '/' and ';' only to find the factor names.
                    // The replacements are applied to the unsplit words[1], so the spacing and
                    // operators stay as they were.
                    string[] AllWords = words[1].Split(delimiterChars,
                      StringSplitOptions.RemoveEmptyEntries);
                    // The target keeps its own trailing space and then " *= " is added. For
                    // example, "x *= ftToM;" is written as "x  *=  MToft;".
                    outFile.Write(words[0] + " *= ");

                    string foundWord = "";
                    string newWord = "";

                    for (int j = 0; j < AllWords.Length; j++)
                    {
                        foundWord = AllWords[j].Trim();
                        
                        int found;
                        
                        // IndexOf finds the first "To". For example, "ftToM" has it at index 2,
                        // which gives "M" + "To" + "ft" = "MToft". A name with "To" earlier in it
                        // splits at that earlier point.
                        found = foundWord.IndexOf("To");
                        
                        if (found != -1)
                        {
                            newWord = foundWord.Substring(found + 2) + "To" + foundWord.Substring(0, found);
                            // Replace changes every occurrence of the name in the expression, so a
                            // factor that appears twice is reversed in both places at once.
                            words[1] = words[1].Replace(foundWord, newWord);
                        }
                    }

                    // These lines end with an explicit "\n", while lines copied through WriteLine
                    // end with the writer's default newline.
                    outFile.Write(words[1]);
                    outFile.Write("\n");
                }
                else
                    outFile.WriteLine(FixedOutput[i]);
            }

            outFile.Close();
        }

        /// <summary>
        /// Generates serialisation code. For each "name = ..." line of TostrParam_in.txt it writes
        /// a store statement to TostrParam_out.txt and a matching load statement to
        /// FromstrParam_out.txt. Both use m_strParam[idx++], so the generated store and load code
        /// visit the fields in the same order. The name prefix picks the conversion.
        /// </summary>
        private void processStrParam()
        {
            string[] FixedOutput = System.IO.File.ReadAllLines("TostrParam_in.txt");
            string[] words;
            string p1;
            StreamWriter outFileTo, outFileFrom;

            outFileTo = new StreamWriter("TostrParam_out.txt");
            outFileFrom = new StreamWriter("FromstrParam_out.txt");

            for (int i = 0; i < FixedOutput.Length; i++)
            {
                // Lines that mention m_intOpenSeesPLModelSize are copied unchanged to both outputs
                // instead of being converted.
                if (FixedOutput[i].IndexOf("m_intOpenSeesPLModelSize") == -1)
                {
                    // Only the text before the first '=' is used, trimmed, as the field name.
                    words = System.Text.RegularExpressions.Regex.Split(FixedOutput[i], "=");
                    if (words.Count() > 1)
                    {
                        p1 = words[0].Trim();

                        int found;
                        found = p1.IndexOf("m_db");
                        if (found != -1)
                        {
                            // The doubled braces in this format string come out as single braces,
                            // so the generated code contains a literal {0:g} format item.
                            string strSs = String.Format("\t\t\tm_strParam[idx++] = string.Format(\"{{0:g}}\", {0});", p1);
                            outFileTo.WriteLine(strSs);
                            strSs = String.Format("\t\t\t{0} = System.Convert.ToDouble(m_strParam[idx++]);", p1);
                            outFileFrom.WriteLine(strSs);
                            continue;
                        }

                        found = p1.IndexOf("m_int");
                        if (found != -1)
                        {
                            string strSs = String.Format("\t\t\tm_strParam[idx++] = string.Format(\"{{0:d}}\", {0});", p1);
                            outFileTo.WriteLine(strSs);
                            strSs = String.Format("\t\t\t{0} = System.Convert.ToInt32(m_strParam[idx++]);", p1);
                            outFileFrom.WriteLine(strSs);
                            continue;
                            
                        }

                        found = p1.IndexOf("m_str");
                        if (found != -1)
                        {
                            string strSs = String.Format("\t\t\tm_strParam[idx++] = string.Format(\"{{0}}\", {0});", p1);
                            outFileTo.WriteLine(strSs);
                            strSs = String.Format("\t\t\t{0} = m_strParam[idx++];", p1);
                            outFileFrom.WriteLine(strSs);
                            continue;
                        }

                        // Booleans are stored as "1" or "0", and the generated load code treats
                        // only 1 as true and anything else as false.
                        found = p1.IndexOf("m_bl");
                        if (found != -1)
                        {
                            outFileTo.WriteLine("\t\t\tif (" + p1 + ")");
                            outFileTo.WriteLine("\t\t\tm_strParam[idx++] = \"1\";");
                            outFileTo.WriteLine("\t\t\telse");
                            outFileTo.WriteLine("\t\t\tm_strParam[idx++] = \"0\";");
                            outFileFrom.WriteLine("\t\t\tif (System.Convert.ToInt32(m_strParam[idx++]) == 1)");
                            outFileFrom.WriteLine("\t\t\t{0} = true;", p1);
                            outFileFrom.WriteLine("\t\t\telse");
                            outFileFrom.WriteLine("\t\t\t{0} = false;", p1);
                            continue;
                        }

                        // Assignments whose name has none of the four prefixes are copied
                        // unchanged to both outputs, like lines that contain no '=' at all.
                        outFileTo.WriteLine(FixedOutput[i]);
                        outFileFrom.WriteLine(FixedOutput[i]);
                        continue;
                    }
                    else
                    { 
                        outFileTo.WriteLine(FixedOutput[i]);
                        outFileFrom.WriteLine(FixedOutput[i]);
                        continue;
                    }
                }
                else
                {
                    outFileTo.WriteLine(FixedOutput[i]);
                    outFileFrom.WriteLine(FixedOutput[i]);
                }
            }

            outFileTo.Close();
            outFileFrom.Close();
        }

        #endregion

        #region Menu & Controls' Event Handler
        /// <summary>
        /// Pushes the document state into the window: the controls, the Display menu, the mesh
        /// view, the recent-file menu and the lock state. It runs at startup and after NewModel,
        /// OpenFile and CreateNewRandomModel, so each step must tolerate being repeated; only the
        /// GL event subscriptions are guarded by loaded.
        /// </summary>
        private void InitialUpdate()
        {
            // Pile parameters are not used in a shear beam analysis, so the button follows that
            // flag here and in chkShearBeam_Click.
            btnPileParameters.IsEnabled = !(plDoc.m_blShearBeamAnalysis);
            mainWindowData.NumModes = plDoc.m_intNumberOfNaturalFrequencies.ToString();
            chkShearBeam.IsChecked = plDoc.m_blShearBeamAnalysis;

            UpdateMenuDisplay();

            if (!loaded)
            {
                // These handlers are subscribed only on the first call. Subscribing again would
                // make every paint, mouse and resize event run more than once.
                glc.Load += new EventHandler(glc_Load);
                glc.Paint += new System.Windows.Forms.PaintEventHandler(glc_Paint);
                glc.MouseMove += new System.Windows.Forms.MouseEventHandler(glc_MouseMove);
                glc.MouseDown += new System.Windows.Forms.MouseEventHandler(glc_MouseDown);
                glc.MouseUp += new System.Windows.Forms.MouseEventHandler(glc_MouseUp);
                glc.MouseWheel += new System.Windows.Forms.MouseEventHandler(glc_MouseWheel);
                glc.Resize += new EventHandler(glc_Resize);
                // Putting glc into the WindowsFormsHost is what places the Windows Forms GL
                // control inside the WPF layout.
                host.Child = glc;
            }

            // A unit value of 0 checks the SI button; any other value checks the English one.
            if (plDoc.m_intUnit == 0)
            {
                rbtSIUnits.IsChecked = true;
            }
            else
            {
                rbtEnglishUnits.IsChecked = true;
            }

            // The radio buttons follow the FEA type. An unrecognised value leaves them as they
            // are, and enableAnalysiType then enables none of the type-specific controls.
            if (plDoc.m_intFEAType == (int)(OpenSeesPLDoc.FEAType.Pushover))
            { rbtPushover.IsChecked = true; }
            else if (plDoc.m_intFEAType == (int)(OpenSeesPLDoc.FEAType.Modal))
            { rbtModeShape.IsChecked = true; }
            else if (plDoc.m_intFEAType == (int)(OpenSeesPLDoc.FEAType.Static))
            { rbtSingleMotionAnalysis.IsChecked = true; }
            else if (plDoc.m_intFEAType == (int)(OpenSeesPLDoc.FEAType.Dynamic))
            { rbtGroundShaking.IsChecked = true; }

            enableAnalysiType(plDoc.m_intFEAType);
            // Builds the mesh for the current document and redraws it. If the mesh build fails,
            // the menus and the view are left as they were.
            RedrawFEMesh();

            // The recent list is rebuilt from the ini file on every call instead of being kept in
            // memory between models.
            m_strcolRecentFiles = new StringCollection();
            string LocalUserAppDataPath = System.Windows.Forms.Application.LocalUserAppDataPath;
            Directory.Delete(LocalUserAppDataPath, true);
            // LastIndexOf finds the last "OpenSeesPL\" in the path, and adding the length of
            // "OpenSeesPL" cuts just after that folder name. The ini file therefore lives in that
            // folder, one level above the version-specific folder that LocalUserAppDataPath names.
            int nIndex = LocalUserAppDataPath.LastIndexOf("OpenSeesPL\\") + "OpenSeesPL".Length;
            plDoc.m_strLocalUserAppDataPath = LocalUserAppDataPath.Substring(0, nIndex);

            m_strInitFile = plDoc.m_strLocalUserAppDataPath + "\\OpenSeesPL.ini";
            readInitFile();

            // The view always starts in rotate mode with the hand cursor, whatever mode was active
            // before the call.
            btnThreeDRotate.IsChecked = true;
            m_bl3DRatate = true;
            btnPan.IsChecked = false;
            m_blPan = false;
            glc.Cursor = System.Windows.Forms.Cursors.Hand;

            // The result of OutputReady(true) becomes the lock state. UpdateLockImage then enables
            // or disables the editing and run controls to match it.
            plDoc.m_blModelLocked = analysisEngine.OutputReady(true);
            UpdateLockImage(plDoc.m_blModelLocked);

            // Set last, so that any later call skips the one-time subscriptions above.
            loaded = true;
        }

        /// <summary>
        /// Loads the recent-file list from the ini file, or creates the file with only the
        /// "[RecentFiles]" header when it is missing. IOExceptions from the existence check and
        /// from creating the file are ignored; a read error is reported and the list stays empty.
        /// </summary>
        private void readInitFile() //Read ini file for recent files
        {
            bool file_exists = true;
            try
            {
                file_exists = System.IO.File.Exists(m_strInitFile);
            }
            catch (System.IO.IOException localExceptionInfo)
            {
                ; //make no change
            }

            // A newly created file holds only the header, so no entries are loaded and the menu is
            // not rebuilt in that case.
            if (!(file_exists))
            {
                StreamWriter inFile = null;

                try
                {
                    inFile = new StreamWriter(m_strInitFile);
                    inFile.WriteLine("[RecentFiles]");
                    inFile.Close();
                }
                catch (System.IO.IOException localExceptionInfo)
                {
                    ;//make no change
                }
            }
            else
            {
                string[] FixedLine = null;
                string strTemp;
                int i = 0;
                int j = 0;

                try
                {
                    FixedLine = System.IO.File.ReadAllLines(m_strInitFile);
                }
                catch (System.IO.IOException ex)
                {
                    strTemp = string.Format("Error in reading OpenSeesPL Initialization File: '{0}'", ex);
                    System.Windows.MessageBox.Show(strTemp,
                        "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                string line, curr;

                for (i = 0; i < FixedLine.Count(); i++)
                {
                    line = FixedLine[i].Trim();
                    j = i + 1;
                    // The header must match exactly, with no surrounding spaces, and must not be
                    // the last line. Otherwise the list and the menu are left unchanged.
                    if ((FixedLine[i].CompareTo("[RecentFiles]") == 0) && j < FixedLine.Count())
                    {
                        curr = FixedLine[j].Trim();
                        m_strcolRecentFiles.Clear();
                        // Entries are the lines directly after the header, up to an empty line,
                        // the end of the file, or nine entries. Lines are added untrimmed, so they
                        // must be exact paths.
                        for (; j < FixedLine.Count() && FixedLine[j].Length > 0 && m_strcolRecentFiles.Count < m_intMaxNumberOfRecentFiles; j++)
                        {
                            m_strcolRecentFiles.Add(FixedLine[j]);
                        }
                        // The menu is rebuilt once, and the outer loop then stops at the first
                        // header it found.
                        updateFileMenu();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the recent-file entries in the File menu. The old entries are removed by count,
        /// and the current list is inserted below a separator at index 4. The menu items before
        /// index 4 must therefore stay fixed for the positions to line up.
        /// </summary>
        private void updateFileMenu() //Update file menu in the frame window
        {
            int i;

            if (m_intCurrentRecentFileMenuItems > 0)
            {
                // Each removal at index 5 shifts the next old entry into that slot, so removing at
                // the same index m_intCurrentRecentFileMenuItems times clears them all.
                for (i = 0; i < m_intCurrentRecentFileMenuItems; i++)
                {
                    mnuFile.Items.RemoveAt(m_intRecentFileMenuItemStartLocation + 1);
                }
            }

            // The separator takes index 4 and is inserted only once, which is why entries always
            // start at index 5.
            if (firstTime)
            {
                System.Windows.Controls.Separator s = new System.Windows.Controls.Separator();
                mnuFile.Items.Insert(m_intRecentFileMenuItemStartLocation, s);
                firstTime = false;
            }

            System.Windows.Controls.MenuItem m = null;

            for (i = 0; i < m_strcolRecentFiles.Count; i++)
            {
                if (i >= m_intMaxNumberOfRecentFiles)
                {
                    break;
                }

                int start;
                int length;
                string tempPath;

                length = m_strcolRecentFiles[i].Length;
                start = m_strcolRecentFiles[i].LastIndexOf("\\");
                tempPath = m_strcolRecentFiles[i];
                string displayedPath = tempPath.Substring(start + 1);

                // Paths shorter than 30 characters are shown in full. Longer ones keep their first
                // three characters, add "...\" and then whole folder names taken from the right.
                // Example: "D:\work\analysis\cases\soil\pile.opl" (36 characters) builds a tail of
                // 28 characters ending in analysis, adds work to reach 33, stops before "D:", and
                // shows "D:\...\work\analysis\cases\soil\pile.opl".
                if(m_strcolRecentFiles[i].Length < m_intRecentFileMenuItemDisplayingLength)
                {
                    displayedPath = m_strcolRecentFiles[i];
                }
                else
                {
                    char[] delimiterChars = { '\\' };
                    string[] AllWords = m_strcolRecentFiles[i].Split(delimiterChars,
                      StringSplitOptions.RemoveEmptyEntries);
                    string recentPath = "";
                    for (int tempIndex = AllWords.Length - 1; tempIndex >= 0; tempIndex--)
                    {
                        if (tempIndex == AllWords.Length - 1)
                        {
                            recentPath = AllWords[tempIndex];
                        }
                        else
                        {
                            // The length is tested before each folder is added, so the tail can go
                            // past 30 characters by one folder name.
                            if(recentPath.Length > m_intRecentFileMenuItemDisplayingLength)break;
                            recentPath = AllWords[tempIndex] + "\\" + recentPath;
                        }
                    }

                    displayedPath = m_strcolRecentFiles[i].Substring(0, 3) + "..." + "\\" + recentPath;
                }

                // WPF menu headers treat '_' as the access-key marker, so doubling it shows a
                // literal underscore in the menu.
                displayedPath = displayedPath.Replace("_", "__");

                // Each position gets its own handler, and RecentFileN_Click opens entry N-1 of
                // m_strcolRecentFiles. Because the whole menu is rebuilt each time, the handler
                // always matches the entry shown in that slot.
                if (i == 0)
                {
                    m = new System.Windows.Controls.MenuItem();
                    m.Header = displayedPath;
                    m.Click += new System.Windows.RoutedEventHandler(RecentFile1_Click);
                }
                else if (i == 1)
                {
                    m = new System.Windows.Controls.MenuItem();
                    m.Header = displayedPath;
                    m.Click += new System.Windows.RoutedEventHandler(RecentFile2_Click);
                }
                else if (i == 2)
                {
                    m = new System.Windows.Controls.MenuItem();
                    m.Header = displayedPath;
                    m.Click += new System.Windows.RoutedEventHandler(RecentFile3_Click);
                }
                else if (i == 3)
                {
                    m = new System.Windows.Controls.MenuItem();
                    m.Header = displayedPath;
                    m.Click += new System.Windows.RoutedEventHandler(RecentFile4_Click);
                }
                else if (i == 4)
                {
                    m = new System.Windows.Controls.MenuItem();
                    m.Header = displayedPath;
                    m.Click += new System.Windows.RoutedEventHandler(RecentFile5_Click);
                }
                else if (i == 5)
                {
                    m = new System.Windows.Controls.MenuItem();
                    m.Header = displayedPath;
                    m.Click += new System.Windows.RoutedEventHandler(RecentFile6_Click);
                }
                else if (i == 6)
                {
                    m = new System.Windows.Controls.MenuItem();
                    m.Header = displayedPath;
                    m.Click += new System.Windows.RoutedEventHandler(RecentFile7_Click);
                }
                else if (i == 7)
                {
                    m = new System.Windows.Controls.MenuItem();
                    m.Header = displayedPath;
                    m.Click += new System.Windows.RoutedEventHandler(RecentFile8_Click);
                }
                else if (i == 8)
                {
                    m = new System.Windows.Controls.MenuItem();
                    m.Header = displayedPath;
                    m.Click += new System.Windows.RoutedEventHandler(RecentFile9_Click);
                }
                else
                {
                    m = new System.Windows.Controls.MenuItem();
                    m.Header = displayedPath;
                    m.Click += new System.Windows.RoutedEventHandler(RecentFile1_Click);
                }
                // Inserting at 5 + i keeps the entries in list order below the separator, newest
                // first.
                mnuFile.Items.Insert(m_intRecentFileMenuItemStartLocation + 1 + i, m);
            }

            // Recorded so that the next rebuild removes exactly the entries inserted now.
            m_intCurrentRecentFileMenuItems = m_strcolRecentFiles.Count;
        }

        /// <summary>
        /// Opens the newest recent file after the discard prompt. OpenFile moves the path to the
        /// front of the list again and rebuilds the menu.
        /// </summary>
        private void RecentFile1_Click(System.Object sender, System.EventArgs e)
        {
            if (!OpeningQuickCheck())
            {
                return;
            }
            OpenFile((string)m_strcolRecentFiles[0]);
        }

        /// <summary>
        /// Asks before replacing the model, with a stronger warning when plDoc.m_blIsModified is
        /// set. Only Yes returns true; both No and Cancel return false.
        /// </summary>
        private bool OpeningQuickCheck()
        {
            string strMsg2 = "Opening an existing model will DISCARD the current one.\nDo you want to continue?";
            if (plDoc.m_blIsModified)
            {
                strMsg2 = "The current model has been modified!\n\nOpening an existing model will DISCARD the current one and all changes will be lost!\n\nDo you want to continue?";
            }
            MessageBoxResult result = System.Windows.MessageBox.Show(strMsg2, "OpenSeesPL",
                MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            if (result != System.Windows.MessageBoxResult.Yes)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same as RecentFile1_Click, but for the second entry. The handler is attached only to the
        /// second menu slot, which exists only when the list had at least two entries at the last
        /// rebuild.
        /// </summary>
        private void RecentFile2_Click(System.Object sender, System.EventArgs e)
        {
            if (!OpeningQuickCheck())
            {
                return;
            }
            OpenFile((string)m_strcolRecentFiles[1]);
        }

        private void RecentFile3_Click(System.Object sender, System.EventArgs e)
        {
            if (!OpeningQuickCheck())
            {
                return;
            }
            OpenFile((string)m_strcolRecentFiles[2]);
        }

        private void RecentFile4_Click(System.Object sender, System.EventArgs e)
        {
            if (!OpeningQuickCheck())
            {
                return;
            }
            OpenFile((string)m_strcolRecentFiles[3]);
        }

        private void RecentFile5_Click(System.Object sender, System.EventArgs e)
        {
            if (!OpeningQuickCheck())
            {
                return;
            }
            OpenFile((string)m_strcolRecentFiles[4]);
        }

        private void RecentFile6_Click(System.Object sender, System.EventArgs e)
        {
            if (!OpeningQuickCheck())
            {
                return;
            }
            OpenFile((string)m_strcolRecentFiles[5]);
        }

        private void RecentFile7_Click(System.Object sender, System.EventArgs e)
        {
            if (!OpeningQuickCheck())
            {
                return;
            }
            OpenFile((string)m_strcolRecentFiles[6]);
        }

        private void RecentFile8_Click(System.Object sender, System.EventArgs e)
        {
            if (!OpeningQuickCheck())
            {
                return;
            }
            OpenFile((string)m_strcolRecentFiles[7]);
        }

        private void RecentFile9_Click(System.Object sender, System.EventArgs e)
        {
            if (!OpeningQuickCheck())
            {
                return;
            }
            OpenFile((string)m_strcolRecentFiles[8]);
        }

        /// <summary>
        /// Writes the unit radio buttons into plDoc and marks the model modified. Unlike
        /// rbtSIUnits_Click and rbtEnglishUnits_Click, it does not convert the values already
        /// stored.
        /// </summary>
        public void control1ToDoc() //transfer Project Setup controls to doc
        {
            if (rbtSIUnits.IsChecked == true)
            {
                plDoc.m_intUnit = (int)(OpenSeesPLDoc.Unit.SI);
            }
            else
            {
                plDoc.m_intUnit = (int)(OpenSeesPLDoc.Unit.ENGLISH);
            }
            plDoc.m_blIsModified = true;
        }

        /// <summary>
        /// Copies the checked FEA type and the number of modes into plDoc, refreshes the Display
        /// menu, and marks the model modified.
        /// </summary>
        public void control2ToDoc() //transfer FEA type controls to doc
        {
            if (rbtPushover.IsChecked == true)
            {
                plDoc.m_intFEAType = (int)(OpenSeesPLDoc.FEAType.Pushover);
            }
            else if (rbtModeShape.IsChecked == true)
            {
                plDoc.m_intFEAType = (int)(OpenSeesPLDoc.FEAType.Modal);
            }
            else if (rbtSingleMotionAnalysis.IsChecked == true)
            {
                plDoc.m_intFEAType = (int)(OpenSeesPLDoc.FEAType.Static);
            }
            else if (rbtGroundShaking.IsChecked == true)
            {
                plDoc.m_intFEAType = (int)(OpenSeesPLDoc.FEAType.Dynamic);
            }
            UpdateMenuDisplay();

            try
            {
                // A mode count that is not a number is ignored here and the previous value stays.
                // CheckValid rejects the same text later, before any save or analysis.
                plDoc.m_intNumberOfNaturalFrequencies = Convert.ToInt32(txtNumberOfModes.Text);
            }
            catch (System.Exception ex) { }

            plDoc.m_blIsModified = true;
        }

        /// <summary>
        /// Each FEA radio button first adjusts which controls are enabled and then stores the
        /// choice in the document through control2ToDoc.
        /// </summary>
        private void rbtPushover_Click(object sender, RoutedEventArgs e) //Radio button event handler
        {
            enableAnalysiType((int)(OpenSeesPLDoc.FEAType.Pushover));
            control2ToDoc();
        }

        private void rbtModeShape_Click(object sender, RoutedEventArgs e) //Radio button event handler
        {
            enableAnalysiType((int)(OpenSeesPLDoc.FEAType.Modal));
            control2ToDoc();
        }

        private void rbtSingleMotionAnalysis_Click(object sender, RoutedEventArgs e) //Radio button event handler
        {
            enableAnalysiType((int)(OpenSeesPLDoc.FEAType.Static));
            control2ToDoc();
        }

        private void rbtGroundShaking_Click(object sender, RoutedEventArgs e) //Radio button event handler
        {
            enableAnalysiType((int)(OpenSeesPLDoc.FEAType.Dynamic));
            control2ToDoc();
        }

        /// <summary>
        /// Disables every type-specific control and then enables the ones for FEAType: the pattern
        /// button for pushover, the modes box for modal, the single-motion button for static and
        /// motion selection for dynamic. An unknown type leaves all of them disabled.
        /// </summary>
        private void enableAnalysiType(int FEAType)
        {
            btnChangePattern.IsEnabled = false;
            txtblockNumberOfModes.IsEnabled = false;
            txtNumberOfModes.IsEnabled = false;
            btnSelectInputMotions.IsEnabled = false;
            btnDefineSingleMotion.IsEnabled = false;

            if (FEAType == (int)(OpenSeesPLDoc.FEAType.Pushover))
            {
                btnChangePattern.IsEnabled = true;
            }
            else if (FEAType == (int)(OpenSeesPLDoc.FEAType.Modal))
            {
                txtblockNumberOfModes.IsEnabled = true;
                txtNumberOfModes.IsEnabled = true;
            }
            else if (FEAType == (int)(OpenSeesPLDoc.FEAType.Static))
            {
                btnDefineSingleMotion.IsEnabled = true;
            }
            else if (FEAType == (int)(OpenSeesPLDoc.FEAType.Dynamic))
            {
                btnSelectInputMotions.IsEnabled = true;
            }

            // The Display menu is refreshed here too, because its items depend on the FEA type
            // held in plDoc.
            UpdateMenuDisplay();
        }
        #endregion

        #region MeshViewOpenTKControls'_event_handler
        //-------------------------------------------------
        //MeshViewOpenTKControls'_event_handler
        //-------------------------------------------------

        private void glc_Load(object sender, EventArgs e)
        {
            // Sets a white background and a viewport from the document's current ortho box.
            // MakeCurrent binds the GL context to this control so that later drawing targets it.
            OpenTK.Graphics.OpenGL.GL.ClearColor(System.Drawing.Color.White);

            float[] orthoData = plDoc.m_dbaOrtho;
            meshView.SetupViewport(orthoData);
            glc.MakeCurrent();
        }

        /// <summary>
        /// The viewport is rebuilt on every size change so that the ortho box maps onto the new
        /// client area; Invalidate queues a repaint.
        /// </summary>
        private void glc_Resize(object sender, EventArgs e)
        {
            float[] orthoData = plDoc.m_dbaOrtho;
            meshView.SetupViewport(orthoData);
            glc.Invalidate();
        }

        private void glc_MouseDown(object sender, EventArgs e)
        {
            // The press position is the origin for rotation in glc_MouseMove and for panning in
            // glc_MouseUp.
            System.Windows.Forms.MouseEventArgs mouseEvntA = (System.Windows.Forms.MouseEventArgs)e as System.Windows.Forms.MouseEventArgs;
            _mouseStartX = mouseEvntA.X;
            _mouseStartY = mouseEvntA.Y;
        }

        private void glc_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Any positive wheel delta zooms in by one step, and any other delta, zero included,
            // zooms out. A multi-notch delta still counts as a single step.
            if(e.Delta > 0)
            {
                ZoomIn();
            }
            else
            {
                ZoomOut();
            }
            glc.Invalidate();
        }

        /// <summary>
        /// Commits a drag: the live angles become the base for the next drag. In rotate mode the
        /// final angles are stored in the document and the method returns, so no pan is applied
        /// while rotating.
        /// </summary>
        private void glc_MouseUp(object sender, EventArgs e)
        {
            float mouseStartY = 0;
            float mouseStartX = 0;

            System.Windows.Forms.MouseEventArgs mouseEvntA = (System.Windows.Forms.MouseEventArgs)e as System.Windows.Forms.MouseEventArgs;
            angleXS = angleX;
            angleYS = angleY;
            distanceS = distance;
            
            if(m_bl3DRatate)
            {
                plDoc.m_dbOffsetPhi = angleYS;
                plDoc.m_dbOffsetTheta = angleXS;
                float[] orthoData = plDoc.m_dbaOrtho;
                meshView.SetupViewport(orthoData);
                glc.Invalidate();
                return;
            }
            if(m_blPan && mouseEvntA.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Pan is applied once, on release, from the whole drag. Pixels are scaled by ortho
                // extent per pixel: with an x range of 0..100 on a 500-pixel-wide control and a 50
                // px drag to the right, w = 100/500*50 = 10, so both x bounds drop by 10 and the
                // model appears to move right. The y bounds are increased because screen y grows
                // downward.
                mouseStartX = mouseEvntA.X - _mouseStartX;
                mouseStartY = mouseEvntA.Y - _mouseStartY;
                glc.Cursor = System.Windows.Forms.Cursors.SizeAll;

                float w = Math.Abs(plDoc.m_dbaOrtho[1] - plDoc.m_dbaOrtho[0])/glc.Width * mouseStartX;
                float h = Math.Abs(plDoc.m_dbaOrtho[3] - plDoc.m_dbaOrtho[2]) / glc.Height * mouseStartY;

                plDoc.m_dbaOrtho[0] -= (float)(1 * w);
                plDoc.m_dbaOrtho[1] -= (float)(1 * w);
                plDoc.m_dbaOrtho[2] += (float)(1 * h);
                plDoc.m_dbaOrtho[3] += (float)(1 * h);
                float[] orthoData = plDoc.m_dbaOrtho;
                meshView.SetupViewport(orthoData);
                glc.Invalidate();
            }
        }

        /// <summary>
        /// With the left button held, rotation follows the drag live at 0.5 per pixel, added to the
        /// angles committed at the last release. Example: with angleXS at 10, a 40 px drag to the
        /// right gives angleX = 10 + 40*0.5 = 30.
        /// </summary>
        private void glc_MouseMove(object sender, EventArgs e)
        {
            System.Windows.Forms.MouseEventArgs mouseEvntA = (System.Windows.Forms.MouseEventArgs)e as System.Windows.Forms.MouseEventArgs;
            float mouseSensitivity = 0.5f;
            float h, w;
	        w = 0;
	        h = 0;

            if (mouseEvntA.Button == System.Windows.Forms.MouseButtons.Left)
            {
                w = mouseEvntA.X - _mouseStartX;
                h = mouseEvntA.Y - _mouseStartY;
                angleX = angleXS + w * mouseSensitivity;
                angleY = angleYS + h * mouseSensitivity;

                if (m_bl3DRatate)
                {
                    glc.Cursor = System.Windows.Forms.Cursors.Hand;
                    // Vertical drag drives phi and horizontal drag drives theta, and the viewport
                    // is rebuilt on every move so the view turns while dragging.
                    plDoc.m_dbOffsetPhi = angleY;
                    plDoc.m_dbOffsetTheta = angleX;
                    float[] orthoData = plDoc.m_dbaOrtho;
                    meshView.SetupViewport(orthoData);
                    glc.Invalidate();
                }
            }
            if (mouseEvntA.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // A right drag changes distance by one unit per 10 pixels from the committed
                // value, and Math.Max keeps it at 2.9 or above.
                distance = Math.Max(2.9f, distanceS + (mouseEvntA.Y - _mouseStartY) / 10.0f);
            }
        }

        /// <summary>
        /// Draws the mesh of the current kind, then resets the zoom factor and restores the
        /// original ortho box, the same reset that ZoomOriginal performs.
        /// </summary>
        private void RefreshMesh_Click(object sender, EventArgs e)
        {
            if (plDoc.m_blShearBeamAnalysis)
            {
                meshView.DrawShearBeamFiniteElementMesh();
            }
            else
            {
                meshView.DrawFiniteElementMesh();
            }

            plDoc.m_dbZoomFactor = 1.0f;
            // All six entries are copied one by one, so m_dbaOrtho stays a separate array from
            // m_dbaOrthoOrg; later pans edit m_dbaOrtho in place without touching the original.
            for (int i = 0; i < 6; i++)
            {
                plDoc.m_dbaOrtho[i] = plDoc.m_dbaOrthoOrg[i];
            }
            float[] orthoData = plDoc.m_dbaOrtho;
            meshView.SetupViewport(orthoData);
            glc.Invalidate();
        }

        private void ZoomOriginal_Click(object sender, EventArgs e)
        {
            ZoomOriginal();
        }

        /// <summary>
        /// Resets zoom to 1 and the ortho box to its original values; Ctrl+0 and F11 also call it
        /// through Window_KeyDown.
        /// </summary>
        private void ZoomOriginal()
        {
            plDoc.m_dbZoomFactor = 1.0f;
            for (int i = 0; i < 6; i++)
            {
                plDoc.m_dbaOrtho[i] = plDoc.m_dbaOrthoOrg[i];
            }
            float[] orthoData = plDoc.m_dbaOrtho;
            meshView.SetupViewport(orthoData);
            glc.Invalidate();
        }

        private void ZoomIn_Click(object sender, EventArgs e)
        {
            ZoomIn();
        }

        /// <summary>
        /// The zoom factor lives in plDoc and is read by SetupViewport. Each step adds 0.1 with no
        /// upper limit, so 1.0 becomes 1.1 and then 1.2.
        /// </summary>
        private void ZoomIn()
        {
            plDoc.m_dbZoomFactor = plDoc.m_dbZoomFactor + 0.1f;
            float[] orthoData = plDoc.m_dbaOrtho;
            meshView.SetupViewport(orthoData);
            glc.Invalidate();
        }

        private void ZoomOut_Click(object sender, EventArgs e)
        {
            ZoomOut();
        }

        /// <summary>
        /// Each step subtracts 0.1, and the factor is kept at 0.01 or above so it never reaches
        /// zero or goes negative. From 1.0, the tenth step lands on the 0.01 floor.
        /// </summary>
        private void ZoomOut()
        {
            plDoc.m_dbZoomFactor = plDoc.m_dbZoomFactor - 0.1f;
            if (plDoc.m_dbZoomFactor < 0.01f) plDoc.m_dbZoomFactor = 0.01f;
            float[] orthoData = plDoc.m_dbaOrtho;
            meshView.SetupViewport(orthoData);
            glc.Invalidate();
        }

        /// <summary>
        /// Reads the toggle state. Checking pan clears rotate; unchecking leaves neither mode
        /// active, with the default cursor.
        /// </summary>
        private void Pan_Click(object sender, EventArgs e)
        {
            m_blPan = btnPan.IsChecked.HasValue && btnPan.IsChecked.Value;
            glc.Cursor = System.Windows.Forms.Cursors.Default;
            if(m_blPan)
            {
                glc.Cursor = System.Windows.Forms.Cursors.SizeAll;
                btnThreeDRotate.IsChecked = false;
                m_bl3DRatate = false;
            }
        }

        /// <summary>
        /// The mirror of Pan_Click: checking rotate clears pan and sets the hand cursor.
        /// </summary>
        private void ThreeDRotate_Click(object sender, EventArgs e)
        {
            m_bl3DRatate = btnThreeDRotate.IsChecked.HasValue && btnThreeDRotate.IsChecked.Value;
            glc.Cursor = System.Windows.Forms.Cursors.Default;

            if (m_bl3DRatate)
            {
                glc.Cursor = System.Windows.Forms.Cursors.Hand;
                btnPan.IsChecked = false;
                m_blPan = false;
            }
        }

        /// <summary>
        /// Preset views set only the three offset angles. Zoom and pan stay as they are, and the
        /// viewport is rebuilt from the current ortho box.
        /// </summary>
        private void ThreeDView_Click(object sender, EventArgs e)
        {
            plDoc.m_dbOffsetPhi = -60.0f;
            plDoc.m_dbOffsetTheta = 10.0f;
            plDoc.m_dbOffsetKappa = 0.0f;
            float[] orthoData = plDoc.m_dbaOrtho;
            meshView.SetupViewport(orthoData);
            glc.Invalidate();
        }

        private void XYView_Click(object sender, EventArgs e)
        {
            plDoc.m_dbOffsetPhi = 0.0f;
            plDoc.m_dbOffsetTheta = 0.0f;
            plDoc.m_dbOffsetKappa = 0.0f;
            float[] orthoData = plDoc.m_dbaOrtho;
            meshView.SetupViewport(orthoData);
            glc.Invalidate();
        }

        private void XZView_Click(object sender, EventArgs e)
        {
            plDoc.m_dbOffsetPhi = -90.0f;
            plDoc.m_dbOffsetTheta = 0.0f;
            plDoc.m_dbOffsetKappa = 0.0f;
            float[] orthoData = plDoc.m_dbaOrtho;
            meshView.SetupViewport(orthoData);
            glc.Invalidate();
        }

        private void YZView_Click(object sender, EventArgs e)
        {
            // The YZ view differs from the XZ view only by the 90 set on kappa.
            plDoc.m_dbOffsetPhi = -90.0f;
            plDoc.m_dbOffsetTheta = 0.0f;
            plDoc.m_dbOffsetKappa = 90.0f;
            float[] orthoData = plDoc.m_dbaOrtho;
            meshView.SetupViewport(orthoData);
            glc.Invalidate();
        }

        /// <summary>
        /// Draws nothing until InitialUpdate has finished, and uses the shear-beam drawing routine
        /// when that analysis is selected.
        /// </summary>
        private void glc_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if(!loaded) return;

            // After a model is created, opened or randomised, the window height grows by one unit
            // on the first paint only. The paths that load a model set firstTimeGL again, so each
            // new model gets one such nudge.
            if (firstTimeGL)
            {
                int temp = (int)(this.Height);
                this.Height = temp + 1;
                firstTimeGL = false;
            }

            if (plDoc.m_blShearBeamAnalysis)
            {
                meshView.DrawShearBeamFiniteElementMesh();
            }
            else
            {
                meshView.DrawFiniteElementMesh();
            }
        }
        #endregion

        #region Project_menu_event_handler
        //-------------------------------------------------
        //Project_menu_event_handler
        //-------------------------------------------------

        private void MeshParameters_Click(object sender, RoutedEventArgs e)
        {
            // Redraws only when the dialog returns true. A cancelled or closed dialog leaves the
            // mesh as it was.
            bool blGoodInput = true;
            winMeshParameters = new MeshParameters();
            winMeshParameters.plDoc = plDoc;
            winMeshParameters.mainWindow = this;
            winMeshParameters.Owner = this;

            var x = winMeshParameters.ShowDialog();
            if (x.HasValue && x.Value == blGoodInput)
            {
                RedrawFEMesh();
            }
        }

        /// <summary>
        /// Loads pile node coordinates and elements from testcase.txt in the current directory,
        /// replacing plDoc.m_dbBeamCoor and plDoc.m_intPileEles. If the file cannot be opened, the
        /// method returns and changes nothing.
        /// </summary>
        private void readTestCase() //Read test case file
        {
            /*
             * The format of the case file: 
             * 
3 1
0 3.00000e+000  0.00000e+000     -7.50000e+001 
1 3.00000e+000    -1.00000e+001     -5.70000e+001 
2 3.00000e+000     1.00000e+001     -5.70000e+001 
0 0
n
             * */

            string filename = "testcase.txt";
            StreamReader file = null;
            try
            {
                file = new StreamReader(filename);
            }
            catch (System.IO.IOException ex)
            {
                return;
            }

            string strTemp;
            strTemp = file.ReadLine();
            strTemp.Trim();
            // Split with a null separator breaks on any whitespace, and RemoveEmptyEntries drops
            // the runs of spaces. The first line gives the node count and then the element count,
            // so "3 1" means three nodes and one element.
            string[] words = strTemp.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

            plDoc.m_intNumBeamNodes = Convert.ToInt32(words[0]);
            plDoc.m_intNumPileEles = Convert.ToInt32(words[1]);

            plDoc.m_dbBeamCoor = new double[plDoc.m_intNumBeamNodes, 3];
            plDoc.m_intPileEles = new int[plDoc.m_intNumPileEles, 2];

            for (int i = 0; i < plDoc.m_intNumBeamNodes; i++)
            {
                strTemp = file.ReadLine();
                strTemp.Trim();
                words = strTemp.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

                for (int j = 0; j < 3; j++)
                {
                    // words[0] is the row's own index and is skipped. The coordinates come from
                    // words 1 to 3 and are stored in file order, whatever that index says.
                    plDoc.m_dbBeamCoor[i, j] = Convert.ToDouble(words[j + 1]);
                }
            }

            for (int i = 0; i < plDoc.m_intNumPileEles; i++)
            {
                strTemp = file.ReadLine();
                strTemp.Trim();
                words = strTemp.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

                for (int j = 0; j < 2; j++)
                {
                    // Element rows give an index followed by two node indices; words[1] and
                    // words[2] become the element's end nodes.
                    plDoc.m_intPileEles[i, j] = Convert.ToInt32(words[j + 1]);
                }
            }
            
            file.Close();
        }

        /// <summary>
        /// Rebuilds the mesh from plDoc and, only if that succeeds, refreshes the menus, recomputes
        /// the ortho box and queues a repaint. It returns the mesh build's result so callers can
        /// tell whether drawing happened.
        /// </summary>
        public bool RedrawFEMesh() //Redraw FE Mesh method
        {
            if (!(feMesh.CreateFiniteElementMesh()))
            {
                return false;
            } 
            UpdateMenuDisplay();
            meshView.RecalcOrtho();
            glc.Invalidate();
            return true;
        }

        private void mnuNewModel_Click(object sender, RoutedEventArgs e)
        {
            NewModel();
        }

        /// <summary>
        /// Replaces the current model with defaults after confirmation. plDoc is reinitialised in
        /// place, the helpers are recreated and rewired, and InitialUpdate then rebuilds the UI and
        /// the mesh from the fresh document.
        /// </summary>
        private void NewModel()
        {
            string strMsg = "Creating a new model will DISCARD the current one.\nDo you want to continue?";
            if (plDoc.m_blIsModified)
            {
                strMsg = "The current model has been modified!\n\nCreating a new model will DISCARD the current one and all changes will be lost!\n\nDo you want to continue?";
            }
            MessageBoxResult result = System.Windows.MessageBox.Show(strMsg, "OpenSeesPL",
                MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            if (result != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }
            // Asks glc_Paint to repeat its one-time window nudge for the new model.
            firstTimeGL = true;
            plDoc.initVariables(true);
            groundMotions = new GroundMotions();
            analysisEngine = new AnalysisEngine();
            analysisMisc = new AnalysisMisc();
            analysisRead = new AnalysisRead();
            feMesh = new FiniteElementMesh();
            meshView = new MeshView();
            analysisEngine.plDoc = plDoc;
            analysisEngine.mainWindow = this;
            analysisEngine.groundMotions = groundMotions;
            analysisEngine.analysisMisc = analysisMisc;
            analysisEngine.analysisRead = analysisRead;
            analysisMisc.plDoc = plDoc;
            analysisRead.plDoc = plDoc;
            feMesh.plDoc = plDoc;
            meshView.glc = glc;
            meshView.plDoc = plDoc;
            meshView.m_blDeformedMesh = false;
            groundMotions.plDoc = plDoc;
            groundMotions.mainWindow = this;
            groundMotions.analysisEngine = analysisEngine;

            plDoc.m_appParentPath = System.Windows.Forms.Application.StartupPath;
            // A new model uses the motion library beside the executable again, instead of any
            // previous model's own motion folder.
            plDoc.m_strMultiMotion_motionFolder = plDoc.m_appParentPath + "\\Motions";
            plDoc.ReReadMotions();
            this.Title = "OpenSeesPL - " + "Untitled";
            InitialUpdate();
        }

        private void mnuOpenModel_Click(object sender, RoutedEventArgs e)
        {
            OpenModel();
        }

        /// <summary>
        /// Confirms, then lets the user pick a .opl file. The recent list is updated only if
        /// OpenFile succeeds.
        /// </summary>
        private void OpenModel()
        {
            if (!OpeningQuickCheck())
            {
                return;
            }
            
            m_blImport = false;

            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.DefaultExt = ".opl";
            openFileDialog.Filter = "OpenSeesPL files (*.opl)|*.opl";
            openFileDialog.FilterIndex = 2;
            // RestoreDirectory makes the dialog put the process's current directory back, which
            // the relative paths used elsewhere in this class depend on.
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == true)
            {
                string strPathName;
                strPathName = openFileDialog.FileName;
                if (!(OpenFile(strPathName)))
                {
                    return;
                }
                updateRecentFileList(strPathName);
            }
        }

        /// <summary>
        /// Opens a model in a fixed order: validate the name, check that the first stored string is
        /// an integer, reset the document, read every parameter string, rebuild the helpers, adopt
        /// the staged name and the model's own motion folder, make the model folder current, and
        /// refresh the UI. If either check fails it returns false with the document untouched.
        /// </summary>
        private bool OpenFile(string filename)
        {
            // Cleared first so bound controls see no good file name during loading; it is set
            // again only after the read has completed.
            mainWindowData.IsGoodFileName = false;

            if (!CheckFileName(filename))
            {
                return false;
            }
            if (!CheckVersion(filename))
            {
                return false;
            }

            // The document is reset before reading, so every field starts from its defaults before
            // the stored values are applied.
            plDoc.initVariables(true);
            
            BinaryReader file;
            // FileMode.Open throws if the file has vanished since the checks; that exception is
            // not caught here.
            file = new BinaryReader(File.Open(filename, FileMode.Open));
            if (!readModel(file))
            {
                file.Close();
                return false;
            }
            file.Close();
            
            firstTimeGL = true;
            analysisEngine = new AnalysisEngine();
            analysisMisc = new AnalysisMisc();
            analysisRead = new AnalysisRead();
            groundMotions = new GroundMotions();
            feMesh = new FiniteElementMesh();
            meshView = new MeshView();
            analysisEngine.plDoc = plDoc;
            analysisEngine.mainWindow = this;
            analysisEngine.groundMotions = groundMotions;
            analysisEngine.analysisMisc = analysisMisc;
            analysisEngine.analysisRead = analysisRead;
            analysisMisc.plDoc = plDoc;
            analysisRead.plDoc = plDoc;

            groundMotions.plDoc = plDoc;
            groundMotions.mainWindow = this;
            groundMotions.analysisEngine = analysisEngine;
            feMesh.plDoc = plDoc;
            meshView.glc = glc;
            meshView.plDoc = plDoc;
            plDoc.m_appParentPath = System.Windows.Forms.Application.StartupPath;
            // Copies the name parts staged by CheckFileName into the document now that the read
            // has succeeded.
            plDoc.m_strFileName = m_strFileName;
            plDoc.m_strModelFullPath = m_strModelFullPath;
            plDoc.m_strModelFolder = m_strModelFolder;
            plDoc.m_blGoodFileName = m_blGoodFileName;
            mainWindowData.IsGoodFileName = true;
            this.Title = "OpenSeesPL - " + plDoc.m_strFileName + ".opl";
            // Each model keeps its motions in its own folder. For model folder "C:\m" and name
            // "pile", this is "C:\m\pile" + m_strFileNameSfx + "\pile.EQ".
            plDoc.m_strMultiMotion_motionFolder = m_strModelFolder + "\\" + m_strFileName + plDoc.m_strFileNameSfx + "\\" + m_strFileName+".EQ";
            // Later relative paths, such as the files written by the export handlers, resolve
            // against the model folder made current here.
            System.IO.Directory.SetCurrentDirectory(m_strModelFolder);
            plDoc.ReReadMotions();
            
            // Recorded here for every open, including opens from the recent-file menu and from the
            // command line.
            updateRecentFileList(filename);
            InitialUpdate();
            return true;
        }

        /// <summary>
        /// Validates the file-name part of a path and, only on success, stages the base name, full
        /// path and folder in the m_str fields. Rules: a lowercase ".opl" extension (the comparison
        /// is case-sensitive), no spaces, no other dots, and a base name of at most 1000
        /// characters. Example: "C:\m\pile.opl" stages "pile" and "C:\m".
        /// </summary>
        public bool CheckFileName(string pathName)
        {
            string path = pathName;
            int len = path.Length;
            // Without any backslash, LastIndexOf returns -1, so lastslash + 1 is 0 and the whole
            // string is taken as the file name.
            int lastslash = path.LastIndexOf('\\');
            string strFileName = path.Substring(lastslash + 1);
            
            if (strFileName.Substring(strFileName.Length - 4) != ".opl")
            {
                MessageBox.Show("Invalid filename format. The extension of the filename must be 'opl'."
                    , "OpenSeesPL"
                    , MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            int oldLength = strFileName.Length;
            string newString1 = strFileName.Replace(" ", String.Empty);
            int newLenth1 = newString1.Length;

            if (oldLength != newLenth1)
            {
                MessageBox.Show("Invalid filename format. The file name can not include blank spaces."
                    , "OpenSeesPL"
                    , MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            // Removing every dot from the base name and comparing lengths detects any dot at all:
            // "pile.v2" loses one character and is rejected.
            string tempString = strFileName.Substring(0, oldLength - 4);
            string newString2 = tempString.Replace(".", String.Empty);
            if (tempString.Length != newString2.Length)
            {
                MessageBox.Show("Invalid filename format. Too many '.'s in the file name."
                    , "OpenSeesPL"
                    , MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            int tempLength = tempString.Length;
            if (tempLength > 1000)
            {
                MessageBox.Show("The filename is too long."
                    , "OpenSeesPL"
                    , MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            m_strFileName = tempString;
            m_strModelFullPath = path;
            m_strModelFolder = path.Substring(0, lastslash);
            m_blGoodFileName = true;

            return true;
        }

        /// <summary>
        /// Reads only the first length-prefixed string and accepts the file if it parses as an
        /// integer. A file that cannot be read that far, or whose first value is not numeric, is
        /// reported as incompatible. Each return path closes the reader.
        /// </summary>
        public bool CheckVersion(string pathName)
        {

            BinaryReader file = new BinaryReader(File.Open(pathName, FileMode.Open));
            string firstString = "";
            string strMsg1 = "This .opl file is NOT compatible with the current version of OpenSeesPL. It may be created with an old version. Please re-create the model with the current version. Sorry for any inconvenience.";
            try
            {
                firstString = file.ReadString();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(strMsg1
                    , "OpenSeesPL"
                    , MessageBoxButton.OK, MessageBoxImage.Exclamation);
                file.Close();
                return false;
            }

            try
            {
                // The value is parsed only as a test and then discarded: "12" passes and "abc"
                // fails.
                Convert.ToInt32(firstString);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(strMsg1
                    , "OpenSeesPL"
                    , MessageBoxButton.OK, MessageBoxImage.Exclamation);
                file.Close();
                return false;
            }

            file.Close();
            return true;
        }
        
        /// <summary>
        /// Fills m_strParam with exactly m_intNUMBEROFSTRINGS strings in file order, then
        /// TransferFromParam maps them onto the document fields. The count and the order must
        /// therefore match what saveModelFile wrote. A short file makes ReadString throw instead of
        /// returning false.
        /// </summary>
        public bool readModel(BinaryReader file)
        {
            for (int i = 0; i < plDoc.m_intNUMBEROFSTRINGS; i++)
            {
                plDoc.m_strParam[i] = file.ReadString();
            }
            transferParams.TransferFromParam();
            return true;
        }

        /// <summary>
        /// TransferToParam runs first so that m_strParam reflects the current field values. The
        /// model is marked unmodified once all strings are written, and the caller opens and closes
        /// the writer.
        /// </summary>
        public void saveModelFile(BinaryWriter file)
        {
            transferParams.TransferToParam();

            for (int i = 0; i < plDoc.m_intNUMBEROFSTRINGS; i++)
            {
                file.Write(plDoc.m_strParam[i]);
            }
            plDoc.m_blIsModified = false;
        }

        private void mnuSaveModel_Click(object sender, RoutedEventArgs e)
        {
            SaveModel();
        }

        ///<summary>Save Model</summary>
        public void SaveModel()
        {
            // Checks the licence and the input first. With a known path, it overwrites that file;
            // otherwise it works like Save As, with Untitled.opl as the default name.
            if (!(analysisEngine.CheckLicense()))
            {
                return;
            }
            
            //Check Validation
            if (!(CheckValid()))
            {
                MessageBox.Show("Invalid input! Please correct your input and try again."
                , "OpenSeesPL"
                , MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // A model that was opened or saved before has a full path, while a new model's path is
            // still empty.
            string path = plDoc.m_strModelFullPath;

            if (path.Length > 0)
            {
                BinaryWriter file;
                file = new BinaryWriter(File.Open(path, FileMode.Create));
                saveModelFile(file);
                file.Close();

                // Saving unlocks the model, which re-enables the editing and run controls through
                // UpdateLockImage.
                plDoc.m_blModelLocked = false;
                UpdateLockImage(plDoc.m_blModelLocked);

                return;
            }

            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.FileName = "Untitled.opl";
            saveFileDialog.Filter = "OpenSeesPL files (*.opl)|*.opl";
            saveFileDialog.FilterIndex = 2;
            saveFileDialog.RestoreDirectory = true;
            if (saveFileDialog.ShowDialog() == true)
            {
                BinaryWriter file;
                path = saveFileDialog.FileName;
                // Cleared before CheckFileName, so a rejected name leaves the flag off.
                mainWindowData.IsGoodFileName = false;
                
                if (!CheckFileName(path))
                {
                    return;
                }

                file = new BinaryWriter(File.Open(path, FileMode.Create));
                saveModelFile(file);
                file.Close();

                plDoc.m_strFileName = m_strFileName;
                plDoc.m_strModelFullPath = m_strModelFullPath;
                plDoc.m_strModelFolder = m_strModelFolder;
                plDoc.m_blGoodFileName = m_blGoodFileName;
                mainWindowData.IsGoodFileName = true;
                this.Title = "OpenSeesPL - " + plDoc.m_strFileName + ".opl";
                updateRecentFileList(path);

                // For dynamic analyses, the motions are copied into the newly named model's motion
                // folder; the empty first argument means there is no previous model folder to
                // compare against.
                if (plDoc.m_intFEAType == (int)(OpenSeesPLDoc.FEAType.Dynamic))
                {
                    CopyMotions("", m_strModelFolder);
                }

                plDoc.m_blModelLocked = false;
                UpdateLockImage(plDoc.m_blModelLocked);
            }
        }

        /// <summary>
        /// Copies the current motion folder to
        /// "&lt;newModelFolder&gt;\&lt;name&gt;&lt;sfx&gt;\&lt;name&gt;.EQ" with xcopy and points
        /// the document at the copy. It returns false when source and destination already coincide,
        /// when renaming an existing destination fails, or when xcopy cannot start; in the last two
        /// cases the current directory is reset to the new folder.
        /// </summary>
        public bool CopyMotions(string oldModelFolder, string newModelFolder)
        {
            // Nothing needs copying when saving to the same folder and the motions already live in
            // this model's own .EQ folder.
            if (newModelFolder == oldModelFolder
                && plDoc.m_strMultiMotion_motionFolder == newModelFolder + "\\" + plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\" + plDoc.m_strFileName + ".EQ")
            {
                return false;
            }

            if (oldModelFolder.Length > 0)
            {
                int lastslash;
                string strTemp;
                string oldModelFolderObj;
                string oldModelFolderObj2;
                lastslash = oldModelFolder.LastIndexOf('\\');
                string fromFileName = oldModelFolder.Substring(lastslash + 1);
                strTemp = fromFileName.Substring(0, fromFileName.Length - 4);
                oldModelFolderObj = oldModelFolder.Substring(0, (oldModelFolder.LastIndexOf('\\'))) + strTemp + plDoc.m_strFileNameSfx + "\\";
                oldModelFolderObj2 = oldModelFolderObj + strTemp + ".SL";
            }

            string strModelFolderObj = plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\";
            string strModelFolderObj2 = plDoc.m_strFileName + plDoc.m_strFileNameSfx;
            string newModelFolderObj = newModelFolder.Substring(0, (newModelFolder.LastIndexOf('\\'))) + plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\";
            string newModelName = plDoc.m_strFileName;
            string strDestination = newModelFolder;
            string strMotionFolder2 = plDoc.m_strMultiMotion_motionFolder;
            // Example: folder "C:\m" and name "pile" give "C:\m\pile" + m_strFileNameSfx +
            // "\pile.EQ".
            string strDestination2 = strDestination + "\\" + strModelFolderObj + newModelName + ".EQ";

            if (strMotionFolder2.CompareTo(strDestination2) != 0)
            {
                System.IO.Directory.SetCurrentDirectory(strDestination);
            }

            // The model's output folder is created relative to the current directory, which is set
            // to the destination folder just above whenever the motions are coming from elsewhere.
            System.IO.Directory.CreateDirectory(strModelFolderObj2);
            string fullPath = strDestination2;
            int extNumber;

            if (System.IO.File.Exists(fullPath))
            {
                // Finds the first unused backup name, "...pile.EQOLD0001", then "OLD0002", and so
                // on up to "OLD9999"; the {1:d4} format pads the number to four digits.
                for (extNumber = 0; extNumber < 9999; extNumber++)
                {
                    fullPath = String.Format("{0}OLD{1:d4}", strDestination2, extNumber + 1);
                    if (!(File.Exists(fullPath))) break;
                }

                try
                {
                    System.IO.File.Move(strDestination2, fullPath);
                }
                catch (System.Exception ex)
                {
                    string strTemp = string.Format("Failed to move the old input motion files. Please check folder: '{0}'",
                        strDestination2);
                    System.Windows.MessageBox.Show(strTemp,
                            "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);

                    System.IO.Directory.SetCurrentDirectory(strDestination);
                    return false;
                }
            }

            string winSystemPath = System.Environment.SystemDirectory;
            string strExe = winSystemPath + "\\xcopy.exe";

            // The xcopy switches: /E copies subfolders, including empty ones; /I treats the
            // destination as a folder; /K keeps attributes such as read-only; /Y overwrites
            // without asking. Both paths are quoted so that spaces survive.
            string args = " \"" + strMotionFolder2 + "\" \""
            + strDestination2 + "\" /E /I /K /Y";//keep read-only attribute

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            startInfo.FileName = strExe;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.Arguments = args;
            try
            {
                plDoc.m_exeProcess = Process.Start(startInfo);
                // WaitForExit blocks the UI thread until the copy has finished, so the
                // ReReadMotions call below sees the copied files.
                plDoc.m_exeProcess.WaitForExit();
            }
            
            catch
            {
                string strTemp = string.Format("Could not launch xcopy to copy input motion files.");
                System.Windows.MessageBox.Show(strTemp,
                        "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Question);

                System.IO.Directory.SetCurrentDirectory(strDestination);
                return false;
            }

            plDoc.m_strMultiMotion_motionFolder = strDestination2;
            System.IO.Directory.SetCurrentDirectory(strDestination);
            // ReReadMotions rebuilds the motion arrays from the new folder. The previous selection
            // is saved first and put back only if the array length is unchanged; otherwise the
            // freshly read selection stays.
            int[] intSelected = plDoc.m_intMultiMotionMotion_Selected;
            int intNumOfSelected = plDoc.m_intMultiMotionMotion_numOfSelected;
            plDoc.ReReadMotions();
            if (intSelected != null && intSelected.Length == plDoc.m_intMultiMotionMotion_Selected.Length)
            {
                plDoc.m_intMultiMotionMotion_Selected = intSelected;
                plDoc.m_intMultiMotionMotion_numOfSelected = intNumOfSelected;
            }
            return true;
        }

        private void mnuSaveModelAs_Click(object sender, RoutedEventArgs e)
        {
            SaveModelAs();
        }

        /// <summary>
        /// Always asks for a path, defaulting to the current model name. It writes the file, adopts
        /// the new name, and updates the title and the recent list. For dynamic analyses it then
        /// moves the motions from the old model folder to the new one.
        /// </summary>
        public void SaveModelAs()
        {
            if (!(analysisEngine.CheckLicense()))
            {
                return;
            }
            
            //Check Validation
            if (!(CheckValid()))
            {
                MessageBox.Show("Invalid input! Please correct your input and try again."
                , "OpenSeesPL"
                , MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.FileName = "Untitled.opl";
            if(plDoc.m_strFileName.Length>0)
                saveFileDialog.FileName = plDoc.m_strFileName + ".opl";
            saveFileDialog.Filter = "OpenSeesPL files (*.opl)|*.opl";
            saveFileDialog.FilterIndex = 2;
            saveFileDialog.RestoreDirectory = true;

            if (saveFileDialog.ShowDialog() == true)
            {
                string strPathName;
                BinaryWriter file;
                strPathName = saveFileDialog.FileName;
                mainWindowData.IsGoodFileName = false;
                
                if (!CheckFileName(strPathName))
                {
                    return;
                }

                file = new BinaryWriter(File.Open(strPathName, FileMode.Create));
                saveModelFile(file);
                file.Close();

                // Captured before the staged folder replaces it, because CopyMotions compares the
                // old and new folders.
                string oldModelFolder = plDoc.m_strModelFolder;
                plDoc.m_strFileName = m_strFileName;
                plDoc.m_strModelFullPath = m_strModelFullPath;
                plDoc.m_strModelFolder = m_strModelFolder;
                plDoc.m_blGoodFileName = m_blGoodFileName;
                mainWindowData.IsGoodFileName = true;
                this.Title = "OpenSeesPL - " + plDoc.m_strFileName + ".opl";

                updateRecentFileList(strPathName);

                string newModelFolder = plDoc.m_strModelFolder;

                if (plDoc.m_intFEAType == (int)(OpenSeesPLDoc.FEAType.Dynamic))
                {
                    CopyMotions(oldModelFolder, newModelFolder);
                }

                plDoc.m_blModelLocked = false;
                UpdateLockImage(plDoc.m_blModelLocked);
            }
        }

        /// <summary>
        /// Moves filename to the front, drops its first older duplicate, trims the list to nine,
        /// rewrites the ini file and reloads it, which rebuilds the menu. Example: [b, a] plus a
        /// gives [a, b, a] and then [a, b]. The comparison is exact and case-sensitive, so paths
        /// that differ only in case stay as separate entries.
        /// </summary>
        private void updateRecentFileList(string filename)
        {
            m_strcolRecentFiles.Insert(0, filename);

            for (int i = 1; i < m_strcolRecentFiles.Count; i++)
            {
                if (m_strcolRecentFiles[i].CompareTo(m_strcolRecentFiles[0]) == 0)
                {
                    m_strcolRecentFiles.RemoveAt(i);
                    break;
                }
            }
            
            // Entries are removed from the end, so the oldest ones go first.
            while (m_strcolRecentFiles.Count > m_intMaxNumberOfRecentFiles
                && m_strcolRecentFiles.Count >= 1)
            {
                m_strcolRecentFiles.RemoveAt(m_strcolRecentFiles.Count - 1);
            }

            // The file is rewritten whole, with the header followed by one path per line, which is
            // the layout readInitFile parses.
            StreamWriter inFile = null;
            
            try
            {
                inFile = new StreamWriter(m_strInitFile);
                inFile.WriteLine("[RecentFiles]");
                for (int i = 0; i < m_strcolRecentFiles.Count; i++)
                {
                    inFile.WriteLine(m_strcolRecentFiles[i]);
                }
                inFile.Close();
            }
            catch (System.IO.IOException ex)
            {
                ;//make no change
            }

            // Reloading rebuilds the menu from the file contents. If the write above failed, the
            // previous file contents are shown.
            readInitFile();
        }

        private void mnuCompareModels_Click(object sender, RoutedEventArgs e)
        {
            ;
        }

        private void mnuExportSAP2000V15_Click(object sender, RoutedEventArgs e)
        {
            ExportSAP2000((int)(OpenSeesPLDoc.Version.v15));
        }

        private void mnuExportSAP2000V7_Click(object sender, RoutedEventArgs e)
        {
            ExportSAP2000((int)(OpenSeesPLDoc.Version.v7));
        }

        private bool ExportSAP2000(int Version)
        {
            return true;
        }

        /// <summary>
        /// Writes the pile elements as DXF LINE entities to
        /// "&lt;name&gt;&lt;sfx&gt;\&lt;name&gt;.dxf". The path is relative to the current
        /// directory, which OpenFile and CopyMotions set to the model folder. If the file cannot be
        /// created, the handler returns without writing anything.
        /// </summary>
        private void mnuExportAutoCAD_Click(object sender, RoutedEventArgs e)
        {
            int i;
            int nn;
            int nn2;
            int j;
            string fileName = plDoc.m_strFileName + ".dxf";
            string strTemp = plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\" + fileName;
            string fullPath = plDoc.m_strModelFolder + "\\" + strTemp;
            StreamWriter file = null;
            try
            {
                file = new StreamWriter(strTemp);
            }
            catch (System.Exception ex)
            {
                string strTemp2 = string.Format("Cannot create file '{0}': {1}.",
                    fileName, ex);
                return;
            }

            file.Write("0\n");
            file.Write("SECTION\n");
            file.Write("2\n");
            file.Write("ENTITIES\n");
            // DXF group codes: 10, 20 and 30 are the start point's x, y and z, and 11, 21 and 31
            // are the end point's, so count walks this array across both nodes of an element.
            int[] xyz = { 10, 20, 30, 11, 21, 31 };

            for (i = 0; i < plDoc.m_intNumPileEles; i++)
            {
                file.Write("0\n");
                file.Write("LINE\n");
                // Group code 8 with the value 0 puts each line on layer 0.
                file.Write("8\n");
                file.Write("0\n");

                int count = 0;
                for (nn = 0; nn < 2; nn++)
                {
                    // Node index into m_dbBeamCoor. For example, an element with nodes 3 and 7
                    // writes 10, x3, 20, y3, 30, z3, then 11, x7, 21, y7, 31, z7.
                    nn2 = plDoc.m_intPileEles[i, nn];
                    for (j = 0; j < 3; j++)
                    {
                        file.Write("{0:d}\n", xyz[count]);
                        file.Write("{0:g}\n", plDoc.m_dbBeamCoor[nn2, j]);
                        count = count + 1;
                    }
                }
            }

            // Closes the ENTITIES section and marks the end of the file.
            file.Write("0\n");
            file.Write("ENDSEC\n");
            file.Write("0\n");
            file.Write("EOF");
            file.Close();

            string strMsg = string.Format("AutoCAD file '{0}' has been successfully created.\n\nFile location:\n    {1}",
                            fileName, fullPath);
            System.Windows.MessageBox.Show(strMsg, "OpenSeesPL",
                            MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Writes a mesh file of linear two-node elements, at the same relative location as the DXF
        /// export: a coordinates block and then an elements block. Node and element numbers are
        /// 1-based, and every element is tagged with material 1.
        /// </summary>
        private void mnuExportGiD_Click(object sender, RoutedEventArgs e)
        {
            int i;
            int c;
            string fileName = plDoc.m_strFileName + ".msh";
            string strTemp = plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\" + fileName;
            string fullPath = plDoc.m_strModelFolder + "\\" + strTemp;
            StreamWriter file = null;
            try
            {
                file = new StreamWriter(strTemp);
            }
            catch (System.Exception ex)
            {
                string strTemp2 = string.Format("Cannot create file '{0}': {1}.",
                    fileName, ex);
                return;
            }


            file.Write("mesh dimension = 3 elemtype linear nnode = 2\n");
            file.Write("coordinates\n");

            for (i = 0; i < plDoc.m_intNumBeamNodes; i++)
            {
                // The node number is right-aligned in 5 characters, and each coordinate is written
                // in fixed-point format in a 15-character field.
                file.Write("{0,5:d} {1,15:f} {2,15:f} {3,15:f}\n", i + 1, plDoc.m_dbBeamCoor[i, 0],
                    plDoc.m_dbBeamCoor[i, 1], plDoc.m_dbBeamCoor[i, 2]);
            }

            file.Write("end coordinates\n");
            file.Write("elements\n");

            for (i = 0; i < plDoc.m_intNumPileEles; i++)
            {
                file.Write("{0,5:d}  ", i + 1);
                for (c = 0; c < 2; c++)
                {
                    // Adding 1 converts the document's 0-based node indices into the file's
                    // 1-based numbers.
                    file.Write("{0:d} ", plDoc.m_intPileEles[i, c] + 1);
                }
                file.Write("1\n"); //material '1'
            }

            file.Write("end elements\n");
            file.Close();

            string strMsg = string.Format("GiD mesh file '{0}' has been successfully created.\n\nFile location:\n    {1}",
                            fileName, fullPath);
            System.Windows.MessageBox.Show(strMsg, "OpenSeesPL",
                            MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Writes a .m script that defines x, y and z for each node and a two-node connectivity
        /// table, then plots every element as a 3D line with filled markers at its ends.
        /// </summary>
        private void mnuExportMatlab_Click(object sender, RoutedEventArgs e)
        {
            int i;
            int c;

            string fileName = plDoc.m_strFileName + ".m";
            string strTemp = plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\" + fileName;
            string fullPath = plDoc.m_strModelFolder + "\\" + strTemp;
            StreamWriter file = null;

            try
            {
                file = new StreamWriter(strTemp);
            }
            catch (System.Exception ex)
            {
                string strTemp2 = string.Format("Cannot create file '{0}': {1}.",
                    fileName, ex);
                return;
            }

            file.Write("%% Coordinates \n");

            for (i = 0; i < plDoc.m_intNumBeamNodes; i++)
            {
                // Arrays in the script are 1-based, so node i is written at index i+1.
                file.Write("x({0:d})={1:f}; y({2:d})={3:f}; z({4:d})={5:f}; \n", (i + 1), plDoc.m_dbBeamCoor[i, 0],
                    (i + 1), plDoc.m_dbBeamCoor[i, 1], (i + 1), plDoc.m_dbBeamCoor[i, 2]);
            }

            // The color table cycles through six letters. The generated while loop extends it by
            // copying color(m-6), and it runs only when nummat + 3 is more than 13; with nummat
            // set to 1 it does not run.
            file.Write("nummat = {0:d};\n", 1);
            file.Write("color(1:{0:d}) = '0';\n", 3);
            file.Write("color( 1) = 'r';\n");
            file.Write("color( 2) = 'y';\n");
            file.Write("color( 3) = 'c';\n");
            file.Write("color( 4) = 'm';\n");
            file.Write("color( 5) = 'g';\n");
            file.Write("color( 6) = 'b';\n");
            file.Write("color( 7) = 'r';\n");
            file.Write("color( 8) = 'y';\n");
            file.Write("color( 9) = 'c';\n");
            file.Write("color(10) = 'm';\n");
            file.Write("color(11) = 'g';\n");
            file.Write("color(12) = 'b';\n");
            file.Write("m = 13;\n");
            file.Write("while m < nummat + 3,\n");
            file.Write("color(m) = color(m-6);\n");
            file.Write("\tm = m + 1;\n");
            file.Write("end\n");

            file.Write("\n\nnumel = {0:d};\n", plDoc.m_intNumPileEles);
            for (i = 0; i < plDoc.m_intNumPileEles; i++)
            {
                file.Write("ele({0:d})={1:d};", (i + 1), (i + 1));
                // Every element is given material 3 in the script.
                file.Write(" mat({0:d}) = {1:d};", (i + 1), 3);
                for (c = 0; c < 2; c++)
                {
                    file.Write("elenode({0:d},{1:d})={2:d}; ", (i + 1), (c + 1),
                    (plDoc.m_intPileEles[i, c] + 1));
                }
                file.Write("\n");
            }

            file.Write("for i = 1:numel,\n");
            file.Write("\tfor j = 1:2,\n");
            file.Write("\t\tx_ele(j) = x( elenode(i,j) );\n");
            file.Write("\t\ty_ele(j) = y( elenode(i,j) );\n");
            file.Write("\t\tz_ele(j) = z( elenode(i,j) );\n");
            file.Write("\tend\n");
            file.Write("\tplot3(x_ele, y_ele, z_ele, 'LineWidth', 2);\n");
            file.Write("\thold on;\n");
            file.Write("\tscatter3(x_ele, y_ele, z_ele, 'filled');\n");
            file.Write("\thold on;\n");
            file.Write("end\n");
            file.Write("axis equal;\n");
            file.Write("view(3);\n");
            file.Close();

            string strMsg = string.Format("Matlab file '{0}' has been successfully created.\n\nFile location:\n  {1}",
            fileName, fullPath);
            System.Windows.MessageBox.Show(strMsg, "OpenSeesPL",
                            MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        private void mnuExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void mnuRunAnalysis_Click(object sender, RoutedEventArgs e)
        {
            RunAnalysis();
        }

        /// <summary>
        /// Refuses to run while result windows are open or the input is invalid; otherwise the
        /// engine saves the model and runs the analysis. It returns false only for those two
        /// refusals, and it is also the path the self-test timer uses.
        /// </summary>
        private bool RunAnalysis()
        {
            if (OutputWindowOpened())
            {
                System.Windows.MessageBox.Show("Please close all output windows first."
                , "OpenSeesPL"
                , MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            //Check Validation
            if (!(CheckValid()))
            {
                MessageBox.Show("Invalid input! Please correct your input and try again."
                , "OpenSeesPL"
                , MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            analysisEngine.SaveModelAndRunAnalysis();
            return true;
        }

        /// <summary>
        /// Needs ready output, and multi-motion results are read on first use. An open window is
        /// activated and shown again; otherwise a new one is created. The flag is then set so the
        /// next click reuses the same window.
        /// </summary>
        private void mnuDisplayPilePeakResponse_Click(object sender, RoutedEventArgs e)
        {
            if (!(analysisEngine.OutputReady(false)))
            {
                return;
            }

            if (!(plDoc.m_blMultiMotionOutputDataReady))
            {
                analysisEngine.ReadMultiMotionOutput();
            }

            if (plDoc.m_blOutputPilePeakAccOpened)
            {
                pilePeakAcc.Activate();
            }
            else
            {
                pilePeakAcc = new PilePeakAcc();
            }
            pilePeakAcc.plDoc = plDoc;
            pilePeakAcc.mainWindow = this;
            pilePeakAcc.Owner = this;
            plDoc.m_blOutputPilePeakAccOpened = true;
            pilePeakAcc.Show();
        }

        /// <summary>
        /// Same flow as the peak-response handler, but for the maximum pile forces window and its
        /// own open flag.
        /// </summary>
        private void mnuDisplayMaximumForces_Click(object sender, RoutedEventArgs e)
        {
            if (!(analysisEngine.OutputReady(false)))
            {
                return;
            }

            if (!(plDoc.m_blMultiMotionOutputDataReady))
            {
                analysisEngine.ReadMultiMotionOutput();
            }

            if (plDoc.m_blOutputPileMaxForcesOpened)
            {
                pileMaxForces.Activate();
            }
            else
            {
                pileMaxForces = new PileMaxForces();
            }
            pileMaxForces.plDoc = plDoc;
            pileMaxForces.mainWindow = this;
            pileMaxForces.Owner = this;
            plDoc.m_blOutputPileMaxForcesOpened = true;
            pileMaxForces.Show();
        }

        /// <summary>
        /// Switching motions is blocked while a result window is open, as the message requires.
        /// After a successful selection, the Display menu headers are refreshed to show the newly
        /// displayed motion.
        /// </summary>
        private void mnuDisplaySelectInputMotion_Click(object sender, RoutedEventArgs e)
        {
            bool blGoodInput = true;
            if (plDoc.m_blOutputPilePeakAccOpened
                || plDoc.m_blOutputPileMaxForcesOpened
                || plDoc.m_blOutputDeformedMeshOpened
                || plDoc.m_blOutputPileResponseProfileOpened
                || plDoc.m_blOutputPileResponseHistoryOpened
                || plDoc.m_blOutputPileResponseRelationshipOpened
                || plDoc.m_blOutputSoilResponseHistoryOpened)
            {
                System.Windows.MessageBox.Show("Please close all output windows before switching to another motion."
                , "OpenSeesPL"
                , MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            if (!(analysisEngine.OutputReady(false)))
            {
                return;
            }

            SelectMotion winSelectMotion = new SelectMotion();
            winSelectMotion.plDoc = plDoc;

            var x = winSelectMotion.ShowDialog();
            if (x.HasValue && x.Value == blGoodInput)
            {
                UpdateMenuDisplay();
                return;
            }
        }

        private void mnuDisplayDeformedMesh_Click(object sender, RoutedEventArgs e)
        {
            openDeformedMeshOutput();
        }

        /// <summary>
        /// Reads the single-run output once, on demand, and stops quietly if that fails. An already
        /// open window is looked up among the owned windows, because the field is cleared after
        /// Show. GC.Collect then runs after the window is shown.
        /// </summary>
        public void openDeformedMeshOutput()
        {
            if (!(analysisEngine.OutputReady(false)))
            {
                return;
            }

            if (!(plDoc.m_blSingleOutputDataReady))
            {
                if (!(analysisEngine.ReadSingleOutput()))
                {
                    return;
                }
            }

            if (plDoc.m_blOutputDeformedMeshOpened)
            {
                deformedMesh = this.OwnedWindows.OfType<DeformedMesh>().FirstOrDefault();
                deformedMesh.Activate();
            }
            else
            {
                deformedMesh = new DeformedMesh();
            }

            deformedMesh.plDoc = plDoc;
            deformedMesh.mainWindow = this;
            deformedMesh.Owner = this;
            plDoc.m_blOutputDeformedMeshOpened = true;
            deformedMesh.Show();
            deformedMesh = null;

            GC.Collect();
        }

        private void mnuDisplayResponseProfiles_Click(object sender, RoutedEventArgs e)
        {
            openPileResponseProfileOutput();
        }

        /// <summary>
        /// Uses the same pattern as the other result windows: check the output, load single-run
        /// results if needed, then reuse or create the window and mark it open in plDoc.
        /// </summary>
        public void openPileResponseProfileOutput()
        {
            if (!(analysisEngine.OutputReady(false)))
            {
                return;
            }

            if (!(plDoc.m_blSingleOutputDataReady))
            {
                if (!(analysisEngine.ReadSingleOutput()))
                {
                    return;
                }
            }

            if (plDoc.m_blOutputPileResponseProfileOpened)
            {
                pileResponseProfiles.Activate();
            }
            else
            {
                pileResponseProfiles = new PileResponseProfiles();
            }
            pileResponseProfiles.plDoc = plDoc;
            pileResponseProfiles.mainWindow = this;
            pileResponseProfiles.Owner = this;
            plDoc.m_blOutputPileResponseProfileOpened = true;
            pileResponseProfiles.Show();
        }

        private void mnuDisplayResponseHistories_Click(object sender, RoutedEventArgs e)
        {
            openPileResponseHistoryOutput();
        }

        /// <summary>
        /// Same pattern for the pile response time-history window.
        /// </summary>
        public void openPileResponseHistoryOutput()
        {
            if (!(analysisEngine.OutputReady(false)))
            {
                return;
            }

            if (!(plDoc.m_blSingleOutputDataReady))
            {
                if (!(analysisEngine.ReadSingleOutput()))
                {
                    return;
                }
            }

            if (plDoc.m_blOutputPileResponseHistoryOpened)
            {
                pileResponseHistories.Activate();
            }
            else
            {
                pileResponseHistories = new PileResponseHistories();
            }
            pileResponseHistories.plDoc = plDoc;
            pileResponseHistories.mainWindow = this;
            pileResponseHistories.Owner = this;
            plDoc.m_blOutputPileResponseHistoryOpened = true;
            pileResponseHistories.Show();
        }

        /// <summary>
        /// Same pattern for the pile response relationship window, with the checks written inline
        /// instead of in a separate open method.
        /// </summary>
        private void mnuDisplayResponseRelationships_Click(object sender, RoutedEventArgs e)
        {
            if (!(analysisEngine.OutputReady(false)))
            {
                return;
            }

            if (!(plDoc.m_blSingleOutputDataReady))
            {
                if (!(analysisEngine.ReadSingleOutput()))
                {
                    return;
                }
            }

            if (plDoc.m_blOutputPileResponseRelationshipOpened)
            {
                pileResponseRelationships.Activate();
            }
            else
            {
                pileResponseRelationships = new PileResponseRelationships();
            }
            pileResponseRelationships.plDoc = plDoc;
            pileResponseRelationships.mainWindow = this;
            pileResponseRelationships.Owner = this;
            plDoc.m_blOutputPileResponseRelationshipOpened = true;
            pileResponseRelationships.Show();
        }

        private void mnuDisplaySoilResponse_Click(object sender, RoutedEventArgs e)
        {
            openSoilResponseOutput();
        }

        /// <summary>
        /// Same pattern for the soil response time-history window.
        /// </summary>
        public void openSoilResponseOutput()
        {
            if (!(analysisEngine.OutputReady(false)))
            {
                return;
            }

            if (!(plDoc.m_blSingleOutputDataReady))
            {
                if (!(analysisEngine.ReadSingleOutput()))
                {
                    return;
                }
            }

            if (plDoc.m_blOutputSoilResponseHistoryOpened)
            {
                soilResponseHistories.Activate();
            }
            else
            {
                soilResponseHistories = new SoilResponseHistories();
            }
            soilResponseHistories.plDoc = plDoc;
            soilResponseHistories.mainWindow = this;
            soilResponseHistories.Owner = this;
            plDoc.m_blOutputSoilResponseHistoryOpened = true;
            soilResponseHistories.Show();
        }

        private void mnuDisplayLinkInternalForces_Click(object sender, RoutedEventArgs e)
        {
            openLinkResponseHistoryOutput();
        }

        /// <summary>
        /// Same pattern for the link response window. UpdateMenuDisplay disables its menu item for
        /// pile groups and for models without piles.
        /// </summary>
        public void openLinkResponseHistoryOutput()
        {
            if (!(analysisEngine.OutputReady(false)))
            {
                return;
            }

            if (!(plDoc.m_blSingleOutputDataReady))
            {
                if (!(analysisEngine.ReadSingleOutput()))
                {
                    return;
                }
            }

            if (plDoc.m_blOutputLinkResponseHistoryOpened)
            {
                linkResponseHistories.Activate();
            }
            else
            {
                linkResponseHistories = new LinkResponseHistories();
            }
            linkResponseHistories.plDoc = plDoc;
            linkResponseHistories.mainWindow = this;
            linkResponseHistories.Owner = this;
            plDoc.m_blOutputLinkResponseHistoryOpened = true;
            linkResponseHistories.Show();
        }

        private void Website_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://solviro.net/openseespl/");
        }
        #endregion

        #region Help_menu_event_handler
        //-------------------------------------------------
        //Help_menu_event_handler
        //-------------------------------------------------
        private void About_Click(object sender, RoutedEventArgs e)
        {
            winAboutOpenSeesPL = new AboutOpenSeesPL();
            winAboutOpenSeesPL.plDoc = plDoc;
            winAboutOpenSeesPL.Owner = this;
            winAboutOpenSeesPL.ShowDialog();
        }
        #endregion

        #region Buttons_event_handler
        //-------------------------------------------------
        //Buttons_event_handler
        //-------------------------------------------------

        private void btnNewModel_Click(object sender, RoutedEventArgs e)
        {
            NewModel();
        }

        private void btnOpenModel_Click(object sender, RoutedEventArgs e)
        {
            OpenModel();
        }

        private void btnSaveModel_Click(object sender, RoutedEventArgs e)
        {
            SaveModel();
        }

        private void btnRunAnalysis_Click(object sender, RoutedEventArgs e)
        {
            // Calls the engine directly, without the open-window and validation checks that
            // RunAnalysis and btnSaveModelRunAnalysis_Click perform first.
            analysisEngine.SaveModelAndRunAnalysis();
        }
        #endregion

        #region Exiting_event_handler
        //-------------------------------------------------
        //Exiting_event_handler
        //-------------------------------------------------

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Confirms quitting and offers to save when the model is modified. It then releases
            // any Word report session, removes an empty session temp folder and shuts the
            // application down. Answering No to the quit prompt, or Cancel to the save prompt,
            // keeps the window open.
            string strMsg1 = "Are you sure that you would like to quit OpenSeesPL?";
            string strMsg2 = "Save changes to " + plDoc.m_strFileName + "?";
            object oMissing = System.Reflection.Missing.Value;
            object oFalse = false;

            if (plDoc.m_strFileName.Length == 0)
            {
                strMsg2 = "Save changes to Untitled?";
            }
            
            MessageBoxResult result = System.Windows.MessageBox.Show(strMsg1
                , "OpenSeesPL", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result != System.Windows.MessageBoxResult.Yes)
            {
                e.Cancel = true;
                return;
            }

            if (plDoc.m_blIsModified)
            {
                result = System.Windows.MessageBox.Show(strMsg2
                    , "OpenSeesPL", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (result == System.Windows.MessageBoxResult.Yes)
                {
                    // SaveModel can stop on a licence or validation failure, but closing continues
                    // either way.
                    SaveModel();
                }
                else if (result == System.Windows.MessageBoxResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }
            
            if (plDoc.m_oDoc != null)
            {
                try
                {
                    // SaveChanges is false, so the report document closes without saving. COM
                    // errors are swallowed so that shutdown continues.
                    plDoc.m_oDoc.Close(ref oFalse, ref oMissing, ref oMissing);
                }
                catch (System.Exception ex)
                { ; }
            }

            if (plDoc.m_oWord != null)
            {
                try
                {
                    plDoc.m_oWord.Quit(ref oMissing, ref oMissing, ref oMissing);
                }
                catch (System.Exception ex)
                { ; }
            }

            // Only the session folder created by the constructor carries "OpenSeesPL.Session", so
            // the plain temp folder used as a fallback is never deleted. The folder is removed
            // only when it has no files directly inside it; subfolders are not counted.
            if (plDoc.m_strTempFolder.IndexOf("OpenSeesPL.Session") >= 0)
            {
                if (System.IO.Directory.Exists(plDoc.m_strTempFolder))
                {
                    int tempFileCount = System.IO.Directory.GetFiles(plDoc.m_strTempFolder).Length;
                    
                    if (tempFileCount <= 0)
                    {
                        try
                        {
                            System.IO.Directory.Delete(plDoc.m_strTempFolder, true);
                        }
                        catch (System.Exception ex)
                        {
                            ;
                        }
                    }
                }
            }

            try
            {
                // Shutdown ends the whole application, including any result windows that are still
                // open.
                System.Windows.Application.Current.Shutdown();
            }
            catch (System.Exception ex)
            {
                ;
            }
        }

        /// <summary>
        /// Applies the same open-window and validation checks as RunAnalysis before the engine
        /// saves the model and runs.
        /// </summary>
        private void btnSaveModelRunAnalysis_Click(object sender, RoutedEventArgs e)
        {
            if (OutputWindowOpened())
            {
                System.Windows.MessageBox.Show("Please close all output windows first."
                , "OpenSeesPL"
                , MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            //Check Validation
            if (!(CheckValid()))
            {
                MessageBox.Show("Invalid input! Please correct your input and try again."
                , "OpenSeesPL"
                , MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            analysisEngine.SaveModelAndRunAnalysis();
        }

        /// <summary>
        /// Switches both run controls together. EnableGroupControls sets the same two controls as
        /// well, so whichever runs last decides their state.
        /// </summary>
        public void EnableRunButton(bool enable)
        {
            btnSaveModelRunAnalysis.IsEnabled = enable;
            mnuRunAnalysis.IsEnabled = enable;
        }
        #endregion

        #region Project_Setup_Controls
        //-------------------------------------------------
        //Project_Setup_Controls
        //-------------------------------------------------

        private void rbtSIUnits_Click(object sender, RoutedEventArgs e)
        {
            // Converts the stored values only on a real change from English to SI; clicking SI
            // while already in SI changes nothing. plDoc.m_intUnit already holds the new unit when
            // SwitchUnitSystem is called.
            int oldUnit = plDoc.m_intUnit;
            plDoc.m_intUnit = (int)(OpenSeesPLDoc.Unit.SI);

            if (oldUnit == (int)(OpenSeesPLDoc.Unit.ENGLISH))
            {
                plDoc.m_blIsModified = true;
                plDoc.SwitchUnitSystem();
                RedrawFEMesh();
            }
        }

        /// <summary>
        /// The mirror of rbtSIUnits_Click, converting from SI to English only when the unit
        /// actually changes.
        /// </summary>
        private void rbtEnglishUnits_Click(object sender, RoutedEventArgs e)
        {
            int oldUnit = plDoc.m_intUnit;
            plDoc.m_intUnit = (int)(OpenSeesPLDoc.Unit.ENGLISH);

            if (oldUnit == (int)(OpenSeesPLDoc.Unit.SI))
            {
                plDoc.m_blIsModified = true;
                plDoc.SwitchUnitSystem();
                RedrawFEMesh();
            }
        }
        #endregion

        #region Analysis_Type_Controls
        //-------------------------------------------------
        //Analysis_Type_Controls
        //-------------------------------------------------
        public void UpdateMenuDisplay()
        {
            // Resets the Display menu headers and enable states, then applies rules in order, each
            // of which can only disable items: dynamic runs with selected motions add the motion
            // name; modal runs keep only the deformed mesh; models without piles or with
            // shear-beam analysis lose the pile items; pile groups lose link forces. The final
            // four lines set their items outright.
            mnuDisplayDeformedMesh.Header = "Deformed Mesh";
            mnuDisplayResponseProfiles.Header = "Pile Response Profiles";
            mnuDisplayResponseHistories.Header = "Pile Response Time Histories";
            mnuDisplayResponseRelationships.Header = "Pile Response Relationships";
            mnuDisplaySoilResponse.Header = "Soil Response Time Histories";
            mnuDisplayLinkInternalForces.Header = "Link Response Time Histories";

            mnuDisplayDeformedMesh.IsEnabled = true;
            mnuDisplayResponseProfiles.IsEnabled = true;
            mnuDisplayResponseHistories.IsEnabled = true;
            mnuDisplayResponseRelationships.IsEnabled = true;
            mnuDisplaySoilResponse.IsEnabled = true;
            mnuDisplayLinkInternalForces.IsEnabled = true;
            if (plDoc.m_intFEAType == (int)(OpenSeesPLDoc.FEAType.Dynamic)
            && plDoc.m_intMultiMotionMotion_numOfSelected > 0)
            {
                // The name of the motion now displayed, taken from the motion names array at the
                // index m_intMultiMotion_currDisplayedMotion.
                string strTemp = string.Format("{0}",
                plDoc.m_strArrMultiMotion_motionNames[plDoc.m_intMultiMotion_currDisplayedMotion]);

                // A negative alignment left-aligns the base header in a field of the given width
                // before the tab, so that the motion names start near the same column.
                mnuDisplayDeformedMesh.Header = string.Format("{0,-65:s} \t- Motion: {1}",
                    mnuDisplayDeformedMesh.Header, strTemp);
                mnuDisplayResponseProfiles.Header = string.Format("{0,-60:s} \t- Motion: {1}",
                    mnuDisplayResponseProfiles.Header, strTemp);
                mnuDisplayResponseHistories.Header = string.Format("{0,-55:s} \t- Motion: {1}",
                    mnuDisplayResponseHistories.Header, strTemp);
                mnuDisplayResponseRelationships.Header = string.Format("{0,-55:s} \t- Motion: {1}",
                    mnuDisplayResponseRelationships.Header, strTemp);
                mnuDisplaySoilResponse.Header = string.Format("{0,-50:s} \t- Motion: {1}",
                    mnuDisplaySoilResponse.Header, strTemp);
                mnuDisplayLinkInternalForces.Header = string.Format("{0,-50:s} \t- Motion: {1}",
                    mnuDisplayLinkInternalForces.Header, strTemp);
            }
            else if (plDoc.m_intFEAType == (int)(OpenSeesPLDoc.FEAType.Modal))
            {
                mnuDisplayDeformedMesh.IsEnabled = true;
                mnuDisplayResponseProfiles.IsEnabled = false;
                mnuDisplayResponseHistories.IsEnabled = false;
                mnuDisplayResponseRelationships.IsEnabled = false;
                mnuDisplaySoilResponse.IsEnabled = false;
                mnuDisplayLinkInternalForces.IsEnabled = false;
            }

            if (plDoc.m_blRemovePileAndRigidLinks || plDoc.m_blShearBeamAnalysis)
            {
                mnuDisplayResponseProfiles.IsEnabled = false;
                mnuDisplayResponseHistories.IsEnabled = false;
                mnuDisplayResponseRelationships.IsEnabled = false;
                mnuDisplayLinkInternalForces.IsEnabled = false;
            }

            if (plDoc.m_blPileGroup)
            {
                mnuDisplayLinkInternalForces.IsEnabled = false;
            }

            mnuDisplayCompareWithDesra.IsEnabled = plDoc.m_blShearBeamAnalysis;
            mnuDisplayPilePeakResponse.IsEnabled = (plDoc.m_intFEAType == (int)(OpenSeesPLDoc.FEAType.Dynamic));
            mnuDisplayMaximumForces.IsEnabled = (plDoc.m_intFEAType == (int)(OpenSeesPLDoc.FEAType.Dynamic));
            mnuDisplaySelectInputMotion.IsEnabled = (plDoc.m_intFEAType == (int)(OpenSeesPLDoc.FEAType.Dynamic));
        }

        /// <summary>
        /// Parameter dialogs receive plDoc and this window before ShowDialog. Here their result is
        /// not checked and no redraw is requested afterwards.
        /// </summary>
        private void btnChangePattern_Click(object sender, RoutedEventArgs e)
        {
            Pushover winPushover = new Pushover();
            winPushover.plDoc = plDoc;
            winPushover.mainWindow = this;
            winPushover.Owner = this;
            winPushover.ShowDialog();
        }

        /// <summary>
        /// The motion dialog also receives the engine and the ground-motion helper that are current
        /// at the time of the click.
        /// </summary>
        private void btnSelectInputMotions_Click(object sender, RoutedEventArgs e)
        {
            GroundInputMotions winGroundInputMotions = new GroundInputMotions();
            winGroundInputMotions.plDoc = plDoc;
            winGroundInputMotions.analysisEngine = analysisEngine;
            winGroundInputMotions.mainWindow = this;
            winGroundInputMotions.groundMotions = groundMotions;
            winGroundInputMotions.Owner = this;
            winGroundInputMotions.ShowDialog();
        }

        /// <summary>
        /// The loaded guard keeps the initial text set during startup from marking the model
        /// modified.
        /// </summary>
        private void txtNumberOfModes_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (loaded)
                plDoc.m_blIsModified = true;
        }

        /// <summary>
        /// Validation used before saving and running: the bound view model must report Valid, and
        /// the modes text must parse as an integer. As a side effect, the parsed count is written
        /// to plDoc, and the model is marked modified only if it changed, for example from 10 to
        /// "12".
        /// </summary>
        private bool CheckValid()
        {
            if (!mainWindowData.Valid)
            {
                return false;
            }

            try
            {
                Convert.ToInt32(txtNumberOfModes.Text);
            }
            catch (System.Exception ex)
            {
                return false;
            }

            int temp = plDoc.m_intNumberOfNaturalFrequencies;
            plDoc.m_intNumberOfNaturalFrequencies = Convert.ToInt32(txtNumberOfModes.Text);
            
            if (temp != plDoc.m_intNumberOfNaturalFrequencies)
            {
                plDoc.m_blIsModified = true;
            }

            return true;
        }
        #endregion

        #region Project_Parameters_Buttons_Handler
        //-------------------------------------------------
        //Project_Parameters_Buttons_Handler
        //-------------------------------------------------

        private void btnPileParameters_Click(object sender, RoutedEventArgs e)
        {
            PileParameters winPileParameters = new PileParameters();
            winPileParameters.plDoc = plDoc;
            winPileParameters.mainWindow = this;
            winPileParameters.Owner = this;
            winPileParameters.ShowDialog();
        }

        private void btnSoilParameters_Click(object sender, RoutedEventArgs e)
        {
            SoilParameters winSoilParameters = new SoilParameters();
            winSoilParameters.plDoc = plDoc;
            winSoilParameters.mainWindow = this;
            winSoilParameters.Owner = this;
            winSoilParameters.ShowDialog();
        }

        /// <summary>
        /// Unlike MeshParameters_Click, this handler ignores the dialog result and does not redraw
        /// the mesh.
        /// </summary>
        private void btnMeshParameters_Click(object sender, RoutedEventArgs e)
        {
            MeshParameters winMeshParameters = new MeshParameters();
            winMeshParameters.plDoc = plDoc;
            winMeshParameters.mainWindow = this;
            winMeshParameters.Owner = this;
            winMeshParameters.ShowDialog();
        }

        private void btnBoundaryConditions_Click(object sender, RoutedEventArgs e)
        {
            BoundaryConditions winBoundaryConditions = new BoundaryConditions();
            winBoundaryConditions.plDoc = plDoc;
            winBoundaryConditions.mainWindow = this;
            winBoundaryConditions.Owner = this;
            winBoundaryConditions.ShowDialog();
        }

        private void btnAdvancedOptions_Click(object sender, RoutedEventArgs e)
        {
            AdvancedOptions winAdvancedOptions = new AdvancedOptions();
            winAdvancedOptions.plDoc = plDoc;
            winAdvancedOptions.mainWindow = this;
            winAdvancedOptions.Owner = this;
            winAdvancedOptions.ShowDialog();
        }

        private void btnDefineSingleMotion_Click(object sender, RoutedEventArgs e)
        {
            SingleMotion winSingleMotion = new SingleMotion();
            winSingleMotion.plDoc = plDoc;
            winSingleMotion.mainWindow = this;
            winSingleMotion.Owner = this;
            winSingleMotion.ShowDialog();
        }
        #endregion

        #region Some New Event Handlers
        /// <summary>
        /// Only EDU builds show the limit message, and the element limit itself comes from plDoc.
        /// </summary>
        private void txtVersion_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            string strMsg = string.Format("In Edu Version, the total number of soil elements must be less than {0} for Pile Group, Outermost Zone, or Piled Raft scenarios. Otherwise, analysis will not be executed and result will not be displayed either."
                , plDoc.m_intEDUCATIONAL_VERSION_MAXIMUM_NUMBER_OF_ELEMENTS);
            if (plDoc.m_intVersion == (int)PLVersion.EDU)
            {
                MessageBox.Show(strMsg, "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Ctrl with plus, minus or 0, from the main keyboard or the keypad, zooms in, out or back
        /// to the original. F9, F10 and F11 do the same without Ctrl. They are tested with
        /// IsKeyDown, so a held function key counts even when another key raised the event.
        /// </summary>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl)
                ||
                System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl))
            {
                if(e.Key == System.Windows.Input.Key.Add || e.Key == System.Windows.Input.Key.OemPlus)
                {
                    ZoomIn();
                }
                else if(e.Key == System.Windows.Input.Key.Subtract || e.Key == System.Windows.Input.Key.OemMinus)
                {
                    ZoomOut();
                }
                else if (e.Key == System.Windows.Input.Key.D0 || e.Key == System.Windows.Input.Key.NumPad0)
                {
                    ZoomOriginal();
                }
            }
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.F9))
            {
                ZoomIn();
            }
            else if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.F10))
            {
                ZoomOut();
            }
            else if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.F11))
            {
                ZoomOriginal();
            }
        }
        #endregion

        public void CreateReportSession(bool ShowNoticeIfDuplicated)
        {

        }

        #region Reports Generation

        /// <summary>
        /// Starts a report session: a hidden Word instance with a new document that gets a header
        /// with the version and date, a page-number footer and a title. The document is saved as
        /// "&lt;folder&gt;\&lt;name&gt;&lt;sfx&gt;\&lt;name&gt;.doc". The document and Word stay
        /// referenced in plDoc until mnuEndReport_Click saves and closes them.
        /// </summary>
        private void mnuNewReport_Click(object sender, RoutedEventArgs e)
        {
            if (!(analysisEngine.OutputReady(false)))
            {
                return;
            }

            Splash.BeginDisplay();
            Splash.Loading("Creating Report Session...\n\nThis may take some time, please wait...");

            plDoc.m_strReportFileFullPath = plDoc.m_strModelFolder + "\\" + plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\" + plDoc.m_strFileName + ".doc";

            object oMissing = System.Reflection.Missing.Value;
            object oFalse = false;

            // The Word application is created from a COM class ID and cast to the interop
            // Application type.
            plDoc.m_oWord = (MSWord.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046")));

            plDoc.m_oWord.Visible = false;
            // Missing.Value fills each optional COM parameter with its default.
            plDoc.m_oDoc = plDoc.m_oWord.Documents.Add(ref oMissing,
                ref oMissing, ref oMissing, ref oMissing);

            //******************* Outputing page header *********************
            string outputString;
            string AppDateString, AppPureDateString;
            DateTime dt = System.DateTime.Now;

            AppPureDateString = dt.ToShortDateString();
            AppDateString = AppPureDateString + " " + System.DateTime.Now.ToShortTimeString();

            foreach (MSWord.Section section in plDoc.m_oDoc.Sections)
            {
                // Each section's primary header gets a page field and right-aligned, underlined
                // text.
                MSWord.Range headerRange = section.Headers[MSWord.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range;

                object oFieldPage = MSWord.WdFieldType.wdFieldPage;
                headerRange.Fields.Add(headerRange, ref oFieldPage,
                    ref oMissing, ref oMissing);
                headerRange.ParagraphFormat.Alignment = MSWord.WdParagraphAlignment.wdAlignParagraphRight;
                headerRange.Font.Underline = MSWord.WdUnderline.wdUnderlineSingle;
                
                string appVersion = "Version ";
                if (plDoc.m_intVersion == (int)PLVersion.EDU)
                { appVersion = "Edu Version "; }
                
                // The header text holds the version label, then two tabs, then the date and time.
                headerRange.Text = "OpenSeesPL (" + appVersion + plDoc.m_strVersion + ")" + "\t\t" + AppDateString;
            }

            //******************* Outputing page footer *********************
            foreach (MSWord.Section section in plDoc.m_oDoc.Sections)
            {
                // Each section's primary footer gets a page-number field, centred, in black
                // 12-point text.
                MSWord.Range headerRange = section.Footers[MSWord.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range;
                
                object oFieldPage = MSWord.WdFieldType.wdFieldPage;
                headerRange.Fields.Add(headerRange, ref oFieldPage
                    , ref oMissing, ref oMissing);
                headerRange.Font.ColorIndex = MSWord.WdColorIndex.wdBlack;
                headerRange.ParagraphFormat.Alignment = MSWord.WdParagraphAlignment.wdAlignParagraphCenter;
                headerRange.Font.Size = 12;
            }

            //******************* Outputing report header *********************

            plDoc.m_oWord.Selection.ParagraphFormat.LineSpacingRule = MSWord.WdLineSpacing.wdLineSpaceSingle;
            // Single spacing with no space before or after keeps the title lines tight.
            plDoc.m_oWord.Selection.ParagraphFormat.SpaceAfter = 0.0f;
            plDoc.m_oWord.Selection.ParagraphFormat.SpaceBefore = 0.0f;

            outputString = "\n" + string.Format("(Created by OpenseesPL)") + "\n";
            plDoc.m_oWord.Selection.Font.Name = "Times New Roman";
            plDoc.m_oWord.Selection.Font.Size = 16;
            plDoc.m_oWord.Selection.Font.Bold = 1;
            plDoc.m_oWord.Selection.ParagraphFormat.Alignment = MSWord.WdParagraphAlignment.wdAlignParagraphCenter;
            plDoc.m_oWord.Selection.TypeText("Analysis Report\n");
            plDoc.m_oWord.Selection.Font.Size = 12;
            plDoc.m_oWord.Selection.Font.Bold = 0;
            plDoc.m_oWord.Selection.TypeText(outputString);

            plDoc.m_oWord.Selection.Font.Size = 12;

            string s = plDoc.m_strModelFolder + "\\" + plDoc.m_strFileName + plDoc.m_strFileNameSfx;
            System.IO.Directory.SetCurrentDirectory(s);

            // The current directory ends at the model folder. The previous call throws if the
            // model's output folder does not exist.
            System.IO.Directory.SetCurrentDirectory(plDoc.m_strModelFolder);

            object fileName = plDoc.m_strReportFileFullPath;

            string msgReportFileNotReady = string.Format("Failed to create Report File: {0}. Please make sure this file is not opened elsewhere. Also make sure you have appropriate permission to create this file.",
                                    plDoc.m_strReportFileFullPath);

            try
            {
                plDoc.m_oDoc.SaveAs(ref fileName, ref oMissing,
                    ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                    ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                    ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                    ref oMissing, ref oMissing);
            }
            catch (System.Exception ex)
            {
                // On a failed save, Word closes without saving and the report path is cleared, so
                // the end and open report handlers treat the session as never started.
                if (plDoc.m_oDoc != null)
                {
                    plDoc.m_oDoc.Close(ref oFalse, ref oMissing, ref oMissing);
                    plDoc.m_oDoc = null;
                }
                if (plDoc.m_oWord != null)
                {
                    plDoc.m_oWord.Quit(ref oMissing, ref oMissing, ref oMissing);
                    plDoc.m_oWord = null;
                }

                plDoc.m_strReportFileFullPath = "";

                Splash.EndDisplay();
                MessageBox.Show(msgReportFileNotReady
                    , "OpenSeesPL"
                    , MessageBoxButton.OK, MessageBoxImage.Asterisk);

                return;
            }

            Splash.EndDisplay();

            msgReportFileNotReady = string.Format("Report Session has been successfully created. \n\nReport will be created in File:\n{0}"
                , plDoc.m_strReportFileFullPath);
            MessageBox.Show(msgReportFileNotReady
                , "OpenSeesPL"
                , MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Saves and closes the session document and then quits Word, clearing each reference only
        /// after its step succeeds. A failure stops with a message and leaves that reference set.
        /// </summary>
        private void mnuEndReport_Click(object sender, RoutedEventArgs e)
        {
            if (!(analysisEngine.OutputReady(false)))
            {
                return;
            }

            if (plDoc.m_strReportFileFullPath.Length == 0)
            {
                System.Windows.MessageBox.Show("Please create Report Session first."
                    , "OpenSeesPL"
                    , MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            object oMissing = System.Reflection.Missing.Value;
            object oFalse = false;

            string msgReportFileNotReady = string.Format("Failed to close Report Session for Report File: {0}. Please make sure this file is not opened elsewhere. Also make sure you have appropriate permission to create this file.",
                                    plDoc.m_strReportFileFullPath);

            if (plDoc.m_oDoc != null)
            {
                try
                {
                    plDoc.m_oDoc.Save();
                    plDoc.m_oDoc.Close(ref oFalse, ref oMissing, ref oMissing);
                }
                catch (System.Exception ex)
                {
                    System.Windows.MessageBox.Show(msgReportFileNotReady
                    , "OpenSeesPL"
                    , MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                plDoc.m_oDoc = null;
            }

            if (plDoc.m_oWord != null)
            {
                try
                {
                    plDoc.m_oWord.Quit(ref oMissing, ref oMissing, ref oMissing);
                }
                catch (System.Exception ex)
                {
                    System.Windows.MessageBox.Show(msgReportFileNotReady
                    , "OpenSeesPL"
                    , MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                plDoc.m_oWord = null;
            }

            msgReportFileNotReady = string.Format("Report Session has been successfully closed. \n\nReport File:\n{0}"
                    , plDoc.m_strReportFileFullPath);
            MessageBox.Show(msgReportFileNotReady
                , "OpenSeesPL"
                , MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Opens the finished report with its associated program. This is allowed only after the
        /// session is closed, meaning both COM references are null.
        /// </summary>
        private void mnuOpenReport_Click(object sender, RoutedEventArgs e)
        {
            if (!(analysisEngine.OutputReady(false)))
            {
                return;
            }

            if (plDoc.m_strReportFileFullPath.Length == 0)
            {
                System.Windows.MessageBox.Show("Please start Report Session first."
                    , "OpenSeesPL"
                    , MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            if (plDoc.m_oDoc != null || plDoc.m_oWord != null)
            {
                System.Windows.MessageBox.Show("Please close Report Session first."
                    , "OpenSeesPL"
                    , MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            if (System.IO.File.Exists(plDoc.m_strReportFileFullPath))
            {
                Process.Start(plDoc.m_strReportFileFullPath);
            }
            else
            {
                System.Windows.MessageBox.Show(string.Format("Cannot find Report File:\n{0}", plDoc.m_strReportFileFullPath)
                    , "OpenSeesPL"
                    , MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        #endregion

        /// <summary>
        /// Locking needs no confirmation, while unlocking asks first because the message says
        /// results may be overwritten. UpdateLockImage runs in both cases, so the toggle's checked
        /// state is put back to match when the user declines.
        /// </summary>
        private void btnLock_Click(object sender, RoutedEventArgs e)
        {
            if (plDoc.m_blModelLocked)
            {
                MessageBoxResult result = System.Windows.MessageBox.Show("Unlocking model will cause analysis results (if any) to be overwritten!\n\nDo you want to continue?"
                    , "OpenSeesPL", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                if (result == System.Windows.MessageBoxResult.Yes)
                {
                    plDoc.m_blModelLocked = false;
                }
                UpdateLockImage(plDoc.m_blModelLocked);
            }
            else
            {
                plDoc.m_blModelLocked = true;
                UpdateLockImage(plDoc.m_blModelLocked);
            }
        }

        /// <summary>
        /// The button content comes from the "Lock" and "Unlock" resources; FindResource throws if
        /// either one is missing.
        /// </summary>
        public void UpdateLockImage(bool blLocked)
        {
            if (blLocked)
            {
                btnLock.Content = FindResource("Lock");
            }
            else
            {
                btnLock.Content = FindResource("Unlock");
            }

            EnableGroupControls(!blLocked);
        }

        /// <summary>
        /// IsChecked mirrors the lock state. Locking disables the run, save, unit, FEA type and
        /// shear-beam controls.
        /// </summary>
        public void EnableGroupControls(bool Enabled)
        {
            btnLock.IsChecked = !Enabled;
            
            btnRunAnalysis.IsEnabled = Enabled;
            btnSaveModelRunAnalysis.IsEnabled = Enabled;
            mnuRunAnalysis.IsEnabled = Enabled;
            grpUnitSystem.IsEnabled = Enabled;
            btnSaveModel.IsEnabled = Enabled;
            mnuSaveModel.IsEnabled = Enabled;

            rbtPushover.IsEnabled = Enabled;
            pnlModeShape.IsEnabled = Enabled;
            rbtSingleMotionAnalysis.IsEnabled = Enabled;
            rbtGroundShaking.IsEnabled = Enabled;
            chkShearBeam.IsEnabled = Enabled;
        }

        /// <summary>
        /// Post-processing settings can be changed only while no result window is open.
        /// </summary>
        private void mnuDisplaySettings_Click(object sender, RoutedEventArgs e)
        {
            if (OutputWindowOpened())
            {
                System.Windows.MessageBox.Show("Please close all output windows first."
                , "OpenSeesPL"
                , MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            PostprocessingSettings winPostprocessingSettings = new PostprocessingSettings();
            winPostprocessingSettings.plDoc = plDoc;
            winPostprocessingSettings.Owner = this;
            winPostprocessingSettings.ShowDialog();
        }

        /// <summary>
        /// True if any of six result windows is flagged as open in plDoc. Running and display
        /// settings are refused while it returns true.
        /// </summary>
        public bool OutputWindowOpened()
        {
            if (plDoc.m_blOutputSoilResponseHistoryOpened
                || plDoc.m_blOutputDeformedMeshOpened
                || plDoc.m_blOutputPileResponseProfileOpened
                || plDoc.m_blOutputPileResponseHistoryOpened
                || plDoc.m_blOutputPileResponseRelationshipOpened
                || plDoc.m_blOutputLinkResponseHistoryOpened)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Toggling shear beam changes the kind of mesh, so the mesh is rebuilt and redrawn. Pile
        /// parameters are disabled for shear-beam models.
        /// </summary>
        private void chkShearBeam_Click(object sender, RoutedEventArgs e)
        {
            plDoc.m_blShearBeamAnalysis = chkShearBeam.IsChecked == true;
            plDoc.m_blIsModified = true;
            btnPileParameters.IsEnabled = !(plDoc.m_blShearBeamAnalysis);
            RedrawFEMesh();
        }

        private void mnuDisplayCompareWithDesra_Click(object sender, RoutedEventArgs e)
        {
            openSoilResponseCompareWithDesraOutput();
        }

        /// <summary>
        /// Runs the Desra comparison in stages. The model must use English units, shear-beam
        /// analysis and the Static FEA type, shake in X only, and have a name of at most 16
        /// characters. It then creates the input files, runs Desra and reads its output in the
        /// working folder, and finally opens the comparison window. A failed Desra step only shows
        /// a warning; the window is still opened.
        /// </summary>
        public void openSoilResponseCompareWithDesraOutput()
        {
            if (plDoc.m_intUnit == (int)(OpenSeesPLDoc.Unit.SI))
            {
                System.Windows.MessageBox.Show("Comparison with Desra is for US/English Units only!"
                , "OpenSeesPL"
                , MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            else if (!(plDoc.m_blShearBeamAnalysis))
            {
                System.Windows.MessageBox.Show("Comparison with Desra is for Shear Beam Analysis only!"
                , "OpenSeesPL"
                , MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            else if (plDoc.m_intFEAType != (int)(OpenSeesPLDoc.FEAType.Static))
            {
                System.Windows.MessageBox.Show("Comparison with Desra is for Base Shaking Analysis only!"
                , "OpenSeesPL"
                , MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            else if (!(plDoc.m_blInputMotionX && !plDoc.m_blInputMotionY && !plDoc.m_blInputMotionZ))
            {
                System.Windows.MessageBox.Show("Comparison with Desra is for Shaking in the Longitudinal direction only!"
                , "OpenSeesPL"
                , MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            else if (plDoc.m_strFileName.Length >= 17)
            {
                System.Windows.MessageBox.Show("Model filename is too long! Desra can only accept 20 characters (including the extension)."
                , "OpenSeesPL"
                , MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            dsrDoc = new DesraDoc();
            dsrDoc.plDoc = plDoc;
            dsrDoc.m_strFileNameSfx = plDoc.m_strFileNameSfx;
            dsrDoc.m_strFileName = plDoc.m_strFileName;
            dsrDoc.m_strModelFullPath = plDoc.m_strModelFullPath;
            dsrDoc.m_strModelFolder = plDoc.m_strModelFolder;
            // The working folder is "<model folder>\<name><sfx>". The current directory moves
            // there for the run and returns to the model folder afterwards.
            dsrDoc.m_strModelWorkingFolder = plDoc.m_strModelFolder + "\\" + plDoc.m_strFileName + plDoc.m_strFileNameSfx;
            dsrDoc.m_strWorkingFilename = plDoc.m_strWorkingFilename;
            
            dsrDoc.m_appParentPath = plDoc.m_appParentPath;
            
            Splash.BeginDisplay();
            Splash.Loading("Running Desra...\n\nThis may take some time, please wait...");
            
            System.IO.Directory.SetCurrentDirectory(dsrDoc.m_strModelWorkingFolder);
            
            if (dsrDoc.CreateDesraInputFiles(dsrDoc.m_strFileName))
            {
                if (dsrDoc.CreateAnalysis())
                {
                    if (!(dsrDoc.ReadDesraOutputFiles()))
                    {
                        System.Windows.MessageBox.Show("Cannot read Desra Output!"
                        , "OpenSeesPL"
                        , MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("Cannot run Desra!"
                    , "OpenSeesPL"
                    , MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else
            {
                System.Windows.MessageBox.Show("Cannot create Desra input files!"
                , "OpenSeesPL"
                , MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            Splash.EndDisplay();

            System.IO.Directory.SetCurrentDirectory(dsrDoc.m_strModelFolder);
            
            if (!(analysisEngine.OutputReady(false)))
            {
                return;
            }

            if (!(plDoc.m_blSingleOutputDataReady)) 
            {
                if (!(analysisEngine.ReadSingleOutput()))
                {
                    return;
                }
            }

            if (plDoc.m_blOutputSoilResponseCompareWithDesraOpened)
            {
                soilResponseCompareWithDesra.Activate();
            }
            else
            {
                soilResponseCompareWithDesra = new SoilResponseCompareWithDesra();
            }
            
            soilResponseCompareWithDesra.plDoc = plDoc;
            soilResponseCompareWithDesra.dsrDoc = dsrDoc;
            soilResponseCompareWithDesra.mainWindow = this;
            soilResponseCompareWithDesra.Owner = this;
            plDoc.m_blOutputSoilResponseCompareWithDesraOpened = true;
            soilResponseCompareWithDesra.Show();
        }

        #region Self-Test
        /// <summary>
        /// Starts or stops the self-test, which requires a saved model. Starting needs
        /// confirmation, then sets the flag, the button text and the status text and starts the
        /// timer. Stopping, once confirmed, only clears the flag and the texts.
        /// </summary>
        private void btnTester_Click(object sender, RoutedEventArgs e)
        {
            #region check
            if (plDoc.m_strModelFullPath.Length <= 0)
            {
                System.Windows.MessageBox.Show("Please save the model first before conducting Self-Test!"
                , "OpenSeesPL"
                , MessageBoxButton.OK, MessageBoxImage.Asterisk);
                m_blTesting = false;
                btnTester.Content = "Tester";
                txtStatus.Text = "Ready";
                return;
            }

            string strMsg1 = "Self-Test will be conducted and the current model will be overwritten.\nDo you want to continue?";

            if (m_blTesting)
            {
                MessageBoxResult result = System.Windows.MessageBox.Show("OpenSees is conducting Self-Test.\nDo you want to stop?"
                        , "OpenSeesPL", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == System.Windows.MessageBoxResult.Yes)
                {
                    m_blTesting = false;
                    btnTester.Content = "Tester";
                    txtStatus.Text = "Ready";
                    return;
                }
            }
            else
            {
                MessageBoxResult result = System.Windows.MessageBox.Show(strMsg1
                        , "OpenSeesPL", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result != System.Windows.MessageBoxResult.Yes)
                {
                    m_blTesting = false;
                    btnTester.Content = "Tester";
                    txtStatus.Text = "Ready";
                    return;
                }

                m_blTesting = true;
                btnTester.Content = "Stop";
                txtStatus.Text = "OpenSeesPL is conducting Self-Test...";
                dispatcherTimer.Start();
            }
            #endregion
        }

        /// <summary>
        /// Runs on the UI thread 500 ms after the timer starts. It builds a random model, stops the
        /// timer so it fires only once, and then runs the analysis through RunAnalysis and its
        /// checks.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            CreateNewRandomModel();
            dispatcherTimer.Stop();
            RunAnalysis();
        }

        /// <summary>
        /// Performs the same rebuild as NewModel without any confirmation, but uses
        /// initVariables(false) and applies random parameters before the helpers and the UI are
        /// rebuilt, so InitialUpdate meshes the random model.
        /// </summary>
        private void CreateNewRandomModel()
        {
            firstTimeGL = true;
            plDoc.initVariables(false);
            CreateRandomParameters();
            groundMotions = new GroundMotions();
            analysisEngine = new AnalysisEngine();
            analysisMisc = new AnalysisMisc();
            analysisRead = new AnalysisRead();
            feMesh = new FiniteElementMesh();
            meshView = new MeshView();
            analysisEngine.plDoc = plDoc;
            analysisEngine.mainWindow = this;
            analysisEngine.groundMotions = groundMotions;
            analysisEngine.analysisMisc = analysisMisc;
            analysisEngine.analysisRead = analysisRead;
            analysisMisc.plDoc = plDoc;
            analysisRead.plDoc = plDoc;
            feMesh.plDoc = plDoc;
            meshView.glc = glc;
            meshView.plDoc = plDoc;
            meshView.m_blDeformedMesh = false;
            groundMotions.plDoc = plDoc;
            groundMotions.mainWindow = this;
            groundMotions.analysisEngine = analysisEngine;

            plDoc.m_appParentPath = System.Windows.Forms.Application.StartupPath;
            plDoc.m_strMultiMotion_motionFolder = plDoc.m_appParentPath + "\\Motions";
            plDoc.ReReadMotions();
            InitialUpdate();
        }

        /// <summary>
        /// Random.Next excludes its upper bound, so slices range from 0 to 2, layer counts from 1
        /// to 4 and the element option from 0 to 2, while Next(1, 2) always gives 1 layer inside
        /// the pile. Force-based pushover is switched off and the model is marked modified.
        /// </summary>
        private void CreateRandomParameters()
        {
            Random randomValue;

            randomValue = new Random();
            plDoc.m_intNumSlices = randomValue.Next(0, 3);
            plDoc.m_intNumLayers[0] = randomValue.Next(1, 5);
            plDoc.m_intNumLayers[1] = randomValue.Next(1, 5);
            plDoc.m_intNumLayersInsidePile = randomValue.Next(1, 2);
            plDoc.m_intElement94 = randomValue.Next(0, 3);
            plDoc.m_dbTotalLoadingTime = 5; // try to shorten test
            plDoc.m_blForceBasedPushover = false;
            plDoc.m_blIsModified = true;
        }
        #endregion
    }
}
