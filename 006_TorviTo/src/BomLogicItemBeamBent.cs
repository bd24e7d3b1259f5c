/*
 * Exports the extra measures of a bent beam, its system length, bend radius and weight and paint
 * per metre, to XML, to an attribute set and to DSTV text. writeXml writes the raw numbers after
 * the base element, while fillAttributes adds them as unit-formatted display strings. writeDstv
 * builds its own attribute set from the parent's, fills it through fillAttributes, turns it into
 * tokens and evaluates the template's beam tags into H or W, N and A records appended to the
 * output string.
 */
using System.Xml;

using Database = DSCROOTSCOMLib.Database;
using Unit = DSCROOTSCOMLib.Unit;
using UnitDisplay = DSCROOTSCOMLib.UnitDisplay;

namespace TorviTo
{
    public class BomLogicItemBeamBent : BomLogicItem
    {
        #region Constructors

        public BomLogicItemBeamBent(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem)
        {
        }

        #endregion

        #region Overrides

        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            base.writeXml(ref writer, ref ParentInfo); // write basic element

            // The cast throws InvalidCastException if the held item is not a BomBentBeamItem, so
            // this class works only over bent beam items.
            BomBentBeamItem bbi = (BomBentBeamItem)m_myItem;

            // XmlConvert writes the raw values in the culture-invariant XML number format, not in
            // the display units that fillAttributes uses.
            writer.WriteElementString("ISysLength", XmlConvert.ToString(bbi.SysLength));
            writer.WriteElementString("IRadius", XmlConvert.ToString(bbi.BentRadius));
            writer.WriteElementString("IWeightMetre", XmlConvert.ToString(bbi.MetreWeight));
            writer.WriteElementString("IPaintMetre", XmlConvert.ToString(bbi.MetrePaint));

            return;
        }

        /// <summary>
        /// Called by all the script objects when writing DSTV file
        /// of the script is ment for writing to a file.
        /// </summary>
        /// <param name="writer">string writer.</param>
        /// <param name="parentAttrs">list of macro subtitution.</param>
        /// <param name="bomUnits">hold the units to use including rounding and number format.</param>
        /// <param name="_dstvTemplate">the DSTV template to use.</param>
        public override void writeDstv(ref string writer,
                                        BomLogicAttributeSet parentAttrs,
                                        ref BomUnits bomUnits,
                                        ref BomDstvTemplate _dstvTemplate)
        {
            BomLogicAttributeSet Attrs = new BomLogicAttributeSet(parentAttrs); // use copy of the list

            fillAttributes(ref Attrs, ref bomUnits); // append this item properties

            DSCROOTSCOMLib.GenericString parser;
            // Tokens are taken only after fillAttributes, so the bent-beam values exist when the
            // template tags are evaluated.
            Attrs.FillTokens(out parser);

            bool isCompound = m_myItem.IsMainPart; // main part => it's compound

            // A main part gets an H header record, and any other part gets a W record and then an
            // A record. In both cases an N record follows the first record only when the item
            // names an NC file.
            if (isCompound) 
            {
                DstvTag[] tag = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagH_Beam);

                writer += "\nH";

                // Each tag appends the template separator and its evaluated value. For example,
                // separator ';' and two tags evaluating to 10 and 200 give "\nH;10;200".
                for (int i = 0; i < tag.Length; i++)
                {
                    string s = Attrs.EvaluateDstvTagItem(ref parser, ref tag[i], _dstvTemplate.PutSpaceForEmptyValues);
                    writer += _dstvTemplate.Separator + s;
                }

                if (!string.IsNullOrEmpty(m_myItem.NCFile))
                {
                    tag = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagN_Beam);

                    writer += "\nN";

                    for (int i = 0; i < tag.Length; i++)
                    {
                        string s = Attrs.EvaluateDstvTagItem(ref parser, ref tag[i], _dstvTemplate.PutSpaceForEmptyValues);
                        writer += _dstvTemplate.Separator + s;
                    }
                }
            }
            else
            {
                writer += "\nW";
                DstvTag[] tag = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagW_Beam);

                for (int i = 0; i < tag.Length; i++)
                {
                    string s = Attrs.EvaluateDstvTagItem(ref parser, ref tag[i], _dstvTemplate.PutSpaceForEmptyValues);
                    writer += _dstvTemplate.Separator + s;
                }

                if (!string.IsNullOrEmpty(m_myItem.NCFile))
                {
                    tag = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagN_Beam);

                    writer += "\nN";

                    for (int i = 0; i < tag.Length; i++)
                    {
                        string s = Attrs.EvaluateDstvTagItem(ref parser, ref tag[i], _dstvTemplate.PutSpaceForEmptyValues);
                        writer += _dstvTemplate.Separator + s;
                    }
                }
                
                // For parts that are not main parts, the A record is the last one, after the
                // optional N record.
                writer += "\nA";
                tag = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_Beam);

                for (int i = 0; i < tag.Length; i++)
                {
                    string s = Attrs.EvaluateDstvTagItem(ref parser, ref tag[i], _dstvTemplate.PutSpaceForEmptyValues);
                    writer += _dstvTemplate.Separator + s;
                }
            }
            // Runs after every record is written, so all tokens evaluated for this item are
            // recorded against it.
            BomUpdReqUsedObjDataTracker.addTokensFromItem(m_myItem, Attrs.EvaluatedDstvTokens); 

            return;
        }

        /// <summary>
        /// Adds the four bent-beam attributes after the base ones, under the same names that
        /// writeXml uses as element names.
        /// </summary>
        public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            base.fillAttributes(ref attrSet, ref bomUnits);

            BomBentBeamItem bbi = (BomBentBeamItem)m_myItem;
            // Lengths use the distance unit, weight per metre the weight unit and paint per metre
            // the area unit, each honouring TrimLastZeros.
            attrSet.AddAttr("ISysLength", bomUnits.astUnitOfDistance.getDisplayString(bbi.SysLength, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IRadius", bomUnits.astUnitOfDistance.getDisplayString(bbi.BentRadius, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IWeightMetre", bomUnits.astUnitOfWeight.getDisplayString(bbi.MetreWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IPaintMetre", bomUnits.astUnitOfArea.getDisplayString(bbi.MetrePaint, bomUnits.TrimLastZeros));

            return;
        }

        #endregion
    }
}
