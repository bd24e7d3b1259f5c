namespace TorviTo
{
	///***********************************************************
	/// Class:		BomLogicItemAnchorSite
	/// 
	/// site anchor item, handled like every other anchor
	///***********************************************************
	public class BomLogicItemAnchorSite : BomLogicItemAnchor
	{
		//***********************************************
		// constructor
		//***********************************************
		public BomLogicItemAnchorSite(LogicItemType nType, BomItem bomItem): base(nType, bomItem)
		{ 
			;
		}
	}
}
