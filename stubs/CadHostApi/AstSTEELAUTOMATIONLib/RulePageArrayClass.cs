// Stands in for the host's list of property pages, in memory.
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    public class RulePageArrayClass : RulePageArray
    {
        public List<RulePage> Pages { get; } = new List<RulePage>();

        public void Add(RulePage Page)
        {
            Pages.Add(Page);
        }
    }
}
