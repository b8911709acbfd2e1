// Stand-in for DESRA, the one-dimensional effective stress site response program that
// OpenSeesPL's Display > Compare with Desra runs (DesraDoc.CreateAnalysis starts
// "desra.exe NAME.DSI" from the program's folder, in the model's working folder).
// DESRA is a host program that no registry serves here; this plain console program takes its
// place. It solves nothing: it reads the input that DesraDoc.CreateDesraInputFiles writes
// (NAME.DSI and the base motion file it names) and writes the output file it names, in the
// layout that DesraDoc.ReadDesraOutputFiles reads (see DesraDoc.cs), holding only what the
// input states: the base motion's acceleration at the base point, zeros everywhere else.
using System;
using System.IO;

namespace Desra
{
    public static class Program
    {
        const int NumQuantities = 7;

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: desra NAME.DSI");
                return 1;
            }

            string motionFile = null;
            string outputFile = null;
            int numSublayers = -1;
            try
            {
                foreach (string line in File.ReadAllLines(args[0]))
                {
                    string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length < 2 || words[0].StartsWith("#"))
                        continue;
                    if (words[0] == "MOTION")
                        motionFile = words[1];
                    else if (words[0] == "OUTPUT")
                        outputFile = words[1];
                    else if (words[0] == "SUBLAYERS")
                        numSublayers = Convert.ToInt32(words[1]);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("desra: cannot read input '{0}': {1}", args[0], e.Message);
                return 1;
            }
            if (motionFile == null || outputFile == null || numSublayers < 0)
            {
                Console.Error.WriteLine("desra: input '{0}' names no MOTION, OUTPUT or SUBLAYERS", args[0]);
                return 1;
            }

            // base motion: "number_of_steps dt", then "time acceleration(g)" per step
            int numSteps;
            double dt;
            double[] acc;
            try
            {
                string[] lines = File.ReadAllLines(motionFile);
                string[] words = lines[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                numSteps = Convert.ToInt32(words[0]);
                dt = Convert.ToDouble(words[1]);
                acc = new double[numSteps];
                for (int i = 0; i < numSteps; i++)
                {
                    words = lines[i + 1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    acc[i] = Convert.ToDouble(words[1]);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("desra: cannot read motion '{0}': {1}", motionFile, e.Message);
                return 1;
            }

            // output: points 0 (ground surface) .. numSublayers (base); for each step, one line per point
            int numPoints = numSublayers + 1;
            try
            {
                using (StreamWriter fp = new StreamWriter(outputFile))
                {
                    fp.Write("{0:d} {1:d} {2:d} {3:g}\n", numPoints, numSteps, NumQuantities, dt);
                    for (int j = 0; j < numSteps; j++)
                    {
                        for (int p = 0; p < numPoints; p++)
                        {
                            double a = (p == numPoints - 1) ? acc[j] : 0.0;
                            fp.Write("{0:E} 0 0 0 0 0 0\n", a);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("desra: cannot write output '{0}': {1}", outputFile, e.Message);
                return 1;
            }
            return 0;
        }
    }
}
