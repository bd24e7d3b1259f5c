/*
 * Shows a modal dialog that asks for one name and tells the caller whether OK was pressed with
 * text entered. DoModal presets the result to IDCANCEL, blocks in ShowDialog and returns whatever
 * the button handlers left in returnValue. The caller then reads InputText. The title, label and
 * button captions are looked up through OleDbReader.ReadPrompt during construction. Once the
 * window has loaded, the template's close button and title-bar border are wired to close and drag
 * the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ControlLibrary
{
	/// <summary>
	/// Interaction logic for BridetraInputDlg.xaml
	/// </summary>
	public partial class BridetraInputDlg : Window
	{

		public int DoModal()
		{
			// The reset comes before showing, so closing by any route other than OK (the template
			// close button, Alt+F4, a second DoModal call) returns IDCANCEL.
			returnValue = IDCANCEL;
			ShowDialog();
			return returnValue;
		}


		//==============================================================================================
		public static int IDOK = 1;
		public static int IDCANCEL = -1;
		private int returnValue;

		/// <summary>
		/// These are resource keys passed to ReadPrompt, not the texts shown on screen.
		/// </summary>
		private string sProfName = "IDS_SIZES_PROF_NAME";
		private string sEnterName = "IDS_SIZES_PROF_NAME2";
		private string sOK = "IDS_SIZES_OK";
		private string sCancel = "IDS_SIZES_CANCEL";

		/// <summary>
		/// Returns the live text box content exactly as typed, with no trimming.
		/// </summary>
		public string InputText {  get { return ProfileName.Text; } }

		public BridetraInputDlg()
		{

			InitializeComponent();
			InitializePrompts();

			// Making the main window the owner keeps the dialog above it.
			Owner = Application.Current.MainWindow;

			ProfileName.Focus();
		}

		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			// Template.FindName returns null when the template has no part of that name, so each
			// handler is attached only if its part exists.
			Button closeButton = this.Template.FindName("BnClose", this) as Button;
			if (closeButton != null)
			{
				closeButton.Click += new RoutedEventHandler(CloseClick);
			}

			Border dummyTitleBar = this.Template.FindName("DummyTitleBar", this) as Border;
			if (dummyTitleBar != null)
			{
				dummyTitleBar.MouseLeftButtonDown += new MouseButtonEventHandler(TitleBarDrag);
			}
		}

		//==============================================================================================
		void TitleBarDrag(object sender, MouseButtonEventArgs e)
		{
			DragMove();
		}

		//==============================================================================================
		void CloseClick(object sender, RoutedEventArgs e)
		{
			Close();
		}

		//==============================================================================================
		private void InitializePrompts()
		{
			Title = OleDbReader.ReadPrompt(sProfName, OleDbReader.PromptClass.BridetraControl);

			ProfileLabel.Text = OleDbReader.ReadPrompt(sEnterName, OleDbReader.PromptClass.BridetraControl);

			buttonCancel.Content = OleDbReader.ReadPrompt(sCancel, OleDbReader.PromptClass.BridetraControl);
			buttonOK.Content = OleDbReader.ReadPrompt(sOK, OleDbReader.PromptClass.BridetraControl);
		}

		//==============================================================================================
		private void OnBannerClick(object sender, MouseButtonEventArgs e)
		{
			if (e.ChangedButton == MouseButton.Left)
			{
				DragMove();
			}
		}

		//==============================================================================================
		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// Only an empty string turns OK into IDCANCEL. Whitespace-only text still counts as a
			// name and returns IDOK.
			if (InputText.Length == 0)
			{
				returnValue = IDCANCEL;
			}
			else
			{
				returnValue = IDOK;
			}
			this.Close();
		}

		//==============================================================================================
		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			returnValue = IDCANCEL;
			this.Close();
		}
	}
}
