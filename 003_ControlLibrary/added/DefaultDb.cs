namespace ControlLibrary
{
    /// <summary>
    /// Enum names double as physical table names: ToString() gives the base table, and a
    /// profile's copy is the name plus "_" plus the profile, e.g. Default_INT_Original or
    /// Default_DBL_MyProfile.
    /// (Moved here from DefaultsWindow, so that the defaults filer loads without the WPF window.)
    /// </summary>
    public enum DefaultDb
    {
        Default_INT,
        Default_DBL,
        Default_STR,
        Default_Groups,
        Default_SubGroups,
        Default_GroupAssignment,
        Default_Bitmaps
    }
}
