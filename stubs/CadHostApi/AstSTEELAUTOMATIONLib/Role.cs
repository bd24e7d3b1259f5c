// Stands in for the host's joint role type.
namespace AstSTEELAUTOMATIONLib
{
    public interface Role : IRole
    {
    }
}
