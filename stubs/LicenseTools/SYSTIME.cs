// Stands in for the licence service's date structure (the Windows SYSTEMTIME fields the callers set).
namespace LicenseToolsNetLib
{
    public struct SYSTIME
    {
        public int wYear;
        public int wMonth;
        public int wDay;
        public int wHour;
    }
}
