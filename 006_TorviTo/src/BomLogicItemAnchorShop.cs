namespace TorviTo
{
	///***********************************************************
	/// Class:		BomLogicItemAnchorShop
	/// 
	/// shop anchor item, handled like every other anchor
	///***********************************************************
	public class BomLogicItemAnchorShop : BomLogicItemAnchor
	{
		//***********************************************
		// constructor
		//***********************************************
		public BomLogicItemAnchorShop(LogicItemType nType, BomItem bomItem): base(nType, bomItem)
		{ 
			;
		}
	}
}
