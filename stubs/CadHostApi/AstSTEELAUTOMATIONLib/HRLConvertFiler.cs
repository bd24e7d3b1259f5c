// Stands in for the host's filer for converting old rules.
namespace AstSTEELAUTOMATIONLib
{
    public interface HRLConvertFiler
    {
    }
}
