using System;
using System.Collections.Generic;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The product database AstorJointsCalculation, reached through ODBC (data source of the same name).
    /// </summary>
    public class AstorJointsCalculation : DatabaseAccessBasis
    {
        private static AstorJointsCalculation s_instance;

        private AstorJointsCalculation() : base("AstorJointsCalculation")
        {
        }

        public static AstorJointsCalculation Instance
        {
            get { return s_instance ?? (s_instance = new AstorJointsCalculation()); }
        }
    }
}
