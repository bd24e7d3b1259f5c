// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.RulePage.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>A page the host shows in its joint dialog: the window handle of the page and its title.</summary>
    public class RulePage
    {
        public int hWnd { get; set; }
        public object title { get; set; }
    }
}
