using System.Xml;

namespace TorviTo
{
	///***********************************************************
	/// Class:		BomLogicItemAnchor
	/// 
	/// base class for anchor items
	///***********************************************************
	public class BomLogicItemAnchor : BomLogicItemBolt
	{
		//***********************************************
		// constructor
		//***********************************************
		public BomLogicItemAnchor(LogicItemType nType, BomItem bomItem): base(nType, bomItem)
		{ 
			;
		}

		//***********************************************
		// write itemas xml		
		//***********************************************
		public override void writeXml(ref System.Xml.XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
		{
			base.writeXml(ref writer, ref ParentInfo);

			// anchors have additional XML data
			BomAnchorItem anchor = (BomAnchorItem) m_myItem;
			
			// Appended after all bolt elements, so it is the last element written for an anchor.
			writer.WriteElementString("IUnfoldedLength", XmlConvert.ToString(anchor.UnfoldedLength));
		}

		//***********************************************
		// fills logic attribute set
		//***********************************************
		public override void fillAttributes(ref BomLogicAttributeSet	attrSet, ref BomUnits bomUnits)
		{
			BomAnchorItem anchor = (BomAnchorItem) m_myItem;
			
			// Added before the bolt attributes, in the distance unit like the other lengths.
			attrSet.AddAttr("IUnfoldedLength", bomUnits.astUnitOfDistance.getDisplayString(anchor.UnfoldedLength, bomUnits.TrimLastZeros));
			
			base.fillAttributes(ref attrSet, ref bomUnits);
		}
	}
}
