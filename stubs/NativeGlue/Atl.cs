// Stands in for the ATL classes the module's glue uses (atlbase.h).
namespace ATL
{
    public struct CComCriticalSection { }
    public struct CAtlReleaseManagedClassFactories { }
}
