namespace ControlLibrary
{
	#region Namespaces

	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media.Imaging;
	using System.Windows.Interop;
	using System.Runtime.CompilerServices;
	using System.Drawing;

	#endregion

	/// <summary>
	/// Class BridetraMessageBox
	/// </summary>
	public partial class BridetraMessageBox : Window
	{
		#region Prompts

		/// <summary>
		/// Prompt keys, resolved once per dialog instance in InitializePrompts.
		/// </summary>
		private string IDS_OK = "IDS_OK";
		private string IDS_CANCEL = "IDS_CANCEL";
		private string IDS_YES = "IDS_YES";
		private string IDS_NO = "IDS_NO";

		private string textOk = string.Empty;
		private string textCancel = string.Empty;
		private string textYes = string.Empty;
		private string textNo = string.Empty;

		/// <summary>
		/// Method to initialize the prompts
		/// </summary>
		private void InitializePrompts()
		{
			// Common prompts
			textOk =
				OleDbReader.ReadPrompt(this.IDS_OK, OleDbReader.PromptClass.BridetraApplications);

			textCancel =
				OleDbReader.ReadPrompt(this.IDS_CANCEL, OleDbReader.PromptClass.BridetraApplications);

			textYes =
				OleDbReader.ReadPrompt(this.IDS_YES, OleDbReader.PromptClass.BridetraApplications);

			textNo =
				OleDbReader.ReadPrompt(this.IDS_NO, OleDbReader.PromptClass.BridetraApplications);
		}

		#endregion

		private BridetraMessageBox()
		{
			InitializeComponent();

			InitializePrompts();
		}

		#region Static handling

		/// <summary>
		/// The result is static and shared by every dialog. The four-argument Show resets it before
		/// each show, so closing with Escape or the X button returns a cancel or no result.
		/// </summary>
		static MessageBoxResult result = MessageBoxResult.OK;

		#region Utilities

		/// <summary>
		/// Convert Bitmap to BitmapSource
		/// </summary>
		/// <returns>The BitmapSource</returns>
		BitmapSource convertBitmapToBitmapSource(Bitmap bmp)
		{
			// GetHbitmap creates a GDI handle that is never released here, so each icon set
			// creates another handle.
			BitmapSource bsource = Imaging.CreateBitmapSourceFromHBitmap(
					bmp.GetHbitmap(),
					System.IntPtr.Zero,
					Int32Rect.Empty,
					BitmapSizeOptions.FromEmptyOptions());
			return bsource;
		}

		/// <summary>
		/// Add the right icon
		/// </summary>
		/// <param name="image">Requested image</param>
		private void SetIcon(MessageBoxImage image)
		{
			switch (image)
			{
				case MessageBoxImage.Information:
					IconMsgBox.Source = convertBitmapToBitmapSource(SystemIcons.Asterisk.ToBitmap());
					break;
				case MessageBoxImage.Warning:
					IconMsgBox.Source = convertBitmapToBitmapSource(SystemIcons.Exclamation.ToBitmap());
					break;
				case MessageBoxImage.Error:
					IconMsgBox.Source = convertBitmapToBitmapSource(SystemIcons.Error.ToBitmap());
					break;
				case MessageBoxImage.Question:
					IconMsgBox.Source = convertBitmapToBitmapSource(SystemIcons.Question.ToBitmap());
					break;
				default:
					// Any other image value, including None, still shows the Information icon. The
					// overloads that take no icon never call this, so the image stays empty.
					IconMsgBox.Source = convertBitmapToBitmapSource(SystemIcons.Information.ToBitmap());
					break;
			}
		}
		#endregion

		#region Buttons

		/// <summary>
		/// Show Ok button
		/// Closes window with DialogueResult true when it is clicked
		/// </summary>
		private void AddOkButton()
		{
			// Buttons are appended in call order, so SetButtons decides the left-to-right order.
			// Each button's handler records the choice before closing.
			Button bnOk = new Button();

			bnOk.Content = textOk;
			bnOk.Width = 100;
			bnOk.Margin = new Thickness(10, 0, 10, 0);

			bnOk.Click += new RoutedEventHandler(bnOk_Click);

			ButtonCapsule.Children.Add(bnOk);
		}

		/// <summary>
		/// The result must be set before Close, because the four-argument Show reads it once
		/// ShowDialog returns.
		/// </summary>
		void bnOk_Click(object sender, RoutedEventArgs e)
		{
			result = MessageBoxResult.OK;
			this.Close();

			e.Handled = true;
		}

		/// <summary>
		/// Show Cancel button
		/// Closes window with DialogueResult false when it is clicked
		/// </summary>
		private void AddCancelButton()
		{
			Button bnOk = new Button();

			bnOk.Content = textCancel;
			bnOk.Width = 100;
			bnOk.Margin = new Thickness(10, 0, 10, 0);

			bnOk.Click += new RoutedEventHandler(bnCancel_Click);

			ButtonCapsule.Children.Add(bnOk);
		}

		void bnCancel_Click(object sender, RoutedEventArgs e)
		{
			result = MessageBoxResult.Cancel;
			this.Close();

			e.Handled = true;
		}

		/// <summary>
		/// Show Yes button
		/// </summary>
		private void AddYesButton()
		{
			Button bnOk = new Button();

			bnOk.Content = textYes;
			bnOk.Width = 100;
			bnOk.Margin = new Thickness(10, 0, 10, 0);

			bnOk.Click += new RoutedEventHandler(bnYes_Click);

			ButtonCapsule.Children.Add(bnOk);
		}

		void bnYes_Click(object sender, RoutedEventArgs e)
		{
			result = MessageBoxResult.Yes;
			this.Close();

			e.Handled = true;
		}

		/// <summary>
		/// Show No button
		/// </summary>
		private void AddNoButton()
		{
			Button bnOk = new Button();

			bnOk.Content = textNo;
			bnOk.Width = 100;
			bnOk.Margin = new Thickness(10, 0, 10, 0);

			bnOk.Click += new RoutedEventHandler(bnNo_Click);

			ButtonCapsule.Children.Add(bnOk);
		}

		void bnNo_Click(object sender, RoutedEventArgs e)
		{
			result = MessageBoxResult.No;
			this.Close();

			e.Handled = true;
		}

		/// <summary>
		/// Set buttons
		/// </summary>
		/// <param name="button"></param>
		private void SetButtons(MessageBoxButton button)
		{
			// Each call adds buttons and nothing clears existing ones, so it must run only once
			// per instance.
			switch (button)
			{
				case MessageBoxButton.OK:
					AddOkButton();
					break;
				case MessageBoxButton.OKCancel:
					AddOkButton();
					AddCancelButton();
					break;
				case MessageBoxButton.YesNo:
					AddYesButton();
					AddNoButton();
					break;
				case MessageBoxButton.YesNoCancel:
					AddYesButton();
					AddNoButton();
					AddCancelButton();
					break;
				// Values that are not handled fall back to a single OK button.
				default:
					AddOkButton();
					break;
			}
		}
		#endregion

		/// <summary>
		/// These overloads always return OK, whatever closed the dialog.
		/// </summary>
		public static MessageBoxResult Show()
		{
			// Create and initialize message box
			BridetraMessageBox messageBox = new BridetraMessageBox();
			// Requires a running WPF Application with a main window, which also serves as the
			// centering owner.
			messageBox.Owner = Application.Current.MainWindow;
			// Message
			messageBox.LblMsgBox.Text = string.Empty;
			// Title
			messageBox.Title = string.Empty;
			// Buttons
			messageBox.SetButtons(MessageBoxButton.OK);

			// Show the dialog
			messageBox.ShowDialog();
			// Return the result
			return MessageBoxResult.OK;
		}

		public static MessageBoxResult Show(string message)
		{
			// Create and initialize message box
			BridetraMessageBox messageBox = new BridetraMessageBox();
			messageBox.Owner = Application.Current.MainWindow;
			// Message
			messageBox.LblMsgBox.Text = message;
			// Title
			messageBox.Title = string.Empty;
			// Buttons
			messageBox.SetButtons(MessageBoxButton.OK);

			// Show the dialog
			messageBox.ShowDialog();
			// Return the result
			return MessageBoxResult.OK;
		}

		public static MessageBoxResult Show(string message, string title)
		{
			// Create and initialize message box
			BridetraMessageBox messageBox = new BridetraMessageBox();
			messageBox.Owner = Application.Current.MainWindow;
			// Message
			messageBox.LblMsgBox.Text = message;
			// Title
			messageBox.Title = title;
			// Buttons
			messageBox.SetButtons(MessageBoxButton.OK);

			// Show the dialog
			messageBox.ShowDialog();
			// Return the result
			return MessageBoxResult.OK;
		}

		public static MessageBoxResult Show(string message, string title, MessageBoxImage icon)
		{
			// Create and initialize message box
			BridetraMessageBox messageBox = new BridetraMessageBox();
			messageBox.Owner = Application.Current.MainWindow;
			// Message
			messageBox.LblMsgBox.Text = message;
			// Title
			messageBox.Title = title;
			// Icon
			messageBox.SetIcon(icon);
			// Buttons
			messageBox.SetButtons(MessageBoxButton.OK);

			// Show the dialog
			messageBox.ShowDialog();
			// Return the result
			return MessageBoxResult.OK;
		}

		/// <summary>
		/// Only this overload returns the shared static result, which is reset to a cancel or no
		/// value before showing, so Escape or the X button yield that value.
		/// </summary>
		public static MessageBoxResult Show(string message, string title, MessageBoxImage icon, MessageBoxButton button)
		{
			// Create and initialize message box
			BridetraMessageBox messageBox = new BridetraMessageBox();
			messageBox.Owner = Application.Current.MainWindow;
			// Message
			messageBox.LblMsgBox.Text = message;
			// Title
			messageBox.Title = title;
			// Icon
			messageBox.SetIcon(icon);
			// Buttons
			messageBox.SetButtons(button);

			result = button == MessageBoxButton.YesNo ? MessageBoxResult.No
				: (button == MessageBoxButton.OKCancel || button == MessageBoxButton.YesNoCancel)
					? MessageBoxResult.Cancel : MessageBoxResult.OK;

			// Show the dialog
			messageBox.ShowDialog();

			// Return the result
			return result;
		}
		#endregion

		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			#region BnClose handling

			// Template parts exist only after the template is applied, so they are looked up on
			// Loaded. When a part is missing, its behavior is skipped.
			Button btCloseButton = this.Template.FindName("BnClose", this) as Button;
			if (btCloseButton != null)
				btCloseButton.Click += new RoutedEventHandler(CloseClick);

			#endregion

			#region Dummy handling

			Border borderDummy = this.Template.FindName("DummyTitleBar", this) as Border;
			if (borderDummy != null)
				borderDummy.MouseLeftButtonDown += new MouseButtonEventHandler(TitleBarDrag);

			#endregion
		}

		private void TitleBarDrag(object sender, MouseButtonEventArgs e)
		{
			// DragMove is meant for a left button press. The handler is attached only to
			// MouseLeftButtonDown.
			this.DragMove();
		}

		private void CloseClick(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Controls key up event, not handled
		/// Allows to close the message box using the escape key
		/// </summary>
		/// <param name="sender">The originator</param>
		/// <param name="e">The event</param>
		private void KeyUpFired(object sender, KeyEventArgs e)
		{
			// Closing leaves the result untouched. Every key-up is marked handled, not just
			// Escape.
			if (e.Key == Key.Escape)
			{
				this.Close();
			}

			// Set the event' attribute Handled to true to exit the event handler
			e.Handled = true;
		}
	}
}
