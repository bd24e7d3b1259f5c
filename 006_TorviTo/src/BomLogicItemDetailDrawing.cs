using System.Windows.Forms;
using System.Xml;


namespace TorviTo
{
    /*
     *		Classe BomLogicItemDetailDrawing définie pour pouvoir afficher des informations
     *		spécifiques à un Item de type Dessin de détail
     * */
    public class BomLogicItemDetailDrawing : BomLogicItem
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="nType">定义类型</param>
        /// <param name="bomItem">图块</param>
        public BomLogicItemDetailDrawing(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem)
        { }

        /// <summary>
        /// 这个方法用写的格式输出一系列的项目，其格式由形参决定
        /// </summary>
        /// <param name="writer">XmlTextWriter 代表了xml生成输出的格式</param>
        /// <param name="ParentInfo">LogicSummaryInfo 输出的Info</param>
        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            // Only the id and the update-request ids are written; the base writeXml is not called.
            writer.WriteElementString("id", m_myItem.Id);

            // proto updateRequestsUsedIds
            writer.WriteElementString("UpdReqUsedIds", m_myItem.UpdReqUsedIds);
        }
    }
}
