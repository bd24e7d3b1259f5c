/*
 * A beam-derived BOM item that sets its object type to the concrete-beam kind when built empty or
 * from an XML node; the copy constructor only calls the base copy constructor.
 */
using System.Xml;

namespace TorviTo
{
   class BomConcreteBeamItem : BomBeamItem
   {
      public BomConcreteBeamItem()
      {
         m_nType = eSteelObjects.kConcreteBeam;
      }
      public BomConcreteBeamItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart)
         : base(XmlSrc, mainPartQuantity, _MainPart)
      {
         m_nType = eSteelObjects.kConcreteBeam;
      }
      public BomConcreteBeamItem(BomConcreteBeamItem src)
         : base(src)
      {
      }
   }
}
