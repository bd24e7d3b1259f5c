/*
 * Top group of the logical tree, whose header replaces the usual group attributes. setHeader must
 * be called before calculateValues or any writing, since m_MyHeader starts null. calculateValues
 * pushes the summed totals into the header after the base computation, and both XML and DSTV
 * attribute writing hand off to the header.
 */
using System.Xml;
using DSCROOTSCOMLib;

namespace TorviTo
{
	/// <summary>
	/// Summary description for BomLogicGroupTop.
	/// </summary>
	public class BomLogicGroupTop : BomLogicGroup
	{
		public BomLogicGroupTop(LogicGroupType nType) : base(nType)
		{
		}

		public void setHeader(BomHeader header)
		{
			m_MyHeader = new BomLogicHeader(header);
		}

		override public void calculateValues()
		{
			base.calculateValues();
			m_MyHeader.setValues(m_dfTotalWeight,
								 m_dfTotalExactWeight,
								 m_nTotalAmount,
								 m_dfTotalPaint,
								 m_mainAmount,
								 m_nAmountBolts);
		}

		public override void writeGroupAttributes(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
		{
			m_MyHeader.writeXml(ref writer, ref ParentInfo);
		}

		public override void writeGroupAttributesDstv(ref string writer, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
		{
			m_MyHeader.writeDstv(ref writer, ref bomUnits, ref _dstvTemplate);
		}

		BomLogicHeader m_MyHeader;
	}
}
