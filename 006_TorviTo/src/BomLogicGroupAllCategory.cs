/*
 * Group whose quantity pass runs the base calculation, then multiplies each child item's explicit
 * quantity and quantity by its main-part quantity and sets the item's
 * m_bQuantityIsUsedAsSPQuantInModel flag.
 */
namespace TorviTo
{
    public class BomLogicGroupAllCategory : BomLogicGroup
    {
        public BomLogicGroupAllCategory(LogicGroupType nType) : base(nType)
        {
        }
        public override void calculateQuantitiesForItems()
        {
            base.calculateQuantitiesForItems();

            for (int i = 0; i < childItems.Count; i++)
            {
                BomLogicItem pItem = (BomLogicItem)childItems[i];
                // E.g. quantity 3 with main-part quantity 4 becomes 12.
                pItem.m_nExplicitQuantity *= pItem.m_nMainPartQuantity;
                pItem.m_nQuantity *= pItem.m_nMainPartQuantity;
                pItem.getItem().m_bQuantityIsUsedAsSPQuantInModel = true;
            }
        }
    }
}
