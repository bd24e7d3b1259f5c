using System.Resources;

namespace ExternalResources.Properties
{
    /// <summary>
    /// Stand-in for the product's resource assembly of tool-tip bitmaps: it holds no bitmaps, so every lookup
    /// gives null and the defaults list shows no picture.
    /// </summary>
    public static class Resources
    {
        private static readonly ResourceManager s_manager = new EmptyResourceManager();

        public static ResourceManager ResourceManager
        {
            get { return s_manager; }
        }

        private sealed class EmptyResourceManager : ResourceManager
        {
            public override object GetObject(string name)
            {
                return null;
            }
        }
    }
}
