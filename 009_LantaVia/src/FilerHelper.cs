/*
 * Stores 3D points, vectors and coordinate systems in an IFiler. Each one is saved as a single
 * comma-separated string of invariant-culture numbers under a property name. Each Write method
 * builds the string, hands it to writeItem and returns null. The matching Read method reads the
 * item back by the same name and splits it on commas. It builds a new object only when the field
 * count matches (three for points and vectors, twelve for a coordinate system) and returns null
 * otherwise, so writer and reader must agree on both name and field order.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Globalization;

namespace LantaVia
{
    internal class FilerHelper
    {
        /// <summary>
        /// Writes x, y and z as one item; for example, the point (1.5, 0, -2) becomes "1.5,0,-2".
        /// The return value is always null.
        /// </summary>
        internal static object Write3dPoint(AstSTEELAUTOMATIONLib.IFiler pFiler, DSCGEOMCOMLib.Point3d Point, string PropertyName)
        {
            // Each coordinate is formatted with the invariant culture, so the decimal separator is
            // always a dot and never clashes with the comma between fields.
            pFiler.writeItem(Point.x.ToString(CultureInfo.InvariantCulture) + "," + Point.y.ToString(CultureInfo.InvariantCulture) + "," + Point.z.ToString(CultureInfo.InvariantCulture), PropertyName);
            return null;
        }

        /// <summary>
        /// Returns null when the stored string does not split into exactly three fields. A field
        /// that is not a number makes double.Parse throw instead.
        /// </summary>
        internal static DSCGEOMCOMLib.Point3d Read3dPoint(AstSTEELAUTOMATIONLib.IFiler pFiler, string PropertyName)
        {
            string tempString = Conversions.ToString(pFiler.readItem(PropertyName));
            DSCGEOMCOMLib.Point3d Point3d = null;
            var valueArray = tempString.Split(',');
            // UBound gives the highest index, so 2 means three fields; "1,2" gives 1 and falls
            // through to the null return.
            if (Information.UBound(valueArray, 1) == 2)
            {
                Point3d = new DSCGEOMCOMLib.Point3dClass();
                Point3d.Create(double.Parse(valueArray[0], CultureInfo.InvariantCulture), double.Parse(valueArray[1], CultureInfo.InvariantCulture), double.Parse(valueArray[2], CultureInfo.InvariantCulture));
                return Point3d;
            }
            else
            {
                return Point3d;
            }
        }

        /// <summary>
        /// Uses the same x,y,z layout as Write3dPoint, so Read3dVector parses it with the same
        /// three-field check.
        /// </summary>
        internal static object Write3dVector(AstSTEELAUTOMATIONLib.IFiler pFiler, DSCGEOMCOMLib.Vector3d Vector, string PropertyName)
        {
            pFiler.writeItem(Vector.x.ToString(CultureInfo.InvariantCulture) + "," + Vector.y.ToString(CultureInfo.InvariantCulture) + "," + Vector.z.ToString(CultureInfo.InvariantCulture), PropertyName);
            return null;
        }

        /// <summary>
        /// Mirrors Read3dPoint for vectors: a Vector3dClass is built only when exactly three fields
        /// are present, otherwise null is returned.
        /// </summary>
        internal static DSCGEOMCOMLib.Vector3d Read3dVector(AstSTEELAUTOMATIONLib.IFiler pFiler, string PropertyName)
        {
            string tempString = Conversions.ToString(pFiler.readItem(PropertyName));
            DSCGEOMCOMLib.Vector3d Vector3d = null;
            var valueArray = tempString.Split(',');
            if (Information.UBound(valueArray, 1) == 2)
            {
                Vector3d = new DSCGEOMCOMLib.Vector3dClass();
                Vector3d.Create(double.Parse(valueArray[0], CultureInfo.InvariantCulture), double.Parse(valueArray[1], CultureInfo.InvariantCulture), double.Parse(valueArray[2], CultureInfo.InvariantCulture));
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
            // The layout order is origin, X axis, Y axis, Z axis, each as x,y,z, giving twelve
            // fields; ReadCS3d relies on this exact order.
            tempString = CS.Origin.x.ToString(CultureInfo.InvariantCulture) + "," + CS.Origin.y.ToString(CultureInfo.InvariantCulture) + "," + CS.Origin.z.ToString(CultureInfo.InvariantCulture) + ",";
            tempString = tempString + CS.XAxis.x.ToString(CultureInfo.InvariantCulture) + "," + CS.XAxis.y.ToString(CultureInfo.InvariantCulture) + "," + CS.XAxis.z.ToString(CultureInfo.InvariantCulture) + ",";
            tempString = tempString + CS.YAxis.x.ToString(CultureInfo.InvariantCulture) + "," + CS.YAxis.y.ToString(CultureInfo.InvariantCulture) + "," + CS.YAxis.z.ToString(CultureInfo.InvariantCulture) + ",";
            tempString = tempString + CS.ZAxis.x.ToString(CultureInfo.InvariantCulture) + "," + CS.ZAxis.y.ToString(CultureInfo.InvariantCulture) + "," + CS.ZAxis.z.ToString(CultureInfo.InvariantCulture);
            // Only the last group has no trailing comma, so the string splits into exactly twelve
            // parts.
            pFiler.writeItem(tempString, PropertyName);
            return null;
        }

        internal static DSCGEOMCOMLib.CS3d ReadCS3d(AstSTEELAUTOMATIONLib.IFiler pFiler, string PropertyName)
        {
            string tempString = Conversions.ToString(pFiler.readItem(PropertyName));
            DSCGEOMCOMLib.CS3d CS3d = null;
            var valueArray = tempString.Split(',');
            // UBound 11 means twelve fields: indices 0-2 are the origin, 3-5 the X axis, 6-8 the Y
            // axis and 9-11 the Z axis.
            if (Information.UBound(valueArray, 1) == 11)
            {
                CS3d = new DSCGEOMCOMLib.CS3dClass();
                // Components are set one by one through the Origin and axis properties of the new
                // object, in the same index order the writer used.
                CS3d.Origin.x = double.Parse(valueArray[0], CultureInfo.InvariantCulture);
                CS3d.Origin.y = double.Parse(valueArray[1], CultureInfo.InvariantCulture);
                CS3d.Origin.z = double.Parse(valueArray[2], CultureInfo.InvariantCulture);
                CS3d.XAxis.x = double.Parse(valueArray[3], CultureInfo.InvariantCulture);
                CS3d.XAxis.y = double.Parse(valueArray[4], CultureInfo.InvariantCulture);
                CS3d.XAxis.z = double.Parse(valueArray[5], CultureInfo.InvariantCulture);
                CS3d.YAxis.x = double.Parse(valueArray[6], CultureInfo.InvariantCulture);
                CS3d.YAxis.y = double.Parse(valueArray[7], CultureInfo.InvariantCulture);
                CS3d.YAxis.z = double.Parse(valueArray[8], CultureInfo.InvariantCulture);
                CS3d.ZAxis.x = double.Parse(valueArray[9], CultureInfo.InvariantCulture);
                CS3d.ZAxis.y = double.Parse(valueArray[10], CultureInfo.InvariantCulture);
                CS3d.ZAxis.z = double.Parse(valueArray[11], CultureInfo.InvariantCulture);
                return CS3d;
            }
            else
            {
                return CS3d;
            }
        }
    }
}
