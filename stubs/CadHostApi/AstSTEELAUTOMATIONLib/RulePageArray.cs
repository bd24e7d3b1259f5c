// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.RulePageArray.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class RulePageArray : List<RulePage>
    {
    }
}
