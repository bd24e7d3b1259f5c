// Stands in for the host's property page record, in memory.
namespace AstSTEELAUTOMATIONLib
{
    public class RulePageClass : RulePage
    {
        public int hWnd { get; set; }
        public int title { get; set; }
    }
}
