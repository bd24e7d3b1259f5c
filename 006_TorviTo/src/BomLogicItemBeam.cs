/*
 * Beam logic item: it writes a beam's dimensions to XML, fills unit-formatted attributes, and
 * emits the beam's DSTV records. The constructor copies the saw length from the wrapped beam item.
 * writeXml appends raw beam values after whatever the base writes. writeDstv builds an attribute
 * set from the parent's, fills it through the virtual fillAttributes, and evaluates the tokens
 * once. It then writes an H record, or W and A records, each optionally followed by an N record.
 * Finally it passes the evaluated tokens to BomUpdReqUsedObjDataTracker.
 */
using System.Dynamic;

using System.Xml;

using DSCROOTSCOMLib;

namespace TorviTo
{
    /// <summary>
    /// Also the base of the compound and concrete beam items, which reuse its writeDstv and extend
    /// writeXml and fillAttributes.
    /// </summary>
    public class BomLogicItemBeam : BomLogicItem
    {
        public BomLogicItemBeam(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem)
        {
            // The cast runs after the base constructor has finished. It throws
            // InvalidCastException if the wrapped item is not a BomBeamItem.
            BomBeamItem item = (BomBeamItem)m_myItem;
            // Keeps the saw length in the inherited m_sawLength field, so it is available without
            // going back to the wrapped item.
            m_sawLength = item.SawLength;
        }

        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            // The base elements are written first, so the beam-specific elements below always
            // follow them inside the same parent element.
            base.writeXml(ref writer, ref ParentInfo);

            BomBeamItem item = (BomBeamItem)m_myItem;
            // XmlConvert formats numbers with the invariant culture, so the XML holds raw values
            // with a '.' decimal point. fillAttributes converts the same values to display strings
            // in the user's units.
            writer.WriteElementString("ISysLength", XmlConvert.ToString(item.SysLength));
            writer.WriteElementString("ISawLength", XmlConvert.ToString(item.SawLength));
            writer.WriteElementString("IAngleX1", XmlConvert.ToString(item.AngleX1));
            writer.WriteElementString("IAngleY1", XmlConvert.ToString(item.AngleY1));
            writer.WriteElementString("IAngleX2", XmlConvert.ToString(item.AngleX2));
            writer.WriteElementString("IAngleY2", XmlConvert.ToString(item.AngleY2));
            writer.WriteElementString("IRadius", XmlConvert.ToString(item.Radius));
            writer.WriteElementString("IWeightMetre", XmlConvert.ToString(item.MetreWeight));
            writer.WriteElementString("IPaintMetre", XmlConvert.ToString(item.MetrePaint));
            // The note is a string, so it is written without conversion. It is the only beam field
            // here that fillAttributes does not add as an attribute.
            writer.WriteElementString("IBevelledNote", item.BevelledNote);
            writer.WriteElementString("IEf", XmlConvert.ToString(item.Ef));
            writer.WriteElementString("IEw", XmlConvert.ToString(item.Ew));
            writer.WriteElementString("IDf", XmlConvert.ToString(item.Df));
            writer.WriteElementString("IDw", XmlConvert.ToString(item.Dw));
            writer.WriteElementString("IBf", XmlConvert.ToString(item.Bf));
            writer.WriteElementString("IBw", XmlConvert.ToString(item.Bw));
            writer.WriteElementString("ICf", XmlConvert.ToString(item.Cf));
            writer.WriteElementString("ICw", XmlConvert.ToString(item.Cw));
        }

        public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs,
                                       ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
            // Each call builds its own attribute set from parentAttrs and fills it with this
            // item's values.
            BomLogicAttributeSet attrSet = new BomLogicAttributeSet(parentAttrs);

            // This is a virtual call, so a subclass override (such as the compound beam's) runs
            // here and its extra attributes become available to the DSTV tags.
            fillAttributes(ref attrSet, ref bomUnits);

            GenericString evaluatedDstvTokens;
            // The tokens are evaluated once here. The same GenericString is then passed by ref to
            // every tag evaluation in the H, W, N and A loops below.
            attrSet.FillTokens(out evaluatedDstvTokens);

            // A main part produces an H record, plus an N record if it has an NC file. Any other
            // part produces a W record, an optional N record, and always an A record.
            if (m_myItem.IsMainPart)
            {
                DstvTag[] dstvBeamHSuperset = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagH_Beam);
                // Each record starts on a new line with its letter, and every field is prefixed by
                // the template separator. For example, separator ";" and two tags evaluating to
                // "a" and "b" give "\nH;a;b".
                writer += "\n" + "H";

                // The index is declared outside the loop so the N loop below can reuse it.
                int i;
                for (i = 0; i < dstvBeamHSuperset.Length; i++)
                {
                    string currentItemPart = attrSet.EvaluateDstvTagItem(ref evaluatedDstvTokens,
                                                                         ref dstvBeamHSuperset[i],
                                                                         _dstvTemplate.PutSpaceForEmptyValues);
                    writer += _dstvTemplate.Separator + currentItemPart;
                }

                // The N record is written only when NCFile is neither null nor empty.
                if (!string.IsNullOrEmpty(m_myItem.NCFile))
                {
                    // The N tags come from the beam N part of the template.
                    DstvTag[] dstvBeamNSuperset = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagN_Beam);
                    writer += "\n" + "N";

                    for (i = 0; i < dstvBeamNSuperset.Length; i++)
                    {
                        string currentItemPart = attrSet.EvaluateDstvTagItem(ref evaluatedDstvTokens,
                                                                             ref dstvBeamNSuperset[i],
                                                                             _dstvTemplate.PutSpaceForEmptyValues);
                        writer += _dstvTemplate.Separator + currentItemPart;
                    }
                }
            }

            else
            {
                // The W letter is written before the tag list is fetched. A W line with no fields
                // is still emitted if the template part is empty.
                writer += "\n" + "W";

                DstvTag[] dstvBeamWSuperset = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagW_Beam);
                for (int i = 0; i < dstvBeamWSuperset.Length; i++)
                {
                    string currentItemPart = attrSet.EvaluateDstvTagItem(ref evaluatedDstvTokens,
                                                                         ref dstvBeamWSuperset[i],
                                                                         _dstvTemplate.PutSpaceForEmptyValues);
                    writer += _dstvTemplate.Separator + currentItemPart;
                }

                if (!string.IsNullOrEmpty(m_myItem.NCFile))
                {
                    DstvTag[] dstvBeamNSuperset = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagN_Beam);
                    writer += "\n" + "N";

                    for (int i = 0; i < dstvBeamNSuperset.Length; i++)
                    {
                        string currentItemPart = attrSet.EvaluateDstvTagItem(ref evaluatedDstvTokens,
                                                                             ref dstvBeamNSuperset[i],
                                                                             _dstvTemplate.PutSpaceForEmptyValues);
                        writer += _dstvTemplate.Separator + currentItemPart;
                    }
                }

                // Non-main parts always end with an A record, written after the optional N record.
                writer += "\n" + "A";

                DstvTag[] dstvBeamASuperset = _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_Beam);
                for (int i = 0; i < dstvBeamASuperset.Length; i++)
                {
                    string currentItemPart = attrSet.EvaluateDstvTagItem(ref evaluatedDstvTokens,
                                                                         ref dstvBeamASuperset[i],
                                                                         _dstvTemplate.PutSpaceForEmptyValues);
                    writer += _dstvTemplate.Separator + currentItemPart;
                }
            }

            // tests for updateRequestsUsedIds
            BomUpdReqUsedObjDataTracker.addTokensFromItem(m_myItem, attrSet.EvaluatedDstvTokens);
        }

        /// <summary>
        /// Cette méthode remplie les attributs de l'item
        /// </summary>
        /// <param name="attrSet">BomLogicAttributeSet 当前的属性表</param>
        /// <param name="bomUnits">单位环境</param>
        public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            // The common attributes are filled first, then the beam-specific ones are added.
            base.fillAttributes(ref attrSet, ref bomUnits);
            BomBeamItem item = (BomBeamItem)m_myItem;

            // Lengths and section dimensions go through the distance unit. Angles use the angle
            // unit, weight per metre uses the weight unit, and paint per metre uses the area unit.
            // All of them honour TrimLastZeros.
            attrSet.AddAttr("ISysLength", bomUnits.astUnitOfDistance.getDisplayString(item.SysLength, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ISawLength", bomUnits.astUnitOfDistance.getDisplayString(item.SawLength, bomUnits.TrimLastZeros));
            // All four end angles, X1, Y1, X2 and Y2, use the angle unit.
            attrSet.AddAttr("IAngleX1", bomUnits.astUnitOfAngle.getDisplayString(item.AngleX1, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IAngleY1", bomUnits.astUnitOfAngle.getDisplayString(item.AngleY1, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IAngleX2", bomUnits.astUnitOfAngle.getDisplayString(item.AngleX2, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IAngleY2", bomUnits.astUnitOfAngle.getDisplayString(item.AngleY2, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IRadius", bomUnits.astUnitOfDistance.getDisplayString(item.Radius, bomUnits.TrimLastZeros));
            // The per-metre weight uses the weight unit, and the next line formats the per-metre
            // paint with the area unit.
            attrSet.AddAttr("IWeightMetre", bomUnits.astUnitOfWeight.getDisplayString(item.MetreWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IPaintMetre", bomUnits.astUnitOfArea.getDisplayString(item.MetrePaint, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IEf", bomUnits.astUnitOfDistance.getDisplayString(item.Ef, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IEw", bomUnits.astUnitOfDistance.getDisplayString(item.Ew, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IDf", bomUnits.astUnitOfDistance.getDisplayString(item.Df, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IDw", bomUnits.astUnitOfDistance.getDisplayString(item.Dw, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IBf", bomUnits.astUnitOfDistance.getDisplayString(item.Bf, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IBw", bomUnits.astUnitOfDistance.getDisplayString(item.Bw, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ICf", bomUnits.astUnitOfDistance.getDisplayString(item.Cf, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ICw", bomUnits.astUnitOfDistance.getDisplayString(item.Cw, bomUnits.TrimLastZeros));

            // This runs last so that it sees every attribute added above, including those from the
            // base call.
            BomDbAccess.FillEmptyTokens(ref attrSet, false);
        }
    }
}
