/*
 * Builds an in-memory record of one detail drawing from an XML element and writes it back out as a
 * "Drawing" block. The XML constructor reads the drawing's attributes. It then turns each
 * "DetailObject" child into a BomDetailObject, taking the type from a "drawingType" attribute or,
 * failing that, from a "MainParts" or "SingleParts" child. While doing so it adds each main-part,
 * single-part and overview type it meets to the nr* counters. WriteXml emits the drawing fields
 * and one "Item" per detail whose ParentDrawingName matches this drawing's FileName. Both steps
 * take type names from the same fixed slots of BomDbAccess.SteelObjectNames: 19 main part, 18
 * single part, 20 overview.
 */
using System;
using System.Xml;
using TorviTo;

namespace TorviTo
{
  /// <summary>Steel object to contain drawings</summary>
  public class BomDetailDrawing: BomItem
  {
    public string DrawingNumber;
    public string FileName;
    public string FileLocation;
    public string DrawingType;
    public string DrawingTypeName;
    public string PrototypeName;
    public string RevisionMark;
    public string RevisionDate;
    public string RevisionDescription;
    public string RevisionAuthor;
    public string IssueDate;
    public string FileDate;
    public string UpdateStatus;
    /// <summary>
    /// Details of this drawing; the XML constructor fills one slot per "DetailObject" child, in
    /// document order.
    /// </summary>
    public BomDetailObject[] DetailObjects;
    /// <summary>
    /// Set to 0 by the building constructors and copied by the copy constructor; nothing in this
    /// class reads or advances it.
    /// </summary>
    public int CurrentDetailIndex;
    /// <summary>
    /// The drawing's own type and each detail's resolved type each add one, so a main-part drawing
    /// with two main-part details ends with nrMainParts of 3; a type outside the three cases adds
    /// nothing.
    /// </summary>
    public int nrMainParts;
    public int nrSingleParts;
    public int nrOverviews;

    /// <summary>Default constructor</summary>
    public BomDetailDrawing()
    {
      // An empty array rather than null, so Length and Array.Resize work before any detail is
      // added.
      m_nType = eSteelObjects.kDetailDrawing;
      DetailObjects = new BomDetailObject[0];
      DrawingNumber = "";
      CurrentDetailIndex = 0;
    }

    /// <summary>Copy constructor</summary>
    public BomDetailDrawing(BomDetailDrawing src) : base(src)
    {
      DrawingNumber = src.DrawingNumber;
      FileName = src.FileName;
      FileLocation = src.FileLocation;
      DrawingType = src.DrawingType;
      DrawingTypeName = src.DrawingTypeName;
      PrototypeName = src.PrototypeName;
      RevisionMark = src.RevisionMark;
      RevisionDate = src.RevisionDate;
      RevisionDescription = src.RevisionDescription;
      RevisionAuthor = src.RevisionAuthor;
      IssueDate = src.IssueDate;
      FileDate = src.FileDate;
      UpdateStatus = src.UpdateStatus;
      // Copies the array reference, so the copy and the source share one array of details.
      DetailObjects = src.DetailObjects;
      CurrentDetailIndex = src.CurrentDetailIndex;
      nrMainParts = src.nrMainParts;
      nrSingleParts = src.nrSingleParts;
      nrOverviews = src.nrOverviews;
    }

    /// <summary>Constructor with a xmlNode</summary>
    public BomDetailDrawing(XmlNode XmlSrc)
    {
      m_nType = eSteelObjects.kDetailDrawing;
      DetailObjects = new BomDetailObject[0];
      DrawingNumber = "";
      CurrentDetailIndex = 0;

      XmlNodeList drawings;
      // The id is stored both as Id and as the starting UpdReqUsedIds, which WriteXml emits after
      // the Drawing element closes.
      XmlAttribute attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "id");
      if (attrib != null)
      {
        Id = attrib.InnerText;
        UpdReqUsedIds = attrib.InnerText;
      }

      attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "fileName");
      if (attrib != null)
      {
        FileName = attrib.InnerText;
      }

      attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "fileLocation");
      if (attrib != null)
        FileLocation = attrib.InnerText;

      attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "drawingType");
      if (attrib != null)
        DrawingType = attrib.InnerText;

      // The integer text of "drawingType" is cast to eDrawingType. A value outside the three cases
      // leaves DrawingTypeName null and counts nothing.
      switch ((eDrawingType)int.Parse(DrawingType))
      {
        case eDrawingType.kMainPart: //Hoofdonderdeel
          DrawingTypeName = BomDbAccess.SteelObjectNames[19];
          ++nrMainParts;
          break;
        case eDrawingType.kSinglepart: //Onderdeel
          DrawingTypeName = BomDbAccess.SteelObjectNames[18];
          ++nrSingleParts;
          break;
        case eDrawingType.kOverview: //Overzicht
          DrawingTypeName = BomDbAccess.SteelObjectNames[20];
          ++nrOverviews;
          break;
      }

      attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "drawingNumber");
      if (attrib != null)
        DrawingNumber = attrib.InnerText;

      attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "prototypeName");
      if (attrib != null)
        PrototypeName = attrib.InnerText;

      attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "RevisionMark");
      if (attrib != null)
        RevisionMark = attrib.InnerText;

      attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "RevisionDate");
      if (attrib != null)
        RevisionDate = attrib.InnerText;

      attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "RevisionDescription");
      if (attrib != null)
        RevisionDescription = attrib.InnerText;

      attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "RevisionAuthor");
      if (attrib != null)
        RevisionAuthor = attrib.InnerText;

      attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "IssueDate");
      if (attrib != null)
        IssueDate = attrib.InnerText;

      // The XML attribute is "DrawingDate", but its value goes into FileDate, which WriteXml
      // writes as "DDrawingDate".
      attrib = BomUtils.FindAttributeByName(XmlSrc.Attributes, "DrawingDate");
      if (attrib != null)
        FileDate = attrib.InnerText;

      // A bare name in SelectNodes matches only the direct "DetailObject" children of this
      // element.
      drawings = XmlSrc.SelectNodes("DetailObject");

      // index1 is the current length, 0 here since the array was just created, so new details fill
      // the slots that follow any existing ones.
      int index1 = DetailObjects.Length;
      Array.Resize<BomDetailObject>(ref DetailObjects, index1 + drawings.Count);

      for (int jApp = 0; jApp < drawings.Count; ++jApp)
      {
        BomDetailObject tmpDetail = new BomDetailObject();

        attrib = BomUtils.FindAttributeByName(drawings[jApp].Attributes, "id");
        if (attrib != null)
        {
          tmpDetail.Id = attrib.InnerText;
          tmpDetail.UpdReqUsedIds = attrib.InnerText;
        }

        attrib = BomUtils.FindAttributeByName(drawings[jApp].Attributes, "Title");
        if (attrib != null)
          tmpDetail.Title = attrib.InnerText;

        attrib = BomUtils.FindAttributeByName(drawings[jApp].Attributes, "Status");
        if (attrib != null)
          tmpDetail.Status = attrib.InnerText;

        attrib = BomUtils.FindAttributeByName(drawings[jApp].Attributes, "ChangedOn");
        if (attrib != null)
          tmpDetail.ChangedOn = attrib.InnerText;

        attrib = BomUtils.FindAttributeByName(drawings[jApp].Attributes, "DetailName");
        if (attrib != null)
          tmpDetail.DetailName = attrib.InnerText;

        // Only a detail whose type is still kUnknown after this step can be typed by the MainParts
        // or SingleParts checks below.
        attrib = BomUtils.FindAttributeByName(drawings[jApp].Attributes, "drawingType");
        if (attrib != null)
        {
          tmpDetail.DrawingType = (eDrawingType)int.Parse(attrib.InnerText);
          switch (tmpDetail.DrawingType)
          {
            case eDrawingType.kMainPart: //Hoofdonderdeel
              tmpDetail.DrawingTypeName = BomDbAccess.SteelObjectNames[19];
              ++nrMainParts;
              break;
            case eDrawingType.kSinglepart: //Onderdeel
              tmpDetail.DrawingTypeName = BomDbAccess.SteelObjectNames[18];
              ++nrSingleParts;
              break;
            case eDrawingType.kOverview: //Overzicht
              tmpDetail.DrawingTypeName = BomDbAccess.SteelObjectNames[20];
              ++nrOverviews;
              break;
          }
        }

        attrib = BomUtils.FindAttributeByName(drawings[jApp].Attributes, "DrawingStyle");
        if (attrib != null)
          tmpDetail.DrawingStyle = attrib.InnerText;

        attrib = BomUtils.FindAttributeByName(drawings[jApp].Attributes, "ProcessDescription");
        if (attrib != null)
          tmpDetail.ProcessName = attrib.InnerText;

        attrib = BomUtils.FindAttributeByName(drawings[jApp].Attributes, "Scale");
        if (attrib != null)
          tmpDetail.DetailScale = attrib.InnerText;

        // Both names take this drawing's FileName; WriteXml later compares ParentDrawingName with
        // FileName to choose which details to write.
        tmpDetail.ParentDrawingName = FileName;
        tmpDetail.DrawingName = FileName;

        // Only the first "Item" under the first "MainParts" child becomes ObjectMPNum. It is taken
        // when the type is kMainPart or kUnknown, and an unknown detail is then promoted to main
        // part and counted.
        XmlNodeList parts = drawings[jApp].SelectNodes("MainParts");
        if (parts.Count > 0) {
          if (tmpDetail.DrawingType == eDrawingType.kMainPart ||
              tmpDetail.DrawingType == eDrawingType.kUnknown)
          {
            XmlNode part = parts[0].SelectSingleNode("Item");
            if (part != null)
            {
              tmpDetail.ObjectMPNum = part.InnerText;
            }

            if (tmpDetail.DrawingType == eDrawingType.kUnknown)
            {
              tmpDetail.DrawingType = eDrawingType.kMainPart;
              tmpDetail.DrawingTypeName = BomDbAccess.SteelObjectNames[19];
              ++nrMainParts;
            }
          }
        }

        // Runs after the MainParts check, so a detail already promoted to kMainPart there takes no
        // single-part number here; at most one promotion happens per detail.
        parts = drawings[jApp].SelectNodes("SingleParts");
        if (parts.Count > 0) {
          if (tmpDetail.DrawingType == eDrawingType.kSinglepart ||
              tmpDetail.DrawingType == eDrawingType.kUnknown)
          {
            XmlNode part = parts[0].SelectSingleNode("Item");
            if (part != null)
            {
              tmpDetail.ObjectSPNum = part.InnerText;
            }

            if (tmpDetail.DrawingType == eDrawingType.kUnknown)
            {
              tmpDetail.DrawingType = eDrawingType.kSinglepart;
              tmpDetail.DrawingTypeName = BomDbAccess.SteelObjectNames[18];
              ++nrSingleParts;
            }
          }
        }

        DetailObjects[index1 + jApp] = tmpDetail;
      }
      //Set UpdateStatus as the status of the first detail in the drawing
      if (drawings.Count > 0)
        UpdateStatus = DetailObjects[0].Status;

      // Sets the inherited DrawingName to the file name as well.
      DrawingName = FileName;
    }

    /// <summary>
    /// Writes a "Drawing" element with the drawing fields and its matching details, then
    /// UpdReqUsedIds after that element, and finally merges localInfo into the caller's ParentInfo.
    /// </summary>
    public void WriteXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
    {
      LogicSummaryInfo localInfo = new LogicSummaryInfo();

      writer.WriteStartElement("Drawing");
      writer.WriteElementString("DDrawingName", FileName);
      writer.WriteElementString("DDrawingPath", FileLocation);
      writer.WriteElementString("DDrawingType", DrawingTypeName);
      writer.WriteElementString("DRevisionMark", RevisionMark);
      writer.WriteElementString("DDrawingNumber", DrawingNumber);
      writer.WriteElementString("DPrototypeName", PrototypeName);
      writer.WriteElementString("DDrawingDate", FileDate);
      writer.WriteElementString("DRevisionDate", RevisionDate);
      writer.WriteElementString("DRevisionAuthor", RevisionAuthor);
      writer.WriteElementString("DRevisionDescription", RevisionDescription);
      writer.WriteElementString("DDrawingUpdateStatus", UpdateStatus);

      // A fixed lowercase "item" element with id and class both "0" precedes the detail items,
      // whatever the details hold.
      writer.WriteStartElement("item");
        writer.WriteElementString("id", "0");
        writer.WriteElementString("class", "0");
      writer.WriteEndElement();

      for (int jApp = 0; jApp < DetailObjects.Length; ++jApp)
      {
        // Details whose ParentDrawingName differs from FileName are skipped; those built by the
        // XML constructor match the FileName they had when the drawing was built.
        if (DetailObjects[jApp].ParentDrawingName != FileName)
          continue;

        writer.WriteStartElement("Item");
          writer.WriteElementString("DDetailTitle", DetailObjects[jApp].Title);
          writer.WriteElementString("DDetailStatus", DetailObjects[jApp].Status);
          writer.WriteElementString("DDetailChangedOn", DetailObjects[jApp].ChangedOn);
          writer.WriteElementString("DDetailName", DetailObjects[jApp].DetailName);
          // A detail type outside the three cases writes no "DDetailType" element, so that element
          // can be absent from some items.
          switch (DetailObjects[jApp].DrawingType)
          {
            case eDrawingType.kMainPart:
              writer.WriteElementString("DDetailType", BomDbAccess.SteelObjectNames[19]);
              break;
            case eDrawingType.kSinglepart:
              writer.WriteElementString("DDetailType", BomDbAccess.SteelObjectNames[18]);
              break;
            case eDrawingType.kOverview:
              writer.WriteElementString("DDetailType", BomDbAccess.SteelObjectNames[20]);
              break;
          }
          writer.WriteElementString("DDetailStyle", DetailObjects[jApp].DrawingStyle);
          writer.WriteElementString("DProcessName", DetailObjects[jApp].ProcessName);
          writer.WriteElementString("DDwgList", DetailObjects[jApp].ParentDrawingName);
          writer.WriteElementString("UpdReqUsedIds", DetailObjects[jApp].UpdReqUsedIds);
        writer.WriteEndElement();
      }
      writer.WriteEndElement(); // Drawing

      // Written after the Drawing element closes, so it becomes a sibling of "Drawing" inside
      // whatever element the caller has open.
      writer.WriteElementString("UpdReqUsedIds", UpdReqUsedIds);

      ParentInfo.AddValuesFrom(localInfo);
    } // end of public method WriteXml
  }
}
