// Stands in for the host's document manager (GCSNetLib.DocumentManager): the current document, its lock and
// the undo marks.
using System;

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

        public static void lockCurrentDocument()
        {
            if (CurrentDocument == null)
                throw new InvalidOperationException("No document is open.");
            LockCount++;
        }

        public static void unlockCurrentDocument()
        {
            if (LockCount == 0)
                throw new InvalidOperationException("The document is not locked.");
            LockCount--;
        }

        public static void markUndo()
        {
            UndoMarks++;
        }
    }
}
