// Stands in for the host's creatable ODBC table class.
namespace DSCODBCCOMLib
{
    public class OdbcTableClass : OdbcTable
    {
    }
}
