using System.Dynamic;
using System.Xml;

namespace TorviTo
{
    /*
     *		Classe BomLogicItemBeamCompound définie pour récupérer les éléments
     *		propres à un noeud composé de type poutre composée
     *      derived from BomLogicItemBeam
     */
    public class BomLogicItemBeamCompound : BomLogicItemBeam
    {
        public BomLogicItemBeamCompound(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem) { }

        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            base.writeXml(ref writer, ref ParentInfo);

            // The base beam constructor and writeXml cast the same item to BomBeamItem, so a
            // BomCompoundBeamItem must also be usable as one.
            BomCompoundBeamItem item = (BomCompoundBeamItem)m_myItem;
            writer.WriteElementString("MNum", item.Num);
            writer.WriteElementString("MName", item.Name);
            // Quantity is written with ToString rather than XmlConvert, so its text follows the
            // current culture.
            writer.WriteElementString("MQuantity", item.Quantity.ToString());
            writer.WriteElementString("behavior", item.behavior);
        }

        /// <summary>
        /// Cette méthode remplie les attributs de l'item
        /// </summary>
        /// <param name="attrSet">BomLogicAttributeSet 当前的属性表</param>
        /// <param name="bomUnits">单位环境</param>
		public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            //appel à la classe logicItem de la classe destination mère
            base.fillAttributes(ref attrSet, ref bomUnits);
            // Runs after the beam attributes, so the M* and behavior tokens are added to the full
            // beam set.
            BomCompoundBeamItem item = (BomCompoundBeamItem)m_myItem;

            attrSet.AddAttr("MNum", item.Num);
            attrSet.AddAttr("MName", item.Name);
            attrSet.AddAttr("MQuantity", item.Quantity);
            attrSet.AddAttr("behavior", item.behavior);

            // Called again here because the compound tokens are added after the beam fill already
            // ran.
            BomDbAccess.FillEmptyTokens(ref attrSet, false);
        }
    }
}
