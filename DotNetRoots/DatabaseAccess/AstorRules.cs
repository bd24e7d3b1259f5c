using System;
using System.Collections.Generic;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The product database AstorRules, reached through ODBC (data source of the same name).
    /// </summary>
    public class AstorRules : DatabaseAccessBasis
    {
        private static AstorRules s_instance;

        private AstorRules() : base("AstorRules")
        {
        }

        public static AstorRules Instance
        {
            get { return s_instance ?? (s_instance = new AstorRules()); }
        }
    }
}
