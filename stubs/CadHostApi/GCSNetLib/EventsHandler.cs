// Stands in for the host's events (GCSNetLib.EventsHandler): commands starting, ending or cancelled (by their
// upper-case name) and requests to refresh the project explorer.
using System;

namespace GCSNetLib
{
    public static class EventsHandler
    {
        public static event Action<string> CommandStarted;
        public static event Action<string> CommandEnded;
        public static event Action<string> CommandCanceled;
        public static event Action RefreshProjectExplorer;

        public static void RaiseCommandStarted(string name)
        {
            CommandStarted?.Invoke(name);
        }

        public static void RaiseCommandEnded(string name)
        {
            CommandEnded?.Invoke(name);
        }

        public static void RaiseCommandCanceled(string name)
        {
            CommandCanceled?.Invoke(name);
        }

        public static void RaiseRefreshProjectExplorer()
        {
            RefreshProjectExplorer?.Invoke();
        }
    }
}
