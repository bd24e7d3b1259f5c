// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.AstObjectsArr.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface AstObjectsArr : IAstObjectsArr
    {
        void Add(object item);
        System.Collections.IEnumerator GetEnumerator();
    }
}
