// Stands in for the host's drawing document (GCSNetLib.Document): its database, selection and marked objects.
// The host knows each open document by a pointer number.
using System;
using System.Collections.Generic;

namespace GCSNetLib
{
    public class Document
    {
        private static readonly Dictionary<long, Document> s_open = new Dictionary<long, Document>();
        private static long s_lastPointer = 0x10000;

        /// <summary>A document object not yet attached to an open document (see setDocument).</summary>
        public Document()
        {
        }

        /// <summary>Opens a new drawing with an empty database.</summary>
        public static Document Open()
        {
            var document = new Document { CurrentDatabase = new Database(), Selection = new List<ObjectId>(), Marked = new List<ObjectId>() };
            lock (s_open)
            {
                document.Pointer = ++s_lastPointer;
                s_open[document.Pointer] = document;
            }
            return document;
        }

        /// <summary>Closes the drawing: its pointer no longer names it.</summary>
        public void Close()
        {
            lock (s_open)
                s_open.Remove(Pointer);
        }

        /// <summary>The number the host passes for the document.</summary>
        public long Pointer { get; private set; }

        public Database CurrentDatabase { get; private set; }

        /// <summary>The objects the user has selected.</summary>
        public List<ObjectId> Selection { get; private set; }

        /// <summary>The objects drawn marked (highlighted with a box).</summary>
        public List<ObjectId> Marked { get; private set; }

        /// <summary>Attaches this object to the open document with the pointer.</summary>
        public void setDocument(long pointer)
        {
            Document open;
            lock (s_open)
                if (!s_open.TryGetValue(pointer, out open))
                    throw new ArgumentException("No open document has the pointer " + pointer + ".");
            Pointer = open.Pointer;
            CurrentDatabase = open.CurrentDatabase;
            Selection = open.Selection;
            Marked = open.Marked;
        }

        public long getBuildingManagerObjectIdAsOldId()
        {
            return CurrentDatabase.BuildingStructureManager.objectId().asOldId().ToInt64();
        }
    }
}
