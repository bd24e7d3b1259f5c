/*
 * Runs the base quantity calculation, then scales each child item's explicit quantity and quantity
 * by its main-part quantity and flags the item; the steps match BomLogicGroupAllCategory, but this
 * class derives from BomLogicGroup directly.
 */
namespace TorviTo
{
    public class BomLogicGroupAllCategoryBolts : BomLogicGroup
    {
        public BomLogicGroupAllCategoryBolts(LogicGroupType nType) : base(nType)
        {
        }
        
        public override void calculateQuantitiesForItems()
        {
            base.calculateQuantitiesForItems();
		
            for (int i = 0; i < childItems.Count; i++)
            {
                BomLogicItem pItem = (BomLogicItem)childItems[i];
                pItem.m_nExplicitQuantity *= pItem.m_nMainPartQuantity;
                pItem.m_nQuantity *= pItem.m_nMainPartQuantity;
                pItem.getItem().m_bQuantityIsUsedAsSPQuantInModel = true;
            }
        }
    }
}
