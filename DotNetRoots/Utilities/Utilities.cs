/*
 * Appends each exception passed in, with a sortable local timestamp, as one line to a fixed log in
 * the temporary folder, taking one lock per write.
 */
using System;
using System.IO;

namespace DotNetRoots.Utilities
{
    /// <summary>The shared library's helpers: the log of exceptions, in the user's temporary folder.</summary>
    public static class Utilities
    {
        private static readonly object s_lock = new object();

        public static string LogFile
        {
            get { return Path.Combine(Path.GetTempPath(), "DotNetRoots.log"); }
        }

        public static void LogException(Exception ex)
        {
            if (ex == null)
                return;
            lock (s_lock)
            {
                // A failing write is swallowed, so logging never adds a second exception to the
                // caller's own error handling.
                try
                {
                    File.AppendAllText(LogFile, DateTime.Now.ToString("s") + " " + ex + Environment.NewLine);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
