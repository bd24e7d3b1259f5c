/*
 * Group for one assembly that exposes its totals as named attributes for two outputs.
 * evaluateTokens resolves a list of mapping names against the assembly's attribute set, keeps the
 * results and recurses into child items and groups; writeGroupAttributes later emits those results
 * as extra XML elements, so evaluation must come first for them to appear. writeXml wraps each
 * child group in an item element, and writeDstv hands the parent's attributes plus this assembly's
 * down to child groups.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace TorviTo
{
    public class BomLogicGroupAssembly : BomLogicGroup
    {
        /// <summary>
        /// The name serves as MAssembly and also as MTOC and MGroup, and in XML as MClass and
        /// MName.
        /// </summary>
        public string AssemblyName
        {
            set { this.m_assemblyName = value; }
            get { return this.m_assemblyName; }
        }

        public bool bGetSetXslContainsSingleparts
        {
            set { this.bXslContainsSingleparts = value; }
            get { return this.bXslContainsSingleparts; }
        }
        private String m_assemblyName;
        /// <summary>
        /// Results of evaluateTokens keyed by mapping name; created in the constructor so
        /// writeGroupAttributes can iterate it even when no evaluation ran.
        /// </summary>
        private BomLogicAttributeSet m_EvaluatedMappingAttrs;
        private bool bXslContainsSingleparts;

        public BomLogicGroupAssembly(LogicGroupType nType)
            : base(nType)
        {
            m_EvaluatedMappingAttrs = new BomLogicAttributeSet();
        }

        /// <summary>
        /// Shared by fillAttributes and writeDstv so both outputs name the attributes identically.
        /// Weights and paint become unit-formatted display strings; MAWeight takes the total weight
        /// while MAPaint takes the unit paint.
        /// </summary>
        private void addAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            attrSet.AddAttr("MAssembly", m_assemblyName);
            attrSet.AddAttr("MAWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfTotalWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("MAExactWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfTotalExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("MAPaint", bomUnits.astUnitOfArea.getDisplayString(m_dfUnitPaint, bomUnits.TrimLastZeros));
            attrSet.AddAttr("MAAmount", m_nUnitAmount);

            // main amount
            attrSet.AddAttr("MAMainAmount", m_mainAmount.ToString());
            attrSet.AddAttr("MAPrice", m_dfUnitPrice);

            attrSet.AddAttr("MTOC", m_assemblyName);
            attrSet.AddAttr("MGroup", m_assemblyName);
        }
        public virtual void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            addAttributes(ref attrSet, ref bomUnits);
            BomDbAccess.FillEmptyTokens(ref attrSet, false);
        }

        /// <summary>
        /// A null list returns at once, so child items and groups are not evaluated either. Each
        /// name with a template mapping is run through the token set built from this assembly's
        /// attributes, and the resulting text is stored under that name.
        /// </summary>
        public override void evaluateTokens(string[] mappingList, ref BomUnits bomUnits)
        {
            if (mappingList == null)
                return;
            BomLogicAttributeSet set;

            set = new BomLogicAttributeSet();
            fillAttributes(ref set, ref bomUnits);
            DSCROOTSCOMLib.GenericString tokens;
            set.FillTokens(out tokens);

            // local variables
            DSCROOTSCOMLib.StringWrap strWr;
            int retVal;
            object retObj;
            String interValue;

            for (int i = 0; i < mappingList.Length; i++)
            {
                // Reset on every pass so a success from an earlier name is not stored again under
                // this one.
                retVal = 0;
                retObj = null;

                /* find mapping on the itemexist in DB*/
                interValue = TemplateMapping.FindMappingValue(mappingList[i], 1 /*default thynumber*/);
                // A null result means the name has no mapping, and it is skipped.
                if (interValue != null)
                {
                    strWr = new DSCROOTSCOMLib.StringWrapClass();
                    strWr.text = interValue;
                    try
                    {
                        tokens.create(strWr);
                        // The result is read back from the same wrapper that create was given.
                        retObj = strWr.text;
                        retVal = 1;

                    }
                    catch (System.SystemException)
                    {
                        // A name the token set rejects with a SystemException is dropped rather
                        // than stored.
                        retVal = 0;
                        //doesn't exist in the token base
                    }
                }
                if (retVal == 1)
                {
                    m_EvaluatedMappingAttrs.AddAttr(mappingList[i], retObj);
                }
            }

            // Children get the same mapping list, so every level below evaluates its own values.
            for (int i = 0; i < childItems.Count; i++)
            {
                BomLogicItem pItem = (BomLogicItem)childItems[i];
                pItem.evaluateTokens(mappingList, ref bomUnits);
            }

            for (int i = 0; i < childGroups.Count; i++)
            {
                BomLogicGroup pGroup = (BomLogicGroup)childGroups[i];
                pGroup.evaluateTokens(mappingList, ref bomUnits);
            }
        }

        /// <summary>
        /// Extra elements from m_EvaluatedMappingAttrs follow the fixed ones; a key such as A#B is
        /// written as element AXXXB.
        /// </summary>
        public override void writeGroupAttributes(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            writer.WriteElementString("MAssembly", m_assemblyName);
            writer.WriteElementString("MAWeight", System.Xml.XmlConvert.ToString(m_dfTotalWeight));
            writer.WriteElementString("MAExactWeight", System.Xml.XmlConvert.ToString(m_dfTotalExactWeight));
            writer.WriteElementString("MAPaint", System.Xml.XmlConvert.ToString(m_dfUnitPaint));
            writer.WriteElementString("MAAmount", m_nUnitAmount.ToString());

            // main amount
            writer.WriteElementString("MAMainAmount", m_mainAmount.ToString());

            writer.WriteElementString("MAPrice", m_dfUnitPrice.ToString());
            writer.WriteElementString("MGroup", m_assemblyName);
            writer.WriteElementString("MClass", m_assemblyName);
            writer.WriteElementString("MName", m_assemblyName);
            writer.WriteElementString("MTOC", m_assemblyName);

            //--write extra attributes in xml
            foreach (System.Collections.Generic.KeyValuePair<string, object> attr in m_EvaluatedMappingAttrs.getDictionary())
            {
                // we must replace special characters
                String tempStr = attr.Key.Replace("#", "XXX");
                writer.WriteElementString(tempStr, attr.Value.ToString());
            }
            //---end extra attributes in xml
        }

        /// <summary>
        /// An empty group writes nothing. Child items are not written here; each child group is
        /// wrapped in its own item element.
        /// </summary>
        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            if (childGroups.Count == 0 && childItems.Count == 0)
            {
                return;
            }
            // group attributes are written only if the assembly level demands that
            if (BomModelExtractRepr.isAssemblyLevelPresent())
            {
                // The opening here and the closing below use the same check, so the element stays
                // balanced as long as the check's answer doesn't change during the call.
                writer.WriteStartElement(m_strNameForXml);
                writeGroupAttributes(ref writer, ref ParentInfo);
            }
            for (int i = 0; i < childGroups.Count; i++)
            {
                // another layer for proper assembly recognition under the assembly layer
                writer.WriteStartElement("item");
                BomLogicGroup pGroup = (BomLogicGroup)childGroups[i];
                pGroup.writeXml(ref writer, ref ParentInfo);
                writer.WriteEndElement();
            }
            // the assembly element is closed only if demanded
            if (BomModelExtractRepr.isAssemblyLevelPresent())
            {
                writer.WriteEndElement();
            }
        }
        /// <summary>
        /// Appends nothing itself: it builds an attribute set from the parent's, adds this
        /// assembly's attributes and hands it to each child group; child items are not visited.
        /// </summary>
        public override void writeDstv(ref string writer,
                                         BomLogicAttributeSet parentAttrs,
                                         ref BomUnits bomUnits,
                                         ref BomDstvTemplate _dstvTemplate)
        {
            // attributes
            BomLogicAttributeSet attrSet = new BomLogicAttributeSet(parentAttrs);
            addAttributes(ref attrSet, ref bomUnits);

            for (int i = 0; i < childGroups.Count; i++)
            {
                BomLogicGroup pGroup = (BomLogicGroup)childGroups[i];
                pGroup.writeDstv(ref writer, attrSet, ref bomUnits, ref _dstvTemplate);
            }
        }
    }
}
