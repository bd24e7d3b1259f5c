using System;
using System.Collections.Generic;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The product database AstorCurrentProject, reached through ODBC (data source of the same name).
    /// </summary>
    public class AstorCurrentProject : DatabaseAccessBasis
    {
        private static AstorCurrentProject s_instance;

        private AstorCurrentProject() : base("AstorCurrentProject")
        {
        }

        public static AstorCurrentProject Instance
        {
            get { return s_instance ?? (s_instance = new AstorCurrentProject()); }
        }
    }
}
