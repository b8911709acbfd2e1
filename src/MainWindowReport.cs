/*
 * Plots one x–y curve as an EPS image through gnuplot and embeds it in the open Word report. Each
 * call writes three files named after the model and a running figure number: a data file with the
 * points, a gnuplot script that reads it, and the EPS image the script produces. gnuplot runs as a
 * hidden child process, and the EPS file is checked before Word inserts it at the current
 * selection with the title typed below. Any failure along the way returns false.
 */
using System;
using System.Diagnostics;
using System.IO;
using MSWord = Microsoft.Office.Interop.Word;

namespace OpenSeesPL
{
    public partial class OpenSeesPLMainWindow
    {
        /// <summary>
        /// Shared by every call to number figure files; it rises before any step can fail, so a
        /// failed call still uses up a number.
        /// </summary>
        private int m_intNumOfFigures = 0;

        ///<summary>Create EPS figure with GNUPLOT in the current folder and add it into the Report File</summary>
        public bool createGNUPLOTeps(double[] x, double[] y, int N, string[] axisLabel, string figTitle)
        {
            int i;
            m_intNumOfFigures = m_intNumOfFigures + 1;
            // For example, file name "Model" on the third call gives "Model_Fig3", then
            // "Model_Fig3.dat", ".plt" and ".eps".
            string strFigName = string.Format("{0}_Fig{1:d}", plDoc.m_strFileName, m_intNumOfFigures);
            string dataFileName = strFigName + ".dat";
            string plotFileName = strFigName + ".plt";
            string epsFileName = strFigName + ".eps";

            //******************* Writing curve data *********************
            StreamWriter file = null;
            try
            {
                file = new StreamWriter(dataFileName);
            }
            catch (System.Exception ex)
            {
                return false;
            }

            // Writes one "x y" line for each of the first N points, so x and y need at least N
            // entries; N of zero leaves the data file empty.
            for (i = 0; i < N; i++)
            {
                file.Write("{0:g} {1:g}\n", x[i], y[i]);
            }
            file.Close();

            //******************* Writing GNUPLOT script *********************
            try
            {
                file = new StreamWriter(plotFileName);
            }
            catch (System.Exception ex)
            {
                return false;
            }

            file.Write("set encoding utf8\n");
            // The noenhanced option makes gnuplot print titles and labels literally rather than
            // reading characters such as underscores as markup.
            file.Write("set terminal epscairo noenhanced color solid font \"Helvetica,12\" size 6in,4in\n");
            file.Write("set output \"{0}\"\n", epsFileName);
            file.Write("set title \"{0}\"\n", figTitle);
            file.Write("set xlabel \"{0}\"\n", axisLabel[0]);
            file.Write("set ylabel \"{0}\"\n", axisLabel[1]);
            file.Write("set grid\n");
            file.Write("unset key\n");
            file.Write("plot \"{0}\" using 1:2 with lines linewidth 3 linecolor rgb \"red\"\n", dataFileName);
            // Closing the output finishes the EPS file before gnuplot exits.
            file.Write("set output\n");
            file.Close();

            //******************* Running GNUPLOT *********************
            string exe2run = plDoc.m_appParentPath + "\\gnuplot.exe";
            if (!(File.Exists(exe2run)))
            {
                exe2run = "gnuplot";
            }

            // Clears any older EPS so the existence check after the run only passes for a file
            // this run wrote.
            if (File.Exists(epsFileName))
            {
                File.Delete(epsFileName);
            }

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            startInfo.FileName = exe2run;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.Arguments = plotFileName;
            try
            {
                Process gnuplotProcess = Process.Start(startInfo);
                gnuplotProcess.WaitForExit();
                if (gnuplotProcess.ExitCode != 0)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            if (!(File.Exists(epsFileName)))
            {
                return false;
            }

            //******************* Adding figure into Report File *********************
            object oMissing = System.Reflection.Missing.Value;
            object oFalse = false;
            object oTrue = true;

            try
            {
                plDoc.m_oWord.Selection.ParagraphFormat.Alignment = MSWord.WdParagraphAlignment.wdAlignParagraphCenter;
                // Passing false for LinkToFile and true for SaveWithDocument embeds the picture in
                // the report rather than linking to the file.
                plDoc.m_oWord.Selection.InlineShapes.AddPicture(Path.GetFullPath(epsFileName), ref oFalse, ref oTrue, ref oMissing);
                plDoc.m_oWord.Selection.TypeText("\n" + figTitle + "\n\n");
                plDoc.m_oDoc.Save();
            }
            catch (System.Exception ex)
            {
                return false;
            }

            return true;
        }
    }
}
