/*
 * Group for a compound beam whose child items are scaled by the beam's explicit quantity.
 * calculateQuantitiesForItems multiplies each item's main-part quantity before the base pass,
 * addChildrenValues sums the items into per-beam unit values and group totals, and
 * writeGroupAttributes writes them with the beam's identity. The beam item must be set through
 * CompoundBeam before any of these run.
 */
using System;
using System.Xml;

namespace TorviTo
{
    public class BomLogicGroupCompoundBeam : BomLogicGroup
    {
        BomCompoundBeamItem m_myItem;

        public BomCompoundBeamItem CompoundBeam
        {
            set
            {
                this.m_myItem = value;
            }
            get
            {
                return m_myItem;
            }
        }

        public BomLogicGroupCompoundBeam(LogicGroupType nType)
            : base(nType)
        {
        }

        #region Methods

        //yes, add all member values of item:
        public override void addChildrenValues()
        {
            // Unit values divide each item's total by the beam's explicit quantity, e.g. total
            // weight 120 with explicit quantity 4 adds 30; totals add the item's group values
            // undivided. Values add onto what is already there, so a second call doubles them.
            for (int i = 0; i < childItems.Count; i++)
            {
                BomLogicItem pItem = (BomLogicItem)childItems[i];
                m_dfUnitWeight += pItem.m_dfTotalWeight / m_myItem.ExplicitQuantity;
                m_dfUnitExactWeight += pItem.m_dfTotalExactWeight / m_myItem.ExplicitQuantity;
                m_dfUnitPaint += pItem.m_dfTotalPaint / m_myItem.ExplicitQuantity;
                m_dfUnitPrice += pItem.m_dfTotalPrice / m_myItem.ExplicitQuantity;
                // Unit amount sums item quantities without the division used for the other unit
                // values.
                m_nUnitAmount += pItem.m_nQuantity;

                m_dfTotalWeight += pItem.m_dfGroupWeight;
                m_dfTotalExactWeight += pItem.m_dfGroupExactWeight;
                m_dfTotalPaint += pItem.m_dfGroupPaint;
                m_dfTotalPrice += pItem.m_dfGroupPrice;
                m_nTotalAmount += pItem.m_nGroupQuantity;

                m_SLength += pItem.m_GroupLength;
                m_SArea += pItem.m_GroupArea;
                m_SSawLength += pItem.m_GroupSawLength;
            }
        }
        public override void calculateQuantitiesForItems()
        {
            for (int i = 0; i < childItems.Count; i++)
            {
                BomLogicItem pItem = (BomLogicItem)childItems[i];
                // Scaling precedes the base pass so that pass sees the multiplied value; e.g.
                // main-part quantity 2 in a beam of explicit quantity 3 becomes 6.
                pItem.m_nMainPartQuantity *= m_myItem.ExplicitQuantity;

            }
            base.calculateQuantitiesForItems();
        }


        /// <summary>
        /// Left empty so no child item is removed from this group.
        /// </summary>
        public override void removeUnnecessaryItems()
        {
            // we keep the beams
        }
        public override void writeGroupAttributes(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            writer.WriteElementString("MName", m_strClassName);
            writer.WriteElementString("MNote", "");
            writer.WriteElementString("MId", m_myItem.MainPartId);
            writer.WriteElementString("MGroup", m_myItem.Id);
            writer.WriteElementString("MClass", m_strClassName);
            string tStr;

            // MTOC joins beam number and class name with a hyphen, e.g. 12 and HEA give 12-HEA.
            tStr = m_myItem.Num;
            tStr += '-';
            tStr += this.m_strClassName;
            writer.WriteElementString("MTOC", tStr);
            writer.WriteElementString("MNum", m_myItem.Num);
            Int64 quantity;
            // Int64 product of the beam's explicit and main-part quantities, e.g. 3 and 2 write 6.
            quantity = m_myItem.ExplicitQuantity * m_myItem.m_mainPartQuantity;
            writer.WriteElementString("MQuantity", quantity.ToString());

            writer.WriteElementString("MUnitWeight", System.Xml.XmlConvert.ToString(m_dfUnitWeight));
            writer.WriteElementString("MUnitExactWeight", System.Xml.XmlConvert.ToString(m_dfUnitExactWeight));
            writer.WriteElementString("MUnitPaint", System.Xml.XmlConvert.ToString(m_dfUnitPaint));
            writer.WriteElementString("MUnitAmount", m_nUnitAmount.ToString());
            writer.WriteElementString("MTotalWeight", System.Xml.XmlConvert.ToString(m_dfTotalWeight));
            writer.WriteElementString("MTotalExactWeight", System.Xml.XmlConvert.ToString(m_dfTotalExactWeight));
            writer.WriteElementString("MTotalPaint", System.Xml.XmlConvert.ToString(m_dfTotalPaint));
            writer.WriteElementString("MTotalAmount", m_nTotalAmount.ToString());
            writer.WriteElementString("MUnitPrice", m_dfUnitPrice.ToString());
            writer.WriteElementString("MTotalPrice", m_dfTotalPrice.ToString());
        }
        #endregion // Methods
    }
}
