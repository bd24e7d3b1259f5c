using System;
using System.Collections.Generic;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The product database AstorDetails, reached through ODBC (data source of the same name).
    /// </summary>
    public class AstorDetails : DatabaseAccessBasis
    {
        private static AstorDetails s_instance;

        private AstorDetails() : base("AstorDetails")
        {
        }

        public static AstorDetails Instance
        {
            get { return s_instance ?? (s_instance = new AstorDetails()); }
        }
    }
}
