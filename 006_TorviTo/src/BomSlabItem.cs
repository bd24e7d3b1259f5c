/*
 * Plate bill-of-materials item marked as a slab: the default and XML constructors set the slab
 * type, and the copy constructor sets nothing itself.
 */
using System.Xml;
using System.Windows.Forms;

namespace TorviTo
{
  class BomSlabItem : BomPlateItem 
  {
    public BomSlabItem():base()
    {
      m_nType = eSteelObjects.kSlab;
    }

    public BomSlabItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart):
      base(XmlSrc, mainPartQuantity, _MainPart)
    {
      m_nType = eSteelObjects.kSlab;
    }

    public BomSlabItem(BomSlabItem src) : base(src)
    {
    }
  }
}
