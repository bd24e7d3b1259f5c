using System;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The bitmaps database: the saw-cut pictures by end-cut angles and profile class.
    /// </summary>
    public class AstorBitmaps : DatabaseAccessBasis
    {
        private static AstorBitmaps s_instance;

        private AstorBitmaps() : base("AstorBitmaps")
        {
        }

        public static AstorBitmaps Instance
        {
            get { return s_instance ?? (s_instance = new AstorBitmaps()); }
        }

        public DataTable getSawCutBitmapsTable() { return ReadTable("SawCutBitmaps"); }
    }
}
