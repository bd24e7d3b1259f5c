// Stand-in for the RTF engine's picture dimensions (RTFENGINECOMLib), filled in when a picture is written.
namespace RTFENGINECOMLib
{
    public struct GrRTFEngineImageDimensions
    {
        /// <summary>In pixels.</summary>
        public int Width;
        /// <summary>In pixels.</summary>
        public int Height;
        /// <summary>As shown, in twips.</summary>
        public int WidthGoal;
        /// <summary>As shown, in twips.</summary>
        public int HeightGoal;
    }
}
