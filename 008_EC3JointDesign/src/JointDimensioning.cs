using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using System.Collections;

namespace EC3JointDesign
{
  /// <summary>
  /// comparer of IPoint3d object
  /// </summary>
  class IPoint3dComparer : IComparer<IPoint3d>, IEqualityComparer<IPoint3d>
    {
      public int Compare(IPoint3d pt1, IPoint3d pt2)
      {
        if (Utils.Equals(pt1.x, pt2.x) && Utils.Equals(pt1.y, pt2.y) && Utils.Equals(pt1.z, pt2.z))
        {
          return 0;
        }
        if (!Utils.Equals(pt1.x, pt2.x))
        {
          return pt1.x.CompareTo(pt2.x);
        }
        if (!Utils.Equals(pt1.y, pt2.y))
        {
          return pt1.y.CompareTo(pt2.y);
        }
        return pt1.z.CompareTo(pt2.z);
      }

      public bool Equals(IPoint3d pt1, IPoint3d pt2)
      {
        if (Utils.Equals(pt1.x, pt2.x) && Utils.Equals(pt1.y, pt2.y) && Utils.Equals(pt1.z, pt2.z))
        {
          return true;
        }
        return false;
      }

      /// <summary>
      /// A constant hash puts every point in one bucket, so hashed lookups fall back to Equals on
      /// each entry; this keeps hashing consistent with the tolerant Equals.
      /// </summary>
      public int GetHashCode(IPoint3d obj)
      {
        return 0;
      }

    }
  /// <summary>
  /// comparer of double type 
  /// </summary>
  class DoubleComparer : IComparer<double>
    {
      private eSortType m_SortType;

      public DoubleComparer(eSortType sortType)
      {
          m_SortType = sortType;
      }

      /// <summary>
      /// kDescending reverses the comparison; any other sort type sorts in ascending order.
      /// </summary>
      public int Compare(double x, double y)
      {
          if (m_SortType == eSortType.kDescending)
          {
              return y.CompareTo(x);
          }
          else
          {
              return x.CompareTo(y);
          }
      }
    }

  #region TRIPLE GUSSET DESIGN PROPERTY BAG
  /// <summary>
  /// The main purpose of this structure is to sort
  /// a list without knowledge of a key (in our case, there is no explicit key)
  /// </summary>
  struct PolygonData 
  {
      /// <summary>
      /// Area is derived each time as width times height, so a 200 by 300 polygon gives 60000.
      /// </summary>
      public double Area
      {
          get
          {
              return dWidth * dHeight;
          }
      }
      /// <summary>
      /// the width of the polygon
      /// </summary>
      public double dWidth;
      /// <summary>
      /// the height of the polygon
      /// </summary>
      public double dHeight;
      /// <summary>
      /// the geometric center of the polygon
      /// </summary>
      public IPoint3d ptGravity;
  }
  /// <summary>
  /// class to get a vertice point of the outline of a polygon
  /// and to get the adjacent angle of the polygon for this vertice
  /// </summary>
  class VertDataComparer : IComparer
  {
    public int Compare(object x, object y)
    {
        //retrieving data of the first vertice
        VertData vx = (VertData)x;
        //retrieving data of the second vertice
        VertData vy = (VertData)y;
        //is the first vertice is the same to the second vertice, return 0
        if (vx.pt == vy.pt)
        {
            return 0;
        }
        else
        {
            if (vx.pt.x < vy.pt.x)
            {
                return -1;
            }
            //return 1 if first vertice lies further along x, 0 if level with the second vertice
            return vx.pt.x.CompareTo(vy.pt.x);
        }
    }
  }
  /// <summary>
  /// class to get the height of an edge of the polygon
  /// and to get the adjacent angle of the polygon for this vertice
  /// </summary>
  class EdgesDataComparer : IComparer
  {
    public int Compare(object x, object y)
    {
        //retrieving the height of an edge
        // of the first vertice for which we get the initial coordinate (x,y)
        EdgeHeight vx = (EdgeHeight)x;
        //retrieving the height of an edge
        // of the second vertice for which we get the initial coordinate (x,y)
        EdgeHeight vy = (EdgeHeight)y;
        // Exact equality with no tolerance: heights differing only by rounding sort as distinct.
        if (Double.Equals(vx.dHeight, vy.dHeight))
        {
            return 0;
        }
        else
        {
            if (vx.dHeight < vy.dHeight)
            {
                return -1;
            }
            //return 1 if the height of the edge of the first vertice is greater
            // than the height of the second vertice
            return 1;
        }
    }
  }
  #endregion

}
