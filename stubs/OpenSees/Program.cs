// Stand-in for the OpenSees engine (openSees.exe), which OpenSeesPL starts on the Tcl script
// it writes (AnalysisEngine.CreateAnalysis, SingleElement, StressStrainResponse) and which no
// registry here serves. It solves nothing. It runs the script with the machine's Tcl (tclsh on
// the PATH) after the prelude openSees.tcl (embedded in this exe), which defines the OpenSees
// commands the program's scripts use and writes each recorder's file with the rows and columns
// OpenSees would write, holding zeros or values that the script itself states.
// Usage: openSees SCRIPT.tcl   (run in the script's folder, as the program does)
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace OpenSeesStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prelude = Path.Combine(Path.GetTempPath(), "openSees-standin-" + Guid.NewGuid().ToString("N") + ".tcl");
            using (Stream res = Assembly.GetExecutingAssembly().GetManifestResourceStream("openSees.tcl"))
            using (FileStream fs = File.Create(prelude))
            {
                res.CopyTo(fs);
            }

            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = "tclsh";
            psi.Arguments = Quote(prelude);
            foreach (string a in args)
            {
                psi.Arguments += " " + Quote(a);
            }
            psi.UseShellExecute = false;

            try
            {
                using (Process p = Process.Start(psi))
                {
                    p.WaitForExit();
                    return p.ExitCode;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("openSees stand-in: could not start tclsh (Tcl must be on the PATH): " + e.Message);
                return 1;
            }
            finally
            {
                try { File.Delete(prelude); } catch (Exception) { }
            }
        }

        private static string Quote(string s)
        {
            return "\"" + s + "\"";
        }
    }
}
