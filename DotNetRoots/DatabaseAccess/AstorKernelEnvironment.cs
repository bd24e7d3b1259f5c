using System;
using System.Collections.Generic;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The product database AstorKernelEnvironment, reached through ODBC (data source of the same name).
    /// </summary>
    public class AstorKernelEnvironment : DatabaseAccessBasis
    {
        private static AstorKernelEnvironment s_instance;

        private AstorKernelEnvironment() : base("AstorKernelEnvironment")
        {
        }

        public static AstorKernelEnvironment Instance
        {
            get { return s_instance ?? (s_instance = new AstorKernelEnvironment()); }
        }
    }
}
