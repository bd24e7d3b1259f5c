/*
 * Declares three enums of named constants.
 */
namespace LantaVia
{
	public enum ePersistency
	{
		kDontSave,
		kSaveWithJoint
	}

	public enum eTemplateMatching
	{
		kNotMatched,
		kPrimaryMatch,
		kSecondaryMatch,
		kTertiaryMatch
	}

	/// <summary>
	/// Values start at one, so the default zero matches no named button.
	/// </summary>
	public enum ASMessageBoxResults : short
	{
		Button1 = 1,
		Button2 = 2,
		Button3 = 3
	}
}
