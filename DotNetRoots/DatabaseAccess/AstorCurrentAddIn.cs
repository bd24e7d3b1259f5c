using System;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The user database: the user's own list templates, report types and categories, and the
    /// template mappings.
    /// </summary>
    public class AstorCurrentAddIn : DatabaseAccessBasis
    {
        private static AstorCurrentAddIn s_instance;

        private AstorCurrentAddIn() : base("AstorCurrentAddIn")
        {
        }

        public static AstorCurrentAddIn Instance
        {
            get { return s_instance ?? (s_instance = new AstorCurrentAddIn()); }
        }

        public DataTable getTemplateMappingTable() { return ReadTable("TemplateMapping"); }
    }
}
