/*
 * Plate logic item, plus an isolated footing that inherits it unchanged. The constructor stores
 * the plate's Area1 as the item area. writeXml appends raw plate dimensions after the base
 * elements. writeDstv follows the same pattern as the beam: an H record, or W and A records, each
 * optionally followed by an N record. It uses the plate tag sets for H, W and A but the beam tag
 * set for N. fillAttributes adds unit-formatted thickness, width, areas and contour length, then
 * fills the empty tokens.
 */
using System.Dynamic;
using System.Xml;
using DSCROOTSCOMLib;

namespace TorviTo
{
    public class BomLogicItemPlate : BomLogicItem
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="nType">定义类型</param>
        /// <param name="bomItem">图块</param>
        public BomLogicItemPlate( LogicItemType nType,  BomItem bomItem) : base(nType, bomItem)
        {
            BomPlateItem item = (BomPlateItem)m_myItem;
            // The item area is taken from Area1, the same value written below as IArea1.
            m_area = item.Area1; //should be exact !
        }

        
        /// <summary>
        /// 这个方法用写的格式输出一系列的项目，其格式由形参决定
        /// </summary>
        /// <param name="writer">XmlTextWriter 代表了xml生成输出的格式</param>
        /// <param name="ParentInfo">LogicSummaryInfo 输出的Info</param>
        
		public override void writeXml(ref XmlTextWriter writer,ref LogicSummaryInfo ParentInfo)
		{
			base.writeXml (ref writer, ref ParentInfo);

        	BomPlateItem item = (BomPlateItem)m_myItem;

			// IThick and IThickness carry the same value. Only IThickness is added as an attribute
			// in fillAttributes.
			writer.WriteElementString("IThick", XmlConvert.ToString(item.Thickness));
			writer.WriteElementString("IThickness", XmlConvert.ToString(item.Thickness));
			writer.WriteElementString("IWidth", XmlConvert.ToString(item.Width));
			writer.WriteElementString("IArea1", XmlConvert.ToString(item.Area1)); //Surface
			writer.WriteElementString("IArea2", XmlConvert.ToString(item.Area2));
			writer.WriteElementString("IContourLength", XmlConvert.ToString(item.ContourLength));

		}

		///<summary>这个方法用dstv格式输出一系列的项目，其格式由形参决定</summary>
		///<param name="writer">输出的string</param>
		///<param name="parentAttrs">BomLogicAttributeSet 属性集合</param>
		///<param name="bomUnits">BomUnits 用户设置的单位环境</param>
		public override void writeDstv(ref string writer, BomLogicAttributeSet parentAttrs, ref BomUnits bomUnits, ref BomDstvTemplate _dstvTemplate)
		{
			// Each call builds its own attribute set from parentAttrs. fillAttributes is virtual,
			// so a subclass override would run here.
			BomLogicAttributeSet attrSet = new BomLogicAttributeSet(parentAttrs);

			fillAttributes(ref attrSet, ref bomUnits);

			GenericString evaluatedDstvTokens;
			attrSet.FillTokens(out evaluatedDstvTokens);

			// A main part gets an H record and, with an NC file, an N record. Other parts get W,
			// an optional N, and A.
			if (m_myItem.IsMainPart == true)
			{
				writer+="\n"+"H";
					
				DstvTag[] dstvPlateHSuperset =  _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagH_Plate);

				int i;
				for (i=0; i<dstvPlateHSuperset.Length; i++)
				{
					string currentItemPart = attrSet.EvaluateDstvTagItem(ref evaluatedDstvTokens, ref dstvPlateHSuperset[i], _dstvTemplate.PutSpaceForEmptyValues);
					writer += _dstvTemplate.Separator + currentItemPart;
				}

				if (!string.IsNullOrEmpty(m_myItem.NCFile))
				{
					writer+="\n"+"N";
					
					// The N record uses the beam N tag set, just as the beam item does.
					DstvTag[] dstvBeamNSuperset =  _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagN_Beam);
					for (i=0; i<dstvBeamNSuperset.Length; i++)
					{
						string currentItemPart = attrSet.EvaluateDstvTagItem(ref evaluatedDstvTokens, ref dstvBeamNSuperset[i], _dstvTemplate.PutSpaceForEmptyValues);
						writer += _dstvTemplate.Separator + currentItemPart;
					}
				}
			}
			else
			{
				writer+="\n"+"W";

				DstvTag[] dstvPlateWSuperset =  _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagW_Plate);
				int i;
				for (i=0; i<dstvPlateWSuperset.Length; i++)
				{
					string currentItemPart = attrSet.EvaluateDstvTagItem(ref evaluatedDstvTokens, ref dstvPlateWSuperset[i], _dstvTemplate.PutSpaceForEmptyValues);
					writer += _dstvTemplate.Separator + currentItemPart;
				}

				if (!string.IsNullOrEmpty(m_myItem.NCFile))
				{
					writer+="\n"+"N";
					
					DstvTag[] dstvBeamNSuperset =  _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagN_Beam);
					for (i=0; i<dstvBeamNSuperset.Length; i++)
					{
						string currentItemPart = attrSet.EvaluateDstvTagItem(ref evaluatedDstvTokens, ref dstvBeamNSuperset[i], _dstvTemplate.PutSpaceForEmptyValues);
						writer += _dstvTemplate.Separator + currentItemPart;
					}
				}

				// Non-main plates always end with the A record from the plate template part.
				writer+="\n"+"A";

				DstvTag[] dstvPlateASuperset =  _dstvTemplate.getDstvTagAt(eDstvTemplatePart.kDstvTagA_Plate);
				for (i=0; i<dstvPlateASuperset.Length; i++)
				{
					string currentItemPart = attrSet.EvaluateDstvTagItem(ref evaluatedDstvTokens, ref dstvPlateASuperset[i], _dstvTemplate.PutSpaceForEmptyValues);
					writer += _dstvTemplate.Separator + currentItemPart;
				}
			}

			// tests for updateRequestsUsedIds
			BomUpdReqUsedObjDataTracker.addTokensFromItem(m_myItem, attrSet.EvaluatedDstvTokens);
		}

        
        /// <summary>
        /// 这个方法填充图块的属性
        /// </summary>
        /// <param name="attrSet">当前的属性表</param>
        /// <param name="bomUnits">单位环境</param>
		public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            //calls the base class BomLogicItem.fillAttributes
            base.fillAttributes(ref attrSet, ref bomUnits);
        	BomPlateItem item = (BomPlateItem)m_myItem;
			
			// Thickness, width and contour length use the distance unit, and both areas use the
			// area unit.
			attrSet.AddAttr("IThickness", bomUnits.astUnitOfDistance.getDisplayString(item.Thickness, bomUnits.TrimLastZeros));
			attrSet.AddAttr("IWidth", bomUnits.astUnitOfDistance.getDisplayString(item.Width, bomUnits.TrimLastZeros));
			attrSet.AddAttr("IArea1", bomUnits.astUnitOfArea.getDisplayString(item.Area1, bomUnits.TrimLastZeros)); //Surface
			attrSet.AddAttr("IArea2", bomUnits.astUnitOfArea.getDisplayString(item.Area2, bomUnits.TrimLastZeros));
			attrSet.AddAttr("IContourLength", bomUnits.astUnitOfDistance.getDisplayString(item.ContourLength, bomUnits.TrimLastZeros));
			// IContour repeats the contour length under a second attribute name.
			attrSet.AddAttr("IContour", bomUnits.astUnitOfDistance.getDisplayString(item.ContourLength, bomUnits.TrimLastZeros));

			// This runs last so that it sees every attribute added above.
			BomDbAccess.FillEmptyTokens(ref attrSet, false);

        }
    }

    /// <summary>
    /// The isolated footing adds no behaviour of its own. It is constructed, written and filled
    /// exactly as a plate.
    /// </summary>
    internal class BomLogicItemFootingIsolated : BomLogicItemPlate
	{
		public BomLogicItemFootingIsolated ( LogicItemType nType, BomItem bomItem) : base(nType, bomItem)
		{
		}
	}
}
