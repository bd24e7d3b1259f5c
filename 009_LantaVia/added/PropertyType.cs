namespace LantaVia
{
	/// <summary>
	/// The kind of control a property is edited with. RoofApexTieBase1 passes these where
	/// JointPropertyList.Add takes the property's version number, so both stand for version 1.
	/// </summary>
	public static class PropertyType
	{
		public const int kComboProperty = 1;
		public const int kEditProperty = 1;
	}
}
