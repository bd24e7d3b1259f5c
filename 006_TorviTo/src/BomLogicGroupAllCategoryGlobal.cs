using System;

namespace TorviTo
{
    /// <summary>
    /// A group that decides whether two parts are duplicates by their position numbers. It uses the
    /// main part number, the single part number, or both.
    /// </summary>
    public class BomLogicGroupAllCategoryGlobal : BomLogicGroupAllCategory
    {
        //Boolean check that determines whether or not we shall consider Main part number when deciding if we have duplicate parts:
        bool m_bGroupByMainPartNumber;
        //Boolean check that determines whether or not we shall consider Single part number when deciding if we have duplicate parts:
        bool m_bGroupBySinglePartNumber;

        public BomLogicGroupAllCategoryGlobal(LogicGroupType nType) : base(nType)
        {
            m_bGroupByMainPartNumber = true;
            m_bGroupBySinglePartNumber = true;
        }
        //properties:
        public bool GroupByMainPartNumber
        {
            set
            {
                m_bGroupByMainPartNumber = value;
            }
            get
            {
                return m_bGroupByMainPartNumber;
            }
        }
        public bool GroupBySinglePartNumber
        {
            set
            {
                m_bGroupBySinglePartNumber = value;
            }
            get
            {
                return m_bGroupBySinglePartNumber;
            }
        }

        //overrides:
        public override String getPositionNumberToTestIfEqual(BomLogicItem item)
        {
            // With main-part grouping the main part number is compared. Otherwise NumP is
            // compared.
            if ( m_bGroupByMainPartNumber == true)
            {
                return item.m_myItem.MainPartNum;
            }
            return item.m_myItem.NumP;
        }
        /// <summary>
        /// The return value tells the caller whether posNum should take part in the equality test.
        /// When it is false, posNum is empty.
        /// </summary>
        public override Boolean getAdditionalPositionNumberToTestIfEqual(BomLogicItem item, out String posNum)
        {
            if (m_bGroupBySinglePartNumber == true)
            {
                posNum = item.m_myItem.Num;
            }
            else
            {
                posNum = "";
            }
            return m_bGroupBySinglePartNumber;
        }
    }
}
