/*
 * Plain field holders for soil input: a sublayer record, a material record carrying a numeric
 * property array, and a curve record holding an ordered list of X/Y points.
 */
using System.Collections.Generic;

namespace OpenSeesPL
{
    public class SUBLAYER
    {
        public string Matyp;
        public int Nsubd;
        public double H;
        public double Width;
        public int Itwt;
    }

    public class MATPROP
    {
        public string MatNo;
        public double[] Prop;

        public MATPROP()
        {
            // Each new record starts with 21 zeroed slots.
            Prop = new double[21];
        }
    }

    public class GOVERGMAX
    {
        public string CurveNo;
        public int Ictype;
        public List<XY> lst_Curve;

        public GOVERGMAX()
        {
            lst_Curve = new List<XY>();
        }
    }

    public class XY
    {
        public double X;
        public double Y;
    }
}
