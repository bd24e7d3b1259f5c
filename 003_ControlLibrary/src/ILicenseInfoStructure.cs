/*
 * Defines a licence record as read-write strings for product, version, expiry, licence count,
 * serial and activation code.
 */
namespace ControlLibrary
{
    public interface ILicenseInfoStructure
    {
        string Product { get; set; }

        string Version { get; set; }

        string ExpiryDate { get; set; }

        string LicencesNumber { get; set; }

        string SerialNumber { get; set; }

        string ActivationCode { get; set; }
    }
}
