using System.Dynamic;


namespace TorviTo
{
    /*
     * BomLogicItemBolt definie un lot de boulon
     * 
     */

    public class BomLogicItemBoltSite : BomLogicItemBolt
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="nType">定义类型</param>
        /// <param name="bomItem">图块</param>
        public BomLogicItemBoltSite(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem) {}
    }
}
