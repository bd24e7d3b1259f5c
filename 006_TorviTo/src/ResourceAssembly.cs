/*
 * Reads bitmaps embedded in a separate resource assembly. The assembly is loaded lazily on first
 * use, and a failed load is remembered so it is never retried.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;


namespace TorviTo
{
    internal class ResourceAssembly
    {
        private static Assembly m_BomResourcesAssembly;
        private static bool m_bModuleFailedToLoad;
        private const string m_AssemblyName = "AstBomResources";
        private const string m_ManifestResourcePart = m_AssemblyName + ".Resources.";

        private ResourceAssembly()
        {

        }

        /// <summary>
        /// Returns whether the assembly is available; the first call tries Assembly.Load, and a
        /// failure sets the flag, so later calls return false without trying again.
        /// </summary>
        private static bool ModuleWasLoaded()
        {
            if (null == m_BomResourcesAssembly)
                if (!m_bModuleFailedToLoad)
                    try
                    {
                        m_BomResourcesAssembly = Assembly.Load(m_AssemblyName);
                    }
                    catch (Exception EE)
                    {
                        // We don't expect this to happen: 'AstBomResources' must be available.
                        // But we still will be able to run.
                        m_BomResourcesAssembly = null;
                        m_bModuleFailedToLoad = true;
                    }

            return null != m_BomResourcesAssembly;
        }

        public static Bitmap getBimapFromResourcesDLL(string _bmpName)
        {
            Bitmap bm = null;

            if (!string.IsNullOrEmpty(_bmpName) && ModuleWasLoaded())
            {
                try
                {
                    // Resource names are prefixed, so "x.bmp" is looked up as
                    // "AstBomResources.Resources.x.bmp"; a missing resource or unreadable image
                    // yields null rather than an exception.
                    Stream AssemblyStream = m_BomResourcesAssembly.GetManifestResourceStream(m_ManifestResourcePart + _bmpName);
                    if (null != AssemblyStream)
                        bm = new Bitmap(AssemblyStream);
                }
                catch (Exception EE) { }
            }

            return bm;
        }
    }
}
