namespace ControlLibrary
{
    /// <summary>The CAD colour index values that have names (the host's colour enumeration).</summary>
    public static class AcColor
    {
        public const int acByBlock = 0;
        public const int acRed = 1;
        public const int acYellow = 2;
        public const int acGreen = 3;
        public const int acCyan = 4;
        public const int acBlue = 5;
        public const int acMagenta = 6;
        public const int acWhite = 7;
        public const int acByLayer = 256;
    }
}
