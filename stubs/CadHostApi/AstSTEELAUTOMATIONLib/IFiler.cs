// Stands in for the host's filer that a joint saves its values into and reads them back from.
namespace AstSTEELAUTOMATIONLib
{
    public interface IFiler
    {
        int readVersion();
        void writeVersion(int Version);
        object readItem(string Name);
        void writeItem(object Value, string Name);
    }
}
