/*
 * Presents a modal editor for a modulus reduction curve typed as lines of "strain(%) G/Gmax"
 * pairs, plots it four ways and derives shear-strength values from its last point. Before the
 * window loads, the caller fills the public fields (plDoc, m_intUnit, m_dbShearModulus,
 * m_dbReferencePressure, m_strModulusReductionCurve, the original cohesion and friction angle,
 * m_blCohesionless). Text box edits, combo picks and tab changes each re-parse the text through
 * plDoc and redraw the plot for the active tab. RecalculateFrictionAngleAndCohesion checks that
 * every segment has a positive plastic modulus and gates the OK button. ModifyCurve rewrites the
 * curve so its peak shear stress matches a user-entered strength, and on OK the caller reads the
 * updated fields back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using OxyPlot;

namespace OpenSeesPL
{
    /// <summary>
    /// Interaction logic for ModulusReductionCurve.xaml
    /// </summary>
    public partial class ModulusReductionCurve : Window
    {
        /// <summary>
        /// Cohesion and friction angle supplied by the caller. A friction angle of about zero sends
        /// recalculation down the cohesion-only path, and a positive one lets it solve for a new
        /// angle.
        /// </summary>
        public double m_dbOrgCohesion;
        public double m_dbOrgFrictionAngle;
        /// <summary>
        /// Results of RecalculateFrictionAngleAndCohesion. m_dbCohesion is multiplied by 1000 in
        /// place before it is shown when m_intUnit is 1.
        /// </summary>
        public double m_dbCohesion;
        public double m_dbFrictionAngle;
        /// <summary>
        /// Parsed curve stored as flattened pairs: element 2k is the strain in percent of point k
        /// and element 2k+1 is its G/Gmax ratio. It is reassigned by every parse.
        /// </summary>
        double[] m_dbModulusReductionCurve;
        /// <summary>
        /// Scaled by 0.001 in Window_Loaded when m_intUnit is 1, so it is in the same unit as the
        /// internal stresses.
        /// </summary>
        public double m_dbReferencePressure;
        /// <summary>
        /// Small-strain shear modulus. Multiplying it by a ratio and a strain fraction gives a
        /// shear stress on each curve point.
        /// </summary>
        public double m_dbShearModulus;
        /// <summary>
        /// Number of pairs in m_dbModulusReductionCurve. ModifyCurve may shrink it when it trims
        /// the curve.
        /// </summary>
        int m_intNumModulusReductionCurvePoints;
        /// <summary>
        /// 0 labels strengths in kPa. 1 labels them in psi and makes the code scale values by 1000
        /// for display and by 0.001 on the way back.
        /// </summary>
        public int m_intUnit;
        /// <summary>
        /// Raw curve text. txtUBackbone_TextChanged keeps it in step with the text box.
        /// </summary>
        public String m_strModulusReductionCurve;
        /// <summary>
        /// Supplies the string-to-number parsers and the model lock flag. Window_Loaded and
        /// updatePlot dereference it, so it must be set before the window is shown.
        /// </summary>
        public OpenSeesPLDoc plDoc;

        /// <summary>
        /// Becomes the window's DataContext, so the XAML plots read their points and axis titles
        /// from it.
        /// </summary>
        public OxyPlotData oxyPlotData;
        public IList<DataPoint> Points { get; private set; } //Make private to prevent outside access

        /// <summary>
        /// When true, the shear strength group is hidden and the modify button stops after
        /// recalculation.
        /// </summary>
        public Boolean m_blCohesionless;
        /// <summary>
        /// Selects what updatePlot draws: 0 is G/Gmax, 1 is the doubled segment slope, 2 is shear
        /// stress and 3 is plastic modulus. Only the tab focus handlers set it.
        /// </summary>
        int m_intCurveType;
        /// <summary>
        /// Text of the last plotted points, one "x  y" line each, handed to the View Data dialog.
        /// </summary>
        String m_strData;
        /// <summary>
        /// Each row holds a display name and its curve text. Row k appears at combo index k + 1,
        /// after the placeholder entry.
        /// </summary>
        String[,] m_strPredefinedCurves;
        public ModulusReductionCurve()
        {
            // Must run before CreateOxyPlot, because that method styles elements created from the
            // XAML.
            InitializeComponent();

            m_blCohesionless = false;
            m_intCurveType = 0;
            m_dbOrgCohesion = 0.0;
            m_dbOrgFrictionAngle = 0.0;

            //Initialize OxyPlot
            CreateOxyPlot();

            // Every entry's data is "strain(%) ratio" lines separated by \r\n, in rising strain
            // order. The 30-point entries end with a trailing line break and the shorter ones do
            // not.
            m_strPredefinedCurves = new String[,]{
                {"PI = 0 (19 points)",  
                 "0.0001 1\r\n" +
                 "0.0003 1\r\n" +
                 "0.0006 0.985\r\n" +
                 "0.001 0.96\r\n" +
                 "0.002 0.91\r\n" +
                 "0.003 0.875\r\n" +
                 "0.006 0.79\r\n" +
                 "0.01 0.71\r\n" +
                 "0.02 0.58\r\n" +
                 "0.03 0.5\r\n" +
                 "0.06 0.345\r\n" +
                 "0.1 0.255\r\n" +
                 "0.2 0.155\r\n" +
                 "0.3 0.112\r\n" +
                 "0.4 0.089\r\n" +
                 "0.6 0.063\r\n" +
                 "1 0.04\r\n" +
                 "2 0.021\r\n" +
                 "5 0.0085" }, 
                {"PI = 15 (19 points)",  
                 "0.0001 1\r\n" +
                 "0.0003 1\r\n" +
                 "0.0006 1\r\n" +
                 "0.001 0.992\r\n" +
                 "0.002 0.965\r\n" +
                 "0.003 0.942\r\n" +
                 "0.006 0.877\r\n" +
                 "0.01 0.822\r\n" +
                 "0.02 0.724\r\n" +
                 "0.03 0.66\r\n" +
                 "0.06 0.51\r\n" +
                 "0.1 0.41\r\n" +
                 "0.2 0.278\r\n" +
                 "0.3 0.218\r\n" +
                 "0.4 0.18\r\n" +
                 "0.6 0.135\r\n" +
                 "1 0.09\r\n" +
                 "2 0.05\r\n" +
                 "5 0.021" }, 
                {"PI = 30 (19 points)",  
                 "0.0001 1\r\n" +
                 "0.0003 1\r\n" +
                 "0.0006 1\r\n" +
                 "0.001 1\r\n" +
                 "0.002 0.99\r\n" +
                 "0.003 0.98\r\n" +
                 "0.006 0.945\r\n" +
                 "0.01 0.91\r\n" +
                 "0.02 0.82\r\n" +
                 "0.03 0.765\r\n" +
                 "0.06 0.622\r\n" +
                 "0.1 0.54\r\n" +
                 "0.2 0.41\r\n" +
                 "0.3 0.345\r\n" +
                 "0.4 0.3\r\n" +
                 "0.6 0.235\r\n" +
                 "1 0.165\r\n" +
                 "2 0.1\r\n" +
                 "6.5 0.04" }, 
                {"PI = 50 (19 points)",  
                 "0.0001 1\r\n" +
                 "0.0003 1\r\n" +
                 "0.0006 1\r\n" +
                 "0.001 1\r\n" +
                 "0.002 1\r\n" +
                 "0.003 0.995\r\n" +
                 "0.006 0.972\r\n" +
                 "0.01 0.95\r\n" +
                 "0.02 0.895\r\n" +
                 "0.03 0.86\r\n" +
                 "0.06 0.765\r\n" +
                 "0.1 0.685\r\n" +
                 "0.2 0.555\r\n" +
                 "0.3 0.48\r\n" +
                 "0.4 0.425\r\n" +
                 "0.6 0.345\r\n" +
                 "1 0.245\r\n" +
                 "2 0.14\r\n" +
                 "7 0.041" }, 
                {"PI = 100 (19 points)",  
                 "0.0001 1\r\n" +
                 "0.0003 1\r\n" +
                 "0.0006 1\r\n" +
                 "0.001 1\r\n" +
                 "0.002 1\r\n" +
                 "0.003 1\r\n" +
                 "0.006 0.992\r\n" +
                 "0.01 0.98\r\n" +
                 "0.02 0.95\r\n" +
                 "0.03 0.93\r\n" +
                 "0.06 0.875\r\n" +
                 "0.1 0.825\r\n" +
                 "0.2 0.718\r\n" +
                 "0.3 0.64\r\n" +
                 "0.4 0.58\r\n" +
                 "0.6 0.48\r\n" +
                 "1 0.36\r\n" +
                 "2 0.24\r\n" +
                 "7.5 0.065" }, 
                {"PI = 200 (19 points)",  
                 "0.0001 1\r\n" +
                 "0.0003 1\r\n" +
                 "0.0006 1\r\n" +
                 "0.001 1\r\n" +
                 "0.002 1\r\n" +
                 "0.003 1\r\n" +
                 "0.006 1\r\n" +
                 "0.01 0.994\r\n" +
                 "0.02 0.979\r\n" +
                 "0.03 0.97\r\n" +
                 "0.06 0.935\r\n" +
                 "0.1 0.9\r\n" +
                 "0.2 0.832\r\n" +
                 "0.3 0.774\r\n" +
                 "0.4 0.71\r\n" +
                 "0.6 0.6\r\n" +
                 "1 0.454\r\n" +
                 "2 0.28\r\n" +
                 "8 0.071" }, 
                {"EPRI 0-20 (10 points)",  
                 "0.0001 1\r\n" +
                 "0.0003 0.9974\r\n" +
                 "0.001 0.9707\r\n" +
                 "0.0032 0.9065\r\n" +
                 "0.01 0.7545\r\n" +
                 "0.0312 0.5157\r\n" +
                 "0.1003 0.2691\r\n" +
                 "0.3149 0.1119\r\n" +
                 "1.0096 0.04\r\n" +
                 "3 0.018" }, 
                {"EPRI 21-50 (10 points)",  
                 "0.0001 1\r\n" +
                 "0.0003 0.998\r\n" +
                 "0.0011 0.9824\r\n" +
                 "0.0032 0.9376\r\n" +
                 "0.01 0.8221\r\n" +
                 "0.0312 0.6107\r\n" +
                 "0.1     0.376\r\n" +
                 "0.3164 0.1627\r\n" +
                 "1.007 0.0576\r\n" +
                 "3 0.025" }, 
                {"EPRI 51-120 (10 points)",  
                 "0.0001 1\r\n" +
                 "0.0003 0.9983\r\n" +
                 "0.0011 0.9914\r\n" +
                 "0.0032 0.9676\r\n" +
                 "0.01 0.868\r\n" +
                 "0.0312 0.6824\r\n" +
                 "0.0994 0.4452\r\n" +
                 "0.3167 0.2178\r\n" +
                 "1 0.09\r\n" +
                 "3 0.05" }, 
                {"EPRI 121-250 (10 points)",  
                 "0.0001 1\r\n" +
                 "0.0003 0.9985\r\n" +
                 "0.001 0.9947\r\n" +
                 "0.0032 0.9758\r\n" +
                 "0.0101 0.8974\r\n" +
                 "0.0312 0.7419\r\n" +
                 "0.0998 0.5048\r\n" +
                 "0.3173 0.269\r\n" +
                 "1.0091 0.1179\r\n" +
                 "3 0.07" }, 
                {"EPRI 251-500 (10 points)",  
                 "0.0001 1\r\n" +
                 "0.0003 1\r\n" +
                 "0.0011 0.9988\r\n" +
                 "0.0032 0.9853\r\n" +
                 "0.01 0.9285\r\n" +
                 "0.0314 0.7929\r\n" +
                 "0.1002 0.5749\r\n" +
                 "0.3153 0.3258\r\n" +
                 "1 0.145\r\n" +
                 "3 0.085" }, 
                {"SHAKE91 Clay (11 points)",  
                 "0.00010  1.00000\r\n" +
                 "0.00030  1.00000\r\n" +
                 "0.00100  1.00000\r\n" +
                 "0.00300  0.98100\r\n" +
                 "0.01000  0.94100\r\n" +
                 "0.03000  0.84700\r\n" +
                 "0.10000  0.65600\r\n" +
                 "0.30000  0.43800\r\n" +
                 "1.00000  0.23800\r\n" +
                 "3.00000  0.14400\r\n" +
                 "10.00000  0.11000" }, 
                {"SHAKE91 Rock (8 points)",  
                 "0.00010  1.00000\r\n" +
                 "0.00030  1.00000\r\n" +
                 "0.00100  0.98750\r\n" +
                 "0.00300  0.95250\r\n" +
                 "0.01000  0.90000\r\n" +
                 "0.03000  0.81000\r\n" +
                 "0.10000  0.72500\r\n" +
                 "1.00000  0.55000" }, 
                {"SHAKE91 Sand (11 points)",  
                 "0.0001  1.0000\r\n" +
                 "0.0003  1.0000\r\n" +
                 "0.0010  0.9900\r\n" +
                 "0.0030  0.9600\r\n" +
                 "0.0100  0.8500\r\n" +
                 "0.0300  0.6400\r\n" +
                 "0.1000  0.3700\r\n" +
                 "0.3000  0.1800\r\n" +
                 "1.0000  0.0800\r\n" +
                 "3.0000  0.0500\r\n" +
                 "10.0000  0.0350" }, 
                {"PI = 0 (30 points)",  
                 "0.0001 1\r\n" +
                 "0.0002 1\r\n" +
                 "0.0003 0.999\r\n" +
                 "0.0004 0.995\r\n" +
                 "0.0005 0.99\r\n" +
                 "0.0006 0.985\r\n" +
                 "0.0008 0.971\r\n" +
                 "0.001 0.96\r\n" +
                 "0.0015 0.935\r\n" +
                 "0.002 0.913\r\n" +
                 "0.003 0.873\r\n" +
                 "0.004 0.84\r\n" +
                 "0.005 0.815\r\n" +
                 "0.006 0.79\r\n" +
                 "0.008 0.7455\r\n" +
                 "0.01 0.71\r\n" +
                 "0.015 0.637\r\n" +
                 "0.02 0.582\r\n" +
                 "0.03 0.495\r\n" +
                 "0.04 0.435\r\n" +
                 "0.06 0.345\r\n" +
                 "0.1 0.25\r\n" +
                 "0.15 0.19\r\n" +
                 "0.2 0.155\r\n" +
                 "0.3 0.112\r\n" +
                 "0.4 0.089\r\n" +
                 "0.6 0.063\r\n" +
                 "1 0.04\r\n" +
                 "2 0.021\r\n" +
                 "5 0.0085\r\n" }, 
                {"PI = 15 (30 points)",  
                 "0.0001 1\r\n" +
                 "0.0002 1\r\n" +
                 "0.0003 1\r\n" +
                 "0.0004 1\r\n" +
                 "0.0005 1\r\n" +
                 "0.0006 1\r\n" +
                 "0.0008 0.996\r\n" +
                 "0.001 0.993\r\n" +
                 "0.0015 0.98\r\n" +
                 "0.002 0.967\r\n" +
                 "0.003 0.942\r\n" +
                 "0.004 0.92\r\n" +
                 "0.005 0.9\r\n" +
                 "0.006 0.882\r\n" +
                 "0.008 0.848\r\n" +
                 "0.01 0.821\r\n" +
                 "0.015 0.764\r\n" +
                 "0.02 0.724\r\n" +
                 "0.03 0.65\r\n" +
                 "0.04 0.6\r\n" +
                 "0.06 0.52\r\n" +
                 "0.1 0.41\r\n" +
                 "0.15 0.33\r\n" +
                 "0.2 0.278\r\n" +
                 "0.3 0.218\r\n" +
                 "0.4 0.18\r\n" +
                 "0.6 0.135\r\n" +
                 "1 0.09\r\n" +
                 "2 0.05\r\n" +
                 "5 0.021\r\n" }, 
                {"PI = 30 (30 points)",  
                 "0.0001 1\r\n" +
                 "0.0002 1\r\n" +
                 "0.0003 1\r\n" +
                 "0.0004 1\r\n" +
                 "0.0005 1\r\n" +
                 "0.0006 1\r\n" +
                 "0.0008 1\r\n" +
                 "0.001 1\r\n" +
                 "0.0015 0.995\r\n" +
                 "0.002 0.99\r\n" +
                 "0.003 0.98\r\n" +
                 "0.004 0.97\r\n" +
                 "0.005 0.958\r\n" +
                 "0.006 0.947\r\n" +
                 "0.008 0.926\r\n" +
                 "0.01 0.91\r\n" +
                 "0.015 0.87\r\n" +
                 "0.02 0.835\r\n" +
                 "0.03 0.765\r\n" +
                 "0.04 0.71\r\n" +
                 "0.06 0.622\r\n" +
                 "0.1 0.52\r\n" +
                 "0.15 0.45\r\n" +
                 "0.2 0.405\r\n" +
                 "0.3 0.342\r\n" +
                 "0.4 0.3\r\n" +
                 "0.6 0.235\r\n" +
                 "1 0.165\r\n" +
                 "2 0.1\r\n" +
                 "6.5 0.04\r\n" }, 
                {"PI = 50 (30 points)",  
                 "0.0001 1\r\n" +
                 "0.0002 1\r\n" +
                 "0.0003 1\r\n" +
                 "0.0004 1\r\n" +
                 "0.0005 1\r\n" +
                 "0.0006 1\r\n" +
                 "0.0008 1\r\n" +
                 "0.001 1\r\n" +
                 "0.0015 1\r\n" +
                 "0.002 1\r\n" +
                 "0.003 0.995\r\n" +
                 "0.004 0.99\r\n" +
                 "0.005 0.982\r\n" +
                 "0.006 0.976\r\n" +
                 "0.008 0.962\r\n" +
                 "0.01 0.95\r\n" +
                 "0.015 0.92\r\n" +
                 "0.02 0.895\r\n" +
                 "0.03 0.855\r\n" +
                 "0.04 0.82\r\n" +
                 "0.06 0.765\r\n" +
                 "0.1 0.685\r\n" +
                 "0.15 0.61\r\n" +
                 "0.2 0.555\r\n" +
                 "0.3 0.48\r\n" +
                 "0.4 0.425\r\n" +
                 "0.6 0.345\r\n" +
                 "1 0.245\r\n" +
                 "2 0.14\r\n" +
                 "7 0.041\r\n" }, 
                {"PI = 100 (30 points)",  
                 "0.0001 1\r\n" +
                 "0.0002 1\r\n" +
                 "0.0003 1\r\n" +
                 "0.0004 1\r\n" +
                 "0.0005 1\r\n" +
                 "0.0006 1\r\n" +
                 "0.0008 1\r\n" +
                 "0.001 1\r\n" +
                 "0.0015 1\r\n" +
                 "0.002 1\r\n" +
                 "0.003 1\r\n" +
                 "0.004 0.998\r\n" +
                 "0.005 0.996\r\n" +
                 "0.006 0.992\r\n" +
                 "0.008 0.987\r\n" +
                 "0.01 0.98\r\n" +
                 "0.015 0.965\r\n" +
                 "0.02 0.95\r\n" +
                 "0.03 0.93\r\n" +
                 "0.04 0.91\r\n" +
                 "0.06 0.875\r\n" +
                 "0.1 0.825\r\n" +
                 "0.15 0.775\r\n" +
                 "0.2 0.73\r\n" +
                 "0.3 0.64\r\n" +
                 "0.4 0.575\r\n" +
                 "0.6 0.48\r\n" +
                 "1 0.36\r\n" +
                 "2 0.24\r\n" +
                 "7.5 0.065\r\n" }, 
                {"PI = 200 (30 points)",  
                 "0.0001 1\r\n" +
                 "0.0002 1\r\n" +
                 "0.0003 1\r\n" +
                 "0.0004 1\r\n" +
                 "0.0005 1\r\n" +
                 "0.0006 1\r\n" +
                 "0.0008 1\r\n" +
                 "0.001 1\r\n" +
                 "0.0015 1\r\n" +
                 "0.002 1\r\n" +
                 "0.003 1\r\n" +
                 "0.004 1\r\n" +
                 "0.005 1\r\n" +
                 "0.006 1\r\n" +
                 "0.008 0.9965\r\n" +
                 "0.01 0.994\r\n" +
                 "0.015 0.987\r\n" +
                 "0.02 0.98\r\n" +
                 "0.03 0.97\r\n" +
                 "0.04 0.96\r\n" +
                 "0.06 0.935\r\n" +
                 "0.1 0.9\r\n" +
                 "0.15 0.865\r\n" +
                 "0.2 0.8325\r\n" +
                 "0.3 0.774\r\n" +
                 "0.4 0.71\r\n" +
                 "0.6 0.6\r\n" +
                 "1 0.454\r\n" +
                 "2 0.28\r\n" +
                 "8 0.071\r\n" }, 
                {"EPRI 0-20 (30 points)",  
                 "0.0001 1\r\n" +
                 "0.0002 1\r\n" +
                 "0.0003 0.9974\r\n" +
                 "0.0004 0.995\r\n" +
                 "0.0005 0.99\r\n" +
                 "0.0006 0.985\r\n" +
                 "0.0008 0.978\r\n" +
                 "0.001 0.9707\r\n" +
                 "0.0015 0.955\r\n" +
                 "0.002 0.94\r\n" +
                 "0.0032 0.9065\r\n" +
                 "0.004 0.89\r\n" +
                 "0.005 0.865\r\n" +
                 "0.006 0.84\r\n" +
                 "0.008 0.795\r\n" +
                 "0.01 0.7545\r\n" +
                 "0.015 0.67\r\n" +
                 "0.02 0.61\r\n" +
                 "0.0312 0.5157\r\n" +
                 "0.04 0.467\r\n" +
                 "0.06 0.38\r\n" +
                 "0.1003 0.2691\r\n" +
                 "0.15 0.2\r\n" +
                 "0.2 0.16\r\n" +
                 "0.3149 0.1119\r\n" +
                 "0.4 0.09\r\n" +
                 "0.6 0.0622\r\n" +
                 "1.0096 0.04\r\n" +
                 "2 0.0236\r\n" +
                 "3 0.018\r\n" }, 
                {"EPRI 21-50 (30 points)",  
                 "0.0001 1\r\n" +
                 "0.0002 1\r\n" +
                 "0.0003 0.998\r\n" +
                 "0.0004 0.996\r\n" +
                 "0.0005 0.994\r\n" +
                 "0.0006 0.992\r\n" +
                 "0.0008 0.988\r\n" +
                 "0.0011 0.9824\r\n" +
                 "0.0015 0.974\r\n" +
                 "0.002 0.965\r\n" +
                 "0.0032 0.9376\r\n" +
                 "0.004 0.923\r\n" +
                 "0.005 0.905\r\n" +
                 "0.006 0.889\r\n" +
                 "0.008 0.855\r\n" +
                 "0.01 0.8221\r\n" +
                 "0.015 0.745\r\n" +
                 "0.02 0.695\r\n" +
                 "0.0312 0.6107\r\n" +
                 "0.04 0.565\r\n" +
                 "0.06 0.48\r\n" +
                 "0.1 0.376\r\n" +
                 "0.15 0.3\r\n" +
                 "0.2 0.245\r\n" +
                 "0.3164 0.1627\r\n" +
                 "0.4 0.1315\r\n" +
                 "0.6 0.0907\r\n" +
                 "1.007 0.0576\r\n" +
                 "2 0.0333\r\n" +
                 "3 0.025\r\n" }, 
                {"EPRI 51-120 (30 points)",  
                 "0.0001 1\r\n" +
                 "0.0002 1\r\n" +
                 "0.0003 0.9983\r\n" +
                 "0.0004 0.998\r\n" +
                 "0.0005 0.9965\r\n" +
                 "0.0006 0.9958\r\n" +
                 "0.0008 0.994\r\n" +
                 "0.0011 0.9914\r\n" +
                 "0.0015 0.986\r\n" +
                 "0.002 0.981\r\n" +
                 "0.0032 0.9676\r\n" +
                 "0.004 0.96\r\n" +
                 "0.005 0.95\r\n" +
                 "0.006 0.938\r\n" +
                 "0.008 0.903\r\n" +
                 "0.01 0.868\r\n" +
                 "0.015 0.81\r\n" +
                 "0.02 0.76\r\n" +
                 "0.0312 0.6824\r\n" +
                 "0.04 0.635\r\n" +
                 "0.06 0.55\r\n" +
                 "0.0994 0.4452\r\n" +
                 "0.15 0.36\r\n" +
                 "0.2 0.305\r\n" +
                 "0.3164 0.2178\r\n" +
                 "0.4 0.183\r\n" +
                 "0.6 0.134\r\n" +
                 "1 0.093\r\n" +
                 "2 0.061\r\n" +
                 "3 0.05\r\n" }, 
                {"EPRI 121-250 (30 points)",  
                 "0.0001 1\r\n" +
                 "0.0002 1\r\n" +
                 "0.0003 0.9985\r\n" +
                 "0.0004 0.9981\r\n" +
                 "0.0005 0.9975\r\n" +
                 "0.0006 0.9967\r\n" +
                 "0.0008 0.9954\r\n" +
                 "0.001 0.9947\r\n" +
                 "0.0015 0.992\r\n" +
                 "0.002 0.988\r\n" +
                 "0.0032 0.9758\r\n" +
                 "0.004 0.967\r\n" +
                 "0.005 0.956\r\n" +
                 "0.006 0.945\r\n" +
                 "0.008 0.922\r\n" +
                 "0.0101 0.8974\r\n" +
                 "0.015 0.847\r\n" +
                 "0.02 0.813\r\n" +
                 "0.0312 0.7419\r\n" +
                 "0.04 0.7\r\n" +
                 "0.06 0.62\r\n" +
                 "0.0998 0.5048\r\n" +
                 "0.15 0.42\r\n" +
                 "0.2 0.36\r\n" +
                 "0.3173 0.269\r\n" +
                 "0.4 0.227\r\n" +
                 "0.6 0.167\r\n" +
                 "1.0091 0.1179\r\n" +
                 "2 0.0824\r\n" +
                 "3 0.07\r\n" }, 
                {"EPRI 251-500 (30 points)",  
                 "0.0001 1\r\n" +
                 "0.0002 1\r\n" +
                 "0.0003 1\r\n" +
                 "0.0004 1\r\n" +
                 "0.0005 1\r\n" +
                 "0.0006 1\r\n" +
                 "0.0008 1\r\n" +
                 "0.0011 0.9988\r\n" +
                 "0.0015 0.996\r\n" +
                 "0.002 0.993\r\n" +
                 "0.0032 0.9853\r\n" +
                 "0.004 0.98\r\n" +
                 "0.005 0.973\r\n" +
                 "0.006 0.965\r\n" +
                 "0.008 0.948\r\n" +
                 "0.01 0.9285\r\n" +
                 "0.015 0.884\r\n" +
                 "0.02 0.852\r\n" +
                 "0.0314 0.7929\r\n" +
                 "0.04 0.76\r\n" +
                 "0.06 0.684\r\n" +
                 "0.1002 0.5749\r\n" +
                 "0.15 0.48\r\n" +
                 "0.2 0.42\r\n" +
                 "0.3153 0.3258\r\n" +
                 "0.4 0.277\r\n" +
                 "0.6 0.205\r\n" +
                 "1.0091 0.145\r\n" +
                 "2 0.101\r\n" +
                 "3 0.085\r\n" }, 
                {"SHAKE91 Clay (30 points)",  
                 "0.0001 1\r\n" +
                 "0.0002 1\r\n" +
                 "0.0003 1\r\n" +
                 "0.0004 1\r\n" +
                 "0.0005 1\r\n" +
                 "0.0006 1\r\n" +
                 "0.0008 1\r\n" +
                 "0.001 1\r\n" +
                 "0.0015 0.997\r\n" +
                 "0.002 0.994\r\n" +
                 "0.003 0.986\r\n" +
                 "0.004 0.978\r\n" +
                 "0.005 0.97\r\n" +
                 "0.006 0.9624\r\n" +
                 "0.008 0.95\r\n" +
                 "0.01 0.938\r\n" +
                 "0.015 0.91\r\n" +
                 "0.02 0.89\r\n" +
                 "0.03 0.847\r\n" +
                 "0.04 0.815\r\n" +
                 "0.06 0.75\r\n" +
                 "0.1 0.656\r\n" +
                 "0.15 0.57\r\n" +
                 "0.2 0.51\r\n" +
                 "0.3 0.425\r\n" +
                 "0.4 0.37\r\n" +
                 "0.6 0.3\r\n" +
                 "1 0.234\r\n" +
                 "3 0.144\r\n" +
                 "10 0.11\r\n" }, 
                {"SHAKE91 Rock (30 points)",  
                 "0.0001 1\r\n" +
                 "0.0002 1\r\n" +
                 "0.0003 1\r\n" +
                 "0.0004 0.9995\r\n" +
                 "0.0005 0.997\r\n" +
                 "0.0006 0.995\r\n" +
                 "0.0008 0.992\r\n" +
                 "0.001 0.9875\r\n" +
                 "0.0015 0.979\r\n" +
                 "0.002 0.971\r\n" +
                 "0.003 0.9525\r\n" +
                 "0.004 0.943\r\n" +
                 "0.005 0.935\r\n" +
                 "0.006 0.928\r\n" +
                 "0.008 0.916\r\n" +
                 "0.01 0.905\r\n" +
                 "0.015 0.872\r\n" +
                 "0.02 0.845\r\n" +
                 "0.03 0.807\r\n" +
                 "0.04 0.785\r\n" +
                 "0.06 0.755\r\n" +
                 "0.08 0.74\r\n" +
                 "0.1 0.725\r\n" +
                 "0.15 0.69\r\n" +
                 "0.2 0.67\r\n" +
                 "0.3 0.645\r\n" +
                 "0.4 0.625\r\n" +
                 "0.6 0.6\r\n" +
                 "0.8 0.57\r\n" +
                 "1 0.55\r\n" }, 
                {"SHAKE91 Sand (30 points)",  
                 "0.0001 1\r\n" +
                 "0.0002 1\r\n" +
                 "0.0003 1\r\n" +
                 "0.0004 1\r\n" +
                 "0.0005 0.999\r\n" +
                 "0.0006 0.997\r\n" +
                 "0.0008 0.993\r\n" +
                 "0.001 0.99\r\n" +
                 "0.0015 0.982\r\n" +
                 "0.002 0.976\r\n" +
                 "0.003 0.96\r\n" +
                 "0.004 0.944\r\n" +
                 "0.005 0.927\r\n" +
                 "0.006 0.912\r\n" +
                 "0.008 0.88\r\n" +
                 "0.01 0.85\r\n" +
                 "0.015 0.78\r\n" +
                 "0.02 0.73\r\n" +
                 "0.03 0.64\r\n" +
                 "0.04 0.575\r\n" +
                 "0.06 0.48\r\n" +
                 "0.1 0.37\r\n" +
                 "0.15 0.29\r\n" +
                 "0.2 0.24\r\n" +
                 "0.3 0.18\r\n" +
                 "0.4 0.146\r\n" +
                 "0.6 0.1095\r\n" +
                 "1 0.08\r\n" +
                 "3 0.05\r\n" +
                 "10 0.035\r\n" }, 
            };
        }

        /// <summary>
        /// Builds the bound data object with placeholder points and styles the four plots (G, K,
        /// Tau, H) alike: red 3-pixel line, fixed fonts, solid major grid lines and dotted minor
        /// grid lines.
        /// </summary>
        private void CreateOxyPlot()
        {
            oxyPlotData = new OxyPlotData();
            // These six points only fill the plot until Window_Loaded calls updatePlot. That call
            // replaces them once the curve text parses.
            Points = new List<DataPoint>
                {
                    new DataPoint(0, 4),
                    new DataPoint(10, 13),
                    new DataPoint(20, 15),
                    new DataPoint(30, 16),
                    new DataPoint(40, 12),
                    new DataPoint(50, 12)
                };
            oxyPlotData.Points = Points;
            oxyPlotData.XTitle = "Strain (%)";
            oxyPlotData.YTitle = "G/Gmax";
            // Binding happens here. Later changes to oxyPlotData.Points and titles reach the plots
            // through this DataContext.
            this.DataContext = oxyPlotData;

            Line1G.Color = Colors.Red;
            Line1G.Width = 3;
            XAxisG.Font = "Microsoft Sans Serif";
            XAxisG.FontSize = 12;
            XAxisG.FontWeight = System.Windows.FontWeights.Regular;
            XAxisG.TitleFont = "Microsoft Sans Serif";
            XAxisG.TitleColor = Colors.Black;
            XAxisG.TitleFontSize = 14;
            XAxisG.TitleFontWeight = System.Windows.FontWeights.Regular;
            XAxisG.AxisTitleDistance = 15;
            XAxisG.MajorGridlineColor = Colors.Gainsboro;
            XAxisG.MajorGridlineThickness = 1;
            XAxisG.MajorGridlineStyle = LineStyle.Solid;
            XAxisG.MinorGridlineStyle = LineStyle.Dot;

            YAxisG.Font = "Microsoft Sans Serif";
            YAxisG.FontSize = 12;
            YAxisG.FontWeight = System.Windows.FontWeights.Regular;
            YAxisG.TitleFont = "Microsoft Sans Serif";
            YAxisG.TitleColor = Colors.Black;
            YAxisG.TitleFontSize = 14;
            YAxisG.TitleFontWeight = System.Windows.FontWeights.Regular;
            YAxisG.AxisTitleDistance = 15;
            YAxisG.MajorGridlineColor = Colors.Gainsboro;
            YAxisG.MajorGridlineThickness = 1;
            YAxisG.MajorGridlineStyle = LineStyle.Solid;
            YAxisH.MinorGridlineStyle = LineStyle.Dot;
            // Each plot's area background is set to white after its axes are styled.
            this.oxyModelG.PlotAreaBackground = System.Windows.Media.Brushes.White;

            Line1K.Color = Colors.Red;
            Line1K.Width = 3;
            XAxisK.Font = "Microsoft Sans Serif";
            XAxisK.FontSize = 12;
            XAxisK.FontWeight = System.Windows.FontWeights.Regular;
            XAxisK.TitleFont = "Microsoft Sans Serif";
            XAxisK.TitleColor = Colors.Black;
            XAxisK.TitleFontSize = 14;
            XAxisK.TitleFontWeight = System.Windows.FontWeights.Regular;
            XAxisK.AxisTitleDistance = 15;
            XAxisK.MajorGridlineColor = Colors.Gainsboro;
            XAxisK.MajorGridlineThickness = 1;
            XAxisK.MajorGridlineStyle = LineStyle.Solid;
            XAxisK.MinorGridlineStyle = LineStyle.Dot;

            YAxisK.Font = "Microsoft Sans Serif";
            YAxisK.FontSize = 12;
            YAxisK.FontWeight = System.Windows.FontWeights.Regular;
            YAxisK.TitleFont = "Microsoft Sans Serif";
            YAxisK.TitleColor = Colors.Black;
            YAxisK.TitleFontSize = 14;
            YAxisK.TitleFontWeight = System.Windows.FontWeights.Regular;
            YAxisK.AxisTitleDistance = 15;
            YAxisK.MajorGridlineColor = Colors.Gainsboro;
            YAxisK.MajorGridlineThickness = 1;
            YAxisK.MajorGridlineStyle = LineStyle.Solid;
            YAxisH.MinorGridlineStyle = LineStyle.Dot;
            this.oxyModelK.PlotAreaBackground = System.Windows.Media.Brushes.White;

            Line1Tau.Color = Colors.Red;
            Line1Tau.Width = 3;
            XAxisTau.Font = "Microsoft Sans Serif";
            XAxisTau.FontSize = 12;
            XAxisTau.FontWeight = System.Windows.FontWeights.Regular;
            XAxisTau.TitleFont = "Microsoft Sans Serif";
            XAxisTau.TitleColor = Colors.Black;
            XAxisTau.TitleFontSize = 14;
            XAxisTau.TitleFontWeight = System.Windows.FontWeights.Regular;
            XAxisTau.AxisTitleDistance = 15;
            XAxisTau.MajorGridlineColor = Colors.Gainsboro;
            XAxisTau.MajorGridlineThickness = 1;
            XAxisTau.MajorGridlineStyle = LineStyle.Solid;
            XAxisTau.MinorGridlineStyle = LineStyle.Dot;

            YAxisTau.Font = "Microsoft Sans Serif";
            YAxisTau.FontSize = 12;
            YAxisTau.FontWeight = System.Windows.FontWeights.Regular;
            YAxisTau.TitleFont = "Microsoft Sans Serif";
            YAxisTau.TitleColor = Colors.Black;
            YAxisTau.TitleFontSize = 14;
            YAxisTau.TitleFontWeight = System.Windows.FontWeights.Regular;
            YAxisTau.AxisTitleDistance = 15;
            YAxisTau.MajorGridlineColor = Colors.Gainsboro;
            YAxisTau.MajorGridlineThickness = 1;
            YAxisTau.MajorGridlineStyle = LineStyle.Solid;
            YAxisH.MinorGridlineStyle = LineStyle.Dot;
            this.oxyModelTau.PlotAreaBackground = System.Windows.Media.Brushes.White;

            Line1H.Color = Colors.Red;
            Line1H.Width = 3;
            XAxisH.Font = "Microsoft Sans Serif";
            XAxisH.FontSize = 12;
            XAxisH.FontWeight = System.Windows.FontWeights.Regular;
            XAxisH.TitleFont = "Microsoft Sans Serif";
            XAxisH.TitleColor = Colors.Black;
            XAxisH.TitleFontSize = 14;
            XAxisH.TitleFontWeight = System.Windows.FontWeights.Regular;
            XAxisH.AxisTitleDistance = 15;
            XAxisH.MajorGridlineColor = Colors.Gainsboro;
            XAxisH.MajorGridlineThickness = 1;
            XAxisH.MajorGridlineStyle = LineStyle.Solid;
            XAxisH.MinorGridlineStyle = LineStyle.Dot;

            YAxisH.Font = "Microsoft Sans Serif";
            YAxisH.FontSize = 12;
            YAxisH.FontWeight = System.Windows.FontWeights.Regular;
            YAxisH.TitleFont = "Microsoft Sans Serif";
            YAxisH.TitleColor = Colors.Black;
            YAxisH.TitleFontSize = 14;
            YAxisH.TitleFontWeight = System.Windows.FontWeights.Regular;
            YAxisH.AxisTitleDistance = 15;
            YAxisH.MajorGridlineColor = Colors.Gainsboro;
            YAxisH.MajorGridlineThickness = 1;
            YAxisH.MajorGridlineStyle = LineStyle.Solid;
            YAxisH.MinorGridlineStyle = LineStyle.Dot;
            this.oxyModelH.PlotAreaBackground = System.Windows.Media.Brushes.White;
        }

        /// <summary>
        /// Accepts only when the curve passes the plastic modulus checks. Any specific warning from
        /// the recalculation appears before this generic message.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (RecalculateFrictionAngleAndCohesion() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.",
                    "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // Setting DialogResult makes ShowDialog return true. The caller then reads the updated
            // public fields.
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so ShowDialog returns false.
            Close();
        }

        /// <summary>
        /// Prepares the window from the caller's fields. It fills the combo, converts units, syncs
        /// the text box and draws the first plot.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (m_blCohesionless == true)
            {
                // Collapsed removes the group from layout, so it takes no space.
                grpShearStrength.Visibility = Visibility.Hidden;
                grpShearStrength.Visibility = Visibility.Collapsed;
                btnModifyModulusReductionCurve.Content = "Update Plot";
            }
            cboSoilType.Items.Clear();
            cboSoilType.Items.Add("Or) Choose from Below");
            // The combo gets the placeholder first and then each predefined name, so combo index
            // minus one is the table row.
            for (int i = 0; i < m_strPredefinedCurves.GetLength(0); i++)
            {
                cboSoilType.Items.Add(m_strPredefinedCurves[i, 0]);
            }
            // Selecting index 0 raises SelectionChanged. The handler ignores indexes of 0 or less,
            // so no curve is loaded here.
            cboSoilType.SelectedIndex = 0;

            if (m_intUnit == 1)
            {
                // This runs once per load. The stored pressure is in internal units from here on,
                // and nothing converts it back.
                m_dbReferencePressure *= 0.001;
            }

            // A locked model can still be viewed, but OK stays disabled so no changes are
            // returned.
            btnOK.IsEnabled = (!plDoc.m_blModelLocked);
            // Assigning Text raises TextChanged, which copies the text into the field and plots
            // it.
            txtUBackbone.Text = m_strModulusReductionCurve;
            // The pass/fail result is ignored here. The call runs only to fill m_dbCohesion for
            // the text box.
            RecalculateFrictionAngleAndCohesion();

            // Converts the internal cohesion to the displayed psi figure. For example, 0.05
            // becomes 50.
            if (m_intUnit == 1)
            {
                m_dbCohesion *= 1000;
            }
            txtUserCohesion.Text = m_dbCohesion.ToString();

            String strUnit = "";
            if (m_intUnit == 0)
            {
                strUnit = "[kPa]";
            }
            else
            {
                strUnit = "[psi]";
            }
            lblUserCohesionUnit.Content = strUnit;
            updatePlot();
        }

        /// <summary>
        /// The field already follows the text box through TextChanged. Copying it again makes sure
        /// the recalculation sees the current text.
        /// </summary>
        private void Recalculate_Click(object sender, RoutedEventArgs e)
        {
            m_strModulusReductionCurve = txtUBackbone.Text;
            RecalculateFrictionAngleAndCohesion();
            updatePlot();
        }

        /// <summary>
        /// Rebuilds oxyPlotData for the current m_intCurveType from the curve text and records the
        /// same points in m_strData.
        /// </summary>
        private void updatePlot()
        {
            // strUnit1 labels the modulus plots and strUnit2 labels the stress plot. The stress
            // values are scaled by 1000 for unit 1 below, so the two labels differ for that unit.
            String strUnit1 = " (kPa)";
            String strUnit2 = " (kPa)";
            // Titles follow plDoc.m_intUnit, while the value scaling below follows m_intUnit.
            if (plDoc.m_intUnit == 1)
            {
                strUnit1 = " (ksi)";
                strUnit2 = " (psi)";
            }

            oxyPlotData.XTitle = "Strain (%)";
            if (m_intCurveType == 0)
            {
                oxyPlotData.YTitle = "G/Gmax";

            }
            else if (m_intCurveType == 1)
            {
                oxyPlotData.YTitle = "Elasto-plastic Modulus" + strUnit1;
            }
            else if (m_intCurveType == 2)
            {
                oxyPlotData.YTitle = "Stress" + strUnit2;
            }
            else if (m_intCurveType == 3)
            {
                oxyPlotData.YTitle = "Plastic Modulus" + strUnit1;
            }

            // Only the active plot's axes are reset, so it rescales to the new data.
            if (m_intCurveType == 0)
            {
                XAxisG.InternalAxis.Reset();
                YAxisG.InternalAxis.Reset();
            }
            else if (m_intCurveType == 1)
            {
                XAxisK.InternalAxis.Reset();
                YAxisK.InternalAxis.Reset();
            }
            else if (m_intCurveType == 2)
            {
                XAxisTau.InternalAxis.Reset();
                YAxisTau.InternalAxis.Reset();
            }
            else if (m_intCurveType == 3)
            {
                XAxisH.InternalAxis.Reset();
                YAxisH.InternalAxis.Reset();
            }

            // Points is replaced before parsing. If parsing fails, oxyPlotData.Points is not
            // reassigned and the plot keeps its previous curve.
            Points = new List<DataPoint>();
            int i;
            int iNum = 0;
            double[] dbData = null;
            if (plDoc.ConvertStringToNumbersQuiet(m_strModulusReductionCurve, 2, ref iNum, ref dbData) == false)
            {
                return;
            }
            m_intNumModulusReductionCurvePoints = iNum;
            m_dbModulusReductionCurve = dbData;

            double x = 0.0;
            double y = 0.0;
            m_strData = "";
            // Each row becomes at most one plotted point at its own strain. Types 1 and 3 produce
            // one point fewer because they need a previous row.
            for (i = 0; i < m_intNumModulusReductionCurvePoints; i++)
            {
                double dbMaxStrain; //Unit: %
                double dbGmaxAt0;   //Ratio to Gmax            
                double dbShearStressAt0; //kPa
                double dbPlasticModulus;

                dbMaxStrain = m_dbModulusReductionCurve[i * 2];
                dbGmaxAt0 = m_dbModulusReductionCurve[i * 2 + 1]; //Ratio to Gmax
                // The 0.01 turns percent into a strain fraction. For example, Gmax 100000, ratio
                // 0.5 at 0.03% gives 100000 × 0.5 × 0.0003 = 15.
                dbShearStressAt0 = m_dbShearModulus * dbGmaxAt0 * dbMaxStrain * 0.01;

                x = dbMaxStrain;
                if (m_intCurveType == 0)
                {
                    y = dbGmaxAt0;
                }
                else if (m_intCurveType == 2)
                {
                    y = dbShearStressAt0;
                    // Internal stress is in the unit labeled ksi, so multiplying by 1000 shows it
                    // in psi.
                    if (m_intUnit == 1)
                    {
                        y *= 1000;
                    }
                }
                else
                {
                    // Slope types need a segment ending at row i, so row 0 has no point.
                    if (i == 0)
                    {
                        continue;
                    }
                    // j indexes the start of segment (i-1, i) in the flattened array, and j + 2
                    // indexes its end.
                    int j = 2 * (i - 1);
                    double x0 = m_dbModulusReductionCurve[j];
                    double dbShearStress0 = m_dbShearModulus * m_dbModulusReductionCurve[j + 1] * x0 * 0.01;
                    double x1 = m_dbModulusReductionCurve[j + 2];
                    double dbShearStress1 = m_dbShearModulus * m_dbModulusReductionCurve[j + 3] * x1 * 0.01;
                    // Strain stays in percent, so this slope is stress per percent of strain.
                    double dbTangent = (dbShearStress1 - dbShearStress0) / (x1 - x0);
                    double dbTangent2 = 2.0 * dbTangent;

                    //Gmax + dbElasticModulus2 = 2.0*dbTangent
                    if (2.0 * m_dbShearModulus - dbTangent2 <= 0.0)
                    {
                        // When 2G is at or below the doubled slope, the series formula would
                        // divide by zero or go negative, so a very large value stands in for an
                        // effectively rigid segment.
                        dbPlasticModulus = 1.0e+20;
                    }
                    else
                    {
                        // Solves 1/E = 1/(2G) + 1/H for H, where E is the doubled slope. For
                        // example, G 1000 and E 500 give H = 2000 × 500 / 1500 ≈ 666.7.
                        dbPlasticModulus = 2.0 * m_dbShearModulus * dbTangent2 / (2.0 * m_dbShearModulus - dbTangent2);
                    }
                    if (m_intCurveType == 1)
                    {
                        y = dbTangent2;
                    }
                    else if (m_intCurveType == 3)
                    {
                        y = dbPlasticModulus;
                    }
                }
                // Slope-type points sit at the segment's end strain.
                Points.Add(new DataPoint(x, y));
                // The g6 format keeps six significant digits, with two spaces between columns.
                m_strData += String.Format("{0:g6}  {1:g6}\r\n", x, y);
            }
            // Reassigning Points pushes the new curve to the bound plot.
            oxyPlotData.Points = Points;
        }

        /// <summary>
        /// Derives cohesion, and possibly friction angle, from the curve's last point, then checks
        /// every segment's plastic modulus. Returns false on empty or unparsable text, an
        /// out-of-range angle or any non-positive plastic modulus.
        /// </summary>
        private Boolean RecalculateFrictionAngleAndCohesion()
        {
            // Both results are zeroed before returning false, so callers that ignore the result
            // still see a defined value.
            if (m_strModulusReductionCurve.Trim().Length == 0)
            {
                m_dbCohesion = 0.0;
                m_dbFrictionAngle = 0.0;
                return false;
            }

            int iNum = 0;
            double[] dbData = null;
            if (plDoc.ConvertStringToNumbersQuiet(m_strModulusReductionCurve, 2, ref iNum, ref dbData) == false)
            {
                m_dbCohesion = 0.0;
                m_dbFrictionAngle = 0.0;
                return false;
            }
            m_intNumModulusReductionCurvePoints = iNum;
            m_dbModulusReductionCurve = dbData;

            double dbMaxStrain;   //unit: %
            double dbGmaxAt0;   //Ratio to Gmax
            // Only the final pair matters here. Its strain is turned from percent into a fraction
            // for the stress.
            dbMaxStrain = m_dbModulusReductionCurve[(m_intNumModulusReductionCurvePoints - 1) * 2] * 0.01;
            dbGmaxAt0 = m_dbModulusReductionCurve[(m_intNumModulusReductionCurvePoints - 1) * 2 + 1];
            // For example, Gmax 100000 with last point 5% and 0.0085 gives 100000 × 0.0085 × 0.05
            // = 42.5.
            double dbShearStressAt0 = m_dbShearModulus * dbGmaxAt0 * dbMaxStrain;

            // An original friction angle of about zero means a cohesive material. The peak stress
            // becomes the cohesion and the friction angle is left as it was. A negative angle
            // takes neither branch, so both results stay unchanged.
            if (Math.Abs(m_dbOrgFrictionAngle) < 1.0e-20)
            {
                // Casting to int truncates toward zero after scaling, which keeps six decimals.
                // For example, 42.5000009 becomes 42.5.
                m_dbCohesion = (int)(dbShearStressAt0 * 1000000) / 1e6;
            }
            else if (m_dbOrgFrictionAngle > 0)
            {
                double dbA = m_dbOrgCohesion;
                // The two negations cancel, so dbB = (√3·τ − 2c) / p. For example, τ 42.5, c 0, p
                // 100 gives 0.736.
                double dbB = -(Math.Sqrt(3.0) * dbShearStressAt0 - 2.0 * dbA) / -m_dbReferencePressure;
                // A non-positive dbB leaves no frictional part, so the material is treated as
                // purely cohesive with a zero angle.
                if (dbB <= 0)
                {
                    m_dbCohesion = (int)(dbShearStressAt0 * 1000000) / 1e6; ;
                    m_dbFrictionAngle = 0.0;
                }
                else
                {
                    // Inverts dbB = 6·sinφ / (3 − sinφ). For example, dbB 0.736 gives sinφ = 2.208
                    // / 6.736 ≈ 0.328.
                    double dbSinA = 3.0 * dbB / (6.0 + dbB);
                    double dbPI = Math.Acos(-1);
                    // With dbB > 0, sinφ exceeds 1 exactly when dbB > 3, for example when the peak
                    // stress is large compared with the reference pressure.
                    if (dbSinA < 0 || dbSinA > 1)
                    {
                        MessageBox.Show("Invalid friction angle! Please modify Reference Pressure or G/Gmax curve.",
                            "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                        m_dbFrictionAngle = 0.0;
                        return false;
                    }
                    else
                    {
                        // Converts from radians to degrees. For example, sinφ 0.328 gives about
                        // 19.1°. On this path m_dbCohesion keeps its prior value.
                        double dbAngle = Math.Asin(dbSinA) * 180.0 / dbPI;
                        m_dbFrictionAngle = (int)(dbAngle * 1000000) / 1e6; ;
                    }
                }
            }

            //Verify Plastic Modulus
            int i;
            // Unlike updatePlot, stresses here leave out the 0.01 factor, so y is 100 times the
            // stress. Divided by a percent-strain difference, that gives the slope per unit strain
            // fraction.
            double x0, x1, y0, y1; //strain, user defined backbone stress
            double dbTangent;
            double dbElastoplasticModulus;
            double dbPlasticModulus;
            // Segment i runs from row i-1 to row i and is reported as "Surface i". A single-row
            // curve has no segments and passes.
            for (i = 1; i < m_intNumModulusReductionCurvePoints; i++)
            {
                int j = 2 * (i - 1);
                x0 = m_dbModulusReductionCurve[j];
                y0 = m_dbShearModulus * m_dbModulusReductionCurve[j + 1] * x0;
                x1 = m_dbModulusReductionCurve[j + 2];
                y1 = m_dbShearModulus * m_dbModulusReductionCurve[j + 3] * x1;
                dbTangent = (y1 - y0) / (x1 - x0);
                // For example, G 1000 with rows (0.01, 1) and (0.02, 0.9): y0 = 10, y1 = 18, slope
                // = 800, doubled 1600. That is below 2G = 2000, so H = 2000 × 1600 / 400 = 8000.
                dbElastoplasticModulus = 2.0 * dbTangent;
                //Gmax + dbElasticModulus2 = 2.0*dbTangent
                if (2.0 * m_dbShearModulus - dbElastoplasticModulus <= 0.0)
                {
                    // A doubled slope of at least 2G is treated as a near-rigid segment and passes
                    // the checks below.
                    dbPlasticModulus = 1.0e+20;
                }
                else
                {
                    dbPlasticModulus = 2.0 * m_dbShearModulus * dbElastoplasticModulus / (2.0 * m_dbShearModulus - dbElastoplasticModulus);
                }

                // With 2G above E, H is negative only when E is negative, meaning the stress falls
                // between two rows.
                if (dbPlasticModulus < 0.0)
                {
                    // The strain and ratio shown are those of the segment's starting row.
                    MessageBox.Show(String.Format("Surface {0:d} (strain = {1:g}%, G/Gmax = {2:g}) has plastic modulus < 0.\n Please modify G/Gmax curve.\n",
                        i, m_dbModulusReductionCurve[j], m_dbModulusReductionCurve[j + 1]),
                        "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                // A flat stress segment gives E = 0, so H = 0.
                if (Math.Abs(dbPlasticModulus) < 1.0e-20)
                {
                    MessageBox.Show(String.Format("Surface {0:d} (strain = {1:g}%, G/Gmax = {2:g}) has zero plastic modulus.\n Please modify G/Gmax curve.\n",
                        i, m_dbModulusReductionCurve[j], m_dbModulusReductionCurve[j + 1]),
                        "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Computes a friction angle from the last point using the current m_dbCohesion rather than
        /// the original one, with the same dbB and sinφ relations as above. Returns 0 on empty or
        /// unparsable text or an out-of-range value, and truncates the result to three decimals.
        /// </summary>
        private double SandFrictionAngle()
        {
            // Only a zero-length string is rejected here. Whitespace-only text reaches the parser.
            if (m_strModulusReductionCurve.Length == 0)
            {
                return 0.0;
            }

            int iNum = 0;
            double[] dbData = null;
            // This uses the non-quiet parser, unlike RecalculateFrictionAngleAndCohesion and
            // updatePlot.
            if (plDoc.ConvertStringToNumbers(m_strModulusReductionCurve, 2, ref iNum, ref dbData) == false)
            {
                return 0.0;
            }
            m_intNumModulusReductionCurvePoints = iNum;
            m_dbModulusReductionCurve = dbData;

            double dbMaxStrain;   //unit: %
            double dbGmaxAt0;   //Ratio to Gmax
            dbMaxStrain = m_dbModulusReductionCurve[(m_intNumModulusReductionCurvePoints - 1) * 2] * 0.01;
            dbGmaxAt0 = m_dbModulusReductionCurve[(m_intNumModulusReductionCurvePoints - 1) * 2 + 1];
            double dbCohesion = m_dbCohesion;

            double dbShearStress = m_dbShearModulus * dbMaxStrain * dbGmaxAt0;
            double dbB = -(Math.Sqrt(3.0) * dbShearStress - 2.0 * dbCohesion) / -m_dbReferencePressure;

            double dbSinA = 3.0 * dbB / (6.0 + dbB);
            double dbPI = Math.Acos(-1);
            if (dbSinA < 0 || dbSinA > 1)
            {
                MessageBox.Show("Invalid friction angle! Please modify ref. pressure or G/Gmax curve.",
                    "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Warning);
                return 0.0;
            }
            double dbAngle = Math.Asin(dbSinA) * 180.0 / dbPI;
            // Keeps three decimals by truncation. For example, 19.1368 becomes 19.136.
            dbAngle = (int)(dbAngle * 1000) / 1e3;
            return dbAngle;
        }

        /// <summary>
        /// Replaces the curve with a predefined one after confirmation. Index 0 is the placeholder
        /// entry and does nothing.
        /// </summary>
        private void cboSoilType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int intVal = cboSoilType.SelectedIndex;
            if (intVal <= 0)
            {
                return;
            }
            String strMessage = "The current Modulus Reduction Curve will be overwritten!\nDo you want to continue?";
            MessageBoxResult intResult = MessageBox.Show(strMessage, "OpenSeesPL", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            // No and Cancel both keep the current curve. The combo still shows the chosen name.
            if (intResult != MessageBoxResult.Yes)
            {
                return;
            }
            // Subtracting one skips the placeholder entry.
            m_strModulusReductionCurve = m_strPredefinedCurves[intVal - 1, 1];
            // Setting the text raises TextChanged, which re-plots the new curve.
            txtUBackbone.Text = m_strModulusReductionCurve;

            // The result is ignored, so any warning appears but the curve stays loaded. The
            // cohesion is refreshed for display.
            RecalculateFrictionAngleAndCohesion();
            if (m_intUnit == 1)
            {
                m_dbCohesion *= 1000;
            }
            txtUserCohesion.Text = m_dbCohesion.ToString();
        }

        /// <summary>
        /// Rescales the curve so its peak stress matches the shear strength typed by the user,
        /// after checking that both the curve and the strength text are usable.
        /// </summary>
        private void btnModifyModulusReductionCurve_Click(object sender, RoutedEventArgs e)
        {
            if (m_strModulusReductionCurve.Trim().Length == 0)
            {
                m_dbCohesion = 0.0;
                m_dbFrictionAngle = 0.0;
                MessageBox.Show("G/Gmax curve has not been defined!", "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // Refreshes m_dbCohesion from the current curve. A failed check shows its warning but
            // does not stop the modification.
            RecalculateFrictionAngleAndCohesion();
            if (m_blCohesionless == true)
            {
                return;
            }
            // This puts m_dbCohesion in the displayed unit. ModifyCurve writes this value back
            // into the strength text box at its end.
            if (m_intUnit == 1)
            {
                m_dbCohesion *= 1000;
            }
            // Only confirms that the text converts. ModifyCurve parses it again to use the value.
            try
            {
                Convert.ToDouble(txtUserCohesion.Text);
            }
            catch (Exception)
            {
                MessageBox.Show("Invalid Shear Strength! Please correct your input and try again.",
                    "OpenSeesPL", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // The success flag from ModifyCurve is ignored here.
            ModifyCurve();
        }

        /// <summary>
        /// Caps or extends the stress-strain curve at the user's strength, converts it back to
        /// ratio text and puts that in the text box. Returns false when the text won't parse or the
        /// strength can't be reached by extending from any earlier row.
        /// </summary>
        private Boolean ModifyCurve()
        {
            m_strModulusReductionCurve = txtUBackbone.Text;

            int iNum = 0;
            double[] dbData = null;
            if (plDoc.ConvertStringToNumbers(m_strModulusReductionCurve, 2, ref iNum, ref dbData) == false)
            {
                return false;
            }
            m_intNumModulusReductionCurvePoints = iNum;
            m_dbModulusReductionCurve = dbData;

            // These parallel arrays are indexed by row. Stress and slope come from strain in
            // percent and the ratio.
            double[] dbStress = new double[m_intNumModulusReductionCurvePoints];
            double[] dbStrain = new double[m_intNumModulusReductionCurvePoints];
            double[] dbG = new double[m_intNumModulusReductionCurvePoints];
            double[] dbSlope = new double[m_intNumModulusReductionCurvePoints];
            int i;
            for (i = 0; i < m_intNumModulusReductionCurvePoints; i++)
            {
                dbStrain[i] = m_dbModulusReductionCurve[i * 2];     //unit: %  
                dbG[i] = m_dbModulusReductionCurve[i * 2 + 1];
                // Dividing by 100 turns percent into a fraction, the same as the 0.01 used
                // elsewhere.
                dbStress[i] = dbStrain[i] * dbG[i] * m_dbShearModulus / 100.0;
                if (i == 0)
                {
                    // The first slope is a secant from the origin. The rest are slopes of the
                    // segment ending at row i.
                    dbSlope[i] = dbStress[i] / dbStrain[i];
                }
                else
                {
                    dbSlope[i] = (dbStress[i] - dbStress[i - 1]) / (dbStrain[i] - dbStrain[i - 1]);
                }
            }
            //Gmax, Maximum shear stress
            double dbMaxStress = dbStress[m_intNumModulusReductionCurvePoints - 1];

            int intFlag = 0;
            // The user's strength is in display units. For unit 1 it is scaled by 0.001 to match
            // the internal stresses.
            double dbCohesion = Convert.ToDouble(txtUserCohesion.Text);
            if (m_intUnit == 1)
            {
                dbCohesion *= 0.001;
            }
            i = 0;
            // A strength of zero or less, or one equal to the current peak, leaves every row
            // unchanged.
            if (dbCohesion > 0)
            {
                if (dbMaxStress > dbCohesion)
                {
                    // Walks back from the last row, setting each stress above the strength down to
                    // the strength. i counts how many rows were capped.
                    for (; i < m_intNumModulusReductionCurvePoints && dbStress[m_intNumModulusReductionCurvePoints - 1 - i] > dbCohesion; i++)
                    {
                        dbStress[m_intNumModulusReductionCurvePoints - 1 - i] = dbCohesion;
                    }
                    // Keeps the first capped row and drops the capped rows after it. For example,
                    // stresses 10, 20, 30, 40 with strength 25 cap two rows and leave three: 10,
                    // 20, 25.
                    m_intNumModulusReductionCurvePoints -= i - 1;
                }
                else if (dbCohesion > dbMaxStress)
                {
                    // Tries rows further back as anchors. From each anchor it extends the anchor's
                    // slope out to the last strain and stops once that reaches the strength.
                    while (dbCohesion > dbMaxStress)
                    {
                        i = i + 1;
                        // Running out of rows leaves the curve untouched and returns false.
                        if (i == m_intNumModulusReductionCurvePoints)
                        {
                            return false;
                        }
                        // Example: strains 1, 2, 3, 4, stresses 10, 18, 24, 28, slopes 10, 8, 6, 4
                        // and strength 32. Anchor row 2 gives 24 + 1×6 = 30. Anchor row 1 gives 18
                        // + 2×8 = 34, which is enough.
                        dbMaxStress = dbStress[m_intNumModulusReductionCurvePoints - 1 - i] + (dbStrain[m_intNumModulusReductionCurvePoints - 1] - dbStrain[m_intNumModulusReductionCurvePoints - 1 - i]) * dbSlope[m_intNumModulusReductionCurvePoints - 1 - i];
                        intFlag = 1;
                    }
                    // If the extended line overshoots, the last row takes the strength. If it
                    // lands exactly on it, the last row takes the extended value.
                    if (dbMaxStress > dbCohesion && intFlag == 1)
                    {
                        dbStress[m_intNumModulusReductionCurvePoints - 1] = dbCohesion;
                    }
                    else if (dbMaxStress <= dbCohesion && intFlag == 1)
                    {
                        dbStress[m_intNumModulusReductionCurvePoints - 1] = dbMaxStress;
                    }
                    // Rows between the anchor and the last row are rebuilt along the anchor's
                    // slope and capped at the strength. In the example, row 2 becomes 18 + 1×8 =
                    // 26, giving 10, 18, 26, 32.
                    for (int j = i - 1; j >= 1; j--)
                    {
                        dbStress[m_intNumModulusReductionCurvePoints - 1 - j] = dbStress[m_intNumModulusReductionCurvePoints - 1 - j - 1] + (dbStrain[m_intNumModulusReductionCurvePoints - 1 - j] - dbStrain[m_intNumModulusReductionCurvePoints - 1 - j - 1]) * dbSlope[m_intNumModulusReductionCurvePoints - 1 - i];
                        if (dbStress[m_intNumModulusReductionCurvePoints - 1 - j] > dbCohesion)
                        {
                            dbStress[m_intNumModulusReductionCurvePoints - 1 - j] = dbCohesion;
                        }
                    }
                }
            }
            String strData = "";
            for (i = 0; i < m_intNumModulusReductionCurvePoints; i++)
            {
                // Converts each stress back to a ratio. The 100 undoes the percent in the strain.
                dbG[i] = dbStress[i] / dbStrain[i] / m_dbShearModulus * 100; //unit: %
                String strG = String.Format("{0:g}", dbG[i]);
                // Long representations are truncated to six decimals. For example,
                // 0.833333333333333 becomes 0.833333.
                if (strG.Length > 8)
                {
                    dbG[i] = (int)(dbStress[i] / dbStrain[i] / m_dbShearModulus * 100 * 1000000) / 1e6; //unit: %
                }
                strData += String.Format("{0:g} {1:g}", dbStrain[i], dbG[i]); //unit: %
                // Rows are joined by \r\n with no trailing line break.
                if (i < m_intNumModulusReductionCurvePoints - 1)
                {
                    strData += "\r\n";
                }
            }
            m_strModulusReductionCurve = strData;

            // Setting the text raises TextChanged, so the modified curve is plotted right away.
            txtUBackbone.Text = m_strModulusReductionCurve;

            // Shows m_dbCohesion as it was scaled by the click handler, not the strength used
            // above.
            txtUserCohesion.Text = m_dbCohesion.ToString();

            return true;
        }

        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            ViewData dlg = new ViewData();
            dlg.Owner = this;
            // Passes the text from the most recent updatePlot, so it matches whichever tab was
            // last drawn.
            dlg.m_strData = m_strData;
            dlg.ShowDialog();
        }

        /// <summary>
        /// Each tab handler sets its curve type and redraws. Only these four handlers change
        /// m_intCurveType.
        /// </summary>
        private void tabGoverGmax_GotFocus(object sender, RoutedEventArgs e)
        {
            m_intCurveType = 0;
            updatePlot();
        }
        private void tabSlope_GotFocus(object sender, RoutedEventArgs e)
        {
            m_intCurveType = 1;
            updatePlot();
        }
        private void tabShearStress_GotFocus(object sender, RoutedEventArgs e)
        {
            m_intCurveType = 2;
            updatePlot();
        }
        private void tabPlasticModulus_GotFocus(object sender, RoutedEventArgs e)
        {
            m_intCurveType = 3;
            updatePlot();
        }
        /// <summary>
        /// Keeps the field equal to the text box and re-plots on every edit, including edits made
        /// in code.
        /// </summary>
        private void txtUBackbone_TextChanged(object sender, TextChangedEventArgs e)
        {
            m_strModulusReductionCurve = txtUBackbone.Text;
            updatePlot();
        }
    }
}
