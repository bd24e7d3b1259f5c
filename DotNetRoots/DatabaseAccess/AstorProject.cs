using System;
using System.Collections.Generic;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The product database AstorProject, reached through ODBC (data source of the same name).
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
    }
}
