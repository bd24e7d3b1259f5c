using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;

namespace LantaVia
{
    internal class FilerHelper
    {
        internal static object Write3dPoint(AstSTEELAUTOMATIONLib.IFiler pFiler, DSCGEOMCOMLib.Point3d Point, string PropertyName)
        {
            // Each coordinate is formatted with the current culture, so a locale whose decimal
            // separator is a comma adds extra commas and Read3dPoint then rejects the text.
            pFiler.writeItem(Point.x.ToString() + "," + Point.y.ToString() + "," + Point.z.ToString(), PropertyName);
            return null;
        }

        internal static DSCGEOMCOMLib.Point3d Read3dPoint(AstSTEELAUTOMATIONLib.IFiler pFiler, string PropertyName)
        {
            string tempString = Conversions.ToString(pFiler.readItem(PropertyName));
            DSCGEOMCOMLib.Point3d Point3d = null;
            var valueArray = tempString.Split(',');
            // UBound of 2 means exactly three fields; any other count, including an empty stored
            // value, gives null instead of an exception.
            if (Information.UBound(valueArray, 1) == 2)
            {
                Point3d = new DSCGEOMCOMLib.Point3dClass();
                Point3d.Create(Conversions.ToDouble(valueArray[0]), Conversions.ToDouble(valueArray[1]), Conversions.ToDouble(valueArray[2]));
                return Point3d;
            }
            else
            {
                return Point3d;
            }
        }

        internal static object Write3dVector(AstSTEELAUTOMATIONLib.IFiler pFiler, DSCGEOMCOMLib.Vector3d Vector, string PropertyName)
        {
            // Same text layout as Write3dPoint, so Read3dVector accepts what this writes.
            pFiler.writeItem(Vector.x.ToString() + "," + Vector.y.ToString() + "," + Vector.z.ToString(), PropertyName);
            return null;
        }

        internal static DSCGEOMCOMLib.Vector3d Read3dVector(AstSTEELAUTOMATIONLib.IFiler pFiler, string PropertyName)
        {
            string tempString = Conversions.ToString(pFiler.readItem(PropertyName));
            DSCGEOMCOMLib.Vector3d Vector3d = null;
            var valueArray = tempString.Split(',');
            // Only exactly three fields give a vector; otherwise null is returned.
            if (Information.UBound(valueArray, 1) == 2)
            {
                Vector3d = new DSCGEOMCOMLib.Vector3dClass();
                Vector3d.Create(Conversions.ToDouble(valueArray[0]), Conversions.ToDouble(valueArray[1]), Conversions.ToDouble(valueArray[2]));
                return Vector3d;
            }
            else
            {
                return Vector3d;
            }
        }

        internal static object WriteCS3d(AstSTEELAUTOMATIONLib.IFiler pFiler, DSCGEOMCOMLib.CS3d CS, string PropertyName)
        {
            string tempString;
            // Field order is origin, X axis, Y axis, Z axis, three values each, giving 12 fields;
            // ReadCS3d depends on this order.
            tempString = CS.Origin.x.ToString() + "," + CS.Origin.y.ToString() + "," + CS.Origin.z.ToString() + ",";
            tempString = tempString + CS.XAxis.x.ToString() + "," + CS.XAxis.y.ToString() + "," + CS.XAxis.z.ToString() + ",";
            tempString = tempString + CS.YAxis.x.ToString() + "," + CS.YAxis.y.ToString() + "," + CS.YAxis.z.ToString() + ",";
            tempString = tempString + CS.ZAxis.x.ToString() + "," + CS.ZAxis.y.ToString() + "," + CS.ZAxis.z.ToString();
            pFiler.writeItem(tempString, PropertyName);
            return null;
        }

        internal static DSCGEOMCOMLib.CS3d ReadCS3d(AstSTEELAUTOMATIONLib.IFiler pFiler, string PropertyName)
        {
            string tempString = Conversions.ToString(pFiler.readItem(PropertyName));
            DSCGEOMCOMLib.CS3d CS3d = null;
            var valueArray = tempString.Split(',');
            // UBound of 11 means 12 fields, e.g. "0,0,0,1,0,0,0,1,0,0,0,1"; any other count
            // returns null.
            if (Information.UBound(valueArray, 1) == 11)
            {
                CS3d = new DSCGEOMCOMLib.CS3dClass();
                // Fields 0-2 are the origin, 3-5 the X axis, 6-8 the Y axis and 9-11 the Z axis,
                // matching WriteCS3d.
                CS3d.Origin.x = Conversions.ToDouble(valueArray[0]);
                CS3d.Origin.y = Conversions.ToDouble(valueArray[1]);
                CS3d.Origin.z = Conversions.ToDouble(valueArray[2]);
                CS3d.XAxis.x = Conversions.ToDouble(valueArray[3]);
                CS3d.XAxis.y = Conversions.ToDouble(valueArray[4]);
                CS3d.XAxis.z = Conversions.ToDouble(valueArray[5]);
                CS3d.YAxis.x = Conversions.ToDouble(valueArray[6]);
                CS3d.YAxis.y = Conversions.ToDouble(valueArray[7]);
                CS3d.YAxis.z = Conversions.ToDouble(valueArray[8]);
                CS3d.ZAxis.x = Conversions.ToDouble(valueArray[9]);
                CS3d.ZAxis.y = Conversions.ToDouble(valueArray[10]);
                CS3d.ZAxis.z = Conversions.ToDouble(valueArray[11]);
                return CS3d;
            }
            else
            {
                return CS3d;
            }
        }
    }
}
