/*
 * Builds steel parts through a shared Joint: rectangular plates from a centred outline, circular
 * plates as squares rounded by four fillets with an optional inner circular notch, grids of
 * rectangular notches on plates or beams, and countersunk hole settings for bolts. Initialise must
 * run before the plate and hole builders, because they reach the static m_Joint.
 * CreateCircularPlate builds on CreateRectangularPlate and appends its extra objects to the
 * caller's ResultObjects.
 */
using System;
using AstSTEELAUTOMATIONLib;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using DSCGEOMCOMLib;
using Point3d = DSCGEOMCOMLib.Point3d;
using CS3d = DSCGEOMCOMLib.CS3d;
using AugPolygon3d = DSCGEOMCOMLib.AugPolygon3d;
using static LantaVia.ConstructionHelpers;
using static LantaVia.ASFunctions;
using static AstSTEELAUTOMATIONLib.eClassType;

namespace LantaVia
{
	public sealed class CreateASObjects
	{
		/// <summary>
		/// Null until Initialise runs, so a builder called before then fails at the null-forgiving
		/// dereference.
		/// </summary>
		static Joint? m_Joint;

		public CreateASObjects()
		{
		}

		internal static void Initialise(Joint CurrentJoint)
		{
			m_Joint = CurrentJoint;
		}

		/// <summary>
		/// The outline is centred on the origin in the local XY plane, with Length along X and
		/// Width along Y, and is then mapped into TransformToCS; Length 200 and Width 100 give
		/// corners at (±100, ±50).
		/// </summary>
		public static Plate CreateRectangularPlate(Role PlateRole, double Width, double Length, double Thickness, CS3d TransformToCS)
		{
			Plate plate;
			try
			{
				var Plate3dPoly = new AugPolygon3d();
				Plate3dPoly.AppendVertex(ConstructPoint3d(Length / 2d, Width / 2d, 0d));
				Plate3dPoly.AppendVertex(ConstructPoint3d(Length / -2d, Width / 2d, 0d));
				Plate3dPoly.AppendVertex(ConstructPoint3d(Length / -2d, Width / -2d, 0d));
				Plate3dPoly.AppendVertex(ConstructPoint3d(Length / 2d, Width / -2d, 0d));
				Plate3dPoly.TransformBy(TransformToCS.Matrix3d);
				plate = m_Joint!.CreatePlatePoly(PlateRole, (AstSTEELAUTOMATIONLib.IAugPolygon3d)(object)Plate3dPoly, Thickness);
			}
			catch (Exception Ex)
			{
				throw Ex;
			}

			return plate;
		}

		/// <summary>
		/// A square of side 2·Radius gets a fillet of radius Radius on each corner, so the arcs
		/// meet at the side midpoints and form a circle; Radius 50 gives a 100 square with four
		/// fillets of 50. The notch and the fillets go into ResultObjects, and only the plate is
		/// returned.
		/// </summary>
		public static Plate CreateCircularPlate(Role PlateRole, double Radius, double Thickness, CS3d TransformToCS, ref AstObjectsArr ResultObjects, double InnerRadius = 0)
		{
			Plate plate;
			try
			{
				if (Radius <= 0)
				{
					throw new Exception("The radius must be > 0");
				}

				var Result = CreateRectangularPlate(PlateRole, Radius * 2d, Radius * 2d, Thickness, TransformToCS);

				// An InnerRadius of 0 or less means no hole is cut.
				if (InnerRadius > 0)
				{
					if (InnerRadius >= Radius)
					{
						throw new Exception("The inner radius must be less than the outer radius");
					}

					var InnerNotch = default(PlateContourNotch);
					var NotchRole = ConstructRole("Not_Visible", eClass_CONTOUR_NOTCH, true);
					InnerNotch = Result.addPlateCircularContourNotch(NotchRole, 0, (AstSTEELAUTOMATIONLib.IVector3d)(object)TransformToCS.ZAxis, (AstSTEELAUTOMATIONLib.IPoint3d)(object)TransformToCS.Origin, InnerRadius);
					ResultObjects.Add((IAstObject)InnerNotch);
				}

				ResultObjects.Add((IAstObject)Result.addFillet(Radius, eFilletTypes.eFilletType_ALLEN_KEY_TO_EXTERNAL_BORDER, 0));
				ResultObjects.Add((IAstObject)Result.addFillet(Radius, eFilletTypes.eFilletType_ALLEN_KEY_TO_EXTERNAL_BORDER, 1));
				ResultObjects.Add((IAstObject)Result.addFillet(Radius, eFilletTypes.eFilletType_ALLEN_KEY_TO_EXTERNAL_BORDER, 2));
				ResultObjects.Add((IAstObject)Result.addFillet(Radius, eFilletTypes.eFilletType_ALLEN_KEY_TO_EXTERNAL_BORDER, 3));

				plate = Result;
			}
			catch (Exception Ex)
			{
				throw Ex;
			}

			return plate;
		}

		public static AstObjectsArr CreateRectangularHoles(ref IAstObject Member, CS3d CurrentCS, double HoleLength, double HoleWidth, int NumberOfHolesInX, int NumberOfHolesInY, double PitchInX, double PitchInY)
		{
			if (NumberOfHolesInX < 1 || NumberOfHolesInY < 1)
			{
				throw new Exception("Invalid hole quantities passed to CreateRectangularHoles()");
			}

			if (HoleLength < 1 || HoleWidth < 1)
			{
				throw new Exception("Invalid hole sizes passed to CreateRectangularHoles()");
			}

			// Along any axis with more than one hole, the pitch must be at least the hole size.
			// The count-1 factor lets a single hole pass with any pitch, and a negative pitch is
			// accepted and runs the grid the other way.
			if (Math.Abs(PitchInX) * (NumberOfHolesInX - 1) < HoleLength * (NumberOfHolesInX - 1) || Math.Abs(PitchInY) * (NumberOfHolesInY - 1) < HoleWidth * (NumberOfHolesInY - 1))
			{
				throw new Exception("Invalid pitches passed to CreateRectangularHoles()");
			}

			if (Member.Type == eClass_SID_PROFILE || Member.Type == eClass_BEAM || Member.Type == eClass_PLATE || Member.Type == eClass_CIRCLE_PLATE || Member.Type == eClass_POLYBEAM)
			{
			}
			else
			{
				throw new Exception("Invalid Member type passed to CreateRectangularHoles()");
			}

			var HolesArray = m_Joint!.CreateObjectsArray();
			Role HoleRole;
			if (Member.Type == eClass_PLATE || Member.Type == eClass_CIRCLE_PLATE)
			{
				HoleRole = ConstructRole("Not_Visible", eClass_CONTOUR_NOTCH, false);
			}
			else
			{
				HoleRole = ConstructRole("Not_Visible", eClass_BEAM_MULTI_CONTOUR_NOTCH, false);
			}

			var Hole3dPoly = new AugPolygon3d();
			Hole3dPoly.AppendVertex(ConstructPoint3d(HoleLength / 2d, HoleWidth / 2d, 0d));
			Hole3dPoly.AppendVertex(ConstructPoint3d(HoleLength / -2d, HoleWidth / 2d, 0d));
			Hole3dPoly.AppendVertex(ConstructPoint3d(HoleLength / -2d, HoleWidth / -2d, 0d));
			Hole3dPoly.AppendVertex(ConstructPoint3d(HoleLength / 2d, HoleWidth / -2d, 0d));
			var CSHole = new CS3d();
			CSHole.Matrix3d = CurrentCS.Matrix3d;
			CSHole.Origin = CurrentCS.Origin;
			// Centres the grid on CurrentCS: 3 holes at pitch 50 shift the first hole by -50,
			// which gives holes at -50, 0 and 50.
			CSHole.TranslateCS(ConstructVector3d((NumberOfHolesInX - 1) * PitchInX / -2d, (NumberOfHolesInY - 1) * PitchInY / -2d, 0));
			for (int i = 1, loopTo = NumberOfHolesInX; i <= loopTo; i++)
			{
				for (int j = 1, loopTo1 = NumberOfHolesInY; j <= loopTo1; j++)
				{
					// The polygon is moved into place here and moved back with the inverse after
					// the notch is added, so it stays local and the shifts don't pile up on it.
					Hole3dPoly.TransformBy(CSHole.Matrix3d);
					if (Member.Type == eClass_PLATE || Member.Type == eClass_CIRCLE_PLATE)
					{
						// The notch method is looked up by name on Member at run time.
						HolesArray.Add((IAstObject)NewLateBinding.LateGet(Member, null, "addPlateContourNotch", new object[] { HoleRole, 0, Hole3dPoly }, null, null, null));
					}
					else
					{
						HolesArray.Add((IAstObject)NewLateBinding.LateGet(Member, null, "addBeamMultiContourNotch", new object[] { HoleRole, eBeamEnd.eBeamEnd_Bottom, Hole3dPoly }, null, null, null));
					}

					Hole3dPoly.TransformBy(CSHole.Matrix3d.Inverse);
					CSHole.TranslateCS(ConstructVector3d(0, PitchInY, 0));
				}

				CSHole.TranslateCS(ConstructVector3d(0, PitchInY * -NumberOfHolesInY, 0));
				CSHole.TranslateCS(ConstructVector3d(PitchInX, 0, 0));
			}

			return HolesArray;
		}

		/// <summary>
		/// Bolts whose norm is not CSK or CSK SCREW are left unchanged. Screw diameters 12, 16, 20
		/// and 24 (matched within 0.01) get fixed head sizes and depths. Any other diameter d gets
		/// head 2·d and depth 0.4·d, so d = 10 gives 20 and 4.
		/// </summary>
		public static void ChangeBoltHolesToCSK(ref Bolt thisBolt, ref IAstObject holesOn, Joint JointObj)
		{
			if (thisBolt.norm == "CSK" || thisBolt.norm == "CSK SCREW")
			{
				var CSKholeDef = JointObj.CreateBoltHoleParameter();
				CSKholeDef.HoleType = eHoleType.eHoleType_CSK;
				CSKholeDef.HoleAlpha_e = 90;
				if (Math.Abs(thisBolt.ScrewDiameter - 12d) < 0.01d)
				{
					CSKholeDef.HoleHeadDiameter = 24;
					CSKholeDef.HoleSunkDepth = 5;
				}
				else if (Math.Abs(thisBolt.ScrewDiameter - 16d) < 0.01d)
				{
					CSKholeDef.HoleHeadDiameter = 32;
					CSKholeDef.HoleSunkDepth = 7;
				}
				else if (Math.Abs(thisBolt.ScrewDiameter - 20d) < 0.01d)
				{
					CSKholeDef.HoleHeadDiameter = 45;
					CSKholeDef.HoleSunkDepth = 11.5d;
				}
				else if (Math.Abs(thisBolt.ScrewDiameter - 24d) < 0.01d)
				{
					CSKholeDef.HoleHeadDiameter = 48;
					CSKholeDef.HoleSunkDepth = 11;
				}
				else
				{
					CSKholeDef.HoleHeadDiameter = thisBolt.ScrewDiameter * 2d;
					CSKholeDef.HoleSunkDepth = thisBolt.ScrewDiameter * 0.4d;
				}

				thisBolt.ChangeHole(holesOn, CSKholeDef);
			}
		}
	}
}
