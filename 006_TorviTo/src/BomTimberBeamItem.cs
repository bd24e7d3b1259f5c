/*
 * Defines a beam item typed as timber. The default and XML constructors set m_nType to
 * kTimberBeam, the latter after the base constructor runs; the copy constructor defers entirely to
 * the base copy.
 */
using System.Xml;

namespace TorviTo
{
    class BomTimberBeamItem : BomBeamItem
    {
        public BomTimberBeamItem()
        {
            m_nType = eSteelObjects.kTimberBeam;
        }

        //------------------------------------------------------------------
        // Constructor
		public BomTimberBeamItem( XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart ) : base(XmlSrc,mainPartQuantity,_MainPart)
		{
			m_nType = eSteelObjects.kTimberBeam;
		}

        //------------------------------------------------------------------
        // Copy Constructor 
        public BomTimberBeamItem( BomTimberBeamItem src ) : base(src)
        {
        }
        

    }
}
