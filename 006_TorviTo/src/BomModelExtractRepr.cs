/*
 * Turns an XML model extract into static in-memory list data (assemblies, main parts and one array
 * per item kind) and then hands the header and template type to a BomLogicGroup structure that
 * writes an XML file or a DSTV string. FillModelExtractRepr must run first: it resets every array,
 * reads header, tables, selection, main parts and assemblies, runs the single-part, orphan,
 * unnumbered and site-connection passes in a fixed order, totals the header, counts drawings and
 * sorts. All state is static, so each fill replaces the previous one for every later call.
 * IsItemPresent, driven by m_VisibleItemsMask, decides which item kinds are kept.
 */
using System;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using DSCROOTSCOMLib;
namespace TorviTo
{
    // This class contains the unique representation for list construction
    internal static class BomModelExtractRepr
    {
        /// <summary>
        /// Bolt and anchor table data parsed from the extract's tables node during the fill;
        /// getNumberOfNeccessaryBoltComponents and getNumberOfNeccessaryAnchorComponents look up
        /// mapping entries in it by each item's BoltTableKey, so it has to exist before any orphan
        /// bolt or anchor is read.
        /// </summary>
        public static BomTable m_Table;
        /// <summary>
        /// Built from the header node at the start of each fill. FillModelExtractRepr then adds the
        /// main-part totals and drawing counts to it, and WriteXml and writeDstv stamp the template
        /// type on it before handing it to the output structure, so it carries every figure the
        /// output needs about the whole extract.
        /// </summary>
        public static BomHeader Header;
        /// <summary>
        /// Visibility mask given to FillModelExtractRepr. IsItemPresent tests it with an
        /// eSteelObjects value through BomUtils.IsItemPresent, and almost every collection step in
        /// this class asks that test before it builds or keeps an item, so changing the mask
        /// changes which kinds reach the arrays.
        /// </summary>
        public static int  m_VisibleItemsMask;
        /// <summary>
        /// Index 0 starts as a placeholder assembly with an empty name; real assemblies are
        /// appended behind it only while the assembly level is on. SortGlobalItems may reorder the
        /// array when it holds more than the placeholder, so code that relies on Assemblies[0]
        /// being the placeholder must run before sorting, as FillXslProcessedModelExtract does.
        /// </summary>
        static public BomAssembly[] Assemblies;    // Sorted array of parent assemblies	
        /// <summary>
        /// Grows during the fill from top-level and assembly main parts, then from single-part and
        /// orphan pseudo main parts, and finally from the copies made when the regroup methods
        /// split a main part. It is sorted only at the very end of the fill, after all of these
        /// additions.
        /// </summary>
        static public BomMainPart[] MainParts;     // Sorted array of main parts
        /// <summary>
        /// Replaced by one entry per DetailFile node when the extract lists any. It holds every
        /// drawing read, including kinds whose objects are not visible and which therefore are not
        /// counted in the header totals.
        /// </summary>
        static public BomDetailDrawing [] DetailDrawings;
        /// <summary>
        /// Set by SetTemplateName and copied into Header.Template by WriteXml; writeDstv does not
        /// copy it, so a DSTV run leaves the header's template name as the header constructor set
        /// it.
        /// </summary>
        static public string m_strTemplateName;


        static public string m_XslHeapMainpartName = "StandAloneSingleParts";

        public static string m_strTemplateTag = "";






        // All the objects of each type may be found here, i.e.
        // the objects may be taken from different Assemblies and MainParts.
        static public BomBeamItem[] BomBeams;     // Sorted array of beams
        /// <summary>
        /// Filled from compound-beam parts. Because a BomCompoundBeamItem can be assigned to a
        /// BomBeamItem variable, FillSummaryNameForGlobalObjects formats these items with the plain
        /// beam summary routine and the beam pattern.
        /// </summary>
        static public BomCompoundBeamItem[] BomCompoundBeams;     // Sorted array of compound beams
        /// <summary>
        /// Plates come from unnumbered parts and from single parts inside assemblies or directly
        /// under parts; splitItemsFromMainPart appends a copy for each plate owned by a main part
        /// that is split.
        /// </summary>
        static public BomPlateItem[] BomPlates;    // Sorted array of plates       
        /// <summary>
        /// Filled only by AppendOrphanObjects from boltPattern nodes directly under parts, exploded
        /// into components when the exploded or DSTV mapping view is active. SortGlobalItems leaves
        /// the bolt, anchor and connector arrays in the order their entries were appended.
        /// </summary>
        static public BomBoltItem[] BomBolts;      // Sorted array of bolts
        /// <summary>
        /// Receives site bolts directly from AppendOrphanObjects and, for bolts tied to a first
        /// connected object, through regroupAndAssignTempOrphanBolts;
        /// ComputeAllConnectedMPsForSiteBolts later appends one clone per equal part and shares the
        /// quantity among them.
        /// </summary>
        static public BomBoltItem[] BomBoltsSite;      // Sorted array of Site bolts
        /// <summary>
        /// Plain anchors read from anchorPattern nodes directly under parts; splitItemsFromMainPart
        /// duplicates the entries owned by a main part that is split.
        /// </summary>
        static public BomAnchorItem[] BomAnchors;      // Sorted array of anchors
        /// <summary>
        /// Site anchors, filled the same way as BomBoltsSite but through
        /// regroupAndAssignTempOrphanAnchors and expanded by ComputeAllConnectedMPsForSiteAnchors.
        /// </summary>
        static public BomAnchorItem[] BomAnchorsSite;      // Sorted array of Site anchors
        /// <summary>
        /// Bent beams; their summary routine also overwrites each item's MainPartId with the
        /// expanded summary text.
        /// </summary>
        static public BomBentBeamItem[] BomBentBeams;  // Sorted array of bent beams
        /// <summary>
        /// No collection step in this class appends to this array; it is reset by the fill, copied
        /// by splitItemsFromMainPart and given a fixed summary name by
        /// FillSummaryNameForGlobalObjects.
        /// </summary>
        static public BomConnectorPatternItem[] BomConnectors; // Sorted array of connectors
        /// <summary>
        /// Articles come from parts whose class attribute is SpecialPart and are kept only while
        /// kArticle is visible.
        /// </summary>
        static public BomArticleItem[] BomArticles;    // Sorted array of articles
        /// <summary>
        /// Gratings are expanded with their own summary pattern, m_strGratingSumName, and like
        /// plates get their summary as MainPartId.
        /// </summary>
        static public BomGratingItem[] BomGratings;    // Sorted array of gratings


        /// <summary>
        /// Concrete beams can be assigned to BomBeamItem, so they reuse the beam summary routine
        /// and the beam pattern.
        /// </summary>
        static public BomConcreteBeamItem[] BomConcreteBeams;      // Sorted array of concretebeams
        /// <summary>
        /// Bent concrete beams can be assigned to BomBentBeamItem, so they reuse the bent-beam
        /// summary routine, including its MainPartId overwrite.
        /// </summary>
        static public BomConcreteBeamBentItem[] BomConcreteBeamsBent;  // Sorted array of bent concretebeams
        /// <summary>
        /// Timber beams can be assigned to BomBeamItem and reuse the beam summary routine.
        /// </summary>
        static public BomTimberBeamItem[] BomTimberBeams;          // Sorted array of timberBeam	
        /// <summary>
        /// Walls can be assigned to BomPlateItem, so like slabs and isolated footings they are
        /// summarised with the plate pattern and get their summary as MainPartId.
        /// </summary>
        static public BomWallItem[] BomWalls;
        /// <summary>
        /// Filled from parts whose class is Slab while kSlab is visible.
        /// </summary>
        static public BomSlabItem[] BomSlabs;
        /// <summary>
        /// Filled from parts whose class is FootingIsolated while kFootingIsolated is visible.
        /// </summary>
        static public BomFootingIsolatedItem[] BomFootingsIsolated;




        /// <summary>
        /// Template type from the fill call. It decides whether the template counts as structured,
        /// whether summaries are built, how DSTV mapping and explosion behave, and which structure
        /// BomLogicGroup.createAllStructure builds for output.
        /// </summary>
        public static eTemplateType m_BomTemplateType;
        /// <summary>
        /// Starts as the caller's request and is forced to false after the main-part scan when no
        /// assembly beyond the placeholder was added.
        /// </summary>
        private static bool m_bAssemblyLevelPresent;
        /// <summary>
        /// Set from MainParts.Length right after the main-part scan, before single-part and orphan
        /// pseudo main parts are appended, so those later additions do not switch it on.
        /// </summary>
        private static bool m_bMainPartLevelPresent;
        /// <summary>
        /// Read by isNumPFromMPNum only for template types other than the three structured ones.
        /// </summary>
        private static bool m_bIsNumPFromMP;
        /// <summary>
        /// Token pattern that the beam summary routines expand into each beam's Summary; it also
        /// serves bent, compound, concrete and timber beams and defaults to "%IName" when the
        /// caller passes null.
        /// </summary>
        public static string m_strBeamSumName;
        /// <summary>
        /// Plate summary pattern, also used for walls, slabs and isolated footings; when the caller
        /// passes null it is derived from BomDbAccess.C300_TypeExtern and can be left unassigned.
        /// </summary>
        public static string m_strPlateSumName;
        /// <summary>
        /// Grating summary pattern; a null argument gets the same "%IName" default as the beam
        /// pattern.
        /// </summary>
        public static string m_strGratingSumName;

        //mapping Informations
        static public string[] m_MappingList;

        /// <summary>
        /// Ids of the selected objects, one entry per selection Object node that carries an id
        /// attribute, in document order.
        /// </summary>
        static public string[] m_SelectionObjs;

        /// <summary>
        /// Returns the caller's flag until the end of the main-part scan, and afterwards whether a
        /// real assembly was actually added.
        /// </summary>
        public static bool isAssemblyLevelPresent()
        {
            return m_bAssemblyLevelPresent;
        }

        /// <summary>
        /// DSTV templates always report a main-part level, whether or not any main parts were read
        /// from the extract.
        /// </summary>
        public static bool isMainPartLevelPresent()
        {
            if ( IsDstvTemplate() )
            {
                return true;
            }
            return m_bMainPartLevelPresent;
        }

        /// <summary>
        /// For kNormal, kStructuredList and kMainPartsList this is always true, the same set
        /// isTemplateStructured accepts; for any other type the bIsNumPFromMP flag given to the
        /// fill decides.
        /// </summary>
        public static bool isNumPFromMPNum()
        {
            if (m_BomTemplateType == eTemplateType.kNormal ||
                m_BomTemplateType == eTemplateType.kStructuredList ||
                m_BomTemplateType == eTemplateType.kMainPartsList)
            {
                return true;
            }

            return m_bIsNumPFromMP;
        }
        // Fills this representation out of the XML model extract
        static public void FillModelExtractRepr(string modelExtractName,
                                                XmlDocument modelExtractDoc,
                                                int VisibleItemsMask,
                                                eTemplateType templateType,
                                                bool bAssemblyLevelPresent,
                                                bool bIsNumPFromMP,
                                                string strBeamSumName,
                                                string strPlateSumName,
                                                string strGratingSumName,
                                                ref Dictionary<string, object> _mappingList,
                                                  string strTemplateTag)
        {
            // The collections below are all reassigned, so calling this again discards the
            // previous extract instead of merging into it.
            m_strTemplateTag = strTemplateTag;
            // The dictionary is read by the decimal keys "0", "1", ... up to Count-1 rather than
            // by enumeration, so order comes from the keys: keys "0", "1" and "2" give a
            // three-entry array holding their values in that order. A missing key leaves a null
            // slot, and a value that is not a string makes the cast throw.
            if ( _mappingList.Count > 0 )
            {
                m_MappingList = new string[_mappingList.Count];
                for ( int i = 0; i < _mappingList.Count; i++ )
                {
                    object o;
                    _mappingList.TryGetValue( string.Format( "{0:d}", i ), out o );
                    m_MappingList[i] = ( string)o;
                }
            }
            else
            {
                // An empty dictionary yields null, not an empty array, and that null is what
                // evaluateTokens receives later in WriteXml.
                m_MappingList = null;
            }

            // Stored before any parsing because IsItemPresent, which every pass below relies on,
            // reads this field.
            m_VisibleItemsMask = VisibleItemsMask;
            m_BomTemplateType = templateType;
            // Stored before the scans, since isAssemblyLevelPresent decides below whether
            // assemblies are recorded and whether same-numbered main parts are merged.
            m_bAssemblyLevelPresent = bAssemblyLevelPresent;
            m_bIsNumPFromMP = bIsNumPFromMP;

            // Only null falls back to "%IName"; an empty string passed by the caller is kept as it
            // is.
            if (strBeamSumName == null)
            {
                m_strBeamSumName = "%IName";	
            }
            else
            {
                m_strBeamSumName = strBeamSumName;
            }

            // With no plate pattern given, the pattern is built from BomDbAccess.C300_TypeExtern;
            // if that value is null or contains no '%', m_strPlateSumName is not assigned and
            // keeps whatever the previous fill left, or null on the first fill.
            if (strPlateSumName == null)
            {
                string strNumber = BomDbAccess.C300_TypeExtern;
                if (strNumber != null && strNumber.IndexOf('%') > -1)
                {
                    // Keeps the text before the first '%' and appends the thickness token, e.g.
                    // "PL%Name" becomes "PL%IThick".
                    strNumber = strNumber.Substring(0, strNumber.IndexOf('%'));
                    m_strPlateSumName = strNumber + "%IThick";
                }
            }
            else
            {
                m_strPlateSumName = strPlateSumName;
            }

            // A null grating pattern gets the same default as the beam pattern; an empty string is
            // kept.
            if (strGratingSumName == null)
            {
                m_strGratingSumName = "%IName";	
            }
            else
            {
                m_strGratingSumName = strGratingSumName;
            }
           

            // All item arrays start empty rather than null, so later Length checks, foreach loops
            // and Array.Resize calls work even when a kind has no items at all.
            BomBentBeams  = new BomBentBeamItem[0];
            BomBeams = new BomBeamItem[0];
            BomCompoundBeams = new BomCompoundBeamItem[0];
            BomPlates = new BomPlateItem[0];
            BomBolts = new BomBoltItem[0];
            BomBoltsSite = new BomBoltItem[0];
            BomAnchors = new BomAnchorItem[0];
            BomAnchorsSite = new BomAnchorItem[0];
            BomArticles = new BomArticleItem[0];
            BomConnectors = new BomConnectorPatternItem[0];
            BomGratings = new BomGratingItem[0];

            BomConcreteBeams = new BomConcreteBeamItem[0];
            BomConcreteBeamsBent = new BomConcreteBeamBentItem[0];
            BomTimberBeams  = new BomTimberBeamItem[0];
            BomWalls = new BomWallItem[0];
            BomSlabs = new BomSlabItem[0];
            BomFootingsIsolated = new BomFootingIsolatedItem[0];
            
    
            // The header is created from the extract's header node and name; main-part totals and
            // drawing counts are added to it further down.
            XmlNode headerNode = modelExtractDoc.SelectSingleNode("//modelExtract/header");
            Header = new BomHeader(headerNode, modelExtractName);

            // create an empty assembly
            Assemblies = new BomAssembly[1];
            // The placeholder keeps Assemblies.Length at least 1; the assembly-level test after
            // the scans treats a length of 1 as having no assemblies, and orphan single parts are
            // attached to this entry.
            Assemblies[0] = new BomAssembly("");

            // create an empty main part list
            MainParts = new BomMainPart[0];
            DetailDrawings = new BomDetailDrawing[0];

            // Reset before the scan so a repeated fill does not keep selection ids from the
            // previous extract.
            m_SelectionObjs = new string[0];

            XmlNode tablesNode = modelExtractDoc.SelectSingleNode( "//modelExtract/tables" );
            // Tables are parsed before any items, since bolt and anchor component counts look up
            // table info while orphan objects are read.
            m_Table = new BomTable( tablesNode );

            XmlNodeList selectionList = modelExtractDoc.SelectNodes("//modelExtract/selection/Objects/Object" );
            
            // Each Object node contributes the inner XML of its id attribute; nodes without an id
            // are skipped, and the array grows by one slot per id found.
            foreach( XmlNode node in selectionList )
            {
                XmlAttribute ida = BomUtils.FindAttributeByName( node.Attributes, "id" );
                if ( ida != null )
                {
                    string objId = ida.InnerXml;
                    Array.Resize(ref m_SelectionObjs, m_SelectionObjs.Length + 1);
                    m_SelectionObjs.SetValue(objId, m_SelectionObjs.Length - 1);
                }
            }

            // Top-level main parts: those with displayRestriction 1 are dropped, and all others
            // are appended without merging, even when a number repeats.
            XmlNodeList partsList = modelExtractDoc.SelectNodes("//modelExtract/parts/mainpart");
            foreach (XmlNode node in partsList)
            {
                BomMainPart bmp = new BomMainPart(node);
                if ( 1 != bmp.displayRestriction )
                {
                    // An immaterial main part also opens an assembly named after its denotation
                    // while assemblies are tracked, and it is still listed as a main part itself.
                    if ( bmp.IsImmaterial && isAssemblyLevelPresent() )
                    {
                        BomAssembly newAssembly = new BomAssembly(bmp.denotation);
                        Array.Resize(ref Assemblies, Assemblies.Length + 1);
                        Assemblies.SetValue(newAssembly, Assemblies.Length - 1);
                    }           

                    Array.Resize(ref MainParts, MainParts.Length + 1);
                    MainParts.SetValue(bmp, MainParts.Length - 1);
                }
            }

            // Each assembly node is always parsed so its main parts can be tagged with its name,
            // but it is kept in Assemblies only while the assembly level is on.
            XmlNodeList assemblyList = modelExtractDoc.SelectNodes("//modelExtract/parts/assembly");
            foreach (XmlNode node in assemblyList)
            {
                BomAssembly newAssembly = new BomAssembly(node);
                if ( isAssemblyLevelPresent() )
                {
                    Array.Resize(ref Assemblies, Assemblies.Length + 1);
                    Assemblies.SetValue(newAssembly, Assemblies.Length - 1);
                }

                // Go for main parts in this assembly
                XmlNodeList mainPartsList = node.SelectNodes("mainpart");
                foreach ( XmlNode nodea in mainPartsList )
                {	
                    BomMainPart bmp = new BomMainPart(nodea);
                    // goAhead set to true means the main part is skipped; only parts whose
                    // displayRestriction is not 1 are merged or appended below.
                    bool goAhead = false;

                    if ( 1 == bmp.displayRestriction )
                    {
                        goAhead = true;
                    }
                    if ( !goAhead )
                    {
                        // Check if there is already a main part of that number
                        // in any other assembly, and if so, increase the
                        // number of them there; else append the new main part
                        int nfound = -1;
                    
                        // Without an assembly level, main parts are merged by Num against
                        // everything collected so far, top-level ones included: if assembly A
                        // already gave Num "12" and assembly B lists "12" again, B's Quantity and
                        // XQuantity are passed to A's entry through IncreaseQuantities and no new
                        // entry is made. With an assembly level nothing is merged, and each part
                        // is tagged with its assembly's name.
                        if ( !isAssemblyLevelPresent() )
                        {
                            for ( int i = 0; i < MainParts.Length; i++)
                            {
                                if ( MainParts[i].Num == bmp.Num )
                                {
                                    nfound = i;
                                    break;
                                }
                            }
                        }
                        else {
                            bmp.AssemblyName = newAssembly.Name;
                        }

                        // nfound stays -1 whenever assemblies are tracked, so in that mode every
                        // main part is appended.
                        if ( nfound == -1 )
                        {
                            Array.Resize(ref MainParts, MainParts.Length + 1);
                            MainParts.SetValue(bmp, MainParts.Length - 1);
                        }
                        else 
                        {
                            // increase quantities and sum weight and paint of the other main part
                            MainParts[nfound].IncreaseQuantities(bmp.Quantity, bmp.XQuantity);
                        }
                    }
                }
            }
            // mark if there are main parts in the Intermediate and summary format
            if ( MainParts.Length > 0 )
            {
                // Computed here, before FillXslProcessedModelExtract and AppendOrphanObjects
                // append pseudo main parts, so only parts read from the extract count.
                m_bMainPartLevelPresent = true;
            }
            else
            {
                m_bMainPartLevelPresent = false;
            }

            // Only the placeholder left means no real assembly was added, so the level is switched
            // off even if the caller asked for it, and later isAssemblyLevelPresent calls return
            // false.
            if ( Assemblies.Length <= 1 )
            {
                m_bAssemblyLevelPresent = false;
            }

            // Order matters: single-part pseudo main parts must exist before orphan bolts are
            // matched against MainParts, splits copy the items already collected, and the two site
            // passes expand the entries the orphan pass placed in the site arrays.
            FillXslProcessedModelExtract( modelExtractDoc );
            AppendOrphanObjects( modelExtractDoc );
            AppendUnNumberedObjects( modelExtractDoc );
            // Each site bolt carrying equal-part ids is cloned once per id and its quantity shared
            // out; this needs BomBoltsSite as AppendOrphanObjects left it.
            ComputeAllConnectedMPsForSiteBolts();
            // The anchor counterpart of the previous step, applied to BomAnchorsSite.
            ComputeAllConnectedMPsForSiteAnchors();

            // The header totals take in every main part present at this point, including
            // single-part and orphan pseudo main parts and split copies, whose totals were already
            // scaled by their piece share.
            foreach ( BomMainPart mp in MainParts )
            {
                Header.MainAmount++;
                Header.Amount += mp.TotalAmount;
                Header.AmountBolts += mp.AmountBolts;
                Header.Weight += mp.TotalWeight;
                Header.ExactWeight += mp.TotalExactWeight;
                Header.Paint += mp.TotalPaint;
                Header.Price += mp.TotalPrice;
            }
			
			// Only DetailFile nodes under DerivedDocuments/Details are read; with none,
			// DetailDrawings stays empty and the header's drawing counts are not touched.
			XmlNodeList detailsList = modelExtractDoc.SelectNodes("//modelExtract/DerivedDocuments/Details/DetailFile");

			if ( detailsList.Count > 0)
			{
				DetailDrawings = new BomDetailDrawing [detailsList.Count];

				// Only NumberOfDrawings is reset here; the other counters below are added onto
				// whatever the header already holds.
				Header.NumberOfDrawings = 0;

				// The three visibility tests are evaluated once, outside the loop, since they do
				// not change from one drawing to the next.
				bool isMainpartPresent = IsItemPresent ( eSteelObjects.kMainPartObject );
				bool isSinglePartPresent = IsItemPresent( eSteelObjects.kSinglePartObject );
				bool isOverviewPresent = IsItemPresent ( eSteelObjects.kOverviewObject );

				for (int i = 0; i < detailsList.Count; i++)
				{
					DetailDrawings[i] = new BomDetailDrawing (detailsList[i]);
					// DrawingType is parsed as an integer and cast to eDrawingType; a non-numeric
					// value throws FormatException and aborts the fill, while a number outside the
					// enum just matches none of the branches below.
					eDrawingType eDrType = (eDrawingType) int.Parse(DetailDrawings[i].DrawingType);

					// A drawing is counted only when its own kind is visible: a main-part drawing
					// while kMainPartObject is hidden adds nothing to the header, though it stays
					// in DetailDrawings.
					if ( (eDrType == eDrawingType.kMainPart && isMainpartPresent != false)   ||
						 (eDrType == eDrawingType.kSinglepart && isSinglePartPresent != false) ||
						 (eDrType == eDrawingType.kOverview && isOverviewPresent != false) )
						 {
							Header.NumberOfMPs += DetailDrawings[i].nrMainParts;
							Header.NumberOfSPs += DetailDrawings[i].nrSingleParts;
							Header.NumberOfOverviews += DetailDrawings[i].nrOverviews;
							Header.NumberOfDetails += DetailDrawings[i].DetailObjects.Length;
							Header.NumberOfDrawings += 1;
						 }						
				}

			}


			// MainAmount ends as the count of main parts after pseudo parts and splits were added,
			// replacing the per-part increments made above.
			Header.MainAmount = MainParts.Length;
            // Sorting runs last, after splits and pseudo parts, so the appended copies are ordered
            // together with the items read from the extract.
            SortGlobalItems();
        }

        /// <summary>
        /// Collects parts lying directly under parts, outside any main part or assembly. They are
        /// read from a clone of the extract because every part node is moved into a new wrapper
        /// element, which would otherwise change the caller's document.
        /// </summary>
        static public void AppendUnNumberedObjects(XmlDocument bomXml)
        {
            // Every unnumbered item gets Quantity 1 after construction, while the constructors
            // receive an XQuantity of 0 and a null parent.
            long nParentQuantity = 1;
            long nParentXQuantity = 0;
            XmlDocument xDomOrphans = (XmlDocument)bomXml.Clone();

            // The matched nodes are copied into a list first because the loop moves each node out
            // of its parent with AppendChild.
            XmlNodeList parts = xDomOrphans.SelectNodes("//modelExtract/parts/part");
            List<XmlNode> partNodes = new List<XmlNode>();
            foreach (XmlNode partNode in parts)
            {
                partNodes.Add( partNode );
            }

            foreach (XmlNode node in partNodes )
            {
                // A missing class attribute leaves an empty class, which matches no case, so the
                // part is ignored; unknown class values are ignored the same way, as there is no
                // default case.
                XmlAttribute a = BomUtils.FindAttributeByName( node.Attributes, "class" );
                string objectClass = "";
                if ( a != null ) objectClass = a.Value;

                // The wrapper gives the item constructors a parent node holding the part, the same
                // shape as the singlepart nodes FillXslSingleParts hands over.
                XmlNode xobjHelper = xDomOrphans.CreateNode(XmlNodeType.Element, "part", "");
                xobjHelper.AppendChild( node );


                switch( objectClass )
                {
                    case "PolyBeam":
                    case "Beam":
                        {
                            // Beams are read when any beam-like view is on; the part is dropped
                            // early only when plain beams, compound beams, sawcut beams and beams
                            // with holes are all hidden.
                            if ( !IsItemPresent(eSteelObjects.kBeam) &&
                                 !IsItemPresent(eSteelObjects.kCompoundBeam) &&
                                 !IsItemPresent(eSteelObjects.kBeamWithSawCuts) &&
                                 !IsItemPresent(eSteelObjects.kBeamWithHoles) )
                            {
                                break;
                            }

                            BomBeamItem bi = new BomBeamItem (xobjHelper,
                                nParentXQuantity,
                                null );

                            bool showBeam = true;

                            // With plain beams hidden, a beam survives only through a visible
                            // special view: kBeamWithSawCuts on and HasValidSawCut true keeps it,
                            // and so does kBeamWithHoles with holes, while a beam with neither is
                            // dropped.
                            if ( !IsItemPresent(eSteelObjects.kBeam) )
                            {
                                showBeam = ( IsItemPresent(eSteelObjects.kBeamWithSawCuts) && 
                                             bi.HasValidSawCut ) ||
                                           ( IsItemPresent(eSteelObjects.kBeamWithHoles) &&
                                             bi.hasHoles() );
                            }

                            // Quantity is overwritten with 1 after construction, whatever value
                            // the constructor derived.
                            bi.Quantity = nParentQuantity;
                            // usedForList is asked of every item kind before it is appended; a
                            // false answer drops the item, and the same test guards each case
                            // below.
                            if ( false == bi.usedForList() ||
                                 ( !showBeam ) )
                            {
                                break;
                            }

                            Array.Resize(ref BomBeams, BomBeams.Length + 1);
                            BomBeams.SetValue(bi, BomBeams.Length - 1);
                            break;
                        }
                    // Bent beams have no special views; kBentBeam alone decides whether they are
                    // read.
                    case "BentBeam":
                        {
                            if ( !IsItemPresent(eSteelObjects.kBentBeam) )
                            {
                                break;
                            }

                            BomBentBeamItem bi = new BomBentBeamItem (xobjHelper,
                                nParentXQuantity,
                                null );
                            bi.Quantity = nParentQuantity;
                            if ( false == bi.usedForList() )
                            {
                                break;
                            }

                            Array.Resize(ref BomBentBeams, BomBentBeams.Length + 1);
                            BomBentBeams.SetValue(bi, BomBentBeams.Length - 1);
                            break;
                        }
                    // Either class value is read as a compound beam, and the kind is kept while
                    // plain beams or compound beams are visible.
                    case "CoumpoundBeam":
                    case "CompoundBeam":
                    {
                        if ( !IsItemPresent(eSteelObjects.kBeam) &&
                                !IsItemPresent(eSteelObjects.kCompoundBeam) )
                        {
                            break;
                        }

                        BomCompoundBeamItem cbi = new BomCompoundBeamItem (xobjHelper,
                            nParentXQuantity,
                            null );
                        cbi.Quantity = nParentQuantity;
                        if ( false == cbi.usedForList() )
                        {
                            break;
                        }

                        Array.Resize(ref BomCompoundBeams, BomCompoundBeams.Length + 1);
                        BomCompoundBeams.SetValue(cbi, BomCompoundBeams.Length - 1);
                        break;
                    }
                    // Plates, and the grating, article, concrete, timber, wall, slab and footing
                    // cases below, follow one pattern: visibility check, construction from the
                    // wrapper, Quantity 1, usedForList filter, append.
                    case "Plate":
                        {
                            if ( !IsItemPresent(eSteelObjects.kPlate) )
                            {
                                break;
                            }

                            BomPlateItem pi = new BomPlateItem (xobjHelper ,
                                                                nParentXQuantity,
                                                                null );
                            pi.Quantity = nParentQuantity;
                            if ( false == pi.usedForList() )
                            {
                                break;
                            }

                            Array.Resize(ref BomPlates, BomPlates.Length + 1);
                            BomPlates.SetValue(pi, BomPlates.Length - 1);
                            break;
                        }
                    // Gratings are gated by kGrating alone.
                    case "Grating":
                        {
                            if ( !IsItemPresent(eSteelObjects.kGrating) )
                            {
                                break;
                            }

                            BomGratingItem gi = new BomGratingItem (xobjHelper ,
                                                                nParentXQuantity,
                                                                null );
                            gi.Quantity = nParentQuantity;
                            if ( false == gi.usedForList() )
                            {
                                break;
                            }

                            Array.Resize(ref BomGratings, BomGratings.Length + 1);
                            BomGratings.SetValue(gi, BomGratings.Length - 1);
                            break;
                        }
                    // SpecialPart parts become articles, gated by kArticle.
                    case "SpecialPart":
                        {
                            if ( !IsItemPresent(eSteelObjects.kArticle) )
                            {
                                break;
                            }

                            BomArticleItem ai = new BomArticleItem (xobjHelper ,
                                                                    nParentXQuantity,
                                                                    null );
                            ai.Quantity = nParentQuantity;
                            if ( false == ai.usedForList() )
                            {
                                break;
                            }

                            Array.Resize(ref BomArticles, BomArticles.Length + 1);
                            BomArticles.SetValue(ai, BomArticles.Length - 1);
                            break;
                        }
                    // Concrete beams are gated by kConcreteBeam alone and have no saw-cut or hole
                    // views.
                    case "ConcreteBeam":
                        {
                            if ( !IsItemPresent( eSteelObjects.kConcreteBeam ) )
                            {
                                break;
                            }

                            BomConcreteBeamItem cbi = new BomConcreteBeamItem (xobjHelper,
                                nParentXQuantity,
                                null );
                            cbi.Quantity = nParentQuantity;
                            if ( false == cbi.usedForList() )
                            {
                                break;
                            }

                            Array.Resize( ref BomConcreteBeams, BomConcreteBeams.Length + 1 );
                            BomConcreteBeams.SetValue( cbi, BomConcreteBeams.Length - 1 );
                            break;
                        }
                    // Bent concrete beams are gated by kConcreteBeamBent.
                    case "ConcreteBeamBent":
                        {
                            if ( !IsItemPresent( eSteelObjects.kConcreteBeamBent ) )
                            {
                                break;
                            }

                            BomConcreteBeamBentItem cbi = new BomConcreteBeamBentItem( xobjHelper,
                                nParentXQuantity,
                                null );
                            cbi.Quantity = nParentQuantity;
                            if ( false == cbi.usedForList() )
                            {
                                break;
                            }

                            Array.Resize( ref BomConcreteBeamsBent, BomConcreteBeamsBent.Length + 1 );
                            BomConcreteBeamsBent.SetValue( cbi, BomConcreteBeamsBent.Length - 1 );
                            break;
                        }
                    // Timber beams are gated by kTimberBeam.
                    case "TimberBeam":
                        {
                            if ( !IsItemPresent( eSteelObjects.kTimberBeam ) )
                            {
                                break;
                            }

                            BomTimberBeamItem tbi = new BomTimberBeamItem( xobjHelper,
                                nParentXQuantity,
                                null );
                            tbi.Quantity = nParentQuantity;
                            if ( false == tbi.usedForList() )
                            {
                                break;
                            }

                            Array.Resize( ref BomTimberBeams, BomTimberBeams.Length + 1 );
                            BomTimberBeams.SetValue( tbi, BomTimberBeams.Length - 1 );
                            break;
                        }
                    // Walls are gated by kWall.
                    case "Wall":
                        {
                            if ( !IsItemPresent( eSteelObjects.kWall ) )
                            {
                                break;
                            }

                            BomWallItem wi = new BomWallItem( xobjHelper,
                                nParentXQuantity,
                                null );
                            wi.Quantity = nParentQuantity;
                            if ( false == wi.usedForList() )
                            {
                                break;
                            }

                            Array.Resize( ref BomWalls, BomWalls.Length + 1 );
                            BomWalls.SetValue( wi, BomWalls.Length - 1 );
                            break;
                        }
                    // Slabs are gated by kSlab.
                    case "Slab":
                        {
                            if ( !IsItemPresent( eSteelObjects.kSlab ) )
                            {
                                break;
                            }

                            BomSlabItem si = new BomSlabItem( xobjHelper,
                                nParentXQuantity,
                                null );
                            si.Quantity = nParentQuantity;
                            if ( false == si.usedForList() )
                            {
                                break;
                            }

                            Array.Resize( ref BomSlabs, BomSlabs.Length + 1 );
                            BomSlabs.SetValue( si, BomSlabs.Length - 1 );
                            break;
                        }
                    // Isolated footings are gated by kFootingIsolated.
                    case "FootingIsolated":
                        {
                            if ( !IsItemPresent( eSteelObjects.kFootingIsolated ) )
                            {
                                break;
                            }

                            BomFootingIsolatedItem fii = new BomFootingIsolatedItem( xobjHelper,
                                nParentXQuantity,
                                null );
                            fii.Quantity = nParentQuantity;
                            if ( false == fii.usedForList() )
                            {
                                break;
                            }

                            Array.Resize( ref BomFootingsIsolated, BomFootingsIsolated.Length + 1 );
                            BomFootingsIsolated.SetValue( fii, BomFootingsIsolated.Length - 1 );
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Prepares and sorts the collected data once the fill is complete: every item first builds
        /// its lexical sort key with the per-main-part flag, then each item array is quick-sorted
        /// over its whole range, and finally main parts and assemblies are sorted.
        /// </summary>
        static private void SortGlobalItems()
        {
            int items;

            // All sort keys are built before any array is sorted, one loop per item kind.
            for ( items = 0; items < BomBeams.Length; items++ )
            {
                BomBeams[items].BuildLexSortingString(true);        // Per main part beams
            }
            for ( items = 0; items < BomBentBeams.Length; items++ )
            {
                BomBentBeams[items].BuildLexSortingString(true);    // Per main part bent beams
            }
            for ( items = 0; items < BomCompoundBeams.Length; items++ )
            {
                BomCompoundBeams[items].BuildLexSortingString(true);    // Per main part compound beams
            }
            for ( items = 0; items < BomPlates.Length; items++ )
            {
                BomPlates[items].BuildLexSortingString(true);       // Per main part plates
            }
            for ( items = 0; items < BomGratings.Length; items++ )
            {
                BomGratings[items].BuildLexSortingString(true);     // Per main part gratings
            }
            for ( items = 0; items < BomArticles.Length; items++ )
            {
                BomArticles[items].BuildLexSortingString(true);     // Per main part articles
            }
            
            for ( items = 0; items < BomConcreteBeams.Length; items++ )
            {
                BomConcreteBeams[items].BuildLexSortingString(true);        // Per main part concretebeams
            }
            for ( items = 0; items < BomConcreteBeamsBent.Length; items++ )
            {
                BomConcreteBeamsBent[items].BuildLexSortingString(true);    // Per main part bent concretebeams
            }
            for ( items = 0; items < BomTimberBeams.Length; items++ )
            {
                BomTimberBeams[items].BuildLexSortingString(true);          // Per main part timberbeams
            }
            for ( items = 0; items < BomWalls.Length; items++ )
            {
                BomWalls[items].BuildLexSortingString( true );      // Per main part walls
            }
            for ( items = 0; items < BomSlabs.Length; items++ )
            {
                BomSlabs[items].BuildLexSortingString( true );      // Per main part slabs
            }
            for ( items = 0; items < BomFootingsIsolated.Length; items++ )
            {
                BomFootingsIsolated[items].BuildLexSortingString( true );      // Per main part isolated footings
            }

            // Each sort receives the full index range 0 to Length-1, which is -1 for an empty
            // array, plus a fresh item of the matching type passed by reference.
            BomItem dummy = new BomBeamItem();
            BomUtils.QSortBomItems(BomBeams, 0, BomBeams.Length - 1, ref dummy, false);

            dummy = new BomBentBeamItem();
            BomUtils.QSortBomItems(BomBentBeams, 0, BomBentBeams.Length - 1, ref dummy, false);

            dummy = new BomCompoundBeamItem();
            BomUtils.QSortBomItems(BomCompoundBeams, 0, BomCompoundBeams.Length - 1, ref dummy, false);

            dummy = new BomPlateItem();
            BomUtils.QSortBomItems(BomPlates, 0, BomPlates.Length - 1, ref dummy, false);

            dummy = new BomGratingItem();
            BomUtils.QSortBomItems(BomGratings, 0, BomGratings.Length - 1, ref dummy, false);

            dummy = new BomArticleItem();
            BomUtils.QSortBomItems(BomArticles, 0, BomArticles.Length - 1, ref dummy, false);

            dummy = new BomConcreteBeamItem();
            BomUtils.QSortBomItems( BomConcreteBeams, 0, BomConcreteBeams.Length - 1, ref dummy, false );

            dummy = new BomConcreteBeamBentItem();
            BomUtils.QSortBomItems( BomConcreteBeamsBent, 0, BomConcreteBeamsBent.Length - 1, ref dummy, false );

            dummy = new BomTimberBeamItem();
            BomUtils.QSortBomItems( BomTimberBeams, 0, BomTimberBeams.Length - 1, ref dummy, false );

            dummy = new BomWallItem();
            BomUtils.QSortBomItems( BomWalls, 0, BomWalls.Length - 1, ref dummy, false );

            dummy = new BomSlabItem();
            BomUtils.QSortBomItems( BomSlabs, 0, BomSlabs.Length - 1, ref dummy, false );

            dummy = new BomFootingIsolatedItem();
            BomUtils.QSortBomItems( BomFootingsIsolated, 0, BomFootingsIsolated.Length - 1, ref dummy, false );

            // Main-part keys are built and sorted only when at least one main part exists, since
            // the reference instance is copied from MainParts[0].
            if ( MainParts.Length > 0 )
            {
                for ( items = 0; items < MainParts.Length ; items++ )
                {
                    MainParts[items].BuildMPLexSortingString();
                }
				BomMainPart dummyMainPart = new BomMainPart(MainParts[0]);
				BomUtils.QSortMainParts( MainParts, 0, MainParts.Length-1, ref dummyMainPart );
            }
            // Assemblies are sorted only when real assemblies exist beside the placeholder; after
            // this the placeholder need not stay at index 0.
            if ( Assemblies.Length > 1 )
            {
                BomAssembly dummyAssy = new BomAssembly("");
                BomUtils.QSortAssemblies(Assemblies, 0, Assemblies.Length - 1, ref dummyAssy);
            }
        }

        /// <summary>
        /// Fills the Summary of every collected item for summary-style templates by expanding the
        /// stored patterns, while bolts, anchors and connectors get a fixed or concatenated
        /// summary. It walks the arrays the fill produced, so it has to run after
        /// FillModelExtractRepr.
        /// </summary>
        static public bool FillSummaryNameForGlobalObjects(ref BomUnits bomUnits)
        {
            // Only kNormal, kSummaryList and kSummaryTypesList get summaries; any other type
            // returns false and leaves every item untouched.
            if (m_BomTemplateType != eTemplateType.kNormal && 
                m_BomTemplateType != eTemplateType.kSummaryList &&
                m_BomTemplateType != eTemplateType.kSummaryTypesList)
            {
                return false;
            }

            // Array elements of the exact parameter type are passed by ref directly; the derived
            // kinds below go through a local of the base type because a ref argument must match
            // the parameter type exactly, and the Summary written still lands on the same object.
            for ( int i = 0; i < BomBeams.Length; i++ )
            {
                FindSummaryNameBeam(ref m_strBeamSumName, ref BomBeams[i], ref bomUnits);
            }
            for ( int i = 0; i < BomBentBeams.Length; i++ )
            {
                FindSummaryNameBentBeam(ref m_strBeamSumName, ref BomBentBeams[i], ref bomUnits);
            }
            for ( int i = 0; i < BomCompoundBeams.Length; i++ )
            {
                BomBeamItem beam = BomCompoundBeams[i];
                FindSummaryNameBeam(ref m_strBeamSumName, ref beam, ref bomUnits);
            }
            for ( int i = 0; i < BomPlates.Length; i++ )
            {
                FindSummaryNamePlate(ref m_strPlateSumName, ref BomPlates[i], ref bomUnits);
            }
            for ( int i = 0; i < BomGratings.Length; i++ )
            {
                FindSummaryNameGrating(ref m_strGratingSumName, ref BomGratings[i], ref bomUnits);
            }
            for ( int i = 0; i < BomConcreteBeams.Length; i++ )
            {
                BomBeamItem beam = BomConcreteBeams[i];
                FindSummaryNameBeam( ref m_strBeamSumName, ref beam, ref bomUnits );
            }
            for ( int i = 0; i < BomConcreteBeamsBent.Length; i++ )
            {
                BomBentBeamItem beam = BomConcreteBeamsBent[i];
                FindSummaryNameBentBeam( ref m_strBeamSumName, ref beam, ref bomUnits );
            }
            for ( int i = 0; i < BomTimberBeams.Length; i++ )
            {
                BomBeamItem beam = BomTimberBeams[i];
                FindSummaryNameBeam( ref m_strBeamSumName, ref beam, ref bomUnits );
            }
            for ( int i = 0; i < BomWalls.Length; i++ )
            {
                BomPlateItem plate = BomWalls[i];
                FindSummaryNamePlate( ref m_strPlateSumName, ref plate, ref bomUnits );
            }
            for ( int i = 0; i < BomSlabs.Length; i++ )
            {
                BomPlateItem plate = BomSlabs[i];
                FindSummaryNamePlate( ref m_strPlateSumName, ref plate, ref bomUnits );
            }
            for ( int i = 0; i < BomFootingsIsolated.Length; i++ )
            {
                BomPlateItem plate = BomFootingsIsolated[i];
                FindSummaryNamePlate( ref m_strPlateSumName, ref plate, ref bomUnits );
            }

            // Bolt summaries concatenate six fields without separators: set name "A", standard
            // "B", diameter 16, length 60, material "M" and coating "C" give "AB1660MC".
            foreach ( BomBoltItem b in BomBolts )
            {
                b.Summary = b.SetName +
                            b.Standard +
                            b.Diameter.ToString() +
                            b.BoltLength.ToString() +
                            b.MaterialName +
                            b.CoatingName;
            }
            
            // Site bolts and both anchor arrays use the same six-field concatenation, with no
            // pattern expansion.
            foreach ( BomBoltItem b in BomBoltsSite )
            {
                b.Summary = b.SetName +
                            b.Standard +
                            b.Diameter.ToString() +
                            b.BoltLength.ToString() +
                            b.MaterialName +
                            b.CoatingName;
            }

            foreach ( BomAnchorItem a in BomAnchors )
            {
                a.Summary = a.SetName +
                            a.Standard +
                            a.Diameter.ToString() +
                            a.BoltLength.ToString() +
                            a.MaterialName +
                            a.CoatingName;
            }

            foreach ( BomAnchorItem a in BomAnchorsSite )
            {
                a.Summary = a.SetName +
                            a.Standard +
                            a.Diameter.ToString() +
                            a.BoltLength.ToString() +
                            a.MaterialName +
                            a.CoatingName;
            }

            // Every connector gets the same fixed name from BomDbAccess.SteelObjectNames at index
            // 6.
            foreach ( BomConnectorPatternItem c in BomConnectors )
            {
                c.Summary = BomDbAccess.SteelObjectNames[6];
            }

            return true;
        }


        /// <summary>
        /// Turns singlepart nodes into items owned by pseudo main parts: one pseudo main part per
        /// assembly with singlepart children, named after that assembly, plus one for singleparts
        /// lying directly under parts, owned by the placeholder assembly. It always returns true.
        /// </summary>
        static private bool FillXslProcessedModelExtract( XmlDocument bomSrcXml )
        {
            XmlNodeList predefinedAssyNd = bomSrcXml.SelectNodes( "//modelExtract/parts/assembly" );
            foreach ( XmlNode assyNd in predefinedAssyNd )
            {
                // for every assembly with singleparts we need to make an MP;
                // Singleparts in an assembly will be mapped to an MP named by the assembly.

                XmlNodeList singleparts = assyNd.SelectNodes( "singlepart" );

                if ( singleparts.Count != 0)
                {
                    // The assembly is parsed again here only for its name; entries in Assemblies
                    // with that name are flagged, which with the assembly level off only compares
                    // against the placeholder.
                    BomAssembly bomAssembly = new BomAssembly( assyNd );

                    foreach (BomAssembly ba in Assemblies)
                    {
                        if (ba.Name == bomAssembly.Name)
                        {
                            ba.bXslContainsSingleparts = true;
                        }
                    }

                    // The pseudo main part takes the assembly name as id, base part and assembly,
                    // quantity 1, and a Num of 50 spaces built by the loop below; its items are
                    // tied to it by MainPartId and MainPartNum equal to the assembly name.
                    BomMainPart mp = new BomMainPart( bomAssembly.Name );
                    mp.Num = "";
                    for (int i = 0; i < 50; ++i)
                        mp.Num += " ";
                    mp.BasePart = bomAssembly.Name;
                    mp.BasePartName = "-";
                    mp.AssemblyName = bomAssembly.Name;
                    mp.Id = bomAssembly.Name;
                    mp.Quantity = 1;
                    mp.XQuantity = 1;
                    Array.Resize( ref MainParts, MainParts.Length + 1 );
                    MainParts.SetValue( mp, MainParts.Length - 1 );

                    // The singlepart items are read with the assembly name as their owner, after
                    // their pseudo main part is already in MainParts.
                    FillXslSingleParts( singleparts, bomAssembly.Name );
                }
            }   

            // Check for orphan singleparts
            XmlNodeList sp = bomSrcXml.SelectNodes( "//modelExtract/parts/singlepart" );
            // The placeholder is flagged even when there are no orphan single parts.
            Assemblies[0].bXslContainsSingleparts = true;

            // Orphan single parts share one pseudo main part named from the placeholder assembly,
            // and their items receive an empty assembly name.
            if ( sp.Count > 0 )
            {
                // register an Mp for the orphan singleparts
                BomMainPart mp = new BomMainPart( Assemblies[0].Name );
                mp.Num = "";
                for (int i = 0; i < 50; ++i)
                    mp.Num += " ";
                mp.BasePart = Assemblies[0].Name;
                mp.BasePartName = "-";
                mp.AssemblyName = Assemblies[0].Name;
                mp.Id = Assemblies[0].Name;
                mp.Quantity = 1;
                mp.XQuantity = 1;

                Array.Resize( ref MainParts, MainParts.Length + 1 );
                MainParts.SetValue( mp, MainParts.Length - 1 );

                FillXslSingleParts( sp,"" );
            }

            return true;
        }



        /// <summary>
        /// Builds one item per singlepart node from the class of its first part child, passing
        /// quantity 1 to the constructor and setting the owner fields to assemblyName. The
        /// visibility rules per class are the same as for unnumbered parts, and it always returns
        /// true.
        /// </summary>
        static private bool FillXslSingleParts( XmlNodeList singlePartsList, string assemblyName)
        {
            foreach ( XmlNode singleNode in singlePartsList )
            {
                // Each singlepart is expected to contain at least one part child; only the first
                // one's class is read, and the whole singlepart node goes to the constructor.
                XmlNodeList signlepartPart = singleNode.SelectNodes( "part" );
                    
                string objectClass = "";
                XmlAttribute a = BomUtils.FindAttributeByName( signlepartPart[0].Attributes, "class" );
                if ( a != null ) objectClass = a.Value;

                switch( objectClass )
                {
                    case "PolyBeam":
                    case "Beam":
                        {
                            if ( !IsItemPresent(eSteelObjects.kBeam) &&
                                 !IsItemPresent(eSteelObjects.kCompoundBeam) &&
                                 !IsItemPresent(eSteelObjects.kBeamWithSawCuts) &&
                                 !IsItemPresent(eSteelObjects.kBeamWithHoles) )
                            {
                                break;
                            }

                            // Unlike unnumbered parts, Quantity is not overwritten afterwards; it
                            // is whatever the constructor derives from the quantity 1 passed in.
                            BomBeamItem bi = new BomBeamItem(singleNode, 1, null);
                            // MainPartId, MainPartNum and strXslAssemblyName all take the assembly
                            // name, tying the item to the pseudo main part whose Id and BasePart
                            // hold that name.
                            bi.MainPartId = assemblyName;
                            bi.MainPartNum = assemblyName;
                            bi.strXslAssemblyName = assemblyName;

                            // With plain beams hidden, the same saw-cut and holes rule as for
                            // unnumbered beams decides whether this beam is kept.
                            bool showBeam = true;

                            if ( !IsItemPresent(eSteelObjects.kBeam) )
                            {
                                showBeam = ( IsItemPresent(eSteelObjects.kBeamWithSawCuts) && 
                                                bi.HasValidSawCut ) ||
                                            ( IsItemPresent(eSteelObjects.kBeamWithHoles) &&
                                                bi.hasHoles() );
                            }

                            if ( false == bi.usedForList() || ( !showBeam ) )
                            {
                                break;
                            }

                            Array.Resize( ref BomBeams, BomBeams.Length + 1 );
                            BomBeams.SetValue( bi, BomBeams.Length - 1 );
                            break;
                        }
                    // Bent beams from single parts are gated by kBentBeam alone.
                    case "BentBeam":
                        {
                            if ( !IsItemPresent(eSteelObjects.kBentBeam) )
                            {
                                break;
                            }

                            BomBentBeamItem bi = new BomBentBeamItem(singleNode, 1,null);
                            bi.MainPartId = assemblyName;
                            bi.MainPartNum = assemblyName;
                            bi.strXslAssemblyName = assemblyName;

                            if ( false == bi.usedForList() )
                            {
                                break;
                            }

                            Array.Resize( ref BomBentBeams, BomBentBeams.Length + 1 );
                            BomBentBeams.SetValue( bi, BomBentBeams.Length - 1 );
                            break;
                        }
                    // Either class value is read as a compound beam, kept while plain or compound
                    // beams are visible.
                    case "CoumpoundBeam":
                    case "CompoundBeam":
                        {
                            if ( !IsItemPresent(eSteelObjects.kBeam) &&
                                 !IsItemPresent(eSteelObjects.kCompoundBeam) )
                            {
                                break;
                            }

                            BomCompoundBeamItem cbi = new BomCompoundBeamItem(singleNode, 1, null);
                            cbi.MainPartId = assemblyName;
                            cbi.MainPartNum = assemblyName;
                            cbi.strXslAssemblyName = assemblyName;

                            if ( false == cbi.usedForList() )
                            {
                                break;
                            }

                            Array.Resize( ref BomCompoundBeams, BomCompoundBeams.Length + 1 );
                            BomCompoundBeams.SetValue( cbi, BomCompoundBeams.Length - 1 );
                            break;
                        }
                    // The plate case and the remaining cases repeat the same steps: visibility
                    // check, construction, owner fields from assemblyName, usedForList filter,
                    // append.
                    case "Plate":
                        {
                            if ( !IsItemPresent(eSteelObjects.kPlate) )
                            {
                                break;
                            }

                            BomPlateItem pi = new BomPlateItem(singleNode ,
                                                                1L, 
                                                                null );
                            pi.MainPartId = assemblyName;
                            pi.MainPartNum = assemblyName;
                            pi.strXslAssemblyName = assemblyName;

                            if ( false == pi.usedForList() )
                            {
                                break;
                            }

                            Array.Resize( ref BomPlates, BomPlates.Length + 1 );
                            BomPlates.SetValue( pi, BomPlates.Length - 1 );
                            break;
                        }
                    case "Grating":
                        {
                            if ( !IsItemPresent(eSteelObjects.kGrating) )
                            {
                                break;
                            }

                            BomGratingItem gi = new BomGratingItem(singleNode, 1,null);
                            gi.MainPartId = assemblyName;
                            gi.MainPartNum = assemblyName;
                            gi.strXslAssemblyName = assemblyName;

                            if ( false == gi.usedForList() )
                            {
                                break;
                            }

                            Array.Resize( ref BomGratings, BomGratings.Length + 1 );
                            BomGratings.SetValue( gi, BomGratings.Length - 1 );
                            break;
                        }
                    case "SpecialPart":
                        {
                            if ( !IsItemPresent(eSteelObjects.kArticle) )
                            {
                                break;
                            }

                            BomArticleItem ai = new BomArticleItem(singleNode, 1, null);
                            ai.MainPartId = assemblyName;
                            ai.MainPartNum = assemblyName;
                            ai.strXslAssemblyName = assemblyName; 

                            if ( false == ai.usedForList() )
                            {
                                break;
                            }

                            Array.Resize( ref BomArticles, BomArticles.Length + 1 );
                            BomArticles.SetValue( ai, BomArticles.Length - 1 );
                            break;
                        }
                    case "ConcreteBeam":
                        {
                            if ( !IsItemPresent( eSteelObjects.kConcreteBeam ) )
                            {
                                break;
                            }

                            BomConcreteBeamItem cbi = new BomConcreteBeamItem( singleNode, 1, null );
                            cbi.MainPartId = assemblyName;
                            cbi.MainPartNum = assemblyName;
                            cbi.strXslAssemblyName = assemblyName;

                            if ( false == cbi.usedForList() )
                            {
                                break;
                            }

                            Array.Resize( ref BomConcreteBeams, BomConcreteBeams.Length + 1 );
                            BomConcreteBeams.SetValue( cbi, BomConcreteBeams.Length - 1 );
                            break;
                        }
                    case "ConcreteBeamBent":
                        {
                            if ( !IsItemPresent( eSteelObjects.kConcreteBeamBent ) )
                            {
                                break;
                            }

                            BomConcreteBeamBentItem bbi = new BomConcreteBeamBentItem( singleNode, 1, null );
                            bbi.MainPartId = assemblyName;
                            bbi.MainPartNum = assemblyName;
                            bbi.strXslAssemblyName = assemblyName;

                            if ( false == bbi.usedForList() )
                            {
                                break;
                            }

                            Array.Resize( ref BomConcreteBeamsBent, BomConcreteBeamsBent.Length + 1 );
                            BomConcreteBeamsBent.SetValue( bbi, BomConcreteBeamsBent.Length - 1 );
                            break;
                        }
                    case "TimberBeam":
                        {
                            if ( !IsItemPresent( eSteelObjects.kTimberBeam ) )
                            {
                                break;
                            }

                            BomTimberBeamItem bi = new BomTimberBeamItem( singleNode, 1, null );
                            bi.MainPartId = assemblyName;
                            bi.MainPartNum = assemblyName;
                            bi.strXslAssemblyName = assemblyName;

                            if ( false == bi.usedForList() )
                            {
                                break;
                            }

                            Array.Resize( ref BomTimberBeams, BomTimberBeams.Length + 1 );
                            BomTimberBeams.SetValue( bi, BomTimberBeams.Length - 1 );
                            break;
                        }
                    case "Wall":
                        {
                            if ( !IsItemPresent( eSteelObjects.kWall ) )
                            {
                                break;
                            }

                            BomWallItem pi = new BomWallItem( singleNode,
                                                                1, 
                                                                null );
                            pi.MainPartId = assemblyName;
                            pi.MainPartNum = assemblyName;
                            pi.strXslAssemblyName = assemblyName;

                            if ( false == pi.usedForList() )
                            {
                                break;
                            }

                            Array.Resize( ref BomWalls, BomWalls.Length + 1 );
                            BomWalls.SetValue( pi, BomWalls.Length - 1 );
                            break;
                        }
                    case "Slab":
                        {
                            if ( !IsItemPresent( eSteelObjects.kSlab ) )
                            {
                                break;
                            }

                            BomSlabItem pi = new BomSlabItem( singleNode,
                                                                1, 
                                                                null );
                            pi.MainPartId = assemblyName;
                            pi.MainPartNum = assemblyName;
                            pi.strXslAssemblyName = assemblyName;

                            if ( false == pi.usedForList() )
                            {
                                break;
                            }

                            Array.Resize( ref BomSlabs, BomSlabs.Length + 1 );
                            BomSlabs.SetValue( pi, BomSlabs.Length - 1 );
                            break;
                        }
                    case "FootingIsolated":
                        {
                            if ( !IsItemPresent( eSteelObjects.kFootingIsolated ) )
                            {
                                break;
                            }

                            BomFootingIsolatedItem fii = new BomFootingIsolatedItem( singleNode, 1, null );
                            fii.MainPartId = assemblyName;
                            fii.MainPartNum = assemblyName;
                            fii.strXslAssemblyName = assemblyName;

                            if ( false == fii.usedForList() )
                            {
                                break;
                            }

                            Array.Resize( ref BomFootingsIsolated,BomFootingsIsolated.Length + 1 );
                            BomFootingsIsolated.SetValue( fii, BomFootingsIsolated.Length - 1 );
                            break;
                        }

                }
            }

            return true;
        }
        /// <summary>
        /// True for kNormal, kStructuredList and kMainPartsList, the same set isNumPFromMPNum
        /// treats as always true; false for every other type.
        /// </summary>
        static public bool isTemplateStructured()
		{
			if (m_BomTemplateType == eTemplateType.kNormal ||
				m_BomTemplateType == eTemplateType.kStructuredList ||
				m_BomTemplateType == eTemplateType.kMainPartsList)
			{
				return true;
			}
			return false;
		}

        /// <summary>
        /// Builds the output structure for the current template type and header, runs its value and
        /// grouping steps and writes the result to the process XML path, returning the structure.
        /// It reads Header and the template type, so a completed fill must come first.
        /// </summary>
        static public BomLogicGroupTop WriteXml( ref BomUnits bomUnits )
        {
            // Passed by ref to writeXml and not read again here.
            LogicSummaryInfo lsInfo = new LogicSummaryInfo();
            Header.Template = m_strTemplateName;
            Header.TemplateType = (int) m_BomTemplateType;

            // XmlTextWriter given a file path creates or overwrites that file, and
            // Encoding.Unicode makes it UTF-16.
            XmlTextWriter textWriter = new XmlTextWriter( BomUtils.GetProcessXMLFullPath(),System.Text.Encoding.Unicode);
			
		
         
            textWriter.WriteStartDocument();
            textWriter.WriteComment("Xml by Welvidex");


            // The steps run in a fixed order: items get their values, identical children are
            // grouped, group values are computed, tokens are expanded with the mapping list, then
            // the XML is written.
            BomLogicGroupTop structure = BomLogicGroup.createAllStructure( m_BomTemplateType );

            structure.setHeader(Header);
            structure.calculateValuesForItems();
            structure.groupIdenticalChildren();
            structure.calculateValues();
            structure.evaluateTokens(m_MappingList, ref bomUnits); // make sure to do this after we have values.
            structure.writeXml( ref textWriter, ref lsInfo );

            // Flush and Close finish the document and release the file before the structure is
            // returned.
            textWriter.Flush();
            textWriter.Close();

            return structure;
        }

        // Orphan Objects are united in one main part.
        // In this main part there can be only bolts and anchors
        // because of optimization.
        private static void AppendOrphanObjects(XmlDocument xmlDoc)
        {
            // The early return below also skips the plain boltPattern and anchorPattern sections
            // at the end, so those are read only while site bolts or site anchors are visible.
            bool needToAppend = false;
            // check if Site objects are present
            needToAppend = IsItemPresent( eSteelObjects.kBoltPatternOnSite ) ||
                           IsItemPresent( eSteelObjects.kAnchorPatternOnSite );

            if ( !needToAppend )
            {
                return;
            }

            // First Add Orphan bolts
            if ( IsItemPresent(eSteelObjects.kBoltPatternOnSite) )
            {
                // Site bolts are read both directly under parts and inside assemblies; the type
                // loop below walks the two lists one after the other.
                XmlNodeList parts = xmlDoc.SelectNodes("//modelExtract/parts/boltPatternOnSite");
		        XmlNodeList partsa = xmlDoc.SelectNodes("//modelExtract/parts/assembly/boltPatternOnSite");

                if ( parts.Count > 0 || partsa.Count > 0) // orphans for the 'bolts-group' option, this statement intercepts the site or non-site bolts
                {
                    BomBoltItem [] tmpOrphanBolts = new BomBoltItem [0];

			        // register our temporary main part
                    string def = "-";
                    // Each site section registers its own pseudo main part with BasePart
                    // "OrphanNodes" and a Num of five spaces, so running both sections adds two
                    // such entries; orphan items take that BasePart and Num as owner.
                    BomMainPart orphans = new BomMainPart(def);
				    orphans.Num = "     ";
				    orphans.BasePart = "OrphanNodes";
                    orphans.Quantity = 1;
                    orphans.XQuantity = 1;

                    Array.Resize( ref MainParts, MainParts.Length + 1 );
                    MainParts.SetValue( orphans, MainParts.Length - 1 );

                    for ( int type = 0; type < 2; type++ )
                    {
                        XmlNodeList xnl = null;
                        if ( type == 0 )
                        {
                            xnl = parts;
                        }
                        else
                        {
                            xnl = partsa;
                        }

			            foreach (XmlNode node in xnl) // I check both the potential structures in the xml
			            {	
                            BomBoltItem boltItem = new BomBoltItem (node, 1);
                            if ( false == boltItem.usedForList() )
                                continue;

                            // A tie bolt is kept only while site anchors are visible.
                            if ( !IsItemPresent(eSteelObjects.kAnchorPatternOnSite) &&
                                 boltItem.isTieBolt )
                            {
                                continue;
                            }

                            if ( !IsItemPresent(eSteelObjects.kBoltPatternOnSite) &&
                                 !boltItem.isTieBolt )
                            {
                                continue;
                            }

                            boltItem.MainPartId = orphans.BasePart;
                            boltItem.MainPartNum = orphans.Num;

                            // Explosion applies when exploded bolts are visible (and mapping bolts
                            // are not, see ExplodedBoltsPresent), or when a DSTV template shows
                            // mapping bolts.
                            if ( ExplodedBoltsPresent() ||
                                 ( IsDstvTemplate() && MappingBoltsPresent() ) )
                            {
                                if ( boltItem.isExplodable() )
                                {
                                    // An explodable bolt is replaced by its components, capped by
                                    // getNumberOfNeccessaryBoltComponents: with four components
                                    // and a DSTV mapping table of two entries only the first two
                                    // are added.
                                    BomBoltItem[] boltArray = boltItem.getAllFromBoltSet();
				                    int nNeccessaryComponents = getNumberOfNeccessaryBoltComponents( boltItem, boltArray.Length );

                                    // A bolt with a first connected object outside a DSTV template
                                    // is held in tmpOrphanBolts for regrouping by main part; any
                                    // other bolt goes straight into BomBoltsSite.
                                    if ( !String.IsNullOrEmpty(boltItem.FirstConnObjId) && !IsDstvTemplate() )
                                    {
                                        // part of standard groups
                                        int nLength = tmpOrphanBolts.Length;
                                        Array.Resize( ref tmpOrphanBolts, nLength + nNeccessaryComponents );
                                        for (int i = 0; i < nNeccessaryComponents ; i++ )
                                        {
                                            tmpOrphanBolts.SetValue( boltArray[i], nLength + i );
                                        }
                                    }
                                    else
                                    {
                                        // site bolts
                                        int nLength = BomBoltsSite.Length;
                                        Array.Resize( ref BomBoltsSite, nLength + nNeccessaryComponents );
                                        for (int i = 0; i < nNeccessaryComponents ; i++ )
                                        {
                                            BomBoltsSite.SetValue( boltArray[i], nLength + i );
                                        }
                                    }
                                }
                                else
                                {
                                    if ( !String.IsNullOrEmpty(boltItem.FirstConnObjId) && !IsDstvTemplate() )
                                    {
                                        // part of standard groups
                                        Array.Resize( ref tmpOrphanBolts, tmpOrphanBolts.Length + 1 );
                                        tmpOrphanBolts.SetValue( boltItem, tmpOrphanBolts.Length - 1 );
                                    }
                                    else
                                    {
                                        // site bolt
                                        Array.Resize( ref BomBoltsSite, BomBoltsSite.Length + 1 );
                                        BomBoltsSite.SetValue( boltItem, BomBoltsSite.Length - 1 );
                                    }
                                }
                            }
                            else
                            {
                                if ( !String.IsNullOrEmpty(boltItem.FirstConnObjId) && !IsDstvTemplate() )
                                {
                                    // part of standard groups
                                    Array.Resize( ref tmpOrphanBolts, tmpOrphanBolts.Length + 1 );
                                    tmpOrphanBolts.SetValue( boltItem, tmpOrphanBolts.Length - 1 );
                                }
                                else
                                {
                                    // site bolt
                                    Array.Resize( ref BomBoltsSite, BomBoltsSite.Length + 1 );
                                    BomBoltsSite.SetValue( boltItem, BomBoltsSite.Length - 1 );
                                }
                            }
                        }
                    }
                    // Regrouping runs once, after both lists, so bolts from assemblies and from
                    // the top level are matched to main parts together.
                    regroupAndAssignTempOrphanBolts( ref tmpOrphanBolts );
                }
            }

            // Now Add Orphan anchors
            if ( IsItemPresent(eSteelObjects.kAnchorPatternOnSite) )
            {
                // Site anchors are read from the same two places as site bolts and registered
                // under their own pseudo main part.
                XmlNodeList parts = xmlDoc.SelectNodes("//modelExtract/parts/anchorPatternOnSite");
		        XmlNodeList partsa = xmlDoc.SelectNodes("//modelExtract/parts/assembly/anchorPatternOnSite");

                if ( parts.Count > 0 || partsa.Count > 0)
                {
                    if ( IsItemPresent(eSteelObjects.kAnchorPatternOnSite) )
                    {
                        BomAnchorItem [] tmpOrphanAnchor = new BomAnchorItem [0];

			            // register our temporary main part
                        string def = "-";
			            BomMainPart orphans = new BomMainPart(def);
				        orphans.Num = "     ";
				        orphans.BasePart = "OrphanNodes";
                        orphans.Quantity = 1;
				        orphans.XQuantity = 1;

                        Array.Resize( ref MainParts, MainParts.Length + 1 );
                        MainParts.SetValue( orphans, MainParts.Length - 1 );

                        for ( int type = 0; type < 2; type++ )
                        {
                            XmlNodeList xnl = null;
                            if ( type == 0 )
                            {
                                xnl = parts;
                            }
                            else
                            {
                                xnl = partsa;
                            }

			                foreach (XmlNode node in xnl) // I check if both the potential structures in the xml
			                {	
                                // Anchors have no tie-bolt filter; every anchor that usedForList
                                // accepts is routed.
                                BomAnchorItem anchorItem = new BomAnchorItem (node, 1);
                                if ( false == anchorItem.usedForList() )
                                    continue;

                                anchorItem.MainPartId = orphans.BasePart;
                                anchorItem.MainPartNum = orphans.Num;

                                // Anchors explode only when kExplodedAnchor is visible; the DSTV
                                // mapping rule used for bolts does not trigger explosion here,
                                // although getNumberOfNeccessaryAnchorComponents still caps the
                                // count under it.
                                if ( ExplodedAnchorsPresent() )
                                {
                                    if ( anchorItem.isExplodable() )
                                    {
                                        BomAnchorItem[] anchorArray = anchorItem.getAllFromAnchorSet();
				                        int nNeccessaryComponents = getNumberOfNeccessaryAnchorComponents( anchorItem, anchorArray.Length );

                                        // The same routing as for bolts: a first connected object
                                        // outside a DSTV template sends the anchor to regrouping,
                                        // anything else goes to BomAnchorsSite.
                                        if ( !String.IsNullOrEmpty(anchorItem.FirstConnObjId) && !IsDstvTemplate() )
                                        {
                                            // part of standard groups
                                            int nLength = tmpOrphanAnchor.Length;
                                            Array.Resize( ref tmpOrphanAnchor, nLength + nNeccessaryComponents );
                                            for (int i = 0; i < nNeccessaryComponents ; i++ )
                                            {
                                                tmpOrphanAnchor.SetValue( anchorArray[i], nLength + i );
                                            }
                                        }
                                        else
                                        {
                                            // site bolts
                                            int nLength = BomAnchorsSite.Length;
                                            Array.Resize( ref BomAnchorsSite, nLength + nNeccessaryComponents );
                                            for (int i = 0; i < nNeccessaryComponents ; i++ )
                                            {
                                                BomAnchorsSite.SetValue( anchorArray[i], nLength + i );
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if ( !String.IsNullOrEmpty(anchorItem.FirstConnObjId) && !IsDstvTemplate() )
                                        {
                                            // standard
                                            Array.Resize( ref tmpOrphanAnchor, tmpOrphanAnchor.Length + 1 );
                                            tmpOrphanAnchor.SetValue( anchorItem, tmpOrphanAnchor.Length - 1 );
                                        }
                                        else
                                        {
                                            // site bolt
                                            Array.Resize( ref BomAnchorsSite, BomAnchorsSite.Length + 1 );
                                            BomAnchorsSite.SetValue( anchorItem, BomAnchorsSite.Length - 1 );
                                        }
                                    }
                                }
                                else
                                {
                                    if ( !String.IsNullOrEmpty(anchorItem.FirstConnObjId) && !IsDstvTemplate() )
                                    {
                                        // standard
                                        Array.Resize( ref tmpOrphanAnchor, tmpOrphanAnchor.Length + 1 );
                                        tmpOrphanAnchor.SetValue( anchorItem, tmpOrphanAnchor.Length - 1 );
                                    }
                                    else
                                    {
                                        // site bolt
                                        Array.Resize( ref BomAnchorsSite, BomAnchorsSite.Length + 1 );
                                        BomAnchorsSite.SetValue( anchorItem, BomAnchorsSite.Length - 1 );
                                    }
                                }
                            }
                        }
                        // Anchor regrouping likewise runs once, after both lists.
                        regroupAndAssignTempOrphanAnchors( ref tmpOrphanAnchor );
                    }
                }
            }

            // Now Add Orphan bolts
            if ( IsItemPresent(eSteelObjects.kBoltPattern) )
            {
                // Plain orphan bolts come only from boltPattern nodes directly under parts and all
                // land in BomBolts, exploded under the same condition as site bolts but without
                // regrouping.
                XmlNodeList parts = xmlDoc.SelectNodes("//modelExtract/parts/boltPattern");

                foreach ( XmlNode node in parts )
                {
                    BomBoltItem boltItem = new BomBoltItem (node, 1);
                    if ( false == boltItem.usedForList() )
			            continue;

                    if ( ExplodedBoltsPresent() ||
                            ( IsDstvTemplate() && MappingBoltsPresent() ) )
                    {
                        if ( boltItem.isExplodable() )
                        {
                            BomBoltItem[] boltArray = boltItem.getAllFromBoltSet();
				            int nNeccessaryComponents = getNumberOfNeccessaryBoltComponents( boltItem, boltArray.Length );

                            int nLength = BomBolts.Length;
                            Array.Resize( ref BomBolts, nLength + nNeccessaryComponents );
                            for (int i = 0; i < nNeccessaryComponents ; i++ )
                            {
                                BomBolts.SetValue( boltArray[i], nLength + i );
                            }

                        }
                        else
                        {
                            Array.Resize( ref BomBolts, BomBolts.Length + 1 );
                            BomBolts.SetValue( boltItem, BomBolts.Length - 1 );
                        }
                    }
                    else
                    {
                        Array.Resize( ref BomBolts, BomBolts.Length + 1 );
                        BomBolts.SetValue( boltItem, BomBolts.Length - 1 );
                    }
                }
            }

            // Now Add Orphan anchors
            if ( IsItemPresent(eSteelObjects.kAnchorPattern) )
            {
                // Plain orphan anchors come only from anchorPattern nodes directly under parts and
                // all land in BomAnchors, exploded only when exploded anchors are visible.
                XmlNodeList parts = xmlDoc.SelectNodes("//modelExtract/parts/anchorPattern");

                foreach ( XmlNode node in parts )
                {	
                    BomAnchorItem anchorItem = new BomAnchorItem (node, 1);
                    if ( false == anchorItem.usedForList() )
                        continue;

                    if ( ExplodedAnchorsPresent() )
                    {
                        if ( anchorItem.isExplodable() )
                        {					
                            BomAnchorItem[] anchorArray = anchorItem.getAllFromAnchorSet();
				            int nNeccessaryComponents = getNumberOfNeccessaryAnchorComponents( anchorItem, anchorArray.Length );

                            int nLength = BomAnchors.Length;
                            Array.Resize( ref BomAnchors, nLength + nNeccessaryComponents );
                            for (int i = 0; i < nNeccessaryComponents ; i++ )
                            {
                                BomAnchors.SetValue( anchorArray[i], nLength + i );
                            }

                        }
                        else
                        {
                            Array.Resize( ref BomAnchors, BomAnchors.Length + 1 );
                            BomAnchors.SetValue( anchorItem, BomAnchors.Length - 1 );
                        }
                    }
                    else
                    {
                        Array.Resize( ref BomAnchors, BomAnchors.Length + 1 );
                        BomAnchors.SetValue( anchorItem, BomAnchors.Length - 1 );
                    }
                }
            }
        }

        // The merging of site bolts after the pair mainpart -  indirectly connected (by other site bolts)
        // object is very tricky because we must consider that assemblies can contain the same mainparts
        // as the global database (because the mainparts are the same)
        // but also, the site bolts position may be modified by the user's move command
        // in order to optimize the split mainparts' merging algorithm we also
        // use the eEqualPartIDs in order to copy explicitly each site bolt in the group near to the mainpart
        // Stept One -> regroup the site bolts and assign them based on mainparts
        // Step Two -> if a mainpart has more bolts than his partner -> split the mainpart dublicating the bolts
        static private void regroupAndAssignTempOrphanBolts( ref BomBoltItem[]tmpBolts )
        {
            // Nothing happens without held-back bolts; otherwise every main part is checked in
            // turn against the held bolts.
            if ( tmpBolts.Length == 0 )
                return;

            // Indices into tmpBolts of bolts matched to any main part; a bolt matching several
            // main parts is recorded more than once, and each recorded bolt is left out of the
            // final catch-all copy.
            ArrayList processedGrIds = new ArrayList();
            
            // MainParts.Length is read on each pass, so a main part split off inside this loop is
            // visited later with the equal-part ids left on it.
            for ( int i = 0; i < MainParts.Length; i++ )
			{
		        BomMainPart bmp = MainParts[i];
                BomBoltItem[] helpGroup = new BomBoltItem[0];
                foreach ( BomBoltItem bi in tmpBolts )
                {
                    // A bolt belongs to this main part when its first connected object is one of
                    // the part's equal-part ids.
                    if ( bmp.m_strEqualPartIDs.Contains( bi.FirstConnObjId ) )
                    {
                        Array.Resize(ref helpGroup, helpGroup.Length + 1);
                        helpGroup.SetValue( bi, helpGroup.Length - 1 );
                        processedGrIds.Add( Array.IndexOf( tmpBolts, bi ) );
                    }
                }
		        // Only helpGroup[0] and the bolts sharing its connected object are placed into
		        // BomBoltsSite for this main part; bolts on other connected objects of the same
		        // part serve only as comparison groups.
		        if ( helpGroup.Length != 0 )
		        {
			        // apply the base part - and the first conn obj
			        helpGroup[0].MainPartId = bmp.BasePart;
			        helpGroup[0].MainPartNum = bmp.Num;

			        // merge in the result list
			        Array.Resize(ref BomBoltsSite, BomBoltsSite.Length + 1);
			        BomBoltsSite.SetValue( helpGroup[0], BomBoltsSite.Length - 1 );
				
			        int bGr = 1 ; // number of times
                    BomBoltItem [] boltGroup = new BomBoltItem[0];
                    ArrayList elementIDs = new ArrayList();
                    elementIDs.Add( helpGroup[0].FirstConnObjId );

                    // boltGroup collects the bolts on the first connected object, and its count is
                    // at least 1 because helpGroup[0] itself matches.
                    int boltsNumberInGrFirst = getNumberOfBoltsFromTheSameElement( helpGroup[0].FirstConnObjId, helpGroup, ref boltGroup );
                    bGr *=  boltsNumberInGrFirst ; // number of bolts in the first group

			        for ( int j = 1; j < helpGroup.Length; j++ ) 
			        {
                        if ( helpGroup[0].FirstConnObjId == helpGroup[j].FirstConnObjId )
                        {
					        helpGroup[j].MainPartId = bmp.BasePart;
					        helpGroup[j].MainPartNum = bmp.Num; // force copy
					        Array.Resize(ref BomBoltsSite, BomBoltsSite.Length + 1);
					        BomBoltsSite.SetValue( helpGroup[j], BomBoltsSite.Length - 1 );
                        }
                        else
                        {
                            BomBoltItem [] tempBoltGroup = new BomBoltItem [0];
                            // Another connected object counts as an identical use when it carries
                            // the same number of bolts and compareBoltGroups pairs them one to
                            // one; its id then joins elementIDs, and bGr grows by one per such
                            // bolt.
                            if ( boltsNumberInGrFirst == getNumberOfBoltsFromTheSameElement(helpGroup[j].FirstConnObjId, helpGroup, ref tempBoltGroup ) )
                            {
                                if ( true == compareBoltGroups(boltGroup, tempBoltGroup) )
                                {
                                    bGr++;
                                    if ( elementIDs.Contains(helpGroup[j].FirstConnObjId) == false )
                                        elementIDs.Add( helpGroup[j].FirstConnObjId );
                                }
                            }
                        }
			        }
                    // finally check if the boltsNumberInGrFirst if equal to the mainpart quantity
                    long usedQuantity = 0;
                    // usedQuantity sums the equal-part quantities of the connected objects found
                    // with identical bolt groups, each parsed from its text: ids A and B with
                    // quantities 2 and 1 give 3.
                    for ( int k = 0; k < elementIDs.Count; k++)
                    {
                        int index = bmp.m_strEqualPartIDs.IndexOf( elementIDs[k] );
                        if ( index > -1 )
                        {
                            usedQuantity += int.Parse(bmp.m_strEqualPartQuantities[index].ToString());
                        }
                    }
                    long tmpNewQuantity = (bGr / boltsNumberInGrFirst);
                    tmpNewQuantity = usedQuantity; // new variant
                    // When fewer pieces carry the bolts than the main part's Quantity, the part is
                    // split: with Quantity 5 and usedQuantity 3, the new copy gets 5 - 3 = 2
                    // pieces and the original keeps 3.
                    if (tmpNewQuantity < bmp.Quantity )
                    {
                        tmpNewQuantity = bmp.Quantity - tmpNewQuantity;
                        // The copy is taken before the original is scaled, so it starts from the
                        // full totals.
                        BomMainPart newMp = new BomMainPart(bmp);
                        Array.Resize( ref MainParts, MainParts.Length + 1 );
                        MainParts.SetValue( newMp, MainParts.Length - 1 );

                        // The original's equal-part lists are emptied here; the ids that carry the
                        // bolts are moved back from the copy further down.
                        bmp.m_strEqualPartIDs.Clear();
                        bmp.m_strEqualPartQuantities.Clear();

                        // subtract a part from the old mainpart and add it to the new one
                        bmp.TotalPaint *= (double)(bmp.Quantity - tmpNewQuantity)/(double)bmp.Quantity;
                        bmp.TotalPrice *= (double)(bmp.Quantity - tmpNewQuantity)/(double)bmp.Quantity;
                        bmp.TotalWeight *= (double)(bmp.Quantity - tmpNewQuantity)/(double)bmp.Quantity;
                        bmp.TotalExactWeight *= (double)(bmp.Quantity - tmpNewQuantity)/(double)bmp.Quantity;
                        bmp.TotalAmount = (bmp.TotalAmount * (bmp.Quantity - tmpNewQuantity)) / bmp.Quantity;

                        newMp.TotalPaint *= (double)tmpNewQuantity /(double)bmp.Quantity;
                        newMp.TotalPrice *= (double)tmpNewQuantity/(double)bmp.Quantity;
                        newMp.TotalWeight *= (double)tmpNewQuantity/(double)bmp.Quantity;
                        newMp.TotalExactWeight *= (double)tmpNewQuantity/(double)bmp.Quantity;
                        newMp.TotalAmount = (newMp.TotalAmount * tmpNewQuantity) / bmp.Quantity;

                        // Quantities change only after both scalings, because the factors divide
                        // by the old Quantity.
                        bmp.Quantity = bmp.Quantity - tmpNewQuantity;
                        bmp.XQuantity = bmp.XQuantity - tmpNewQuantity;

                        newMp.Quantity = tmpNewQuantity;
                        newMp.XQuantity = tmpNewQuantity;
                        // The copy gets a "#Split" suffix on Id and BasePart, so items handed to
                        // it by splitItemsFromMainPart can be told apart from the original's.
                        newMp.Id = getNewNameForSplitting( newMp.Id );
                        // With splittingBolts true, splitItemsFromMainPart copies every other
                        // owned item kind, site anchors included, but only rescales the site bolts
                        // already assigned to the original.
                        newMp.BasePart = getNewNameForSplitting( newMp.BasePart );

                        // now duplicate the mainpart and change the mainpart bolts assocated quantity to bmp.Quantity
                        splitItemsFromMainPart( bmp.Quantity, tmpNewQuantity, bmp.BasePart, bmp.Num, newMp.BasePart, true );

                        // Now move the used item groups from the new main part back to the old one
                        for ( int j = 0; j < elementIDs.Count; j++ )
                        {
                            // Each used connected-object id and its quantity move from the copy
                            // back to the original, so the original keeps the pieces that carry
                            // the bolts and the copy the rest.
                            int indexInOldMp = newMp.m_strEqualPartIDs.IndexOf( elementIDs[j] );
                            if ( indexInOldMp > -1 )
                            {
                                bmp.m_strEqualPartIDs.Add( elementIDs[j] );
                                bmp.m_strEqualPartQuantities.Add(newMp.m_strEqualPartQuantities[indexInOldMp]);
                                newMp.m_strEqualPartIDs.RemoveAt( indexInOldMp );
                                newMp.m_strEqualPartQuantities.RemoveAt( indexInOldMp );
                            }
                        }
                    }
                    else
                    {
                        // With no split needed, the bolts on the first connected object record the
                        // used piece count as their main-part quantity.
                        for ( int k = 0; k < boltGroup.Length; k++ )
                        {
                            boltGroup[k].m_mainPartQuantity = tmpNewQuantity;
                        }
                    }
		        }
			}
            // At the end copy all the remaining bolts in the DisplayArray
            for ( int k = 0; k < tmpBolts.Length; k++ )
            {
                // Bolts never matched to any main part are still listed, with their owner
                // unchanged.
                if ( processedGrIds.Contains( k ) == false )
                {
			        Array.Resize(ref BomBoltsSite, BomBoltsSite.Length + 1);
			        BomBoltsSite.SetValue( tmpBolts[k], BomBoltsSite.Length - 1 );
                }
            }
        }

        static private void regroupAndAssignTempOrphanAnchors( ref BomAnchorItem []tmpAnchor )
        {
            // Same procedure as the bolt regroup, applied to held-back site anchors and
            // BomAnchorsSite; here the split passes false, so splitItemsFromMainPart copies owned
            // site bolts rather than site anchors.
            if ( tmpAnchor.Length == 0 )
                return;

            ArrayList processedGrIds = new ArrayList();
            for ( int i = 0; i < MainParts.Length; i++ )
			{
		        BomMainPart bmp = MainParts[i];

                BomAnchorItem [] helpGroup = new BomAnchorItem[0];
                foreach ( BomAnchorItem bi in tmpAnchor )
                {
                    // An anchor belongs to this main part when its first connected object is one
                    // of the part's equal-part ids.
                    if ( bmp.m_strEqualPartIDs.Contains( bi.FirstConnObjId ) )
                    {
                        Array.Resize(ref helpGroup, helpGroup.Length + 1);
                        helpGroup.SetValue( bi, helpGroup.Length - 1 );
                        processedGrIds.Add( Array.IndexOf( tmpAnchor, bi ) );
                    }
                }

                if ( helpGroup.Length != 0 )
		        {
			        // apply the base part - and the first conn obj
			        helpGroup[0].MainPartId = bmp.BasePart;
			        helpGroup[0].MainPartNum = bmp.Num;

			        // merge in the result list
			        Array.Resize(ref BomAnchorsSite, BomAnchorsSite.Length + 1);
			        BomAnchorsSite.SetValue( helpGroup[0], BomAnchorsSite.Length - 1 );
				
			        int bGr = 1 ; // number of times
                    BomAnchorItem [] boughtAnchorGr = new BomAnchorItem[0];
                    ArrayList conIDs = new ArrayList();
                    conIDs.Add( helpGroup[0].FirstConnObjId );

                    // boughtAnchorGr collects the anchors on the first connected object; its count
                    // is at least 1.
                    int boltsNumberInGrFirst = getNumberOfAnchorsFromTheSameElement(helpGroup[0].FirstConnObjId, helpGroup, ref boughtAnchorGr );
                    bGr *= boltsNumberInGrFirst; // number of bolts in the first group

			        for ( int j = 1; j < helpGroup.Length; j++ )
			        {
                        if ( helpGroup[0].FirstConnObjId == helpGroup[j].FirstConnObjId )
				        {
					        helpGroup[j].MainPartId = bmp.BasePart;
					        helpGroup[j].MainPartNum = bmp.Num; // force copy
					        Array.Resize(ref BomAnchorsSite, BomAnchorsSite.Length + 1);
					        BomAnchorsSite.SetValue( helpGroup[j], BomAnchorsSite.Length - 1 );
				        }
                        else
                        {
                            BomAnchorItem [] tempAnchorGroup = new BomAnchorItem [0];
                            if ( boltsNumberInGrFirst == getNumberOfAnchorsFromTheSameElement(helpGroup[j].FirstConnObjId, helpGroup, ref tempAnchorGroup ) )
                            {
                                // compareBoltGroups accepts these anchor arrays because a
                                // BomAnchorItem array converts to a BomBoltItem array, which means
                                // BomAnchorItem derives from BomBoltItem.
                                if ( true == compareBoltGroups(boughtAnchorGr, tempAnchorGroup) )
                                {
                                    bGr++;
                                    if ( conIDs.Contains(helpGroup[j].FirstConnObjId) == false )
                                        conIDs.Add( helpGroup[j].FirstConnObjId );
                                }
                            }
                        }
			        }

                    // finally check if the boltsNumberInGrFirst if equal to the mainpart quantity
                    long usedQuantity = 0;
                    for ( int k = 0; k < conIDs.Count; k++)
                    {
                        int index = bmp.m_strEqualPartIDs.IndexOf( conIDs[k] );
                        if ( index > -1 )
                        {
                            // Each quantity is parsed from its text, so a non-numeric entry throws
                            // FormatException.
                            usedQuantity += int.Parse(bmp.m_strEqualPartQuantities[index].ToString());
                        }
                    }
                    long tmpNewQuantity = (bGr / boltsNumberInGrFirst);
                    tmpNewQuantity = usedQuantity; // new variant

                    // Split condition and share arithmetic match the bolt version: Quantity 4 with
                    // usedQuantity 1 gives a copy of 3 pieces and leaves 1 on the original.
                    if (tmpNewQuantity < bmp.Quantity )
                    {
                        tmpNewQuantity = bmp.Quantity - tmpNewQuantity;
                        BomMainPart newMp = new BomMainPart(bmp);
                        Array.Resize( ref MainParts, MainParts.Length + 1 );
                        MainParts.SetValue( newMp, MainParts.Length - 1 );

                        bmp.m_strEqualPartIDs.Clear();
                        bmp.m_strEqualPartQuantities.Clear();

                        // subtract a part from the old mainpart and add it to the new one
                        bmp.TotalPaint *= (double)(bmp.Quantity - tmpNewQuantity)/(double)bmp.Quantity;
                        bmp.TotalPrice *= (double)(bmp.Quantity - tmpNewQuantity)/(double)bmp.Quantity;
                        bmp.TotalWeight *= (double)(bmp.Quantity - tmpNewQuantity)/(double)bmp.Quantity;
                        bmp.TotalExactWeight *= (double)(bmp.Quantity - tmpNewQuantity)/(double)bmp.Quantity;
                        bmp.TotalAmount = (bmp.TotalAmount * (bmp.Quantity - tmpNewQuantity)) / bmp.Quantity;

                        newMp.TotalPaint *= (double)tmpNewQuantity /(double)bmp.Quantity;
                        newMp.TotalPrice *= (double)tmpNewQuantity/(double)bmp.Quantity;
                        newMp.TotalWeight *= (double)tmpNewQuantity/(double)bmp.Quantity;
                        newMp.TotalExactWeight *= (double)tmpNewQuantity/(double)bmp.Quantity;
                        newMp.TotalAmount = (newMp.TotalAmount * tmpNewQuantity) / bmp.Quantity;

                        bmp.Quantity = bmp.Quantity - tmpNewQuantity;
                        bmp.XQuantity = bmp.XQuantity - tmpNewQuantity;

                        newMp.Quantity = tmpNewQuantity;
                        newMp.XQuantity = tmpNewQuantity;

                        newMp.Id = getNewNameForSplitting( newMp.Id );
                        newMp.BasePart = getNewNameForSplitting( newMp.BasePart );

                        // now duplicate the mainpart and change the mainpart bolts assocated quantity to bmp.Quantity
                        splitItemsFromMainPart( bmp.Quantity, tmpNewQuantity, bmp.BasePart,  bmp.Num, newMp.BasePart, false );

                        // Now move the used item groups from the new main part back to the old one
                        for ( int j = 0; j < conIDs.Count; j++ )
                        {
                            int indexInOldMp = newMp.m_strEqualPartIDs.IndexOf( conIDs[j] );
                            if ( indexInOldMp > -1 )
                            {
                                bmp.m_strEqualPartIDs.Add( conIDs[j] );
                                bmp.m_strEqualPartQuantities.Add(newMp.m_strEqualPartQuantities[indexInOldMp]);
                                newMp.m_strEqualPartIDs.RemoveAt( indexInOldMp );
                                newMp.m_strEqualPartQuantities.RemoveAt( indexInOldMp );
                            }
                        }
                    }
                    else
                    {
                        // Without a split, the anchors on the first connected object record the
                        // used piece count as their main-part quantity.
                        for ( int k = 0; k < boughtAnchorGr.Length; k++ )
                        {
                            boughtAnchorGr[k].m_mainPartQuantity = tmpNewQuantity;
                        }
                    }
                }
			}
            // At the end copy all the remaining bolts in the DisplayArray
            for ( int k = 0; k < tmpAnchor.Length; k++ )
            {
                // Anchors never matched to a main part are appended unchanged.
                if ( processedGrIds.Contains( k ) == false )
                {
			        Array.Resize(ref BomAnchorsSite, BomAnchorsSite.Length + 1);
			        BomAnchorsSite.SetValue( tmpAnchor[k], BomAnchorsSite.Length - 1 );
                }
            }
        }

        /// <summary>
        /// Appends every bolt whose FirstConnObjId equals the given id and returns the array's
        /// length afterwards; the array is not cleared first, so callers pass a fresh empty one to
        /// get a plain count, e.g. three of five bolts on id A gives 3.
        /// </summary>
        static private int getNumberOfBoltsFromTheSameElement(string firstConnObjId, BomBoltItem [] bolts, ref BomBoltItem [] boltsFromSameElement )
        {
            for ( int i = 0; i < bolts.Length; i++ )
            {
                if ( firstConnObjId == bolts[i].FirstConnObjId )
                {
                    Array.Resize(ref boltsFromSameElement, boltsFromSameElement.Length + 1);
                    boltsFromSameElement.SetValue( bolts[i], boltsFromSameElement.Length - 1 );
                }
            }
            return boltsFromSameElement.Length;
        }

        /// <summary>
        /// Anchor version of the count above, with the same append-then-count behaviour.
        /// </summary>
        static private int getNumberOfAnchorsFromTheSameElement(string firstConnObjId, BomAnchorItem [] anchor, ref BomAnchorItem [] anchorFromSameElement )
        {
            for ( int i = 0; i < anchor.Length; i++ )
            {
                if ( firstConnObjId == anchor[i].FirstConnObjId )
                {
                    Array.Resize(ref anchorFromSameElement, anchorFromSameElement.Length + 1);
                    anchorFromSameElement.SetValue( anchor[i], anchorFromSameElement.Length - 1 );
                }
            }
            return anchorFromSameElement.Length;
        }

        /// <summary>
        /// True when every bolt of the first group pairs with a distinct bolt of the second that
        /// isEqualTo it and has the same Quantity. Matched slots in boltGr2 are set to null so they
        /// cannot pair twice, which leaves the caller's second array altered. Extra bolts in the
        /// second group are not checked, and an empty first group returns true.
        /// </summary>
        static private bool compareBoltGroups(BomBoltItem [] boltGr1, BomBoltItem [] boltGr2 )
        {
            bool isEqual = true;
            foreach ( BomBoltItem firstBol in boltGr1 )
            {
                bool isEqualOne = false;
                for ( int j = 0; j < boltGr2.Length; j++ )
                {
                    if ( boltGr2[j] != null )
                    {
                        if ( firstBol.isEqualTo( boltGr2[j] ) )
                        {
                            if ( firstBol.Quantity == boltGr2[j].Quantity )
                            {
                                boltGr2[j] = null;
                                isEqualOne = true;
                                break; // stop for j
                            }
                        }
                    }
                }
                if ( false == isEqualOne )
                {
                    isEqual = false;
                    break;
                }
            }
            return isEqual;
        }

        /// <summary>
        /// Appends or bumps a "#Split" counter: "B12" becomes "B12#Split1" and "B12#Split1" becomes
        /// "B12#Split2". A tag at position 0 counts as absent, so "#Split3" becomes
        /// "#Split3#Split1"; if the text after the tag is not a number, TryParse yields 0 and the
        /// result ends in "#Split1".
        /// </summary>
        static private string getNewNameForSplitting( string strInit )
        {
            string newId = "";
            string tag = "#Split";
            int foundPos = strInit.IndexOf( tag );

            if ( foundPos < 1 )
            {
                newId = strInit + "#Split1";
            }
            else
            {
                int cutPos = 1;
                int.TryParse( strInit.Substring(foundPos + tag.Length), out cutPos );
                cutPos++;
                newId = strInit.Substring(0, foundPos) + tag + cutPos.ToString();
            }

            return newId;
        }


        /// <summary>
        /// For every item kind, each item owned by BasePart and Num keeps remainingQuantity as its
        /// main-part quantity and gains a copy owned by newBasePartName with newQuantity, keeping
        /// Num. Copies are appended with Array.Resize while foreach keeps walking the array
        /// instance it started with, so fresh copies are not visited again.
        /// </summary>
        static private void splitItemsFromMainPart( long remainingQuantity, 
                                                   long newQuantity,
                                                   string BasePart,
                                                   string Num,
                                                   string newBasePartName,
                                                   bool   splittingBolts )
        {
            foreach ( BomBeamItem bb in BomBeams )
            {
                if ( bb.MainPartId == BasePart &&
                     bb.MainPartNum == Num )
                {
                    BomBeamItem bbNew = new BomBeamItem( bb );
                    bb.m_mainPartQuantity = remainingQuantity;
                    bbNew.m_mainPartQuantity = newQuantity;
                    bbNew.MainPartId = newBasePartName;
                    bbNew.MainPartNum = Num;
                    Array.Resize( ref BomBeams, BomBeams.Length + 1 );
                    BomBeams.SetValue( bbNew, BomBeams.Length - 1 );
                }
            }

            foreach ( BomBentBeamItem bb in BomBentBeams )
            {
                if ( bb.MainPartId == BasePart &&
                     bb.MainPartNum == Num )
                {
                    BomBentBeamItem bbNew = new BomBentBeamItem( bb );
                    bb.m_mainPartQuantity = remainingQuantity;
                    bbNew.m_mainPartQuantity = newQuantity;
                    bbNew.MainPartId = newBasePartName;
                    bbNew.MainPartNum = Num;
                    Array.Resize( ref BomBentBeams, BomBentBeams.Length + 1 );
                    BomBentBeams.SetValue( bbNew, BomBentBeams.Length - 1 );
                }
            }
            foreach ( BomCompoundBeamItem cbi in BomCompoundBeams )
            {
                if ( cbi.MainPartId == BasePart &&
                     cbi.MainPartNum == Num )
                {
                    BomCompoundBeamItem cbiNew = new BomCompoundBeamItem( cbi );
                    cbi.m_mainPartQuantity = remainingQuantity;
                    cbiNew.m_mainPartQuantity = newQuantity;
                    cbiNew.MainPartId = newBasePartName;
                    cbiNew.MainPartNum = Num;
                    Array.Resize( ref BomCompoundBeams, BomCompoundBeams.Length + 1 );
                    BomCompoundBeams.SetValue( cbiNew, BomCompoundBeams.Length - 1 );
                }
            }
            foreach ( BomPlateItem pp in BomPlates )
            {
                if ( pp.MainPartId == BasePart &&
                     pp.MainPartNum == Num )
                {
                    BomPlateItem ppNew = new BomPlateItem( pp );
                    pp.m_mainPartQuantity = remainingQuantity;
                    ppNew.m_mainPartQuantity = newQuantity;
                    ppNew.MainPartId = newBasePartName;
                    ppNew.MainPartNum = Num;
                    Array.Resize( ref BomPlates, BomPlates.Length + 1 );
                    BomPlates.SetValue( ppNew, BomPlates.Length - 1 );
                }
            }
            foreach ( BomGratingItem gg in BomGratings )
            {
                if ( gg.MainPartId == BasePart &&
                     gg.MainPartNum == Num )
                {
                    BomGratingItem ggNew = new BomGratingItem( gg );
                    gg.m_mainPartQuantity = remainingQuantity;
                    ggNew.m_mainPartQuantity = newQuantity;
                    ggNew.MainPartId = newBasePartName;
                    ggNew.MainPartNum = Num;
                    Array.Resize( ref BomGratings, BomGratings.Length + 1 );
                    BomGratings.SetValue( ggNew, BomGratings.Length - 1 );
                }
            }
            foreach ( BomArticleItem aa in BomArticles )
            {
                if ( aa.MainPartId == BasePart &&
                     aa.MainPartNum == Num )
                {
                    BomArticleItem aaNew = new BomArticleItem( aa );
                    aa.m_mainPartQuantity = remainingQuantity;
                    aaNew.m_mainPartQuantity = newQuantity;
                    aaNew.MainPartId = newBasePartName;
                    aaNew.MainPartNum = Num;
                    Array.Resize( ref BomArticles, BomArticles.Length + 1 );
                    BomArticles.SetValue( aaNew, BomArticles.Length - 1 );
                }
            }

            foreach ( BomConcreteBeamItem cbi in BomConcreteBeams )
            {
                if ( cbi.MainPartId == BasePart &&
                     cbi.MainPartNum == Num )
                {
                    BomConcreteBeamItem cbiNew = new BomConcreteBeamItem( cbi );
                    cbi.m_mainPartQuantity = remainingQuantity;
                    cbiNew.m_mainPartQuantity = newQuantity;
                    cbiNew.MainPartId = newBasePartName;
                    cbiNew.MainPartNum = Num;
                    Array.Resize( ref BomConcreteBeams, BomConcreteBeams.Length + 1 );
                    BomConcreteBeams.SetValue( cbiNew, BomConcreteBeams.Length - 1 );
                }
            }
            foreach ( BomConcreteBeamBentItem cbi in BomConcreteBeamsBent )
            {
                if ( cbi.MainPartId == BasePart &&
                     cbi.MainPartNum == Num )
                {
                    BomConcreteBeamBentItem cbiNew = new BomConcreteBeamBentItem( cbi );
                    cbi.m_mainPartQuantity = remainingQuantity;
                    cbiNew.m_mainPartQuantity = newQuantity;
                    cbiNew.MainPartId = newBasePartName;
                    cbiNew.MainPartNum = Num;
                    Array.Resize( ref BomConcreteBeamsBent, BomConcreteBeamsBent.Length + 1 );
                    BomConcreteBeamsBent.SetValue( cbiNew, BomConcreteBeamsBent.Length - 1 );
                }
            }
            foreach ( BomTimberBeamItem cbi in BomTimberBeams )
            {
                if ( cbi.MainPartId == BasePart &&
                     cbi.MainPartNum == Num )
                {
                    BomTimberBeamItem cbiNew = new BomTimberBeamItem( cbi );
                    cbi.m_mainPartQuantity = remainingQuantity;
                    cbiNew.m_mainPartQuantity = newQuantity;
                    cbiNew.MainPartId = newBasePartName;
                    cbiNew.MainPartNum = Num;
                    Array.Resize( ref BomTimberBeams, BomTimberBeams.Length + 1 );
                    BomTimberBeams.SetValue( cbiNew, BomTimberBeams.Length - 1 );
                }
            }
            foreach ( BomWallItem wi in BomWalls )
            {
                if ( wi.MainPartId == BasePart &&
                     wi.MainPartNum == Num )
                {
                    BomWallItem wiNew = new BomWallItem( wi );
                    wi.m_mainPartQuantity = remainingQuantity;
                    wiNew.m_mainPartQuantity = newQuantity;
                    wiNew.MainPartId = newBasePartName;
                    wiNew.MainPartNum = Num;
                    Array.Resize( ref BomWalls, BomWalls.Length + 1 );
                    BomWalls.SetValue( wiNew, BomWalls.Length - 1 );
                }
            }
            foreach ( BomSlabItem si in BomSlabs )
            {
                if ( si.MainPartId == BasePart &&
                     si.MainPartNum == Num )
                {
                    BomSlabItem siNew = new BomSlabItem( si );
                    si.m_mainPartQuantity = remainingQuantity;
                    siNew.m_mainPartQuantity = newQuantity;
                    siNew.MainPartId = newBasePartName;
                    siNew.MainPartNum = Num;
                    Array.Resize( ref BomSlabs, BomSlabs.Length + 1 );
                    BomSlabs.SetValue( siNew, BomSlabs.Length - 1 );
                }
            }
            foreach ( BomFootingIsolatedItem fii in BomFootingsIsolated )
            {
                if ( fii.MainPartId == BasePart &&
                     fii.MainPartNum == Num )
                {
                    BomFootingIsolatedItem fiiNew = new BomFootingIsolatedItem( fii );
                    fii.m_mainPartQuantity = remainingQuantity;
                    fiiNew.m_mainPartQuantity = newQuantity;
                    fiiNew.MainPartId = newBasePartName;
                    fiiNew.MainPartNum = Num;
                    Array.Resize( ref BomFootingsIsolated, BomFootingsIsolated.Length + 1 );
                    BomFootingsIsolated.SetValue( fiiNew, BomFootingsIsolated.Length - 1 );
                }
            }
            // Connectors are copied like the other item kinds.
            foreach ( BomConnectorPatternItem cc in BomConnectors )
            {
                if ( cc.MainPartId == BasePart &&
                     cc.MainPartNum == Num )
                {
                    BomConnectorPatternItem ccNew = new BomConnectorPatternItem( cc );
                    cc.m_mainPartQuantity = remainingQuantity;
                    ccNew.m_mainPartQuantity = newQuantity;
                    ccNew.MainPartId = newBasePartName;
                    ccNew.MainPartNum = Num;
                    Array.Resize( ref BomConnectors, BomConnectors.Length + 1 );
                    BomConnectors.SetValue( ccNew, BomConnectors.Length - 1 );
                }
            }
            // Plain bolts and plain anchors are always copied for the new owner.
            foreach ( BomBoltItem bl in BomBolts )
            {
                if ( bl.MainPartId == BasePart &&
                     bl.MainPartNum == Num )
                {
                    BomBoltItem blNew = new BomBoltItem( bl );
                    bl.m_mainPartQuantity = remainingQuantity;
                    blNew.m_mainPartQuantity = newQuantity;
                    blNew.MainPartId = newBasePartName;
                    blNew.MainPartNum = Num;
                    Array.Resize( ref BomBolts, BomBolts.Length + 1 );
                    BomBolts.SetValue( blNew, BomBolts.Length - 1 );
                }
            }
            // Site bolts owned by the part are always rescaled, but copied only when
            // splittingBolts is false.
            foreach ( BomBoltItem blSite in BomBoltsSite )
            {
                if ( blSite.MainPartId == BasePart &&
                     blSite.MainPartNum == Num )
                {
                    blSite.m_mainPartQuantity = remainingQuantity;

                    if ( false == splittingBolts )
                    {
                        BomBoltItem blNew = new BomBoltItem( blSite );
                        blSite.m_mainPartQuantity = remainingQuantity;
                        blNew.m_mainPartQuantity = newQuantity;
                        blNew.MainPartId = newBasePartName;
                        blNew.MainPartNum = Num;
                        Array.Resize( ref BomBoltsSite, BomBoltsSite.Length + 1 );
                        BomBoltsSite.SetValue( blNew, BomBoltsSite.Length - 1 );
                    }
                }
            }
            foreach ( BomAnchorItem an in BomAnchors )
            {
                if ( an.MainPartId == BasePart &&
                     an.MainPartNum == Num )
                {
                    BomAnchorItem anNew = new BomAnchorItem( an );
                    an.m_mainPartQuantity = remainingQuantity;
                    anNew.m_mainPartQuantity = newQuantity;
                    anNew.MainPartId = newBasePartName;
                    anNew.MainPartNum = Num;
                    Array.Resize( ref BomAnchors, BomAnchors.Length + 1 );
                    BomAnchors.SetValue( anNew, BomAnchors.Length - 1 );
                }
            }
            // Site anchors owned by the part are always rescaled, but copied only when
            // splittingBolts is true.
            foreach ( BomAnchorItem anSite in BomAnchorsSite )
            {
                if ( anSite.MainPartId == BasePart &&
                     anSite.MainPartNum == Num )
                {
                    anSite.m_mainPartQuantity = remainingQuantity;

                    if ( splittingBolts )
                    {
                        BomAnchorItem anNew = new BomAnchorItem( anSite );
                        anSite.m_mainPartQuantity = remainingQuantity;
                        anNew.m_mainPartQuantity = newQuantity;
                        anNew.MainPartId = newBasePartName;
                        anNew.MainPartNum = Num;
                        Array.Resize( ref BomAnchorsSite, BomAnchorsSite.Length + 1 );
                        BomAnchorsSite.SetValue( anNew, BomAnchorsSite.Length - 1 );
                    }
                }
            }
        }

        /// <summary>
        /// Clears the array and refills it with the token names given to the summary expansion:
        /// item fields starting with I, main-part fields starting with M, the S summary and length
        /// fields and the MA assembly fields. Tokens added later by the summary routines, such as
        /// IWidth, IArea1 or the IExternal entries, are not in this list.
        /// </summary>
        static private void FillStringArray( ref StringArray astStringArray)
        {
            // Length is reset first, so a reused array does not keep older names.
            astStringArray.setLength( 0 );

            string sString;

            sString = "IName";
            astStringArray.sAppend( ref sString );
            sString = "IDStV";
            astStringArray.sAppend( ref sString );
            sString = "ISawLength";
            astStringArray.sAppend( ref sString );
            sString = "ISysLength";
            astStringArray.sAppend( ref sString );
            sString = "IAngleX1";
            astStringArray.sAppend( ref sString );
            sString = "IAngleX2";
            astStringArray.sAppend( ref sString );
            sString = "IAngleY1";
            astStringArray.sAppend( ref sString );
            sString = "IAngleY2";
            astStringArray.sAppend( ref sString );
            sString = "IThick";
            astStringArray.sAppend( ref sString );
            sString = "IB";
            astStringArray.sAppend( ref sString );
            sString = "IC";
            astStringArray.sAppend( ref sString );
            sString = "ID";
            astStringArray.sAppend( ref sString );
            sString = "IE";
            astStringArray.sAppend( ref sString );
            sString = "ILength";
            astStringArray.sAppend( ref sString );
            sString = "IQuantity";
            astStringArray.sAppend( ref sString );
            sString = "IGlobalQuantity";
            astStringArray.sAppend( ref sString );
            sString = "INum";
            astStringArray.sAppend( ref sString );
            sString = "IPreliminaryNum";
            astStringArray.sAppend( ref sString );
            sString = "IPNum";
            astStringArray.sAppend( ref sString );
            sString = "IClass";
            astStringArray.sAppend( ref sString );
            sString = "IMaterial";
            astStringArray.sAppend( ref sString );
            sString = "ICoating";
            astStringArray.sAppend( ref sString );
            sString = "IWeight";
            astStringArray.sAppend( ref sString );
            sString = "IPaint";
            astStringArray.sAppend( ref sString );
            sString = "IGlobalWeight";
            astStringArray.sAppend( ref sString );
            sString = "IGlobalPaint";
            astStringArray.sAppend( ref sString );
            sString = "IWeightMetre";
            astStringArray.sAppend( ref sString );
            sString = "IPaintMetre";
            astStringArray.sAppend( ref sString );
            sString = "IHoles";
            astStringArray.sAppend( ref sString );
            sString = "IRadius";
            astStringArray.sAppend( ref sString );
            sString = "INc";
            astStringArray.sAppend( ref sString );
            sString = "ICommodity";
            astStringArray.sAppend( ref sString );
            sString = "IDenotation";
            astStringArray.sAppend( ref sString );
            sString = "IAnnotation";
            astStringArray.sAppend( ref sString );
            sString = "IRole";
            astStringArray.sAppend( ref sString );
            sString = "IPrice";
            astStringArray.sAppend( ref sString );
            sString = "ITotalPrice";
            astStringArray.sAppend( ref sString );
            sString = "IGlobalPrice";
            astStringArray.sAppend( ref sString );
            sString = "ISupplier";
            astStringArray.sAppend( ref sString );
            
            sString = "MNum";
            astStringArray.sAppend( ref sString );
            sString = "MName";
            astStringArray.sAppend( ref sString );
            sString = "SSummary";
            astStringArray.sAppend( ref sString );
            sString = "MQuantity";
            astStringArray.sAppend( ref sString );
            sString = "MUnitWeight";
            astStringArray.sAppend( ref sString );
            sString = "MUnitPaint";
            astStringArray.sAppend( ref sString );
            sString = "MTotalWeight";
            astStringArray.sAppend( ref sString );
            sString = "MTotalPaint";
            astStringArray.sAppend( ref sString );
            sString = "MX";
            astStringArray.sAppend( ref sString );
            sString = "MY";
            astStringArray.sAppend( ref sString );
            sString = "MZ";
            astStringArray.sAppend( ref sString );
            sString = "MUnitAmount";
            astStringArray.sAppend( ref sString );
            sString = "MTotalAmount";
            astStringArray.sAppend( ref sString );
            sString = "MUnitPrice";
            astStringArray.sAppend( ref sString );
            sString = "MTotalPrice";
            astStringArray.sAppend( ref sString );

            sString = "SLength";
            astStringArray.sAppend( ref sString );
            sString = "SSawLength";
            astStringArray.sAppend( ref sString );
            sString = "MAssembly";
            astStringArray.sAppend( ref sString );
            sString = "MAWeight";
            astStringArray.sAppend( ref sString );
            sString = "MAPaint";
            astStringArray.sAppend( ref sString );
            sString = "MAAmount";
            astStringArray.sAppend( ref sString );
            sString = "MAMainAmount";
            astStringArray.sAppend( ref sString );
            sString = "MAPrice";
            astStringArray.sAppend( ref sString );
        }

        /// <summary>
        /// Expands strKernel for one beam: each token name is paired with the beam's value, lengths
        /// and angles turned into display text by the unit objects in bomUnits, and the text
        /// GenericString.create leaves in the wrapper becomes beam.Summary. Distance cosmetic
        /// defaults are off during the expansion.
        /// </summary>
        static private void FindSummaryNameBeam( ref string strKernel,
                                                  ref BomBeamItem beam,
                                                  ref BomUnits bomUnits )
        {
            // Switched off here and set back to 1 just before Summary is assigned; only the
            // distance unit is toggled, while the weight, area and angle units are used as they
            // are.
            bomUnits.astUnitOfDistance.setUseCosmeticDefaults(0);

            string sString;
            string sValue;
            GenericString astGenericString = new GenericStringClass();
            StringArray astStringArray = new StringArrayClass();

            // The names list is filled and registered with the generic string object before any
            // entry is added.
            FillStringArray( ref astStringArray );

            astGenericString.setStringsArray( astStringArray );

            sString = "IName";
            astStringArray.sAppend(ref sString);
            astGenericString.sAddSEntry( ref sString, 
                                          ref beam.Name,
                                          eEntry.EQUAL );

            sString = "IDStV";
            astGenericString.sAddSEntry( ref sString,
                                          ref beam.DStV,
                                          eEntry.EQUAL );

            // Measured values become display text through their unit object, honouring
            // TrimLastZeros.
            sValue = bomUnits.astUnitOfDistance.getDisplayString(beam.SawLength,
                                                                    bomUnits.TrimLastZeros);
            sString = "ISawLength";
            astGenericString.sAddSEntry( ref sString,
                                          ref sValue,
                                          eEntry.EQUAL );

            sValue = bomUnits.astUnitOfDistance.getDisplayString(beam.SysLength,
                                                                    bomUnits.TrimLastZeros);
            sString = "ISysLength";
            astGenericString.sAddSEntry( ref sString,
                                          ref sValue,
                                          eEntry.EQUAL );

            sValue = bomUnits.astUnitOfAngle.getDisplayString(beam.AngleX1,
                                                                bomUnits.TrimLastZeros);
            sString = "IAngleX1";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfAngle.getDisplayString(beam.AngleX2,
                                                                bomUnits.TrimLastZeros);
            sString = "IAngleX2";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfAngle.getDisplayString(beam.AngleY1,
                                                                bomUnits.TrimLastZeros);
            sString = "IAngleY1";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfAngle.getDisplayString(beam.AngleY2,
                                                            bomUnits.TrimLastZeros);
            sString = "IAngleY2";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfDistance.getDisplayString(beam.Ef,
                                                                    bomUnits.TrimLastZeros);
            sString = "IEf";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfDistance.getDisplayString(beam.Ew,
                                                                bomUnits.TrimLastZeros);
            sString = "IEw";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfDistance.getDisplayString(beam.Df,
                                                                    bomUnits.TrimLastZeros);
            sString = "IDf";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfDistance.getDisplayString(beam.Dw,
                                                                bomUnits.TrimLastZeros);
            sString = "IDw";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfDistance.getDisplayString(beam.Length,
                                                                    bomUnits.TrimLastZeros);
            sString = "ILength";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "IQuantity";
            sValue = beam.Quantity.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "IGlobalQuantity";
            sValue = beam.Quantity.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "INum";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.Num,
                                            eEntry.EQUAL );
            
            sString = "IPNum";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.NumP,
                                            eEntry.EQUAL );
            
            sString = "IClass";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.ItemClass,
                                            eEntry.EQUAL );

            sString = "IMaterial";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.MaterialName,
                                            eEntry.EQUAL );

            sString = "ICoating";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.CoatingName,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfWeight.getDisplayString(beam.UnitWeight,
                                                                bomUnits.TrimLastZeros);
            sString = "IWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfArea.getDisplayString(beam.UnitPaint,
                                                                bomUnits.TrimLastZeros);
            sString = "IPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            
            sValue = bomUnits.astUnitOfWeight.getDisplayString(beam.GlobalWeight,
                                                                    bomUnits.TrimLastZeros);
            sString = "IGlobalWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfArea.getDisplayString(beam.GlobalPaint,
                                                                bomUnits.TrimLastZeros);
            sString = "IGlobalPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            
            sValue = bomUnits.astUnitOfWeight.getDisplayString(beam.MetreWeight,
                                                                bomUnits.TrimLastZeros);
            sString = "IWeightMetre";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sValue = bomUnits.astUnitOfArea.getDisplayString(beam.MetrePaint,
                                                                bomUnits.TrimLastZeros);
            sString = "IPaintMetre";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "IHoles";
            sValue = beam.NumHoles.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            // Straight beams always give "0" for the radius token; the bent-beam routine uses
            // BentRadius instead.
            sString = "IRadius";
            sValue = "0";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "INc";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.NCFile,
                                            eEntry.EQUAL );

            sString = "ICommodity";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.Commodity,
                                            eEntry.EQUAL );

            sString = "IDenotation";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.Denotation,
                                            eEntry.EQUAL );

            sString = "IAnnotation";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.Annotation,
                                            eEntry.EQUAL );

            sString = "IRole";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.RoleName,
                                            eEntry.EQUAL );

            sString = "IPrice";
            sValue = beam.Price.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "ITotalPrice";
            sValue = beam.TotalPrice.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "IGlobalPrice";
            sValue = beam.GlobalPrice.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "ISupplier";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.Supplier,
                                            eEntry.EQUAL );

            // Tokens IExternal1 to IExternal4 take External[0] to External[3], so External must
            // hold at least four entries.
            for ( int i = 1; i<= 4; i++ )
            {
                sString = "IExternal" + i.ToString();
                astGenericString.sAddSEntry( ref sString,
                                                ref beam.External[i-1],
                                                eEntry.EQUAL );
            }

            // There is no single main part to describe here: MNum and the coordinate tokens are
            // empty, MQuantity is "1", and MName and SSummary carry the raw beam pattern.
            sString = "MNum";
            sValue = "";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MName";
            astGenericString.sAddSEntry( ref sString,
                                            ref m_strBeamSumName,
                                            eEntry.EQUAL );

            sString = "SSummary";
            astGenericString.sAddSEntry( ref sString,
                                            ref m_strBeamSumName,
                                            eEntry.EQUAL );

            sString = "MQuantity";
            sValue = "1";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfDistance.getDisplayString(beam.UnitWeight,
                                                                    bomUnits.TrimLastZeros);
            sString = "MUnitWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfDistance.getDisplayString(beam.UnitPaint,
                                                                    bomUnits.TrimLastZeros);
            sString = "MUnitPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            
            sString = "MTotalWeight";
            sValue = bomUnits.astUnitOfWeight.getDisplayString(beam.TotalWeight,
                                                                    bomUnits.TrimLastZeros);
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MTotalPaint";
            sValue = bomUnits.astUnitOfArea.getDisplayString(beam.TotalPaint,
                                                                    bomUnits.TrimLastZeros);
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "MX";
            sValue = "";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "MY";
            sValue = "";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "MZ";
            sValue = "";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            // Unit and total amount both take the beam's own Quantity.
            sString = "MUnitAmount";
            sValue = beam.Quantity.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MTotalAmount";
            sValue = beam.Quantity.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MUnitPrice";
            sValue = beam.Price.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MTotalPrice";
            sValue = beam.TotalPrice.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "SLength";
            sValue = bomUnits.astUnitOfDistance.getDisplayString(beam.SysLength,
                                                                    bomUnits.TrimLastZeros);
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "SSawLength";
            sValue = bomUnits.astUnitOfDistance.getDisplayString(beam.SawLength,
                                                                    bomUnits.TrimLastZeros);
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            // All assembly tokens share this one empty value.
            sValue="";
            sString = "MAssembly";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAAmount";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAMainAmount";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAPrice";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );



            // The wrapper starts as the caller's pattern, m_strBeamSumName for every beam kind.
            StringWrap sSW = new StringWrapClass();

            sSW.text = strKernel;

            astGenericString.create( sSW );

            // Cosmetic defaults are restored before Summary is assigned.
            bomUnits.astUnitOfDistance.setUseCosmeticDefaults(1);
            beam.Summary = sSW.text;
        }

        /// <summary>
        /// Same expansion as the beam routine, with the bent radius as IRadius and without saw
        /// length, angle or flange and web tokens; afterwards the summary also replaces the item's
        /// MainPartId.
        /// </summary>
        static private void FindSummaryNameBentBeam( ref string strKernel,
                                                      ref BomBentBeamItem beam,
                                                      ref BomUnits bomUnits )
        {
            bomUnits.astUnitOfDistance.setUseCosmeticDefaults(0);

            string sString;
            string sValue;
            GenericString astGenericString = new GenericStringClass();
            StringArray astStringArray = new StringArrayClass();

            FillStringArray( ref astStringArray );

            astGenericString.setStringsArray( astStringArray );

            sString = "IName";
            astStringArray.sAppend(ref sString);
            astGenericString.sAddSEntry( ref sString, 
                                          ref beam.Name,
                                          eEntry.EQUAL );

            sString = "IDStV";
            astGenericString.sAddSEntry( ref sString,
                                          ref beam.DStV,
                                          eEntry.EQUAL );

            sValue = bomUnits.astUnitOfDistance.getDisplayString(beam.SysLength,
                                                                    bomUnits.TrimLastZeros);
            sString = "ISysLength";
            astGenericString.sAddSEntry( ref sString,
                                          ref sValue,
                                          eEntry.EQUAL );
            
            sValue = bomUnits.astUnitOfDistance.getDisplayString(beam.Length,
                                                                    bomUnits.TrimLastZeros);
            sString = "ILength";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "IQuantity";
            sValue = beam.Quantity.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "IGlobalQuantity";
            sValue = beam.Quantity.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "INum";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.Num,
                                            eEntry.EQUAL );
            
            sString = "IPNum";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.NumP,
                                            eEntry.EQUAL );
            
            sString = "IClass";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.ItemClass,
                                            eEntry.EQUAL );

            sString = "IMaterial";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.MaterialName,
                                            eEntry.EQUAL );

            sString = "ICoating";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.CoatingName,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfWeight.getDisplayString(beam.UnitWeight,
                                                                bomUnits.TrimLastZeros);
            sString = "IWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfArea.getDisplayString(beam.UnitPaint,
                                                                bomUnits.TrimLastZeros);
            sString = "IPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sValue = bomUnits.astUnitOfWeight.getDisplayString(beam.GlobalWeight,
                                                                    bomUnits.TrimLastZeros);
            sString = "IGlobalWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfArea.getDisplayString(beam.GlobalPaint,
                                                                bomUnits.TrimLastZeros);
            sString = "IGlobalPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            
            sValue = bomUnits.astUnitOfWeight.getDisplayString(beam.MetreWeight,
                                                                bomUnits.TrimLastZeros);
            sString = "IWeightMetre";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sValue = bomUnits.astUnitOfArea.getDisplayString(beam.MetrePaint,
                                                                bomUnits.TrimLastZeros);
            sString = "IPaintMetre";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "IHoles";
            sValue = beam.NumHoles.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            // Bent items report their real radius through the distance unit.
            sValue = bomUnits.astUnitOfDistance.getDisplayString(beam.BentRadius,
                                                                bomUnits.TrimLastZeros);
            sString = "IRadius";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "INc";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.NCFile,
                                            eEntry.EQUAL );

            sString = "ICommodity";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.Commodity,
                                            eEntry.EQUAL );

            sString = "IDenotation";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.Denotation,
                                            eEntry.EQUAL );

            sString = "IAnnotation";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.Annotation,
                                            eEntry.EQUAL );

            sString = "IRole";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.RoleName,
                                            eEntry.EQUAL );

            sString = "IPrice";
            sValue = beam.Price.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "ITotalPrice";
            sValue = beam.TotalPrice.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "IGlobalPrice";
            sValue = beam.GlobalPrice.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "ISupplier";
            astGenericString.sAddSEntry( ref sString,
                                            ref beam.Supplier,
                                            eEntry.EQUAL );

            for ( int i = 1; i<= 4; i++ )
            {
                sString = "IExternal" + i.ToString();
                astGenericString.sAddSEntry( ref sString,
                                                ref beam.External[i-1],
                                                eEntry.EQUAL );
            }

            sString = "MNum";
            sValue = "";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MName";
            astGenericString.sAddSEntry( ref sString,
                                            ref m_strBeamSumName,
                                            eEntry.EQUAL );

            sString = "SSummary";
            astGenericString.sAddSEntry( ref sString,
                                            ref m_strBeamSumName,
                                            eEntry.EQUAL );

            sString = "MQuantity";
            sValue = "1";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfDistance.getDisplayString(beam.UnitWeight,
                                                                    bomUnits.TrimLastZeros);
            sString = "MUnitWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfDistance.getDisplayString(beam.UnitPaint,
                                                                    bomUnits.TrimLastZeros);
            sString = "MUnitPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            
            sString = "MTotalWeight";
            sValue = bomUnits.astUnitOfWeight.getDisplayString(beam.TotalWeight,
                                                                    bomUnits.TrimLastZeros);
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MTotalPaint";
            sValue = bomUnits.astUnitOfArea.getDisplayString(beam.TotalPaint,
                                                                    bomUnits.TrimLastZeros);
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "MX";
            sValue = "";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "MY";
            sValue = "";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "MZ";
            sValue = "";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MUnitAmount";
            sValue = beam.Quantity.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MTotalAmount";
            sValue = beam.Quantity.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MUnitPrice";
            sValue = beam.Price.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MTotalPrice";
            sValue = beam.TotalPrice.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "SLength";
            sValue = bomUnits.astUnitOfDistance.getDisplayString(beam.SysLength,
                                                                    bomUnits.TrimLastZeros);
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue="";
            sString = "MAssembly";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAAmount";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAMainAmount";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAPrice";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );



            StringWrap sSW = new StringWrapClass();

            sSW.text = strKernel;

            astGenericString.create( sSW );

            bomUnits.astUnitOfDistance.setUseCosmeticDefaults(1);
            // The summary is copied to MainPartId on the next line, so bent items with identical
            // summaries end up sharing one MainPartId.
            beam.Summary = sSW.text;

            // hack for one part per beam type
            beam.MainPartId = beam.Summary;
        }

        /// <summary>
        /// Expands the plate pattern for a plate, wall, slab or footing: length, width and
        /// thickness as distances, areas and contour, counts, names and prices; afterwards the
        /// summary also replaces MainPartId.
        /// </summary>
        static private void FindSummaryNamePlate( ref string strKernel,
                                                     ref BomPlateItem plate,
                                                     ref BomUnits bomUnits )
        {
            bomUnits.astUnitOfDistance.setUseCosmeticDefaults(0);

            string sString;
            string sValue;
            GenericString astGenericString = new GenericStringClass();
            StringArray astStringArray = new StringArrayClass();

            FillStringArray( ref astStringArray );

            astGenericString.setStringsArray( astStringArray );

            sString = "IName";
            astGenericString.sAddSEntry( ref sString, 
                                          ref plate.Name,
                                          eEntry.EQUAL );

            sString = "IDStV";
            astGenericString.sAddSEntry( ref sString,
                                          ref plate.DStV,
                                          eEntry.EQUAL );

            sValue = bomUnits.astUnitOfDistance.getDisplayString(plate.Length,
                                                                        bomUnits.TrimLastZeros);
            sString = "ILength";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            // Width and thickness are distances, the area tokens use the area unit, and the
            // contour length uses the distance unit.
            sValue = bomUnits.astUnitOfDistance.getDisplayString(plate.Width,
                                                                        bomUnits.TrimLastZeros);
            sString = "IWidth";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfDistance.getDisplayString(plate.Thickness,
                                                                        bomUnits.TrimLastZeros);
            sString = "IThick";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "IQuantity";
            sValue = plate.Quantity.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            // Plates report GlobalQuantity for the global quantity token.
            sString = "IGlobalQuantity";
            sValue = plate.GlobalQuantity.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "INum";
            astGenericString.sAddSEntry( ref sString,
                                            ref plate.Num,
                                            eEntry.EQUAL );
            
            sString = "IPNum";
            astGenericString.sAddSEntry( ref sString,
                                            ref plate.NumP,
                                            eEntry.EQUAL );
            
            sString = "IClass";
            astGenericString.sAddSEntry( ref sString,
                                            ref plate.ItemClass,
                                            eEntry.EQUAL );

            sString = "IMaterial";
            astGenericString.sAddSEntry( ref sString,
                                            ref plate.MaterialName,
                                            eEntry.EQUAL );

            sString = "ICoating";
            astGenericString.sAddSEntry( ref sString,
                                            ref plate.CoatingName,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfWeight.getDisplayString(plate.UnitWeight,
                                                                            bomUnits.TrimLastZeros);
            sString = "IWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfArea.getDisplayString(plate.UnitPaint,
                                                                            bomUnits.TrimLastZeros);
            sString = "IPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sValue = bomUnits.astUnitOfWeight.getDisplayString(plate.GlobalWeight,
                                                                        bomUnits.TrimLastZeros);
            sString = "IGlobalWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfArea.getDisplayString(plate.GlobalPaint,
                                                                        bomUnits.TrimLastZeros);
            sString = "IGlobalPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            
            sValue = bomUnits.astUnitOfArea.getDisplayString(plate.Area1,
                                                                        bomUnits.TrimLastZeros);
            sString = "IArea1";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sValue = bomUnits.astUnitOfArea.getDisplayString(plate.Area2,
                                                                        bomUnits.TrimLastZeros);
            sString = "IArea2";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            
            sValue = bomUnits.astUnitOfDistance.getDisplayString(plate.ContourLength,
                                                                    bomUnits.TrimLastZeros);
            sString = "IContour";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "IHoles";
            sValue = plate.NumHoles.ToString();

            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            
            sString = "INc";
            astGenericString.sAddSEntry( ref sString,
                                            ref plate.NCFile,
                                            eEntry.EQUAL );

            sString = "ICommodity";
            astGenericString.sAddSEntry( ref sString,
                                            ref plate.Commodity,
                                            eEntry.EQUAL );

            sString = "IDenotation";
            astGenericString.sAddSEntry( ref sString,
                                            ref plate.Denotation,
                                            eEntry.EQUAL );

            sString = "IAnnotation";
            astGenericString.sAddSEntry( ref sString,
                                            ref plate.Annotation,
                                            eEntry.EQUAL );

            sString = "IRole";
            astGenericString.sAddSEntry( ref sString,
                                            ref plate.RoleName,
                                            eEntry.EQUAL );

            sString = "IPrice";
            sValue = plate.Price.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "ITotalPrice";
            sValue = plate.TotalPrice.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "IGlobalPrice";
            sValue = plate.GlobalPrice.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "ISupplier";
            astGenericString.sAddSEntry( ref sString,
                                            ref plate.Supplier,
                                            eEntry.EQUAL );

            for ( int i = 1; i<= 4; i++ )
            {
                sString = "IExternal" + i.ToString();
                astGenericString.sAddSEntry( ref sString,
                                                ref plate.External[i-1],
                                                eEntry.EQUAL );
            }

            sString = "MNum";
            sValue = "";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MName";
            sValue = m_strPlateSumName;
            sString = "MName";
            astGenericString.sAddSEntry( ref sString,
                                            ref m_strPlateSumName,
                                            eEntry.EQUAL );

            sString = "SSummary";
            astGenericString.sAddSEntry( ref sString,
                                            ref m_strBeamSumName,
                                            eEntry.EQUAL );

            sString = "MQuantity";
            sValue = "1";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfWeight.getDisplayString(plate.UnitWeight,
                                                                        bomUnits.TrimLastZeros);
            sString = "MUnitWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfArea.getDisplayString(plate.UnitPaint,
                                                                        bomUnits.TrimLastZeros);
            sString = "MUnitPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            
            sValue = bomUnits.astUnitOfWeight.getDisplayString(plate.TotalWeight,
                                                                        bomUnits.TrimLastZeros);
            sString = "MTotalWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfArea.getDisplayString(plate.TotalPaint,
                                                                        bomUnits.TrimLastZeros);
            sString = "MTotalPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "MX";
            sValue = "";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "MY";
            sValue = "";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "MZ";
            sValue = "";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MUnitAmount";
            sValue = plate.Quantity.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MTotalAmount";
            sValue = plate.Quantity.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MUnitPrice";
            sValue = plate.Price.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MTotalPrice";
            sValue = plate.TotalPrice.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue="";
            sString = "MAAmount";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAMainAmount";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAssembly";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAPrice";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );



            StringWrap sSW = new StringWrapClass();

            // The wrapper starts as the plate pattern given by the caller.
            sSW.text = strKernel;

            astGenericString.create( sSW );

            bomUnits.astUnitOfDistance.setUseCosmeticDefaults(1);

            // The summary is copied to MainPartId on the next line, so plates with identical
            // summaries share one MainPartId.
            plate.Summary = sSW.text;

            // hack for one part per plate type
            plate.MainPartId = plate.Summary;
        }

        /// <summary>
        /// Identical to the plate expansion but for gratings, using m_strGratingSumName as the
        /// main-name token; afterwards the summary also replaces MainPartId.
        /// </summary>
        static private void FindSummaryNameGrating( ref string strKernel,
                                                     ref BomGratingItem grating,
                                                     ref BomUnits bomUnits )
        {
            bomUnits.astUnitOfDistance.setUseCosmeticDefaults(0);

            string sString;
            string sValue;
            GenericString astGenericString = new GenericStringClass();
            StringArray astStringArray = new StringArrayClass();

            FillStringArray( ref astStringArray );

            astGenericString.setStringsArray( astStringArray );

            sString = "IName";
            astGenericString.sAddSEntry( ref sString, 
                                          ref grating.Name,
                                          eEntry.EQUAL );

            sString = "IDStV";
            astGenericString.sAddSEntry( ref sString,
                                          ref grating.DStV,
                                          eEntry.EQUAL );

            sValue = bomUnits.astUnitOfDistance.getDisplayString(grating.Length,
                                                                        bomUnits.TrimLastZeros);
            sString = "ILength";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfDistance.getDisplayString(grating.Width,
                                                                        bomUnits.TrimLastZeros);
            sString = "IWidth";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfDistance.getDisplayString(grating.Thickness,
                                                                        bomUnits.TrimLastZeros);
            sString = "IThick";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "IQuantity";
            sValue = grating.Quantity.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "IGlobalQuantity";
            sValue = grating.GlobalQuantity.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "INum";
            astGenericString.sAddSEntry( ref sString,
                                            ref grating.Num,
                                            eEntry.EQUAL );
            
            sString = "IPNum";
            astGenericString.sAddSEntry( ref sString,
                                            ref grating.NumP,
                                            eEntry.EQUAL );
            
            sString = "IClass";
            astGenericString.sAddSEntry( ref sString,
                                            ref grating.ItemClass,
                                            eEntry.EQUAL );

            sString = "IMaterial";
            astGenericString.sAddSEntry( ref sString,
                                            ref grating.MaterialName,
                                            eEntry.EQUAL );

            sString = "ICoating";
            astGenericString.sAddSEntry( ref sString,
                                            ref grating.CoatingName,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfWeight.getDisplayString(grating.UnitWeight,
                                                                            bomUnits.TrimLastZeros);
            sString = "IWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfArea.getDisplayString(grating.UnitPaint,
                                                                            bomUnits.TrimLastZeros);
            sString = "IPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sValue = bomUnits.astUnitOfWeight.getDisplayString(grating.GlobalWeight,
                                                                        bomUnits.TrimLastZeros);
            sString = "IGlobalWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfArea.getDisplayString(grating.GlobalPaint,
                                                                        bomUnits.TrimLastZeros);
            sString = "IGlobalPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            
            sValue = bomUnits.astUnitOfArea.getDisplayString(grating.Area1,
                                                                        bomUnits.TrimLastZeros);
            sString = "IArea1";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sValue = bomUnits.astUnitOfArea.getDisplayString(grating.Area2,
                                                                        bomUnits.TrimLastZeros);
            sString = "IArea2";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            
            sValue = bomUnits.astUnitOfDistance.getDisplayString(grating.ContourLength,
                                                                    bomUnits.TrimLastZeros);
            sString = "IContour";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "IHoles";
            sValue = grating.NumHoles.ToString();

            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            
            sString = "INc";
            astGenericString.sAddSEntry( ref sString,
                                            ref grating.NCFile,
                                            eEntry.EQUAL );

            sString = "ICommodity";
            astGenericString.sAddSEntry( ref sString,
                                            ref grating.Commodity,
                                            eEntry.EQUAL );

            sString = "IDenotation";
            astGenericString.sAddSEntry( ref sString,
                                            ref grating.Denotation,
                                            eEntry.EQUAL );

            sString = "IAnnotation";
            astGenericString.sAddSEntry( ref sString,
                                            ref grating.Annotation,
                                            eEntry.EQUAL );

            sString = "IRole";
            astGenericString.sAddSEntry( ref sString,
                                            ref grating.RoleName,
                                            eEntry.EQUAL );

            sString = "IPrice";
            sValue = grating.Price.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "ITotalPrice";
            sValue = grating.TotalPrice.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "IGlobalPrice";
            sValue = grating.GlobalPrice.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "ISupplier";
            astGenericString.sAddSEntry( ref sString,
                                            ref grating.Supplier,
                                            eEntry.EQUAL );

            for ( int i = 1; i<= 4; i++ )
            {
                sString = "IExternal" + i.ToString();
                astGenericString.sAddSEntry( ref sString,
                                                ref grating.External[i-1],
                                                eEntry.EQUAL );
            }

            sString = "MNum";
            sValue = "";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MName";
            sValue = m_strGratingSumName;
            sString = "MName";
            astGenericString.sAddSEntry( ref sString,
                                            ref m_strGratingSumName,
                                            eEntry.EQUAL );

            sString = "SSummary";
            astGenericString.sAddSEntry( ref sString,
                                            ref m_strBeamSumName,
                                            eEntry.EQUAL );

            sString = "MQuantity";
            sValue = "1";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfWeight.getDisplayString(grating.UnitWeight,
                                                                        bomUnits.TrimLastZeros);
            sString = "MUnitWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfArea.getDisplayString(grating.UnitPaint,
                                                                        bomUnits.TrimLastZeros);
            sString = "MUnitPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            
            sValue = bomUnits.astUnitOfWeight.getDisplayString(grating.TotalWeight,
                                                                        bomUnits.TrimLastZeros);
            sString = "MTotalWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue = bomUnits.astUnitOfArea.getDisplayString(grating.TotalPaint,
                                                                        bomUnits.TrimLastZeros);
            sString = "MTotalPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "MX";
            sValue = "";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "MY";
            sValue = "";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );
            
            sString = "MZ";
            sValue = "";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MUnitAmount";
            sValue = grating.Quantity.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MTotalAmount";
            sValue = grating.Quantity.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MUnitPrice";
            sValue = grating.Price.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MTotalPrice";
            sValue = grating.TotalPrice.ToString();
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sValue="";
            sString = "MAAmount";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAMainAmount";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAssembly";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAWeight";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAPaint";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );

            sString = "MAPrice";
            astGenericString.sAddSEntry( ref sString,
                                            ref sValue,
                                            eEntry.EQUAL );



            StringWrap sSW = new StringWrapClass();

            sSW.text = strKernel;

            astGenericString.create( sSW );

            bomUnits.astUnitOfDistance.setUseCosmeticDefaults(1);

            // As with plates, the summary becomes MainPartId on the next line.
            grating.Summary = sSW.text;

            // hack for one part per grating type
            grating.MainPartId = grating.Summary;
        }

        /// <summary>
        /// Only stores the name; it reaches the output when WriteXml copies it into the header, so
        /// it must be set before WriteXml.
        /// </summary>
        static public void SetTemplateName( string strTemplateName )
        {
            m_strTemplateName = strTemplateName;
        }

        /// <summary>
        /// Tests m_VisibleItemsMask for one item kind; before the first fill the mask is 0.
        /// </summary>
        static public bool IsItemPresent( eSteelObjects obj )
        {
            return BomUtils.IsItemPresent( m_VisibleItemsMask, 
                                            (int)obj );
        }

        /// <summary>
        /// Mapping bolts take precedence: while kMappingBolt is visible this returns false even if
        /// kExplodedBolt is visible too.
        /// </summary>
        static public bool ExplodedBoltsPresent()
        {
            if ( IsItemPresent( eSteelObjects.kMappingBolt ) )
            {
                return false;
            }
            return IsItemPresent( eSteelObjects.kExplodedBolt );
        }

        /// <summary>
        /// Anchors have no mapping override; kExplodedAnchor alone decides.
        /// </summary>
        static public bool ExplodedAnchorsPresent()
        {
            return IsItemPresent( eSteelObjects.kExplodedAnchor );
        }

        /// <summary>
        /// Used both for bolt explosion in DSTV templates and for capping bolt and anchor component
        /// counts.
        /// </summary>
        static public bool MappingBoltsPresent()
        {
            return IsItemPresent( eSteelObjects.kMappingBolt );
        }

        /// <summary>
        /// Runs the same structure steps as WriteXml except token evaluation and file output,
        /// returning the text in resultDstv; it does not copy the template name into the header.
        /// </summary>
        static public BomLogicGroupTop writeDstv( ref BomUnits bomUnits,
                                                    ref BomDstvTemplate _dstvTemplate,
                                                    out string resultDstv)
        {
            Header.TemplateType = (int) m_BomTemplateType;

            BomLogicGroupTop structure = BomLogicGroup.createAllStructure( m_BomTemplateType );

            structure.setHeader(Header);
            structure.calculateValuesForItems();
            structure.groupIdenticalChildren();
            structure.calculateValues();

            // Starts empty; the structure writes through the ref argument, with null passed as the
            // second argument.
            resultDstv = "";
            structure.writeDstv( ref resultDstv, null, ref bomUnits, ref _dstvTemplate);

            return structure;
        }

        static public bool IsDstvTemplate()
        {
            return m_BomTemplateType == eTemplateType.kDstv;
        }

        /// <summary>
        /// Limits an exploded bolt to as many components as its DSTV mapping table has entries, at
        /// least 1 and never more than nMaxComponents: with 4 components, 2 entries give 2, 0
        /// entries give 1 and 6 entries give 4. Outside a DSTV template with mapping bolts, or
        /// without table info, all components are used.
        /// </summary>
        static public int getNumberOfNeccessaryBoltComponents( BomBoltItem bolt, int nMaxComponents )
        {
            int nNeccessaryComponents = nMaxComponents;

            if ( IsDstvTemplate() && MappingBoltsPresent() )
            {
                BoltTableInfo bti = m_Table.getBoltTableInfo( bolt.BoltTableKey );

                if ( bti != null )
                {
                    int nMapEntries = bti.m_Mappings.Count;

                    if ( nMapEntries < 1 )
                    {
                        nMapEntries = 1;
                    }

                    if ( nMapEntries < nNeccessaryComponents )
                    {
                        nNeccessaryComponents = nMapEntries;
                    }
                }
            }
            return nNeccessaryComponents;
        }

        /// <summary>
        /// Same rule for anchors, looked up in the anchor table but gated on the bolt mapping
        /// visibility.
        /// </summary>
        static public int getNumberOfNeccessaryAnchorComponents( BomAnchorItem anchor, int nMaxComponents )
        {
            int nNeccessaryComponents = nMaxComponents;

            if ( IsDstvTemplate() && MappingBoltsPresent() )
            {
                BoltTableInfo bti = m_Table.getAnchorTableInfo( anchor.BoltTableKey );

                if ( bti != null )
                {
                    int nMapEntries = bti.m_Mappings.Count;

                    if ( nMapEntries < 1 )
                    {
                        nMapEntries = 1;
                    }

                    if ( nMapEntries < nNeccessaryComponents )
                    {
                        nNeccessaryComponents = nMapEntries;
                    }
                }
            }
            return nNeccessaryComponents;
        }

        /// <summary>
        /// Splits each site bolt listing equal parts into one entry per part: a bolt with main-part
        /// quantity 6 and ids P2 and P3 becomes three entries, the original plus clones with Id P2
        /// and P3, each holding 6 / 3 = 2. Every site bolt then computes its connected main parts.
        /// </summary>
        static private void ComputeAllConnectedMPsForSiteBolts()
        {
            // The loop runs over the original length only, so clones appended during it are not
            // split again; their equal-part lists are empty anyway.
            int nLength = BomBoltsSite.Length;
            for ( int i = 0; i < nLength; i++ )
			{
				BomBoltItem tempBolt = BomBoltsSite[i];
				for ( int j = 0; j < tempBolt.m_strEqualPartIds.Count; j++ )
				{
					BomBoltItem newBolt = new BomBoltItem(tempBolt);
					newBolt.Id = (string)tempBolt.m_strEqualPartIds[j];
					newBolt.m_strEqualPartIds = new ArrayList();
					newBolt.m_strEqualPartAllConnObsIds = new ArrayList();
					// m_strEqualPartAllConnObsIds is read in parallel with m_strEqualPartIds, so
					// both lists need an entry at each index.
					newBolt.AllConnObjIds = (string)tempBolt.m_strEqualPartAllConnObsIds[j];
                    newBolt.m_mainPartQuantity = tempBolt.m_mainPartQuantity / (tempBolt.m_strEqualPartIds.Count + 1);

					Array.Resize(ref BomBoltsSite, BomBoltsSite.Length + 1);
					BomBoltsSite.SetValue( newBolt, BomBoltsSite.Length - 1 );
				}
                // The original keeps the same share as each clone and loses its equal-part lists,
                // so a second call would not split it again.
                tempBolt.m_mainPartQuantity = tempBolt.m_mainPartQuantity / (tempBolt.m_strEqualPartIds.Count + 1);
				tempBolt.m_strEqualPartIds = new ArrayList();
				tempBolt.m_strEqualPartAllConnObsIds = new ArrayList();
			}
			// setAllSiteConnMPs runs only after all clones exist, on every site bolt including the
			// clones.
			foreach ( BomBoltItem tempBolt in BomBoltsSite )
			{
				tempBolt.setAllSiteConnMPs();
			}
        }

        /// <summary>
        /// Anchor counterpart of the site-bolt split: each site anchor with k equal-part ids yields
        /// k clones and all k + 1 entries get an equal share of the main-part quantity.
        /// </summary>
        static private void ComputeAllConnectedMPsForSiteAnchors()
        {
            int nLength = BomAnchorsSite.Length;
            for ( int i = 0; i < nLength; i++ )
			{
				BomAnchorItem tempAnchor = BomAnchorsSite[i];
				for ( int j = 0; j < tempAnchor.m_strEqualPartIds.Count; j++ )
				{
					BomAnchorItem newAnchor = new BomAnchorItem(tempAnchor);
					newAnchor.Id = (string)tempAnchor.m_strEqualPartIds[j];
					newAnchor.m_strEqualPartIds = new ArrayList();
					newAnchor.m_strEqualPartAllConnObsIds = new ArrayList();
					newAnchor.AllConnObjIds = (string)tempAnchor.m_strEqualPartAllConnObsIds[j];
                    newAnchor.m_mainPartQuantity = tempAnchor.m_mainPartQuantity / (tempAnchor.m_strEqualPartIds.Count + 1);
					
					Array.Resize(ref BomAnchorsSite, BomAnchorsSite.Length + 1);
					BomAnchorsSite.SetValue( newAnchor, BomAnchorsSite.Length - 1 );
				}
				tempAnchor.m_mainPartQuantity = tempAnchor.m_mainPartQuantity / (tempAnchor.m_strEqualPartIds.Count + 1);
				tempAnchor.m_strEqualPartIds = new ArrayList();
				tempAnchor.m_strEqualPartAllConnObsIds = new ArrayList();
			}
			// Connected main parts are computed once every clone exists.
			foreach ( BomAnchorItem tempAnchor in BomAnchorsSite )
			{
				tempAnchor.setAllSiteConnMPs();
			}
        }

        /// <summary>
        /// Splits BomBeams and BomPlates by isUnwindable: unwindable items go to FoldedElements and
        /// the rest to BeamsUnfolded or PlatesUnfolded, each in the arrays' current order. Other
        /// kinds, such as compound, concrete and timber beams or walls, are not included.
        /// </summary>
        static public void getUnfoldedElements(out BomItem [] BeamsUnfolded, out BomItem [] PlatesUnfolded, out BomItem [] FoldedElements)
        {
            BeamsUnfolded = new BomItem[0];
            PlatesUnfolded = new BomItem[0];
            FoldedElements = new BomItem[0];
            foreach (BomBeamItem bItem in BomBeams)
            {
                if (bItem.isUnwindable)
                {
                    Array.Resize(ref FoldedElements, FoldedElements.Length + 1);
                    FoldedElements.SetValue(bItem, FoldedElements.Length - 1);
                }
                else
                {
                    Array.Resize(ref BeamsUnfolded, BeamsUnfolded.Length + 1);
                    BeamsUnfolded.SetValue(bItem, BeamsUnfolded.Length - 1);
                }
            }
            foreach (BomPlateItem pItem in BomPlates)
            {
                if (pItem.isUnwindable)
                {
                    Array.Resize(ref FoldedElements, FoldedElements.Length + 1);
                    FoldedElements.SetValue(pItem, FoldedElements.Length - 1);
                }
                else
                {
                    Array.Resize(ref PlatesUnfolded, PlatesUnfolded.Length + 1);
                    PlatesUnfolded.SetValue(pItem, PlatesUnfolded.Length - 1);
                }
            }
        }

    } // end of class BomModelExtractRepr
} // end of namespace TorviTo
