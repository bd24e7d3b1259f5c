namespace DotNetRoots.DatabaseAccess
{
    /// <summary>Constants shared by the product's libraries.</summary>
    public static class DotNetConstants
    {
        /// <summary>The settings sections (numbers of the Defaults table) named after the tables they describe.</summary>
        public enum eDatabases
        {
            AnchorDefaults = 407,
            AnchorDiameters = 402,
            FilletWelds = 800,
            JointDesign = 0,
            SteelNames = 300,
        }
    }
}
