using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace OpenSeesPL.Tests
{
    // The OpenSees stand-in (stubs/OpenSees, openSees.exe beside the program) run on small
    // scripts in the form the program writes: each recorder's file gets one row per analysis
    // step of the stages it records, time first where asked, and the columns OpenSees writes.
    public class OpenSeesStandInTests
    {
        private static string Run(string script)
        {
            string dir = Path.Combine(Path.GetTempPath(), "openSeesStandIn" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "test.tcl"), script);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "openSees.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var psi = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + "test.tcl");
            psi.WorkingDirectory = dir;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                Assert.True(p.WaitForExit(120000), "the stand-in did not end");
                Assert.True(p.ExitCode == 0, output);
            }
            return dir;
        }

        private static string[][] Rows(string dir, string file)
        {
            return File.ReadAllLines(Path.Combine(dir, file)).Where(l => l.Trim().Length > 0)
                .Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).ToArray();
        }

        private static void Layout(string dir, string file, int rows, int columns)
        {
            string[][] r = Rows(dir, file);
            Assert.Equal(rows, r.Length);
            Assert.All(r, row => Assert.Equal(columns, row.Length));
        }

        [Fact]
        public void SingleElementScriptGivesTheFilesTheTestReads()
        {
            string dir = Run(@"
wipe
set nd 3
model basic -ndm $nd -ndf 3
nDMaterial PressureDependMultiYield 1 $nd 1.9 6e4 1.3e5 33 0.1 80 0.5 \
    27 0.07 0.4 2 10 0.01 1 12\
    0.6 0.9 0.02 0.7 101 0.1
node 1 0 0 0
node 2 1 0 0
node 3 1 1 0
node 4 0 1 0
node 5 0 0 1
node 6 1 0 1
node 7 1 1 1
node 8 0 1 1
fix 1 1 1 1
equalDOF 5 6 1 2 3
element stdBrick 1 1 2 3 4 5 6 7 8 1 0 0 0
pattern Plain 1 Constant {
    load 5 1 1 -1
}
updateMaterialStage -material 1 -stage 0
integrator Newmark 1.5 1.0
analysis Transient
set topnode 5
recorder Element -ele 1 -time -file stress0.txt material $topnode stress
recorder Node -file disp0.txt -time -node 1 2 3 4 5 6 7 8 -dof 1 2 3 disp
set fileId [open traceTot.txt w]
puts $fileId ""1 2""
close $fileId
set ok [analyze 2 10.]
updateMaterialStage -material 1 -stage 1
setTime 0.0
wipeAnalysis
pattern Plain 2 ""Series -time {0.01 0.02 0.03 0.04} -values {0 0.01 0.02 0.03}"" {
    sp 5 1 0.5
}
remove recorders
recorder Node -file disp.txt -time -node 1 2 3 4 5 6 7 8 -dof 1 2 3 disp
recorder Element -ele 1 -time -file stress.txt material $topnode stress
recorder Element -ele 1 -time -file strain.txt material $topnode strain
recorder Element -ele 1 -file backbone.txt material $topnode backbone 80
analysis VariableTransient
analyze 3 0.01 0.0001 0.01 10
wipe
");
            Layout(dir, "stress0.txt", 2, 1 + 7);
            Layout(dir, "disp0.txt", 2, 1 + 8 * 3);
            Layout(dir, "disp.txt", 3, 1 + 8 * 3);
            Layout(dir, "stress.txt", 3, 1 + 7);
            Layout(dir, "strain.txt", 3, 1 + 6);
            Layout(dir, "backbone.txt", 3, (12 + 1) * 2);
            Assert.Equal("1 2", File.ReadAllText(Path.Combine(dir, "traceTot.txt")).Trim());

            string[][] disp = Rows(dir, "disp.txt");
            Assert.Equal(new[] { "0.01", "0.02", "0.03" }, disp.Select(r => r[0]).ToArray());
            // node 5 (and node 6, tied to it) moves as the script imposes; the rest stays at 0
            Assert.Equal("0.01", disp[2][1 + 4 * 3]);
            Assert.Equal("0.01", disp[2][1 + 5 * 3]);
            Assert.Equal("0", disp[2][1 + 6 * 3]);
            Assert.Equal("80", Rows(dir, "backbone.txt")[0][0]);
            Assert.All(Rows(dir, "stress.txt").SelectMany(r => r.Skip(1)), v => Assert.Equal("0", v));
        }

        [Fact]
        public void ModalScriptGivesEigenvaluesAndModeShapes()
        {
            string dir = Run(@"
wipe
model BasicBuilder -ndm 3 -ndf 6
node 1 0 0 0
node 2 0 0 1
node 3 0 0 2
fix 1 1 1 1 1 1 1
geomTransf Linear 1 0 1 0
element elasticBeamColumn 1 1 2 1 2e8 8e7 1 1 1 1
element elasticBeamColumn 2 2 3 1 2e8 8e7 1 1 1 1
set allNodes {1 2 3}
recorder Node -file test.eig1 -node {*}$allNodes -dof 1 2 3 ""eigen 1""
recorder Node -file test.eig2 -node {*}$allNodes -dof 1 2 3 ""eigen 2""
recorder Element -file test.pileforce -time -eleRange 1 2 globalForce
set lambda [eigen 2]
set fileId [open test.frq w]
foreach lam $lambda { puts $fileId $lam }
close $fileId
record
wipe
");
            Layout(dir, "test.frq", 2, 1);
            Layout(dir, "test.eig1", 1, 3 * 3);
            Layout(dir, "test.eig2", 1, 3 * 3);
            Layout(dir, "test.pileforce", 1, 1 + 2 * 12);
        }
    }
}
