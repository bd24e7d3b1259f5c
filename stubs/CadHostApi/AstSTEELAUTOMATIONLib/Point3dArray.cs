// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.Point3dArray.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("4d1c3a10-0009-4000-8000-000000000001"), System.Runtime.InteropServices.CoClass(typeof(Point3dArrayClass))]
    public interface Point3dArray : IPoint3dArray
    {
        System.Collections.IEnumerator GetEnumerator();
    }
}
