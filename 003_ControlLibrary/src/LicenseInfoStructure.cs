/*
 * Holds the six licence fields of one product as plain strings. The constructor sets them once,
 * and they stay writable through public properties. Nothing here parses or checks the values, so
 * the expiry date and the licence count remain text.
 */
using System;
using System.Linq;

namespace ControlLibrary
{
    public class LicenseInfoStructure : ILicenseInfoStructure
    {
        // The constructor allows construction from strings.
        public LicenseInfoStructure(string product, string version, string expiryDate, string licensesNumber, string serial, string activation)
        {
            Product = product;
            Version = version;
            ExpiryDate = expiryDate;
            // The licensesNumber argument is stored in the LicencesNumber property.
            LicencesNumber = licensesNumber;
            SerialNumber = serial;
            ActivationCode = activation;
        }

        public string Product { get; set; }
        public string Version { get; set; }
        public string ExpiryDate { get; set; }
        public string LicencesNumber { get; set; }
        public string SerialNumber { get; set; }
        public string ActivationCode { get; set; }
    }
}
