/*
 * Sorts a group's direct logic items into category subgroups by their Summary text and writes them
 * as nested "Summary" elements. calculateQuantitiesForItems scales each direct item's quantities
 * by its main-part quantity. createSubGroups moves items from childItems into a subgroup whose
 * first item has the same Summary, creating a beam, plate or grating subgroup when none matches.
 * writeXml writes any items still left on the group in one "Summary" block, then each subgroup in
 * its own "Summary" wrapper.
 */
using System;
using System.Xml;
using AST_DotNetRoots;

namespace TorviTo
{
  /// <summary>
  /// Description of BomLogicGroupAllCategoryWithSummary.
  /// </summary>
  public class BomLogicGroupAllCategoryWithSummary : BomLogicGroup
  {
    public BomLogicGroupAllCategoryWithSummary(LogicGroupType nType) : base(nType)
    {
    }

    /// <summary>
    /// After the base computation, the explicit and plain quantities of each direct item are
    /// multiplied by m_nMainPartQuantity, e.g. 2 with a main-part quantity of 3 becomes 6. The item
    /// is then flagged as having its quantity used as a single-part quantity.
    /// </summary>
    public override void calculateQuantitiesForItems()
    {
      base.calculateQuantitiesForItems();
      for (int kItem = 0; kItem < childItems.Count; kItem++)
      {
        BomLogicItem child = (BomLogicItem)childItems[kItem];
        child.m_nExplicitQuantity *= child.m_nMainPartQuantity;
        child.m_nQuantity *= child.m_nMainPartQuantity;
        child.getItem().m_bQuantityIsUsedAsSPQuantInModel = true;
      }
    }

    public override void createSubGroups()
    {
      // Each pass handles childItems[0] and removes it once placed, so the loop ends when the list
      // is empty or an item of unsupported type is met.
      while (childItems.Count > 0)
      {
        bool bFound = false;
        BomLogicItem currentItem = (BomLogicItem)(childItems[0]);
        for (int kCategory = 0; kCategory < childGroups.Count; kCategory++)
        {
          BomLogicGroup categoryGroup = (BomLogicGroup)(childGroups[kCategory]);
          // A subgroup is matched only through its first item, so every item added here shares the
          // Summary of that first item.
          if (categoryGroup.childItems.Count > 0)
          {
            BomLogicItem categoryItem = (BomLogicItem)(categoryGroup.childItems[0]);
            if (categoryItem.m_myItem.Summary == currentItem.m_myItem.Summary)
            {
              bFound = true;
              // add item to this group
              categoryGroup.AddItem(currentItem);
              // The XML name and class name are set again on each addition, to the same values as
              // before.
              categoryGroup.setNameForXml(currentItem.m_myItem.Summary);
              categoryGroup.setNameForClass(m_strClassName);
              childItems.RemoveAt(0);
              break;
            } 
          }
        }
        if (!bFound)
        {
          // add new subgroup for this one
          BomLogicGroup newCategoryGroup = null;
          // Beams, bent beams and compound beams share one subgroup type. The type of the first
          // item with a given Summary picks the subgroup, and later items with that Summary join
          // it whatever their type.
          if (currentItem.getType() == LogicItemType.kBeam ||
              currentItem.getType() == LogicItemType.kBeamBent ||
              currentItem.getType() == LogicItemType.kBeamCompound)
          {
            newCategoryGroup = createGroup(LogicGroupType.kCategAllWithSummaryDstvBeam);
          }
          else if (currentItem.getType() == LogicItemType.kPlate)
          {
            newCategoryGroup = createGroup(LogicGroupType.kCategAllWithSummaryDstvPlate);
          }
          else if (currentItem.getType() == LogicItemType.kGrating)
          {
            newCategoryGroup = createGroup(LogicGroupType.kCategAllWithSummaryDstvGrating);
          }
          // Other types not yet defined

          if (newCategoryGroup != null)
          {
            newCategoryGroup.AddItem(currentItem);
            newCategoryGroup.setNameForXml(currentItem.m_myItem.Summary);
            newCategoryGroup.setNameForClass(m_strClassName);
            childItems.RemoveAt(0);

            AddSubGroup(newCategoryGroup);
          }
          else
          { // type not known
            // Ends the whole loop, leaving this item and all after it in childItems; writeXml then
            // writes them directly under the group.
            break;
          }
        }
      }

      // groupIdenticalChildren in each subgroup
      for (int j = 0; j < childGroups.Count; j++)
      {
        ((BomLogicGroup)childGroups[j]).groupIdenticalChildren();
      }
    }

    /// <summary>
    /// Every naming element carries the class name. Unit paint is written only when positive, while
    /// total paint is always written. Amounts and prices use ToString rather than XmlConvert, so
    /// prices follow the current culture's number format.
    /// </summary>
    public override void writeGroupAttributes(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
    {
      writer.WriteElementString("MName", this.m_strClassName);
      writer.WriteElementString("MNote", "");
      writer.WriteElementString("SSummary", this.m_strClassName);
      writer.WriteElementString("MGroup", this.m_strClassName);
      writer.WriteElementString("MClass", this.m_strClassName);
      writer.WriteElementString("MTOC", this.m_strClassName);
      
      writer.WriteElementString("MUnitWeight", XmlConvert.ToString(this.m_dfUnitWeight));
      writer.WriteElementString("MUnitExactWeight", XmlConvert.ToString(this.m_dfUnitExactWeight));
      if (this.m_dfUnitPaint > 0)
        writer.WriteElementString("MUnitPaint", XmlConvert.ToString(this.m_dfUnitPaint));

      writer.WriteElementString("MTotalWeight", XmlConvert.ToString(this.m_dfTotalWeight));
      writer.WriteElementString("MTotalExactWeight", XmlConvert.ToString(this.m_dfTotalExactWeight));
      writer.WriteElementString("MTotalPaint", XmlConvert.ToString(this.m_dfTotalPaint));

      writer.WriteElementString("MUnitAmount", this.m_nUnitAmount.ToString());
      writer.WriteElementString("MTotalAmount", this.m_nTotalAmount.ToString());

      writer.WriteElementString("MUnitPrice", this.m_dfUnitPrice.ToString());
      writer.WriteElementString("MTotalPrice", this.m_dfTotalPrice.ToString());
    }

    /// <summary>
    /// Writes the xml for this group to an AST file.
    /// </summary>
    public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
    {
      // A group with neither items nor subgroups writes nothing, not even an empty element.
      if ((this.childGroups.Count + this.childItems.Count) == 0)
        return;

      writer.WriteStartElement(this.m_strNameForXml);

      if (this.childItems.Count > 0)
      {
        writer.WriteStartElement("Summary");

        writeGroupAttributes(ref writer, ref ParentInfo);

        for (int jApp = 0; jApp < this.childItems.Count; ++jApp)
        {
          BomLogicItem item = (BomLogicItem) this.childItems[jApp];
          // Items flagged bHideFromOutput are skipped, but the surrounding "Summary" element and
          // its group attributes are still written.
          if (!item.m_myItem.bHideFromOutput)
          {
            writer.WriteStartElement("item");
            item.writeXml(ref writer, ref ParentInfo);
            writer.WriteEndElement();
          }
        }
        writer.WriteEndElement();
      }
      for (int kSubgroup = 0; kSubgroup < this.childGroups.Count; ++kSubgroup)
      {
        // Each subgroup's own element sits inside an extra "Summary" element; an empty subgroup
        // writes nothing itself, which leaves an empty "Summary" wrapper.
        writer.WriteStartElement("Summary");
        ((BomLogicGroup) this.childGroups[kSubgroup]).writeXml(ref writer, ref ParentInfo);
        writer.WriteEndElement();
      }

      writer.WriteEndElement();
    } // end of public method writeXml
  }
}
