/*
 * Builds the ordered sort keys for a bill-of-materials report, with a parallel array of comparison
 * types, from the Sort or MPSorting elements of a report-type XML node. With no node, it sorts up
 * by IP number and then by name. Every result ends with the sort-id key as an alphanumeric
 * tie-breaker, and automatic-test runs add IP number and name after that. BomDbKeyNamePair pairs
 * an integer id with a name.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace TorviTo
{
  public class BomSorting
  {
    public eSortingDirection direction;
    /// <summary>
    /// These defaults stay when the node has no matching Sort elements, so a non-MP sort then
    /// starts with INum.
    /// </summary>
    public string[] Sort = { "INum" };
    public eSortType[] SortType = new eSortType[1];
    public BomSorting(XmlNode ReportTypeNode, bool bIsMPSorting)
    {
      if (ReportTypeNode == null)
      {
        direction = eSortingDirection.kUp;
        Sort = new string[] { BomDbFieldName.itemIPNum, BomDbFieldName.itemName };
        SortType = new eSortType[] { eSortType.kAlphaNumeric, eSortType.kLexicographic };
      }
      else
      {
        string strPath = "//Sorting/Sort";
        if (bIsMPSorting)
        {
          strPath = "//MPSorting/Sort";
          Sort = new string[] { "" };
          SortType = new eSortType[] { eSortType.kLexicographic };
        }
        XmlNodeList sortNodes = ReportTypeNode.SelectNodes(strPath);
        if (sortNodes.Count > 0)
        {
          // The direction comes from the first Sort element only. Without a dir attribute it keeps
          // its prior value, and any value other than Up means down.
          XmlAttribute attrSorting = BomUtils.FindAttributeByName(sortNodes[0].Attributes, "dir");
          if (attrSorting != null)
          {
            if (String.Compare(attrSorting.Value, "Up", StringComparison.InvariantCultureIgnoreCase) == 0)
              direction = eSortingDirection.kUp;
            else
              direction = eSortingDirection.kDown;
          }

          Sort = new string[sortNodes.Count];
          SortType = new eSortType[sortNodes.Count];

          for (int i = 0; i < sortNodes.Count; i++)
          {
            // A Sort element without a key attribute yields an empty key. For example, two
            // elements give two keys, and the sort-id append below makes three.
            attrSorting = BomUtils.FindAttributeByName(sortNodes[i].Attributes, "key");
            string val = "";
            if (attrSorting != null)
              val = attrSorting.Value;

            Sort[i] = val;
            SortType[i] = eSortType.kLexicographic;
          }
        }
      }

      int nLen = Sort.Length;
      Array.Resize(ref Sort, nLen + 1);
      Array.Resize(ref SortType, nLen + 1);
      Sort[nLen] = BomDbFieldName.itemSortId;
      SortType[nLen] = eSortType.kAlphaNumeric;

      if (BomUtils.AutomaticTests)
      {
        nLen = Sort.Length;
        Array.Resize(ref Sort, nLen + 2);
        Array.Resize(ref SortType, nLen + 2);
        Sort[nLen] = BomDbFieldName.itemIPNum;
        SortType[nLen] = eSortType.kAlphaNumeric;
        Sort[nLen + 1] = BomDbFieldName.itemName;
        SortType[nLen + 1] = eSortType.kLexicographic;
      }
    }
  }

  public class BomDbKeyNamePair
  {
    public int id;
    public string Name;

    public BomDbKeyNamePair(int idC, string NameC)
    {
      id = idC;
      Name = NameC;
    }
  }
}
