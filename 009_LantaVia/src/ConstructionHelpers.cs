/*
 * Builds geometry values (points, vectors, line segments, lines) and joint roles for a host
 * automation library. The geometry builders are independent: each one creates a new library object
 * and fills it from coordinates or from another object. Role creation depends on shared static
 * state, so Initialise must store a joint before any ConstructRole overload runs. The base
 * ConstructRole creates the role and can mark a fixed set of attribute codes editable. The longer
 * overloads call it first and then apply one extra flag to each attribute code passed in.
 */
namespace LantaVia
{

	using DSCGEOMCOMLib;
	using AstSTEELAUTOMATIONLib;

	using Microsoft.VisualBasic;
	using Microsoft.VisualBasic.CompilerServices;
	using System;

	public class ConstructionHelpers
	{

		/// <summary>
		/// Flag values passed to set_Attribute: 0 leaves an attribute read-only and 1 lets it be
		/// edited.
		/// </summary>
		private const int ATTRIBUTE_READ_ONLY = 0;
		private const int ATTRIBUTE_ALLOW_EDIT = 1;

		// Attribute codes set when a role is created with all attributes editable, in the order they are applied.
		private static readonly int[] RoleAttributeCodes = {
			220, 226, 228, 222, 224, 227, 225, 223, 221,
			12, 18, 2, 0, 23, 20, 22, 4, 7, 1, 24, 31, 32, 29, 30, 19, 14, 15, 9, 10, 11, 16, 13, 21, 3, 6, 27, 28, 25, 26, 17, 35, 34, 33,
			219, 217, 212, 215, 218, 214, 216, 213, 210, 211, 209,
			195, 201, 197, 199, 187, 194, 190, 191, 188, 192, 203, 204, 202, 189, 196, 200, 198, 205, 193,
			177, 178,
			63, 54, 52, 65, 47, 50, 67, 57, 60, 53, 76, 77, 74, 75, 64, 69, 46, 49, 51, 62, 66, 56, 58, 72, 73, 70, 71, 45, 61, 68, 48,
			163, 161, 156, 159, 162, 158, 160, 157, 169, 164, 167, 170, 166, 168, 165, 171, 173, 172, 176, 174, 175,
			236, 241, 230, 235, 238, 232, 234, 229, 249, 250, 247, 248, 237, 239, 242, 231, 233, 245, 246, 243, 244, 240,
			284, 283, 275, 276, 277, 278, 279, 280, 281, 274, 273, 282, 272, 271, 270,
			258, 262, 263, 264, 265, 266, 267, 268, 261, 260, 269,
			252, 257, 254, 255, 256, 259, 253,
			181, 182, 179, 180, 183, 184, 185, 186
		};

		// Attribute codes among the above that stay read-only.
		private static readonly int[] ReadOnlyRoleAttributeCodes = { 16, 198, 62, 45, 239 };

		/// <summary>
		/// Static state shared by every ConstructRole overload; it holds whichever joint Initialise
		/// received last, and is null until Initialise is called.
		/// </summary>
		private static Joint m_Joint;

		/// <summary>
		/// Call this before any ConstructRole overload, because those overloads call CreateRole on
		/// the stored joint, which throws a NullReferenceException while it is still null.
		/// </summary>
		internal static void Initialise(Joint JointObject)
		{
			m_Joint = JointObject;
		}

		/// <summary>
		/// Each call returns a new Point3d filled through Create, so callers can change it freely.
		/// </summary>
		public static DSCGEOMCOMLib.Point3d ConstructPoint3d(double X, double Y, double Z)
		{
			DSCGEOMCOMLib.Point3d P = new DSCGEOMCOMLib.Point3d();
			P.Create(X, Y, Z);

			return P;
		}
		/// <summary>
		/// Returns a new Point3d initialised from SourcePoint through setFrom, rather than handing
		/// back SourcePoint itself.
		/// </summary>
		public static DSCGEOMCOMLib.Point3d ConstructPoint3d(DSCGEOMCOMLib.Point3d SourcePoint)
		{
			DSCGEOMCOMLib.Point3d P = new DSCGEOMCOMLib.Point3d();
			P.setFrom(SourcePoint);

			return P;
		}

		/// <summary>
		/// Each read builds a new unit vector through ConstructVector3d, so changing a returned
		/// axis does not affect later reads; YAxis and ZAxis work the same way.
		/// </summary>
		public static DSCGEOMCOMLib.Vector3d XAxis
		{
			get
			{
				return ConstructVector3d(1, 0, 0);
			}
		}
		public static DSCGEOMCOMLib.Vector3d YAxis
		{
			get
			{
				return ConstructVector3d(0, 1, 0);
			}
		}
		public static DSCGEOMCOMLib.Vector3d ZAxis
		{
			get
			{
				return ConstructVector3d(0, 0, 1);
			}
		}

		/// <summary>
		/// Returns a new Vector3d filled through Create; the axis properties depend on this to give
		/// a new instance on each read.
		/// </summary>
		public static DSCGEOMCOMLib.Vector3d ConstructVector3d(double X, double Y, double Z)
		{
			DSCGEOMCOMLib.Vector3d V = new DSCGEOMCOMLib.Vector3d();
			V.Create(X, Y, Z);

			return V;
		}
		/// <summary>
		/// Returns a new Vector3d initialised from SourceVector through setFrom, rather than
		/// returning SourceVector itself.
		/// </summary>
		public static DSCGEOMCOMLib.Vector3d ConstructVector3d(DSCGEOMCOMLib.Vector3d SourceVector)
		{
			DSCGEOMCOMLib.Vector3d V = new DSCGEOMCOMLib.Vector3d();
			V.setFrom(SourceVector);

			return V;
		}

		public static DSCGEOMCOMLib.LineSeg3d ConstructLineSeg3d(DSCGEOMCOMLib.Point3d StartPoint, DSCGEOMCOMLib.Point3d EndPoint)
		{
			DSCGEOMCOMLib.LineSeg3d L = new DSCGEOMCOMLib.LineSeg3d();
			// CreateFromPoints_2 is called by name through late binding, so a misspelt name or
			// wrong argument types only fails at run time. The bool array asks for both arguments
			// to be copied back, but the argument array is built inline, so any copied-back values
			// are not visible to the caller; the final true discards the call's return value.
			NewLateBinding.LateCall(L, null, "CreateFromPoints_2", new object[] {
				StartPoint,
				EndPoint
			}, null, null, new bool[] {
				true,
				true
			}, true);
			return L;
		}

		/// <summary>
		/// Unlike ConstructLineSeg3d, this uses an early-bound CreateFromPoints call, so the
		/// compiler checks the call.
		/// </summary>
		public static DSCGEOMCOMLib.Line3d ConstructLine3d(DSCGEOMCOMLib.Point3d StartPoint, DSCGEOMCOMLib.Point3d EndPoint)
		{
			DSCGEOMCOMLib.Line3d L = new DSCGEOMCOMLib.Line3d();
			L.CreateFromPoints(StartPoint, EndPoint);

			return L;
		}

		/// <summary>
		/// Creates a role named RoleName on the stored joint and sets its class type. When
		/// AllEditable is false, no attribute flags are set here.
		/// </summary>
		public static AstSTEELAUTOMATIONLib.Role ConstructRole(string RoleName, eClassType ClassType, bool AllEditable)
		{

			Role R = ((AstSTEELAUTOMATIONLib.IJoint)m_Joint).CreateRole(RoleName);
			((AstSTEELAUTOMATIONLib.IRole)R).ClassType = ClassType;

			if (AllEditable)
			{
				// Codes are applied in array order. Each code is set to allow edit unless it also
				// appears in ReadOnlyRoleAttributeCodes.
				foreach (int AttributeCode in RoleAttributeCodes)
				{
					// Array.IndexOf does a linear search and returns -1 when the code is absent.
					// For example, code 12 gives -1 and becomes ATTRIBUTE_ALLOW_EDIT, while code
					// 16 is found and becomes ATTRIBUTE_READ_ONLY.
					int Flag = Array.IndexOf(ReadOnlyRoleAttributeCodes, AttributeCode) >= 0 ? ATTRIBUTE_READ_ONLY : ATTRIBUTE_ALLOW_EDIT;
					((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute((eAttributeCodes)AttributeCode, Flag);
				}
			}

			return R;

		}
		/// <summary>
		/// Runs the base overload, then sets Attribute1 to the opposite of AllEditable. With
		/// AllEditable true, Attribute1 becomes read-only after the loop, and this later write
		/// replaces any allow-edit flag the loop set. With AllEditable false, Attribute1 becomes
		/// the only attribute this call marks editable.
		/// </summary>
		public static AstSTEELAUTOMATIONLib.Role ConstructRole(string RoleName, eClassType ClassType, bool AllEditable, eAttributeCodes Attribute1)
		{

			int EditFlag;
			AstSTEELAUTOMATIONLib.Role R = ConstructRole(RoleName, ClassType, AllEditable);

			// Interaction.IIf evaluates both arguments and returns an object, which is why
			// Conversions.ToInteger is needed. True gives 0 and false gives 1.
			EditFlag = Conversions.ToInteger(Interaction.IIf(AllEditable, ATTRIBUTE_READ_ONLY, ATTRIBUTE_ALLOW_EDIT));

			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute1, EditFlag);

			return R;

		}
		/// <summary>
		/// Same steps as the one-attribute overload, applied to two codes in parameter order. If
		/// both are the same code, the second write repeats the same flag.
		/// </summary>
		public static AstSTEELAUTOMATIONLib.Role ConstructRole(string RoleName, eClassType ClassType, bool AllEditable, eAttributeCodes Attribute1, eAttributeCodes Attribute2)
		{

			int EditFlag;
			AstSTEELAUTOMATIONLib.Role R = ConstructRole(RoleName, ClassType, AllEditable);

			EditFlag = Conversions.ToInteger(Interaction.IIf(AllEditable, ATTRIBUTE_READ_ONLY, ATTRIBUTE_ALLOW_EDIT));

			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute1, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute2, EditFlag);

			return R;

		}
		/// <summary>
		/// Three-code form: every listed code gets the same inverted flag after the base role is
		/// built.
		/// </summary>
		public static AstSTEELAUTOMATIONLib.Role ConstructRole(string RoleName, eClassType ClassType, bool AllEditable, eAttributeCodes Attribute1, eAttributeCodes Attribute2, eAttributeCodes Attribute3)
		{

			int EditFlag;
			AstSTEELAUTOMATIONLib.Role R = ConstructRole(RoleName, ClassType, AllEditable);

			EditFlag = Conversions.ToInteger(Interaction.IIf(AllEditable, ATTRIBUTE_READ_ONLY, ATTRIBUTE_ALLOW_EDIT));

			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute1, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute2, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute3, EditFlag);

			return R;

		}
		/// <summary>
		/// Four-code form; the base overload's attribute loop must run first so that these writes
		/// take precedence over it.
		/// </summary>
		public static AstSTEELAUTOMATIONLib.Role ConstructRole(string RoleName, eClassType ClassType, bool AllEditable, eAttributeCodes Attribute1, eAttributeCodes Attribute2, eAttributeCodes Attribute3, eAttributeCodes Attribute4)
		{

			int EditFlag;
			AstSTEELAUTOMATIONLib.Role R = ConstructRole(RoleName, ClassType, AllEditable);

			EditFlag = Conversions.ToInteger(Interaction.IIf(AllEditable, ATTRIBUTE_READ_ONLY, ATTRIBUTE_ALLOW_EDIT));

			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute1, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute2, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute3, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute4, EditFlag);

			return R;

		}
		/// <summary>
		/// Five-code form, following the same pattern: create the role, compute one flag, then
		/// apply it to each code.
		/// </summary>
		public static AstSTEELAUTOMATIONLib.Role ConstructRole(string RoleName, eClassType ClassType, bool AllEditable, eAttributeCodes Attribute1, eAttributeCodes Attribute2, eAttributeCodes Attribute3, eAttributeCodes Attribute4, eAttributeCodes Attribute5)
		{

			int EditFlag;
			AstSTEELAUTOMATIONLib.Role R = ConstructRole(RoleName, ClassType, AllEditable);

			EditFlag = Conversions.ToInteger(Interaction.IIf(AllEditable, ATTRIBUTE_READ_ONLY, ATTRIBUTE_ALLOW_EDIT));

			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute1, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute2, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute3, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute4, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute5, EditFlag);

			return R;

		}
		/// <summary>
		/// Six-code form; EditFlag is computed once and shared by all six writes.
		/// </summary>
		public static AstSTEELAUTOMATIONLib.Role ConstructRole(string RoleName, eClassType ClassType, bool AllEditable, eAttributeCodes Attribute1, eAttributeCodes Attribute2, eAttributeCodes Attribute3, eAttributeCodes Attribute4, eAttributeCodes Attribute5, eAttributeCodes Attribute6)
		{

			int EditFlag;
			AstSTEELAUTOMATIONLib.Role R = ConstructRole(RoleName, ClassType, AllEditable);

			EditFlag = Conversions.ToInteger(Interaction.IIf(AllEditable, ATTRIBUTE_READ_ONLY, ATTRIBUTE_ALLOW_EDIT));

			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute1, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute2, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute3, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute4, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute5, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute6, EditFlag);

			return R;

		}
		/// <summary>
		/// Seven-code form with the same order: base role, then a single flag applied to Attribute1
		/// through Attribute7.
		/// </summary>
		public static AstSTEELAUTOMATIONLib.Role ConstructRole(string RoleName, eClassType ClassType, bool AllEditable, eAttributeCodes Attribute1, eAttributeCodes Attribute2, eAttributeCodes Attribute3, eAttributeCodes Attribute4, eAttributeCodes Attribute5, eAttributeCodes Attribute6, eAttributeCodes Attribute7)
		{

			int EditFlag;
			AstSTEELAUTOMATIONLib.Role R = ConstructRole(RoleName, ClassType, AllEditable);

			EditFlag = Conversions.ToInteger(Interaction.IIf(AllEditable, ATTRIBUTE_READ_ONLY, ATTRIBUTE_ALLOW_EDIT));

			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute1, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute2, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute3, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute4, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute5, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute6, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute7, EditFlag);

			return R;

		}
		/// <summary>
		/// Eight-code form. With AllEditable true, the eight codes become read-only on top of the
		/// five codes the base overload already keeps read-only.
		/// </summary>
		public static AstSTEELAUTOMATIONLib.Role ConstructRole(string RoleName, eClassType ClassType, bool AllEditable, eAttributeCodes Attribute1, eAttributeCodes Attribute2, eAttributeCodes Attribute3, eAttributeCodes Attribute4, eAttributeCodes Attribute5, eAttributeCodes Attribute6, eAttributeCodes Attribute7, eAttributeCodes Attribute8)
		{

			int EditFlag;
			AstSTEELAUTOMATIONLib.Role R = ConstructRole(RoleName, ClassType, AllEditable);

			EditFlag = Conversions.ToInteger(Interaction.IIf(AllEditable, ATTRIBUTE_READ_ONLY, ATTRIBUTE_ALLOW_EDIT));

			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute1, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute2, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute3, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute4, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute5, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute6, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute7, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute8, EditFlag);
			
			return R;

		}
		/// <summary>
		/// Nine-code form; the codes are applied in parameter order after the base overload
		/// returns.
		/// </summary>
		public static AstSTEELAUTOMATIONLib.Role ConstructRole(string RoleName, eClassType ClassType, bool AllEditable, eAttributeCodes Attribute1, eAttributeCodes Attribute2, eAttributeCodes Attribute3, eAttributeCodes Attribute4, eAttributeCodes Attribute5, eAttributeCodes Attribute6, eAttributeCodes Attribute7, eAttributeCodes Attribute8, eAttributeCodes Attribute9)
		{

			int EditFlag;
			AstSTEELAUTOMATIONLib.Role R = ConstructRole(RoleName, ClassType, AllEditable);

			EditFlag = Conversions.ToInteger(Interaction.IIf(AllEditable, ATTRIBUTE_READ_ONLY, ATTRIBUTE_ALLOW_EDIT));

			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute1, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute2, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute3, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute4, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute5, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute6, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute7, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute8, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute9, EditFlag);

			return R;

		}
		/// <summary>
		/// Ten-code form, the longest overload. Callers needing more codes would have to make
		/// further set_Attribute calls on the returned role.
		/// </summary>
		public static AstSTEELAUTOMATIONLib.Role ConstructRole(string RoleName, eClassType ClassType, bool AllEditable, eAttributeCodes Attribute1, eAttributeCodes Attribute2, eAttributeCodes Attribute3, eAttributeCodes Attribute4, eAttributeCodes Attribute5, eAttributeCodes Attribute6, eAttributeCodes Attribute7, eAttributeCodes Attribute8, eAttributeCodes Attribute9, eAttributeCodes Attribute10)
		{

			int EditFlag;
			AstSTEELAUTOMATIONLib.Role R = ConstructRole(RoleName, ClassType, AllEditable);

			EditFlag = Conversions.ToInteger(Interaction.IIf(AllEditable, ATTRIBUTE_READ_ONLY, ATTRIBUTE_ALLOW_EDIT));

			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute1, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute2, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute3, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute4, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute5, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute6, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute7, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute8, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute9, EditFlag);
			((AstSTEELAUTOMATIONLib.IRole)R).set_Attribute(Attribute10, EditFlag);
			
			// The returned role is the one created on the stored joint, with every flag from this
			// call already applied.
			return R;

		}

	}
}
