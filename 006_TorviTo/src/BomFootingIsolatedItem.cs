/*
 * A plate-derived BOM item that sets its object type to the isolated-footing kind when built empty
 * or from an XML node; the copy constructor only calls the base copy constructor.
 */
using System.Xml;

namespace TorviTo
{
   class BomFootingIsolatedItem : BomPlateItem
   {
      public BomFootingIsolatedItem()
      {
         m_nType = eSteelObjects.kFootingIsolated;
      }
      public BomFootingIsolatedItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart)
         : base(XmlSrc, mainPartQuantity, _MainPart)
      {
         m_nType = eSteelObjects.kFootingIsolated;
      }
      public BomFootingIsolatedItem(BomFootingIsolatedItem src)
         : base(src)
      {
      }
   }
}
