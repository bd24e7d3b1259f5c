/*
 * Group tied to one detail drawing, whose writeGroupAttributes emits the drawing's metadata as XML
 * elements; subclasses reuse m_myItem to add or replace elements.
 */
using System.Xml;

namespace TorviTo
{
    public class BomLogicGroupDetailDrawing : BomLogicGroup
    {
        /// <summary>
        /// Must be set through DetailDrawing before writeGroupAttributes runs, since most elements
        /// read from it.
        /// </summary>
        protected BomDetailDrawing m_myItem;

        public BomDetailDrawing DetailDrawing
        {
            set
            {
                this.m_myItem = value;
            }
            get
            {
                return m_myItem;
            }
        }

        public BomLogicGroupDetailDrawing(LogicGroupType nType)
            : base(nType)
        {
        }

        /// <summary>
        /// Writes only attribute elements, no child items or groups. DDrawingMPs and DDrawingSPs
        /// are always empty, and MTOC takes the class name rather than a drawing field.
        /// </summary>
        public override void writeGroupAttributes(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            writer.WriteElementString("DDrawingName", m_myItem.FileName);
            writer.WriteElementString("DDrawingIssueDate", m_myItem.IssueDate);
            writer.WriteElementString("DDrawingType", m_myItem.DrawingTypeName);
            writer.WriteElementString("DRevisionMark", m_myItem.RevisionMark);
            writer.WriteElementString("DRevisionDate", m_myItem.RevisionDate);
            writer.WriteElementString("DDrawingPath", m_myItem.FileLocation);
            writer.WriteElementString("DDrawingNumber", m_myItem.DrawingNumber);
            writer.WriteElementString("DPrototypeName", m_myItem.PrototypeName);
            writer.WriteElementString("DDrawingMPs", "");
            writer.WriteElementString("DDrawingSPs", "");
            writer.WriteElementString("DDrawingDate", m_myItem.FileDate);
            writer.WriteElementString("DDrawingUpdateStatus", m_myItem.UpdateStatus);
            writer.WriteElementString("MTOC", m_strClassName);
            writer.WriteElementString("DRevisionAuthor", m_myItem.RevisionAuthor);
            writer.WriteElementString("DRevisionDescription", m_myItem.RevisionDescription);
        }
    }
}
