// Stands in for the host's update-tracking record co-class (DSCROOTSCOMLib.UpdReqDerivedObjectClass).
namespace DSCROOTSCOMLib
{
    public class UpdReqDerivedObjectClass : UpdReqDerivedObject
    {
    }
}
