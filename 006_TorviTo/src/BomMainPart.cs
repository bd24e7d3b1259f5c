/*
 * Builds one bill-of-materials main part from an XML main-part node and sums up the sub-items that
 * belong to it. The XML constructor reads quantities, identifiers and the proxy's base part. It
 * then creates one item object for each enabled singlepart, connector, bolt or anchor node and
 * appends it to the matching static array on BomModelExtractRepr, before TotalizeSubParts sums the
 * items whose MainPartId equals BasePart. Those static arrays are shared by all main parts, so
 * every totalling, quantity and writing pass scans whole arrays and filters by that equality.
 * IncreaseQuantities resets the totals, raises the quantities and sums again; WriteXml then writes
 * the main part with its SItem children, and BuildMPLexSortingString fills sort keys from the
 * static MPSorting configuration.
 */
using System;
using System.Collections;
using System.Xml;
using DSCRoots.Bom.GlobalVariables.Extraction;
using DSCRoots.Bom.GlobalVariables.Generation;
using DSCRoots.Bom.GlobalVariables.REL643;
using System.Data;

namespace TorviTo
{
  /// <summary>
  /// Holds one main part's header data, its equal-part records and the totals gathered from items
  /// stored in the shared BomModelExtractRepr arrays; the string constructor makes a category entry
  /// that reads no XML.
  /// </summary>
  public class BomMainPart
  {
    #region Member
    /// <summary>
    /// Key that links items to this part: every sum, quantity update and output pass selects items
    /// whose MainPartId equals it. The XML constructor starts it at "?", and category entries hold
    /// the summary text here.
    /// </summary>
    public string BasePart;
    public string BasePartName;
    public string BasePartType;
    /// <summary>
    /// Multiplier applied to item values when totalling. It defaults to 1, is replaced by the
    /// quantity attribute or the explicitQuantity element, and is raised by IncreaseQuantities. It
    /// is forced to 0 when a disabled concrete beam, bent concrete beam, wall, slab or footing
    /// singlepart is met.
    /// </summary>
    public long Quantity;
    /// <summary>
    /// Equals Quantity once construction ends, fixes the remainder stored in equal-part slot 0, and
    /// afterwards grows only through the xquantity argument of IncreaseQuantities.
    /// </summary>
    public long XQuantity;
    /// <summary>
    /// Bolt count: the totalNumberOfBolts of every matching item, plus Quantity times item.Quantity
    /// for connector, bolt and anchor items.
    /// </summary>
    public long AmountBolts;
    public long AmountOfGratingConnectors;
    /// <summary>
    /// A value of 1 makes WriteXml return without writing anything. It comes from the
    /// displayRestriction attribute, or is set when a disabled concrete beam, bent concrete beam,
    /// wall, slab or footing singlepart is met.
    /// </summary>
    public int displayRestriction;
    /// <summary>
    /// Collision box sizes read from proxy/collisionSize. Each stays 0 when the node or its axis
    /// attribute is absent; they are written as MX, MY and MZ and can serve as numeric sort keys.
    /// </summary>
    public double xCollision;
    public double yCollision;
    public double zCollision;

    /// <summary>
    /// Totals scaled by Quantity. TotalizeSubParts adds to them without clearing them first, so
    /// they are only right on a fresh object or after IncreaseQuantities has zeroed them.
    /// </summary>
    public double TotalWeight;
    public double TotalExactWeight;
    public double TotalPaint;

    /// <summary>
    /// Values for a single assembly, summed from items without the Quantity factor. With Quantity
    /// 2, a plate item with Quantity 3, UnitWeight 10 and TotalWeight 10 adds 30 here and 60 to
    /// TotalWeight.
    /// </summary>
    public double UnitWeight;
    public double UnitPaint;
    /// <summary>
    /// Only beam, bent beam and compound beam items add to the price sums; other item kinds leave
    /// them untouched.
    /// </summary>
    public double TotalPrice;
    public double UnitPrice;
    public long TotalAmount;
    public long UnitAmount;
    public long UnitTotalAmount; // contains the total number of all beams in a MainPart

    /// <summary>
    /// Set when the base part is a compound beam with behavior OneBeam. Plain and bent beam items
    /// of this part are then left out of totals, quantity updates and output, while the compound
    /// item itself still counts.
    /// </summary>
    public bool bBeamsAreInvisible;
    #endregion //Member

    #region Private Member
    /// <summary>
    /// True only for entries made by the summary constructor. It is exposed as IsDummy and picks
    /// the fallback sort key in BuildMPLexSortingString.
    /// </summary>
    private bool bIsCategory;
    /// <summary>
    /// True when proxy/denotation exists. It is exposed as IsImmaterial and lets the first
    /// singlepart id become BasePart when the proxy has no basepart attribute.
    /// </summary>
    private bool bHasDenotationNode;
    /// <summary>
    /// Num strings of attached items whose Num differs from this part's own; duplicates are kept.
    /// It is left null by the summary and copy constructors, and getAttachedPartsString returns ""
    /// for null.
    /// </summary>
    private ArrayList m_strAttachedParts;
    /// <summary>
    /// Equal-part ids in document order: the proxy id first, when present, then each equalpart id.
    /// </summary>
    public ArrayList m_strEqualPartIDs;
    /// <summary>
    /// Runs parallel to m_strEqualPartIDs, and its entries mix types: 1 as int, explicitQuantity
    /// text as string, and a long in slot 0 once the constructor rewrites it.
    /// </summary>
    public ArrayList m_strEqualPartQuantities;
    /// <summary>
    /// Distinct ids of every item passed to AddAttachedPart, including items whose Num was not
    /// added to the attached list because it equals this part's Num.
    /// </summary>
    public ArrayList m_strAttachedPartsIDs;
    /// <summary>
    /// Sort key strings, one for each MPSorting.Sort entry once BuildMPLexSortingString has run;
    /// until then it holds just Num, or BasePart for category entries.
    /// </summary>
    public string[] m_strMPLexSort;
    /// <summary>
    /// Sort configuration shared by all main parts. BuildMPLexSortingString reads its keys and
    /// writes a sort type back for most of them, so it must be assigned before that method runs.
    /// </summary>
    public static BomSorting MPSorting;
    #endregion //Private Member
    public bool IsImmaterial
    {
      get { return bHasDenotationNode; }
    }
    public bool IsDummy
    {
      get { return bIsCategory; }
    }

    /// <summary>
    /// Identification strings taken from the id, num and ncFile attributes and from
    /// proxy/denotation; each stays empty when its source is missing. AssemblyName is set only from
    /// the denotation and selects items in heap reports.
    /// </summary>
    public string Id = "";
    public string Num = "";
    public string NCFile = "";
    public string AssemblyName = "";
    public string denotation = "";

    /// <summary>
    /// The reading order matters: quantities, Num and BasePart come first because every item
    /// created later copies them. TotalizeSubParts runs last because it needs the finished item
    /// arrays and the final bBeamsAreInvisible.
    /// </summary>
    public BomMainPart(XmlNode XmlMainParts)
    {
      m_strAttachedParts = new ArrayList();
      m_strEqualPartIDs = new ArrayList();
      m_strEqualPartQuantities = new ArrayList();
      m_strAttachedPartsIDs = new ArrayList();

      // Fallback when neither the quantity attribute nor an explicitQuantity element exists.
      Quantity = 1;
      XQuantity = Quantity;

      // only valid in Japan
      XmlAttribute j_QtyAttr = BomUtils.FindAttributeByName(XmlMainParts.Attributes, "quantity");
      if (j_QtyAttr != null)
      {
        // int.Parse throws on non-numeric text, so a malformed quantity attribute aborts
        // construction.
        Quantity = int.Parse(j_QtyAttr.InnerXml);
      }

      XmlNodeList xmlNodeList = XmlMainParts.SelectNodes("explicitQuantity");
      
      // only valid in IFC2x Files
      if (xmlNodeList.Count > 0)
      {
        // An explicitQuantity child overrides the attribute for both fields: quantity="3" with
        // explicitQuantity 7 gives 7 and 7, and without the child both stay 3.
        XQuantity = long.Parse(xmlNodeList[0].InnerXml);
        Quantity = XQuantity;
      }
      else
      {
        XQuantity = Quantity;
      }

      // Attributes are looked up by name through BomUtils; a missing attribute leaves the field's
      // default, "" for the strings and 0 for displayRestriction.
      XmlAttribute Attribute = BomUtils.FindAttributeByName(XmlMainParts.Attributes, "id");
      if (Attribute != null)
      {
        Id = Attribute.InnerXml;
      }

      Attribute = BomUtils.FindAttributeByName(XmlMainParts.Attributes, "num");
      if (Attribute != null)
      {
        Num = Attribute.InnerXml;
      }
      Attribute = BomUtils.FindAttributeByName(XmlMainParts.Attributes, "ncFile");
      if (Attribute != null)
      {
        NCFile = Attribute.InnerXml;
      }
      Attribute = BomUtils.FindAttributeByName(XmlMainParts.Attributes, "displayRestriction");
      if (Attribute != null)
      {
        displayRestriction = int.Parse(Attribute.InnerXml);
      }
      // "?" marks a base part that is not yet known. The singlepart scan below compares against
      // it, and it reaches the output unchanged when nothing replaces it.
      BasePart = "?";
      BasePartName = "?";
      // XPath to the Part where the AssemblyName could be found
      xmlNodeList = XmlMainParts.SelectNodes("proxy");
      // The basepart and id attributes are read from the first proxy node only, and the proxy/...
      // paths below also take their first match.
      if (xmlNodeList.Count > 0)
      {
        // the AssemblyName is taken from the denotation node, if available
        XmlNodeList localNodeList = XmlMainParts.SelectNodes("proxy/denotation");
        // Only the first denotation node is read; its text also becomes AssemblyName and sets the
        // immaterial flag.
        if (localNodeList.Count > 0) // i.e. proxy/denotation present
        {
          bHasDenotationNode = true;
          denotation = localNodeList[0].InnerXml;
          AssemblyName = denotation;
        }

        // collision for filtering by range
        localNodeList = XmlMainParts.SelectNodes("proxy/collisionSize");
        // Only the first collisionSize node is read. Each axis is optional, and a value
        // double.Parse cannot read makes it throw.
        if (localNodeList.Count > 0)
        {
          XmlAttribute AttributeX = BomUtils.FindAttributeByName(localNodeList[0].Attributes, "x");
          if (AttributeX != null)
          {
            // double.Parse uses the current culture, whose decimal separator AsAccess sets to
            // "." on every locale.
            xCollision = double.Parse(AttributeX.Value);
          }
          XmlAttribute AttributeY = BomUtils.FindAttributeByName(localNodeList[0].Attributes, "y");
          if (AttributeY != null)
          {
            yCollision = double.Parse(AttributeY.Value);
          }
          XmlAttribute AttributeZ = BomUtils.FindAttributeByName(localNodeList[0].Attributes, "z");
          if (AttributeZ != null)
          {
            zCollision = double.Parse(AttributeZ.Value);
          }
        }
        // An explicit basepart attribute on the proxy takes precedence over the fallback taken
        // from a singlepart below.
        XmlAttribute proxyAttribute = BomUtils.FindAttributeByName(xmlNodeList[0].Attributes, "basepart");
        if (proxyAttribute != null)
        {
          BasePart = proxyAttribute.Value;
        }

        // The proxy id takes equal-part slot 0 with a temporary quantity of 1, which is
        // overwritten once all equalpart nodes are counted.
        proxyAttribute = BomUtils.FindAttributeByName(xmlNodeList[0].Attributes, "id");
        if (proxyAttribute != null)
        {
          m_strEqualPartIDs.Add(proxyAttribute.Value);
          m_strEqualPartQuantities.Add(1);
        }
        xmlNodeList = XmlMainParts.SelectNodes("proxy/singlepart");
        // Finds the base part's name and class. Each singlepart whose first part child has an id
        // equal to BasePart overwrites BasePartName and BasePartType, so when several share that
        // id the last one wins.
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
          localNodeList = xmlNodeList[i].SelectNodes("part");
          if (localNodeList.Count > 0)
          {
            XmlAttribute localAttribute = BomUtils.FindAttributeByName(localNodeList[0].Attributes, "id");
            if (localAttribute != null)
            {
              // For immaterial parts whose proxy has no basepart attribute, the first singlepart
              // with an id is taken as the base part, so the equality check that follows matches
              // it.
              if (IsImmaterial)
              {
                if (BasePart == "?")
                {
                  BasePart = localAttribute.Value;
                }
              }
              
              if (BasePart == localAttribute.Value)
              {
                localAttribute = BomUtils.FindAttributeByName(localNodeList[0].Attributes, "name");
                if (localAttribute != null)
                {
                  BasePartName = localAttribute.Value;
                }
                localAttribute = BomUtils.FindAttributeByName(localNodeList[0].Attributes, "class");
                if (localAttribute != null)
                {
                  BasePartType = localAttribute.Value;
                }
              }
            }
          }
        }
      }
      // Each equalpart with an id adds its quantity to otherQuantities: explicitQuantity when
      // given, otherwise 1. Nodes without an id are skipped entirely.
      xmlNodeList = XmlMainParts.SelectNodes("equalpart");
      long otherQuantities = 0;
      if (xmlNodeList.Count > 0)
      {
        for (int i = 0; i < xmlNodeList.Count; ++i)
        {
          XmlAttribute idAttribute = BomUtils.FindAttributeByName(xmlNodeList[i].Attributes, "id");
          if (idAttribute != null)
          {
            m_strEqualPartIDs.Add(idAttribute.Value);
            XmlAttribute quantityAttribute =
              BomUtils.FindAttributeByName(xmlNodeList[i].Attributes, "explicitQuantity");
            if (quantityAttribute != null)
            {
              m_strEqualPartQuantities.Add(quantityAttribute.Value);
              // int.Parse throws on non-integer text. The list stores the attribute string itself,
              // not the parsed number.
              otherQuantities += int.Parse(quantityAttribute.Value);
            }
            else
            {
              m_strEqualPartQuantities.Add(1);
              otherQuantities++;
            }
          }
        }
      }
      if (m_strEqualPartQuantities.Count > 0)
      {
        // Slot 0 keeps what is left of XQuantity: with XQuantity 5 and two equalparts, one with
        // explicitQuantity 2 and one without, otherQuantities is 3 and slot 0 becomes 2. Without a
        // proxy id, slot 0 holds the first equalpart's entry and is rewritten the same way, and
        // the result can be zero or negative.
        m_strEqualPartQuantities[0] = XQuantity - otherQuantities;
      }

      // now continue (for items)
      xmlNodeList = XmlMainParts.SelectNodes("proxy/singlepart");
      // A second pass over the same singleparts creates the items. Each enabled class yields an
      // item that receives Quantity as it stands at that moment and this part's BasePart and Num.
      // The item is appended to its static array only when its filter accepts it.
      foreach (XmlNode aNode in xmlNodeList)
      {
        XmlNodeList localNodeList = aNode.SelectNodes("part");
        XmlAttribute localAttribute = BomUtils.FindAttributeByName(localNodeList[0].Attributes, "class");
        string classString = "";
        if (localAttribute != null)
        {
          classString = localAttribute.Value;
        }
        // A class string that matches no case, including an empty one, adds nothing for that node.
        switch (classString)
        {
          case "PolyBeam":
          // Beam items are built when any of the four beam-related kinds is enabled; temp and
          // temp1 below decide which of them are kept.
          case "Beam":
          {
            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kBeam) ||
                BomModelExtractRepr.IsItemPresent(eSteelObjects.kCompoundBeam) ||
                BomModelExtractRepr.IsItemPresent(eSteelObjects.kBeamWithSawCuts) ||
                BomModelExtractRepr.IsItemPresent(eSteelObjects.kBeamWithHoles))
            {
              // Structural items receive this instance as their third argument; the connector,
              // bolt and anchor items further down are built without it.
              BomBeamItem newItem = new BomBeamItem(aNode, Quantity, this);
              
              // do not change the order of the next 5 lines
              newItem.MainPartId = BasePart;
              newItem.MainPartNum = Num;
              // The main part's Num can become NumP only for the item that is the base part
              // itself, and only when isNumPFromMPNum allows it.
              if (BasePart == newItem.Id)
              {
                if (BomModelExtractRepr.isNumPFromMPNum())
                {
                  newItem.NumP = Num;
                }
              }
              
              bool temp = true;
              // With kBeam enabled, temp stays true and only usedForList decides. With only
              // kBeamWithHoles enabled, a beam without holes gets temp false and is dropped unless
              // temp1 holds.
              if (!BomModelExtractRepr.IsItemPresent(eSteelObjects.kBeam))
              {
                // new: for items of type beamWithSawCut hasValidSawCut must be true.
                // temp will be true if the beam item is a beamWithSawCut AND has valid sawCut
                // for item of type beam alone, the sawCut and hasHoles will be disregarded
                temp = (BomModelExtractRepr.IsItemPresent(eSteelObjects.kBeamWithSawCuts)
                        && newItem.HasValidSawCut) ||
                       (BomModelExtractRepr.IsItemPresent(eSteelObjects.kBeamWithHoles)
                        && newItem.hasHoles());
              }

              // new: for items of type compound - behavoir "every beam individually"
              bool temp1 = BomModelExtractRepr.IsItemPresent(eSteelObjects.kCompoundBeam)
                           && BomModelExtractRepr.m_BomTemplateType == eTemplateType.kCompoundBeamsList
                           && !string.IsNullOrEmpty(newItem.CompoundId);

              // temp1 bypasses usedForList, so in a compound-beams-list template any beam with a
              // CompoundId is listed. Array.Resize allocates an array one longer and copies the
              // old entries, and SetValue fills the new last slot, which keeps document order.
              if ((newItem.usedForList() && temp) || temp1)
              {
                AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);
                Array.Resize(ref BomModelExtractRepr.BomBeams, BomModelExtractRepr.BomBeams.Length + 1);
                BomModelExtractRepr.BomBeams.SetValue(newItem, BomModelExtractRepr.BomBeams.Length - 1);
              }
            }
            break;
          }
          // Bent beams are filtered only by kBentBeam and usedForList; no saw-cut or hole test
          // applies.
          case "BentBeam":
            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kBentBeam))
            {
              BomBentBeamItem newItem = new BomBentBeamItem(aNode, Quantity, this);
              
              // do not change the order of the next 5 lines
              newItem.MainPartId = BasePart;
              newItem.MainPartNum = Num;
              if (BasePart == newItem.Id)
              {
                if (BomModelExtractRepr.isNumPFromMPNum())
                {
                  newItem.NumP = Num;
                }
              }

              // Rejected items leave no trace: they go into neither the attached-part list nor the
              // id list.
              if (newItem.usedForList())
              {
                AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);
                Array.Resize(ref BomModelExtractRepr.BomBentBeams, BomModelExtractRepr.BomBentBeams.Length + 1);
                BomModelExtractRepr.BomBentBeams.SetValue(newItem, BomModelExtractRepr.BomBentBeams.Length - 1);
              }
            }
            break;
          // Both class strings lead to this branch, which is also taken when only plain beams are
          // enabled.
          case "CoumpoundBeam":
          case "CompoundBeam":
            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kBeam) ||
                BomModelExtractRepr.IsItemPresent(eSteelObjects.kCompoundBeam))
            {
              BomCompoundBeamItem newItem = new BomCompoundBeamItem(aNode, Quantity, this);
              
              // do not change the order of the next 5 lines
              newItem.MainPartId = BasePart;
              newItem.MainPartNum = Num;
              
              // Besides setting NumP, the base compound item alone decides bBeamsAreInvisible; the
              // behavior of other compound items in this part does not change the flag.
              if (BasePart == newItem.Id)
              {
                if (BomModelExtractRepr.isNumPFromMPNum())
                {
                  newItem.NumP = Num;
                }
                // now check if this compound beam contains invisible pieces
                if (newItem.behavior == "OneBeam")
                {
                  bBeamsAreInvisible = true;
                }
              }

              // A compound item is kept by usedForList alone, without the temp and temp1 rules
              // that apply to plain beams.
              if (newItem.usedForList())
              {
                AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);
                Array.Resize(ref BomModelExtractRepr.BomCompoundBeams,
                             BomModelExtractRepr.BomCompoundBeams.Length + 1);
                BomModelExtractRepr.BomCompoundBeams.SetValue(newItem,
                                                              BomModelExtractRepr.BomCompoundBeams.Length - 1);
              }
            }
            break;
          case "Plate":
            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kPlate))
            {
              // Plates, gratings and articles follow the shared pattern with no extra filter.
              BomPlateItem newItem = new BomPlateItem(aNode, Quantity, this);
              
              // do not change the order of the next 5 lines
              newItem.MainPartId = BasePart;
              newItem.MainPartNum = Num;
              if (BasePart == newItem.Id)
              {
                if (BomModelExtractRepr.isNumPFromMPNum())
                {
                  newItem.NumP = Num;
                }
              }

              if (newItem.usedForList())
              {
                AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);
                Array.Resize(ref BomModelExtractRepr.BomPlates, BomModelExtractRepr.BomPlates.Length + 1);
                BomModelExtractRepr.BomPlates.SetValue(newItem, BomModelExtractRepr.BomPlates.Length - 1);
              }
            }
            break;
          case "Grating":
            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kGrating))
            {
              BomGratingItem newItem = new BomGratingItem(aNode, Quantity, this);

              // do not change the order of the next 5 lines
              newItem.MainPartId = BasePart;
              newItem.MainPartNum = Num;
              if (BasePart == newItem.Id)
              {
                if (BomModelExtractRepr.isNumPFromMPNum())
                {
                  newItem.NumP = Num;
                }
              }

              if (newItem.usedForList())
              {
                AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);
                Array.Resize(ref BomModelExtractRepr.BomGratings, BomModelExtractRepr.BomGratings.Length + 1);
                BomModelExtractRepr.BomGratings.SetValue(newItem, BomModelExtractRepr.BomGratings.Length - 1);
              }
            }
            break;
          // SpecialPart singleparts become article items and are gated by kArticle.
          case "SpecialPart":
            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kArticle))
            {
              BomArticleItem newItem = new BomArticleItem(aNode, Quantity, this);
              
              // do not change the order of the next 5 lines
              newItem.MainPartId = BasePart;
              newItem.MainPartNum = Num;
              if (BasePart == newItem.Id)
              {
                if (BomModelExtractRepr.isNumPFromMPNum())
                {
                  newItem.NumP = Num;
                }
              }

              if (newItem.usedForList())
              {
                AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);
                Array.Resize(ref BomModelExtractRepr.BomArticles, BomModelExtractRepr.BomArticles.Length + 1);
                BomModelExtractRepr.BomArticles.SetValue(newItem, BomModelExtractRepr.BomArticles.Length - 1);
              }
            }
            break;
          case "ConcreteBeam":
            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kConcreteBeam))
            {
              BomConcreteBeamItem newItem = new BomConcreteBeamItem(aNode, Quantity, this);
              
              // do not change the order of the next 5 lines
              newItem.MainPartId = BasePart;
              newItem.MainPartNum = Num;
              if (BasePart == newItem.Id)
              {
                if (BomModelExtractRepr.isNumPFromMPNum())
                {
                  newItem.NumP = Num;
                }
              }

              if (newItem.usedForList())
              {
                AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);
                Array.Resize(ref BomModelExtractRepr.BomConcreteBeams, BomModelExtractRepr.BomConcreteBeams.Length + 1);
                BomModelExtractRepr.BomConcreteBeams.SetValue(newItem, BomModelExtractRepr.BomConcreteBeams.Length - 1);
              }
            }
            else
            {
              // When concrete beams are disabled, the whole main part is suppressed: Quantity and
              // XQuantity drop to 0 and displayRestriction becomes 1, so WriteXml skips it. Items
              // created later in this loop, and all connector, bolt and anchor items, then receive
              // Quantity 0, while items created earlier keep the old value.
              Quantity = 0;
              XQuantity = 0;
              displayRestriction = 1;
            }
            break;
          case "ConcreteBeamBent":
            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kConcreteBeamBent))
            {
              BomConcreteBeamBentItem newItem = new BomConcreteBeamBentItem(aNode, Quantity, this);
              
              // do not change the order of the next 5 lines
              newItem.MainPartId = BasePart;
              newItem.MainPartNum = Num;
              if (BasePart == newItem.Id)
              {
                if (BomModelExtractRepr.isNumPFromMPNum())
                {
                  newItem.NumP = Num;
                }
              }

              if (newItem.usedForList())
              {
                AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);
                Array.Resize(ref BomModelExtractRepr.BomConcreteBeamsBent, BomModelExtractRepr.BomConcreteBeamsBent.Length + 1);
                BomModelExtractRepr.BomConcreteBeamsBent.SetValue(newItem, BomModelExtractRepr.BomConcreteBeamsBent.Length - 1);
              }
            }
            else
            {
              // Disabled bent concrete beams suppress the main part in the same way.
              Quantity = 0;
              XQuantity = 0;
              displayRestriction = 1;
            }
            break;
          // Unlike the concrete, wall, slab and footing branches, a disabled timber beam only
          // skips its node and leaves the main part's quantities as they are.
          case "TimberBeam":
            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kTimberBeam))
            {
              BomTimberBeamItem newItem = new BomTimberBeamItem(aNode, Quantity, this);
              
              // do not change the order of the next 5 lines
              newItem.MainPartId = BasePart;
              newItem.MainPartNum = Num;
              if (BasePart == newItem.Id)
              {
                if (BomModelExtractRepr.isNumPFromMPNum())
                {
                  newItem.NumP = Num;
                }
              }

              if (newItem.usedForList())
              {
                AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);
                Array.Resize(ref BomModelExtractRepr.BomTimberBeams, BomModelExtractRepr.BomTimberBeams.Length + 1);
                BomModelExtractRepr.BomTimberBeams.SetValue(newItem, BomModelExtractRepr.BomTimberBeams.Length - 1);
              }
            }
            break;
          case "Wall":
            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kWall))
            {
              BomWallItem newItem = new BomWallItem(aNode, Quantity, this);
              
              // do not change the order of the next 5 lines
              newItem.MainPartId = BasePart;
              newItem.MainPartNum = Num;
              if (BasePart == newItem.Id)
              {
                if (BomModelExtractRepr.isNumPFromMPNum())
                {
                  newItem.NumP = Num;
                }
              }

              if (newItem.usedForList())
              {
                AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);
                Array.Resize(ref BomModelExtractRepr.BomWalls, BomModelExtractRepr.BomWalls.Length + 1);
                BomModelExtractRepr.BomWalls.SetValue(newItem, BomModelExtractRepr.BomWalls.Length - 1);
              }
            }
            else
            {
              // Disabled walls suppress the main part in the same way as concrete beams.
              Quantity = 0;
              XQuantity = 0;
              displayRestriction = 1;
            }
            break;
          case "Slab":
            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kSlab))
            {
              BomSlabItem newItem = new BomSlabItem(aNode, Quantity, this);
              
              // do not change the order of the next 5 lines
              newItem.MainPartId = BasePart;
              newItem.MainPartNum = Num;
              if (BasePart == newItem.Id)
              {
                if (BomModelExtractRepr.isNumPFromMPNum())
                {
                  newItem.NumP = Num;
                }
              }

              if (newItem.usedForList())
              {
                AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);
                Array.Resize(ref BomModelExtractRepr.BomSlabs, BomModelExtractRepr.BomSlabs.Length + 1);
                BomModelExtractRepr.BomSlabs.SetValue(newItem, BomModelExtractRepr.BomSlabs.Length - 1);
              }
            }
            else
            {
              // Disabled slabs suppress the main part in the same way.
              Quantity = 0;
              XQuantity = 0;
              displayRestriction = 1;
            }
            break;
          case "FootingIsolated":
            if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kFootingIsolated))
            {
              BomFootingIsolatedItem newItem = new BomFootingIsolatedItem(aNode, Quantity, this);
              
              // do not change the order of the next 5 lines
              newItem.MainPartId = BasePart;
              newItem.MainPartNum = Num;
              if (BasePart == newItem.Id)
              {
                if (BomModelExtractRepr.isNumPFromMPNum())
                {
                  newItem.NumP = Num;
                }
              }

              if (newItem.usedForList())
              {
                AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);
                Array.Resize(ref BomModelExtractRepr.BomFootingsIsolated, BomModelExtractRepr.BomFootingsIsolated.Length + 1);
                BomModelExtractRepr.BomFootingsIsolated.SetValue(newItem, BomModelExtractRepr.BomFootingsIsolated.Length - 1);
              }
            }
            else
            {
              // Disabled isolated footings suppress the main part in the same way.
              Quantity = 0;
              XQuantity = 0;
              displayRestriction = 1;
            }
            break;
        }
      }

      // Connector patterns under the proxy and on-site patterns directly under the main part node
      // both go into BomConnectors, so totals and output treat them alike.
      if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kConnectorPattern))
      {
        xmlNodeList = XmlMainParts.SelectNodes("proxy/connectorPattern");
        foreach (XmlNode locXmlNode in xmlNodeList)
        {
          // Connector, bolt and anchor items are built from Quantity after the singlepart pass, so
          // a suppressed part passes 0 here.
          BomConnectorPatternItem newItem = new BomConnectorPatternItem(locXmlNode, Quantity);
          // do not change the order of the next 5 lines
          newItem.MainPartId = BasePart;
          newItem.MainPartNum = Num;
          if (BasePart == newItem.Id)
          {
            if (BomModelExtractRepr.isNumPFromMPNum())
            {
              newItem.NumP = Num;
            }
          }
          // Connector items are checked with usedForList after their main-part fields are set, as
          // structural items are.
          if (newItem.usedForList())
          {
            AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);
            Array.Resize(ref BomModelExtractRepr.BomConnectors, BomModelExtractRepr.BomConnectors.Length + 1);
            BomModelExtractRepr.BomConnectors.SetValue(newItem, BomModelExtractRepr.BomConnectors.Length - 1);
          }
        }
        // On-site connector patterns are children of the main part node, not of the proxy.
        xmlNodeList = XmlMainParts.SelectNodes("connectorPatternOnSite");
        foreach (XmlNode locXmlNode in xmlNodeList)
        {
          BomConnectorPatternItem newItem = new BomConnectorPatternItem(locXmlNode, Quantity);
          
          // do not change the order of the next 5 lines
          newItem.MainPartId = BasePart;
          newItem.MainPartNum = Num;
          if (BasePart == newItem.Id)
          {
            if (BomModelExtractRepr.isNumPFromMPNum())
            {
              newItem.NumP = Num;
            }
          }

          if (newItem.usedForList())
          {
            AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);
            Array.Resize(ref BomModelExtractRepr.BomConnectors, BomModelExtractRepr.BomConnectors.Length + 1);
            BomModelExtractRepr.BomConnectors.SetValue(newItem, BomModelExtractRepr.BomConnectors.Length - 1);
          }
        }
      }

      // Which bolts are kept: with only kAnchorPatternOnSite enabled, only tie bolts; with only
      // kBoltPattern, only non-tie bolts; with both, every bolt that usedForList accepts.
      if ((BomModelExtractRepr.IsItemPresent(eSteelObjects.kBoltPattern)) ||
          (BomModelExtractRepr.IsItemPresent(eSteelObjects.kAnchorPatternOnSite)))
      {
        xmlNodeList = XmlMainParts.SelectNodes("proxy/boltPattern");
        foreach (XmlNode locXmlNode in xmlNodeList)
        {
          BomBoltItem newItem = new BomBoltItem(locXmlNode, Quantity);
          // Unlike structural and connector items, bolt items are checked with usedForList before
          // MainPartId and MainPartNum are assigned.
          if (newItem.usedForList())
          {
            if (!(!BomModelExtractRepr.IsItemPresent(eSteelObjects.kAnchorPatternOnSite) && newItem.isTieBolt))
            {
              if ((BomModelExtractRepr.IsItemPresent(eSteelObjects.kBoltPattern)) || (newItem.isTieBolt))
              {
                // do not change the order of the next 5 lines
                newItem.MainPartId = BasePart;
                newItem.MainPartNum = Num;
                if (BasePart == newItem.Id)
                {
                  if (BomModelExtractRepr.isNumPFromMPNum())
                  {
                    newItem.NumP = Num;
                  }
                }
                // The pattern is recorded once as an attached part, even when it is later split
                // into its components.
                AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);

                // überprüfen ob BoltArray bzw. Bolt-Components angezeigt werden sollen
                if ((BomModelExtractRepr.ExplodedBoltsPresent()) ||
                    (BomModelExtractRepr.IsDstvTemplate() && BomModelExtractRepr.MappingBoltsPresent()))
                {
                  // An explodable set replaces the pattern item with its components: only the
                  // first numberOfNeccessaryComponents entries of getAllFromBoltSet are appended.
                  // A set of 3 with 2 needed grows BomBolts by 2 and adds entries 0 and 1. The
                  // count must not exceed the set's length, or the indexing below fails.
                  if (newItem.isExplodable())
                  {
                    BomBoltItem[] oldBoltItems = newItem.getAllFromBoltSet();
                    int numberOfNeccessaryComponents =
                      BomModelExtractRepr.getNumberOfNeccessaryBoltComponents(newItem, oldBoltItems.Length);

                    // bisherigen Array vergrössern und neue Elemente hinten anhängen
                    int oldArrayLength = BomModelExtractRepr.BomBolts.Length;
                    // A single resize for all components keeps them together and in set order
                    // after the existing entries.
                    Array.Resize(ref BomModelExtractRepr.BomBolts, oldArrayLength + numberOfNeccessaryComponents);
                    for (int i = 0; i < numberOfNeccessaryComponents; i++)
                    {
                      BomModelExtractRepr.BomBolts.SetValue(oldBoltItems[i], oldArrayLength + i);
                    }
                  }
                  else
                  {
                    // A pattern that cannot be split is stored as one entry, even when explosion
                    // is switched on.
                    Array.Resize(ref BomModelExtractRepr.BomBolts, BomModelExtractRepr.BomBolts.Length + 1);
                    BomModelExtractRepr.BomBolts.SetValue(newItem, BomModelExtractRepr.BomBolts.Length - 1);
                  }
                }
                else
                {
                  // no explosion
                  Array.Resize(ref BomModelExtractRepr.BomBolts, BomModelExtractRepr.BomBolts.Length + 1);
                  BomModelExtractRepr.BomBolts.SetValue(newItem, BomModelExtractRepr.BomBolts.Length - 1);
                }
              }
            }
          }
        }
      }
      // Applies the same filtering and splitting as for proxy bolts, but reads boltPatternOnSite
      // nodes, is gated by kBoltPatternOnSite and stores into BomBoltsSite.
      if ((BomModelExtractRepr.IsItemPresent(eSteelObjects.kBoltPatternOnSite)) ||
          (BomModelExtractRepr.IsItemPresent(eSteelObjects.kAnchorPatternOnSite)))
      {
        xmlNodeList = XmlMainParts.SelectNodes("boltPatternOnSite");
        foreach (XmlNode locXmlNode in xmlNodeList)
        {
          BomBoltItem newItem = new BomBoltItem(locXmlNode, Quantity);
          if (newItem.usedForList())
          {
            if (!(!BomModelExtractRepr.IsItemPresent(eSteelObjects.kAnchorPatternOnSite) && newItem.isTieBolt))
            {
              if ((BomModelExtractRepr.IsItemPresent(eSteelObjects.kBoltPatternOnSite)) || (newItem.isTieBolt))
              {
                // do not change the order of the next 5 lines
                newItem.MainPartId = BasePart;
                newItem.MainPartNum = Num;
                if (BasePart == newItem.Id)
                {
                  if (BomModelExtractRepr.isNumPFromMPNum())
                  {
                    newItem.NumP = Num;
                  }
                }
                AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);

                // überprüfen ob BoltArray bzw. Bolt-Components angezeigt werden sollen
                if ((BomModelExtractRepr.ExplodedBoltsPresent()) ||
                    (BomModelExtractRepr.IsDstvTemplate() && BomModelExtractRepr.MappingBoltsPresent()))
                {
                  if (newItem.isExplodable())
                  {
                    // The components go into BomBoltsSite the same way, taking only as many as the
                    // helper reports.
                    BomBoltItem[] oldBoltItems = newItem.getAllFromBoltSet();
                    int numberOfNeccessaryComponents =
                      BomModelExtractRepr.getNumberOfNeccessaryBoltComponents(newItem, oldBoltItems.Length);

                    // bisherigen Array vergrössern und neue Elemente hinten anhängen
                    int oldArrayLength = BomModelExtractRepr.BomBoltsSite.Length;
                    Array.Resize(ref BomModelExtractRepr.BomBoltsSite, oldArrayLength + numberOfNeccessaryComponents);
                    for (int i = 0; i < numberOfNeccessaryComponents; i++)
                    {
                      BomModelExtractRepr.BomBoltsSite.SetValue(oldBoltItems[i], oldArrayLength + i);
                    }
                  }
                  else
                  {
                    Array.Resize(ref BomModelExtractRepr.BomBoltsSite, BomModelExtractRepr.BomBoltsSite.Length + 1);
                    BomModelExtractRepr.BomBoltsSite.SetValue(newItem, BomModelExtractRepr.BomBoltsSite.Length - 1);
                  }
                }
                else
                {
                  // no explosion
                  Array.Resize(ref BomModelExtractRepr.BomBoltsSite, BomModelExtractRepr.BomBoltsSite.Length + 1);
                  BomModelExtractRepr.BomBoltsSite.SetValue(newItem, BomModelExtractRepr.BomBoltsSite.Length - 1);
                }
              }
            }
          }
        }
      }
      // Anchors have no tie-bolt filter and are kept whenever usedForList accepts them. Splitting
      // depends only on ExplodedAnchorsPresent, not on the DSTV mapping check used for bolts.
      if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kAnchorPattern))
      {
        xmlNodeList = XmlMainParts.SelectNodes("proxy/anchorPattern");
        foreach (XmlNode locXmlNode in xmlNodeList)
        {
          BomAnchorItem newItem = new BomAnchorItem(locXmlNode, Quantity);
          if (newItem.usedForList())
          {
            // do not change the order of the next 5 lines
            newItem.MainPartId = BasePart;
            newItem.MainPartNum = Num;
            if (BasePart == newItem.Id)
            {
              if (BomModelExtractRepr.isNumPFromMPNum())
              {
                newItem.NumP = Num;
              }
            }

            AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);
            // überprüfen ob Anchor bzw. Anchor-Components angezeigt werden sollen
            if (BomModelExtractRepr.ExplodedAnchorsPresent())
            {
              // An explodable anchor set adds only its first numberOfNeccessaryComponents entries,
              // in set order, instead of the pattern item itself.
              if (newItem.isExplodable())
              {
                BomAnchorItem[] oldAnchorItems = newItem.getAllFromAnchorSet();
                int numberOfNeccessaryComponents =
                  BomModelExtractRepr.getNumberOfNeccessaryAnchorComponents(newItem, oldAnchorItems.Length);

                // bisherigen Array vergrössern und neue Elemente hinten anhängen
                int oldArrayLength = BomModelExtractRepr.BomAnchors.Length;
                Array.Resize(ref BomModelExtractRepr.BomAnchors, oldArrayLength + numberOfNeccessaryComponents);
                for (int i = 0; i < numberOfNeccessaryComponents; i++)
                {
                  BomModelExtractRepr.BomAnchors.SetValue(oldAnchorItems[i], oldArrayLength + i);
                }
              }
              else
              {
                Array.Resize(ref BomModelExtractRepr.BomAnchors, BomModelExtractRepr.BomAnchors.Length + 1);
                BomModelExtractRepr.BomAnchors.SetValue(newItem, BomModelExtractRepr.BomAnchors.Length - 1);
              }
            }
            else
            {
              // no explosion
              Array.Resize(ref BomModelExtractRepr.BomAnchors, BomModelExtractRepr.BomAnchors.Length + 1);
              BomModelExtractRepr.BomAnchors.SetValue(newItem, BomModelExtractRepr.BomAnchors.Length - 1);
            }
          }
        }
      }
      // On-site anchors are gated only by kAnchorPatternOnSite, are split under the same rule and
      // are stored in BomAnchorsSite.
      if (BomModelExtractRepr.IsItemPresent(eSteelObjects.kAnchorPatternOnSite))
      {
        xmlNodeList = XmlMainParts.SelectNodes("anchorPatternOnSite");
        foreach (XmlNode locXmlNode in xmlNodeList)
        {
          BomAnchorItem newItem = new BomAnchorItem(locXmlNode, Quantity);
          if (newItem.usedForList())
          {
            // do not change the order of the next 5 lines
            newItem.MainPartId = BasePart;
            newItem.MainPartNum = Num;
            if (BasePart == newItem.Id)
            {
              if (BomModelExtractRepr.isNumPFromMPNum())
              {
                newItem.NumP = Num;
              }
            }

            AddAttachedPart(newItem.Num, newItem.NumP, newItem.Id);
            // überprüfen ob Anchor bzw. Anchor-Components angezeigt werden sollen
            if (BomModelExtractRepr.ExplodedAnchorsPresent())
            {
              if (newItem.isExplodable())
              {
                BomAnchorItem[] oldAnchorItems = newItem.getAllFromAnchorSet();
                int numberOfNeccessaryComponents =
                  BomModelExtractRepr.getNumberOfNeccessaryAnchorComponents(newItem, oldAnchorItems.Length);

                // bisherigen Array vergrössern und neue Elemente hinten anhängen
                int oldArrayLength = BomModelExtractRepr.BomAnchorsSite.Length;
                Array.Resize(ref BomModelExtractRepr.BomAnchorsSite, oldArrayLength + numberOfNeccessaryComponents);
                for (int i = 0; i < numberOfNeccessaryComponents; i++)
                {
                  BomModelExtractRepr.BomAnchorsSite.SetValue(oldAnchorItems[i], oldArrayLength + i);
                }
              }
              else
              {
                Array.Resize(ref BomModelExtractRepr.BomAnchorsSite, BomModelExtractRepr.BomAnchorsSite.Length + 1);
                BomModelExtractRepr.BomAnchorsSite.SetValue(newItem, BomModelExtractRepr.BomAnchorsSite.Length - 1);
              }
            }
            else
            {
              // no explosion
              Array.Resize(ref BomModelExtractRepr.BomAnchorsSite, BomModelExtractRepr.BomAnchorsSite.Length + 1);
              BomModelExtractRepr.BomAnchorsSite.SetValue(newItem, BomModelExtractRepr.BomAnchorsSite.Length - 1);
            }
          }
        }
      }
      // This runs after all items exist, so beams appended both before and after the compound base
      // item are marked. It matches the item Id against BasePart, not MainPartId, and scans the
      // whole shared arrays, so any beam with that Id is marked, whichever main part added it.
      if (bBeamsAreInvisible)
      {
        // tell  every single part: your are invisible !
        for (int i = 0; i < BomModelExtractRepr.BomBeams.Length; ++i)
        {
          BomBeamItem lBomBeamItem = (BomBeamItem) BomModelExtractRepr.BomBeams.GetValue(i);
          if (this.BasePart == lBomBeamItem.Id)
          {
            lBomBeamItem.bInVis = true;
          }
        }
        // Bent beams with the base part's Id are marked the same way.
        for (int i=0;i<BomModelExtractRepr.BomBentBeams.Length;++i)
        {
          BomBentBeamItem lBomBentBeamItem = (BomBentBeamItem)BomModelExtractRepr.BomBentBeams.GetValue(i);
          if (this.BasePart == lBomBentBeamItem.Id)
          {
            lBomBentBeamItem.bInVis = true;
          }
        }
      }
      // The part number is the sort key until BuildMPLexSortingString replaces the array.
      m_strMPLexSort = new string[1];
      m_strMPLexSort[0] = Num;
      // The totals start at 0 on a fresh object, so this single call gives correct sums; a second
      // call without zeroing them would double them.
      TotalizeSubParts();
    }

    /// <summary>
    /// Copies header values, quantities and totals, and duplicates the equal-part lists with
    /// ArrayList.Clone, so the copy can grow them separately. Fields not assigned here, such as the
    /// attached-part lists, collision sizes, BasePartType, displayRestriction and
    /// bBeamsAreInvisible, keep their defaults. The copy is therefore written by WriteXml and
    /// counts its beams.
    /// </summary>
    public BomMainPart(BomMainPart src)
    {
      Id = src.Id;
      Num = src.Num;
      AssemblyName = src.AssemblyName;
      Quantity = src.Quantity;
      XQuantity = src.XQuantity;
      BasePart = src.BasePart;
      BasePartName = src.BasePartName;
      UnitWeight = src.UnitWeight;
      UnitPaint = src.UnitPaint;
      TotalWeight = src.TotalWeight;
      TotalExactWeight = src.TotalExactWeight;
      TotalAmount = src.TotalAmount;
      TotalPaint = src.TotalPaint;
      UnitAmount = src.TotalAmount;
      UnitTotalAmount = src.UnitTotalAmount;
      TotalPrice = src.TotalPrice;
      UnitPrice = src.UnitPrice;
      bIsCategory = src.bIsCategory;
      m_strEqualPartIDs = new ArrayList();
      m_strEqualPartIDs = (ArrayList) src.m_strEqualPartIDs.Clone();
      m_strEqualPartQuantities = new ArrayList();
      m_strEqualPartQuantities = (ArrayList) src.m_strEqualPartQuantities.Clone();
      // A null sort array stays null; otherwise its entries are copied into a new array of the
      // same length.
      if (src.m_strMPLexSort != null)
      {
        m_strMPLexSort = new string[src.m_strMPLexSort.Length];
        src.m_strMPLexSort.CopyTo(m_strMPLexSort, 0);
      }
    }

    /// <summary>
    /// Creates a category entry whose BasePart and name are the summary text. No items are appended
    /// here, and the totals stay 0 until IncreaseQuantities sums the items whose MainPartId equals
    /// that text.
    /// </summary>
    public BomMainPart(string strSummary)
    {
      bIsCategory = true;
      m_strEqualPartIDs = new ArrayList();
      m_strEqualPartQuantities = new ArrayList();
      BasePart = strSummary;
      BasePartName = strSummary;
      m_strMPLexSort = new string[1];
      m_strMPLexSort[0] = BasePart;
    }

    /// <summary>
    /// Returns the list itself, not a copy, so changes made by the caller, like the in-place sort
    /// in getAttachedPartsString, affect this part.
    /// </summary>
    public ArrayList getAttachedParts()
    {
      return m_strAttachedParts;
    }

    /// <summary>
    /// Sorts the list in place with the default comparer and joins the entries with ", ": ["B2",
    /// "A1"] gives "A1, B2". A Num added twice appears twice.
    /// </summary>
    public string getAttachedPartsString()
    {
      string strTemp = "";
      if (m_strAttachedParts == null)
      {
        return "";
      }
      m_strAttachedParts.Sort();
      for (int i = 0; i < m_strAttachedParts.Count; i++)
      {
        strTemp += (string)m_strAttachedParts[i];
        if (i < (m_strAttachedParts.Count - 1))
        {
          strTemp += ", ";
        }
      }
      return strTemp;
    }

    /// <summary>
    /// Zeroes every total before the quantities grow, because TotalizeSubParts only adds. Each
    /// matching item's m_mainPartQuantity grows by quantity, except beams and bent beams while they
    /// are invisible, and xquantity only changes XQuantity. With Quantity 2, calling
    /// IncreaseQuantities(3, 3) gives 5, and a plate item with Quantity 1 whose TotalWeight stays
    /// 10 then sums to a TotalWeight of 50.
    /// </summary>
    public void IncreaseQuantities(long quantity, long xquantity)
    {
      TotalAmount = 0;
      TotalWeight = 0;
      TotalExactWeight = 0;
      TotalPaint = 0;
      UnitAmount = 0;
      UnitTotalAmount = 0;
      TotalPrice = 0;
      UnitPrice = 0;
      UnitWeight = 0;
      UnitPaint = 0;
      AmountBolts = 0;
      AmountOfGratingConnectors = 0;

      Quantity += quantity;
      XQuantity += xquantity;

      // enthaltene Permanent Objects laut BasePart zuordnen
      foreach (BomBeamItem item in BomModelExtractRepr.BomBeams)
      {
        if (BasePart == item.MainPartId)
        {
          if (!bBeamsAreInvisible)
          {
            item.m_mainPartQuantity += quantity;
          }
        }
      }
      // Compound items follow the main part whether or not bBeamsAreInvisible is set.
      foreach (BomCompoundBeamItem item in BomModelExtractRepr.BomCompoundBeams)
      {
        if (BasePart == item.MainPartId)
        {
          item.m_mainPartQuantity += quantity;
        }
      }
      foreach (BomBentBeamItem item in BomModelExtractRepr.BomBentBeams)
      {
        if (BasePart == item.MainPartId)
        {
          if (!bBeamsAreInvisible)
          {
            item.m_mainPartQuantity += quantity;
          }
        }
      }
      // The remaining kinds, including bolts and anchors, have their main-part quantity raised
      // without any condition when they belong to this part.
      foreach (BomPlateItem item in BomModelExtractRepr.BomPlates)
      {
        if (BasePart == item.MainPartId)
        {
          item.m_mainPartQuantity += quantity;
        }
      }
      // neue Elemente
      foreach (BomGratingItem item in BomModelExtractRepr.BomGratings)
      {
        if (BasePart == item.MainPartId)
        {
          item.m_mainPartQuantity += quantity;
        }
      }
      foreach (BomConcreteBeamItem item in BomModelExtractRepr.BomConcreteBeams)
      {
        if (BasePart == item.MainPartId)
        {
          item.m_mainPartQuantity += quantity;
        }
      }
      foreach (BomConcreteBeamBentItem item in BomModelExtractRepr.BomConcreteBeamsBent)
      {
        if (BasePart == item.MainPartId)
        {
          item.m_mainPartQuantity += quantity;
        }
      }
      foreach (BomTimberBeamItem item in BomModelExtractRepr.BomTimberBeams)
      {
        if (BasePart == item.MainPartId)
        {
          item.m_mainPartQuantity += quantity;
        }
      }
      foreach (BomWallItem item in BomModelExtractRepr.BomWalls)
      {
        if (BasePart == item.MainPartId)
        {
          item.m_mainPartQuantity += quantity;
        }
      }
      foreach (BomSlabItem item in BomModelExtractRepr.BomSlabs)
      {
        if (BasePart == item.MainPartId)
        {
          item.m_mainPartQuantity += quantity;
        }
      }
      foreach (BomFootingIsolatedItem item in BomModelExtractRepr.BomFootingsIsolated)
      {
        if (BasePart == item.MainPartId)
        {
          item.m_mainPartQuantity += quantity;
        }
      }

      foreach (BomConnectorPatternItem item in BomModelExtractRepr.BomConnectors)
      {
        if (BasePart == item.MainPartId)
        {
          item.m_mainPartQuantity += quantity;
        }
      }
      foreach (BomBoltItem item in BomModelExtractRepr.BomBolts)
      {
        if (BasePart == item.MainPartId)
        {
          item.m_mainPartQuantity += quantity;
        }
      }
      foreach (BomBoltItem item in BomModelExtractRepr.BomBoltsSite)
      {
        if (BasePart == item.MainPartId)
        {
          item.m_mainPartQuantity += quantity;
        }
      }
      foreach (BomAnchorItem item in BomModelExtractRepr.BomAnchors)
      {
        if (BasePart == item.MainPartId)
        {
          item.m_mainPartQuantity += quantity;
        }
      }
      foreach (BomAnchorItem item in BomModelExtractRepr.BomAnchorsSite)
      {
        if (BasePart == item.MainPartId)
        {
          item.m_mainPartQuantity += quantity;
        }
      }
      foreach (BomArticleItem item in BomModelExtractRepr.BomArticles)
      {
        if (BasePart == item.MainPartId)
        {
          item.m_mainPartQuantity += quantity;
        }
      }
      TotalizeSubParts();
    }

    /// <summary>
    /// Only adds, never assigns: each matching item adds its values, scaled by Quantity for the
    /// Total fields. Callers must start from zeroed totals, as the XML constructor and
    /// IncreaseQuantities do.
    /// </summary>
    public void TotalizeSubParts()
    {
      #region items
      foreach (BomBeamItem item in BomModelExtractRepr.BomBeams)
      {
        if (BasePart == item.MainPartId)
        {
          if (!bBeamsAreInvisible)
          {
            // TotalAmount counts pieces over all assemblies: Quantity 2 with a beam item of
            // Quantity 3 adds 6, while UnitAmount and UnitTotalAmount each add 3.
            TotalAmount += Quantity*item.Quantity;
            TotalWeight += Quantity*item.Quantity*item.TotalWeight;
            TotalExactWeight += Quantity*item.Quantity*item.TotalExactWeight;
            TotalPaint += Quantity*item.Quantity*item.TotalPaint;
            UnitAmount += item.Quantity;
            UnitTotalAmount += item.Quantity;
            TotalPrice += Quantity*item.Quantity*item.Price;
            // UnitPrice accumulates each item's quantity times its price, so two matching beams
            // priced into totals of 4 and 6 give 10.
            UnitPrice += item.Quantity*item.Price;
            // For beam kinds, the unit weight and paint add item.TotalWeight and item.TotalPaint
            // without multiplying by item.Quantity, unlike the plate branch and those after it.
            UnitWeight += item.TotalWeight;
            UnitPaint += item.TotalPaint;
            AmountBolts += item.totalNumberOfBolts;
          }
        }
      }

      // Compound items count whether or not bBeamsAreInvisible is set, so a OneBeam compound takes
      // the place of its plain beams in the sums.
      foreach (BomCompoundBeamItem item in BomModelExtractRepr.BomCompoundBeams)
      {
        if (BasePart == item.MainPartId)
        {
          TotalAmount += Quantity*item.Quantity;
          TotalWeight += Quantity*item.Quantity*item.TotalWeight;
          TotalExactWeight += Quantity*item.Quantity*item.TotalExactWeight;
          TotalPaint += Quantity*item.Quantity*item.TotalPaint;
          UnitAmount += item.Quantity;
          UnitTotalAmount += item.Quantity;
          TotalPrice += Quantity*item.Quantity*item.Price;
          UnitPrice += item.Quantity*item.Price;
          UnitWeight += item.TotalWeight;
          UnitPaint += item.TotalPaint;
          AmountBolts += item.totalNumberOfBolts;
        }
      }

      foreach (BomBentBeamItem item in BomModelExtractRepr.BomBentBeams)
      {
        if (BasePart == item.MainPartId)
        {
          if (!bBeamsAreInvisible)
          {
            TotalAmount += Quantity*item.Quantity;
            TotalWeight += Quantity*item.Quantity*item.TotalWeight;
            TotalExactWeight += Quantity*item.Quantity*item.TotalExactWeight;
            TotalPaint += Quantity*item.Quantity*item.TotalPaint;
            UnitAmount += item.Quantity;
            UnitTotalAmount += item.Quantity;
            TotalPrice += Quantity*item.Quantity*item.Price;
            UnitPrice += item.Quantity*item.Price;
            UnitWeight += item.TotalWeight;
            UnitPaint += item.TotalPaint;
            AmountBolts += item.totalNumberOfBolts;
          }
        }
      }

      // Plates and the kinds after them add no price; their unit weight and paint are
      // item.Quantity times the item's unit values.
      foreach (BomPlateItem item in BomModelExtractRepr.BomPlates)
      {
        if (BasePart == item.MainPartId)
        {
          TotalAmount += Quantity*item.Quantity;
          UnitWeight += item.Quantity*item.UnitWeight;
          UnitPaint += item.Quantity*item.UnitPaint;
          TotalWeight += Quantity*item.Quantity*item.TotalWeight;
          TotalExactWeight += Quantity * item.Quantity * item.TotalExactWeight;
          TotalPaint += Quantity * item.Quantity * item.TotalPaint;
          UnitAmount += item.Quantity;
          UnitTotalAmount += item.Quantity;
          AmountBolts += item.totalNumberOfBolts;
        }
      }

      // neue Elemente

      foreach (BomGratingItem item in BomModelExtractRepr.BomGratings)
      {
        if (BasePart == item.MainPartId)
        {
          TotalAmount += Quantity*item.Quantity;
          UnitWeight += item.Quantity*item.UnitWeight;
          UnitPaint += item.Quantity*item.UnitPaint;
          TotalWeight += Quantity*item.Quantity*item.TotalWeight;
          TotalExactWeight += Quantity*item.Quantity*item.TotalExactWeight;
          TotalPaint += Quantity*item.Quantity*item.TotalPaint;
          UnitAmount += item.Quantity;
          UnitTotalAmount += item.Quantity;
          AmountBolts += item.totalNumberOfBolts;
          // Only gratings add to the grating connector count.
          AmountOfGratingConnectors += item.totalNumberOfGratingConnectors;
        }
      }

      foreach (BomConcreteBeamItem item in BomModelExtractRepr.BomConcreteBeams)
      {
        if (BasePart == item.MainPartId)
        {
          TotalAmount += Quantity*item.Quantity;
          UnitWeight += item.Quantity*item.UnitWeight;
          UnitPaint += item.Quantity*item.UnitPaint;
          TotalWeight += Quantity*item.Quantity*item.TotalWeight;
          TotalExactWeight += Quantity*item.Quantity*item.TotalExactWeight;
          TotalPaint += Quantity*item.Quantity*item.TotalPaint;
          UnitAmount += item.Quantity;
          UnitTotalAmount += item.Quantity;
          AmountBolts += item.totalNumberOfBolts;
        }
      }

      foreach (BomConcreteBeamBentItem item in BomModelExtractRepr.BomConcreteBeamsBent)
      {
        if (BasePart == item.MainPartId)
        {
          TotalAmount += Quantity*item.Quantity;
          UnitWeight += item.Quantity*item.UnitWeight;
          UnitPaint += item.Quantity*item.UnitPaint;
          TotalWeight += Quantity*item.Quantity*item.TotalWeight;
          TotalExactWeight += Quantity*item.Quantity*item.TotalExactWeight;
          TotalPaint += Quantity*item.Quantity*item.TotalPaint;
          UnitAmount += item.Quantity;
          UnitTotalAmount += item.Quantity;
          AmountBolts += item.totalNumberOfBolts;
        }
      }

      foreach (BomTimberBeamItem item in BomModelExtractRepr.BomTimberBeams)
      {
        if (BasePart == item.MainPartId)
        {
          TotalAmount += Quantity*item.Quantity;
          UnitWeight += item.Quantity*item.UnitWeight;
          UnitPaint += item.Quantity*item.UnitPaint;
          TotalWeight += Quantity*item.Quantity*item.TotalWeight;
          TotalExactWeight += Quantity*item.Quantity*item.TotalExactWeight;
          TotalPaint += Quantity*item.Quantity*item.TotalPaint;
          UnitAmount += item.Quantity;
          UnitTotalAmount += item.Quantity;
          AmountBolts += item.totalNumberOfBolts;
        }
      }

      foreach (BomWallItem item in BomModelExtractRepr.BomWalls)
      {
        if (BasePart == item.MainPartId)
        {
          TotalAmount += Quantity*item.Quantity;
          UnitWeight += item.Quantity*item.UnitWeight;
          UnitPaint += item.Quantity*item.UnitPaint;
          TotalWeight += Quantity*item.Quantity*item.TotalWeight;
          TotalExactWeight += Quantity*item.Quantity*item.TotalExactWeight;
          TotalPaint += Quantity*item.Quantity*item.TotalPaint;
          UnitAmount += item.Quantity;
          UnitTotalAmount += item.Quantity;
          AmountBolts += item.totalNumberOfBolts;
        }
      }

      foreach (BomSlabItem item in BomModelExtractRepr.BomSlabs)
      {
        if (BasePart == item.MainPartId)
        {
          TotalAmount += Quantity*item.Quantity;
          UnitWeight += item.Quantity*item.UnitWeight;
          UnitPaint += item.Quantity*item.UnitPaint;
          TotalWeight += Quantity*item.Quantity*item.TotalWeight;
          TotalExactWeight += Quantity*item.Quantity*item.TotalExactWeight;
          TotalPaint += Quantity*item.Quantity*item.TotalPaint;
          UnitAmount += item.Quantity;
          UnitTotalAmount += item.Quantity;
          AmountBolts += item.totalNumberOfBolts;
        }
      }

      foreach (BomFootingIsolatedItem item in BomModelExtractRepr.BomFootingsIsolated)
      {
        if (BasePart == item.MainPartId)
        {
          TotalAmount += Quantity*item.Quantity;
          UnitWeight += item.Quantity*item.UnitWeight;
          UnitPaint += item.Quantity*item.UnitPaint;
          TotalWeight += Quantity*item.Quantity*item.TotalWeight;
          TotalExactWeight += Quantity*item.Quantity*item.TotalExactWeight;
          TotalPaint += Quantity*item.Quantity*item.TotalPaint;
          UnitAmount += item.Quantity;
          UnitTotalAmount += item.Quantity;
          AmountBolts += item.totalNumberOfBolts;
        }
      }
      #endregion items

      #region Bolts
      foreach (BomConnectorPatternItem item in BomModelExtractRepr.BomConnectors)
      {
        if (BasePart == item.MainPartId)
        {
          TotalAmount += Quantity*item.Quantity;
          UnitWeight += item.Quantity*item.UnitWeight;
          UnitPaint += item.Quantity*item.UnitPaint;
          TotalWeight += Quantity*item.Quantity*item.TotalWeight;
          TotalExactWeight += Quantity*item.Quantity*item.TotalExactWeight;
          TotalPaint += Quantity*item.Quantity*item.TotalPaint;
          UnitAmount += item.Quantity;
          UnitTotalAmount += item.Quantity;
          // For connector, bolt and anchor items, AmountBolts gets both the piece count Quantity ×
          // item.Quantity and the item's totalNumberOfBolts: Quantity 2, item.Quantity 4 and
          // totalNumberOfBolts 0 add 8.
          AmountBolts += Quantity*item.Quantity;
          AmountBolts += item.totalNumberOfBolts;
        }
      }
      foreach (BomBoltItem item in BomModelExtractRepr.BomBolts)
      {
        if (BasePart == item.MainPartId)
        {
          TotalAmount += Quantity*item.Quantity;
          UnitWeight += item.Quantity*item.UnitWeight;
          UnitPaint += item.Quantity*item.UnitPaint;
          TotalWeight += Quantity*item.Quantity*item.TotalWeight;
          TotalExactWeight += Quantity*item.Quantity*item.TotalExactWeight;
          TotalPaint += Quantity*item.Quantity*item.TotalPaint;
          UnitAmount += item.Quantity;
          UnitTotalAmount += item.Quantity;
          AmountBolts += Quantity*item.Quantity;
          AmountBolts += item.totalNumberOfBolts;
        }
      }

      foreach (BomBoltItem item in BomModelExtractRepr.BomBoltsSite)
      {
        if (BasePart == item.MainPartId)
        {
          TotalAmount += Quantity*item.Quantity;
          UnitWeight += item.Quantity*item.UnitWeight;
          UnitPaint += item.Quantity*item.UnitPaint;
          TotalWeight += Quantity*item.Quantity*item.TotalWeight;
          TotalExactWeight += Quantity*item.Quantity*item.TotalExactWeight;
          TotalPaint += Quantity*item.Quantity*item.TotalPaint;
          UnitAmount += item.Quantity;
          UnitTotalAmount += item.Quantity;
          AmountBolts += Quantity*item.Quantity;
          AmountBolts += item.totalNumberOfBolts;
        }
      }

      foreach (BomAnchorItem item in BomModelExtractRepr.BomAnchors)
      {
        if (BasePart == item.MainPartId)
        {
          TotalAmount += Quantity*item.Quantity;
          UnitWeight += item.Quantity*item.UnitWeight;
          UnitPaint += item.Quantity*item.UnitPaint;
          TotalWeight += Quantity*item.Quantity*item.TotalWeight;
          TotalExactWeight += Quantity*item.Quantity*item.TotalExactWeight;
          TotalPaint += Quantity*item.Quantity*item.TotalPaint;
          UnitAmount += item.Quantity;
          UnitTotalAmount += item.Quantity;
          AmountBolts += Quantity*item.Quantity;
          AmountBolts += item.totalNumberOfBolts;
        }
      }

      foreach (BomAnchorItem item in BomModelExtractRepr.BomAnchorsSite)
      {
        if (BasePart == item.MainPartId)
        {
          TotalAmount += Quantity*item.Quantity;
          UnitWeight += item.Quantity*item.UnitWeight;
          UnitPaint += item.Quantity*item.UnitPaint;
          TotalWeight += Quantity*item.Quantity*item.TotalWeight;
          TotalExactWeight += Quantity*item.Quantity*item.TotalExactWeight;
          TotalPaint += Quantity*item.Quantity*item.TotalPaint;
          UnitAmount += item.Quantity;
          UnitTotalAmount += item.Quantity;
          AmountBolts += Quantity*item.Quantity;
          AmountBolts += item.totalNumberOfBolts;
        }
      }

      #endregion Bolts

      // Articles are summed like plates, including their totalNumberOfBolts, but add no price.
      foreach (BomArticleItem item in BomModelExtractRepr.BomArticles)
      {
        if (BasePart == item.MainPartId)
        {
          TotalAmount += Quantity*item.Quantity;
          UnitWeight += item.Quantity*item.UnitWeight;
          UnitPaint += item.Quantity*item.UnitPaint;
          TotalWeight += Quantity*item.Quantity*item.TotalWeight;
          TotalExactWeight += Quantity*item.Quantity*item.TotalExactWeight;
          TotalPaint += Quantity*item.Quantity*item.TotalPaint;
          UnitAmount += item.Quantity;
          UnitTotalAmount += item.Quantity;
          AmountBolts += item.totalNumberOfBolts; 
        }
      }
    }

    /// <summary>
    /// Writes one element named MainPartTag holding the header values, then an SItem for each
    /// matching visible item, then the attached-parts list. Finally it adds the information
    /// gathered from the items to ParentInfo. A part with displayRestriction 1 writes nothing and
    /// adds nothing to ParentInfo.
    /// </summary>
    public void WriteXml(ref XmlTextWriter writer, string MainPartTag, ref LogicSummaryInfo ParentInfo)
    {
      if (displayRestriction == 1)
      {
        return;
      }

      // in case of heap report, write the associated assembly name only
      bool bIsHeapReportTag = false;
      // A heap report tag also limits the items to those whose strXslAssemblyName equals this
      // part's AssemblyName.
      if (MainPartTag == BomModelExtractRepr.m_XslHeapMainpartName)
      {
        bIsHeapReportTag = true;
      }

      LogicSummaryInfo myInfo = new LogicSummaryInfo();
      writer.WriteStartElement(MainPartTag);

      // The header elements come in a fixed order. MGroup and SSummary repeat BasePart, and MToc
      // joins BasePart and BasePartName, so "12" and "Beam" give "12Beam". Floating-point values
      // go through XmlConvert, which formats them with the invariant culture.
      writer.WriteElementString("BasePart", BasePart);
      writer.WriteElementString("MNum", Num);
      writer.WriteElementString("MName", BasePartName);
      writer.WriteElementString("MGroup", BasePart);
      writer.WriteElementString("MClass", BasePartType);
      writer.WriteElementString("MToc", BasePart + BasePartName);
      writer.WriteElementString("SSummary", BasePart);
      writer.WriteElementString("MAssembly", AssemblyName);
      writer.WriteElementString("MQuantity", Quantity.ToString());
      writer.WriteElementString("MUnitWeight", System.Xml.XmlConvert.ToString(UnitWeight));
      writer.WriteElementString("MUnitPaint", System.Xml.XmlConvert.ToString(UnitPaint));
      writer.WriteElementString("MTotalWeight", System.Xml.XmlConvert.ToString(TotalWeight));
      writer.WriteElementString("MTotalExactWeight", System.Xml.XmlConvert.ToString(TotalExactWeight));
      writer.WriteElementString("MTotalAmount", TotalAmount.ToString());
      writer.WriteElementString("MTotalPaint", System.Xml.XmlConvert.ToString(TotalPaint));
      writer.WriteElementString("MUnitAmount", UnitAmount.ToString());
      writer.WriteElementString("MUnitTotalAmount", UnitTotalAmount.ToString());
      writer.WriteElementString("MX", System.Xml.XmlConvert.ToString(xCollision));
      writer.WriteElementString("MY", System.Xml.XmlConvert.ToString(yCollision));
      writer.WriteElementString("MZ", System.Xml.XmlConvert.ToString(zCollision));
      // collect information of each item
      foreach (BomBeamItem item in BomModelExtractRepr.BomBeams)
      {
        // if iMainPartTagIsHeap: write only the parts having the associated AssemblyName
        if (!bIsHeapReportTag || (item.strXslAssemblyName == AssemblyName))
        {
          // Plain beams of a part whose compound base behaves as one beam are not written; the
          // compound item still is.
          if (!bBeamsAreInvisible)
          {
            writeSubPart(item, ref writer, true, ref myInfo);
          }
        }
      }

      // Items are written grouped by kind in the fixed sequence of these loops and, within a kind,
      // in the order they were appended to the shared array.
      foreach (BomBentBeamItem item in BomModelExtractRepr.BomBentBeams)
      {
        // if iMainPartTagIsHeap: write only the parts having the associated AssemblyName
        if (!bIsHeapReportTag || (item.strXslAssemblyName == AssemblyName))
        {
          if (!bBeamsAreInvisible)
          {
            writeSubPart(item, ref writer, true, ref myInfo);
          }
        }
      }

      foreach (BomCompoundBeamItem item in BomModelExtractRepr.BomCompoundBeams)
      {
        // if iMainPartTagIsHeap: write only the parts having the associated AssemblyName
        if (!bIsHeapReportTag || (item.strXslAssemblyName == AssemblyName))
        {
          writeSubPart(item, ref writer, true, ref myInfo);
        }
      }

      foreach (BomPlateItem item in BomModelExtractRepr.BomPlates)
      {
        // if iMainPartTagIsHeap: write only the parts having the associated AssemblyName
        if (!bIsHeapReportTag || (item.strXslAssemblyName == AssemblyName))
        {
          writeSubPart(item, ref writer, true, ref myInfo);
        }
      }
      // neue

      foreach (BomGratingItem item in BomModelExtractRepr.BomGratings)
      {
        // if iMainPartTagIsHeap: write only the parts having the associated AssemblyName
        if (!bIsHeapReportTag || (item.strXslAssemblyName == AssemblyName))
        {
          writeSubPart(item, ref writer, true, ref myInfo);
        }
      }

      foreach (BomConcreteBeamItem item in BomModelExtractRepr.BomConcreteBeams)
      {
        // if iMainPartTagIsHeap: write only the parts having the associated AssemblyName
        if (!bIsHeapReportTag || (item.strXslAssemblyName == AssemblyName))
        {
          writeSubPart(item, ref writer, true, ref myInfo);
        }
      }

      foreach (BomConcreteBeamBentItem item in BomModelExtractRepr.BomConcreteBeamsBent)
      {
        // if iMainPartTagIsHeap: write only the parts having the associated AssemblyName
        if (!bIsHeapReportTag || (item.strXslAssemblyName == AssemblyName))
        {
          writeSubPart(item, ref writer, true, ref myInfo);
        }
      }

      foreach (BomTimberBeamItem item in BomModelExtractRepr.BomTimberBeams)
      {
        // if iMainPartTagIsHeap: write only the parts having the associated AssemblyName
        if (!bIsHeapReportTag || (item.strXslAssemblyName == AssemblyName))
        {
          writeSubPart(item, ref writer, true, ref myInfo);
        }
      }

      foreach (BomWallItem item in BomModelExtractRepr.BomWalls)
      {
        // if iMainPartTagIsHeap: write only the parts having the associated AssemblyName
        if (!bIsHeapReportTag || (item.strXslAssemblyName == AssemblyName))
        {
          writeSubPart(item, ref writer, true, ref myInfo);
        }
      }

      foreach (BomSlabItem item in BomModelExtractRepr.BomSlabs)
      {
        // if iMainPartTagIsHeap: write only the parts having the associated AssemblyName
        if (!bIsHeapReportTag || (item.strXslAssemblyName == AssemblyName))
        {
          writeSubPart(item, ref writer, true, ref myInfo);
        }
      }

      foreach (BomFootingIsolatedItem item in BomModelExtractRepr.BomFootingsIsolated)
      {
        // if iMainPartTagIsHeap: write only the parts having the associated AssemblyName
        if (!bIsHeapReportTag || (item.strXslAssemblyName == AssemblyName))
        {
          writeSubPart(item, ref writer, true, ref myInfo);
        }
      }

      // und Boltsets
      foreach (BomConnectorPatternItem item in BomModelExtractRepr.BomConnectors)
      {
        // if iMainPartTagIsHeap: write only the parts having the associated AssemblyName
        if (!bIsHeapReportTag || (item.strXslAssemblyName == AssemblyName))
        {
          writeSubPart(item, ref writer, true, ref myInfo);
        }
      }

      foreach (BomBoltItem item in BomModelExtractRepr.BomBolts)
      {
        // if iMainPartTagIsHeap: write only the parts having the associated AssemblyName
        if (!bIsHeapReportTag || (item.strXslAssemblyName == AssemblyName))
        {
          writeSubPart(item, ref writer, true, ref myInfo);
        }
      }

      foreach (BomBoltItem item in BomModelExtractRepr.BomBoltsSite)
      {
        // if iMainPartTagIsHeap: write only the parts having the associated AssemblyName
        if (!bIsHeapReportTag || (item.strXslAssemblyName == AssemblyName))
        {
          writeSubPart(item, ref writer, true, ref myInfo);
        }
      }

      foreach (BomAnchorItem item in BomModelExtractRepr.BomAnchors)
      {
        // if iMainPartTagIsHeap: write only the parts having the associated AssemblyName
        if (!bIsHeapReportTag || (item.strXslAssemblyName == AssemblyName))
        {
          writeSubPart(item, ref writer, true, ref myInfo);
        }
      }

      foreach (BomAnchorItem item in BomModelExtractRepr.BomAnchorsSite)
      {
        // if iMainPartTagIsHeap: write only the parts having the associated AssemblyName
        if (!bIsHeapReportTag || (item.strXslAssemblyName == AssemblyName))
        {
          writeSubPart(item, ref writer, true, ref myInfo);
        }
      }

      foreach (BomArticleItem item in BomModelExtractRepr.BomArticles)
      {
        // if iMainPartTagIsHeap: write only the parts having the associated AssemblyName
        if (!bIsHeapReportTag || (item.strXslAssemblyName == AssemblyName))
        {
          writeSubPart(item, ref writer, true, ref myInfo);
        }
      }

      // Written after the items; getAttachedPartsString also sorts m_strAttachedParts in place.
      writer.WriteElementString("MAttachedParts", getAttachedPartsString());
      writer.WriteEndElement();
      // The totals gathered while writing this part's items are added to the caller's summary only
      // after the element is closed.
      ParentInfo.AddValuesFrom(myInfo);
    }

    /// <summary>
    /// Callers pass every shared array whole, so this check picks out this part's items; hidden
    /// items produce no SItem and add nothing to myInfo.
    /// </summary>
    void writeSubPart(BomItem item, ref XmlTextWriter writer, bool isStructured, ref LogicSummaryInfo myInfo)
    {
      if (BasePart == item.MainPartId)
      {
        if (item.bHideFromOutput)
        {
          return;
        }
        writer.WriteStartElement("SItem");

        item.WriteXml(ref writer, isStructured, ref myInfo);

        writer.WriteEndElement();
      }
    }

    /// <summary>
    /// Every call records the id, once at most. The Num goes into the attached list only when it
    /// differs from this part's Num and is not blank, so the base part never lists itself. strToAdd
    /// must not be null, because Trim is called on it.
    /// </summary>
    private void AddAttachedPart(string strToAdd, string strMainPartNum, string id)
    {
      if (!m_strAttachedPartsIDs.Contains(id))
      {
        m_strAttachedPartsIDs.Add(id);
      }
      if (strToAdd == Num)
      {
        return;
      }
      if (!String.IsNullOrEmpty(strToAdd.Trim()))
      {
        m_strAttachedParts.Add(strToAdd);
      }
    }

    /// <summary>
    /// Rebuilds the sort keys from MPSorting.Sort, one string for each key. Numeric fields become
    /// text under the current culture, so xCollision 12.5 gives "12.5" under a culture that uses
    /// ".". Their slot in the shared SortType array is set to kNumericOnly.
    /// </summary>
    public void BuildMPLexSortingString()
    {
      m_strMPLexSort = new string[MPSorting.Sort.Length];
      for (int i = 0; i < MPSorting.Sort.Length; ++i)
      {
        switch (MPSorting.Sort[i])
        {
          case "MX":
            m_strMPLexSort[i] = "" + xCollision;
            MPSorting.SortType[i] = eSortType.kNumericOnly;
            break;
          case "MY":
            m_strMPLexSort[i] = "" + yCollision;
            MPSorting.SortType[i] = eSortType.kNumericOnly;
            break;
          case "MZ":
            m_strMPLexSort[i] = "" + zCollision;
            MPSorting.SortType[i] = eSortType.kNumericOnly;
            break;
          case "MUnitWeight":
            m_strMPLexSort[i] = "" + UnitWeight;
            MPSorting.SortType[i] = eSortType.kNumericOnly;
            break;
          case "MUnitPaint":
            m_strMPLexSort[i] = "" + UnitPaint;
            MPSorting.SortType[i] = eSortType.kNumericOnly;
            break;
          case "MUnitAmount":
            m_strMPLexSort[i] = "" + UnitAmount;
            MPSorting.SortType[i] = eSortType.kNumericOnly;
            break;
          case "MTotalWeight":
            m_strMPLexSort[i] = "" + TotalWeight;
            MPSorting.SortType[i] = eSortType.kNumericOnly;
            break;
          case "MTotalPrice":
            m_strMPLexSort[i] = "" + TotalPrice;
            MPSorting.SortType[i] = eSortType.kNumericOnly;
            break;
          case "MTotalPaint":
            m_strMPLexSort[i] = "" + TotalPaint;
            MPSorting.SortType[i] = eSortType.kNumericOnly;
            break;
          case "MTotalExactWeight":
            m_strMPLexSort[i] = "" + TotalExactWeight;
            MPSorting.SortType[i] = eSortType.kNumericOnly;
            break;
          case "MTotalBoltsAmount":
            m_strMPLexSort[i] = "" + AmountBolts;
            MPSorting.SortType[i] = eSortType.kNumericOnly;
            break;
          case "MGratingConnectorTotalAmount":
            m_strMPLexSort[i] = "" + AmountOfGratingConnectors;
            MPSorting.SortType[i] = eSortType.kNumericOnly;
            break;
          case "MTotalAmount":
            m_strMPLexSort[i] = "" + TotalAmount;
            MPSorting.SortType[i] = eSortType.kNumericOnly;
            break;
          case "MQuantity":
            m_strMPLexSort[i] = "" + Quantity;
            MPSorting.SortType[i] = eSortType.kNumericOnly;
            break;

          case "MPrice":
            m_strMPLexSort[i] = "" + UnitPrice;
            MPSorting.SortType[i] = eSortType.kNumericOnly;
            break;
          // The part number is marked as an alphanumeric key.
          case "MNum":
            m_strMPLexSort[i] = Num;
            MPSorting.SortType[i] = eSortType.kAlphaNumeric;
            break;
          // The name, assembly and SortId keys leave their SortType slot as it was, whether the
          // configuration or an earlier call set it.
          case "MName":
            m_strMPLexSort[i] = BasePartName;
            break;
          case "MAssembly":
            m_strMPLexSort[i] = AssemblyName;
            break;
          case "SortId":
            m_strMPLexSort[i] = Id;
            break;
          // Unknown keys fall back to BasePart for category entries, without touching SortType,
          // and to Num with kAlphaNumeric otherwise. Because MPSorting is shared, the type left
          // behind depends on which kind of entry ran last.
          default:
            if (bIsCategory)
            {
              m_strMPLexSort[i] = BasePart;
              break;
            }
            m_strMPLexSort[i] = Num;
            MPSorting.SortType[i] = eSortType.kAlphaNumeric;
            break;
        }
      }
    }
  }
}
