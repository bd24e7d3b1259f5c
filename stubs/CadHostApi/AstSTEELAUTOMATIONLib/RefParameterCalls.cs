// Stands in for the host API's by-reference forms of calls that callers make with ref (not out) arguments.
namespace AstSTEELAUTOMATIONLib
{
    public static class RefParameterCalls
    {
        public static void getSectionClass(this IProfType profile, ref string classUser, ref string classEnglish, ref string classInternal)
        {
            profile.getSectionClass(out classUser, out classEnglish, out classInternal);
        }
    }
}
