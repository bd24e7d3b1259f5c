/*
 * Detail-drawing group that adds MName and MGroup, both set to the drawing type name, after every
 * base element, plus a public CurrentDetailObjIndex counter.
 */
using System;
using System.Xml;

namespace TorviTo
{
    public class BomLogicGroupDetailDrawingWithSections : BomLogicGroupDetailDrawing
    {
        //member variables:
        public Int32 CurrentDetailObjIndex;
        public BomLogicGroupDetailDrawingWithSections(LogicGroupType nType) : base(nType)
        {
            // Starts at 0; this class does not change it afterwards.
            CurrentDetailObjIndex = 0;
        }
        public override void writeGroupAttributes(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            base.writeGroupAttributes(ref writer, ref ParentInfo);
            //enable to distinguish m_strClassName while we use merged writing of details.
            writer.WriteElementString("MName", m_myItem.DrawingTypeName);
            writer.WriteElementString("MGroup", m_myItem.DrawingTypeName);
        }
    }
}
