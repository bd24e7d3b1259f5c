namespace DotNetRoots.DatabaseAccess
{
    /// <summary>How the corner of a plate or stiffener is finished (joint parameter values; compared with int values).</summary>
    public static class eCornerFinish
    {
        public const int eNoMitering = 0;
        public const int eCornerSlope = 1;
    }
}
