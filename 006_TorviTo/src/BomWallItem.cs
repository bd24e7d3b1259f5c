/*
 * Defines a plate item typed as a wall. The default and XML constructors set m_nType to kWall, the
 * latter after the base constructor runs; the copy constructor defers entirely to the base copy.
 */
using System.Xml;

namespace TorviTo
{
    class BomWallItem : BomPlateItem
    {
        public BomWallItem()
        {
            m_nType = eSteelObjects.kWall;
        }
 
        //------------------------------------------------------------------
        // Constructor
		public BomWallItem( XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart ) : base(XmlSrc,mainPartQuantity,_MainPart)
		{
			m_nType = eSteelObjects.kWall;
		}

        //------------------------------------------------------------------
        // Copy Constructor 
        public BomWallItem( BomWallItem src ) : base(src)
        {
        }
    }
}
