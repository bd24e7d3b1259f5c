/*
 * Represents a line as an origin point and a direction vector, each held in its own object made at
 * construction, and finds where that line meets a plane or a beam.
 */
using DSCGEOMCOMLib;
using AstSTEELAUTOMATIONLib;
using System;

namespace LantaVia
{
	public class Axis
	{

		#region Class-level declarations

		private Point3d m_Origin;
		private Vector3d m_Direction;

		#endregion
		public Axis()
		{
			m_Origin = new Point3dClass();
			m_Direction = new Vector3dClass();
		}
		public Axis(Vector3d vDirection, Point3d pOrigin)
		{
			m_Origin = new Point3dClass();
			m_Direction = new Vector3dClass();
			m_Direction.setFrom(vDirection);
			m_Origin.setFrom(pOrigin);
		}

		public Vector3d Direction
		{
			get
			{
				return m_Direction;
			}
		}

		public Point3d Origin
		{
			get
			{
				return m_Origin;
			}
		}

		public Point3d IntersectWithPlane(plane TargetPlane)
		{
			Point3d ReturnedPoint = new Point3dClass();
			ReturnedPoint.setFrom(Origin);
			// Project runs on a new point set from Origin, so the axis's own origin is not moved.
			ReturnedPoint.Project(TargetPlane, Direction);
			return ReturnedPoint;
		}

		/// <summary>
		/// Delegates to GeometryHelpers; by default the body context is the enum's default, the
		/// line is extended, and the search is not limited to its direction.
		/// </summary>
		public bool IntersectWithBeam(IBeam TargetBody, ref Point3d ResultPoint, AstSTEELAUTOMATIONLib.eBodyContext IntersectType = default(AstSTEELAUTOMATIONLib.eBodyContext), bool Extended = true, bool InThisDirection = false)
		{
			try {
				return GeometryHelpers.IntersectionOfAxisAndBody(Origin, Direction, TargetBody, ref ResultPoint, IntersectType, Extended, InThisDirection);
			} catch (Exception e) {
				Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(e);
				Exception ex = e;
				throw ex;
			}
		}
	}
}
