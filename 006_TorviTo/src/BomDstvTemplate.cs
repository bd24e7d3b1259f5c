/*
 * Holds a DSTV export template in memory and keeps it in step with the XmlDocument it was built
 * from. The constructor loads one tag array per template part through BomDbAccess. readTemplate
 * then copies the document's settings, and the H-numbered values of each Part element in document
 * order, into those arrays. Callers read or change them through the properties and getDstvTagAt.
 * Reading XML or XMLforExport runs writeTemplate, which writes them back into the same document
 * nodes before returning the text; only nodes already in the document are updated and none are
 * added.
 */
using System;
using System.Xml;

namespace TorviTo
{
   public class BomDstvTemplate
   {
      /// <summary>
      /// Inclusive bounds that IsInRange applies unless Range is "All"; a Min or Max text that does
      /// not parse reads as 0.
      /// </summary>
      private long m_lMin, m_lMax;
      private bool m_bSpace;
      /// <summary>
      /// The caller's document itself is kept, so writeTemplate changes that document in place.
      /// </summary>
      private XmlDocument m_XmlDoc;


      private string m_strSeparator = "";
      private string m_strRange = "";
      private string m_strExtension = "";
      private string m_strZPart = "";

      /// <summary>
      /// Indexed by eDstvTemplatePart; several slots load the same DSTV part kind, but each slot is
      /// filled by its own getDstvTagsAt call.
      /// </summary>
      private DstvTag[][] m_DstvTagParts;

      /// <summary>
      /// 0, 1 or 2 as decided by readTemplate; written back as that digit.
      /// </summary>
      private int m_nUseExplodedBoltAssemblies;
      #region properties

      public string Separator
      {
         get { return m_strSeparator; }
         set { m_strSeparator = value; }
      }
      public string Extension
      {
         get { return m_strExtension; }
         set { m_strExtension = value; }
      }
      public string ZPart
      {
         get { return m_strZPart; }
         set { m_strZPart = value; }
      }
      public int UseExplodedBoltAssemblies
      {
         get { return m_nUseExplodedBoltAssemblies; }
         set { m_nUseExplodedBoltAssemblies = value; }
      }
      public bool PutSpaceForEmptyValues
      {
         get { return m_bSpace; }
         set { m_bSpace = value; }
      }

      /// <summary>
      /// Precondition: the constructor must have been given a non-null document, or this getter
      /// throws NullReferenceException.
      /// </summary>
      public bool IsValid
      {
         get { return !(null == m_XmlDoc.DocumentElement); }
      }

      /// <summary>
      /// Reading this getter has a side effect: it first rewrites the document nodes from memory.
      /// </summary>
      public string XML
      {
         get
         {
            if (this.IsValid)
            {
               writeTemplate(); // object to xml
               return m_XmlDoc.InnerXml;
            }
            else
            {
               return "";
            }
         }
      }

      /// <summary>
      /// Same steps and result as XML.
      /// </summary>
      public string XMLforExport
      {
         get
         {
            if (this.IsValid)
            {
               writeTemplate(); // object to xml
               return m_XmlDoc.InnerXml;
            }
            else
            {
               return "";
            }
         }
      }

      public long Min
      {
         get { return m_lMin; }
         set { m_lMin = value; }
      }

      public long Max
      {
         get { return m_lMax; }
         set { m_lMax = value; }
      }

      public string Range
      {
         get { return m_strRange; }
         set { m_strRange = value; }
      }


      #endregion

      #region Construction
      public BomDstvTemplate(XmlDocument _xmlDoc)
      {
         m_XmlDoc = _xmlDoc;
         // The size of 17 matches the seventeen slots assigned below.
         m_DstvTagParts = new DstvTag[17][];

         // Any exception from loading or from readTemplate is discarded, and construction finishes
         // with whatever was filled; slots not yet assigned stay null.
         try
         {
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTag_Header] = BomDbAccess.getDstvTagsAt(eDstvPart.kHeader);
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagH_Beam] = BomDbAccess.getDstvTagsAt(eDstvPart.kH);
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagH_Plate] = BomDbAccess.getDstvTagsAt(eDstvPart.kH);
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagZ_Header] = BomDbAccess.getDstvTagsAt(eDstvPart.kZ);
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagW_Beam] = BomDbAccess.getDstvTagsAt(eDstvPart.kW);
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagW_Plate] = BomDbAccess.getDstvTagsAt(eDstvPart.kW);
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagS_Bolt] = BomDbAccess.getDstvTagsAt(eDstvPart.kS);
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagS_BoltS] = BomDbAccess.getDstvTagsAt(eDstvPart.kS);
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagS_BoltE] = BomDbAccess.getDstvTagsAt(eDstvPart.kS);
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagS_Other] = BomDbAccess.getDstvTagsAt(eDstvPart.kS);

            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagN_Beam] = BomDbAccess.getDstvTagsAt(eDstvPart.kN);
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_Beam] = BomDbAccess.getDstvTagsAt(eDstvPart.kA);
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_Plate] = BomDbAccess.getDstvTagsAt(eDstvPart.kA);
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_Bolt] = BomDbAccess.getDstvTagsAt(eDstvPart.kA);
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_BoltS] = BomDbAccess.getDstvTagsAt(eDstvPart.kA);
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_BoltE] = BomDbAccess.getDstvTagsAt(eDstvPart.kA);
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_Other] = BomDbAccess.getDstvTagsAt(eDstvPart.kA);

            readTemplate();
         }
         catch
         {
         }
      }
      #endregion

      #region Xml
      #region Read from objects to memory
      private void readTemplate() // from XML to memory
      {
         if (!this.IsValid)
         {
            return;
         }
         // Counts Part elements, so the n-th Part element maps to template part n; the Part order
         // in the document must follow the eDstvTemplatePart order.
         int nPartIndex = 0;

         XmlNodeList templateNodes =  m_XmlDoc.DocumentElement.ChildNodes;

         foreach (XmlNode oNode in templateNodes )
         {
            switch (oNode.Name)
            {
               case "Extension":
                  m_strExtension = oNode.InnerText;
                  break;
               case "Range":
                  m_strRange = oNode.InnerText;
                  break;
               case "Min":
                  // On a parse failure TryParse sets the field to 0.
                  long.TryParse(oNode.InnerText, out m_lMin);
                  break;
               case "Max":
                  long.TryParse(oNode.InnerText, out m_lMax);
                  break;
               case "Exploded":
                  // "False", "Falsch" or "0" in any case give 0, exactly "1" gives 1, and anything
                  // else, including "True" or empty text, gives 2.
                  if (string.Compare(oNode.InnerText, "False", StringComparison.InvariantCultureIgnoreCase) == 0 || string.Compare(oNode.InnerText, "Falsch", StringComparison.InvariantCultureIgnoreCase) == 0 || string.Compare(oNode.InnerText, "0", StringComparison.InvariantCultureIgnoreCase) == 0)
                  {
                     m_nUseExplodedBoltAssemblies = 0;
                  }
                  else if (string.Compare(oNode.InnerText, "1", StringComparison.InvariantCultureIgnoreCase) == 0)
                  {
                     m_nUseExplodedBoltAssemblies = 1;
                  }
                  else
                  {
                     m_nUseExplodedBoltAssemblies = 2;
                  }
                  break;
               case "Separator":
                  // The text is a character code, e.g. "44" becomes ","; a code outside the char
                  // range throws OverflowException and leaves the separator unchanged, as does
                  // non-numeric text.
                  long value;
                  if (long.TryParse(oNode.InnerText, out value))
                  {
                     try
                     {
                        m_strSeparator = Convert.ToChar(value).ToString();
                     }
                     catch (OverflowException)
                     {
                     }
                  }
                  break;
               case "Space":
                  // Only the same three false texts give false; any other text, including empty,
                  // turns spacing on.
                  if (string.Compare(oNode.InnerText, "False", StringComparison.InvariantCultureIgnoreCase) == 0 || string.Compare(oNode.InnerText, "Falsch", StringComparison.InvariantCultureIgnoreCase) == 0 || string.Compare(oNode.InnerText, "0", StringComparison.InvariantCultureIgnoreCase) == 0)
                     m_bSpace = false;
                  else
                     m_bSpace = true;
                  break;
               case "ZPart":
                  m_strZPart = oNode.InnerText;
                  if (string.IsNullOrEmpty(m_strZPart))
                  {
                     // An empty ZPart is replaced by the text readGUI_PRP returns for this id, and
                     // writeTemplate later stores that text in the document.
                     m_strZPart = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27186);
                  }
                  break;
               case "Part":
                  // Part elements beyond kLast are ignored.
                  if (nPartIndex < (int)eDstvTemplatePart.kLast)
                  {
                     DstvTag[] odsttags = m_DstvTagParts[nPartIndex];
                     XmlNodeList tagNodes = oNode.ChildNodes;
                     foreach (XmlNode tagNode in tagNodes)
                     {
                        // Tag names are "H" plus a 1-based number, so "H3" fills tag index 2; a
                        // bare "H" or a name like "Hx" is skipped, and numbers beyond the array's
                        // length are ignored.
                        if (tagNode.NodeType == XmlNodeType.Element
                           && tagNode.Name.StartsWith("H", StringComparison.CurrentCulture)
                           && tagNode.Name.Length != 1)
                        {
                           int nIndex = 0;
                           if (Int32.TryParse(tagNode.Name.Substring(1), out nIndex))
                           {
                              nIndex--;
                              if (nIndex < odsttags.Length)
                              {
                                 odsttags[nIndex].Value = tagNode.InnerText;
                              }
                           }
                        }
                     }
                     nPartIndex++;
                  }
                  break;
            }
         }

         // After loading, the mark tag of each of the six A parts is set to the %IOrder token if
         // the template left it empty, so those tags are never empty afterwards.
         if (string.IsNullOrEmpty(m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_Beam][(int)BomDstvPart_H.kMark].Value))
         {
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_Beam][(int)BomDstvPart_H.kMark].Value = "%IOrder";
         }

         if (string.IsNullOrEmpty(m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_Plate][(int)BomDstvPart_H.kMark].Value))
         {
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_Plate][(int)BomDstvPart_H.kMark].Value = "%IOrder";
         }

         if (string.IsNullOrEmpty(m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_Bolt][(int)BomDstvPart_H.kMark].Value))
         {
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_Bolt][(int)BomDstvPart_H.kMark].Value = "%IOrder";
         }

         if (string.IsNullOrEmpty(m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_BoltS][(int)BomDstvPart_H.kMark].Value))
         {
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_BoltS][(int)BomDstvPart_H.kMark].Value = "%IOrder";
         }

         if (string.IsNullOrEmpty(m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_BoltE][(int)BomDstvPart_H.kMark].Value))
         {
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_BoltE][(int)BomDstvPart_H.kMark].Value = "%IOrder";
         }
      
         if (string.IsNullOrEmpty(m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_Other][(int)BomDstvPart_H.kMark].Value))
         {
            m_DstvTagParts[(int)eDstvTemplatePart.kDstvTagA_Other][(int)BomDstvPart_H.kMark].Value = "%IOrder";
         }


      }

      #endregion

      #region Write from memory to objects
      /// <summary>
      /// Mirrors readTemplate with the same traversal and Part counting, so the n-th Part element
      /// receives the n-th tag array; a tag with no matching H element in the document is not
      /// written.
      /// </summary>
      private void writeTemplate() // form memory to XML
      {
         if (!this.IsValid)
         {
            return;
         }
         int nPartIndex = 0;

         XmlNodeList templateNodes = m_XmlDoc.DocumentElement.ChildNodes;

         foreach (XmlNode oNode in templateNodes)
         {
            switch (oNode.Name)
            {
               case "Extension":
                  oNode.InnerText = m_strExtension;
                  break;
               case "Range":
                  oNode.InnerText = m_strRange;
                  break;
               case "Min":
                  oNode.InnerText = m_lMin.ToString();
                  break;
               case "Max":
                  oNode.InnerText = m_lMax.ToString(); ;
                  break;
               case "Exploded":
                  // Round trip: readTemplate maps "0" to 0, "1" to 1, and "2" back to 2 through
                  // its fallback branch.
                  oNode.InnerText = m_nUseExplodedBoltAssemblies.ToString();
                  break;
               case "Separator":
                  // Writes the character code of the first character; an empty separator is
                  // written as empty text.
                  if (string.IsNullOrEmpty(m_strSeparator))
                  {
                     oNode.InnerText = "";
                     break;
                  }
                  // Only the first character survives, written as its code, e.g. "," becomes "44",
                  // which readTemplate turns back into ",".
                  long value = m_strSeparator[0];
                  oNode.InnerText = value.ToString();
                  break;
               case "Space":
                  // Written as "1" or "0", both of which readTemplate reads back to the same flag.
                  oNode.InnerText = (m_bSpace) ? "1" : "0";
                  break;
               case "ZPart":
                  oNode.InnerText = m_strZPart;
                  break;
               case "Part":
                  if (nPartIndex < (int)eDstvTemplatePart.kLast)
                  {
                     DstvTag[] odsttags = m_DstvTagParts[nPartIndex];
                     XmlNodeList tagNodes = oNode.ChildNodes;
                     foreach (XmlNode tagNode in tagNodes)
                     {
                        if (tagNode.NodeType == XmlNodeType.Element
                           && tagNode.Name.StartsWith("H", StringComparison.CurrentCulture)
                           && tagNode.Name.Length != 1)
                        {
                           int nIndex = 0;
                           if (Int32.TryParse(tagNode.Name.Substring(1), out nIndex))
                           {
                              nIndex--;
                              if (nIndex < odsttags.Length)
                              {
                                 tagNode.InnerText = odsttags[nIndex].Value;
                              }
                           }
                        }
                     }
                     nPartIndex++;
                  }
                  break;
            }
         }
      }
      #endregion

      /// <summary>
      /// Returns the stored array itself, so changes to its tags' values appear in the next
      /// writeTemplate output.
      /// </summary>
      public DstvTag[] getDstvTagAt(eDstvTemplatePart _dstvPart)
      {
         return m_DstvTagParts[(int)_dstvPart];
      }


      #endregion

      /// <summary>
      /// Text that is not numeric or does not parse as a long counts as in range, as does any
      /// number when Range is "All"; otherwise the bounds are inclusive, e.g. with Min 10 and Max
      /// 20, "15" gives true and "25" gives false.
      /// </summary>
      public bool IsInRange(string NumP)
      {
         bool bRes = true;
         if (BomUtils.IsNumeric(NumP))
         {
            long NumP0 = 0;
            if (Int64.TryParse(NumP, out NumP0))
            {
               if ((this.m_strRange == "All"))
                  bRes = true;
               else
                  bRes = ((this.m_lMin <= NumP0) && (NumP0 <= this.m_lMax));
            }
         }

         return bRes;
      }
   }
}
