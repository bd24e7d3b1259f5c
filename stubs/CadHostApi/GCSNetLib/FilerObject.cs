// Stands in for the host model's base of every stored object (GCSNetLib.FilerObject).
namespace GCSNetLib
{
    public abstract class FilerObject
    {
        public enum eObjectType
        {
            kUnknown,
            kBuildStructure,
            kBuildLevel,
            kBuildModelView,
            kBuildWorkPlane,
            kBuildGroups,
            kBuildQuery
        }

        private readonly ObjectId m_id = ObjectId.New();

        public ObjectId objectId()
        {
            return m_id;
        }

        public virtual eObjectType Type()
        {
            return eObjectType.kUnknown;
        }

        /// <summary>True once the object was deleted from the database.</summary>
        public bool IsErased { get; private set; }

        public virtual void delFromDb()
        {
            IsErased = true;
        }
    }
}
