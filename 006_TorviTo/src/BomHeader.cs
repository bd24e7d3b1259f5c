/*
 * Copies project and model metadata from an extract's header XML into plain fields and writes them
 * back as a "header" element. The constructor takes the text of known nodes, sets the static
 * BomDbAccess.DSTVDrawingNo as a side effect, and derives Extract from the extract's path.
 * Weights, amounts, price, drawing counts, Template and TemplateType are not read here. WriteXml
 * writes whatever values other code has put in those public fields, zero or null otherwise. When
 * BomUtils.AutomaticTests is set, WriteXml leaves out the elements that depend on the extract's
 * name or the clock.
 */
using System;
using System.Xml;

namespace TorviTo
{
  /// <summary>
  /// Description of BomHeader.
  /// </summary>
  public class BomHeader
  {
    public string ModelFilename;
    public string ExtractId;
    public string UpdateIndexId;
    public string Extract;
    public string Template;
    public long TemplateType;
    public string Update;
    public string Name;
    public string Number;
    public string Client;
    public string Building;
    public string BuildingLocation;
    public string Contractor;
    public string UserProjAttr1;
    public string UserProjAttr2;
    public string UserProjAttr3;
    public string UserProjAttr4;
    public string UserProjAttr5;
    public string DateOrder;
    public string Designer;
    public string DateConstruction;
    public string Detailer;
    public double Weight;
    public double ExactWeight;
    public double Paint;
    public double Amount;
    public double MainAmount;
    public double Price;
    public Int64 AmountBolts;
    public int  NumberOfDrawings;
    public int  NumberOfDetails;
    public int  NumberOfMPs;
    public int  NumberOfSPs;
    public int  NumberOfOverviews;

    /// <summary>Constructor</summary>
    public BomHeader(XmlNode header, string modelExtractFullPathName)
    {
      // Only these four start as empty strings; the other string fields stay null unless their
      // node is found.
      ExtractId = "";
      UpdateIndexId = "";
      Extract = "";
      Detailer = "";
      XmlNode childNode;
      XmlAttribute attrib;
      int beginIndex;

      // With a null header the constructor returns before Extract is derived, so Extract stays ""
      // even when a path was given.
      if (header == null)
        return;

      // XPath starting with "//" searches from the document root, so each query finds the first
      // matching node anywhere in the owning document, not only under header.
      childNode = header.SelectSingleNode("//modelFilename");
      if (childNode != null)
        ModelFilename = childNode.InnerText;

      childNode = header.SelectSingleNode("//DrawingNumber");
      // Stored in a static field of BomDbAccess rather than on this object, so the latest header
      // constructed with this node sets it.
      if (childNode != null)
        BomDbAccess.DSTVDrawingNo = childNode.InnerText;

      childNode = header.SelectSingleNode("//updateIndex");
      if (childNode != null)
      {
        // Update comes from the "id" attribute of updateIndex, not from its text.
        attrib = BomUtils.FindAttributeByName(childNode.Attributes, "id");
        if (attrib != null)
          Update = attrib.Value;
      }

      //project
      //name
      childNode = header.SelectSingleNode("//project/name");
      if (childNode != null)
        Name = childNode.InnerText;

      //number
      childNode = header.SelectSingleNode("//project/number");
      if (childNode != null)
        Number = childNode.InnerText;

      //client
      childNode = header.SelectSingleNode("//project/client");
      if (childNode != null)
        Client = childNode.InnerText;

      //building
      childNode = header.SelectSingleNode("//project/building");
      if (childNode != null)
        Building = childNode.InnerText;

      //buildingLocation
      childNode = header.SelectSingleNode("//project/buildingLocation");
      if (childNode != null)
        BuildingLocation = childNode.InnerText;

      //contractor
      childNode = header.SelectSingleNode("//project/contractor");
      if (childNode != null)
        Contractor = childNode.InnerText;

      //dateOrder
      childNode = header.SelectSingleNode("//project/dateOrder");
      if (childNode != null)
        DateOrder = childNode.InnerText;

      //designer
      childNode = header.SelectSingleNode("//project/designer");
      if (childNode != null)
        Designer = childNode.InnerText;

      //dateConstruction
      childNode = header.SelectSingleNode("//project/dateConstruction");
      if (childNode != null)
        DateConstruction = childNode.InnerText;

      //detailer
      childNode = header.SelectSingleNode("//project/detailer");
      if (childNode != null)
        Detailer = childNode.InnerText;

      //user project attributes
      childNode = header.SelectSingleNode("//project/UserProjAttr1");
      if (childNode != null)
        UserProjAttr1 = childNode.InnerText;

      childNode = header.SelectSingleNode("//project/UserProjAttr2");
      if (childNode != null)
        UserProjAttr2 = childNode.InnerText;

      childNode = header.SelectSingleNode("//project/UserProjAttr3");
      if (childNode != null)
        UserProjAttr3 = childNode.InnerText;

      childNode = header.SelectSingleNode("//project/UserProjAttr4");
      if (childNode != null)
        UserProjAttr4 = childNode.InnerText;

      childNode = header.SelectSingleNode("//project/UserProjAttr5");
      if (childNode != null)
        UserProjAttr5 = childNode.InnerText;

      // Extract is the part after the last backslash, e.g. "a\b\model.xml" gives "model.xml"; a
      // path with no backslash is used whole, and forward slashes are not treated as separators.
      beginIndex = modelExtractFullPathName.LastIndexOf('\\');
      if (beginIndex == -1)
      {
        Extract = modelExtractFullPathName;
      }
      else
      {
        Extract = modelExtractFullPathName.Substring(beginIndex + 1);
      }
    } // end of public constructor BomHeader


    /// <summary>
    /// Numeric fields go through XmlConvert.ToString, so their text does not depend on the current
    /// culture.
    /// </summary>
    public void WriteXml(ref XmlTextWriter writer)
    {
      writer.WriteStartElement("header");
      writer.WriteElementString("File", ModelFilename);
      writer.WriteElementString("TemplateName", Template);
      writer.WriteElementString("TemplateType", XmlConvert.ToString(TemplateType));
      writer.WriteElementString("Update", Update);
      writer.WriteElementString("Weight", XmlConvert.ToString(Weight));
      writer.WriteElementString("ExactWeight", XmlConvert.ToString(ExactWeight));
      writer.WriteElementString("Paint", XmlConvert.ToString(Paint));
      writer.WriteElementString("Amount", XmlConvert.ToString(Amount));
      writer.WriteElementString("AmountBolts", XmlConvert.ToString(AmountBolts));
      writer.WriteElementString("MainAmount", XmlConvert.ToString(MainAmount));

      // Left out under automatic tests, together with Date, Time and ShortDate below.
      if (BomUtils.AutomaticTests == false)
        writer.WriteElementString("Extract", Extract);

      writer.WriteElementString("ExtractID", ExtractId);
      writer.WriteElementString("Name", Name);
      writer.WriteElementString("Number", Number);
      writer.WriteElementString("Client", Client);
      writer.WriteElementString("Building", Building);
      writer.WriteElementString("BuildingLocation", BuildingLocation);
      writer.WriteElementString("Contractor", Contractor);
      writer.WriteElementString("OrderDate", DateOrder);
      writer.WriteElementString("Designer", Designer);
      writer.WriteElementString("ConstructionDate", DateConstruction);
      writer.WriteElementString("Detailer", Detailer);
      if (BomUtils.AutomaticTests == false)
      {
        writer.WriteElementString("Date", System.DateTime.Today.ToShortDateString());
        // Time and ShortDate change between runs too, so they are left out with Date.
        writer.WriteElementString("Time", System.DateTime.Now.ToShortTimeString());
        // Joins day, month and year with no separators or zero padding, so a single-digit day or
        // month gives a shorter string.
        writer.WriteElementString("ShortDate", string.Format("{0:d}{1:d}{2:d}", System.DateTime.Today.Day, System.DateTime.Today.Month, System.DateTime.Today.Year));
      }
      // Always written as the literal "??".
      writer.WriteElementString("DrawingNo", "??");
      writer.WriteElementString("Price", XmlConvert.ToString(Price));
      writer.WriteElementString("NumberOfDrawings", XmlConvert.ToString(NumberOfDrawings));
      writer.WriteElementString("NumberOfDetails", XmlConvert.ToString(NumberOfDetails));
      writer.WriteElementString("NumberOfMPs", XmlConvert.ToString(NumberOfMPs));
      writer.WriteElementString("NumberOfSPs", XmlConvert.ToString(NumberOfSPs));
      writer.WriteElementString("NumberOfOverviews", XmlConvert.ToString(NumberOfOverviews));
      writer.WriteEndElement();
    } // end of public method WriteXml
  }
}
