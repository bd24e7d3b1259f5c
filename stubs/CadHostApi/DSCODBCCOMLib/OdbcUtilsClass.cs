// Stands in for the host's creatable database-helpers class.
namespace DSCODBCCOMLib
{
    public class OdbcUtilsClass : OdbcUtils
    {
    }
}
