// Stands in for the host model's object id (GCSNetLib.ObjectId): a handle into the drawing database.
using System;
using System.Threading;

namespace GCSNetLib
{
    public class ObjectId : IEquatable<ObjectId>
    {
        private static long s_lastHandle;

        public ObjectId(long handle)
        {
            Handle = handle;
        }

        public long Handle { get; }

        /// <summary>A new id, not used before in this process.</summary>
        public static ObjectId New()
        {
            return new ObjectId(Interlocked.Increment(ref s_lastHandle));
        }

        public IntPtr asOldId()
        {
            return new IntPtr(Handle);
        }

        public bool Equals(ObjectId other)
        {
            return !ReferenceEquals(other, null) && other.Handle == Handle;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ObjectId);
        }

        public override int GetHashCode()
        {
            return Handle.GetHashCode();
        }

        public override string ToString()
        {
            return "ObjectId(" + Handle + ")";
        }
    }
}
