using System;
using System.Collections.Generic;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The product database AstorDetailsCurrent, reached through ODBC (data source of the same name).
    /// </summary>
    public class AstorDetailsCurrent : DatabaseAccessBasis
    {
        private static AstorDetailsCurrent s_instance;

        private AstorDetailsCurrent() : base("AstorDetailsCurrent")
        {
        }

        public static AstorDetailsCurrent Instance
        {
            get { return s_instance ?? (s_instance = new AstorDetailsCurrent()); }
        }
    }
}
