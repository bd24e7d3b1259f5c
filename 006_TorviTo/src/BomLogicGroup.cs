/*
 * Builds and processes a tree of report groups for a bill of materials. createAllStructure picks a
 * layout from the template type, creates every node through createGroup and fills the nodes with
 * logic items wrapped around the model objects held in BomModelExtractRepr. The built tree is then
 * worked on by groupIdenticalChildren (drop, merge and sort items), by calculateValuesForItems and
 * calculateValues (item and group totals) and by evaluateTokens, and is written out by writeXml or
 * writeDstv. Sorting and item equality read the static BomModelExtractRepr.m_BomTemplateType, so
 * it has to match the template the tree was built from. Group totals are added with += and never
 * reset here, so each group's figures should be calculated only once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

namespace TorviTo
{
    /// <summary>
    /// An instance of this class represents a group (concept of logic) of items.
    /// </summary>
    public class BomLogicGroup
    {
        /// <summary>
        /// List for child groups.
        /// </summary>
        protected ArrayList childGroups;
        /// <summary>
        /// List for items of this group.
        /// </summary>
        public ArrayList childItems;
        /// <summary>
        /// the parent group.
        /// </summary>
        protected BomLogicGroup parent;
        /// <summary>
        /// type of the specified group.
        /// </summary>
        protected LogicGroupType m_nType;
        /// <summary>
        /// name of this group
        /// </summary>
        protected string m_strNameForXml;
        /// <summary>
        /// name of the class of this group
        /// </summary>
        protected string m_strClassName;

        /// <summary>
        /// Contains the unit weight of the group.
        /// </summary>
        public double m_dfUnitWeight;
        /// <summary>
        /// Contains the unit exact weight of the group.
        /// </summary>
        public double m_dfUnitExactWeight;
        /// <summary>
        /// Contains the unit paint of the group.
        /// </summary>
        public double m_dfUnitPaint;
        /// <summary>
        /// Contains the total weight of the group.
        /// </summary>
        public double m_dfTotalWeight;
        /// <summary>
        /// Contains the total exact weight of the group.
        /// </summary>
        public double m_dfTotalExactWeight;
        /// <summary>
        /// Contains the total paint of the group.
        /// </summary>
        public double m_dfTotalPaint;
        /// <summary>
        /// Contains the unit price of the group.
        /// </summary>
        public double m_dfUnitPrice;
        /// <summary>
        /// Contains the total price of the group.
        /// </summary>
        public double m_dfTotalPrice;
        /// <summary>
        /// Contains the unit amount of the group.
        /// </summary>
        public long m_nUnitAmount;
        /// <summary>
        /// Contains the total amount of the group.
        /// </summary>
        public long m_nTotalAmount;
        /// <summary>
        /// Contains the total length of the group.
        /// </summary>
        public double m_SLength;
        /// <summary>
        /// Contains the total area of the group.
        /// </summary>
        public double m_SArea;
        /// <summary>
        /// Contains the total sawing length of the group.
        /// </summary>
        public double m_SSawLength;

        /// <summary>
        /// Contains the main item count of this group
        /// </summary>
        public long m_mainAmount;
        /// <summary>
        /// Contains the sum of all bolt amount of this group
        /// </summary>
        public long m_nAmountBolts;
        /// <summary>
        /// Contains the sum of all grating connector amount of this group
        /// </summary>
        public long m_nAmountOfGratingConnectors;

        /// <summary>
        /// Create a group of a specific type. Do necessary work for this type.
        /// </summary>
        public BomLogicGroup(LogicGroupType nType)
        {
            // Both lists start empty. childGroups grows only through AddSubGroup, and childItems
            // through AddItem or AddItems. Every later pass walks these two lists in insertion
            // order.
            childGroups = new ArrayList();
            childItems = new ArrayList();
            m_nType = nType;
            // The type sets the element name written by writeXml (m_strNameForXml) and the class
            // name written into MName, MGroup, MClass and MTOC (m_strClassName). Types not listed
            // leave both strings null. Object categories take their class name from
            // BomDbAccess.SteelObjectNames by eSteelObjects value, so the plain, summary and DSTV
            // variants of a category share one class name; e.g. kCategAllBeams,
            // kCategAllWithSummaryBeams and kCategAllWithSummaryDstvBeam all give element "Beams"
            // with the beam class name.
            switch (m_nType)
            {
                // The root and the global category use one fixed string for both names, because
                // neither stands for a single object kind.
                case LogicGroupType.kTopGroup:
                    m_strNameForXml = m_strClassName = "report";
                    break;
                case LogicGroupType.kCategAll:
                    m_strNameForXml = m_strClassName = "Global";
                    break;
                case LogicGroupType.kCategAllBeams:
                case LogicGroupType.kCategAllWithSummaryBeams:
                case LogicGroupType.kCategAllWithSummaryDstvBeam:
                    m_strNameForXml = "Beams";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kBeam];
                    break;
                case LogicGroupType.kCategAllBentBeams:
                case LogicGroupType.kCategAllWithSummaryBentBeams:
                    m_strNameForXml = "BentBeams";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kBentBeam];
                    break;
                case LogicGroupType.kCategAllCompoundBeams:
                case LogicGroupType.kCategAllWithSummaryCompoundBeams:
                // kCategCompoundBeam starts with the generic compound name. The kCompoundBeamsList
                // layout in createAllStructure then replaces the class name with the compound
                // beam's own name through setNameForClass.
                case LogicGroupType.kCategCompoundBeam:
                    m_strNameForXml = "CompoundBeams";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kCompoundBeam];
                    break;
                case LogicGroupType.kCategAllPlates:
                case LogicGroupType.kCategAllWithSummaryPlates:
                case LogicGroupType.kCategAllWithSummaryDstvPlate:
                    m_strNameForXml = "Plates";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kPlate];
                    break;
                case LogicGroupType.kCategAllGratings:
                case LogicGroupType.kCategAllWithSummaryGratings:
                case LogicGroupType.kCategAllWithSummaryDstvGrating:
                    m_strNameForXml = "Gratings";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kGrating];
                    break;
                case LogicGroupType.kCategAllConcreteBeams:
                case LogicGroupType.kCategAllWithSummaryConcreteBeams:
                    m_strNameForXml = "ConcreteBeams";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kConcreteBeam];
                    break;
                case LogicGroupType.kCategAllConcreteBeamsBent:
                case LogicGroupType.kCategAllWithSummaryConcreteBeamsBent:
                    m_strNameForXml = "ConcreteBeamsBent";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kConcreteBeamBent];
                    break;
                case LogicGroupType.kCategAllTimberBeams:
                case LogicGroupType.kCategAllWithSummaryTimberBeams:
                    m_strNameForXml = "TimberBeams";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kTimberBeam];
                    break;
                case LogicGroupType.kCategAllWalls:
                case LogicGroupType.kCategAllWithSummaryWalls:
                    m_strNameForXml = "Walls";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kWall];
                    break;
                case LogicGroupType.kCategAllSlabs:
                case LogicGroupType.kCategAllWithSummarySlabs:
                    m_strNameForXml = "Slabs";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kSlab];
                    break;
                case LogicGroupType.kCategAllFootingsIsolated:
                case LogicGroupType.kCategAllWithSummaryFootingsIsolated:
                    m_strNameForXml = "FootingsIsolated";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kFootingIsolated];
                    break;
                // The plain bolt category and the summary bolt category further down share the
                // bolt-pattern class name but write different element names ("Bolts" against
                // "BoltPaterns"). The anchor categories follow the same pattern.
                case LogicGroupType.kCategAllBolts:
                    m_strNameForXml = "Bolts";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kBoltPattern];
                    break;
                case LogicGroupType.kCategAllAnchors:
                    m_strNameForXml = "Anchors";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kAnchorPattern];
                    break;
                // The plain and summary article categories end up with identical element and class
                // names.
                case LogicGroupType.kCategAllArticles:
                    m_strNameForXml = "Articles";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kArticle];
                    break;
                case LogicGroupType.kCategAllConnectorPatterns:
                    m_strNameForXml = "ConnectorPatterns";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kConnectorPattern];
                    break;
                // Assembly and main-part groups use fixed names. Their identity data (assembly
                // name, part number and so on) is set on the subclasses by createAllStructure.
                case LogicGroupType.kAssembly:
                    m_strNameForXml = m_strClassName = "Assembly";
                    break;
                case LogicGroupType.kMainPart:
                    m_strNameForXml = m_strClassName = "MainPart";
                    break;
                case LogicGroupType.kCategAllFoldedElements:
                    m_strNameForXml = "FoldedElements";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kFoldedElement];
                    break;
                case LogicGroupType.kCategAllWithSummaryBolts:
                    m_strNameForXml = "BoltPaterns";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kBoltPattern];
                    break;
                case LogicGroupType.kCategAllWithSummaryAnchors:
                    m_strNameForXml = "AnchorPaterns";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kAnchorPattern];
                    break;
                case LogicGroupType.kCategAllWithSummaryArticles:
                    m_strNameForXml = "Articles";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kArticle];
                    break;
                case LogicGroupType.kCategAllWithSummaryConnectors:
                    m_strNameForXml = "Connectors";
                    m_strClassName = BomDbAccess.SteelObjectNames[(int)eSteelObjects.kConnectorPattern];
                    break;
                // The summary DSTV root uses a fixed name for both fields. The per-kind DSTV types
                // share names with their beam, plate and grating categories above.
                case LogicGroupType.kCategAllWithSummaryDstv:
                    m_strNameForXml = m_strClassName = "Dstv";
                    break;
                // All five drawing-related types start as "Drawing". createAllStructure renames
                // the three kCategAllDetails containers to "Mainparts", "Singleparts" and
                // "Overviews" after they are created.
                case LogicGroupType.kCategDetailDrawing:
                case LogicGroupType.kCategDetailDrawingsForObject:
                case LogicGroupType.kCategDetailDrawingWithMGroup:
                case LogicGroupType.kCategDetailDrawingWithSections:
                case LogicGroupType.kCategAllDetails:
                    m_strNameForXml = m_strClassName = "Drawing";
                    break;
                // createAllStructure's kNormal layout builds its single flat group with this type.
                case LogicGroupType.kCategAllObjectsCustom:      // Fictitious Group, does not exist in templates
                    m_strNameForXml = m_strClassName = "AllObjectsCustom";
                    break;
            }
        }

        /// <summary>
        /// Adds a BomLogicGroup object as child and sets this as parent.
        /// </summary>
        /// <param name="childGroup"></param>
        public void AddSubGroup(BomLogicGroup childGroup)
        {
            // The child's parent link is overwritten. A group added under two parents therefore
            // points only at the last one while still being listed in both.
            childGroups.Add(childGroup);
            childGroup.parent = this;
        }
        /// <summary>
        /// Add an item to the member items of this group, and also sets the parent in the item.
        /// </summary>
        /// <param name="item">The item to be added.</param>
        public void AddItem(BomLogicItem item)
        {
            // Items added here point back to this group through m_ParentGroup. Items added through
            // AddItems do not get this link from this class, and that includes every item
            // createAllStructure adds in bulk.
            item.m_ParentGroup = this;
            childItems.Add(item);
        }
        /// <summary>
        /// Adds an array of items to the member items of this group, but doesn't sets the parent in the items.
        /// </summary>
        /// <param name="items">Items to add.</param>
        public void AddItems(BomLogicItem[] items)
        {
            // Items are appended in array order, so the sequence of AddItems calls in
            // createAllStructure fixes the item order before any sorting. A null array throws when
            // Length is read.
            for (int i = 0; i < items.Length; i++)
            {
                childItems.Add(items[i]);
            }
        }

        /// <summary>
        /// Return the child groups of this group.
        /// </summary>
        /// <returns></returns>
        public System.Collections.ArrayList getGroups()
        {
            // Returns the field itself, not a copy, so a caller that adds or removes entries
            // changes this group's tree.
            return childGroups;
        }
        /// <summary>
        /// Return the child items of this group.
        /// </summary>
        /// <returns></returns>
        public System.Collections.ArrayList getItems()
        {
            // Returns the live item list. Removing entries through it also removes them from
            // totals and output that are computed later.
            return childItems;
        }

        /// <summary>
        /// Set the name for the xml tag.
        /// use it if the standard name is not good.
        /// </summary>
        public void setNameForXml(string name)
        {
            // Only the element name changes. MName, MGroup, MClass and MTOC keep using the class
            // name.
            m_strNameForXml = name;
        }
        /// <summary>
        /// Set the name for the class attribut of the opening tag in the xml.
        /// use it if the standard name is not good.
        /// </summary>
        public void setNameForClass(string name)
        {
            // Only the four class-name elements written by writeGroupAttributes change. The
            // element name stays as it is.
            m_strClassName = name;
        }

        /// <summary>
        /// Sorts items using QSort and the member method BomLogicItem.Compare.
        /// </summary>
        public void sortItems()
        {
            // Every item's sorting string is rebuilt (with argument true) right before the sort,
            // so the quicksort compares current values. groupIdenticalChildren calls this after
            // cumulation, so only the surviving merged items take part.
            for (int i = 0; i < childItems.Count; i++)
                ((BomLogicItem)childItems[i]).BuildLexSortingString(true);
            // Sorts the whole list in place over the index range 0 to Count - 1. With an empty
            // list the range is 0 to -1.
            BomUtils.QSortBomLogicItems(childItems, 0, childItems.Count - 1);
        }
        /// <summary>
        /// Sorts groups using QSort and the member method BomLogicGroup.Compare.
        /// </summary>
        public void sortGroups()
        {
            // Only the four derived-document templates sort child groups. For every other template
            // the child groups keep the order in which createAllStructure added them.
            if (BomModelExtractRepr.m_BomTemplateType != eTemplateType.kDerivedDocumentsStructuredList &&
                BomModelExtractRepr.m_BomTemplateType != eTemplateType.kDerivedDocumentsList &&
                BomModelExtractRepr.m_BomTemplateType != eTemplateType.kDerivedDocumentsSectionsList &&
                BomModelExtractRepr.m_BomTemplateType != eTemplateType.kDerivedDocumentsObjectsList)
            {
                return;       // not drawing list no sorting needed
            }

            // bGroupByObject goes both to BuildLexSortingString and to the quicksort. Only the
            // structured drawing list turns it off.
            bool bGroupByObject = true;
            if (BomModelExtractRepr.m_BomTemplateType == eTemplateType.kDerivedDocumentsStructuredList)
            {
                bGroupByObject = false;   // do not sort by object, since the objects should keep in the sequence of the drawings
            }
            // All sorting strings must be built before the single quicksort call below. The method
            // ends at the first child that is not a detail drawing group or that has no drawing.
            // That leaves the children unsorted, although the strings of earlier children were
            // already rebuilt.
            for (int i = 0; i < childGroups.Count; i++)
            {
                BomLogicGroupDetailDrawing detGrp = childGroups[i] as BomLogicGroupDetailDrawing;
                if (detGrp != null && detGrp.DetailDrawing != null)
                {
                    // In the sections list each group stands for one detail object of a drawing,
                    // so the drawing's CurrentDetailIndex is set to that object before its sorting
                    // string is built. The cast expects every detail group under this template to
                    // be a BomLogicGroupDetailDrawingWithSections, which is the type
                    // createAllStructure creates for it.
                    if (BomModelExtractRepr.m_BomTemplateType == eTemplateType.kDerivedDocumentsSectionsList)
                    {
                        detGrp.DetailDrawing.CurrentDetailIndex = ((BomLogicGroupDetailDrawingWithSections)detGrp).CurrentDetailObjIndex;  // SortingIdSection
                    }
                    detGrp.DetailDrawing.BuildLexSortingString(bGroupByObject); 
                }
                else
                    return;
            }
            // Reached only when every child passed the check above. An empty child list also gets
            // here, with the range 0 to -1.
            BomUtils.QSortBomLogicGroupDetailDrawings(childGroups, 0, childGroups.Count - 1, bGroupByObject);
        }

        /// <summary>
        /// Make sums for each group of identical items.
        /// This is a '2 Level' Loop!
        /// </summary>
        public void cummulateIdenticalItems()
        {
            // Compares every pair of items once, so the work grows with the square of the item
            // count. The earliest item of each identical set survives and absorbs the later ones.
            // Example: in [A, B, A2] where A2 equals A, at i = 0 the pair j = 1 fails and j = 2
            // matches, so A absorbs A2 and the list becomes [A, B].
            for (int i = 0; i < childItems.Count - 1; i++)
            {
                // Both loop bounds read Count again on each pass, so a removal inside the inner
                // loop shrinks the range at once.
                for (int j = i + 1; j < childItems.Count; j++)
                {
                    BomLogicItem item1 = (BomLogicItem)this.childItems[i];
                    BomLogicItem item2 = (BomLogicItem)this.childItems[j];
                    if (itemsAreEqual(item1, item2))
                    {
                        // item1 takes over item2's data before item2 leaves the list. Removing
                        // first would lose the data of item2.
                        item1.cumulate(item2);
                        childItems.RemoveAt(j);
                        j--;   // the index goes back one step, and the new item at this position should be checked
                    }
                }
            }
        }
        /// <summary>
        /// Set the correct grouping members (lexiographical strings) for all items of this group according to the actual logic.
        /// 
        /// 
        /// </summary>
        public void setGroupingMembersForItems()
        {
            // Each item goes through the virtual setGroupingMembersForItem. The base version does
            // nothing, so only subclasses change grouping data.
            for (int i = 0; i < childItems.Count; i++)
            {
                BomLogicItem item = (BomLogicItem)childItems[i];
                // The ref argument is the local variable, not the list slot. A subclass that
                // assigns a new item to it does not change the list.
                setGroupingMembersForItem(ref item);
            }
        }

        /// <summary>
        /// Summs all group values from childGroups in the group data members.
        /// </summary>
        public void addGroupsValues()
        {
            // Each child calculates its own totals first, and calculateValues recurses into that
            // child's children, so one call on the root fills the whole tree. The sums are added
            // to whatever the fields already hold. Calling this twice on the same group counts
            // every child twice.
            for (int i = 0; i < childGroups.Count; i++)
            {
                BomLogicGroup group = (BomLogicGroup)childGroups[i];
                group.calculateValues();

                // A child's unit figures add to this group's unit figures and its total figures to
                // the total figures. The item-level mapping in addChildrenValues differs from
                // this.
                m_dfUnitWeight += group.m_dfUnitWeight;
                m_dfUnitExactWeight += group.m_dfUnitExactWeight;
                m_dfUnitPaint += group.m_dfUnitPaint;
                m_dfTotalWeight += group.m_dfTotalWeight;
                m_dfTotalExactWeight += group.m_dfTotalExactWeight;
                m_dfTotalPaint += group.m_dfTotalPaint;
                m_dfUnitPrice += group.m_dfUnitPrice;
                m_dfTotalPrice += group.m_dfTotalPrice;
                m_nUnitAmount += group.m_nUnitAmount;
                m_nTotalAmount += group.m_nTotalAmount;
                m_SLength += group.m_SLength;
                m_SArea += group.m_SArea;
                m_SSawLength += group.m_SSawLength;

                // Main-part counts pass up from every child except main-part groups whose
                // BomMainPart is marked as dummy. The cast relies on each kMainPart group being a
                // BomLogicGroupMp, and createGroup always creates that type for kMainPart.
                bool bAddMainpart = true;
                if (group.m_nType == LogicGroupType.kMainPart)
                    bAddMainpart = !((BomLogicGroupMp)group).MainPart.IsDummy;
                if (bAddMainpart)
                    m_mainAmount += group.m_mainAmount;

                // Bolt and grating connector counts are summed from every child, with no dummy
                // check.
                m_nAmountBolts += group.m_nAmountBolts;
                m_nAmountOfGratingConnectors += group.m_nAmountOfGratingConnectors;
            }
        }
        /// <summary>
        /// Calculates the values for child items, and then for child groups recursively.
        /// </summary>
        public void calculateValuesForItems()
        {
            // Child groups are finished first. Then this group computes quantities for all its
            // items, and only after that the item values.
            for (int i = 0; i < childGroups.Count; i++)
            {
                BomLogicGroup group = (BomLogicGroup)childGroups[i];
                group.calculateValuesForItems();
            }
            calculateQuantitiesForItems();
            for (int i = 0; i < childItems.Count; i++)
            {
                BomLogicItem item = (BomLogicItem)childItems[i];
                item.calculateValues();
            }
        }

        /// <summary>
        /// Returns an identification string of the item.
        /// Should be overridden to return proper position numbers.
        /// 
        /// The Position Numbers are not simply the NumP but a combination of NumP and right Assembly Number and so on...
        /// </summary>
        public virtual string getPositionNumberToTestIfEqual(BomLogicItem item)
        {
            // The base rule uses the item's NumP alone. itemsAreEqual uses this only when both
            // results are non-empty and the template is not kNormal.
            return item.m_myItem.NumP;
        }
        /// <summary>
        /// Returns an additional identification string (apart from the PositionNumber) of the item.
        /// Should be overridden to return proper position numbers.
        /// 
        /// 
        /// </summary>
        public virtual bool getAdditionalPositionNumberToTestIfEqual(BomLogicItem item, out string posNum)
        {
            // Returning false makes itemsAreEqual ignore posNum and decide on the position number
            // alone.
            posNum = "";
            return false;
        }
        /// <summary>
        /// Compares two items to see if they are identical.
        /// 
        /// </summary>
        public bool itemsAreEqual(BomLogicItem item1, BomLogicItem item2)
        {
            // Starts as not equal, so any path that finds no match returns false.
            bool bEqual = false;
            // Two bolts are equal when all eight listed properties match. Position numbers and
            // sorting strings play no part here. If only one of the two items is a bolt, the check
            // falls through to the later branches.
            if (item1.m_myItem.IsBolt && item2.m_myItem.IsBolt)
            {
                BomBoltItem bolt1 = (BomBoltItem)item1.m_myItem;
                BomBoltItem bolt2 = (BomBoltItem)item2.m_myItem;
                bEqual = bolt1.Name == bolt2.Name && bolt1.SetName == bolt2.SetName && bolt1.Standard == bolt2.Standard &&
               bolt1.Diameter == bolt2.Diameter && bolt1.BoltLength == bolt2.BoltLength && bolt1.MaterialName == bolt2.MaterialName &&
               bolt1.CoatingName == bolt2.CoatingName &&
               bolt1.AllSiteConnMPs == bolt2.AllSiteConnMPs;
            }
            else if (item1.m_myItem.IsConnectorPattern && item2.m_myItem.IsConnectorPattern)
            {
                // Two connector patterns are equal when name, standard key, diameter, radius, bolt
                // length and material all match.
                BomConnectorPatternItem conn1 = (BomConnectorPatternItem)item1.m_myItem;
                BomConnectorPatternItem conn2 = (BomConnectorPatternItem)item2.m_myItem;
                bEqual = conn1.Name == conn2.Name && conn1.StandardKey == conn2.StandardKey &&
                       conn1.Diameter == conn2.Diameter && conn1.Radius == conn2.Radius && conn1.BoltLength == conn2.BoltLength &&
                       conn1.MaterialName == conn2.MaterialName;
            }
            else
            {

                // Position-number rule. Example: both items have NumP "12" and no additional
                // number, so they are equal. With "12" and "13" they are not equal, and the
                // sorting strings are not read at all.
                string pos1 = getPositionNumberToTestIfEqual(item1);
                string pos2 = getPositionNumberToTestIfEqual(item2);

                if (pos1 != null && pos2 != null && pos1.Length > 0 && pos2.Length > 0 && BomModelExtractRepr.m_BomTemplateType != eTemplateType.kNormal)
                {
                    if (pos1.CompareTo(pos2) == 0)
                    {
                        string posAssem1;
                        string posAssem2;
                        // Only item1's return value decides whether the additional number counts.
                        // The second call is made only to read item2's number. When the number
                        // counts, both must be non-empty and equal, so two items that both lack
                        // one are then unequal.
                        bool bHasPosAssem = getAdditionalPositionNumberToTestIfEqual(item1, out posAssem1);
                        getAdditionalPositionNumberToTestIfEqual(item2, out posAssem2);
                        if (bHasPosAssem == false)
                            bEqual = true;
                        else if (posAssem1 != null && posAssem2 != null && posAssem1.Length > 0 && posAssem2.Length > 0 && posAssem1.CompareTo(posAssem2) == 0)
                            bEqual = true;
                    }
                }
                else
                {
                    // Fallback rule: compare the strLexSort arrays slot by slot, skipping each
                    // slot where either side is null. A single mismatch ends the loop with false.
                    // If no slot was compared at all, the result stays false. Example: ["A", null]
                    // against ["A", "X"] is equal, because only slot 0 is compared. The loop
                    // length comes from item1's array.
                    string[] lexSorting1 = item1.m_myItem.strLexSort;
                    string[] lexSorting2 = item2.m_myItem.strLexSort;
                    // A null array on either side leaves the items unequal.
                    if (lexSorting1 != null && lexSorting2 != null)
                    {
                        for (int i = 0; i < lexSorting1.Length; i++)
                        {
                            if (lexSorting1[i] != null && lexSorting2[i] != null)
                            {
                                if (lexSorting1[i] == lexSorting2[i])
                                    bEqual = true;
                                else
                                {
                                    bEqual = false;
                                    break;  // leave the loop
                                }
                            }
                        }
                    }
                }
            }
            return bEqual;
        }
        
        /// <summary>
        /// Method that utilizes getGroupingMember to fill up child groups with items with identical grouping member.
        /// </summary>
        public void groupIdenticalChildren()
        {
            // Children are processed first, so nested groups are complete before the parent works
            // on its own items.
            for (int i = 0; i < childGroups.Count; i++)
                ((BomLogicGroup)childGroups[i]).groupIdenticalChildren();
            // Unwanted items are removed before any grouping work. Grouping members are set before
            // identical items are merged. Sorting runs on the merged list, and createSubGroups
            // comes last, so it sees the final sorted items.
            removeUnnecessaryItems();
            setGroupingMembersForItems();
            cummulateIdenticalItems();
            sortItems();
            sortGroups();
            createSubGroups();
        }

        /// <summary>
        /// remove items within a group that are not to be output
        /// overwrite to implement suitable behaviour
        /// </summary>
        public virtual void removeUnnecessaryItems()
        {
            // check for compound beam behaviour: One Beam, then remove the compound Item
            Hashtable compoundBeamDict = new Hashtable();
            // Maps each compound beam id to its behavior text, built again on every call from the
            // global compound list. For a repeated id the first entry is kept. The null check
            // keeps Hashtable.Add from throwing on a duplicate key.
            foreach (BomCompoundBeamItem compoundBeam in BomModelExtractRepr.BomCompoundBeams)
            {
                if (compoundBeamDict[compoundBeam.Id] == null)
                    compoundBeamDict.Add(compoundBeam.Id, compoundBeam.behavior);
            }

            // Drops beam items that belong to a compound beam whose behavior is "OneBeam".
            // Non-beam items, beams without CompoundId and beams whose compound id is not in the
            // map all stay.
            for (int i = 0; i < childItems.Count; i++)
            {
                BomLogicItem item = (BomLogicItem)childItems[i];
                if (item.getType() == LogicItemType.kBeam)
                {
                    // The cast is backed by the kBeam type check just above.
                    BomLogicItemBeam beam = (BomLogicItemBeam)item;
                    if (!string.IsNullOrEmpty(beam.m_myItem.CompoundId))
                    {
                        string behaviour = (string)compoundBeamDict[beam.m_myItem.CompoundId];
                        if (behaviour != null && behaviour == "OneBeam")
                        {
                            childItems.RemoveAt(i);
                            // Steps back after RemoveAt, so the item that moved into slot i is
                            // checked as well.
                            i--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// part groups should be subgroubped: the sawing plans
        /// overwrite to implement suitable behaviour
        /// </summary>
        public virtual void createSubGroups()
        {
        }

        /// <summary>
        /// Specifies if an item is to be removed from the child item list.
        /// </summary>
        public virtual bool itemShouldBeRemoved(ref BomLogicItem item)
        {
            return false;
        }

        /// <summary>
        /// Set the correct grouping members (lexiographical strings) for the item according to the actual logic.
        /// </summary>
        public virtual void setGroupingMembersForItem(ref BomLogicItem item)
        {
        }

        /// <summary>
        /// Calculates quantities for all child items.
        /// </summary>
        public virtual void calculateQuantitiesForItems()
        {
            // Runs each item's calculateQuantities in list order. calculateValuesForItems calls
            // this before it computes any item values.
            for (int i = 0; i < childItems.Count; i++)
            {
                BomLogicItem item = (BomLogicItem)childItems[i];
                item.calculateQuantities();
            }
        }
        /// <summary>
        /// Summ all item values from childItems in the group values. Needs already calculated group values.
        /// </summary>
        public virtual void addChildrenValues()
        {
            // Item figures map onto the group one level up. The group's unit fields collect each
            // item's total fields, and the group's total fields collect each item's group fields.
            // As in addGroupsValues, the results are added to the current field values.
            for (int i = 0; i < childItems.Count; i++)
            {
                BomLogicItem item = (BomLogicItem)childItems[i];
                m_dfUnitWeight += item.m_dfTotalWeight;
                m_dfUnitExactWeight += item.m_dfTotalExactWeight;
                m_dfUnitPaint += item.m_dfTotalPaint;
                m_dfTotalWeight += item.m_dfGroupWeight;
                m_dfTotalExactWeight += item.m_dfGroupExactWeight;
                m_dfTotalPaint += item.m_dfGroupPaint;
                m_dfUnitPrice += item.m_dfTotalPrice;
                m_dfTotalPrice += item.m_dfGroupPrice;
                // m_nUnitAmount adds item quantities, and m_nTotalAmount adds group quantities.
                m_nUnitAmount += item.m_nQuantity;
                m_nTotalAmount += item.m_nGroupQuantity;
                m_SLength += item.m_GroupLength;
                m_SArea += item.m_GroupArea;
                m_SSawLength += item.m_GroupSawLength;
                // Per-item counts are multiplied by the group quantity. Example: an item with 4
                // bolts and m_nGroupQuantity 3 adds 12 to m_nAmountBolts. The grating connector
                // count is built the same way.
                m_nAmountBolts += item.m_myItem.totalNumberOfBolts * item.m_nGroupQuantity;
                m_nAmountOfGratingConnectors += item.m_myItem.totalNumberOfGratingConnectors * item.m_nGroupQuantity;
            }
        }
        /// <summary>
        /// Calculates the values of this group from the values of child items and groups, recursively.
        /// </summary>
        public virtual void calculateValues()
        {
            // Child groups are summed before this group's own items. Both steps only add, so the
            // order does not change the totals, but the whole call must run only once per group.
            addGroupsValues();
            addChildrenValues();
        }

        /// <summary>
        /// Writes the group tag, and its attributes including the quantities.
        /// </summary>
        public virtual void writeGroupAttributes(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            // writeXml has already opened the group's element, so these values become its first
            // child elements. The same class name fills all four of these elements.
            writer.WriteElementString("MName", m_strClassName);
            writer.WriteElementString("MGroup", m_strClassName);
            writer.WriteElementString("MClass", m_strClassName);
            writer.WriteElementString("MTOC", m_strClassName);
            writer.WriteElementString("MUnitWeight", XmlConvert.ToString(m_dfUnitWeight));
            writer.WriteElementString("MUnitExactWeight", XmlConvert.ToString(m_dfUnitExactWeight));
            writer.WriteElementString("MTotalWeight", XmlConvert.ToString(m_dfTotalWeight)); 
            writer.WriteElementString("MTotalExactWeight", XmlConvert.ToString(m_dfTotalExactWeight));

            // Paint figures are left out for the plain bolt, anchor and connector pattern
            // categories. The summary variants of those categories still write them.
            if (m_nType != LogicGroupType.kCategAllBolts && m_nType != LogicGroupType.kCategAllAnchors && m_nType != LogicGroupType.kCategAllConnectorPatterns)
            {
                writer.WriteElementString("MUnitPaint", XmlConvert.ToString(m_dfUnitPaint));
                writer.WriteElementString("MTotalPaint", XmlConvert.ToString(m_dfTotalPaint));
            }
            // Weights and paint use XmlConvert, which does not depend on culture. Amounts and
            // prices use ToString, which for the double prices follows the current culture's
            // number format.
            writer.WriteElementString("MUnitAmount", m_nUnitAmount.ToString());
            writer.WriteElementString("MTotalAmount", m_nTotalAmount.ToString());
            writer.WriteElementString("MUnitPrice", m_dfUnitPrice.ToString());
            writer.WriteElementString("MTotalPrice", m_dfTotalPrice.ToString());
            writer.WriteElementString("MTotalBoltsAmount", m_nAmountBolts.ToString());
            writer.WriteElementString("MGratingConnectorTotalAmount", m_nAmountOfGratingConnectors.ToString());
        }
        
        /// <summary>
        /// Use if group is not a mgroup.
        /// </summary>
        public virtual void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            // A group with no items and no child groups is left out entirely. The root is the
            // exception: its element is written even when it is empty.
            if (m_nType != LogicGroupType.kTopGroup && childGroups.Count == 0 && childItems.Count == 0)
                return;

            // The element name comes from m_strNameForXml. The class-name elements written inside
            // it come from m_strClassName.
            writer.WriteStartElement(m_strNameForXml);
            writeGroupAttributes(ref writer, ref ParentInfo);

            // Items come before child groups inside the element. Each visible item gets its own
            // item element around item.writeXml. Items marked bHideFromOutput are skipped here,
            // but they still count in the group totals, which were summed without this check.
            for (int i = 0; i < childItems.Count; i++)
            {
                BomLogicItem item = (BomLogicItem)childItems[i];
                if (!item.m_myItem.bHideFromOutput)
                {
                    writer.WriteStartElement("item");
                    item.writeXml(ref writer, ref ParentInfo);
                    writer.WriteEndElement();
                }
            }

            // Each child applies its own empty check, so an empty subgroup disappears without
            // affecting its siblings.
            for (int i = 0; i < childGroups.Count; i++)
            {
                BomLogicGroup group = (BomLogicGroup)childGroups[i];
                group.writeXml(ref writer, ref ParentInfo);
            }

            // Closes the element opened above. An override that writes extra elements has to keep
            // this start/end pairing balanced.
            writer.WriteEndElement();   // if not mgroup
        }

        /// <summary>
        /// Writes the group attributes to the dstv string.
        /// </summary>
        /// <param name="writer">A string into the data written.</param>
        public virtual void writeGroupAttributesDstv(ref string writer, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
        }
        /// <summary>
        /// Writes the values in a dstv string on base of the information in the group members.
        /// </summary>
        /// <param name="writer"></param>
        public virtual void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
        {
            // Uses the same empty-group rule as writeXml.
            if (m_nType != LogicGroupType.kTopGroup && childGroups.Count == 0 && childItems.Count == 0)
                return;

            // The base attribute writer appends nothing, and this method does not visit items, so
            // only overriding subclasses produce DSTV text. Every child group receives the same
            // parentAttrs, unchanged.
            writeGroupAttributesDstv(ref writer, ref bomUnits, ref _dstvTemplate);

            for (int i = 0; i < childGroups.Count; i++)
            {
                BomLogicGroup group = (BomLogicGroup)childGroups[i];
                group.writeDstv(ref writer, parentAttrs, ref bomUnits, ref _dstvTemplate);
            }
        }
        /// <summary>
        /// Evaluates the tokens in the attributes of items based on replacement list.
        /// </summary>
        public virtual void evaluateTokens(string[] mappingList, ref BomUnits bomUnits)
        {
            // A null mapping list skips this whole subtree. Otherwise items are handled before
            // child groups, and each child group applies the same list recursively.
            if (mappingList == null)
                return;
            for (int i = 0; i < childItems.Count; i++)
            {
                BomLogicItem item = (BomLogicItem)childItems[i];
                item.evaluateTokens(mappingList, ref bomUnits);
            }
            for (int i = 0; i < childGroups.Count; i++)
            {
                BomLogicGroup group = (BomLogicGroup)childGroups[i];
                group.evaluateTokens(mappingList, ref bomUnits);
            }
        }

        /// <summary>
        /// A creator method to make initializing groups easier and for centralising the
        /// number of groups.
        /// </summary>
        public static BomLogicGroup createGroup(LogicGroupType nGroupType)
        {
            // Maps each group type to its subclass and passes the type on, so the base constructor
            // sets the names. Several category types share one subclass; e.g. every plain category
            // except bolts and anchors uses BomLogicGroupAllCategory. A type that is not listed
            // returns null, and createAllStructure casts the results directly.
            BomLogicGroup group;
            switch (nGroupType)
            {
                case LogicGroupType.kTopGroup:
                    group = new BomLogicGroupTop(nGroupType);
                    break;
                case LogicGroupType.kCategAll:
                    group = new BomLogicGroupAllCategoryGlobal(nGroupType);
                    break;
                case LogicGroupType.kCategAllBeams:
                case LogicGroupType.kCategAllBentBeams:
                case LogicGroupType.kCategAllCompoundBeams:
                case LogicGroupType.kCategAllPlates:
                case LogicGroupType.kCategAllFoldedElements:
                case LogicGroupType.kCategAllGratings:
                case LogicGroupType.kCategAllConcreteBeams:
                case LogicGroupType.kCategAllConcreteBeamsBent:
                case LogicGroupType.kCategAllTimberBeams:
                case LogicGroupType.kCategAllWalls:
                case LogicGroupType.kCategAllSlabs:
                case LogicGroupType.kCategAllFootingsIsolated:
                case LogicGroupType.kCategAllArticles:
                case LogicGroupType.kCategAllConnectorPatterns:
                case LogicGroupType.kCategAllObjectsCustom:
                    group = new BomLogicGroupAllCategory(nGroupType);
                    break;
                // Plain bolt and anchor categories get their own category subclass.
                case LogicGroupType.kCategAllBolts:
                case LogicGroupType.kCategAllAnchors:
                    group = new BomLogicGroupAllCategoryBolts(nGroupType);
                    break;
                case LogicGroupType.kAssembly:
                    group = new BomLogicGroupAssembly(nGroupType);
                    break;
                case LogicGroupType.kMainPart:
                    group = new BomLogicGroupMp(nGroupType);
                    break;
                case LogicGroupType.kCategAllWithSummaryBeams:
                case LogicGroupType.kCategAllWithSummaryBentBeams:
                case LogicGroupType.kCategAllWithSummaryCompoundBeams:
                case LogicGroupType.kCategAllWithSummaryPlates:
                case LogicGroupType.kCategAllWithSummaryGratings:
                case LogicGroupType.kCategAllWithSummaryConcreteBeams:
                case LogicGroupType.kCategAllWithSummaryConcreteBeamsBent:
                case LogicGroupType.kCategAllWithSummaryTimberBeams:
                case LogicGroupType.kCategAllWithSummaryWalls:
                case LogicGroupType.kCategAllWithSummarySlabs:
                case LogicGroupType.kCategAllWithSummaryFootingsIsolated:
                case LogicGroupType.kCategAllWithSummaryBolts:
                case LogicGroupType.kCategAllWithSummaryAnchors:
                case LogicGroupType.kCategAllWithSummaryArticles:
                case LogicGroupType.kCategAllWithSummaryConnectors:
                    group = new BomLogicGroupAllCategoryWithSummary(nGroupType);
                    break;
                // The summary DSTV root and its beam, plate and grating variants each get a
                // dedicated subclass.
                case LogicGroupType.kCategAllWithSummaryDstv:
                    group = new BomLogicGroupAllCategoryWithSummaryDstv(nGroupType);
                    break;
                case LogicGroupType.kCategAllWithSummaryDstvBeam:
                    group = new BomLogicGroupAllCategoryWithSummaryDstvBeam(nGroupType);
                    break;
                case LogicGroupType.kCategAllWithSummaryDstvPlate:
                    group = new BomLogicGroupAllCategoryWithSummaryDstvPlate(nGroupType);
                    break;
                case LogicGroupType.kCategAllWithSummaryDstvGrating:
                    group = new BomLogicGroupAllCategoryWithSummaryDstvGrating(nGroupType);
                    break;
                case LogicGroupType.kCategCompoundBeam:
                    group = new BomLogicGroupCompoundBeam(nGroupType);
                    break;
                // Each drawing-related type maps to its own subclass. sortGroups and
                // createAllStructure cast to these exact types.
                case LogicGroupType.kCategDetailDrawing:
                    group = new BomLogicGroupDetailDrawing(nGroupType);
                    break;
                case LogicGroupType.kCategDetailDrawingWithMGroup:
                    group = new BomLogicGroupDetailDrawingWithMGroup(nGroupType);
                    break;
                case LogicGroupType.kCategDetailDrawingWithSections:
                    group = new BomLogicGroupDetailDrawingWithSections(nGroupType);
                    break;
                case LogicGroupType.kCategAllDetails:
                    group = new BomLogicGroupAllDetails(nGroupType);
                    break;
                case LogicGroupType.kCategDetailDrawingsForObject:
                    group = new BomLogicGroupDetailDrawingsForObject(nGroupType);
                    break;
                default:
                    group = null;
                    break;
            }
            return group;
        }

        /// <summary>
        /// Creates a full structure based on the choosen template.
        /// </summary>
        /// <param name="nBomTemplateType"></param>
        /// <returns></returns>
        public static BomLogicGroupTop createAllStructure(eTemplateType nBomTemplateType)
        {
            // The root is always created. A template not handled below returns it with no
            // children.
            BomLogicGroupTop topGroup = (BomLogicGroupTop)createGroup(LogicGroupType.kTopGroup);

            switch (nBomTemplateType)
            {
                case eTemplateType.kNormal:             // BomLogicGroupAllCategory
                    {
                        // One custom group holds every object kind as a flat item list. The order
                        // of the AddItems calls below gives the starting item order.
                        BomLogicGroup group = createGroup(LogicGroupType.kCategAllObjectsCustom);

                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomBeams));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomBentBeams));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomCompoundBeams));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomPlates));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomGratings));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomConcreteBeams));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomConcreteBeamsBent));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomTimberBeams));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomWalls));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomSlabs));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomFootingsIsolated));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomBolts));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomBoltsSite));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomAnchors));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomAnchorsSite));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomConnectors));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomArticles));
                        topGroup.AddSubGroup(group);
                        break;
                    }
                case eTemplateType.kDstv:               // BomLogicGroupAllCategoryDstv
                    {
                        // fill all items (including bolts) in one place, since order doesn't matter
                        ArrayList allItems = new ArrayList();
                        // DSTV layout: assemblies hold main-part groups, which in turn hold the
                        // items of their main part. Only beams, bent and compound beams, plates,
                        // gratings, bolts, anchors, articles and connectors are collected here.
                        allItems.AddRange(BomModelExtractRepr.BomBeams);
                        allItems.AddRange(BomModelExtractRepr.BomBentBeams);
                        allItems.AddRange(BomModelExtractRepr.BomCompoundBeams);
                        allItems.AddRange(BomModelExtractRepr.BomPlates);
                        allItems.AddRange(BomModelExtractRepr.BomGratings);
                        allItems.AddRange(BomModelExtractRepr.BomBolts);
                        allItems.AddRange(BomModelExtractRepr.BomBoltsSite);
                        allItems.AddRange(BomModelExtractRepr.BomAnchors);
                        allItems.AddRange(BomModelExtractRepr.BomAnchorsSite);
                        allItems.AddRange(BomModelExtractRepr.BomArticles);
                        allItems.AddRange(BomModelExtractRepr.BomConnectors);

                        // With no assemblies the root stays empty.
                        if (BomModelExtractRepr.Assemblies.Length > 0)
                        {
                            // The do/while puts an assembly with an empty name last. If
                            // Assemblies[0] has a name, one pass covers all entries. If its name
                            // is empty, the first pass covers indices 1 to N-1, and then
                            // startIndex 0 and endIndex 1 give a second pass over index 0 alone.
                            // Example: names ["", "A", "B"] give assembly groups in the order A,
                            // B, then the unnamed one.
                            bool bNecessaryLoopDone = false;
                            int startIndex = 0;
                            int endIndex = BomModelExtractRepr.Assemblies.Length;

                            bool isNameEmpty = string.IsNullOrEmpty(BomModelExtractRepr.Assemblies[0].Name);
                            if (isNameEmpty)
                            {
                                startIndex = 1;
                            }
                            else
                            {
                                bNecessaryLoopDone = true;
                            }

                            do
                            {
                                // True only on that second pass, or on the single pass of a
                                // one-assembly model. Either way the loop ends after this pass.
                                if (startIndex == 0 && endIndex == 1)
                                    bNecessaryLoopDone = true;

                                for (int i = startIndex; i < endIndex; i++)
                                {
                                    BomAssembly assembly = BomModelExtractRepr.Assemblies[i];

                                    BomLogicGroupAssembly group = (BomLogicGroupAssembly)createGroup(LogicGroupType.kAssembly);
                                    group.AssemblyName = assembly.Name;
                                    group.bGetSetXslContainsSingleparts = assembly.bXslContainsSingleparts;

                                    // Main parts are matched to the assembly by name. Each match
                                    // becomes a main-part group that copies the main part's
                                    // identity fields and its quantity.
                                    for (int j = 0; j < BomModelExtractRepr.MainParts.Length; j++)
                                    {
                                        BomMainPart mainPart = BomModelExtractRepr.MainParts[j];
                                        if (mainPart.AssemblyName == assembly.Name)
                                        {
                                            BomLogicGroupMp group2 = (BomLogicGroupMp)createGroup(LogicGroupType.kMainPart);
                                            group2.BasePart = mainPart.BasePart;
                                            group2.BasePartName = mainPart.BasePartName;
                                            group2.Id = mainPart.Id;
                                            group2.Num = mainPart.Num;
                                            group2.NCFile = mainPart.NCFile;
                                            group2.Assembly = assembly.Name;
                                            group2.Quantity = mainPart.XQuantity;
                                            // The main part whose BasePart is "OrphanNodes" gets
                                            // the name "Unconnected parts" and quantity 1. Num
                                            // "60000" is written both to the group and to the
                                            // model BomMainPart, so later code that reads that
                                            // main part sees the changed number.
                                            if (mainPart.BasePart == "OrphanNodes")
                                            {
                                                mainPart.Num = "60000";   // to have all unconnected parts behind the parts list has been executed
                                                group2.BasePartName = "Unconnected parts";
                                                group2.Num = "60000";
                                                group2.Quantity = 1;
                                            }

                                            group2.MainPart = mainPart;
                                            // Every collected item is scanned for each main part.
                                            // An item joins this group when its MainPartId equals
                                            // the group's BasePart. For a main-part item, the
                                            // group's NCFile is written onto the model item
                                            // itself.
                                            foreach (BomItem item in allItems)
                                            {
                                                if (group2.BasePart == item.MainPartId)
                                                {
                                                    if (item.IsMainPart)
                                                        item.NCFile = group2.NCFile;
                                                    group2.AddItem(BomLogicItem.createLogicItem(item));
                                                }
                                            }
                                            group.AddSubGroup(group2);
                                        }
                                    }
                                    // When the model has no main parts, each assembly gets one
                                    // "Unconnected parts" group. It is built on a new BomMainPart
                                    // and holds logic items for every collected item. With several
                                    // assemblies, each of these groups gets its own logic items
                                    // for the same model objects.
                                    if (BomModelExtractRepr.MainParts.Length == 0)
                                    {
                                        BomLogicGroupMp group2 = (BomLogicGroupMp)createGroup(LogicGroupType.kMainPart);
                                        BomMainPart mainPart = new BomMainPart("");
                                        mainPart.Num = "60000";   // to have all unconnected parts behind the parts list has been executed
                                        group2.MainPart = mainPart;
                                        group2.BasePartName = "Unconnected parts";
                                        group2.Num = "60000";   // to have all unconnected parts behind the parts list has been executed
                                        group2.Quantity = 1;
                                        foreach (BomItem item in allItems)
                                        {
                                            group2.AddItem(BomLogicItem.createLogicItem(item));
                                        }
                                        group.AddSubGroup(group2);
                                    }
                                    // Each assembly group joins the root even if no main part
                                    // matched it. writeXml later leaves it out when it is empty.
                                    topGroup.AddSubGroup(group);
                                }
                                // Sets up the optional second pass, which covers only index 0.
                                startIndex = 0;
                                endIndex = 1;
                            } while (!bNecessaryLoopDone);
                        }
                        break;
                    }
                case eTemplateType.kGeneralList:        // BomLogicGroupAllCategoryGlobal
                case eTemplateType.kGeneralPartsList:   // BomLogicGroupAllCategoryGlobal
                    {
                        // Both general lists put every item into one global group.
                        // GroupByMainPartNumber is true only for kGeneralPartsList.
                        // GroupBySinglePartNumber is true when the first single-part sort key is
                        // "INum"; an empty sort key list leaves it false.
                        BomLogicGroup group = createGroup(LogicGroupType.kCategAll);
                        bool bSingle = false;
                        if (BomItem.SPSorting.Sort.Length > 0 && BomItem.SPSorting.Sort[0] == "INum") bSingle = true;
                        ((BomLogicGroupAllCategoryGlobal)group).GroupByMainPartNumber = eTemplateType.kGeneralPartsList == nBomTemplateType ? true : false;
                        ((BomLogicGroupAllCategoryGlobal)group).GroupBySinglePartNumber = bSingle; 
                       
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomBeams));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomBentBeams));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomCompoundBeams));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomPlates));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomGratings));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomConcreteBeams));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomConcreteBeamsBent));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomTimberBeams));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomWalls));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomSlabs));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomFootingsIsolated));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomBolts));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomBoltsSite));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomAnchors));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomAnchorsSite));
                        group.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomArticles));
                        topGroup.AddSubGroup(group);
                        break;
                    }
                case eTemplateType.kPartsList:          // BomLogicGroupAllCategory
                case eTemplateType.kTypesList:          // BomLogicGroupAllCategory
                    {
                        // remove unfolded elements
                        BomItem[] arrBeams;
                        BomItem[] arrPlates;
                        BomItem[] arrFolded;
                        // Beams, plates and folded elements come from the three arrays returned
                        // here rather than from the full model lists. The beam group also takes
                        // all compound beams.
                        BomModelExtractRepr.getUnfoldedElements(out arrBeams, out arrPlates, out arrFolded);

                        // One category group per object kind, in this fixed order under the root.
                        // Each group is added even when it is empty, and writeXml leaves empty
                        // ones out.
                        BomLogicGroup groupBeams = createGroup(LogicGroupType.kCategAllBeams);
                        groupBeams.AddItems(BomLogicItem.createLogicItems(arrBeams));
                        groupBeams.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomCompoundBeams));
                        topGroup.AddSubGroup(groupBeams);

                        BomLogicGroup groupBentBeams = createGroup(LogicGroupType.kCategAllBentBeams);
                        groupBentBeams.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomBentBeams));
                        topGroup.AddSubGroup(groupBentBeams);

                        BomLogicGroup groupPlates = createGroup(LogicGroupType.kCategAllPlates);
                        groupPlates.AddItems(BomLogicItem.createLogicItems(arrPlates));
                        topGroup.AddSubGroup(groupPlates);

                        BomLogicGroup groupFolded = createGroup(LogicGroupType.kCategAllFoldedElements);
                        groupFolded.AddItems(BomLogicItem.createLogicItems(arrFolded));
                        topGroup.AddSubGroup(groupFolded);

                        BomLogicGroup groupGratings = createGroup(LogicGroupType.kCategAllGratings);
                        groupGratings.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomGratings));
                        topGroup.AddSubGroup(groupGratings);

                        BomLogicGroup groupConcreteBeams = createGroup(LogicGroupType.kCategAllConcreteBeams);
                        groupConcreteBeams.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomConcreteBeams));
                        topGroup.AddSubGroup(groupConcreteBeams);

                        BomLogicGroup groupConcreteBeamsBent = createGroup(LogicGroupType.kCategAllConcreteBeamsBent);
                        groupConcreteBeamsBent.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomConcreteBeamsBent));
                        topGroup.AddSubGroup(groupConcreteBeamsBent);

                        BomLogicGroup groupTimberBeams = createGroup(LogicGroupType.kCategAllTimberBeams);
                        groupTimberBeams.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomTimberBeams));
                        topGroup.AddSubGroup(groupTimberBeams);

                        BomLogicGroup groupWalls = createGroup(LogicGroupType.kCategAllWalls);
                        groupWalls.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomWalls));
                        topGroup.AddSubGroup(groupWalls);

                        BomLogicGroup groupSlabs = createGroup(LogicGroupType.kCategAllSlabs);
                        groupSlabs.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomSlabs));
                        topGroup.AddSubGroup(groupSlabs);

                        BomLogicGroup groupFooting = createGroup(LogicGroupType.kCategAllFootingsIsolated);
                        groupFooting.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomFootingsIsolated));
                        topGroup.AddSubGroup(groupFooting);

                        // Both bolt lists share one bolt category. Anchors below work the same
                        // way.
                        BomLogicGroup groupBolts = createGroup(LogicGroupType.kCategAllBolts);
                        groupBolts.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomBolts));
                        groupBolts.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomBoltsSite));
                        topGroup.AddSubGroup(groupBolts);

                        BomLogicGroup groupAnchors = createGroup(LogicGroupType.kCategAllAnchors);
                        groupAnchors.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomAnchors));
                        groupAnchors.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomAnchorsSite));
                        topGroup.AddSubGroup(groupAnchors);

                        BomLogicGroup groupConnector = createGroup(LogicGroupType.kCategAllConnectorPatterns);
                        groupConnector.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomConnectors));
                        topGroup.AddSubGroup(groupConnector);

                        BomLogicGroup groupArticles = createGroup(LogicGroupType.kCategAllArticles);
                        groupArticles.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomArticles));
                        topGroup.AddSubGroup(groupArticles);

                        break;
                    }
                case eTemplateType.kStructuredList:     // BomLogicGroupAllCategory
                case eTemplateType.kMainPartsList:
                    {
                        // fill all items (including bolts) in one place, since order doesn't matter
                        ArrayList allItems = new ArrayList();
                        // Structured and main-part lists build the same assembly and main-part
                        // tree as the DSTV case, but they collect every object kind and filter
                        // bolts. No "Unconnected parts" group is created when the model has no
                        // main parts.
                        allItems.AddRange(BomModelExtractRepr.BomBeams);
                        allItems.AddRange(BomModelExtractRepr.BomBentBeams);
                        allItems.AddRange(BomModelExtractRepr.BomCompoundBeams);
                        allItems.AddRange(BomModelExtractRepr.BomPlates);
                        allItems.AddRange(BomModelExtractRepr.BomGratings);
                        allItems.AddRange(BomModelExtractRepr.BomConcreteBeams);
                        allItems.AddRange(BomModelExtractRepr.BomConcreteBeamsBent);
                        allItems.AddRange(BomModelExtractRepr.BomTimberBeams);
                        allItems.AddRange(BomModelExtractRepr.BomWalls);
                        allItems.AddRange(BomModelExtractRepr.BomSlabs);
                        allItems.AddRange(BomModelExtractRepr.BomFootingsIsolated);
                        allItems.AddRange(BomModelExtractRepr.BomBolts);
                        allItems.AddRange(BomModelExtractRepr.BomBoltsSite);
                        allItems.AddRange(BomModelExtractRepr.BomAnchors);
                        allItems.AddRange(BomModelExtractRepr.BomAnchorsSite);
                        allItems.AddRange(BomModelExtractRepr.BomArticles);
                        allItems.AddRange(BomModelExtractRepr.BomConnectors);

                        if (BomModelExtractRepr.Assemblies.Length > 0)
                        {
                            // Same two-pass order as the DSTV case: a leading unnamed assembly is
                            // handled after all the others.
                            bool bNecessaryLoopDone = false;
                            int startIndex = 0;
                            int endIndex = BomModelExtractRepr.Assemblies.Length;

                            bool isNameEmpty = string.IsNullOrEmpty(BomModelExtractRepr.Assemblies[0].Name);
                            if (isNameEmpty)
                            {
                                startIndex = 1;
                            }
                            else
                            {
                                bNecessaryLoopDone = true;
                            }

                            do
                            {
                                if (startIndex == 0 && endIndex == 1)
                                    bNecessaryLoopDone = true;

                                for (int i = startIndex; i < endIndex; i++)
                                {
                                    BomAssembly assembly = BomModelExtractRepr.Assemblies[i];

                                    BomLogicGroupAssembly group = (BomLogicGroupAssembly)createGroup(LogicGroupType.kAssembly);
                                    group.AssemblyName = assembly.Name;
                                    group.bGetSetXslContainsSingleparts = assembly.bXslContainsSingleparts;

                                    for (int j = 0; j < BomModelExtractRepr.MainParts.Length; j++)
                                    {
                                        BomMainPart mainPart = (BomMainPart)BomModelExtractRepr.MainParts[j];
                                        if (mainPart.AssemblyName == assembly.Name)
                                        {
                                            BomLogicGroupMp group2 = (BomLogicGroupMp)createGroup(LogicGroupType.kMainPart);
                                            group2.BasePart = mainPart.BasePart;
                                            group2.BasePartName = mainPart.BasePartName;
                                            group2.Id = mainPart.Id;
                                            group2.Num = mainPart.Num;
                                            group2.NCFile = mainPart.NCFile;
                                            group2.Assembly = assembly.Name;
                                            group2.Quantity = mainPart.XQuantity;

                                            group2.MainPart = mainPart;
                                            foreach (BomItem item in allItems)
                                            {

                                                // A bolt with a first-connected-object id joins this
                                                // group only if the main part's equal-part ids
                                                // contain that id. A bolt whose MainPartId matches
                                                // several main parts therefore lands only with its
                                                // first connected object. For the "OrphanNodes" main
                                                // part, and for all other items, the MainPartId
                                                // match alone decides.
                                                if (group2.BasePart == item.MainPartId)
                                                {
                                                    // OnSite Bolts are for MainParts a member of their firstconnectedobject
                                                    // if the id of the MainPart is not equal to the firstconnid of the bolt
                                                    // then the bolt should not be added to the MainPart
                                                    if (item.IsBolt && !string.IsNullOrEmpty(((BomBoltItem)item).FirstConnObjId) &&
                                                        !("OrphanNodes" == group2.BasePart))
                                                    {
                                                        if (group2.MainPart.m_strEqualPartIDs.Contains(((BomBoltItem)item).FirstConnObjId))
                                                            group2.AddItem(BomLogicItem.createLogicItem(item));
                                                    }
                                                    else
                                                    {
                                                        // The main-part item takes over the group's NCFile
                                                        // on the model object before its logic item is
                                                        // created.
                                                        if (item.IsMainPart)
                                                            item.NCFile = group2.NCFile;
                                                        group2.AddItem(BomLogicItem.createLogicItem(item));
                                                    }
                                                }
                                            }
                                            // The main-part group joins its assembly whether or
                                            // not any item matched it.
                                            group.AddSubGroup(group2);
                                        }
                                    }
                                    topGroup.AddSubGroup(group);
                                }
                                startIndex = 0;
                                endIndex = 1;
                            } while (!bNecessaryLoopDone);
                        }
                        break;
                    }
                case eTemplateType.kSummaryList:        // BomLogicGroupAllCategoryWithSummary
                case eTemplateType.kSummaryTypesList:   // BomLogicGroupAllCategoryWithSummary
                    {
                        // ordering done in Exposed logic!!
                        BomLogicGroup groupBeams = createGroup(LogicGroupType.kCategAllWithSummaryBeams);
                        // Summary lists put beams, compound beams and bent beams into one beam
                        // group. Every other kind gets its own summary category, with both bolt
                        // lists in one group and both anchor lists in another.
                        groupBeams.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomBeams));
                        groupBeams.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomCompoundBeams));
                        groupBeams.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomBentBeams));
                        topGroup.AddSubGroup(groupBeams);

                        BomLogicGroup groupPlates = createGroup(LogicGroupType.kCategAllWithSummaryPlates);
                        groupPlates.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomPlates));
                        topGroup.AddSubGroup(groupPlates);

                        BomLogicGroup groupGratings = createGroup(LogicGroupType.kCategAllWithSummaryGratings);
                        groupGratings.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomGratings));
                        topGroup.AddSubGroup(groupGratings);

                        BomLogicGroup groupArticles = createGroup(LogicGroupType.kCategAllWithSummaryArticles);
                        groupArticles.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomArticles));
                        topGroup.AddSubGroup(groupArticles);

                        BomLogicGroup groupConcreteBeams = createGroup(LogicGroupType.kCategAllWithSummaryConcreteBeams);
                        groupConcreteBeams.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomConcreteBeams));
                        topGroup.AddSubGroup(groupConcreteBeams);

                        BomLogicGroup groupConcreteBeamsBent = createGroup(LogicGroupType.kCategAllWithSummaryConcreteBeamsBent);
                        groupConcreteBeamsBent.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomConcreteBeamsBent));
                        topGroup.AddSubGroup(groupConcreteBeamsBent);

                        BomLogicGroup groupTimberBeams = createGroup(LogicGroupType.kCategAllWithSummaryTimberBeams);
                        groupTimberBeams.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomTimberBeams));
                        topGroup.AddSubGroup(groupTimberBeams);

                        BomLogicGroup groupWalls = createGroup(LogicGroupType.kCategAllWithSummaryWalls);
                        groupWalls.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomWalls));
                        topGroup.AddSubGroup(groupWalls);

                        BomLogicGroup groupSlabs = createGroup(LogicGroupType.kCategAllWithSummarySlabs);
                        groupSlabs.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomSlabs));
                        topGroup.AddSubGroup(groupSlabs);

                        BomLogicGroup groupFoundationsIsolated = createGroup(LogicGroupType.kCategAllWithSummaryFootingsIsolated);
                        groupFoundationsIsolated.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomFootingsIsolated));
                        topGroup.AddSubGroup(groupFoundationsIsolated);

                        BomLogicGroup groupBolts = createGroup(LogicGroupType.kCategAllWithSummaryBolts);
                        groupBolts.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomBolts));
                        groupBolts.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomBoltsSite));
                        topGroup.AddSubGroup(groupBolts);

                        BomLogicGroup groupAnchors = createGroup(LogicGroupType.kCategAllWithSummaryAnchors);
                        groupAnchors.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomAnchors));
                        groupAnchors.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomAnchorsSite));
                        topGroup.AddSubGroup(groupAnchors);

                        BomLogicGroup groupConnectors = createGroup(LogicGroupType.kCategAllWithSummaryConnectors);
                        groupConnectors.AddItems(BomLogicItem.createLogicItems(BomModelExtractRepr.BomConnectors));
                        topGroup.AddSubGroup(groupConnectors);

                        break;
                    }
                case eTemplateType.kCompoundBeamsList:   // BomLogicGroupCompoundBeam
                    {
                        // One group per compound beam whose behavior is not "Separated", with the
                        // class name set to the compound's name.
                        foreach (BomCompoundBeamItem compoundBeam in BomModelExtractRepr.BomCompoundBeams)
                        {
                            if (compoundBeam.behavior == "Separated") continue;
                            BomLogicGroupCompoundBeam group = (BomLogicGroupCompoundBeam)createGroup(LogicGroupType.kCategCompoundBeam);
                            group.setNameForClass(compoundBeam.Name);
                            group.CompoundBeam = compoundBeam;
                            // Every compound scans all beams. Each beam whose CompoundId matches
                            // first gets the compound's bHideFromOutput copied onto the model
                            // object, so writeXml hides these beams whenever the compound is
                            // hidden.
                            foreach (BomBeamItem beam in BomModelExtractRepr.BomBeams)
                            {
                                if (!string.IsNullOrEmpty(beam.CompoundId) && beam.CompoundId == compoundBeam.Id)
                                {
                                    beam.bHideFromOutput = compoundBeam.bHideFromOutput;
                                    group.AddItem(BomLogicItem.createLogicItem(beam));
                                }
                            }
                            topGroup.AddSubGroup(group);
                        }
                        break;
                    }
                case eTemplateType.kDerivedDocumentsList:   // BomLogicGroupDetailDrawing
                    {
                        // One drawing group per detail drawing whose numeric DrawingType is a
                        // main-part, single-part or overview drawing and whose kind IsItemPresent
                        // reports. DrawingType is read with Int32.Parse, which throws
                        // FormatException for non-numeric text.
                        bool bAddMP = BomModelExtractRepr.IsItemPresent(eSteelObjects.kMainPartObject);
                        bool bAddSP = BomModelExtractRepr.IsItemPresent(eSteelObjects.kSinglePartObject);
                        bool bAddOverview = BomModelExtractRepr.IsItemPresent(eSteelObjects.kOverviewObject);
                        foreach (BomDetailDrawing group in BomModelExtractRepr.DetailDrawings)
                        {
                            if ((Int32.Parse(group.DrawingType) == (int)eDrawingType.kMainPart && bAddMP != false) ||
                                (Int32.Parse(group.DrawingType) == (int)eDrawingType.kSinglepart && bAddSP != false) ||
                                (Int32.Parse(group.DrawingType) == (int)eDrawingType.kOverview && bAddOverview != false))
                            {
                                // Each drawing group holds exactly one item, built from the
                                // drawing itself.
                                BomLogicGroupDetailDrawing detGrp = (BomLogicGroupDetailDrawing)createGroup(LogicGroupType.kCategDetailDrawing);
                                detGrp.DetailDrawing = group;
                                detGrp.AddItem(BomLogicItem.createLogicItem(group));
                                topGroup.AddSubGroup(detGrp);
                            }
                        }
                        break;
                    }
                case eTemplateType.kDerivedDocumentsSectionsList:   // BomLogicGroupDetailDrawingWithSections
                    {
                        // Sections list: three containers for main-part, single-part and overview
                        // sections, each added to the root even when empty. Here the detail
                        // object's own DrawingType decides, not the drawing's.
                        bool bAddMP = BomModelExtractRepr.IsItemPresent(eSteelObjects.kMainPartObject);
                        bool bAddSP = BomModelExtractRepr.IsItemPresent(eSteelObjects.kSinglePartObject);
                        bool bAddOverview = BomModelExtractRepr.IsItemPresent(eSteelObjects.kOverviewObject);

                        BomLogicGroupAllDetails tcMP = (BomLogicGroupAllDetails)createGroup(LogicGroupType.kCategAllDetails);
                        tcMP.setNameForXml("Mainparts");
                        foreach (BomDetailDrawing group in BomModelExtractRepr.DetailDrawings)
                        {
                            // i counts every detail object of the drawing, including skipped ones,
                            // so CurrentDetailObjIndex is the object's real position. sortGroups
                            // later sets CurrentDetailIndex from it. Example: objects [single
                            // part, main part] give the main-part group the index 1.
                            int i = 0;
                            foreach (BomDetailObject detObj in group.DetailObjects)
                            {
                                if (detObj.DrawingType == eDrawingType.kMainPart)
                                {
                                    if (bAddMP)
                                    {
                                        BomLogicGroupDetailDrawingWithSections detGrp = (BomLogicGroupDetailDrawingWithSections)createGroup(LogicGroupType.kCategDetailDrawingWithSections);
                                        // Each section group gets its own BomDetailDrawing
                                        // instance, so setting CurrentDetailIndex during sorting
                                        // changes that instance and not the shared entry in
                                        // DetailDrawings.
                                        detGrp.DetailDrawing = new BomDetailDrawing(group);
                                        detGrp.CurrentDetailObjIndex = i;
                                        detGrp.AddItem(BomLogicItem.createLogicItem(detObj));
                                        tcMP.AddSubGroup(detGrp);
                                    }
                                }
                                i++;
                            }
                        }
                        topGroup.AddSubGroup(tcMP);

                        BomLogicGroupAllDetails tc = (BomLogicGroupAllDetails)createGroup(LogicGroupType.kCategAllDetails);
                        tc.setNameForXml("Singleparts");
                        foreach (BomDetailDrawing group in BomModelExtractRepr.DetailDrawings)
                        {
                            // Same scan as above, this time for single-part sections; positions
                            // again count every object of the drawing.
                            int i = 0;
                            foreach (BomDetailObject detObj in group.DetailObjects)
                            {
                                if (detObj.DrawingType == eDrawingType.kSinglepart)
                                {
                                    if (bAddSP)
                                    {
                                        BomLogicGroupDetailDrawingWithSections detGrp = (BomLogicGroupDetailDrawingWithSections)createGroup(LogicGroupType.kCategDetailDrawingWithSections);
                                        detGrp.DetailDrawing = new BomDetailDrawing(group);
                                        detGrp.CurrentDetailObjIndex = i;
                                        detGrp.AddItem(BomLogicItem.createLogicItem(detObj));
                                        tc.AddSubGroup(detGrp);
                                    }
                                }
                                i++;
                            }
                        }
                        topGroup.AddSubGroup(tc);

                        BomLogicGroupAllDetails to = (BomLogicGroupAllDetails)createGroup(LogicGroupType.kCategAllDetails);
                        to.setNameForXml("Overviews");
                        foreach (BomDetailDrawing group in BomModelExtractRepr.DetailDrawings)
                        {
                            // Same scan for overview sections.
                            int i = 0;
                            foreach (BomDetailObject detObj in group.DetailObjects)
                            {
                                if (detObj.DrawingType == eDrawingType.kOverview)
                                {
                                    if (bAddOverview)
                                    {
                                        BomLogicGroupDetailDrawingWithSections detGrp = (BomLogicGroupDetailDrawingWithSections)createGroup(LogicGroupType.kCategDetailDrawingWithSections);
                                        detGrp.DetailDrawing = new BomDetailDrawing(group);
                                        detGrp.CurrentDetailObjIndex = i;
                                        detGrp.AddItem(BomLogicItem.createLogicItem(detObj));
                                        to.AddSubGroup(detGrp);
                                    }
                                }
                                i++;
                            }
                        }
                        topGroup.AddSubGroup(to);
                        break;
                    }
                case eTemplateType.kDerivedDocumentsStructuredList:   // BomLogicGroupDetailDrawingWithMGroup
                    {
                        // Structured drawing list: one group per qualifying drawing, holding items
                        // for all of that drawing's detail objects. sortGroups sorts these groups
                        // with bGroupByObject set to false.
                        bool bAddMP = BomModelExtractRepr.IsItemPresent(eSteelObjects.kMainPartObject);
                        bool bAddSP = BomModelExtractRepr.IsItemPresent(eSteelObjects.kSinglePartObject);
                        bool bAddOverview = BomModelExtractRepr.IsItemPresent(eSteelObjects.kOverviewObject);
                        foreach (BomDetailDrawing group in BomModelExtractRepr.DetailDrawings)
                        {
                            if ((Int32.Parse(group.DrawingType) == (int)eDrawingType.kMainPart && bAddMP != false) ||
                                (Int32.Parse(group.DrawingType) == (int)eDrawingType.kSinglepart && bAddSP != false) ||
                                (Int32.Parse(group.DrawingType) == (int)eDrawingType.kOverview && bAddOverview != false))
                            {
                                BomLogicGroupDetailDrawingWithMGroup detGrp = (BomLogicGroupDetailDrawingWithMGroup)createGroup(LogicGroupType.kCategDetailDrawingWithMGroup);
                                detGrp.DetailDrawing = group;
                                detGrp.AddItems(BomLogicItem.createLogicItems(group.DetailObjects));
                                topGroup.AddSubGroup(detGrp);
                            }
                        }
                        break;
                    }
                case eTemplateType.kDerivedDocumentsObjectsList:   // BomLogicGroupDetailDrawingForObject
                    {
                        // Objects list: a single drawing group collects the detail objects of
                        // every qualifying drawing as one flat item list. They are added through
                        // AddItems, so their parent link is not set here.
                        bool bAddMP = BomModelExtractRepr.IsItemPresent(eSteelObjects.kMainPartObject);
                        bool bAddSP = BomModelExtractRepr.IsItemPresent(eSteelObjects.kSinglePartObject);
                        bool bAddOverview = BomModelExtractRepr.IsItemPresent(eSteelObjects.kOverviewObject);
                        BomLogicGroupDetailDrawingsForObject detGrp = (BomLogicGroupDetailDrawingsForObject)createGroup(LogicGroupType.kCategDetailDrawingsForObject);
                        foreach (BomDetailDrawing group in BomModelExtractRepr.DetailDrawings)
                        {
                            if ((Int32.Parse(group.DrawingType) == (int)eDrawingType.kMainPart && bAddMP != false) ||
                                (Int32.Parse(group.DrawingType) == (int)eDrawingType.kSinglepart && bAddSP != false) ||
                                (Int32.Parse(group.DrawingType) == (int)eDrawingType.kOverview && bAddOverview != false))
                            {
                                detGrp.AddItems(BomLogicItem.createLogicItems(group.DetailObjects));
                            }
                        }
                        topGroup.AddSubGroup(detGrp);
                        break;
                    }
            }
            // The root is returned even when no template case added any children.
            return topGroup;
        }
    }
}
