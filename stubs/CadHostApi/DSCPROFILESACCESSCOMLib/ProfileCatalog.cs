// Stand-in for the CAD host's profile tables: the dimensions (mm) of the common European sections, and
// hollow sections, angles and flats read from their names (RHS200x100x8, SHS100x6, CHS168.3x8, L100x100x10, FL200x10).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DSCPROFILESACCESSCOMLib
{
    public static class ProfileCatalog
    {
        /// <summary>Kind (I, RHS, CHS, L, FL) and h, b, tw, tf, r.</summary>
        public class Dimensions
        {
            public string Kind;
            public string ClassName;
            public double H, B, Tw, Tf, R;
        }

        private static readonly Dictionary<string, double[]> s_rolled = new Dictionary<string, double[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "IPE80", new double[] { 80, 46, 3.8, 5.2, 5 } }, { "IPE100", new double[] { 100, 55, 4.1, 5.7, 7 } }, { "IPE120", new double[] { 120, 64, 4.4, 6.3, 7 } },
            { "IPE140", new double[] { 140, 73, 4.7, 6.9, 7 } }, { "IPE160", new double[] { 160, 82, 5.0, 7.4, 9 } }, { "IPE180", new double[] { 180, 91, 5.3, 8.0, 9 } },
            { "IPE200", new double[] { 200, 100, 5.6, 8.5, 12 } }, { "IPE220", new double[] { 220, 110, 5.9, 9.2, 12 } }, { "IPE240", new double[] { 240, 120, 6.2, 9.8, 15 } },
            { "IPE270", new double[] { 270, 135, 6.6, 10.2, 15 } }, { "IPE300", new double[] { 300, 150, 7.1, 10.7, 15 } }, { "IPE330", new double[] { 330, 160, 7.5, 11.5, 18 } },
            { "IPE360", new double[] { 360, 170, 8.0, 12.7, 18 } }, { "IPE400", new double[] { 400, 180, 8.6, 13.5, 21 } }, { "IPE450", new double[] { 450, 190, 9.4, 14.6, 21 } },
            { "IPE500", new double[] { 500, 200, 10.2, 16.0, 21 } }, { "IPE550", new double[] { 550, 210, 11.1, 17.2, 24 } }, { "IPE600", new double[] { 600, 220, 12.0, 19.0, 24 } },
            { "HEA100", new double[] { 96, 100, 5, 8, 12.0 } }, { "HEA120", new double[] { 114, 120, 5, 8, 12.0 } }, { "HEA140", new double[] { 133, 140, 5.5, 8.5, 12 } },
            { "HEA160", new double[] { 152, 160, 6, 9, 15.0 } }, { "HEA180", new double[] { 171, 180, 6, 9.5, 15 } }, { "HEA200", new double[] { 190, 200, 6.5, 10, 18 } },
            { "HEA220", new double[] { 210, 220, 7, 11, 18.0 } }, { "HEA240", new double[] { 230, 240, 7.5, 12, 21 } }, { "HEA260", new double[] { 250, 260, 7.5, 12.5, 24 } },
            { "HEA280", new double[] { 270, 280, 8, 13, 24.0 } }, { "HEA300", new double[] { 290, 300, 8.5, 14, 27 } }, { "HEA320", new double[] { 310, 300, 9, 15.5, 27 } },
            { "HEA340", new double[] { 330, 300, 9.5, 16.5, 27 } }, { "HEA360", new double[] { 350, 300, 10, 17.5, 27 } }, { "HEA400", new double[] { 390, 300, 11, 19, 27 } },
            { "HEA450", new double[] { 440, 300, 11.5, 21, 27 } }, { "HEA500", new double[] { 490, 300, 12, 23, 27 } },
            { "HEB100", new double[] { 100, 100, 6, 10, 12.0 } }, { "HEB120", new double[] { 120, 120, 6.5, 11, 12 } }, { "HEB140", new double[] { 140, 140, 7, 12, 12.0 } },
            { "HEB160", new double[] { 160, 160, 8, 13, 15.0 } }, { "HEB180", new double[] { 180, 180, 8.5, 14, 15 } }, { "HEB200", new double[] { 200, 200, 9, 15, 18.0 } },
            { "HEB220", new double[] { 220, 220, 9.5, 16, 18 } }, { "HEB240", new double[] { 240, 240, 10, 17, 21.0 } }, { "HEB260", new double[] { 260, 260, 10, 17.5, 24 } },
            { "HEB280", new double[] { 280, 280, 10.5, 18, 24 } }, { "HEB300", new double[] { 300, 300, 11, 19, 27.0 } }, { "HEB320", new double[] { 320, 300, 11.5, 20.5, 27 } },
            { "HEB340", new double[] { 340, 300, 12, 21.5, 27 } }, { "HEB360", new double[] { 360, 300, 12.5, 22.5, 27 } }, { "HEB400", new double[] { 400, 300, 13.5, 24, 27 } },
            { "HEB450", new double[] { 450, 300, 14, 26, 27.0 } }, { "HEB500", new double[] { 500, 300, 14.5, 28, 27 } },
        };

        private static double N(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>The dimensions of the named section, or null when it is not known.</summary>
        public static Dimensions Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string key = name.Replace(" ", "");
            double[] d;
            if (s_rolled.TryGetValue(key, out d))
                return new Dimensions { Kind = "I", ClassName = Regex.Match(key, "^[A-Za-z]+").Value.ToUpperInvariant(), H = d[0], B = d[1], Tw = d[2], Tf = d[3], R = d[4] };
            Match cold = Regex.Match(key, "^([ZC])(\\d{3})(\\d{2})$", RegexOptions.IgnoreCase);
            if (cold.Success)
            {
                // Cold-rolled Z and C sections: depth (3 digits) and thickness (2 digits, tenths of mm).
                double depth = N(cold.Groups[2].Value), t = N(cold.Groups[3].Value) / 10;
                return new Dimensions { Kind = cold.Groups[1].Value.ToUpperInvariant(), ClassName = cold.Groups[1].Value.ToUpperInvariant() + "CR", H = depth, B = 40 + depth / 8, Tw = t, Tf = t };
            }
            const string num = @"(\d+(?:\.\d+)?)";
            Match m = Regex.Match(key, "^RHS" + num + "[xX*]" + num + "[xX*]" + num + "$", RegexOptions.IgnoreCase);
            if (m.Success) return new Dimensions { Kind = "RHS", ClassName = "RHS", H = N(m.Groups[1].Value), B = N(m.Groups[2].Value), Tw = N(m.Groups[3].Value), Tf = N(m.Groups[3].Value), R = 2 * N(m.Groups[3].Value) };
            m = Regex.Match(key, "^SHS" + num + "[xX*]" + num + "$", RegexOptions.IgnoreCase);
            if (m.Success) return new Dimensions { Kind = "RHS", ClassName = "SHS", H = N(m.Groups[1].Value), B = N(m.Groups[1].Value), Tw = N(m.Groups[2].Value), Tf = N(m.Groups[2].Value), R = 2 * N(m.Groups[2].Value) };
            m = Regex.Match(key, "^CHS" + num + "[xX*]" + num + "$", RegexOptions.IgnoreCase);
            if (m.Success) return new Dimensions { Kind = "CHS", ClassName = "CHS", H = N(m.Groups[1].Value), B = N(m.Groups[1].Value), Tw = N(m.Groups[2].Value), Tf = N(m.Groups[2].Value) };
            m = Regex.Match(key, "^L" + num + "[xX*]" + num + "[xX*]" + num + "$", RegexOptions.IgnoreCase);
            if (m.Success) return new Dimensions { Kind = "L", ClassName = "L", H = N(m.Groups[1].Value), B = N(m.Groups[2].Value), Tw = N(m.Groups[3].Value), Tf = N(m.Groups[3].Value) };
            m = Regex.Match(key, "^(?:FL|PL)" + num + "[xX*]" + num + "$", RegexOptions.IgnoreCase);
            if (m.Success) return new Dimensions { Kind = "FL", ClassName = "FL", H = N(m.Groups[2].Value), B = N(m.Groups[1].Value), Tw = N(m.Groups[2].Value), Tf = N(m.Groups[2].Value) };
            return null;
        }
    }
}
