using System;


namespace TorviTo
{
    // When these categories are changed,
    // EVERYWHERE the strings are written,
    // that are used in the database should be changed!!!!!!!!!!!!!!!!!

    // Attention! Can't be used (nested class) because it appears in TokenSection class
    public enum eTokenType
    {
        kTxtDetail,
        kTxtHeader,
        kPicture,
        kDstvSpecial
    }; // eTokenType

    #region "kCategAll" "Summary" order in this enum has to be ascending. Values are stored in BomDb.

    /// <summary>
    /// Implicit values run from kTopGroup 0 and kCategAll 1 through kCategAllBeams 2 up to
    /// kCategAllObjectsCustom 45. Because the values are stored in BomDb, new members go at the
    /// end; inserting one shifts every later value.
    /// </summary>
    public enum LogicGroupType
    {
        kTopGroup,                          // All selected objects are contained as flat list.
        kCategAll,                          // Category: "All" is top-level entrance for sorting.
        kCategAllBeams,                     // <CATEGORY> = 'ALL' "Beams"                   STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllBentBeams,                 // <CATEGORY> = 'ALL' "Bent Beams"              STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllCompoundBeams,             // <CATEGORY> = 'ALL' "Compound Beams"          STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllPlates,                    // <CATEGORY> = 'ALL' "Plates"                  STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllFoldedElements,            // <CATEGORY> = 'ALL' "Folded Elements"         STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllGratings,                  // <CATEGORY> = 'ALL' "Gratings"                STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllConcreteBeams,             // <CATEGORY> = 'ALL' "Concrete Beams planar"   STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllConcreteBeamsBent,         // <CATEGORY> = 'ALL' "Concrete Beams bent"     STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllTimberBeams,               // <CATEGORY> = 'ALL' "Timber Beams"            STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllWalls,                     // <CATEGORY> = 'ALL' "Walls"                   STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllSlabs,                     // <CATEGORY> = 'ALL' "Slabs"                   STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllFootingsIsolated,          // <CATEGORY> = 'ALL' "Isolated Footings"       STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllBolts,                     // <CATEGORY> = 'ALL' "Bolts"                   STICKIES(L1), UONLIST2(L2)).
        kCategAllAnchors,                   // <CATEGORY> = 'ALL' "Anchors"                 STICKIES(L1), UONLIST2(L2)).
        kCategAllArticles,                  // <CATEGORY> = 'ALL' "Articles"                SUBSTICKIES(L1), UONLIST(L2).
        kCategAllConnectorPatterns,         // <CATEGORY> = 'ALL' "Connector Patterns"      UONLIST(L1).
        // Old with Summary                 // <CATEGORY> = 'ALL' "Summary " PLUS oben:     STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3)
        kAssembly,                          // <SETUPPANEL>       "Assembly"                STICKIES(L1?), KEYWORD(L2), KEYWORD(L3?!).
        kMainPart,                          // <SETUPPANEL>       "Part"                    KEYWORD(L1).
        // As from Version 7                // <CATEGORY> = 'ALL' "Summary " May 2016.       Same Summary but Creation-Order.
        kCategAllWithSummaryBeams,          // <CATEGORY> = 'ALL' "Beams "                  STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllWithSummaryBentBeams,      // <CATEGORY> = 'ALL' "Bent Beams "             STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllWithSummaryCompoundBeams,  // <CATEGORY> = 'ALL' "Compound Beams "         STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllWithSummaryPlates,         // <CATEGORY> = 'ALL' "Plates "                 STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllWithSummaryGratings,       // <CATEGORY> = 'ALL' "Gratings "               STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllWithSummaryConcreteBeams,  // <CATEGORY> = 'ALL' "Concrete Beams "         STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllWithSummaryConcreteBeamsBent,  // <CATEGORY> = 'ALL' "Concrete Beams bent " STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllWithSummaryTimberBeams,    // <CATEGORY> = 'ALL' "Timber Beams "           STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllWithSummaryWalls,          // <CATEGORY> = 'ALL' "Walls "                  STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllWithSummarySlabs,          // <CATEGORY> = 'ALL' "Slabs "                  STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllWithSummaryFootingsIsolated,// <CATEGORY> = 'ALL' "Isolated Footings "     STICKIES(L1), SUBSTICKIES(L2), UONLIST(L3).
        kCategAllWithSummaryBolts,          // <CATEGORY> = 'ALL' "Bolts "                  STICKIES(L1?), UONLIST2(L2?).
        kCategAllWithSummaryAnchors,        // <CATEGORY> = 'ALL' "Anchors "                STICKIES(L1?), UONLIST2(L2?).
        kCategAllWithSummaryArticles,       // <CATEGORY> = 'ALL' "Articles "               SUBSTICKIES(L1), UONLIST(L2?).
        kCategAllWithSummaryConnectors,     // <CATEGORY> = 'ALL' "Connector Patterns "     UONLIST(L1?).
        kCategAllWithSummaryDstv,           // <CATEGORY> = 'ALL' "DSTV "                   STICKIES(L1?), UONLIST2(L2?).
        kCategAllWithSummaryDstvBeam,       // <CATEGORY> = 'ALL' "DSTV Beams "             STICKIES(L1?), UONLIST2(L2?).
        kCategAllWithSummaryDstvPlate,      // <CATEGORY> = 'ALL' "DSTV Plates "            STICKIES(L1?), UONLIST2(L2?).
        kCategAllWithSummaryDstvGrating,    // <CATEGORY> = 'ALL' "DSTV Gratings "          STICKIES(L1?), UONLIST2(L2?).
        kCategCompoundBeam,                 // <CATEGORY> = 'ALL' "Compound Beam "          KEYWORD(L?).
        // New toplevel in Version 8        // May 2017.
        kCategDetailDrawing,                // <CATEGORY> = 'ALL' "Details Drawing "        KEYWORD(L?).
        // New toplevel in Version 8.4      // Jan 2018 ASTW1-18994 + ASTW1-18975
        kCategDetailDrawingsForObject,      // <CATEGORY> = 'ALL' "Details Drawings for Object "  KEYWORD(L?).
        // New toplevel in Version 9.3      // Jan 2020
        kCategDetailDrawingWithMGroup,      // <CATEGORY> = 'ALL' "Details Drawing with MGroup "  UONLIST (L?).
        kCategDetailDrawingWithSections,

        kCategAllDetails,           // Details with Summaryview
        kCategAllObjectsCustom      // Custom Grouping on UonList
    }; // LogicGroupType

    #endregion // kCategAll order.
    #region "Tree" KEYWORD order in this enum shouldn't change.

    // when used as type of BomDb object: value[8 << 1], so be careful.
    public enum LogicItemType
    {
        /// <summary>
        /// Zero is reserved for kUnknown. The numbered types run from kArticle 1 to
        /// kFootingIsolated 21.
        /// </summary>
        kUnknown = 0,

        kArticle = 1,
        kBeam,
        kBeamBent,
        kBeamCompound,
        kBolt,
        kBoltShop,
        kBoltSite,
        kAnchor,
        kAnchorShop,
        kAnchorSite,

        kConnectorPattern,
        kPlate,

        kDetailDrawing,
        kDetail,

        kGrating,
        kConcreteBeam,
        kConcreteBeamBent,
        kTimberBeam,

        kWall,
        kSlab,

        kFootingIsolated
    };

    #endregion // "Tree" order.

    public enum eDrawingType
    {
        kOverview,
        kSinglepart,
        kMainPart,
        kUnknown
    }; // eDrawingType

    #region "SetupListPanel" order in this enum is important. It's first index + 1.

    /// <summary>
    /// kNormal is -1 so that kDstv lands on 0 and kGeneralList on 1. The rest follow in declaration
    /// order, not version order, up to kDerivedDocumentsObjectsList 13.
    /// </summary>
    public enum eTemplateType
    {

        kNormal = -1,
        kDstv = 0,               // No. "EMPTY" or "BINDINGCLASSNAME" value.
        kGeneralList = 1,        // No. "EMPTY" or "BINDINGCLASSNAME" value.
        kPartsList,              // label1-Position corresponds with index into
        kStructuredList,         // BINDINGCLASSNAME: "FrameAssemblies", "Parts", "Beams", "BentBeams", ...
        kSummaryList,            // "Special: kCategAll" / PROPERTYNAME: "LABELTO
        kMainPartsList,          // BINDINGCLASSNAME: "MainParts".
        kTypesList,              // "BINDINGCLASSNAME" `Type`
        kSummaryTypesList,       // "Special: kCategAll"
        kCompoundBeamsList,      // BINDINGCLASSNAME: "CompoundBeams", "CompoundBeam".
        kGeneralPartsList,       // No. "EMPTY" first value but index base incremented.
        // New in Version 6
        kDerivedDocumentsList,   // No "EMPTY" first value but index base incremented.
        // New in Version 6.5
        kDerivedDocumentsSectionsList,
        // New in Version 8.4
        kDerivedDocumentsStructuredList,
        // New in Version 8.3.5
        kDerivedDocumentsObjectsList
    } // eTemplateType

    #endregion // "SetupListPanel" index base.

    public enum eOperation
    {
        /// <summary>
        /// The codes are explicit and 5 is not assigned. Stored values rely on these exact numbers.
        /// </summary>
        kWmf = 1,
        kRdf = 2,
        kExcel = 3,
        kHtml = 4,      // ASTX-2750
        kTxt = 6,       // ASTX-2750
        /// <summary>
        /// 0x3E9 is 1001, well above the format codes 1 to 6, so it cannot be mistaken for one of
        /// them.
        /// </summary>
        kViewer = 0x3E9 // ASTX-3040 Used as flag for the new Viewer
    }

    public enum eModelExtractOptions
    {
        kUseFromDb,
        kUseDetailDwg,
        kUseExtractExample
    }; // eModelExtractOptions

    /// <summary>
    /// kSkipImport is 0 and therefore the default value.
    /// </summary>
    public enum eBehaviour
    {
        kSkipImport,
        kCreateNew,     // *new*.
        kOverwriteOld   // *kno*.
    }; // eBehaviour

    public enum eSortType
    {
        /// <summary>
        /// kAlphaNumeric is 0 and therefore the default sort type.
        /// </summary>
        kAlphaNumeric,
        kLexicographic,
        kNumericOnly
    }; // eSortType

    public enum eSortingDirection
    {
        kUp = 0,
        kDown = 1
    }; // eSortingDirection

    // When new max. replaces MAXIMUM_NUMBER_OF_SECTIONS + 1, MAXSECTIONS in PlantLib should be changed accordingly!
    public enum eDstvDisplayContent
    {
        kDstvTemplateSettings,      // If one of them is used as index base, this index base has to be incremented.
        kDstvTemplateChildList,     // Used in "ISetStickies.DstvDisplayContent" in LogicEdit library routines.
        kDstvTemplatePart           // MAXIMUM_NUMBER_OF_SECTIONS + 1.
    }; // eDstvDisplayContent

    // Only for dstvTemplateEditor.iThisGroup = below.
    public enum eDstvPart
    {
        // 'H', 'Z', 'W', 'S', 'N', 'A'.
        kHeader,
        /// <summary>
        /// kHeader is 0, so the section letters H to A take 1 to 6 and kLast is 7.
        /// </summary>
        kH,         // Second index base.
        kZ,
        kW,
        kS,
        kN,
        kA,
        kLast       // MAXIMUM_NUMBER_OF_SECTIONS.
    }; // eDstvPart

    // This one is not used in dstvTemplateEditor.
    public enum eDstvTemplatePart
    {
        kDstvTag_Header,
        kDstvTagH_Beam,     // Fourth index base.
        kDstvTagH_Plate,
        kDstvTagZ_Header,
        kDstvTagW_Beam,
        kDstvTagW_Plate,
        kDstvTagS_Bolt,
        kDstvTagS_BoltS,
        kDstvTagS_BoltE,
        kDstvTagS_Other,
        kDstvTagN_Beam,
        kDstvTagA_Beam,
        kDstvTagA_Plate,
        kDstvTagA_Bolt,
        kDstvTagA_BoltS,
        kDstvTagA_BoltE,
        kDstvTagA_Other,
        /// <summary>
        /// kLast is 17, the number of tag entries above it.
        /// </summary>
        kLast
    }; // eDstvTemplatePart

    public enum eReportLocation
    {
        /// <summary>
        /// kAdvance is 0 and therefore the default location.
        /// </summary>
        kAdvance,       // BOM Template location settings.
        kUser,
        kProject,
        kUnknown = -1
    }; // eReportLocation

    public enum eReportCategory
    {
        /// <summary>
        /// Starts at 1, so the default value 0 matches no category.
        /// </summary>
        kBom = 1,
        kDstv = 2,
        kDrawing = 3,
        kDerivedDocuments = 4 // New in Version 6.5
    }; // eReportCategory

    // Advance Template Editor to Project Template Editor or Export.
    // Indices start to increment from editor index base.
    #region "ReportItems" order in this enum is important. It's related to index base of ReportSources(kBom, kDstv, kDrawing)

    public enum eSteelObjects
    {
        /// <summary>
        /// Implicit run from 0, so kFoldedElement is 27 and kLastFromTable is 28.
        /// </summary>
        kBeam = 0,               // Templateditor/ESteelobjects index base.
        kBentBeam,
        kPlate,
        kBoltPattern,
        kBoltPatternOnSite,
        kExplodedBolt,
        kConnectorPattern,
        kArticle,
        kExplodedAnchor,
        kAnchorPattern,
        kWall,
        kSlab,
        kFootingIsolated,
        kMappingBolt,
        kConcreteBeam,
        kCompoundBeam,
        kIssuedDrawing,
        kNotIssuedDrawings,
        kSinglePartObject,       // Active if not kMainPartObject or kOverviewObject.
        kMainPartObject,         // Active if one AssemblyObject in units and: extract all objects / extract only on the same drawing.
        kOverviewObject,         // Active if more than one AssemblyObject in units and: extract only on the same drawing.
        kGrating,
        kBeamWithSawCuts,
        kBeamWithHoles,
        kAnchorPatternOnSite,
        kConcreteBeamBent,
        kTimberBeam,
        kFoldedElement,           // Element index base.
        kLastFromTable,
        // Following items are as from Version 7
        kDetailDrawing = kLastFromTable + 1,
        kDetail,
        /// <summary>
        /// Fixed at 31 to keep the stored values. It directly follows kDetail 30, so a new member
        /// before kDetail would give two members the value 31.
        /// </summary>
        kNut = 31,               // Old objects use same BomDb values.
        kBolt,
        kWasher,
        kAnchor,

        /// <summary>
        /// This is 35 and has to stay last so that it bounds the range.
        /// </summary>
        kLast           // MUST be last of list.

    }; // eSteelObjects

    #endregion

    // Text box to search for [ ]<Data>(B6)[-2] [Evaluate:hh:mm:ss]<Function>(Param1, Param2) and <NoAction>.
    public enum eTextBoxRole
    {
        kUnknown,                    // No <tag> found.
        kUserText,
        kCurrentPageNumber,          // <pnbr>
        kNumberOfPages,              // <pcnt>
        kStandardToken,
        kMapping
    }; // eTextBoxRole

    public enum eBeamSawCut
    {
        kInvalid = -1,
        kNoShortening = 0,
        kValid = 1
    }; // eBeamSawCut


    internal enum eBoltType
    {
        /// <summary>
        /// Starts at 1, so default(eBoltType), which is 0, names no bolt type.
        /// </summary>
        kBolt = 1,
        kShearStud = 2,
        kTieBolt = 3
    }; // eBoltType

    public enum eDetailingObjectType
    {
        kOverview,
        kSinglePart,
        kMainPart
    } // eDetailingObjectType
}
