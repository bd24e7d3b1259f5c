/*
 * Adds grating connector data to plate export: the connector name and the total connector count,
 * read from the grating item the element wraps. XML export writes them after the base plate
 * elements. Attribute filling adds them after the base attributes, then fills empty tokens.
 * writeDstv builds an attribute set from the parent attributes, fills it through fillAttributes,
 * and turns it into tokens.
 */
using System.Xml;

using DotNetRoots;
using DSCROOTSCOMLib;

namespace TorviTo
{
    // --------------------------------------------------------------------
    // Klasa koja predstavlja pojedini logički element
    // Može se sastojati od više fizičkih elemenata (npr materijal + delovi)
    // --------------------------------------------------------------------
    class BomLogicItemGrating : BomLogicItemPlate
    {
        public BomLogicItemGrating(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem)
        {
        }
        // Izvoz podataka u xml 
        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            base.writeXml(ref writer, ref ParentInfo);

            // The cast throws InvalidCastException unless the wrapped item is a BomGratingItem, so
            // this class must only be built around grating items.
            BomGratingItem gra = (BomGratingItem)m_myItem;
            writer.WriteElementString("IGratingConnectorName", gra.ConnectorName);
            writer.WriteElementString("IGratingConnectorQuantity", gra.totalNumberOfGratingConnectors.ToString());
        }
        // Izvoz podataka u dtsv 
        public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
            BomLogicAttributeSet attrSet = new BomLogicAttributeSet(parentAttrs);
            fillAttributes(ref attrSet, ref bomUnits);
            DSCROOTSCOMLib.GenericString text;
            attrSet.FillTokens(out text);
        }

        public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            base.fillAttributes(ref attrSet, ref bomUnits);

            BomGratingItem gra = (BomGratingItem)m_myItem;
            attrSet.AddAttr("IGratingConnectorName", gra.ConnectorName);
            attrSet.AddAttr("IGratingConnectorQuantity", gra.totalNumberOfGratingConnectors.ToString());
            // This runs after both the base attributes and the grating attributes are added, so
            // empty-token filling sees the complete set.
            BomDbAccess.FillEmptyTokens(ref attrSet, false);
        }
    }
}
