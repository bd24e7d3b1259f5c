// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.PropertySheetData.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class PropertySheetData
    {
        public object SheetPrompt { get; set; }
        public int FirstPageBitmapIndex { get; set; }
        public eGUIDimension ResizeOption { get; set; }
    }
}
