/*
 * Checks that every licence call made through LicenceWrapper is refused. Constructing the wrapper
 * already records LicTools.Refusal as its last error and counts no licences. Activation, network,
 * borrowing, offline and repair calls each return their own refusal value.
 */
using System;
using LicenseToolsNetLib;
using Xunit;

namespace ControlLibrary.Tests
{
    /// <summary>
    /// The licence calls the licence wizard makes (through its wrapper), answered here by the licence service's
    /// stand-in, which refuses them all.
    /// </summary>
    public class LicenceTests
    {
        public LicenceTests()
        {
            TestData.InitializePrompts();
        }

        [Fact]
        public void OpeningTheLicenceStoreIsRefused()
        {
            var licences = new LicenceWrapper();
            // The constructor opens the store itself, so the refusal is in LastError before any
            // call is made.
            Assert.Equal(LicTools.Refusal, licences.LastError);
            Assert.Equal(0, licences.LicencesOk + licences.LicencesBorrowed + licences.LicencesRepair);
        }

        [Fact]
        public void ActivatingBorrowingAndServerCallsAreRefused()
        {
            var licences = new LicenceWrapper();

            Assert.Equal(LicenceWrapper.LicStatus.LIC_ERR_WRONGSERIAL, licences.UpdateWithSerialAndSN("ACT-1", "123-45678901"));
            // Refused calls return different values: 0 here and for offline activation, nonzero
            // for borrowing, and 1 for repair.
            Assert.Equal(0, licences.NetworkServerLicence("server", "27000", true));
            Assert.Equal(LicTools.Refusal, licences.LastError);
            Assert.NotEqual(0, licences.BorrowFromServerLicense("server", "27000", "123-45678901", "ACT-1", DateTime.Today.AddDays(7)));
            Assert.Equal(LicTools.Refusal, licences.LastError);
            Assert.Equal(0, licences.ActivateOfflineFile("response.xml"));
            Assert.Equal(1, licences.RepairTrustedStorage());
        }
    }
}
