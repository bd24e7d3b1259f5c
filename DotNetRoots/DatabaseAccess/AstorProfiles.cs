using System;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The profiles database: the profile type classes.
    /// </summary>
    public class AstorProfiles : DatabaseAccessBasis
    {
        private static AstorProfiles s_instance;

        private AstorProfiles() : base("AstorProfiles")
        {
        }

        public static AstorProfiles Instance
        {
            get { return s_instance ?? (s_instance = new AstorProfiles()); }
        }

        public DataTable getProfileTypeClassDefinitionTable() { return ReadTable("ProfileTypeClassDefinition"); }
    }
}
