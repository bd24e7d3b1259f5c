/*
 * Wraps one bill-of-materials item as a typed logic item that carries its quantities, unit values
 * and derived totals, and writes them out as XML elements, as attribute sets or as sort keys.
 * createLogicItem maps the item's steel object type to a logic type and builds the matching
 * subclass. The constructor copies unit values from the item. calculateQuantities must run before
 * calculateValues, because the totals multiply by the explicit and group quantities it sets.
 * cumulate then folds another item's totals and quantities into this one, and evaluateTokens fills
 * the mapped attributes that writeXml emits after its fixed elements.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using DSCROOTSCOMLib;

namespace TorviTo
{
    /// <summary>
    /// Holds one item's quantity and value state; the output methods read this state together with
    /// the wrapped BomItem.
    /// </summary>
    public class BomLogicItem
    {
        /// <summary>
        /// Set once by the constructor and returned by getType; createLogicItem chooses it from the
        /// item's steel object type.
        /// </summary>
        private LogicItemType m_nType;
        /// <summary>
        /// The source item. Every output method reads from it; cumulate appends to its
        /// UpdReqUsedIds and BuildLexSortingString replaces its strLexSort.
        /// </summary>
        public BomItem m_myItem;
        /// <summary>
        /// Read only by BuildLexSortingString, which casts it to BomLogicGroupDetailDrawing for
        /// detail items; this class never assigns it.
        /// </summary>
        public BomLogicGroup m_ParentGroup;
        /// <summary>
        /// Filled by evaluateTokens with evaluated template mapping expressions and written by
        /// writeXml as extra elements after the fixed ones.
        /// </summary>
        protected BomLogicAttributeSet m_EvaluatedMappingAttrs;
        /// <summary>
        /// Per-item multiplier taken from GetMainpartQuantity at construction; calculateQuantities
        /// multiplies by it to get m_nGroupQuantity.
        /// </summary>
        public long m_nMainPartQuantity;
        /// <summary>
        /// Starts as the item's Quantity; calculateQuantities overwrites it with the explicit
        /// quantity, and cumulate adds other items' quantities to it.
        /// </summary>
        public long m_nQuantity;
        /// <summary>
        /// Zero means "not given"; calculateQuantities then falls back to m_nQuantity, and every
        /// total in calculateValues multiplies by this value.
        /// </summary>
        public long m_nExplicitQuantity;
        /// <summary>
        /// Stays zero until calculateQuantities sets it to quantity times main part quantity.
        /// </summary>
        public long m_nGroupQuantity;
        /// <summary>
        /// Unit values copied from the item; the Total and Group fields below are derived from
        /// them.
        /// </summary>
        public double m_dfWeight;
        public double m_dfExactWeight;
        public double m_dfPaint;
        /// <summary>
        /// Unit value times m_nExplicitQuantity, set by calculateValues and summed by cumulate.
        /// </summary>
        public double m_dfTotalWeight;
        public double m_dfTotalExactWeight;
        public double m_dfTotalPaint;
        /// <summary>
        /// Unit value times m_nGroupQuantity, set by calculateValues and summed by cumulate.
        /// </summary>
        public double m_dfGroupWeight;
        public double m_dfGroupExactWeight;
        public double m_dfGroupPaint;
        /// <summary>
        /// Unit price copied from the item; its total and group versions follow the same rule as
        /// weight.
        /// </summary>
        public double m_dfPrice;
        public double m_dfTotalPrice;
        public double m_dfGroupPrice;
        /// <summary>
        /// The constructor sets only m_length; m_area and m_sawLength start at zero in this class,
        /// so their group values stay zero unless they are assigned before calculateValues runs.
        /// </summary>
        public double m_length;
        public double m_area;
        public double m_sawLength;
        /// <summary>
        /// Geometry scaled by the group quantity in calculateValues and summed by cumulate.
        /// </summary>
        public double m_GroupLength;
        public double m_GroupArea;
        public double m_GroupSawLength;
        /// <summary>
        /// Added to attribute sets as the IOrder string; this class never assigns it, so it is zero
        /// unless set from outside.
        /// </summary>
        public int m_nDstvItemOrder;

        /// <summary>
        /// Copies quantities and unit values from the item. The Total and Group fields stay zero
        /// until calculateQuantities and calculateValues run in that order.
        /// </summary>
        public BomLogicItem(LogicItemType nType, BomItem bomItem)
        {
            m_nType = nType;
            m_myItem = bomItem;
            m_EvaluatedMappingAttrs = new BomLogicAttributeSet();
			
			m_nQuantity = bomItem.Quantity;
			m_nExplicitQuantity =  bomItem.ExplicitQuantity;
			// Read once here, so later changes to the item's main part quantity do not reach
			// m_nGroupQuantity.
			m_nMainPartQuantity = bomItem.GetMainpartQuantity();
			
			m_dfWeight =  bomItem.UnitWeight;
			m_dfExactWeight = bomItem.UnitExactWeight;
			m_dfPaint = bomItem.UnitPaint;
			m_dfPrice = bomItem.Price;
			m_length = bomItem.Length;
        }

        /// <summary>
        /// Makes the explicit quantity the working quantity. For example, Quantity 4,
        /// ExplicitQuantity 0 and main part quantity 3 give explicit 4, quantity 4 and group 12; an
        /// explicit quantity of 5 instead replaces the 4 with 5, giving group 15.
        /// </summary>
        public virtual void calculateQuantities()
        {
			if (m_nExplicitQuantity==0)
				m_nExplicitQuantity=m_nQuantity;

			//This is very important so that we can add up all the bolts.
			m_nQuantity = m_nExplicitQuantity;
			// This product is the multiplier for every Group field in calculateValues, so calling
			// it after calculateValues leaves those fields stale.
			m_nGroupQuantity = m_nQuantity * m_nMainPartQuantity;
        }

        /// <summary>
        /// Merges another item into this one by summing derived totals and quantities, but not unit
        /// values, so this item's unit weight, paint and price stay as they were. The other item
        /// must already have had calculateValues run, or its zero totals add nothing. For example,
        /// explicit 2 at weight 10 (total 20) merged with explicit 3 at weight 10 (total 30) gives
        /// explicit 5 and total 50.
        /// </summary>
        public virtual void cumulate(BomLogicItem other)
        {
            m_dfTotalWeight += other.m_dfTotalWeight;
            m_dfTotalExactWeight += other.m_dfTotalExactWeight;
            m_dfTotalPaint += other.m_dfTotalPaint;
            m_dfTotalPrice += other.m_dfTotalPrice;
            // All three quantities are summed, so the explicit and group quantities stay
            // consistent with the summed totals when both items have the same unit values.
            m_nQuantity += other.m_nQuantity;
			m_nExplicitQuantity+=other.m_nExplicitQuantity;
			m_nGroupQuantity += other.m_nGroupQuantity;
			
			m_dfGroupWeight += other.m_dfGroupWeight;
			m_dfGroupExactWeight+= other.m_dfGroupExactWeight;
			m_dfGroupPaint += other.m_dfGroupPaint;
			m_dfGroupPrice += other.m_dfGroupPrice;
			
			// Only group geometry is summed; m_length, m_area and m_sawLength keep this item's
			// per-unit values.
			m_GroupLength += other.m_GroupLength;
			m_GroupArea += other.m_GroupArea;
			m_GroupSawLength += other.m_GroupSawLength;


            // Each id in the other item's comma list is appended only when this item's list does
            // not already hold it as a whole entry. For example, with the list "12" and incoming
            // "1", "1" is appended.
            string[] icamsUsedIds = other.m_myItem.UpdReqUsedIds.Split(new Char[] { ',' });	//multiple selected icams (or icamPPs)
            foreach (string strUsedICam in icamsUsedIds)
            {
                // This item's list is split again on every pass, so an id appended earlier in this
                // loop counts as present and repeated ids in the incoming list are added once. An
                // empty incoming list splits into one empty entry, which is appended as a lone
                // comma unless this list already holds an empty entry.
                if (Array.IndexOf(m_myItem.UpdReqUsedIds.Split(new Char[] { ',' }), strUsedICam) < 0)
                        m_myItem.UpdReqUsedIds += ("," + strUsedICam);
            }
        }

        /// <summary>
        /// Writes this item as a flat run of child elements into whatever element the writer
        /// currently has open. The fixed elements come first, then the template-specific ones, then
        /// the evaluated mapping attributes, so evaluateTokens has to run first for those to
        /// appear.
        /// </summary>
        public virtual void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            //Basic write XML operations
            writer.WriteElementString("id", m_myItem.Id);
            writer.WriteElementString("IName", m_myItem.Name);
            writer.WriteElementString("IClass", m_myItem.ItemClass);
            writer.WriteElementString("INum", m_myItem.Num);
            // The list fields are joined with the main part mark separator and are empty strings
            // when the item has no such data.
            writer.WriteElementString("IPreliminaryNum", getPreliminaryNumList());
            writer.WriteElementString("IPNum", m_myItem.NumP);
            writer.WriteElementString("IElementID", getElementIDList());
            // Always writes ten elements, IUserAttr1 to IUserAttr10, each empty when the item has
            // fewer user attribute slots.
            for (int i = 1; i <= 10; i++)
            {
                string strNodeName = "IUserAttr" + i.ToString();
                writer.WriteElementString(strNodeName, getUserAttrList(i));
            }
            writer.WriteElementString("INc", m_myItem.NCFile);
            writer.WriteElementString("IMainPartNum", m_myItem.MainPartNum);
            writer.WriteElementString("IDStV", m_myItem.DStV);
            // XmlConvert writes doubles in culture-invariant form, so these values read back the
            // same on any machine locale.
            writer.WriteElementString("ILength", XmlConvert.ToString(m_myItem.Length));
            writer.WriteElementString("IMaterial", m_myItem.MaterialName);
            writer.WriteElementString("IHoles", m_myItem.NumHoles.ToString());
            writer.WriteElementString("IUnitPaint", XmlConvert.ToString(m_myItem.UnitPaint));
            writer.WriteElementString("ILevel", m_myItem.LevelName);
            writer.WriteElementString("ICoating", m_myItem.CoatingName);
            writer.WriteElementString("IAnnotation", m_myItem.Annotation);
            writer.WriteElementString("IRole", m_myItem.RoleName);
            writer.WriteElementString("ICommodity", m_myItem.Commodity);
            writer.WriteElementString("IDenotation", m_myItem.Denotation);
            writer.WriteElementString("ISupplier", m_myItem.Supplier);
			// Quantities are the values after calculateQuantities and any cumulate calls, not the
			// item's original Quantity.
			writer.WriteElementString("IQuantity", m_nQuantity.ToString());
			writer.WriteElementString("IGlobalQuantity", m_nGroupQuantity.ToString());
            // IWeight and IUnitWeight both carry the unit weight, and the exact weight is likewise
            // written under two names.
            writer.WriteElementString("IWeight", XmlConvert.ToString(m_dfWeight));
            writer.WriteElementString("IExactWeight", XmlConvert.ToString(m_dfExactWeight));
            writer.WriteElementString("IUnitWeight", XmlConvert.ToString(m_dfWeight));
            writer.WriteElementString("IUnitExactWeight", XmlConvert.ToString(m_dfExactWeight));
            writer.WriteElementString("ITotalWeight", XmlConvert.ToString(m_dfTotalWeight));
            writer.WriteElementString("ITotalExactWeight", XmlConvert.ToString(m_dfTotalExactWeight));
            writer.WriteElementString("IGlobalWeight", XmlConvert.ToString(m_dfGroupWeight));
            writer.WriteElementString("IGlobalExactWeight", XmlConvert.ToString(m_dfGroupExactWeight));
            writer.WriteElementString("ITotalPaint", XmlConvert.ToString(m_dfTotalPaint));
            writer.WriteElementString("IPaint", XmlConvert.ToString(m_dfPaint));
            writer.WriteElementString("IGlobalPaint", XmlConvert.ToString(m_dfGroupPaint));
            // Price values use ToString, which follows the current culture, unlike the XmlConvert
            // fields above.
            writer.WriteElementString("IPrice", m_dfPrice.ToString());
            writer.WriteElementString("ITotalPrice", m_dfTotalPrice.ToString());
            writer.WriteElementString("IGlobalPrice", m_dfGroupPrice.ToString());
            // External is read at indexes 0 to 3, so the item must expose at least four entries.
            writer.WriteElementString("IExternal1", m_myItem.External[0]);
            writer.WriteElementString("IExternal2", m_myItem.External[1]);
            writer.WriteElementString("IExternal3", m_myItem.External[2]);
            writer.WriteElementString("IExternal4", m_myItem.External[3]);
            writer.WriteElementString("ICoatingOutside", m_myItem.coatingOutside);
            writer.WriteElementString("ICoatingInside", m_myItem.coatingInside);
            writer.WriteElementString("INumberOfBolts", m_myItem.unitNumberOfBolts.ToString());
            writer.WriteElementString("UpdReqUsedIds", m_myItem.UpdReqUsedIds);
            writer.WriteElementString("IJointName", m_myItem.JointName);

            // Adds its elements only for the normal template type; otherwise it writes nothing.
            writeXml_TemplateSpecificData(ref writer);

            foreach (KeyValuePair<string, object> record in m_EvaluatedMappingAttrs.getDictionary())
            {
                // A '#' in a mapping name is replaced with "XXX", because '#' is not allowed in an
                // XML element name; for example "Col#1" becomes "ColXXX1".
                string nodeName = (record.Key).Replace("#", "XXX");
                writer.WriteElementString(nodeName, record.Value.ToString());
            }
        }

        /// <summary>
        /// The base implementation writes nothing to the DSTV output string.
        /// </summary>
        public virtual void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
        }

        /// <summary>
        /// Adds the same keys as writeXml, but measured values go through the display units in
        /// bomUnits (distance, area, weight) with its trailing-zero setting, while counts and
        /// prices are added as raw numbers. It also adds IOrder, which writeXml does not write.
        /// </summary>
        public virtual void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            attrSet.AddAttr("id", m_myItem.Id);
            attrSet.AddAttr("IName", m_myItem.Name);
            attrSet.AddAttr("IClass", m_myItem.ItemClass);
            attrSet.AddAttr("INum", m_myItem.Num);
            attrSet.AddAttr("IPreliminaryNum", getPreliminaryNumList());
            attrSet.AddAttr("IPNum", m_myItem.NumP);
            attrSet.AddAttr("IElementID", getElementIDList());
            for (int i = 1; i <= 10; i++)
            {
                string strNodeName = "IUserAttr" + i.ToString();
                attrSet.AddAttr(strNodeName, getUserAttrList(i));
            }
            attrSet.AddAttr("INc", m_myItem.NCFile);
            attrSet.AddAttr("IMainPartNum", m_myItem.MainPartNum);
            attrSet.AddAttr("IDStV", m_myItem.DStV);
            // The item's length is formatted in the distance unit and paint in the area unit, so
            // the strings already carry the user's units and rounding.
            attrSet.AddAttr("ILength", bomUnits.astUnitOfDistance.getDisplayString(m_myItem.Length, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IMaterial", m_myItem.MaterialName);
            attrSet.AddAttr("IHoles", m_myItem.NumHoles);
            attrSet.AddAttr("IUnitPaint", bomUnits.astUnitOfArea.getDisplayString(m_myItem.UnitPaint, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ICoating", m_myItem.CoatingName);
            attrSet.AddAttr("IAnnotation", m_myItem.Annotation);
            attrSet.AddAttr("IRole", m_myItem.RoleName);
            attrSet.AddAttr("ICommodity", m_myItem.Commodity);
            attrSet.AddAttr("IDenotation", m_myItem.Denotation);
            attrSet.AddAttr("ISupplier", m_myItem.Supplier);
            attrSet.AddAttr("IExternal1", m_myItem.External[0]);
            attrSet.AddAttr("IExternal2", m_myItem.External[1]);
            attrSet.AddAttr("IExternal3", m_myItem.External[2]);
            attrSet.AddAttr("IExternal4", m_myItem.External[3]);
            // Quantities go in as raw long values, so any token built from them is not
            // unit-formatted.
            attrSet.AddAttr("IQuantity", m_nQuantity);
			attrSet.AddAttr("IGlobalQuantity", m_nGroupQuantity);
			
            attrSet.AddAttr("IWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IUnitWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IExactWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IUnitExactWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ITotalWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfTotalWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ITotalExactWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfTotalExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfGroupWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalExactWeight", bomUnits.astUnitOfWeight.getDisplayString(m_dfGroupExactWeight, bomUnits.TrimLastZeros));
            attrSet.AddAttr("ITotalPaint", bomUnits.astUnitOfArea.getDisplayString(m_dfTotalPaint, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IPaint", bomUnits.astUnitOfArea.getDisplayString(m_dfPaint, bomUnits.TrimLastZeros));
            attrSet.AddAttr("IGlobalPaint", bomUnits.astUnitOfArea.getDisplayString(m_dfGroupPaint, bomUnits.TrimLastZeros));
            // Prices go in as raw doubles, without a display unit.
            attrSet.AddAttr("IPrice", m_dfPrice);
            attrSet.AddAttr("ITotalPrice", m_dfTotalPrice);
            attrSet.AddAttr("IGlobalPrice", m_dfGroupPrice);
            attrSet.AddAttr("IOrder", m_nDstvItemOrder.ToString());
        }

        /// <summary>
        /// Evaluates each named template mapping expression against this item's current attribute
        /// values and stores every result in m_EvaluatedMappingAttrs under the mapping name. A null
        /// list does nothing. The attribute set is rebuilt on each call, so running it after
        /// calculateValues makes totals in expressions current.
        /// </summary>
        public virtual void evaluateTokens(string[] mappingList, ref BomUnits bomUnits)
        {
            if (mappingList == null) return;

            //Fill all attributes.
            BomLogicAttributeSet attrSet = new BomLogicAttributeSet();
            fillAttributes(ref attrSet, ref bomUnits);

            //Fill token list.
            GenericString tokens;
            // Turns the attribute set into the token object that resolves attribute references
            // inside an expression.
            attrSet.FillTokens(out tokens);

            for (int i = 0; i < mappingList.Length; i++)
            {
                int result = 0;
                object evaluation = null;

                // A null expression means the name has no mapping at index 0, and that name is
                // skipped.
                string exp = TemplateMapping.FindMappingValue(mappingList[i], 0);
                if (exp != null)
                {
                    // create works on the wrapper in place, and the evaluated text is read back
                    // from it.
                    StringWrap exp_sw = new StringWrapClass();
                    exp_sw.text = exp;
                    // COM failures surface as exceptions derived from SystemException; when one is
                    // caught, result stays 0 and the mapping is left out rather than stopping the
                    // other mappings.
                    try
                    {
                        tokens.create(exp_sw);
                        evaluation = exp_sw.text;
                        result = 1;
                    }
                    catch (SystemException) { }
                }
                if (1 == result)
                {
                    m_EvaluatedMappingAttrs.AddAttr(mappingList[i], evaluation);
                }
            }
        }

        public LogicItemType getType()
        {
            return m_nType;
        }

        public BomItem getItem()
        {
            return m_myItem;
        }

        /// <summary>
        /// Derives totals from the explicit quantity and group values from the group quantity, so
        /// it needs calculateQuantities first; otherwise the group quantity is still zero. For
        /// example, unit weight 2.5, explicit quantity 4 and group quantity 12 give total 10 and
        /// group 30.
        /// </summary>
        public void calculateValues()
        {
            m_dfTotalWeight = m_dfWeight * m_nExplicitQuantity;
            m_dfTotalExactWeight = m_dfExactWeight * m_nExplicitQuantity;
			m_dfTotalPaint = m_dfPaint * m_nExplicitQuantity;
			m_dfTotalPrice = m_dfPrice * m_nExplicitQuantity;
			
			m_dfGroupWeight = m_dfWeight * m_nGroupQuantity;
            m_dfGroupExactWeight = m_dfExactWeight * m_nGroupQuantity;
			m_dfGroupPaint = m_dfPaint * m_nGroupQuantity;
			m_dfGroupPrice = m_dfPrice * m_nGroupQuantity;
			
			// m_area and m_sawLength are not set by the constructor, so their group values are
			// zero unless those fields are assigned beforehand.
			m_GroupLength = m_length * m_nGroupQuantity;
			m_GroupArea = m_area * m_nGroupQuantity;
			m_GroupSawLength = m_sawLength * m_nGroupQuantity;
        }

        /// <summary>
        /// Joins the item's element ids with the separator placed only between entries, so
        /// ["A","B","C"] becomes A, separator, B, separator, C. A null or empty array gives an
        /// empty string.
        /// </summary>
        public string getElementIDList()
        {
            string IDList = "";
            string MPM_SEPARATOR = BomDbAccess.C40_MainpartMarkSeparator;

            if (m_myItem.m_ElementID != null)
            {
                for (int id_listIdx = 0; id_listIdx < m_myItem.m_ElementID.Length; id_listIdx++)
                {
                    IDList += m_myItem.m_ElementID[id_listIdx];
                    if (id_listIdx < m_myItem.m_ElementID.Length - 1)        //there is next ElementID
                    {
                        IDList += MPM_SEPARATOR;
                    }
                }
            }
            return IDList;
        }

        /// <summary>
        /// Joins the preliminary numbers in the same way as getElementIDList, with an empty string
        /// for a null array.
        /// </summary>
        public string getPreliminaryNumList()
        {
            string PrelNumList = "";
            string MPM_SEPARATOR = BomDbAccess.C40_MainpartMarkSeparator;

            if (m_myItem.m_PreliminaryNum != null)
            {
                for (int num_listIdx = 0; num_listIdx < m_myItem.m_PreliminaryNum.Length; num_listIdx++)
                {
                    PrelNumList += m_myItem.m_PreliminaryNum[num_listIdx];
                    if (num_listIdx < m_myItem.m_PreliminaryNum.Length - 1)        //there is next ElementID
                    {
                        PrelNumList += MPM_SEPARATOR;
                    }
                }
            }
            return PrelNumList;
        }

        /// <summary>
        /// idx is one-based; writeXml and fillAttributes pass 1 to 10. Slots past the list's Count,
        /// and null slots, give an empty string.
        /// </summary>
        public string getUserAttrList(int idx)
        {
            string uAttrList = "";
            string MPM_SEPARATOR = BomDbAccess.C40_MainpartMarkSeparator;

            if (m_myItem.m_userAttr != null && m_myItem.m_userAttr.Count >= idx)   //check existence
            {
                // Each slot is cast to string[], so a slot that holds any other type throws
                // InvalidCastException.
                string[] uAttrStrings = (string[])(m_myItem.m_userAttr[idx - 1]);
                if (uAttrStrings != null)
                {
                    for (int id_listIdx = 0; id_listIdx < uAttrStrings.Length; id_listIdx++)
                    {
                        uAttrList += uAttrStrings[id_listIdx];
                        if (id_listIdx < uAttrStrings.Length - 1)        //there is next ElementID
                        {
                            uAttrList += MPM_SEPARATOR;
                        }
                    }
                }
            }
            return uAttrList;
        }

        /// <summary>
        /// Builds a logic item in two steps: it maps the steel object type to a LogicItemType, then
        /// constructs the matching subclass. Types with no case keep kUnknown, and the method
        /// returns null for them.
        /// </summary>
        public static BomLogicItem createLogicItem(BomItem bomItem)
        {
            BomLogicItem logicItem = null;
            LogicItemType nType = LogicItemType.kUnknown;
            switch (bomItem.getType())
            {
                case eSteelObjects.kArticle:
                    nType = LogicItemType.kArticle;
                    break;
                // All three beam variants become the same plain beam logic type.
                case eSteelObjects.kBeam:
                case eSteelObjects.kBeamWithSawCuts:
                case eSteelObjects.kBeamWithHoles:
                    nType = LogicItemType.kBeam;
                    break;
                case eSteelObjects.kBentBeam:
                    nType = LogicItemType.kBeamBent;
                    break;
                case eSteelObjects.kCompoundBeam:
                    nType = LogicItemType.kBeamCompound;
                    break;
                // Whole patterns map directly by their shop or site kind, while single nuts,
                // bolts, washers and anchors are decided below by their ShopBolt flag.
                case eSteelObjects.kBoltPattern:
                    nType = LogicItemType.kBoltShop;
                    break;
                case eSteelObjects.kBoltPatternOnSite:
                    nType = LogicItemType.kBoltSite;
                    break;
                case eSteelObjects.kAnchorPattern:
                    nType = LogicItemType.kAnchorShop;
                    break;
                case eSteelObjects.kAnchorPatternOnSite:
                    nType = LogicItemType.kAnchorSite;
                    break;
                case eSteelObjects.kConnectorPattern:
                    nType = LogicItemType.kConnectorPattern;
                    break;
                case eSteelObjects.kPlate:
                    nType = LogicItemType.kPlate;
                    break;
                case eSteelObjects.kGrating:
                    nType = LogicItemType.kGrating;
                    break;
                case eSteelObjects.kDetailDrawing:
                    nType = LogicItemType.kDetailDrawing;
                    break;
                case eSteelObjects.kDetail:
                    nType = LogicItemType.kDetail;
                    break;
                case eSteelObjects.kConcreteBeam:
                    nType = LogicItemType.kConcreteBeam;
                    break;
                case eSteelObjects.kConcreteBeamBent:
                    nType = LogicItemType.kConcreteBeamBent;
                    break;
                case eSteelObjects.kTimberBeam:
                    nType = LogicItemType.kTimberBeam;
                    break;
                case eSteelObjects.kWall:
                    nType = LogicItemType.kWall;
                    break;
                case eSteelObjects.kSlab:
                    nType = LogicItemType.kSlab;
                    break;
                case eSteelObjects.kFootingIsolated:
                    nType = LogicItemType.kFootingIsolated;
                    break;
                case eSteelObjects.kNut:
                case eSteelObjects.kBolt:
                case eSteelObjects.kWasher:
                case eSteelObjects.kAnchor:
                    {
                        BomBoltItem boltItem;
                        // The explicit cast needs these four object types to be BomBoltItem
                        // instances; any other type throws InvalidCastException.
                        boltItem = (BomBoltItem)bomItem;
                        // ShopBolt chooses shop versus site; an anchor then becomes the anchor
                        // kind and a nut, bolt or washer becomes the bolt kind.
                        if (boltItem.ShopBolt)  //Hack: need to check if Anchor is shopAnchor
                        {
                            if (eSteelObjects.kAnchor == bomItem.getType())
                                nType = LogicItemType.kAnchorShop;      //Hack
                            else
                                nType = LogicItemType.kBoltShop;
                        }
                        else
                        {
                            if (eSteelObjects.kAnchor == bomItem.getType())
                                nType = LogicItemType.kAnchorSite;      //Hack
                            else
                                nType = LogicItemType.kBoltSite;
                        }
                    }
                    break;
            }
            // The second switch has a case for every type the first one can assign, so null comes
            // back only for unmapped object types.
            if (nType != LogicItemType.kUnknown)
            {
                switch (nType)
                {
                    case LogicItemType.kArticle:
                        logicItem = new BomLogicItemArticle(nType, bomItem);
                        break;
                    case LogicItemType.kBeam:
                        logicItem = new BomLogicItemBeam(nType, bomItem);
                        break;
                    case LogicItemType.kBeamBent:
                        logicItem = new BomLogicItemBeamBent(nType, bomItem);
                        break;
                    case LogicItemType.kBeamCompound:
                        logicItem = new BomLogicItemBeamCompound(nType, bomItem);
                        break;
                    case LogicItemType.kBoltShop:
                        logicItem = new BomLogicItemBoltShop(nType, bomItem);
                        break;
                    case LogicItemType.kBoltSite:
                        logicItem = new BomLogicItemBoltSite(nType, bomItem);
                        break;
                    case LogicItemType.kAnchorShop:
                        logicItem = new BomLogicItemAnchorShop(nType, bomItem);
                        break;
                    case LogicItemType.kAnchorSite:
                        logicItem = new BomLogicItemAnchorSite(nType, bomItem);
                        break;
                    case LogicItemType.kConnectorPattern:
                        logicItem = new BomLogicItemConnectorPattern(nType, bomItem);
                        break;
                    case LogicItemType.kPlate:
                        logicItem = new BomLogicItemPlate(nType, bomItem);
                        break;
                    case LogicItemType.kDetailDrawing:
                        logicItem = new BomLogicItemDetailDrawing(nType, bomItem);
                        break;
                    case LogicItemType.kDetail:
                        logicItem = new BomLogicItemDetail(nType, bomItem);
                        break;
                    case LogicItemType.kGrating:
                        logicItem = new BomLogicItemGrating(nType, bomItem);
                        break;
                    case LogicItemType.kConcreteBeam:
                        logicItem = new BomLogicItemConcreteBeam(nType, bomItem);
                        break;
                    case LogicItemType.kConcreteBeamBent:
                        logicItem = new BomLogicItemConcreteBeamBent(nType, bomItem);
                        break;
                    case LogicItemType.kTimberBeam:
                        logicItem = new BomLogicItemTimberBeam(nType, bomItem);
                        break;
                    case LogicItemType.kWall:
                        logicItem = new BomLogicItemWall(nType, bomItem);
                        break;
                    case LogicItemType.kSlab:
                        logicItem = new BomLogicItemSlab(nType, bomItem);
                        break;
                    case LogicItemType.kFootingIsolated:
                        logicItem = new BomLogicItemFootingIsolated(nType, bomItem);
                        break;
                    default:
                        logicItem = null;
                        break;
                }
            }
            return logicItem;
        }

        /// <summary>
        /// Builds one entry per input item, in the same order, by growing the array one element at
        /// a time. Items that createLogicItem cannot map leave null entries, so the result always
        /// has the input's length.
        /// </summary>
        public static BomLogicItem[] createLogicItems(BomItem[] bomItems)
        {
            BomLogicItem[] logicItems;
            logicItems = new BomLogicItem[0];
            for (int i = 0; i < bomItems.Length; i++)
            {
                Array.Resize<BomLogicItem>(ref logicItems, logicItems.Length + 1);
                logicItems[logicItems.Length - 1] = BomLogicItem.createLogicItem(bomItems[i]);
            }
            return logicItems;
        }

        /// <summary>
        /// Writes summary and main part columns only when the global template type is kNormal.
        /// </summary>
        public void writeXml_TemplateSpecificData(ref XmlTextWriter writer)
        {
            if (eTemplateType.kNormal != BomModelExtractRepr.m_BomTemplateType)
                return;

            writer.WriteElementString("ISummary", m_myItem.Summary);
            // Integer division of the quantity by the main part quantity: 12 over 3 gives 4, and 7
            // over 3 gives 2, with the remainder dropped.
            writer.WriteElementString("IQuantityInMP", (m_nQuantity / m_myItem.GetMainpartQuantity()).ToString());

            // Items without a main part get none of the IM elements, so the output shape differs
            // between items.
            if (m_myItem.MainPart != null)
            {
                writer.WriteElementString("IMNum", m_myItem.MainPart.Num);
                writer.WriteElementString("IMName", m_myItem.MainPart.BasePartName);
                writer.WriteElementString("IMAssembly", m_myItem.MainPart.AssemblyName);
                writer.WriteElementString("IMQuantity", m_myItem.MainPart.Quantity.ToString());
                writer.WriteElementString("IMUnitWeight", XmlConvert.ToString(m_myItem.MainPart.UnitWeight));
                writer.WriteElementString("IMUnitPaint", XmlConvert.ToString(m_myItem.MainPart.UnitPaint));
                writer.WriteElementString("IMTotalWeight", XmlConvert.ToString(m_myItem.MainPart.TotalWeight));
                writer.WriteElementString("IMTotalExactWeight", XmlConvert.ToString(m_myItem.MainPart.TotalExactWeight));
                writer.WriteElementString("IMTotalAmount", m_myItem.MainPart.TotalAmount.ToString());
                writer.WriteElementString("IMTotalPaint", XmlConvert.ToString(m_myItem.MainPart.TotalPaint));
                writer.WriteElementString("IMUnitAmount", m_myItem.MainPart.UnitAmount.ToString());
                writer.WriteElementString("IMX", XmlConvert.ToString(m_myItem.MainPart.xCollision));
                writer.WriteElementString("IMY", XmlConvert.ToString(m_myItem.MainPart.yCollision));
                writer.WriteElementString("IMZ", XmlConvert.ToString(m_myItem.MainPart.zCollision));
                writer.WriteElementString("IMAttachedParts", m_myItem.MainPart.getAttachedPartsString());
            }

            // The item's type, cast to int, is used as an index into SteelObjectNames.
            writer.WriteElementString("IGroup", BomDbAccess.SteelObjectNames[(int)(m_myItem.getType())]);
        }

        /// <summary>
        /// Fills the item's strLexSort with one string per configured sort column, using the SP
        /// sorting when bUseSPSort is set and the drawing sorting otherwise. Along the way it sets
        /// the sort type for numeric and alphanumeric columns. Those types land in the shared
        /// sorting and are stored back at the end, so they apply to every item sorted with it.
        /// </summary>
        public void BuildLexSortingString(bool bUseSPSort)
        {
            BomSorting currentSorting;
            if (bUseSPSort)
            {
                currentSorting = BomItem.SPSorting;
            }
            else  //DrawingSorting
            {
                currentSorting = BomItem.DSorting;
            }
            // A new array is made on each call; columns that have no case here, or whose guard
            // fails, keep a null entry.
            m_myItem.strLexSort = new string[currentSorting.Sort.Length];

            //Check if I am a dettail, or if I am a detail part (or perhaps a detail sub part?!)
            BomDetailDrawing detailDwg = null;
            // A detail drawing uses itself; a detail uses its parent group's drawing, which
            // requires the parent to be a BomLogicGroupDetailDrawing, otherwise the cast throws.
            if (m_myItem.m_nType == eSteelObjects.kDetailDrawing)
            {
                detailDwg = (BomDetailDrawing)m_myItem;
            }
            else if (m_myItem.m_nType == eSteelObjects.kDetail && m_ParentGroup != null)
            {
                detailDwg = ((BomLogicGroupDetailDrawing)m_ParentGroup).DetailDrawing;
            }

            for (int i = 0; i < currentSorting.Sort.Length; i++)
            {
                switch (currentSorting.Sort[i])
                {
                    // Cases that do not set SortType keep whatever type the sorting already holds
                    // for that column.
                    case "IJointName":
                        m_myItem.strLexSort[i] = m_myItem.JointName;
                        break;

                    case "IPNum":
                        m_myItem.strLexSort[i] = m_myItem.NumP;
                        currentSorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    case "INum":
                        m_myItem.strLexSort[i] = m_myItem.Num;
                        currentSorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    case "IMainPartNum":
                        m_myItem.strLexSort[i] = m_myItem.MainPartNum;
                        currentSorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;

                    //SteelUnitWeight
                    case "IWeight":
                        // Numeric keys are ToString results in the current culture, marked
                        // kNumericOnly so they compare as numbers.
                        m_myItem.strLexSort[i] = m_dfWeight.ToString();
                        currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;

                    //TotalSteelQuantity
                    case "IQuantity":
                        m_myItem.strLexSort[i] = m_nQuantity.ToString();
                        currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;

                    case "IName":
                        m_myItem.strLexSort[i] = m_myItem.Name;
                        break;
                    case "ILength":
                        // Bolts sort by their bolt length and all other items by the item length.
                        if (m_myItem.IsBolt)
                            m_myItem.strLexSort[i] = ((BomBoltItem)m_myItem).BoltLength.ToString();
                        else
                            m_myItem.strLexSort[i] = m_myItem.Length.ToString();
                        currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMaterial":
                        m_myItem.strLexSort[i] = m_myItem.MaterialName;
                        break;

                    //SteelTotalWeight
                    case "IGlobalWeight":
                        m_myItem.strLexSort[i] = m_dfGroupWeight.ToString();
                        currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;

                    //BEGIN: Add sort for drawings for generic (E-drawings) tables.
                    case "DDrawingName":
                    case "../DDrawingName":
                        if (null == detailDwg) { break; }
                        m_myItem.strLexSort[i] = detailDwg.FileName;
                        break;
                    case "DDrawingPath":
                    case "../DDrawingPath":
                        if (null == detailDwg) { break; }
                        m_myItem.strLexSort[i] = detailDwg.FileLocation;
                        break;
                    case "DDrawingType":
                    case "../DDrawingType":
                        if (null == detailDwg) { break; }
                        m_myItem.strLexSort[i] = detailDwg.DrawingTypeName;
                        break;
                    case "DDrawingNumber":
                    case "../DDrawingNumber":
                        if (null == detailDwg) { break; }
                        m_myItem.strLexSort[i] = detailDwg.DrawingNumber;
                        currentSorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    case "DPrototypeName":
                    case "../DPrototypeName":
                        if (null == detailDwg) { break; }
                        m_myItem.strLexSort[i] = detailDwg.PrototypeName;
                        break;
                    case "DDrawingDate":
                    case "../DDrawingDate":
                        if (null == detailDwg) { break; }
                        m_myItem.strLexSort[i] = detailDwg.FileDate;
                        currentSorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    case "DDrawingUpdateStatus":
                    case "../DDrawingUpdateStatus" :
                        if (null == detailDwg) { break; }
                        m_myItem.strLexSort[i] = detailDwg.UpdateStatus;
                        break;
                    case "DRevisionMark":
                    case "../DRevisionMark":
                        if (null == detailDwg) { break; }
                        m_myItem.strLexSort[i] = detailDwg.RevisionMark;
                        break;
                    case "DRevisionDate":
                    case "../DRevisionDate":
                        if (null == detailDwg) { break; }
                        m_myItem.strLexSort[i] = detailDwg.RevisionDate;
                        currentSorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    case "DRevisionAuthor":
                    case "../DRevisionAuthor":
                        if (null == detailDwg) { break; }
                        m_myItem.strLexSort[i] = detailDwg.RevisionAuthor;
                        break;
                    case "DRevisionDescription":
                    case "../DRevisionDescription":
                        if (null == detailDwg) { break; }
                        m_myItem.strLexSort[i] = detailDwg.RevisionDescription;
                        break;
                    // Only detail items get a key. The SP number is used when present and the MP
                    // number when it is null.
                    case "DDetailedObject":
                    case "../DDetailedObject":
                        if (m_myItem.m_nType != eSteelObjects.kDetail) { break; }
                        BomDetailObject bomDetailItem = (BomDetailObject)m_myItem;
                        if (null == bomDetailItem.ObjectSPNum) //if not NULL then bomDetailItem.ObjectSPNum
                        {
                            string detailDest = bomDetailItem.ObjectMPNum;
                            m_myItem.strLexSort[i] = detailDest;
                        }
                        else
                        {
                            string detailDest = bomDetailItem.ObjectSPNum;
                            m_myItem.strLexSort[i] = detailDest;
                        }
                        currentSorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    case "DDetailChangedOn":
                    case "../DDetailChangedOn":
                        if (m_myItem.m_nType != eSteelObjects.kDetail) { break; }
                        BomDetailObject bomDetailItem2 = (BomDetailObject)m_myItem;
                        m_myItem.strLexSort[i] = bomDetailItem2.ChangedOn;
                        break;
                    case "DDetailedObjectType":
                    case "../DDetailedObjectType":
                        if (m_myItem.m_nType != eSteelObjects.kDetail) { break; }
                        BomDetailObject bomDetailItem3 = (BomDetailObject)m_myItem;
                        m_myItem.strLexSort[i] = bomDetailItem3.DrawingTypeName;
                        break;
                    case "DDetailTitle":
                    case "../DDetailTitle":
                        if (m_myItem.m_nType != eSteelObjects.kDetail) { break; }
                        BomDetailObject bomDetailItem4 = (BomDetailObject)m_myItem;
                        m_myItem.strLexSort[i] = bomDetailItem4.Title;
                        break;
                    case "DDetailScale":
                    case "../DDetailScale":
                        if (m_myItem.m_nType != eSteelObjects.kDetail) { break; }
                        BomDetailObject bomDetailItem5 = (BomDetailObject)m_myItem;
                        m_myItem.strLexSort[i] = bomDetailItem5.DetailScale;
                        break;
                    //END: Add sort for drawings for generic (E-drawings) tables.

                    case "IExternal1":
                        m_myItem.strLexSort[i] = m_myItem.External[0];
                        break;
                    case "IExternal2":
                        m_myItem.strLexSort[i] = m_myItem.External[1];
                        break;
                    case "IExternal3":
                        m_myItem.strLexSort[i] = m_myItem.External[2];
                        break;
                    case "IExternal4":
                        m_myItem.strLexSort[i] = m_myItem.External[3];
                        break;
                    // Only bolt patterns give a standard; other items get an empty string rather
                    // than null.
                    case "IStandard":
                        if (m_myItem.m_nType == eSteelObjects.kBoltPattern)
                        {
                            m_myItem.strLexSort[i] = ((BomBoltItem)m_myItem).Standard;
                        }
                        else
                        {
                            m_myItem.strLexSort[i] = "";
                        }
                        break;
                    case "IScrewName":
                        if (m_myItem.m_nType == eSteelObjects.kBoltPattern)
                        {
                            m_myItem.strLexSort[i] = ((BomBoltItem)m_myItem).NameBolt;
                        }
                        else
                        {
                            m_myItem.strLexSort[i] = "";
                        }
                        break;

                    case "ISummary":
                        m_myItem.strLexSort[i] = m_myItem.Summary;
                        break;
                    case "IQuantityInMP":
                        // Uses the same truncating integer division as IQuantityInMP in
                        // writeXml_TemplateSpecificData.
                        m_myItem.strLexSort[i] = (m_nQuantity / m_myItem.GetMainpartQuantity()).ToString();
                        currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMNum":
                        // Like writeXml_TemplateSpecificData, these IM columns are skipped when
                        // MainPart is null, so the key stays null.
                        if (null == m_myItem.MainPart) { break; }
                        m_myItem.strLexSort[i] = m_myItem.MainPart.Num;
                        currentSorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;
                    case "IMName":
                        if (null == m_myItem.MainPart) { break; }
                        m_myItem.strLexSort[i] = m_myItem.MainPart.BasePartName;
                        break;
                    case "IMAssembly":
                        if (null == m_myItem.MainPart) { break; }
                        m_myItem.strLexSort[i] = m_myItem.MainPart.AssemblyName;
                        break;
                    case "IMQuantity":
                        if (null == m_myItem.MainPart) { break; }
                        m_myItem.strLexSort[i] = m_myItem.MainPart.Quantity.ToString();
                        currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMUnitWeight":
                        if (null == m_myItem.MainPart) { break; }
                        m_myItem.strLexSort[i] = m_myItem.MainPart.UnitWeight.ToString();
                        currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMUnitPaint":
                        if (null == m_myItem.MainPart) { break; }
                        m_myItem.strLexSort[i] = m_myItem.MainPart.UnitPaint.ToString();
                        currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMTotalWeight":
                        if (null == m_myItem.MainPart) { break; }
                        m_myItem.strLexSort[i] = m_myItem.MainPart.TotalWeight.ToString();
                        currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMTotalExactWeight":
                        if (null == m_myItem.MainPart) { break; }
                        m_myItem.strLexSort[i] = m_myItem.MainPart.TotalExactWeight.ToString();
                        currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMTotalAmount":
                        if (null == m_myItem.MainPart) { break; }
                        m_myItem.strLexSort[i] = m_myItem.MainPart.TotalAmount.ToString();
                        currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMTotalPaint":
                        if (null == m_myItem.MainPart) { break; }
                        m_myItem.strLexSort[i] = m_myItem.MainPart.TotalPaint.ToString();
                        currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMUnitAmount":
                        if (null == m_myItem.MainPart) { break; }
                        m_myItem.strLexSort[i] = m_myItem.MainPart.UnitAmount.ToString();
                        currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMX":
                        if (null == m_myItem.MainPart) { break; }
                        m_myItem.strLexSort[i] = m_myItem.MainPart.xCollision.ToString();
                        currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMY":
                        if (null == m_myItem.MainPart) { break; }
                        m_myItem.strLexSort[i] = m_myItem.MainPart.yCollision.ToString();
                        currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
                    case "IMZ":
                        if (null == m_myItem.MainPart) { break; }
                        m_myItem.strLexSort[i] = m_myItem.MainPart.zCollision.ToString();
                        currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
						
					// The five plate-like types are cast to BomPlateItem for their thickness; all
					// other items get "0", so they sort as zero thickness.
					case "IThick":
						if (m_myItem.m_nType == eSteelObjects.kPlate || 
							m_myItem.m_nType == eSteelObjects.kGrating || 
							m_myItem.m_nType == eSteelObjects.kWall || 
							m_myItem.m_nType == eSteelObjects.kSlab ||
							m_myItem.m_nType == eSteelObjects.kFootingIsolated )
						{
							m_myItem.strLexSort[i] = ((BomPlateItem)m_myItem).Thickness.ToString();
						}
						else
						{
							m_myItem.strLexSort[i] = "0";
						}
						currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
						
					// Width follows the same rule as IThick, with "0" for items that are not
					// plate-like.
					case "IWidth":
						if (m_myItem.m_nType == eSteelObjects.kPlate ||
							m_myItem.m_nType == eSteelObjects.kGrating || 
							m_myItem.m_nType == eSteelObjects.kWall ||
							m_myItem.m_nType == eSteelObjects.kSlab ||
							m_myItem.m_nType == eSteelObjects.kFootingIsolated )							
						{
							m_myItem.strLexSort[i] = ((BomPlateItem)m_myItem).Width.ToString();
						}
						else
						{
							m_myItem.strLexSort[i] = "0";
						}
						currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
						
					case "IGlobalPaint":
						m_myItem.strLexSort[i] = m_dfGroupPaint.ToString();
						currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
						
					case "IPaint":
						m_myItem.strLexSort[i] = m_dfPaint.ToString();
						currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
					
					// Only the exact kBeam type has a saw length; the saw-cut and hole beam
					// variants do not. continue leaves the slot null, which has the same effect as
					// break here because nothing follows the switch.
					case "ISawLength":
						if (eSteelObjects.kBeam != m_myItem.m_nType)
							continue;
						m_myItem.strLexSort[i] = ((BomBeamItem)m_myItem).SawLength.ToString();
						currentSorting.SortType[i] = eSortType.kNumericOnly;
                        break;
						
					// Only site bolt patterns get a key; other items leave the slot null.
					case "IMNumConnOnSite":
                        if (m_myItem.m_nType != eSteelObjects.kBoltPatternOnSite)
                        {
                            continue;
                        }
                        m_myItem.strLexSort[i] = ((BomBoltItem)m_myItem).AllSiteConnMPs.ToString();
						currentSorting.SortType[i] = eSortType.kAlphaNumeric;
                        break;

					
                    case "SortId":
                        // Joins the main part id and the item id with an underscore; for example,
                        // main part "7" and id "42" give "7_42".
                        m_myItem.strLexSort[i] = m_myItem.MainPartId + "_" + m_myItem.Id;
                        break;

                    default:
                        break;
                } //switch
            } //for
            // Stores the sorting, with the SortType values set above, back in the same static
            // field it was read from.
            if (bUseSPSort)
            {
                BomItem.SPSorting = currentSorting;
            }
            else  //DrawingSorting
            {
                BomItem.DSorting = currentSorting;
            }
        }
    }
}
