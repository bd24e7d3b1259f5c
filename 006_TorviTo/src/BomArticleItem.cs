/*
 * Represents an article entry in the bill of materials; both the default and the XML constructor
 * tag the item as kArticle, and BomItem does all of the XML parsing.
 */
using System.Xml;
using DSCROOTSCOMLib;

namespace TorviTo
{
	/// <summary>
	/// Summary description for BomArticleItem.
	/// </summary>
	class BomArticleItem : BomItem
	{
		public BomArticleItem()
		{
			m_nType=eSteelObjects.kArticle;
		}

		public BomArticleItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart) : base(XmlSrc, mainPartQuantity, _MainPart)
		{
			m_nType=eSteelObjects.kArticle;
		}
        public BomArticleItem(BomArticleItem src) : base(src)
        {
        }

    }
}
