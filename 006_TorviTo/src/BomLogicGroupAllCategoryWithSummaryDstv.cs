/*
 * Summary group that scales child item quantities by main-part quantity and writes its totals as
 * XML. writeXml emits this group's summary elements into the element the caller has open, then
 * each visible item in its own item element, then recurses into child groups; subclasses extend
 * the summary through writeGroupAttributes.
 */
using System.Xml;

namespace TorviTo
{
    public class BomLogicGroupAllCategoryWithSummaryDstv : BomLogicGroup
    {
        public BomLogicGroupAllCategoryWithSummaryDstv(LogicGroupType nType)
            : base(nType)
        {
        }
        public override void calculateQuantitiesForItems()
        {
            base.calculateQuantitiesForItems();

            for (int i = 0; i < childItems.Count; i++)
            {
                BomLogicItem pItem = (BomLogicItem)childItems[i];
                // Scaling follows the base pass, so it multiplies the base results; e.g. quantity
                // 5 with main-part quantity 2 becomes 10.
                pItem.m_nExplicitQuantity *= pItem.m_nMainPartQuantity;
                pItem.m_nQuantity *= pItem.m_nMainPartQuantity;
                pItem.getItem().m_bQuantityIsUsedAsSPQuantInModel = true;
            }
        }

        public override void writeGroupAttributes(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            // m_strNameForXml fills MName, SSummary, MGroup and MTOC alike; MNote is always empty.
            writer.WriteElementString("MName", m_strNameForXml);
            writer.WriteElementString("MNote", "");
            writer.WriteElementString("SSummary", m_strNameForXml);
            writer.WriteElementString("MGroup", m_strNameForXml);
            writer.WriteElementString("MClass", m_strClassName);
            writer.WriteElementString("MTOC", m_strNameForXml);

            // These floating values go through XmlConvert, which writes them culture-invariant,
            // e.g. 1.5 stays 1.5 under any locale.
            writer.WriteElementString("MUnitWeight", System.Xml.XmlConvert.ToString(m_dfUnitWeight));
            writer.WriteElementString("MUnitExactWeight", System.Xml.XmlConvert.ToString(m_dfUnitExactWeight));
            writer.WriteElementString("MUnitPaint", System.Xml.XmlConvert.ToString(m_dfUnitPaint));
            writer.WriteElementString("MTotalWeight", System.Xml.XmlConvert.ToString(m_dfTotalWeight));
            writer.WriteElementString("MTotalExactWeight", System.Xml.XmlConvert.ToString(m_dfTotalExactWeight));
            writer.WriteElementString("MTotalPaint", System.Xml.XmlConvert.ToString(m_dfTotalPaint));
            writer.WriteElementString("MUnitAmount", m_nUnitAmount.ToString());
            writer.WriteElementString("MTotalAmount", m_nTotalAmount.ToString());
            writer.WriteElementString("MUnitPrice", m_dfUnitPrice.ToString());
            writer.WriteElementString("MTotalPrice", m_dfTotalPrice.ToString());
        }

        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            // An empty group returns before anything is written, so it leaves no summary elements.
            if (childGroups.Count == 0 && childItems.Count == 0)
            {
                return;
            }

            writeGroupAttributes(ref writer, ref ParentInfo);

            for (int i = 0; i < childItems.Count; i++)
            {
                BomLogicItem pItem = (BomLogicItem)childItems[i];
                // Hidden items are left out of the output; the group's own summary elements are
                // written regardless.
                if (!pItem.m_myItem.bHideFromOutput)
                {
                    writer.WriteStartElement("item");
                    pItem.writeXml(ref writer, ref ParentInfo);
                    writer.WriteEndElement();
                }
            }

            for (int i = 0; i < childGroups.Count; i++)
            {
                BomLogicGroup pGroup = (BomLogicGroup)childGroups[i];
                // Child groups get no wrapper element here, so their elements land beside this
                // group's.
                pGroup.writeXml(ref writer, ref ParentInfo);
            }

        }
    }
}
