// Stands in for the host model's construction element (GCSNetLib.ConstructionElement), with its check-out state
// in a drawing connected to the multi-user database.
namespace GCSNetLib
{
    public abstract class ConstructionElement : FilerObject
    {
        /// <summary>Not checked out of the multi-user database: it can't be changed here.</summary>
        public bool ReadOnlyInWorkingDb { get; set; }

        /// <summary>Checked out partially (the object, not everything it holds).</summary>
        public bool PartialCOInWorkingDb { get; set; }

        public bool IsReadOnlyInWorkingDb()
        {
            return ReadOnlyInWorkingDb;
        }

        public bool IsPartialCOInWorkingDb()
        {
            return PartialCOInWorkingDb;
        }
    }
}
