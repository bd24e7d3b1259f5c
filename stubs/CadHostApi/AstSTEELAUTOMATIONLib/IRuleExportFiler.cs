// Stands in for the host's export filer handed to a rule.
namespace AstSTEELAUTOMATIONLib
{
    public interface IRuleExportFiler
    {
    }
}
