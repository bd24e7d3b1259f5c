using System;
using System.Collections.Generic;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The product database AstorBase, reached through ODBC (data source of the same name).
    /// </summary>
    public class AstorBase : DatabaseAccessBasis
    {
        private static AstorBase s_instance;

        private AstorBase() : base("AstorBase")
        {
        }

        public static AstorBase Instance
        {
            get { return s_instance ?? (s_instance = new AstorBase()); }
        }

        /// <summary>
        /// The names of the ways objects linked to a work plane follow it when it moves, in the order of their
        /// numbers (table WorkingPlaneLinkMethods: ID, Name): 0 along the WCS Z axis, 1 in the WCS XOY plane.
        /// </summary>
        public void GetWorkingPlaneLinkMethods(out List<string> methods)
        {
            methods = new List<string>();
            DataTable table = Query("SELECT Name FROM WorkingPlaneLinkMethods ORDER BY ID");
            foreach (DataRow row in table.Rows)
                methods.Add(Convert.ToString(row[0]));
        }
    }
}
