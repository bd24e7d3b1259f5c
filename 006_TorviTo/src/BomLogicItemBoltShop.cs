using System.Dynamic;


namespace TorviTo
{
    /// <summary>
    /// BomLogicItemBolt definie un lot de boulon
    /// </summary>
    public class BomLogicItemBoltShop : BomLogicItemBolt
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="nType">定义类型</param>
        /// <param name="bomItem">图块</param>
        public BomLogicItemBoltShop(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem)
        {
        }

        /// <summary>
        /// 这个方法填充图块的属性
        /// </summary>
        /// <param name="attrSet">当前的属性表</param>
        /// <param name="bomUnits">单位环境</param>
		public override void fillAttributes(ref BomLogicAttributeSet attrSet, ref BomUnits bomUnits)
        {
            //calls the base class BomLogicItemBolt.fillAttributes
            base.fillAttributes(ref attrSet, ref bomUnits);
        }
    }
}
