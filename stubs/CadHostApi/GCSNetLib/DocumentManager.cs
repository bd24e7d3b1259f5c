// Stands in for the host's document manager (GCSNetLib.DocumentManager): the current document, its lock and
// the undo marks.
namespace GCSNetLib
{
    public static class DocumentManager
    {
        /// <summary>The document the host has current; null when none is open.</summary>
        public static Document CurrentDocument { get; set; }

        /// <summary>How many locks are held on the current document.</summary>
        public static int LockCount { get; private set; }

        /// <summary>How many undo marks were set.</summary>
        public static int UndoMarks { get; private set; }

        public static Document getCurrentDocument()
        {
            return CurrentDocument;
        }

        /// <summary>Locks the current document; with no document open there is nothing to lock.</summary>
        public static void lockCurrentDocument()
        {
            if (CurrentDocument != null)
                LockCount++;
        }

        /// <summary>Releases a lock; does nothing when none is held.</summary>
        public static void unlockCurrentDocument()
        {
            if (LockCount > 0)
                LockCount--;
        }

        public static void markUndo()
        {
            UndoMarks++;
        }
    }
}
