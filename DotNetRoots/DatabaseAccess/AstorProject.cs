using System;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The vendor database: the vendor's list templates, report types and categories, and the DSTV tag, part and object tables.
    /// </summary>
    public class AstorProject : DatabaseAccessBasis
    {
        private static AstorProject s_instance;

        private AstorProject() : base("AstorProject")
        {
        }

        public static AstorProject Instance
        {
            get { return s_instance ?? (s_instance = new AstorProject()); }
        }

        public DataTable getTemplateDStVObjectsTable() { return ReadTable("TemplateDStVObjects"); }

        public DataTable getTemplateDStVPartTable() { return ReadTable("TemplateDStVPart"); }

        public DataTable getTemplateDStVTagTable() { return ReadTable("TemplateDStVTag"); }
    }
}
