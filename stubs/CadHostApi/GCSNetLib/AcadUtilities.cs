// Stands in for the host's drawing-window utilities that the plug-in calls (layout and regeneration).
namespace GCSNetLib
{
    public static class AcadUtilities
    {
        /// <summary>Whether the model layout (not a paper layout) is active.</summary>
        public static bool ModelLayoutActive { get; set; } = true;

        /// <summary>How many times the drawing was regenerated.</summary>
        public static int Regens { get; private set; }

        public static bool isActiveLayoutModel()
        {
            return ModelLayoutActive;
        }

        public static void Regen()
        {
            Regens++;
        }
    }
}
