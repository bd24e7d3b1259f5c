// Stands in for the host's connection to the rules database, AstorRules, read through ODBC.
using DotNetRoots.DatabaseAccess;

namespace DSCODBCCOMLib
{
    internal sealed class RulesDatabase : DatabaseAccessBasis
    {
        private static RulesDatabase s_instance;

        private RulesDatabase() : base("AstorRules")
        {
        }

        public static RulesDatabase Instance
        {
            get { return s_instance ?? (s_instance = new RulesDatabase()); }
        }
    }
}
