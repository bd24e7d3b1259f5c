/*
 * Bolt items are written as XML elements and as DSTV S and A lines. calculateQuantities folds the
 * explicit quantity into the quantity and derives the group quantity from it. In DSTV mode,
 * fillAttributes gives each distinct bolt a number from the static counters and lists in
 * BomDstvGlobalItemTracker, keeping shop and site bolts apart, and sets m_bExists when the bolt
 * has been seen before. writeDstv clears m_bExists, calls fillAttributes, and then writes the S
 * line only when the flag is still false, so those steps must stay in this order.
 */
using System.Xml;
using System.Collections.Generic;

namespace TorviTo
{
	///***********************************************************
	/// Class:		BomLogicItemBolt
	/// 
	/// has to handle bolt quantities in a different manner than every other item, e.g. one bolt set
	/// contains sometimes several different lengths
	/// it calculated the real quantities on one hand and the grand total on the other
	///***********************************************************
	public class BomLogicItemBolt : BomLogicItem
	{
		//***********************************************
		// constructor
		//***********************************************
		public BomLogicItemBolt(LogicItemType nType, BomItem bomItem): base(nType, bomItem)
		{ 
			;
		}

		//***********************************************
		// calculate quantities special for bolts
		//***********************************************
		public override void calculateQuantities()
		{
			// An explicit quantity of 0 means none was set, and the plain quantity is taken.
			// Otherwise the two are multiplied: explicit 2 and quantity 4 give 8.
			if (m_nExplicitQuantity == 0)
			{
				m_nExplicitQuantity = m_nQuantity;
			}
			else
			{
				m_nExplicitQuantity *= m_nQuantity;
			}
			
			m_nQuantity = m_nExplicitQuantity;
			// With a quantity of 8 and 3 main parts, the group quantity is 24. A second call would
			// multiply the explicit quantity again, giving 64.
			m_nGroupQuantity = m_nQuantity * m_nMainPartQuantity;
		}

		//***********************************************
		// write itemas xml		
		//***********************************************
		public override void writeXml(ref System.Xml.XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
		{
			// The cast throws if m_myItem is not a BomBoltItem.
			BomBoltItem bolt = (BomBoltItem) m_myItem;
	
			// Only child elements are written here; the enclosing element must already be open on
			// the writer.
			writer.WriteElementString("IName", bolt.Name);
			writer.WriteElementString("IClass", bolt.ItemClass);
			writer.WriteElementString("INum", bolt.Num );
			// In XML both INum and IPNum are the bolt's own Num. In DSTV mode fillAttributes sets
			// both to the tracker number instead.
			writer.WriteElementString("IPNum", bolt.Num );
			writer.WriteElementString("ISet", bolt.SetName );
			writer.WriteElementString("IStandard", bolt.Standard );
			writer.WriteElementString("IScrewName", bolt.NameBolt );
			writer.WriteElementString("IDiameter", XmlConvert.ToString(bolt.Diameter) );
			// ILength is omitted only when the length is exactly -1.0, while fillAttributes
			// formats the length without this check.
			if (bolt.BoltLength != -1.0)
			writer.WriteElementString("ILength", XmlConvert.ToString(bolt.BoltLength) );
			writer.WriteElementString("IRadius", XmlConvert.ToString(bolt.Radius) );
			writer.WriteElementString("IMaterial", bolt.MaterialName);
			writer.WriteElementString("ICoating", bolt.CoatingName);
			writer.WriteElementString("IAnnotation", bolt.Annotation);
			writer.WriteElementString("IQuantity", m_nQuantity.ToString());
			writer.WriteElementString("IWeight", XmlConvert.ToString(m_dfWeight));
			writer.WriteElementString("ITotalWeight", XmlConvert.ToString(m_dfTotalWeight));
			writer.WriteElementString("ITotalExactWeight", XmlConvert.ToString(m_dfTotalExactWeight));
			// IUnitWeight repeats the same m_dfWeight that IWeight writes.
			writer.WriteElementString("IUnitWeight", XmlConvert.ToString(m_dfWeight));
			writer.WriteElementString("IUnitExactWeight", XmlConvert.ToString(m_dfExactWeight));
			writer.WriteElementString("IGlobalWeight", XmlConvert.ToString(m_dfGroupWeight));
			writer.WriteElementString("IGlobalExactWeight", XmlConvert.ToString(m_dfGroupExactWeight));
			writer.WriteElementString("IGlobalQuantity", m_nGroupQuantity.ToString());
			writer.WriteElementString("IExternal1", m_myItem.External[0]);
			writer.WriteElementString("IExternal2", m_myItem.External[1]);
			writer.WriteElementString("IExternal3", m_myItem.External[2]);
			writer.WriteElementString("IExternal4", m_myItem.External[3]);

			writer.WriteElementString("UpdReqUsedIds", m_myItem.UpdReqUsedIds);

			writer.WriteElementString("IJointName", m_myItem.JointName);
			// this is not supported by the template so far
			writer.WriteElementString("IMNumConnOnSite", bolt.AllSiteConnMPs );
			// write userattributes
			for(int k = 1; k <= 10; k++)
			{
				// This produces the element names IUserAttr1 to IUserAttr10.
				string uaName = "IUserAttr" + k.ToString();
				writer.WriteElementString(uaName, getUserAttrList(k));
			}

			//write iteminfo
			foreach(KeyValuePair<string, object> element in m_EvaluatedMappingAttrs.getDictionary())
			{
				// '#' is not allowed in an XML element name, so each '#' in the key is replaced,
				// turning "A#B" into "AXXXB".
				string name = element.Key.Replace("#", "XXX");
				writer.WriteElementString(name, element.Value.ToString());
			}
		}

		//***********************************************
		// fills logic attribute set
		//***********************************************
		public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs,
			ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
		{
			// fillAttributes may set this flag to true, so it is reset first. Without the reset, a
			// value left over from an earlier export would suppress the S line.
			m_bExists = false;

			BomLogicAttributeSet attrSet = new BomLogicAttributeSet(parentAttrs);
			fillAttributes(ref attrSet, ref bomUnits);

			DSCROOTSCOMLib.GenericString tokenSet;
			attrSet.FillTokens(out tokenSet);

			BomBoltItem bolt = (BomBoltItem)m_myItem;

			// The explodable check comes first, so an explodable site bolt uses the BoltE tags
			// rather than the BoltS tags.
			bool bExplodable = bolt.isExplodable();
		
			if(true == bExplodable)
			{		
				if(!m_bExists)
				{
					// The S line is written only for a bolt not numbered before. The A line that
					// follows is always written.
					writer += '\n' + "S";
					DstvTag[] tags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagS_BoltE);
					for(int i=0; i < tags.Length; i++)
					{
						string evalItem = attrSet.EvaluateDstvTagItem(ref tokenSet, ref tags[i], 
																	_dstvTemplate.PutSpaceForEmptyValues);
						writer += _dstvTemplate.Separator + evalItem; 
					}
				}
				writer += '\n' + "A";
				
				DstvTag[] tags2 = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_BoltE);
				for(int i=0; i < tags2.Length; i++)
				{
					string evalItem = attrSet.EvaluateDstvTagItem(ref tokenSet, ref tags2[i], 
																_dstvTemplate.PutSpaceForEmptyValues);
					writer += _dstvTemplate.Separator + evalItem;
				}
			}		
			else if(getType() == LogicItemType.kBoltSite)
			{
				// Site bolts that are not explodable use the BoltS tag sets.
				if(!m_bExists)
				{
					writer += '\n' + "S";
					DstvTag[] tags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagS_BoltS);
					for(int i=0; i < tags.Length; i++)
					{
						string evalItem = attrSet.EvaluateDstvTagItem(ref tokenSet, ref tags[i], 
																	_dstvTemplate.PutSpaceForEmptyValues);
						writer += _dstvTemplate.Separator + evalItem; 
					}		
				}
				writer += '\n' + "A";
				
				DstvTag[] tags2 = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_BoltS);
				for(int i=0; i < tags2.Length; i++)
				{
					string evalItem = attrSet.EvaluateDstvTagItem(ref tokenSet, ref tags2[i], 
																_dstvTemplate.PutSpaceForEmptyValues);
					writer += _dstvTemplate.Separator + evalItem;
				}
			}
			else
			{
				// All remaining bolts use the plain Bolt tag sets.
				if(!m_bExists)
				{
					writer += '\n' + "S";
					DstvTag[] tags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagS_Bolt);
					for(int i=0; i < tags.Length; i++)
					{
						string evalItem = attrSet.EvaluateDstvTagItem(ref tokenSet, ref tags[i], 
																	_dstvTemplate.PutSpaceForEmptyValues);
						writer += _dstvTemplate.Separator + evalItem; 
					}		
				}

				writer += '\n' + "A";
				
				DstvTag[] tags2 = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_Bolt);
				for(int i=0; i < tags2.Length; i++)
				{
					string evalItem = attrSet.EvaluateDstvTagItem(ref tokenSet, ref tags2[i], 
																_dstvTemplate.PutSpaceForEmptyValues);
					writer += _dstvTemplate.Separator + evalItem;
				}
			}
			
			// The tokens evaluated for this item are recorded per item, unlike the header, which
			// keeps a single set.
			BomUpdReqUsedObjDataTracker.addTokensFromItem(m_myItem, attrSet.EvaluatedDstvTokens);
		}

		//***********************************************
		// fills a logic attribute set 
		//***********************************************
		public override void fillAttributes(ref BomLogicAttributeSet	attrSet, ref BomUnits bomUnits)
		{
			
			BomBoltItem bolt = (BomBoltItem) m_myItem;

			attrSet.AddAttr("IName", bolt.Name);
			attrSet.AddAttr("IClass", bolt.ItemClass);
			attrSet.AddAttr("ISet", bolt.SetName);
			attrSet.AddAttr("IStandard", bolt.Standard);
			attrSet.AddAttr("IScrewName", bolt.NameBolt);
			attrSet.AddAttr("IDiameter", bomUnits.astUnitOfDistance.getDisplayString(bolt.Diameter, bomUnits.TrimLastZeros));
			attrSet.AddAttr("ILength", bomUnits.astUnitOfDistance.getDisplayString(bolt.BoltLength, bomUnits.TrimLastZeros) );
			attrSet.AddAttr("IRadius", bomUnits.astUnitOfDistance.getDisplayString(bolt.Radius, bomUnits.TrimLastZeros) );
			// The quantity is passed as a number, not as a formatted string like the weights.
			attrSet.AddAttr("IQuantity", m_nQuantity);
			attrSet.AddAttr("IWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfWeight, bomUnits.TrimLastZeros));
			attrSet.AddAttr("ITotalWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfTotalWeight, bomUnits.TrimLastZeros));
			attrSet.AddAttr("ITotalExactWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfTotalExactWeight, bomUnits.TrimLastZeros));
			attrSet.AddAttr("IUnitWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfWeight, bomUnits.TrimLastZeros));
			attrSet.AddAttr("IUnitExactWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfExactWeight, bomUnits.TrimLastZeros));
			attrSet.AddAttr("IGlobalWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfGroupWeight, bomUnits.TrimLastZeros));
			attrSet.AddAttr("IGlobalExactWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfGroupExactWeight, bomUnits.TrimLastZeros));
			attrSet.AddAttr("IGlobalQuantity", m_nGroupQuantity);
			
			// normalize number and order for DSTV
			if(BomModelExtractRepr.IsDstvTemplate())
			{
				// BoltData is a struct filled field by field. Length, standard, set name,
				// diameter, External[0] and External[2] describe the bolt, and the number starts
				// at 0.
				BomDstvGlobalItemTracker.BoltData data;

				data.dBoltLength = bolt.BoltLength;
				data.sStandard = bolt.Standard;
				data.sSetName = bolt.SetName;
				data.dDiameter = bolt.Diameter;
				
				// External[1] and External[3] are not put into the data, so bolts that differ only
				// there are not told apart.
				data.sExternal1 = bolt.External[0];
				data.sExternal3 = bolt.External[2];
				data.nNumber = 0;
				

				// Site bolts and shop bolts have separate counters and lists, so each kind is
				// numbered on its own, starting from its own counter.
				if(!bolt.ShopBolt)
				{
					long lRes = BomDstvGlobalItemTracker.IsBoltSiteUsed(data);
					// A result of -1 means the bolt is not registered yet. The counter is raised,
					// so a counter at 4 gives this bolt number 5, and the bolt is stored with that
					// number.
					if(lRes == -1)
					{
						BomDstvGlobalItemTracker.BoltSiteNumber = BomDstvGlobalItemTracker.BoltSiteNumber + 1;
						lRes = BomDstvGlobalItemTracker.BoltSiteNumber;
						data.nNumber = lRes;

						BomDstvGlobalItemTracker.AddUsedBoltSite(data);
					}
					else
					{
						// here we may indicat that this is not to export this item anymore
						m_bExists = true;
					}
					
					// IOrder comes from m_nDstvItemOrder, independent of whether the bolt was new.
					attrSet.AddAttr("IOrder", m_nDstvItemOrder.ToString());
					attrSet.AddAttr("INum", lRes.ToString());	
					attrSet.AddAttr("IPNum", lRes.ToString());
				}
				else
				{
					long lRes = BomDstvGlobalItemTracker.IsBoltUsed(data);
					if(lRes == -1)
					{
						BomDstvGlobalItemTracker.BoltNumber = BomDstvGlobalItemTracker.BoltNumber + 1;
						lRes = BomDstvGlobalItemTracker.BoltNumber;
						data.nNumber = lRes;

						BomDstvGlobalItemTracker.AddUsedBolt(data);
					}
					else
					{
						// For a repeated bolt, the value the lookup returned becomes INum and
						// IPNum, and m_bExists tells writeDstv to skip the S line.
						m_bExists = true;	
					}
					
					attrSet.AddAttr("IOrder", m_nDstvItemOrder.ToString());
					attrSet.AddAttr("INum", lRes.ToString());	
					attrSet.AddAttr("IPNum", lRes.ToString());	
				}

				// The IExternal attributes are added only in DSTV mode, and so are IOrder, INum
				// and IPNum.
				attrSet.AddAttr("IExternal1", bolt.External[0]);
				attrSet.AddAttr("IExternal2", bolt.External[1]);
				attrSet.AddAttr("IExternal3", bolt.External[2]);
				attrSet.AddAttr("IExternal4", bolt.External[3]);
			}
		}

		/// <summary>
		/// This flag is true when fillAttributes found the bolt already numbered in the global
		/// tracker. It is reset at the start of writeDstv.
		/// </summary>
		private bool m_bExists;
	}
}
