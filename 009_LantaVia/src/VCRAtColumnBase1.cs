/*
 * Reads a supporting column, its side rails and optional eaves beams from the joint's inputs,
 * builds a working coordinate system from the column and one rail, and checks every member against
 * a cold-rolled accessories table before anything else is done. Joint properties registered in
 * SupplyProperties tell CreateObjects how many left and right rails to expect and whether two
 * eaves beams follow them. CreateObjects fills the rail arrays and eaves beam fields, calls
 * CalculateCS to set m_SystemCS, then SideRailsValidation, which reads both and fills m_RailData.
 * Failed checks end in a COMException with code 999999 carrying a localized message.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using AstSTEELAUTOMATIONLib;
using System.Windows.Forms;
using DSCGEOMCOMLib;
using DSCODBCCOMLib;

namespace LantaVia
{
	/// <summary>
	/// Keeps the parsed inputs and table lookups in protected fields so subclasses can read them
	/// after CreateObjects; SideRailsValidation is virtual so a subclass can change the member
	/// checks.
	/// </summary>
	public class VCRAtColumnBase1 : ASRuleBase
	{


		protected AstObjectsArr m_SideRails;
		protected StraightBeam m_LeftEavesBeam;
		protected StraightBeam m_RightEavesBeam;
		protected AstObjectsArr m_ResultObjects;

		/// <summary>
		/// Created and filled only when IsEavesBeam is set, from the table row of the left eaves
		/// beam; its fields stay unset if that lookup finds no row.
		/// </summary>
		protected EavesBrace m_EavesBraceData;

		protected Bolt[] m_StrutFixingBolts;
		protected StraightBeam m_SupportingColumn;


		/// <summary>
		/// CreateObjects fills these in input order; SegregateTheLeftAndRightRails rebuilds both
		/// arrays from geometry instead.
		/// </summary>
		protected AstObjectsArr m_LeftSideRails;
		protected AstObjectsArr m_RightSideRails;

		protected long m_RailCount;
		/// <summary>
		/// Passed as the third search criterion in every accessories-table lookup and to the
		/// cold-rolled check in CalculateCS.
		/// </summary>
		protected string m_ManufacturerName;
		/// <summary>
		/// Set by SideRailsValidation from the row of the first member; gauge values may be
		/// overwritten later by a row whose key matches the profile hint.
		/// </summary>
		protected ColdRolledMember m_RailData;

		/// <summary>
		/// Set by CalculateCS: X along the chosen rail, Y along the column pointing upward, Z their
		/// cross product; SideRailsValidation builds its reference plane from it, so CalculateCS
		/// must run first.
		/// </summary>
		protected CS3d m_SystemCS;

		private bool m_AllowSelectingMixedSections;


		protected string ReferenceProfileHint { get; set; }


		protected bool AllowSelectingMixedSections
		{
			get
			{
				return m_AllowSelectingMixedSections;
			}
			set
			{
				m_AllowSelectingMixedSections = value;
			}
		}


		/// <summary>
		/// Persisted under the joint property key "SuppotingColumn", the one SupplyProperties
		/// registers for primary template matching.
		/// </summary>
		protected string ColumnName
		{
			get
			{
				return Conversions.ToString(this["SuppotingColumn"].Value);
			}
			set
			{
				this["SuppotingColumn"].Value = value;
			}
		}

		/// <summary>
		/// Stored as the integer 1 or 0; the getter returns true only when the stored value
		/// compares equal to 1, so any other number reads as false.
		/// </summary>
		protected bool IsEavesBeam
		{
			get
			{
				if (Operators.ConditionalCompareObjectEqual(this["IsEavesBeam"].Value, 1, false))
				{
					return true;
				}
				return false;
			}
			set
			{
				if (value)
				{
					this["IsEavesBeam"].Value = 1;
				}
				else
				{
					this["IsEavesBeam"].Value = 0;
				}
			}
		}

		/// <summary>
		/// Together with NumberOfRightRails this fixes where each input sits in
		/// ThisJoint.InputObjects, so both must match the order the inputs were supplied in.
		/// </summary>
		protected int NumberOfLeftRails
		{
			get
			{
				return Conversions.ToInteger(this["NumberOfLeftRails"].Value);
			}
			set
			{
				this["NumberOfLeftRails"].Value = value;
			}
		}

		protected int NumberOfRightRails
		{
			get
			{
				return Conversions.ToInteger(this["NumberOfRightRails"].Value);
			}
			set
			{
				this["NumberOfRightRails"].Value = value;
			}
		}

		public string TemplateType
		{
			get
			{
				return Conversions.ToString(this["Type"].Value);
			}
			set
			{
				this["Type"].Value = value;
			}
		}

		public string SideRailName
		{
			get
			{
				return Conversions.ToString(this["SideRail"].Value);
			}
			set
			{
				this["SideRail"].Value = value;
			}
		}




		/// <summary>
		/// Registers six properties saved with the joint; the column profile is the primary
		/// template match key and the side rail profile the secondary one, while the counts, eaves
		/// flag and type only carry state between runs.
		/// </summary>
		protected override void SupplyProperties()
		{
			base.SupplyProperties();

			JointPropertyList jointProperties = JointProperties;
			jointProperties.Add("SuppotingColumn", "", ePersistency.kSaveWithJoint, 1, null, false, false, eTemplateMatching.kPrimaryMatch);
			jointProperties.Add("SideRail", "", ePersistency.kSaveWithJoint, 1, null, false, false, eTemplateMatching.kSecondaryMatch);
			jointProperties.Add("IsEavesBeam", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
			jointProperties.Add("NumberOfLeftRails", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
			jointProperties.Add("NumberOfRightRails", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
			jointProperties.Add("Type", "", ePersistency.kSaveWithJoint, 1, null, false, false);

		}

		/// <summary>
		/// Splits the input list into column, left rails, right rails and optional eaves beams,
		/// records profile keys in the joint properties, then runs the geometry and table checks;
		/// any failure surfaces as an exception.
		/// </summary>
		public override void CreateObjects()
		{
			string validationMessage = "";
			try
			{

				base.CreateObjects();

				m_ResultObjects = ThisJoint.CreateObjectsArray();

				m_LeftSideRails = ThisJoint.CreateObjectsArray();
				m_RightSideRails = ThisJoint.CreateObjectsArray();


				// Input 0 is always the column; the cast fails if the first input is not a
				// straight beam.
				m_SupportingColumn = (StraightBeam)ThisJoint.InputObjects[0];

				int i = 0;
				int loopTo = NumberOfLeftRails;
				// Worked example: with 2 left and 3 right rails, inputs 1-2 go left, 3-5 go right,
				// and i ends at 6, so the eaves beams are read from inputs 6 and 7.
				for (i = 1; i <= loopTo; i++)
				{
					m_LeftSideRails.Add(ThisJoint.InputObjects[i]);
				}
				// The loop reuses i, which holds NumberOfLeftRails + 1 here, so the right rails
				// start immediately after the left ones.
				int loopTo1 = checked(NumberOfLeftRails + NumberOfRightRails);
				for (; i <= loopTo1; i++)
				{
					m_RightSideRails.Add(ThisJoint.InputObjects[i]);
				}

				if (IsEavesBeam)
				{
					m_LeftEavesBeam = (StraightBeam)ThisJoint.InputObjects[i];
					m_RightEavesBeam = (StraightBeam)ThisJoint.InputObjects[checked(i + 1)];
				}


				ColumnName = ((StraightBeam)m_SupportingColumn).getProfType().getKey();
				// Reads the first left rail, so at least one left rail is expected in the inputs.
				SideRailName = Conversions.ToString(((StraightBeam)m_LeftSideRails[0]).getProfType().getKey());
				// Stores the fixed text "Type" in the template type property.
				TemplateType = "Type";


				// Eaves beams are included here so CalculateCS may pick one of them when it finds
				// the first member passing the cold-rolled check.
				AstObjectsArr Members = ThisJoint.CreateObjectsArray();

				foreach (StraightBeam Member in m_LeftSideRails)
				{
					Members.Add(Member);
				}
				foreach (StraightBeam Member in m_RightSideRails)
				{
					Members.Add(Member);
				}
				if (IsEavesBeam)
				{
					Members.Add(m_LeftEavesBeam);
					Members.Add(m_RightEavesBeam);
				}

				// Must run before SideRailsValidation, which builds its reference plane from
				// m_SystemCS.
				CalculateCS(m_SupportingColumn, Members);


				// One table object is shared by the rail validation and the eaves lookup below,
				// with search criteria set again before each search.
				OdbcTable CRAccessories = new OdbcTableClass();
				CRAccessories.SetCurrent("UK_SPT_CR_Accessories");


				// Only the rails are validated as a list; the eaves beams are checked inside
				// SideRailsValidation through m_LeftEavesBeam and m_RightEavesBeam, which are
				// already set by this point.
				AstObjectsArr TempMembers = ThisJoint.CreateObjectsArray();
				foreach (StraightBeam Member in m_LeftSideRails)
				{
					TempMembers.Add(Member);
				}
				foreach (StraightBeam Member in m_RightSideRails)
				{
					TempMembers.Add(Member);
				}

				// Column 10 must hold 1 for a rail row and column 12 for an eaves beam row;
				// profile mixing is off and no hint is passed.
				SideRailsValidation(TempMembers, ref CRAccessories, 10, 12);

				string currSectioClassName = "";

				string currSectionName = "";
				string sectionClass = "";
				if (IsEavesBeam)
				{

					StraightBeam EavesBeam = m_LeftEavesBeam;
					m_EavesBraceData = new EavesBrace();
					((StraightBeam)EavesBeam).getProfType().getSectionClass(ref currSectioClassName, ref currSectionName, ref sectionClass);
					// The second out value of getSectionClass is replaced by the plain section
					// name, which is what column 2 is matched against.
					currSectioClassName = ((StraightBeam)EavesBeam).getProfType().getSectionName();
					CRAccessories.AddSearchCriteria(1, sectionClass);
					CRAccessories.AddSearchCriteria(2, currSectioClassName);
					CRAccessories.AddSearchCriteria(3, this.m_ManufacturerName);
					// Only the left eaves beam is looked up; the right one is assumed to share its
					// data.
					CRAccessories.AddSearchCriteria(12, 1);
					var Result = CRAccessories.Search();
					// A negative search result means no matching row; the message is kept and
					// thrown after this block instead of right away.
					if (Operators.ConditionalCompareObjectLess(Result, 0, false))
					{
						validationMessage = string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), ((StraightBeam)EavesBeam).getProfType().getSectionName());
					}
					else
					{
						// Columns 4 to 9 and 13 of the matched row fill the eaves brace data in
						// the order height, thickness, gauge line count, three gauge lines, key.
						this.m_EavesBraceData.EavesBeamHeight = Conversions.ToDouble(CRAccessories.GetAt(4));
						this.m_EavesBraceData.EavesBeamThickness = Conversions.ToDouble(CRAccessories.GetAt(5));
						this.m_EavesBraceData.EavesBeamGaugeLines = Conversions.ToDouble(CRAccessories.GetAt(6));
						this.m_EavesBraceData.EavesBeamGaugeLine1 = Conversions.ToDouble(CRAccessories.GetAt(7));
						this.m_EavesBraceData.EavesBeamGaugeLine2 = Conversions.ToDouble(CRAccessories.GetAt(8));
						this.m_EavesBraceData.EavesBeamGaugeLine3 = Conversions.ToDouble(CRAccessories.GetAt(9));
						this.m_EavesBraceData.KEY = Conversions.ToString(CRAccessories.GetAt(13));
					}


				}


				if (validationMessage.Length > 0)
				{
					throw new System.Runtime.InteropServices.COMException(validationMessage, 999999);
				}

			}

			catch (Exception ex)
			{
				throw ex;
			}
		}



		/// <summary>
		/// The result is kept in m_SystemCS for later steps. The reference rail is the first entry
		/// that passes the cold-rolled check for column 10 and the manufacturer; if none passes,
		/// the error names the section of the first entry.
		/// </summary>
		private CS3d CalculateCS(StraightBeam column, AstObjectsArr rails)
		{
			CS3d returnValue = default;
			CS3d columnCS = new CS3d();
			columnCS.setFrom((CS3d)(column.getSysCSMid()));

			StraightBeam Member = default;

			for (int i = 0, loopTo = Conversions.ToInteger(Operators.SubtractObject(rails.Count, 1)); i <= loopTo; i++)
			{
				if (RoofAntiSagBase1.ColdRolledMemberValidation((StraightBeam)rails[i], 10, this.m_ManufacturerName))
				{
					Member = (StraightBeam)rails[i];
					break;
				}
			}


			if (Member == null)
			{
				throw new System.Runtime.InteropServices.COMException(string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), ((StraightBeam)rails[0]).getProfType().getSectionName()), 999999);
			}

			// X Direction calculations
			Vector3d XDir = new Vector3d();
			Vector3d Temp = new Vector3d();


			// The column axis is flipped when it points down, so Y always has a non-negative z
			// component whichever end the column was drawn from.
			Temp.setFrom(columnCS.XAxis);
			if (Temp.z < 0)
				Temp.Multiply(-1);
			Temp.Normalize();
			XDir.setFrom((Vector3d)((StraightBeam)Member).getSysCSMid().XAxis);
			XDir.Normalize();
			// Worked example: rail X (1,0,0) and column axis (0,0,-1) flipped to (0,0,1) give Z =
			// (1,0,0) x (0,0,1) = (0,-1,0).
			Vector3d Normal = XDir.CrossProduct(Temp);
			Normal.Normalize();
			m_SystemCS = new CS3d();
			m_SystemCS.XAxis = XDir;
			m_SystemCS.YAxis = Temp;
			m_SystemCS.ZAxis = Normal;


			// Origin calculations for CS
			m_SystemCS.Origin = GeometryHelpers.CrossSectionCentre(column, eBeamEnd.kBegin);
			// The rail's mid point is expressed in the new system to find which side of the column
			// it lies on.
			Point3d tempPoint = new Point3d();
			tempPoint.setFrom((Point3d)Member.getSysCSMid().Origin);
			tempPoint.TransformBy(m_SystemCS.Matrix3d.Inverse);


			// There can be cases where the column is such that the
			// axis reverses so Z is < 0.  The preferred way to fix
			// this, if it happens, is to rotate the CS around the
			// length of the column.
			if (tempPoint.z < 0)
			{
				m_SystemCS.RotateCSAroundY(System.Math.PI);
			}

			// The origin is moved onto the plane through the rail's begin centre with normal Z, so
			// in the final system the rail lies at z = 0 and the origin stays in line with the
			// column's begin centre.
			plane rightSideRailPlane = new plane();
			Point3d pointOnPlane = GeometryHelpers.CrossSectionCentre(Member, eBeamEnd.kBegin);
			Vector3d normal = new Vector3d();
			normal.setFrom(m_SystemCS.ZAxis);
			rightSideRailPlane.CreateFromPointAndNormal(pointOnPlane, normal);
			pointOnPlane = GeometryHelpers.CrossSectionCentre(column, eBeamEnd.kBegin);
			pointOnPlane.orthoProject(rightSideRailPlane);
			m_SystemCS.Origin = pointOnPlane;



			return returnValue;

		}

		/// <summary>
		/// Sorts rails into left and right by their position relative to the column, then rebuilds
		/// both arrays level by level; returns without changes when either argument is null or
		/// fewer than two rails are given.
		/// </summary>
		private void SegregateTheLeftAndRightRails(StraightBeam column, AstObjectsArr rails)
		{

			if (column == null || rails == null) return;

			if (Operators.ConditionalCompareObjectLess(rails.Count, 2, false)) return;


			// Calculate the system coordinate system
			CalculateCS(column, rails);



			AstObjectsArr leftMembersTemp = ThisJoint.CreateObjectsArray();
			AstObjectsArr rightMembersTemp = ThisJoint.CreateObjectsArray();

			m_LeftSideRails = ThisJoint.CreateObjectsArray();
			m_RightSideRails = ThisJoint.CreateObjectsArray();

			Point3d p3MinTemp = new Point3d();
			Point3d p3MaxTemp = new Point3d();
			Point3d p3CGTemp = new Point3d();
			AstSTEELAUTOMATIONLib.IPoint3d minPoint;
			AstSTEELAUTOMATIONLib.IPoint3d maxPoint;
			AstSTEELAUTOMATIONLib.IPoint3d cgPoint;
			// Each rail goes to a side by the sign of its centre of gravity's x in the system
			// coordinates.
			foreach (StraightBeam Member in rails)
			{
				minPoint = (AstSTEELAUTOMATIONLib.IPoint3d)p3MinTemp;
				maxPoint = (AstSTEELAUTOMATIONLib.IPoint3d)p3MaxTemp;
				cgPoint = (AstSTEELAUTOMATIONLib.IPoint3d)p3CGTemp;
				((StraightBeam)Member).getPhysMinMaxPointOnSystemline(ref minPoint, ref maxPoint, ref cgPoint);
				p3CGTemp = (Point3d)cgPoint;
				p3MaxTemp = (Point3d)maxPoint;
				p3MinTemp = (Point3d)minPoint;

				Point3d p3CGCopyTemp = new Point3d();
				p3CGCopyTemp.setFrom(p3CGTemp);
				p3CGCopyTemp.TransformBy(m_SystemCS.Matrix3d.Inverse);
				if (p3CGCopyTemp.x < 0) //  To the left side of the column
				{
					leftMembersTemp.Add(Member);
				}
				else
				{
					rightMembersTemp.Add(Member);
				}
			}
			// Each side is sorted separately before the merge below, which relies on both lists
			// being in order.
			if (Operators.ConditionalCompareObjectGreater(leftMembersTemp.Count, 0, false))
			{
				SideAntiSagBase2.SortingRails(ref leftMembersTemp, this.m_ManufacturerName, ThisJoint);
			}
			if (Operators.ConditionalCompareObjectGreater(rightMembersTemp.Count, 0, false))
			{
				SideAntiSagBase2.SortingRails(ref rightMembersTemp, this.m_ManufacturerName, ThisJoint);
			}



			// sorting all the left and right rails in increasing order based on the distance from origin
			int leftPtr = 0, rightPtr = 0, leftIteratorLastIndex = 0, rightIteratorLastIndex = 0;
			bool isLeftExist = false, isRightExist = false;
			Point3d p3Min = new Point3d();
			Point3d p3Max = new Point3d();
			AstSTEELAUTOMATIONLib.IPoint3d refPoint;
			AstSTEELAUTOMATIONLib.IVector3d refVector;

			// i counts rails already used and grows by one per rail consumed. Worked example with
			// 2 left and 1 right rail on one level: the first pass pairs two rails and i becomes
			// 2; the second pass finds the right list empty, uses the left rail for both sides
			// with rightIteratorLastIndex -1, and i becomes 3, ending the loop.
			for (int i = 0, loopTo = Conversions.ToInteger(Operators.SubtractObject(rails.Count, 1)); i <= loopTo; i += checked(leftIteratorLastIndex + rightIteratorLastIndex))
			{
				StraightBeam rail = default;
				StraightBeam rail1 = default;
				leftIteratorLastIndex = 0;
				rightIteratorLastIndex = 0;
				if (Operators.ConditionalCompareObjectLess(leftPtr, leftMembersTemp.Count, false))
				{
					rail = (StraightBeam)leftMembersTemp[leftPtr];
					isLeftExist = true;
				}
				else
				{
					isLeftExist = false;
				}
				if (Operators.ConditionalCompareObjectLess(rightPtr, rightMembersTemp.Count, false))
				{
					rail1 = (StraightBeam)rightMembersTemp[rightPtr];
					isRightExist = true;
				}
				else
				{
					isRightExist = false;
				}
				// When one side is exhausted its slot is filled with the other side's rail, and
				// the -1 cancels that side's later increment, so i grows by one for the single
				// rail.
				if (!isLeftExist)
				{
					if (isRightExist)
					{
						rail = rail1;
						leftIteratorLastIndex = -1;
					}
				}
				if (!isRightExist)
				{
					if (isLeftExist)
					{
						rail1 = rail;
						rightIteratorLastIndex = -1;
					}
				}
				if (!isLeftExist && !isRightExist)
				{
					// ..No more elements..return
					return;
				}

				// We assume the rails from the start with same y values with respect
				// to system coordinate
				plane yLevelPlane = new plane();
				Vector3d ConnectivityNormal = new Vector3d();
				refPoint = (AstSTEELAUTOMATIONLib.IPoint3d)p3Min;
				refVector = (AstSTEELAUTOMATIONLib.IVector3d)ConnectivityNormal;
				rail.getRefAxisWCS(eProfRefAxis.kCenterAxisMinus, ref refPoint, ref refVector);
				ConnectivityNormal = (Vector3d)refVector;
				p3Min = (Point3d)refPoint;
				// The plane through the left rail's minus centre axis point, normal to Y, marks
				// its height level.
				yLevelPlane.CreateFromPointAndNormal(p3Min, m_SystemCS.YAxis);
				refPoint = (AstSTEELAUTOMATIONLib.IPoint3d)p3Max;
				refVector = (AstSTEELAUTOMATIONLib.IVector3d)ConnectivityNormal;
				rail1.getRefAxisWCS(eProfRefAxis.kCenterAxisMinus, ref refPoint, ref refVector);
				ConnectivityNormal = (Vector3d)refVector;
				p3Max = (Point3d)refPoint;
				// Rails whose reference points lie within tolerance 1 of the same level are
				// paired, and both pointers advance.
				if (yLevelPlane.PointIsOnPlaneTol(p3Max, 1))
				{
					m_LeftSideRails.Add(rail);
					m_RightSideRails.Add(rail1);
					leftPtr = checked(leftPtr + 1);
					rightPtr = checked(rightPtr + 1);
					leftIteratorLastIndex = checked(leftIteratorLastIndex + 1);
					rightIteratorLastIndex = checked(rightIteratorLastIndex + 1);
				}
				else
				{
					Point3d pointInNHLeftRailPlane = new Point3d();
					Point3d pointInNHRightRailPlane = new Point3d();
					pointInNHLeftRailPlane.setFrom(p3Min);
					pointInNHRightRailPlane.setFrom(p3Max);
					pointInNHLeftRailPlane.TransformBy(m_SystemCS.Matrix3d.Inverse);
					pointInNHRightRailPlane.TransformBy(m_SystemCS.Matrix3d.Inverse);
					// For rails on different levels, the lower one (smaller y in system
					// coordinates) goes into both arrays and only its side advances, so both
					// arrays keep the same length.
					if (pointInNHLeftRailPlane.y < pointInNHRightRailPlane.y)
					{
						m_LeftSideRails.Add(rail);
						m_RightSideRails.Add(rail);
						leftPtr = checked(leftPtr + 1);
						leftIteratorLastIndex = checked(leftIteratorLastIndex + 1);
					}
					else
					{
						m_LeftSideRails.Add(rail1);
						m_RightSideRails.Add(rail1);
						rightPtr = checked(rightPtr + 1);
						rightIteratorLastIndex = checked(rightIteratorLastIndex + 1);
					}
				}
			}
		}

		/// <summary>
		/// Checks each member's table row, section class, height, axis directions and position
		/// against the first member and a reference plane, then checks the eaves beams. Missing
		/// rows and, unless mixing is allowed, a section class differing from the first member's
		/// throw at once; the other problems are gathered into one message thrown at the end.
		/// </summary>
		protected virtual void SideRailsValidation(AstObjectsArr Members, ref OdbcTable MembersTable, int MemberExistColumnNumber, int EavesMemberExistColumnNumber, bool IsMixingProfiles = false, string ProfileHint = "")
		{
			string validationMessage = "";
			string temporaryStringVariable = GeneralHelpers.DatabaseUtilities.GetGUIString(83566);
			int nextMemberIndex = 1;
			StraightBeam member = (StraightBeam)Members[0];
			IProfType ProfileType = ((StraightBeam)member).getProfType();
			string SectionClass = "";
			string temporaryStringVariable2 = "";
			string temporaryStringVariable3 = null;
			ProfileType.getSectionClass(ref SectionClass, ref temporaryStringVariable2, ref temporaryStringVariable3);
			string SectionName = ((StraightBeam)member).getProfType().getSectionName();
			// Column 1 is matched against the third out value of getSectionClass, column 2 the
			// section name, column 3 the manufacturer, and the given existence column must hold 1.
			MembersTable.AddSearchCriteria(1, temporaryStringVariable3);
			MembersTable.AddSearchCriteria(2, SectionName);
			MembersTable.AddSearchCriteria(3, this.m_ManufacturerName);
			MembersTable.AddSearchCriteria(MemberExistColumnNumber, 1);
			var Result = MembersTable.Search();
			// If the first member has no row, the whole member loop is skipped and only this
			// message is thrown at the end.
			if (Operators.ConditionalCompareObjectLess(Result, 0, false))
			{
				validationMessage = string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), SectionName);
			}
			else
			{
				// The first member's column 4 value becomes the reference height that every later
				// member is compared with.
				double tempDoubleForODBC = Conversions.ToDouble(MembersTable.GetAt(4));
				MembersTable.SetCurrentKey(Result);
				this.m_RailData = new ColdRolledMember();
				this.m_RailData.Height = Conversions.ToDouble(MembersTable.GetAt(4));
				this.m_RailData.Thickness = Conversions.ToDouble(MembersTable.GetAt(5));
				this.m_RailData.GaugeLines = Conversions.ToInteger(MembersTable.GetAt(6));
				this.m_RailData.GaugeLine1 = Conversions.ToDouble(MembersTable.GetAt(7));
				this.m_RailData.GaugeLine2 = Conversions.ToDouble(MembersTable.GetAt(8));
				this.m_RailData.StandardKEY = MembersTable.GetAt(13);
				CS3d SupportingColumnCS = new CS3d();
				// Despite its name, this system is built from the first member's mirrored start
				// system and its end cross-section centre; axis checks compare each member with
				// it.
				SupportingColumnCS.Origin = GeometryHelpers.CrossSectionCentre(member, eBeamEnd.kEnd);
				CS3d tempCS = new CS3d();
				CS3d tempQ = new CS3d();
				tempQ = (CS3d)((StraightBeam)member).getSysCSStart();
				GeometryHelpers.SetMirrCS(member, ref tempQ);
				SupportingColumnCS.Matrix3d = tempQ.Matrix3d;
				Point3d PointOnPlane = new Point3d();
				Vector3d Normal = new Vector3d();
				plane Plane1 = new plane();
				PointOnPlane.setFrom(this.m_SystemCS.Origin);
				Normal.setFrom(this.m_SystemCS.ZAxis);
				Normal.Normalize();
				// The plane sits half the reference height along Z from the system origin; each
				// member's begin centre is moved half its own height along Z before the test, so
				// members of different heights pass when those offset points coincide with this
				// plane.
				Normal.Multiply(tempDoubleForODBC / 2);
				PointOnPlane.Add(Normal);
				Plane1.CreateFromPointAndNormal(PointOnPlane, Normal);
				tempCS = new CS3d();
				bool validationDBErrors = false;
				bool XAxisDimensionalCheck = false;
				bool XAxisDimensionalCheckPo = false;
				bool XAxisDimensionalCheckPo3 = false;
				nextMemberIndex = 1;
				Point3d OtherPointOnPlane = new Point3d();
				// nextMemberIndex is 1-based and names failing members in the message; a member
				// failing several checks is listed once per failed check.
				foreach (StraightBeam Member in Members)
				{
					IProfType ProfileType1 = ((StraightBeam)Member).getProfType();
					string temporaryStringVariable4 = "";
					string temporaryStringVariable5 = "";
					string temporaryStringVariable6 = null;
					ProfileType1.getSectionClass(ref temporaryStringVariable4, ref temporaryStringVariable5, ref temporaryStringVariable6);
					SectionName = ((StraightBeam)Member).getProfType().getSectionName();
					MembersTable.AddSearchCriteria(1, temporaryStringVariable6);
					MembersTable.AddSearchCriteria(2, SectionName);
					MembersTable.AddSearchCriteria(3, this.m_ManufacturerName);
					MembersTable.AddSearchCriteria(MemberExistColumnNumber, 1);
					Result = MembersTable.Search();
					if (Operators.ConditionalCompareObjectLess(Result, 0, false))
					{
						validationMessage = string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), SectionName);
						throw new System.Runtime.InteropServices.COMException(validationMessage, 999999);
					}
					double tempDoubleERCheck = Conversions.ToDouble(MembersTable.GetAt(4));

					// When a hint is given, a row whose key in column 13 starts with the hint
					// overwrites the gauge data; a key shorter than the hint is compared whole and
					// cannot match.
					if (!string.IsNullOrEmpty(ProfileHint))
					{
						string profKey;
						profKey = Conversions.ToString(MembersTable.GetAt(13));
						if (profKey.Length >= ProfileHint.Length)
						{
							profKey = profKey.Substring(0, ProfileHint.Length);
						}
						if (Operators.CompareString(ProfileHint, profKey, false) == 0)
						{
							this.m_RailData.GaugeLines = Conversions.ToInteger(MembersTable.GetAt(6));
							this.m_RailData.GaugeLine1 = Conversions.ToDouble(MembersTable.GetAt(7));
							this.m_RailData.GaugeLine2 = Conversions.ToDouble(MembersTable.GetAt(8));
							this.m_RailData.StandardKEY = MembersTable.GetAt(13);
						}
					}

					if (!IsMixingProfiles && Operators.CompareString(temporaryStringVariable3, temporaryStringVariable6, false) != 0)
					{
						validationMessage = string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), SectionName);
						throw new System.Runtime.InteropServices.COMException(validationMessage, 999999);
					}
					// Heights are compared exactly, so any difference in column 4 adds this
					// member's index; the message line itself is added only once.
					if (tempDoubleForODBC != tempDoubleERCheck)
					{
						if (!XAxisDimensionalCheck)
						{
							XAxisDimensionalCheck = true;
							validationMessage = validationMessage + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString(83551);
						}
						temporaryStringVariable = temporaryStringVariable + nextMemberIndex.ToString() + ",";
					}
					tempQ = (CS3d)((StraightBeam)Member).getSysCSStart();
					GeometryHelpers.SetMirrCS(Member, ref tempQ);
					tempCS.Matrix3d = tempQ.Matrix3d;
					// Each check adds its message line only on the first failure, tracked by its
					// own flag, so the final text lists each kind of problem once.
					if (!SupportingColumnCS.XAxis.IsParallelWith(tempCS.XAxis))
					{
						if (!XAxisDimensionalCheckPo)
						{
							XAxisDimensionalCheckPo = true;
							validationMessage = validationMessage + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString(83553);
						}
						temporaryStringVariable = temporaryStringVariable + nextMemberIndex.ToString() + ",";
					}
					if (!SupportingColumnCS.ZAxis.IsCodirectionalWith(tempCS.ZAxis))
					{
						if (!XAxisDimensionalCheckPo3)
						{
							XAxisDimensionalCheckPo3 = true;
							validationMessage = validationMessage + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString(83552);
						}
						temporaryStringVariable = temporaryStringVariable + nextMemberIndex.ToString() + ",";
					}
					// The begin centre is offset by half this member's own height from column 4
					// before testing against the reference plane.
					OtherPointOnPlane = GeometryHelpers.CrossSectionCentre(Member, eBeamEnd.kBegin);
					Normal.setFrom(this.m_SystemCS.ZAxis);
					Normal.Normalize();
					Normal.Multiply(tempDoubleERCheck / 2);
					OtherPointOnPlane.Add(Normal);
					if (!SideAntiSagBase2.IsPointOnPlane(OtherPointOnPlane, Plane1))
					{
						if (!validationDBErrors)
						{
							validationDBErrors = true;
							validationMessage = validationMessage + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString(83554);
						}
						temporaryStringVariable = temporaryStringVariable + nextMemberIndex.ToString() + ",";
					}
					nextMemberIndex = checked(nextMemberIndex + 1);
				}
				// Eaves beams are searched with the eaves existence column, and their X axis and
				// plus centre axis point are checked; both report the index that follows the last
				// member.
				if (this.m_LeftEavesBeam != null)
				{
					StraightBeam EavesBeam = this.m_LeftEavesBeam;
					IProfType temporaryVariable3 = ((StraightBeam)EavesBeam).getProfType();
					string temporaryStringVariable9 = "";
					string temporaryStringVariable10 = "";
					string temporaryStringVariable11 = null;
					temporaryVariable3.getSectionClass(ref temporaryStringVariable9, ref temporaryStringVariable10, ref temporaryStringVariable11);
					SectionName = ((StraightBeam)EavesBeam).getProfType().getSectionName();
					MembersTable.AddSearchCriteria(1, temporaryStringVariable11);
					MembersTable.AddSearchCriteria(2, SectionName);
					MembersTable.AddSearchCriteria(3, this.m_ManufacturerName);
					MembersTable.AddSearchCriteria(EavesMemberExistColumnNumber, 1);
					Result = MembersTable.Search();
					if (Operators.ConditionalCompareObjectLess(Result, 0, false))
					{
						validationMessage = string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), SectionName);
						throw new System.Runtime.InteropServices.COMException(validationMessage, 999999);
					}
					tempQ = (CS3d)((StraightBeam)EavesBeam).getSysCSStart();
					GeometryHelpers.SetMirrCS(EavesBeam, ref tempQ);
					tempCS.Matrix3d = tempQ.Matrix3d;
					if (!SupportingColumnCS.XAxis.IsParallelWith(tempCS.XAxis))
					{
						if (!XAxisDimensionalCheckPo)
						{
							XAxisDimensionalCheckPo = true;
							validationMessage = validationMessage + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString(83553);
						}
						temporaryStringVariable = temporaryStringVariable + nextMemberIndex.ToString() + ",";
					}
					// PointOnPlane and Normal are reused here, so after this block the right eaves
					// beam check starts from the left beam's axis values as inputs.
					AstSTEELAUTOMATIONLib.IPoint3d p = (AstSTEELAUTOMATIONLib.IPoint3d)PointOnPlane;
					AstSTEELAUTOMATIONLib.IVector3d v = (AstSTEELAUTOMATIONLib.IVector3d)Normal;
					((StraightBeam)EavesBeam).getRefAxisWCS(eProfRefAxis.kCenterAxisPlus, ref p, ref v);
					Normal = (Vector3d)v;
					PointOnPlane = (Point3d)p;
					if (!SideAntiSagBase2.IsPointOnPlane(PointOnPlane, Plane1))
					{
						if (!validationDBErrors)
						{
							validationDBErrors = true;
							validationMessage = validationMessage + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString(83554);
						}
						temporaryStringVariable = temporaryStringVariable + nextMemberIndex.ToString() + ",";
					}
				}
				if (this.m_RightEavesBeam != null)
				{
					StraightBeam EavesBeam = this.m_RightEavesBeam;
					IProfType temporaryVariable4 = ((StraightBeam)EavesBeam).getProfType();
					string temporaryStringVariable12 = "";
					string temporaryStringVariable13 = "";
					string temporaryStringVariable14 = null;
					temporaryVariable4.getSectionClass(ref temporaryStringVariable12, ref temporaryStringVariable13, ref temporaryStringVariable14);
					SectionName = ((StraightBeam)EavesBeam).getProfType().getSectionName();
					MembersTable.AddSearchCriteria(1, temporaryStringVariable14);
					MembersTable.AddSearchCriteria(2, SectionName);
					MembersTable.AddSearchCriteria(3, this.m_ManufacturerName);
					MembersTable.AddSearchCriteria(EavesMemberExistColumnNumber, 1);
					Result = MembersTable.Search();
					if (Operators.ConditionalCompareObjectLess(Result, 0, false))
					{
						validationMessage = string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), SectionName);
						throw new System.Runtime.InteropServices.COMException(validationMessage, 999999);
					}
					tempQ = (CS3d)((StraightBeam)EavesBeam).getSysCSStart();
					GeometryHelpers.SetMirrCS(EavesBeam, ref tempQ);
					tempCS.Matrix3d = tempQ.Matrix3d;
					if (!SupportingColumnCS.XAxis.IsParallelWith(tempCS.XAxis))
					{
						if (!XAxisDimensionalCheckPo)
						{
							XAxisDimensionalCheckPo = true;
							validationMessage = validationMessage + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString(83553);
						}
						temporaryStringVariable = temporaryStringVariable + nextMemberIndex.ToString() + ",";
					}
					AstSTEELAUTOMATIONLib.IPoint3d p = (AstSTEELAUTOMATIONLib.IPoint3d)PointOnPlane;
					AstSTEELAUTOMATIONLib.IVector3d v = (AstSTEELAUTOMATIONLib.IVector3d)Normal;
					((StraightBeam)EavesBeam).getRefAxisWCS(eProfRefAxis.kCenterAxisPlus, ref p, ref v);
					Normal = (Vector3d)v;
					PointOnPlane = (Point3d)p;
					if (!SideAntiSagBase2.IsPointOnPlane(PointOnPlane, Plane1))
					{
						if (!validationDBErrors)
						{
							validationDBErrors = true;
							validationMessage = validationMessage + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString(83554);
						}
						temporaryStringVariable = temporaryStringVariable + nextMemberIndex.ToString() + ",";
					}
				}
				// The failing indices are put in front of the collected lines, for example a
				// prefix string, then "2,3", then the message lines; the trailing comma is cut
				// first.
				if (validationMessage.Length > 0)
				{
					if (temporaryStringVariable.Length > 0)
					{
						temporaryStringVariable = temporaryStringVariable.Substring(0, checked(temporaryStringVariable.Length - 1));
					}
					validationMessage = temporaryStringVariable + validationMessage;
				}
			}


			// Throws only when some check failed, so returning normally means all members passed.
			if (validationMessage.Length > 0)
			{
				throw new System.Runtime.InteropServices.COMException(validationMessage, 999999);
			}
		}
	}
}
