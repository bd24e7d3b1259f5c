/*
 * Connector pattern logic item: it writes all its XML elements itself without calling the base
 * writeXml, and fills attributes for bolt-like connectors. For DSTV output, writeDstv resets
 * m_bExists and fills the set through fillAttributesDstv instead of fillAttributes. When a DSTV
 * template is active, fillAttributesDstv looks the connector up by standard key and diameter in
 * the BomDstvGlobalItemTracker, which is shared through static members. A first occurrence
 * receives the next connector number and gets an S record plus an A record. A repeat reuses the
 * earlier number, sets m_bExists, and gets only the A record. The numbers therefore depend on the
 * order in which writeDstv is called across all items.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DSCROOTSCOMLib;

namespace TorviTo
{
    /// <summary>
    /// m_bExists below is written by fillAttributesDstv and read by writeDstv within the same call.
    /// </summary>
    public class BomLogicItemConnectorPattern : BomLogicItem
    {
        //form the new format of Dstv the "S" line export must be unique
        private bool m_bExists;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="nType">定义类型</param>
        /// <param name="bomItem">图块</param>
        public BomLogicItemConnectorPattern(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem)
        {
        }

        /// <summary>
        /// 这个方法用写的格式输出一系列的项目，其格式由形参决定
        /// </summary>
        /// <param name="writer">XmlTextWriter 代表了xml生成输出的格式</param>
        /// <param name="ParentInfo">LogicSummaryInfo 输出的Info</param>
        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            // The cast throws InvalidCastException if the wrapped item is not a
            // BomConnectorPatternItem.
            BomConnectorPatternItem item = (BomConnectorPatternItem)m_myItem;

            // The base writeXml is not called, so every common element such as id is written here.
            writer.WriteElementString("id", item.Id);
            writer.WriteElementString("IName", item.Name);
            writer.WriteElementString("IClass", item.ItemClass);
            // In the XML, INum and IPNum both take the item's Num. In DSTV template mode,
            // fillAttributesDstv replaces both with the tracker number instead.
            writer.WriteElementString("INum", item.Num);
            writer.WriteElementString("IPNum", item.Num);
            writer.WriteElementString("IDStV", item.DStV);
            writer.WriteElementString("IStandard", item.StandardKey);
            writer.WriteElementString("IDiameter", XmlConvert.ToString(item.Diameter));
            writer.WriteElementString("ILength", XmlConvert.ToString(item.BoltLength));
            writer.WriteElementString("IRadius", XmlConvert.ToString(item.Radius));
            writer.WriteElementString("IMaterial", item.MaterialName);
            // The quantity and weight values are inherited fields of the logic item, not
            // properties of the connector item.
            writer.WriteElementString("IQuantity", m_nQuantity.ToString());
            writer.WriteElementString("IWeight", XmlConvert.ToString(m_dfWeight));
            writer.WriteElementString("ITotalWeight", XmlConvert.ToString(m_dfTotalWeight));
            writer.WriteElementString("ITotalExactWeight", XmlConvert.ToString(m_dfTotalExactWeight));
            // IUnitWeight repeats m_dfWeight, the same value as IWeight above.
            writer.WriteElementString("IUnitWeight", XmlConvert.ToString(m_dfWeight));
            writer.WriteElementString("IUnitExactWeight", XmlConvert.ToString(m_dfExactWeight));
            writer.WriteElementString("IGlobalWeight", XmlConvert.ToString(m_dfGroupWeight));
            writer.WriteElementString("IGlobalExactWeight", XmlConvert.ToString(m_dfGroupExactWeight));
            writer.WriteElementString("IGlobalQuantity", m_nGroupQuantity.ToString());

            // Indexes 0 to 3 require External to hold at least four entries.
            writer.WriteElementString("IExternal1", m_myItem.External[0]);
            writer.WriteElementString("IExternal2", m_myItem.External[1]);
            writer.WriteElementString("IExternal3", m_myItem.External[2]);
            writer.WriteElementString("IExternal4", m_myItem.External[3]);

            // proto updateRequestsUsedIds
            writer.WriteElementString("UpdReqUsedIds", m_myItem.UpdReqUsedIds);

            /*
             *	user defined fields
             */
            // bolt user defined attributes
            for (int i = 1; i <= 10; i++)
            {
                // This produces the element names IUserAttr1 to IUserAttr10, with the same 1-based
                // index passed to getUserAttrList.
                string name = "IUserAttr" + i.ToString();
                writer.WriteElementString(name, getUserAttrList(i));
            }

            // The joint name is written after the user attributes and before the mapped
            // attributes.
            writer.WriteElementString("IJointName", m_myItem.JointName);

            // Mapped attributes follow the fixed elements in dictionary order.
            foreach (KeyValuePair<string, object> pair in m_EvaluatedMappingAttrs.getDictionary())
            {
                // '#' is not a valid character in an XML element name, so it is replaced. For
                // example, "Len#2" becomes the element "LenXXX2".
                string attrName = pair.Key.Replace("#", "XXX");
                writer.WriteElementString(attrName, pair.Value.ToString());
            }
        }

        ///<summary>这个方法用dstv格式输出一系列的项目，其格式由形参决定</summary>
        ///<param name="writer">输出的string</param>
        ///<param name="parentAttrs">BomLogicAttributeSet 属性集合</param>
        ///<param name="bomUnits">BomUnits 用户设置的单位环境</param>
        public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs,
                                       ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
            // The flag is reset on every call, so it reflects only this call's tracker lookup.
            m_bExists = false;
            BomLogicAttributeSet attrSet = new BomLogicAttributeSet(parentAttrs);

            // fillAttributesDstv does not call the base fillAttributes or FillEmptyTokens. The set
            // therefore holds only what it adds on top of parentAttrs.
            fillAttributesDstv(ref attrSet, ref bomUnits);

            GenericString evaluatedDstvTokens;
            attrSet.FillTokens(out evaluatedDstvTokens);
            // Outside template mode fillAttributesDstv returns before touching m_bExists, so the
            // flag stays false and the S record is always written.
            if (!m_bExists)
            {
                writer += "\n" + "S";

                // The S tags come from the template's "Other" part, the same group as the A tags
                // below.
                DstvTag[] dstvBoltSuperset = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagS_Other);
                int i;
                for (i = 0; i < dstvBoltSuperset.Length; i++)
                {
                    string currentItemPart = attrSet.EvaluateDstvTagItem(ref evaluatedDstvTokens,
                                                                         ref dstvBoltSuperset[i],
                                                                         _dstvTemplate.PutSpaceForEmptyValues);
                    writer += _dstvTemplate.Separator + currentItemPart;
                }

                // A first occurrence writes its A record right after the S record.
                writer += "\n" + "A";

                DstvTag[] dstvBoltASuperset = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_Other);
                for (i = 0; i < dstvBoltASuperset.Length; i++)
                {
                    string currentItemPart = attrSet.EvaluateDstvTagItem(ref evaluatedDstvTokens,
                                                                         ref dstvBoltASuperset[i],
                                                                         _dstvTemplate.PutSpaceForEmptyValues);
                    writer += _dstvTemplate.Separator + currentItemPart;
                }
            }

            else
            {
                // A connector already numbered by an earlier call gets only its A record.
                writer += "\n" + "A";

                DstvTag[] dstvBoltASuperset = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_Other);
                for (int i = 0; i < dstvBoltASuperset.Length; i++)
                {
                    string currentItemPart = attrSet.EvaluateDstvTagItem(ref evaluatedDstvTokens,
                                                                         ref dstvBoltASuperset[i],
                                                                         _dstvTemplate.PutSpaceForEmptyValues);
                    writer += _dstvTemplate.Separator + currentItemPart;
                }
            }

            // tests for updateRequestsUsedIds
            BomUpdReqUsedObjDataTracker.addTokensFromItem(m_myItem, attrSet.EvaluatedDstvTokens);
        }

        /// <summary>
        /// 这个方法填充图块的属性
        /// </summary>
        /// <param name="attrSet">当前的属性表</param>
        /// <param name="bomUnits">单位环境</param>
		public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            //calls the base class BomLogicItem.fillAttributes
            base.fillAttributes(ref attrSet, ref bomUnits);
            // The cast throws InvalidCastException for any item that is not a
            // BomConnectorPatternItem.
            BomConnectorPatternItem item = (BomConnectorPatternItem)m_myItem;

            attrSet.AddAttr("id", item.Id);
            attrSet.AddAttr("IName", item.Name);
            attrSet.AddAttr("IClass", item.ItemClass);
            attrSet.AddAttr("IDStV", item.DStV);
            attrSet.AddAttr("IStandard", item.StandardKey);
            attrSet.AddAttr("IDiameter", bomUnits.astUnitOfDistance.getDisplayString(item.Diameter, bomUnits.TrimLastZeros));
            // ILength goes through SetAttr, while the neighbouring attributes use AddAttr.
            attrSet.SetAttr("ILength", bomUnits.astUnitOfDistance.getDisplayString(item.BoltLength, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IRadius", bomUnits.astUnitOfDistance.getDisplayString(item.Radius, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IMaterial", item.MaterialName);
            attrSet.AddAttr("IQuantity", m_nQuantity);
            attrSet.AddAttr("IWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ITotalWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfTotalWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ITotalExactWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfTotalExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IUnitWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IUnitExactWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfGroupWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalExactWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfGroupExactWeight, bomUnits.TrimLastZeros));
            // Unlike fillAttributesDstv, this method adds no External attributes and does no
            // connector numbering.
            attrSet.AddAttr("IGlobalQuantity", m_nGroupQuantity);
        }

        /// <summary>
        /// This method adds the same attributes as fillAttributes plus External1 to External4. In
        /// template mode it also updates the shared connector tracker, so each call has a side
        /// effect. A second call for the same standard and diameter sees the connector as already
        /// used.
        /// </summary>
        public void fillAttributesDstv(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            BomConnectorPatternItem item = (BomConnectorPatternItem)m_myItem;

            attrSet.AddAttr("id", item.Id);
            attrSet.AddAttr("IName", item.Name);
            attrSet.AddAttr("IClass", item.ItemClass);
            attrSet.AddAttr("IDStV", item.DStV);
            attrSet.AddAttr("IStandard", item.StandardKey);
            attrSet.AddAttr("IDiameter", bomUnits.astUnitOfDistance.getDisplayString(item.Diameter, bomUnits.TrimLastZeros));
            attrSet.SetAttr("ILength", bomUnits.astUnitOfDistance.getDisplayString(item.BoltLength, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IRadius", bomUnits.astUnitOfDistance.getDisplayString(item.Radius, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IMaterial", item.MaterialName);
            attrSet.AddAttr("IQuantity", m_nQuantity);
            attrSet.AddAttr("IWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ITotalWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfTotalWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ITotalExactWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfTotalExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IUnitWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IUnitExactWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfGroupWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalExactWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfGroupExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalQuantity", m_nGroupQuantity);

            // Filling items
            attrSet.AddAttr("IExternal1", item.External[0]);
            attrSet.AddAttr("IExternal2", item.External[1]);
            attrSet.AddAttr("IExternal3", item.External[2]);
            attrSet.AddAttr("IExternal4", item.External[3]);

            // In non-template mode the method returns here, so INum, IPNum and IOrder are not set
            // and m_bExists keeps the value writeDstv gave it.
            if (BomModelExtractRepr.IsDstvTemplate() == false)
            {
                return;
            }

            //Specific to new Dstv
            BomDstvGlobalItemTracker.ConnectorData connData;
            // The connector is identified by standard key plus diameter. nNumber is 0 for the
            // lookup.
            connData.sStandard = item.StandardKey;
            connData.dDiameter = item.Diameter;
            connData.nNumber = 0;
            // -1 means this standard and diameter are not yet registered. Any other value is the
            // number assigned earlier.
            long num = BomDstvGlobalItemTracker.IsConnectorUsed(connData);

            if (num == -1)
            {
                // The counter is incremented before it is read. If the counter is 0, the first new
                // connector gets 1, the next distinct one gets 2, and a repeat of the first gets 1
                // again.
                BomDstvGlobalItemTracker.ConnectorNumber++;
                num = BomDstvGlobalItemTracker.ConnectorNumber;
                connData.nNumber = num;
                BomDstvGlobalItemTracker.AddUsedConnector(connData);
            }
            else
            {
                // writeDstv reads this flag after the call to decide that only the A record is
                // written.
                m_bExists = true;
            }

            // IOrder comes from the inherited m_nDstvItemOrder.
            attrSet.SetAttr("IOrder", m_nDstvItemOrder.ToString());
            // INum and IPNum are overwritten with the tracker number, replacing whatever values
            // they held before.
            attrSet.SetAttr("INum", num.ToString());
            attrSet.SetAttr("IPNum", num.ToString());
        }
    }
}
