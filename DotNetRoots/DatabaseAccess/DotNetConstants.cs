namespace DotNetRoots.DatabaseAccess
{
    /// <summary>Constants shared by the product's libraries.</summary>
    public static class DotNetConstants
    {
        /// <summary>The settings sections that take their defaults from another database's table.</summary>
        public enum eDatabases
        {
            AnchorDefaults = 1000,
            AnchorDiameters,
            FilletWelds,
            JointDesign,
            SteelNames,
        }
    }
}
