/*
 * Holds descriptive data of a detail drawing as public fields, such as scale, title, status,
 * drawing type and parent drawing; the constructor tags the item as kDetail.
 */
namespace TorviTo
{
	/// <summary>
	/// Summary description for BomDetailObject.
	/// </summary>
	public class BomDetailObject : BomItem
	{
		public string		DetailScale;
		public string		Title;
		public string		Status;
		public string		ChangedOn;
		public string		DetailName;
		public eDrawingType DrawingType;
		public string		DrawingTypeName;
		public string		DrawingStyle;
		public string		ProcessName;
		public string		ParentDrawingName;
		public string       ObjectMPNum;
		public string       ObjectSPNum;

		public BomDetailObject()
		{
			m_nType=eSteelObjects.kDetail;
		}
	}
}
