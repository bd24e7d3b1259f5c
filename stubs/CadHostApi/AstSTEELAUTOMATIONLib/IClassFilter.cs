// Stands in for the host's class filter of a pick.
namespace AstSTEELAUTOMATIONLib
{
    public interface IClassFilter
    {
        void AppendAcceptedClass(eClassType ClassType);
    }
}
