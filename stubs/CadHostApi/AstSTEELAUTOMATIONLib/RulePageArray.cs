// Stands in for the host's list of property pages a rule hands over.
namespace AstSTEELAUTOMATIONLib
{
    public interface RulePageArray
    {
        void Add(RulePage Page);
    }
}
