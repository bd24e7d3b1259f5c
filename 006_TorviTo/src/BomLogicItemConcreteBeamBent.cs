/*
 * A concrete bent beam reuses the bent beam's XML, attribute and DSTV output unchanged.
 */
namespace TorviTo
{
    class BomLogicItemConcreteBeamBent : BomLogicItemBeamBent
    {
        #region Constructors

        public BomLogicItemConcreteBeamBent(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem)
        {
        }

        #endregion
    }
}
