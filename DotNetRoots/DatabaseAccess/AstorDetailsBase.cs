using System;
using System.Collections.Generic;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The product database AstorDetailsBase, reached through ODBC (data source of the same name).
    /// </summary>
    public class AstorDetailsBase : DatabaseAccessBasis
    {
        private static AstorDetailsBase s_instance;

        private AstorDetailsBase() : base("AstorDetailsBase")
        {
        }

        public static AstorDetailsBase Instance
        {
            get { return s_instance ?? (s_instance = new AstorDetailsBase()); }
        }
    }
}
