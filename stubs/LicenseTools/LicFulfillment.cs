// Stands in for the licence service's record of one installed licence; the refusing service never makes one.
namespace LicenseToolsNetLib
{
    public class LicFulfillment
    {
        public string ProductId { get; set; } = string.Empty;
        public string ExpirationDate { get; set; } = string.Empty;
        public int Count { get; set; }
        public string SerialNumber { get; set; } = string.Empty;
        public string EntitlementId { get; set; } = string.Empty;

        public string getProductID() { return ProductId; }
        public string getExpirationDate() { return ExpirationDate; }
        public int getCount() { return Count; }
        public string getSN() { return SerialNumber; }
        public string getEntlID() { return EntitlementId; }
    }
}
