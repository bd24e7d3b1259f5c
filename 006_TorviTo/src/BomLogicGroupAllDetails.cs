/*
 * Group type with no behaviour of its own; everything is inherited from BomLogicGroup.
 */
namespace TorviTo
{
    public class BomLogicGroupAllDetails : BomLogicGroup
    {
        public BomLogicGroupAllDetails(LogicGroupType nType) : base(nType)
        {
		
        }
    }
}
