// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IAstCreator.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IAstCreator
    {
        object GetAstID(object id);
        CS3dClass GetUCS();
    }
}
