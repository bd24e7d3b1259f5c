namespace LantaVia
{
	/// <summary>
	/// Module of shared functions that CreateASObjects and DebugHelpers import with "using static";
	/// they call none of its members.
	/// </summary>
	public static class ASFunctions
	{
	}
}
