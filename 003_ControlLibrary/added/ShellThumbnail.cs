using System.Windows.Media;

namespace ControlLibrary
{
    /// <summary>
    /// Stand-in for the Windows shell's thumbnail extraction (no shell here): it gives no thumbnail, and the
    /// callers then show their own images.
    /// </summary>
    public class ShellThumbnail
    {
        public System.Drawing.Size DesiredSize { get; set; }

        public ImageSource GetThumbnail(string path)
        {
            return null;
        }
    }
}
