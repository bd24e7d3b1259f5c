namespace DotNetRoots.DatabaseAccess
{
    /// <summary>The kinds of the product's databases, as the database conversion classifies a source file.</summary>
    public enum DatabaseType
    {
        AS_DB_AstorBase = 0,
        AS_DB_Codes = 1,
        AS_DB_ControlStructure = 2,
        AS_DB_Library = 3,
        AS_DB_UnitsProfiles = 4,
        AS_DB_UnitsSettings = 5
    }
}
