// Stands in for the host's property page record of a rule.
namespace AstSTEELAUTOMATIONLib
{
    public interface RulePage
    {
        int hWnd { get; set; }
        int title { get; set; }
    }
}
