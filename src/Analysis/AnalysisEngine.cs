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
        public void ReadMaxForces(string strFileLocation, int numOutSteps, int num, double[,] MaxColForces, 
                                                                            double[,] MaxColBendingMoments, double[,] MaxColBaseForces, double[,] MaxColBaseBendingMoments, double[,] MaxAbutForces)
        {
        }

        /// <summary>
        /// Check whether all output files needed are present
        /// </summary>
        public Boolean OutputReady(Boolean blQuiet)
        {
            if (!blQuiet)
            {
                if (CheckLicense() == false)
                {
                    return false;
                }
            }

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
            strModelFile = plDoc.m_strModelFolder + "\\" + strFileName + plDoc.m_strFileNameSfx + "\\";
            strModelFolder = plDoc.m_strModelFolder + "\\";
            strFileToOpen = ""; strFileToCheck = "";

            strFileToOpen = strModelFile + plDoc.m_strFileName + ".tim";
            if (plDoc.m_intFEAType == 1)
                strFileToOpen = strModelFile + plDoc.m_strFileName + ".eig1";

            if (plDoc.m_intFEAType == 3)
            {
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
                intLastDashIndex = strDir.LastIndexOf('\\');
                strLast = strDir.Substring(intLastDashIndex + 1);
                strFileToOpen = strModelFolder + plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\" + plDoc.m_strArrMultiMotion_binNames[intLastMotion] + "\\" + plDoc.m_strArrMultiMotion_earthquakeNames[intLastMotion] + "\\" + plDoc.m_strArrMultiMotion_motionNames[intLastMotion] + plDoc.m_strFileNameSfx + "\\" + strLast + ".tim";

                strDir = plDoc.m_strArrMultiMotion_motionDirs[intFirstMotion];
                intLastDashIndex = strDir.LastIndexOf('\\');
                strLast = strDir.Substring(intLastDashIndex + 1);
                strFileToCheck = strModelFolder + plDoc.m_strFileName + plDoc.m_strFileNameSfx + "\\" + plDoc.m_strArrMultiMotion_binNames[intFirstMotion] + "\\" + plDoc.m_strArrMultiMotion_earthquakeNames[intFirstMotion] + "\\" + plDoc.m_strArrMultiMotion_motionNames[intFirstMotion] + plDoc.m_strFileNameSfx + "\\" + strLast + ".tim";
            }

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

            fileDatesTim = System.IO.File.GetLastWriteTime(strFileToOpen);
            fileDatesOPL = System.IO.File.GetLastWriteTime(strFileNameOPL);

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

            return true;

        }
    }
}
