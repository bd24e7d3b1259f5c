/*
 * A BOM item for plates that adds thickness, width, two areas, contour length and an unwindable
 * flag to the base item fields. The XML constructor reads each from the first matching node under
 * part/. A value stays 0 or false when its node is missing, and a number also ends up 0 when its
 * text does not parse. The copy constructor copies them, and WriteXml emits the numeric ones after
 * the base output, then merges the collected summary into the caller's.
 */
using System;
using System.Xml;

namespace TorviTo
{
   class BomPlateItem : BomItem
   {
      public double Thickness;
      public double Width;
      public double Area1;
      public double Area2;
      public double ContourLength;
      public bool Unwindable;
      public bool isUnwindable { get { return Unwindable; } }

      public BomPlateItem()
      {
         m_nType = eSteelObjects.kPlate;
      }
      public BomPlateItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart)
         : base(XmlSrc, mainPartQuantity, _MainPart)
      {
         m_nType = eSteelObjects.kPlate;
         XmlNodeList nl = XmlSrc.SelectNodes("part/thickness");
         if (nl.Count > 0)
         {
            // Double.TryParse uses the current culture's number format, while WriteXml writes with
            // XmlConvert's culture-independent format.
            Double.TryParse(nl.Item(0).InnerText, out Thickness);
         }
         nl = XmlSrc.SelectNodes("part/width");
         if (nl.Count > 0)
         {
            Double.TryParse(nl.Item(0).InnerText, out Width);
         }
         nl = XmlSrc.SelectNodes("part/area1");
         if (nl.Count > 0)
         {
            Double.TryParse(nl.Item(0).InnerText, out Area1);
         }
         nl = XmlSrc.SelectNodes("part/area2");
         if (nl.Count > 0)
         {
            Double.TryParse(nl.Item(0).InnerText, out Area2);
         }
         nl = XmlSrc.SelectNodes("part/contourLength");
         if (nl.Count > 0)
         {
            Double.TryParse(nl.Item(0).InnerText, out ContourLength);
         }
         nl = XmlSrc.SelectNodes("part/isUnwidable");
         if (nl.Count > 0)
         {
            // Any text other than exactly "0", including empty text or "false", makes the plate
            // unwindable.
            Unwindable = nl.Item(0).InnerText != "0";
         }

      }
      public BomPlateItem(BomPlateItem src)
         : base(src)
      {
         this.Thickness = src.Thickness;
         this.Width = src.Width;
         this.Area1 = src.Area1;
         this.Area2 = src.Area2;
         this.ContourLength = src.ContourLength;
         this.Unwindable = src.Unwindable;
      }

      public override void WriteXml(ref XmlTextWriter writer, bool isStructured, ref LogicSummaryInfo ParentInfo)
      {
         LogicSummaryInfo thisInfo = new LogicSummaryInfo();

         base.WriteXml(ref writer, isStructured, ref thisInfo);

         // Thickness is written under two element names, IThick and IThickness.
         writer.WriteElementString("IThick", XmlConvert.ToString(Thickness));
         writer.WriteElementString("IThickness", XmlConvert.ToString(Thickness));
         writer.WriteElementString("IWidth", XmlConvert.ToString(Width));
         writer.WriteElementString("IArea1", XmlConvert.ToString(Area1));
         writer.WriteElementString("IArea2", XmlConvert.ToString(Area2));
         writer.WriteElementString("ContourLength", XmlConvert.ToString(ContourLength));

         ParentInfo.AddValuesFrom(thisInfo);
      }

   }
}
