namespace TorviTo
{
	///***********************************************************
	/// Class:		BomLogicItemArticle
	/// 
	/// Represents a logic article, which is not listed in the BomReport
	///***********************************************************
	public class BomLogicItemArticle : BomLogicItem
	{
		//***********************************************
		// constructor
		//***********************************************
		public BomLogicItemArticle(LogicItemType nType, BomItem bomItem):base(nType, bomItem)
		{
			;
		}

		//***********************************************
		// write this item as Dstv, just dummy for now
		//***********************************************
		public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs,
			ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
		{
			// The attribute set and tokens are built but never used, and no used tokens are
			// recorded for articles.
			BomLogicAttributeSet attrSet = new BomLogicAttributeSet(parentAttrs);
			fillAttributes(ref attrSet, ref bomUnits);

			DSCROOTSCOMLib.GenericString tokenSet;
			attrSet.FillTokens(out tokenSet);
		
			// do nothing
		}
	}
}
