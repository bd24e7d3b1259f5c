/*
 * A wizard page for borrowing a licence from a server: the constructor fills its labels from
 * prompts and its fields from the last borrow values LicenceWrapper holds, and limits the return
 * date picker. PageContinue checks the server, port and date, calls the borrow service, stores the
 * outcome in LicenceStatus.ErrorStatus, refreshes the licence information on success, and opens
 * the status page in every case.
 */
using System;

namespace ControlLibrary
{
    /// <summary>
    /// The wizard page that borrows a licence from a licence server until a date: server, port, serial number and
    /// activation code (filled in with the last ones used), then the status page with the result.
    /// </summary>
    public partial class NetworkBorrow : WizardPage
    {
        private const string borrowTitle = "IDS_BORROW_TITLE";
        private const string borrowAction = "IDS_BORROW_ACTION";
        private const string borrowServerName = "IDS_ONLINE_SERVER_NAME";
        private const string borrowServerPort = "IDS_ONLINE_SERVER_PORT";
        private const string borrowSerial = "IDS_LICENCE_SERIAL";
        private const string borrowActivation = "IDS_LICENCE_ACTIVATE";
        private const string borrowDate = "IDS_BORROW_DATE";
        private const string licenceAssist = "IDS_LICENCE_ASSISTANCE";
        private const string licenceVendor = "IDS_LICENCE_RESELLER";

        public NetworkBorrow(WizardControl parent)
        {
            InitializeComponent();
            ParentControl = parent;
            PageId = PageIdentifiers.NetworkBorrow;
            PageTitle = Prompt(borrowTitle);
            TextAction.Text = Prompt(borrowAction);
            TextServerName.Text = Prompt(borrowServerName);
            TextServerPort.Text = Prompt(borrowServerPort);
            TextSerial.Text = Prompt(borrowSerial);
            TextActivation.Text = Prompt(borrowActivation);
            TextReturnDate.Text = Prompt(borrowDate);
            TextHelpLost.Text = Prompt(licenceAssist);
            TextVendor.Text = Prompt(licenceVendor);

            // Empty strings are the defaults the fields show if GetLastServerBorrow leaves a value
            // as it is.
            string server = string.Empty, port = string.Empty, sn = string.Empty, ac = string.Empty;
            LicenceWrapper.Instance.GetLastServerBorrow(ref server, ref port, ref sn, ref ac);
            EditServer.Text = server;
            EditPort.Text = port;
            EditSerial.Text = sn;
            EditActivation.Text = ac;
            // The calendar starts the day after today and preselects a week ahead, so a same-day
            // return is not offered.
            PickReturnDate.DisplayDateStart = DateTime.Today.AddDays(1);
            PickReturnDate.SelectedDate = DateTime.Today.AddDays(7);
        }

        private static string Prompt(string id)
        {
            return OleDbReader.ReadPrompt(id, OleDbReader.PromptClass.BridetraLicence);
        }

        public override void PageContinue()
        {
            // The serial number and activation code may be empty; a missing server, port or date
            // sets InvalidServer without calling the service.
            if (string.IsNullOrEmpty(EditServer.Text) || string.IsNullOrEmpty(EditPort.Text) || PickReturnDate.SelectedDate == null)
            {
                LicenceStatus.ErrorStatus = LicenceStatus.ErrorType.InvalidServer;
            }
            else
            {
                // The service returns 0 when the licence was borrowed.
                int result = LicenceWrapper.Instance.BorrowFromServerLicense(EditServer.Text, EditPort.Text,
                    EditSerial.Text, EditActivation.Text, PickReturnDate.SelectedDate.Value);
                // Any non-zero result is reported as InvalidServer, so the status page does not
                // tell failures apart.
                LicenceStatus.ErrorStatus = result == 0 ? LicenceStatus.ErrorType.NoError : LicenceStatus.ErrorType.InvalidServer;
                // The licence information is refreshed only after a successful borrow.
                if (result == 0)
                    LicenceWrapper.Instance.UpdateInfo();
            }
            // The status page is opened on every path and shows the ErrorStatus set above.
            ParentControl.WizardCreatePage(PageIdentifiers.LicenceStatus);
        }
    }
}
