/*
 * Represents one main-part group in the logical bill-of-materials tree and produces its output as
 * XML or DSTV text. Its properties wrap private fields that the caller fills, and MainPart
 * supplies the item whose values feed the attributes. evaluateTokens must run before writeXml for
 * mapped attributes to appear: it builds an attribute set from the main part, evaluates each
 * mapping expression against it, stores the results and recurses into children. writeXml writes
 * the group header through writeGroupAttributes, then its visible child items, then its child
 * groups recursively. writeDstv writes an optional Z header line, then at most one main part item,
 * then the other items.
 */
using System;
using System.Xml;
using DSCROOTSCOMLib;

namespace TorviTo
{
	/// <summary>
	/// Structured group
	/// </summary>
	class BomLogicGroupMp : BomLogicGroup
	{

		public BomLogicGroupMp(LogicGroupType nType)
			: base(nType)
        {
			// Holds the results of evaluateTokens, which writeGroupAttributes writes as extra
			// elements.
			m_EvaluatedMappingAttrs = new BomLogicAttributeSet();
			m_strBasePart = "";
			m_strBasePartName = "";
			m_id = "";
			m_num = "";
			m_assembly = "";
		}

		#region Properties

		public BomMainPart MainPart
		{
			get { return m_myItem; }
			set { m_myItem = value; }
		}
		public long Quantity
		{
			get { return m_quantity; }
			// Setting Quantity also stores the same value in the inherited m_mainAmount.
			set
			{ 
				m_quantity = value;
				m_mainAmount = value;
			}
		}
		public string Assembly
		{
			get { return m_assembly; }
			set { m_assembly = value; }
		}
		public string Num
		{
			get { return m_num; }
			set { m_num = value; }
		}
		public string BasePart
		{
			get { return m_strBasePart; }
			set { m_strBasePart = value; }
		}
		public string Id
		{
			get { return m_id; }
			set { m_id = value; }
		}
		public string NCFile
		{
			get { return m_NCFile; }
			set { m_NCFile = value; }
		}
		public string BasePartName
        {
			get { return m_strBasePartName; }
			set { m_strBasePartName = value; }
		}

		#endregion

		/// <summary>
		/// Write out all data from BomMainPart to XML file.
		/// </summary>
		/// <param name="writer">stream for writing</param>
		public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
		{
			// A group with neither child items nor child groups writes nothing, not even its own
			// element.
			if (childGroups.Count == 0 && childItems.Count == 0)
				return;

			writer.WriteStartElement(m_strNameForXml);

			writeGroupAttributes(ref writer, ref ParentInfo);

			for (int i = 0; i < childItems.Count; i++)
			{
				BomLogicItem item = (BomLogicItem) childItems[i];
				// Hidden items are skipped; structured templates wrap each item in SItem, all
				// others in item.
				if (item.m_myItem.bHideFromOutput)
					continue;
				if (BomModelExtractRepr.isTemplateStructured())
				{
					writer.WriteStartElement("SItem");
				}
				else
				{
                    writer.WriteStartElement("item");
                }

				item.writeXml(ref writer, ref ParentInfo);
				writer.WriteEndElement();
			}
			for (int i = 0; i < childGroups.Count; i++)
				((BomLogicGroup) childGroups[i]).writeXml(ref writer, ref ParentInfo);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Values pass through the unit display strings. With bUseDstvSpecialUnit the MX, MY and MZ
		/// coordinates use astUnitOfDistanceM instead of astUnitOfDistance.
		/// </summary>
		void addAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits, bool bUseDstvSpecialUnit)
		{
			attrSet.AddAttr("MName", m_strBasePartName);
			attrSet.AddAttr("MNote", "");
			attrSet.AddAttr("MAttachedParts", m_myItem.getAttachedPartsString());
			attrSet.AddAttr("MId", m_id);
			attrSet.AddAttr("MGroup", m_id + m_assembly);
			attrSet.AddAttr("MNum", m_myItem.Num);
			attrSet.AddAttr("MQuantity", m_quantity);
			attrSet.AddAttr("MUnitWeight", bomUnits.astUnitOfWeight.getDisplayString(m_myItem.UnitWeight, bomUnits.TrimLastZeros));
			attrSet.AddAttr("MUnitPaint", bomUnits.astUnitOfArea.getDisplayString(m_myItem.UnitPaint, bomUnits.TrimLastZeros));
			attrSet.AddAttr("MUnitAmount", m_myItem.UnitAmount);
			attrSet.AddAttr("MTotalWeight", bomUnits.astUnitOfWeight.getDisplayString(m_myItem.TotalWeight, bomUnits.TrimLastZeros));
			attrSet.AddAttr("MTotalExactWeight", bomUnits.astUnitOfWeight.getDisplayString(m_myItem.TotalExactWeight, bomUnits.TrimLastZeros));
			attrSet.AddAttr("MTotalPaint", bomUnits.astUnitOfArea.getDisplayString(m_myItem.TotalPaint, bomUnits.TrimLastZeros));
			attrSet.AddAttr("MTotalAmount", m_myItem.TotalAmount);
			attrSet.AddAttr("MUnitPrice", m_myItem.UnitPrice);
			attrSet.AddAttr("MTotalPrice", m_myItem.TotalPrice);
			if (bUseDstvSpecialUnit)
			{
				attrSet.AddAttr("MX", bomUnits.astUnitOfDistanceM.getDisplayString(m_myItem.xCollision, bomUnits.TrimLastZeros));
				attrSet.AddAttr("MY", bomUnits.astUnitOfDistanceM.getDisplayString(m_myItem.yCollision, bomUnits.TrimLastZeros));
				attrSet.AddAttr("MZ", bomUnits.astUnitOfDistanceM.getDisplayString(m_myItem.zCollision, bomUnits.TrimLastZeros));
			}
			else
			{
				attrSet.AddAttr("MX", bomUnits.astUnitOfDistance.getDisplayString(m_myItem.xCollision, bomUnits.TrimLastZeros));
				attrSet.AddAttr("MY", bomUnits.astUnitOfDistance.getDisplayString(m_myItem.yCollision, bomUnits.TrimLastZeros));
				attrSet.AddAttr("MZ", bomUnits.astUnitOfDistance.getDisplayString(m_myItem.zCollision, bomUnits.TrimLastZeros));
			}
			attrSet.AddAttr("MAssembly", m_myItem.AssemblyName);
		}
		/// <summary>
		/// Fill all attributes found in mapping into collection
		/// </summary>
		public virtual void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
		{
			// evaluateTokens calls this, and because it is virtual a subclass can change which
			// attributes the mapping expressions see.
			addAttributes(ref attrSet, ref bomUnits, false);
			BomDbAccess.FillEmptyTokens(ref attrSet, false);
		}

		/// <summary>
		/// Evaluate all mapping tokens
		/// </summary>
		/// <param name="bomUnits">units</param>
		public override void evaluateTokens(string[] mappingList, ref BomUnits bomUnits)
		{
			// With a null list nothing is evaluated, and child items and groups are not visited
			// either.
			if (mappingList == null)
				return;

			BomLogicAttributeSet myAttrs = new BomLogicAttributeSet();
			fillAttributes(ref myAttrs, ref bomUnits);
			DSCROOTSCOMLib.GenericString rpnAttrs;
			myAttrs.FillTokens(out rpnAttrs);

			for (int i = 0; i < mappingList.Length; i++)
			{
				int nEvaluatingResult = 0;
				object evaluatingResult = null;
				// A mapping name with no value in TemplateMapping is skipped.
				string mappingString = TemplateMapping.FindMappingValue(mappingList[i], 0);
				if (null != mappingString)
				{
					DSCROOTSCOMLib.StringWrap mapping = new DSCROOTSCOMLib.StringWrapClass();
					mapping.text = mappingString;
					// The result is read back from mapping.text after create. A SystemException
					// leaves nEvaluatingResult at 0, so that mapping name is simply left out of
					// m_EvaluatedMappingAttrs.
					try
					{
						rpnAttrs.create(mapping);
						evaluatingResult = mapping.text;
						nEvaluatingResult = 1;
					}
					catch (System.SystemException)
					{
					}
				}
				if (1 == nEvaluatingResult)
					m_EvaluatedMappingAttrs.AddAttr(mappingList[i], evaluatingResult);
			}


			// Children evaluate the same list with their own values, so the whole subtree is
			// filled in a single call on the top group.
			for (int i = 0; i < childItems.Count; i++)
				((BomLogicItem) childItems[i]).evaluateTokens(mappingList, ref bomUnits);
			for (int i = 0; i < childGroups.Count; i++)
				((BomLogicGroup) childGroups[i]).evaluateTokens(mappingList, ref bomUnits);
		}

		public override void writeGroupAttributes(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
		{
			string strItemNums="";
			int j;
			for (j=0; j<childItems.Count; j++)
			{
				strItemNums+=((BomLogicItem) childItems[j]).m_myItem.Num;
				if (j < childItems.Count-1)
					strItemNums+=",";
			}

			// For example, num 7 and base part name B1 give an MTOC of 7-B1.
			string xmlMTOC=m_num;
			xmlMTOC+="-";
			xmlMTOC+=m_strBasePartName;

			writer.WriteElementString("MName", m_strBasePartName);
			writer.WriteElementString("MNote", "");
			writer.WriteElementString("MAttachedParts", m_myItem.getAttachedPartsString());
			writer.WriteElementString("MId", m_id);
			// MGroup joins id and assembly without a separator, so id 5 and assembly A give 5A.
			writer.WriteElementString("MGroup", m_id + m_assembly);
			writer.WriteElementString("MClass", m_strBasePartName);
			writer.WriteElementString("MTOC", xmlMTOC);
			writer.WriteElementString("MNum", m_num);
			writer.WriteElementString("MQuantity", m_quantity.ToString());
			// Unlike addAttributes, these totals are written as raw numbers through XmlConvert,
			// not as unit display strings.
			writer.WriteElementString("MUnitWeight", XmlConvert.ToString(m_dfUnitWeight));
			writer.WriteElementString("MUnitExactWeight", XmlConvert.ToString(m_dfUnitExactWeight));
			writer.WriteElementString("MUnitPaint", XmlConvert.ToString(m_dfUnitPaint));
			writer.WriteElementString("MUnitAmount", m_nUnitAmount.ToString());
			writer.WriteElementString("MTotalWeight", XmlConvert.ToString(m_dfTotalWeight));
			writer.WriteElementString("MTotalExactWeight", XmlConvert.ToString(m_dfTotalExactWeight));
			writer.WriteElementString("MTotalPaint", XmlConvert.ToString(m_dfTotalPaint));
			writer.WriteElementString("MTotalAmount", m_nTotalAmount.ToString());
			writer.WriteElementString("MUnitPrice", m_dfUnitPrice.ToString());
			writer.WriteElementString("MTotalPrice", m_dfTotalPrice.ToString());
			writer.WriteElementString("MX", XmlConvert.ToString(m_myItem.xCollision));
			writer.WriteElementString("MY", XmlConvert.ToString(m_myItem.yCollision));
			writer.WriteElementString("MZ", XmlConvert.ToString(m_myItem.zCollision));
			writer.WriteElementString("MAssembly", m_assembly);
			// The MA values come from the parent group, so parent must be set before writing.
			writer.WriteElementString("MAWeight", XmlConvert.ToString(parent.m_dfUnitWeight));
			writer.WriteElementString("MAExactWeight", XmlConvert.ToString(parent.m_dfUnitExactWeight));
			writer.WriteElementString("MAPaint", XmlConvert.ToString(parent.m_dfUnitPaint));
			writer.WriteElementString("MAAmount", parent.m_nUnitAmount.ToString());
			writer.WriteElementString("MAPrice", XmlConvert.ToString(parent.m_dfUnitPrice));
			foreach (System.Collections.Generic.KeyValuePair<string,object> attrib in m_EvaluatedMappingAttrs.getDictionary())
			{
				// # is not allowed in XML element names, so each # in a mapping name becomes XXX
				// in the element name.
				string attribName = attrib.Key.Replace("#", "XXX");
				writer.WriteElementString(attribName, attrib.Value.ToString());
			}
		}
		/// <summary>
		/// Write out all data from BommMainPart to DSTV file.
		/// </summary>
		/// <param name="writer">stream for writing</param>
		public override void writeDstv(ref String writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
		{
			// A group is written as a Z part when it is the unconnected-parts group numbered 60000
			// or when its main part is immaterial. Only the 60000 case has its BasePartName
			// overwritten with the template's ZPart, and that change persists after the call.
			bool bAsZPart = (this.BasePartName == "Unconnected parts" && this.Num == "60000") || this.MainPart.IsImmaterial;
            if (bAsZPart && Num == "60000")
				this.BasePartName = _dstvTemplate.ZPart;

			// itemAttrs holds the parent's attributes plus this group's values, with coordinates
			// in the DSTV distance unit, and every written item receives it.
			BomLogicAttributeSet itemAttrs = new BomLogicAttributeSet(parentAttrs);
			addAttributes(ref itemAttrs, ref bomUnits, true);

			if (bAsZPart)
			{
				DSCROOTSCOMLib.GenericString rpnAttrs;
				itemAttrs.FillTokens(out rpnAttrs);
				// The Z line is the letter Z followed by the value of each Z header tag, each
				// preceded by the template separator.
				writer += "\n" + "Z";
				DstvTag[] tags = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagZ_Header);
				for (int i = 0; i < tags.Length; ++i)
				{
					string str = itemAttrs.EvaluateDstvTagItem(ref rpnAttrs, ref tags[i], _dstvTemplate.PutSpaceForEmptyValues);
					writer += _dstvTemplate.Separator + str;
				}
			}

			// Item order restarts for each group. The first visible, in-range main part item is
			// written first and the loop then stops, so at most one main part appears, ahead of
			// the other items.
			BomDstvGlobalItemTracker.resetOrder();
			for (int i = 0; i < childItems.Count; i++)
			{
				BomLogicItem logicItem = (BomLogicItem)childItems[i];
				if (logicItem.m_myItem.IsMainPart && !logicItem.m_myItem.bHideFromOutput && _dstvTemplate.IsInRange(logicItem.m_myItem.Num))
				{
					logicItem.m_nDstvItemOrder = BomDstvGlobalItemTracker.getNextOrder();
					logicItem.writeDstv(ref writer, itemAttrs, ref bomUnits, ref _dstvTemplate);
					break;
				}
			}
			// The remaining visible, in-range items follow in list order, each taking the next
			// order number.
			for (int i = 0; i < childItems.Count; i++)
			{
				BomLogicItem logicItem = (BomLogicItem)childItems[i];
				if (!logicItem.m_myItem.IsMainPart && !logicItem.m_myItem.bHideFromOutput && _dstvTemplate.IsInRange(logicItem.m_myItem.Num))
				{
					logicItem.m_nDstvItemOrder = BomDstvGlobalItemTracker.getNextOrder();
					logicItem.writeDstv(ref writer, itemAttrs, ref bomUnits, ref _dstvTemplate);
				}
			}
		}

		public override bool getAdditionalPositionNumberToTestIfEqual(BomLogicItem item, out string posNum)
		{
			// Items count as equal only when NumP and the main part flag both match; NumP 12 on a
			// main part yields 12True, which differs from 12False.
			posNum = item.m_myItem.NumP + item.m_myItem.IsMainPart.ToString();
			return true;
		}

		private long m_quantity;
		private string m_strBasePart		= "";
		private string m_strBasePartName = "";
		private string m_id					= "";
		private BomMainPart m_myItem;
		private string m_num				= "";
		private string m_assembly			= "";
		private string m_NCFile				= "";

        BomLogicAttributeSet m_EvaluatedMappingAttrs;

    }
}
