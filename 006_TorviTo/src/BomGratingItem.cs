/*
 * A plate-derived BOM item for gratings that also reads a connector name from the source XML and
 * writes it, together with a connector count, after the plate elements.
 */
using System.Xml;

namespace TorviTo
{
   class BomGratingItem : BomPlateItem
   {
      public string ConnectorName;
      public BomGratingItem()
      {
         m_nType = eSteelObjects.kGrating;
      }
      public BomGratingItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart)
         : base(XmlSrc, mainPartQuantity, _MainPart)
      {
         m_nType = eSteelObjects.kGrating;
         // Only the first part/ConnectorName node is used; with none, ConnectorName stays null.
         XmlNodeList nl = XmlSrc.SelectNodes("part/ConnectorName");
         if (nl.Count > 0)
         {
            ConnectorName = nl.Item(0).InnerText;
         }
      }
      public BomGratingItem(BomGratingItem src)
         : base(src)
      {
         this.ConnectorName = src.ConnectorName;
      }

      public override void WriteXml(ref XmlTextWriter writer, bool isStructured, ref LogicSummaryInfo ParentInfo)
      {
         LogicSummaryInfo thisInfo = new LogicSummaryInfo();

         // The base class writes its elements and collects its summary into thisInfo, which is
         // merged into the caller's ParentInfo only after the two grating elements are written.
         base.WriteXml(ref writer, isStructured, ref thisInfo);

         writer.WriteElementString("IGratingConnectorName", this.ConnectorName);
         writer.WriteElementString("IGratingConnectorQuantity", this.totalNumberOfGratingConnectors.ToString());

         ParentInfo.AddValuesFrom(thisInfo);
      }
   }
}
