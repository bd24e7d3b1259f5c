/*
 * Provides a WPF window for browsing folders and choosing a file path, with localized prompts and
 * shell icons. The constructors read the prompts, fill the drive combo, and then call
 * InitializeFolderPanel, which rebuilds PanelFolder with one clickable tile per subdirectory and
 * per file that passes the extension filter. Navigation handlers (drives, parent, desktop,
 * documents, typed path, new folder) all end by calling InitializeFolderPanel again, and it
 * records the shown folder in currentPath. Clicking a tile highlights it, and clicking the
 * highlighted tile again opens a folder or closes the window with that file. The caller reads
 * SelectedItem after the window closes, and it is empty after cancel, close or Escape.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System.Runtime.Remoting.Messaging;
using System.Security.Permissions;

namespace ControlLibrary
{
    /// <summary>
    /// Interaction logic for BridetraFileIODialog.xaml
    /// </summary>
    public partial class BridetraFileIODialog : Window
    {
        /// <summary>
        /// Managed copy of the shell's file-info structure, which SHGetFileInfo fills through a ref
        /// argument. The field order and the fixed string sizes of 256 and 80 characters set its
        /// marshalled size, which GetIconFromFile passes as cbFileInfo.
        /// </summary>
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };


        /// <summary>
        /// SHGFI_ICON makes the shell return an icon handle in hIcon. Adding SHGFI_SMALLICON asks
        /// for the small size, and SHGFI_LARGEICON is zero, so leaving out the small flag gives the
        /// large icon.
        /// </summary>
        const uint SHGFI_ICON = 0x000000100;  // get icon
        const uint SHGFI_SMALLICON = 0x000000001;
        const uint SHGFI_LARGEICON = 0x000000000; // get large icon

        /// <summary>
        /// The return value is ignored by the shown callers, and the icon handle placed in the
        /// structure must be released by the caller with DestroyIcon.
        /// </summary>
        [DllImport("Shell32.dll")]
        public static extern IntPtr SHGetFileInfo(string pszPath,
                                                  uint dwFileAttributes,
                                                  ref SHFILEINFO psfi,
                                                  int cbFileInfo,
                                                  uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// A tile in the folder panel, a Grid holding the icon and the name, which also carries the
        /// file or directory it represents so click handlers can act on it.
        /// </summary>
        private class PanelItem : Grid
        {
            public FileSystemInfo itemInfo = null;
            public string itemName = string.Empty;
        };
        /// <summary>
        /// The tile currently highlighted. capsule_MouseDown compares it by reference with the
        /// clicked tile to tell a first click from a repeat click.
        /// </summary>
        private PanelItem selectedItem;

        //IDS prompts////////////
        private string IDS_IODLG_CHANGE_VIEW = "IDS_IODLG_CHANGE_VIEW";
        private string IDS_IODLG_DESKTOP = "IDS_IODLG_DESKTOP";
        private string IDS_IODLG_DRIVES = "IDS_IODLG_DRIVES";
        private string IDS_IODLG_FILE_EXT = "IDS_IODLG_FILE_EXT";
        private string IDS_IODLG_FILE_NAME = "IDS_IODLG_FILE_NAME";
        private string IDS_IODLG_MYDOCUMENTS = "IDS_IODLG_MYDOCUMENTS";
        private string IDS_IODLG_PARENT_FOLDER = "IDS_IODLG_PARENT_FOLDER";
        private string IDS_IODLG_NEW_FOLDER = "IDS_IODLG_NEW_FOLDER";
        private string IDS_IODLG_PATH_TOOLTIP = "IDS_IODLG_PATH_TOOLTIP";
        private string IDS_IODLG_TITLE = "IDS_IODLG_TITLE";
        private string IDS_OK = "IDS_OK";
        private string IDS_CANCEL = "IDS_CANCEL";
        private string IDS_IODLG_ERROR_NAME = "IDS_IODLG_ERROR_NAME";
        private string IDS_IODLG_ERROR_FILE = "IDS_IODLG_ERROR_FILE";
        private string IDS_IODLG_ERROR_PATH = "IDS_IODLG_ERROR_PATH";
        private string IDS_IODLG_ERROR_ACCESS = "IDS_IODLG_ERROR_ACCESS";
        private string IDS_IODLG_ERROR = "IDS_IODLG_ERROR";

        /// <summary>
        /// The result path exposed through SelectedItem. It is set by tile clicks and by BnOkClick,
        /// and emptied by close, cancel and Escape.
        /// </summary>
        private string selectedFile = string.Empty;
        /// <summary>
        /// The folder shown in the panel. It stays empty until the first successful
        /// InitializeFolderPanel, and several handlers use that emptiness to do nothing during
        /// construction.
        /// </summary>
        private string currentPath = string.Empty;

        /// <summary>
        /// Returns the chosen path string, not the selected tile.
        /// </summary>
        public string SelectedItem {
            get {
                return selectedFile;
            }
        }

        public string CurrentPath {
            get {
                return currentPath;
            }

            // Setting the path does not reload the panel. It only changes what later navigation
            // and BnOkClick use.
            set {
                currentPath = value;
            }
        }

        /// <summary>
        /// Filter extensions, aligned by index with extensionDetails, which supplies the combo
        /// text. The entry at CbExtension.SelectedIndex is compared with FileInfo.Extension, which
        /// includes the dot, using case-sensitive equality, so ".txt" matches "a.txt" but not
        /// "a.TXT".
        /// </summary>
        private List<string> extensionList = new List<string>();
        private List<string> ExtensionList {
            get {
                return extensionList;
            }

            set {
                extensionList = value;
            }
        }

        private List<string> extensionDetails = new List<string>();
        private List<string> ExtensionDetails {
            get {
                return extensionDetails;
            }

            set {
                extensionDetails = value;
            }
        }

        /// <summary>
        /// False lays tiles out as large icons with captions underneath, and true lays them out as
        /// narrow rows with small icons.
        /// </summary>
        private bool listViewStatus = false; //0 -> Normal  1-> ListView

        /// <summary>
        /// Changing this takes effect only when the panel is next rebuilt.
        /// </summary>
        public bool ListView {
            get {
                return listViewStatus;
            }

            set {
                listViewStatus = value;
            }
        }

        /// <summary>
        /// Construtor Padrao
        /// </summary>

        public BridetraFileIODialog()
        {
            // InitializeComponent must run first so the named controls exist. The drive combo is
            // filled before the panel, and while currentPath is still empty
            // CbDrivesSelectionChanged returns at once.
            InitializeComponent();

            InitializePrompts();

            string initialClass = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            InitializeDriveCombo(initialClass);

            // No ItemsSource is assigned to CbExtension here, so its SelectedIndex stays -1 and
            // InitializeFolderPanel shows every file.
            extensionList.Clear();

            InitializeFolderPanel(initialClass);
        }


        /// <summary>
        /// extFilter and extDetails are kept as passed and must have matching lengths and order.
        /// Selecting index 0 raises ExtensionSelectedChanged while currentPath is still empty, and
        /// Directory.Exists("") is false, so that rebuild does nothing. listViewStatus is set
        /// before the first load so icons are fetched at the right size.
        /// </summary>
        public BridetraFileIODialog(string dirStart, List<string> extFilter, List<string> extDetails, bool listView)
        {
            InitializeComponent();

            InitializePrompts();

            if (string.IsNullOrEmpty(dirStart))
                dirStart = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            InitializeDriveCombo(dirStart);

            listViewStatus = listView;

            extensionList = extFilter;
            extensionDetails = extDetails;
            CbExtension.ItemsSource = extensionDetails;
            CbExtension.SelectedIndex = 0;

            InitializeFolderPanel(dirStart);
        }

        /// <summary>
        /// Adds every drive reported by the system, with the volume label appended for fixed and
        /// removable drives, for example "C:\ [System]". Reading the label of a drive that is not
        /// ready throws, so that drive is logged and left out. A drive is selected only when its
        /// lowercased text starts with the whole lowercased start folder. "C:\" selects "c:\
        /// [system]", but "C:\Users\Docs" selects nothing.
        /// </summary>
        private void InitializeDriveCombo(string dirStart)
        {
            DriveInfo[] allDrives = DriveInfo.GetDrives();

            foreach (DriveInfo d in allDrives) {
                try {
                    string drive = d.Name;

                    if (d.DriveType == DriveType.Fixed || d.DriveType == DriveType.Removable)
                        if (!string.IsNullOrEmpty(d.VolumeLabel))
                            drive += " [" + d.VolumeLabel + "]";

                    CbDrives.Items.Add(drive);

                    dirStart = dirStart.ToLower();
                    drive = drive.ToLower();
                    if (drive.StartsWith(dirStart))
                    {
                        CbDrives.SelectedIndex = CbDrives.Items.Count-1;
                    }
                } catch (Exception ex) {
                    Utilities.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Convert a Bitmap to a BitmapSource
        /// </summary>
        /// <param name="bmp">bitmap to convert</param>
        /// <returns></returns>
        private BitmapSource convertBitmapToBitmapSource(System.Drawing.Bitmap bmp)
        {
            return Imaging.CreateBitmapSourceFromHBitmap(bmp.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// Create Icon for a File
        /// </summary>
        /// <param name="file">path of the file</param>
        /// <returns></returns>
        private BitmapSource GetIconFromFile(string file)
        {
            // Asks the shell for the item's icon, small in list view and large otherwise. It then
            // converts it from icon to GDI bitmap to BitmapSource. The finally block frees the GDI
            // bitmap, the drawing objects and the shell icon handle once the BitmapSource exists.
            // Exceptions are not caught here and reach InitializeFolderPanel's catch.
            SHFILEINFO info = new SHFILEINFO();

            if (listViewStatus)
                SHGetFileInfo(file, 0, ref info, Marshal.SizeOf(info),
                    SHGFI_ICON | SHGFI_SMALLICON);
            else
                SHGetFileInfo(file, 0, ref info, Marshal.SizeOf(info),
                    SHGFI_ICON);

            System.Drawing.Icon myIcon = System.Drawing.Icon.FromHandle(info.hIcon);
            System.Drawing.Bitmap bmp = myIcon.ToBitmap();
            IntPtr hBitmap = bmp.GetHbitmap();
            try
            {
                return Imaging.CreateBitmapSourceFromHBitmap(
                    hBitmap, IntPtr.Zero, Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(hBitmap);
                bmp.Dispose();
                myIcon.Dispose();
                DestroyIcon(info.hIcon);
            }
        }

        /// <summary>
        /// Prompts Section on Xaml defined by default too
        /// </summary>
        private void InitializePrompts()
        {
            // This prompts are default -> need use OleDb to Read it
            BnListView.ToolTip = OleDbReader.ReadPrompt(IDS_IODLG_CHANGE_VIEW, OleDbReader.PromptClass.BridetraApplications);
            BnDesktop.ToolTip = OleDbReader.ReadPrompt(IDS_IODLG_DESKTOP, OleDbReader.PromptClass.BridetraApplications);
            CbDrives.ToolTip = OleDbReader.ReadPrompt(IDS_IODLG_DRIVES, OleDbReader.PromptClass.BridetraApplications);
            // TxtFileName and TxtFileExtension are labels, so their Text receives the prompt
            // itself.
            TxtFileName.Text = OleDbReader.ReadPrompt(IDS_IODLG_FILE_NAME, OleDbReader.PromptClass.BridetraApplications);
            TxtFileExtension.Text = OleDbReader.ReadPrompt(IDS_IODLG_FILE_EXT, OleDbReader.PromptClass.BridetraApplications);
            BnMyDoc.ToolTip = OleDbReader.ReadPrompt(IDS_IODLG_MYDOCUMENTS, OleDbReader.PromptClass.BridetraApplications);
            BnParent.ToolTip = OleDbReader.ReadPrompt(IDS_IODLG_PARENT_FOLDER, OleDbReader.PromptClass.BridetraApplications);
            EditPath.ToolTip = OleDbReader.ReadPrompt(IDS_IODLG_PATH_TOOLTIP, OleDbReader.PromptClass.BridetraApplications);
            BnNewFolder.ToolTip = OleDbReader.ReadPrompt(IDS_IODLG_NEW_FOLDER, OleDbReader.PromptClass.BridetraApplications);
            Title = OleDbReader.ReadPrompt(IDS_IODLG_TITLE, OleDbReader.PromptClass.BridetraApplications);
            BnOK.Content = OleDbReader.ReadPrompt(IDS_OK, OleDbReader.PromptClass.BridetraApplications);
            BnCancel.Content = OleDbReader.ReadPrompt(IDS_CANCEL, OleDbReader.PromptClass.BridetraApplications);
            // These five fields are overwritten with their looked-up text. From here on they hold
            // message and caption strings, which the error handlers pass straight to
            // BridetraMessageBox.
            IDS_IODLG_ERROR_NAME = OleDbReader.ReadPrompt(IDS_IODLG_ERROR_NAME, OleDbReader.PromptClass.BridetraApplications);
            IDS_IODLG_ERROR_FILE = OleDbReader.ReadPrompt(IDS_IODLG_ERROR_FILE, OleDbReader.PromptClass.BridetraApplications);
            IDS_IODLG_ERROR_PATH = OleDbReader.ReadPrompt(IDS_IODLG_ERROR_PATH, OleDbReader.PromptClass.BridetraApplications);
            IDS_IODLG_ERROR_ACCESS = OleDbReader.ReadPrompt(IDS_IODLG_ERROR_ACCESS, OleDbReader.PromptClass.BridetraApplications);
            IDS_IODLG_ERROR = OleDbReader.ReadPrompt(IDS_IODLG_ERROR, OleDbReader.PromptClass.BridetraApplications);
        }

        /// <summary>
        /// It initializes the file panel with files and directories of the current directory.
        /// </summary>
        private void InitializeFolderPanel(string directory)
        {
            // A path that does not exist is ignored silently, leaving the panel and currentPath as
            // they were. This covers the empty path used during construction.
            if (Directory.Exists(directory))
            {
                try
                {
                    DirectoryInfo dir = new DirectoryInfo(directory);
                    // Both listings are read before the panel is cleared, so an access failure
                    // here keeps the previous contents and currentPath and only shows the access
                    // error.
                    DirectoryInfo[] dirs = dir.GetDirectories();
                    FileInfo[] files = dir.GetFiles();

                    PanelFolder.Children.Clear();

                    EditPath.Text = directory;
                    currentPath = directory;

                    ImageSource src;

                    // Folders are added first and are never filtered by extension.
                    foreach (DirectoryInfo d in dirs)
                    {
                        src = GetIconFromFile(d.FullName);
                        PanelFolder.Children.Add(CreatePanelItem(d, src));
                    }

                    foreach (FileInfo f in files)
                    {
                        src = GetIconFromFile(f.FullName);
                        // Index -1 means no filter is selected and every file is shown. Otherwise
                        // only files whose extension equals the selected filter entry are added.
                        if (CbExtension.SelectedIndex < 0 || f.Extension == extensionList[CbExtension.SelectedIndex])
                            PanelFolder.Children.Add(CreatePanelItem(f, src));
                    }

                } catch (Exception ex) {
                    Utilities.LogException(ex);
                    BridetraMessageBox.Show(IDS_IODLG_ERROR_ACCESS, IDS_IODLG_ERROR, MessageBoxImage.Error);
                }

            }

        }

        /// <summary>
        /// Counter for unique tile names. It is never reset, so names registered by earlier
        /// rebuilds cannot collide with new ones, which matters because RegisterName throws on a
        /// duplicate name.
        /// </summary>
        int registerCount;

        //Create a Dynamic Name to capsule register help Storyboard manage it.
        private void RegisterNameToCapsule(ref PanelItem item)
        {
            // Post-increment gives the first tile "capsuleRegName0", the next "capsuleRegName1",
            // and so on.
            string itemName = "capsuleRegName" + Convert.ToString(registerCount++);
            PanelFolder.RegisterName(itemName, item);
        }


        /// <summary>
        /// Builds one tile, sizing the image to the icon's own width and height. Both children sit
        /// in the single cell of the Grid, and alignment and margins keep them apart.
        /// </summary>
        private UIElement CreatePanelItem(FileSystemInfo info, ImageSource src)
        {
            Image image = new Image();
            image.Source = src;
            image.Width = src.Width;
            image.Height = src.Height;

            TextBlock text = new TextBlock();
            text.Height = 20;

            text.Text = info.Name;
            text.TextWrapping = TextWrapping.Wrap;
            text.TextTrimming = TextTrimming.CharacterEllipsis;

            PanelItem item = new PanelItem();

            // A transparent rather than absent background makes the whole tile hit-testable, so
            // clicks between the icon and the text still raise MouseDown.
            item.Background = Brushes.Transparent;
            item.ToolTip = info.Name;
            item.Children.Add(image);
            item.Children.Add(text);
            item.Margin = new Thickness(5);

            //Save Item OS Info inside item element.
            item.itemInfo = info;

            RegisterNameToCapsule(ref item);

            if (listViewStatus) {
                // A 180 by 20 row in list view, with the text pushed 24 pixels right so it starts
                // past the small icon on the left.
                item.Width = 180;
                item.Height = 20;
                image.HorizontalAlignment = HorizontalAlignment.Left;
                image.VerticalAlignment = VerticalAlignment.Center;
                text.HorizontalAlignment = HorizontalAlignment.Left;
                text.VerticalAlignment = VerticalAlignment.Center;
                text.Margin = new Thickness(24, 0, 0, 0);
                item.HorizontalAlignment = HorizontalAlignment.Center;
                item.VerticalAlignment = VerticalAlignment.Center;
            }
            else
            {
                // A 64 by 52 tile in icon view, with the icon at the top and the name at the
                // bottom.
                item.Height = 52;
                item.Width = 64;
                image.HorizontalAlignment = HorizontalAlignment.Center;
                image.VerticalAlignment = VerticalAlignment.Top;
                text.HorizontalAlignment = HorizontalAlignment.Center;
                text.VerticalAlignment = VerticalAlignment.Bottom;
                item.HorizontalAlignment = HorizontalAlignment.Center;
                item.VerticalAlignment = VerticalAlignment.Center;
            }

            item.MouseDown += new MouseButtonEventHandler(capsule_MouseDown);

            return item;

        }

        /// <summary>
        /// On a repeat click of the highlighted tile, a folder is opened (and the method returns),
        /// and a file is taken as the result before the window is closed. Otherwise the old
        /// highlight is cleared, and this tile is highlighted and recorded.
        /// </summary>
        private void capsule_MouseDown(Object sender, MouseButtonEventArgs e)
        {
            PanelItem item = sender as PanelItem;
            
            if (sender == selectedItem) {
                if (item.itemInfo is DirectoryInfo) {
                    InitializeFolderPanel(item.itemInfo.FullName);
                    return;
                }else {
                    selectedFile = item.itemInfo.FullName;
                    Close();
                }
            }

            if (selectedItem != null) {
                selectedItem.Background = Brushes.Transparent;
                
            }
            // FindResource throws if no resource named "LightBrush" is reachable from this window.
            item.Background = FindResource("LightBrush") as Brush;

            selectedItem = item;
            selectedFile = item.itemInfo.FullName;
            // A folder leaves the file-name box empty, so pressing OK on it shows the error
            // instead of returning the folder. A file puts its name there, where BnOkClick joins
            // it to currentPath.
            if (item.itemInfo is DirectoryInfo)
                EditFileName.Text = string.Empty;
            else
                EditFileName.Text = item.itemInfo.Name;
        }

        #region Events

        /// <summary>
        /// Loaded Event of the Window. This is the place to code close the application.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // BnClose and DummyTitleBar live in the window template, so they can only be found
            // once the template is applied. Each is wired only if the template defines it.
            Button close = Template.FindName("BnClose", this) as Button;
            if (close != null)
            {
                close.Click += new RoutedEventHandler(CloseClick);
            }

            Border movableRegion = Template.FindName("DummyTitleBar", this) as Border;
            if (movableRegion != null)
            {
                movableRegion.MouseLeftButtonDown += new MouseButtonEventHandler(TitleBarDrag);
            }
        }

        /// <summary>
        /// It lets you handle the window using the title bar clicking 
        /// on the title and moving the mouse.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TitleBarDrag(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which is why it is hooked to
            // MouseLeftButtonDown.
            DragMove();
        }

        /// <summary>
        /// Event of the Button BnClose which is used to close the application.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseClick(Object sender, RoutedEventArgs e)
        {
            // Clears the result so the caller sees an empty path. Unlike BnCancelClick, it leaves
            // CurrentPath unchanged.
            selectedFile = string.Empty;
            Close();
            e.Handled = true;
        }

        /// <summary>
        /// Catch the key up events, like Backspace and Enter, and
        /// treat then.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KeyUpFired(object sender, KeyEventArgs e)
        {
            // Backspace goes to the parent folder unless one of the text boxes has focus, so
            // normal editing is not taken over. Enter acts as OK except in the new-folder and path
            // boxes, which handle Enter themselves. Escape cancels except in the new-folder box,
            // where it only hides that box. The handlers are called with null arguments, which
            // they tolerate.
            switch (e.Key) {
                case Key.Back:
                    if (EditFileName.IsFocused || EditNewFolder.IsFocused || EditPath.IsFocused)  //Exceptions
                        return;
                    ParentFolderClicked(null, null);
                    break;
                case Key.Return:
                    if (!EditNewFolder.IsFocused && !EditPath.IsFocused)  //Exception
                        BnOkClick(null, null);
                    break;
                case Key.Escape:
                    if (EditNewFolder.IsFocused)  //Exceptions
                        return;
                    selectedFile = string.Empty;
                    Close();
                    break;
            }
            e.Handled = true;
        }


        /// <summary>
        /// Set file name.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BnOkClick(Object sender, RoutedEventArgs e)
        {
            // Joins currentPath and the typed name. When no file by that name exists and the name
            // has no extension, the selected filter extension is appended. Example: "C:\Docs",
            // "report" and ".txt" give "C:\Docs\report.txt", while "report.csv" or an existing
            // file is kept as typed.
            if (!string.IsNullOrEmpty(EditFileName.Text))
            {
                selectedFile = currentPath + "\\" + EditFileName.Text;

                if (!File.Exists(selectedFile)) {
                    FileInfo file = new FileInfo(selectedFile);
                    if (string.IsNullOrEmpty(file.Extension) && CbExtension.SelectedIndex >= 0)
                        selectedFile += extensionList[CbExtension.SelectedIndex];
                }
            }
            else
            {
                // An empty name keeps the window open and shows an error.
                BridetraMessageBox.Show(IDS_IODLG_ERROR_FILE);
                return;
             }
  
            Close();
            // e is null when Enter triggers OK through KeyUpFired.
            if (e != null) {
                e.Handled = true;
            }

        }
        /// <summary>
        /// Cancel the operation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BnCancelClick(Object sender, RoutedEventArgs e)
        {
            // Cancel also empties CurrentPath, so the caller gets neither a file nor a folder
            // back.
            CurrentPath = string.Empty;
            selectedFile = string.Empty;
            Close();
            e.Handled = true;
        }
        /// <summary>
        /// When there is a change in the drive box.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CbDrivesSelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // Skipped while no folder has been loaded yet, which happens while the constructor
            // fills the combo.
            if (string.IsNullOrEmpty(currentPath))
                return;

            EditFileName.Text = string.Empty;

            string drive = CbDrives.SelectedItem as string;
            // Keeps only the root part of the combo text, for example "D:\ [Data]" becomes "D:\".
            if (drive.Length > 3)
                drive = drive.Remove(3);

            InitializeFolderPanel(drive);
        }

        private void ListViewClicked(Object sender, RoutedEventArgs e)
        {
            // The panel is rebuilt so the icons are fetched again at the size the new layout uses.
            listViewStatus = !listViewStatus;
            InitializeFolderPanel(currentPath);
        }

        private void NewFolderClicked(Object sender, RoutedEventArgs e)
        {
            EditFileName.Text = string.Empty;
            EditNewFolder.Text = string.Empty;
            // The new-folder box is shown by giving it a width, and EditNewFolderKeyUp hides it
            // again by setting the width to zero.
            EditNewFolder.Width = 256;
            EditNewFolder.Focus();
        }

        private void ParentFolderClicked(Object sender, RoutedEventArgs e)
        {
            EditFileName.Text = string.Empty;
            DirectoryInfo dir = new DirectoryInfo(currentPath);
            DirectoryInfo parent = dir.Parent;

            // The root of a drive has no parent, so Backspace or the parent button there does
            // nothing.
            if (parent != null)
                InitializeFolderPanel(parent.FullName);
        }

        private void DesktopClicked(Object sender, RoutedEventArgs e)
        {
            EditFileName.Text = string.Empty;
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            InitializeFolderPanel(dir);
        }

        private void DocumentsClicked(Object sender, RoutedEventArgs e)
        {
            EditFileName.Text = string.Empty;
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            InitializeFolderPanel(dir);
        }

        private void EditNewFolderKeyUp(Object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Enter hides the box and creates the typed name as a subfolder of currentPath,
                // then reloads the panel so it appears. Invalid names or access errors are logged
                // and shown with the exception's own message.
                case Key.Return:
                    EditNewFolder.Width = 0;
                    DirectoryInfo dir = new DirectoryInfo(currentPath);
                    try
                    {
                        dir.CreateSubdirectory(EditNewFolder.Text);
                        InitializeFolderPanel(currentPath);
                    } catch (Exception ex){
                        Utilities.LogException(ex);
                        BridetraMessageBox.Show(ex.Message, IDS_IODLG_ERROR, MessageBoxImage.Error);
                    }
                    break;
                case Key.Escape:
                    EditNewFolder.Width = 0;
                    break;
            }
        }


        /// <summary>
        /// Only Enter acts. A folder that does not exist raises an exception carrying the localized
        /// path error, which the local catch logs and displays through the same path as any other
        /// failure. currentPath is assigned before the panel reload, so it keeps the typed folder
        /// even if listing it then fails.
        /// </summary>
        private void EditPathKeyUp(Object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
                return;

            string s = EditPath.Text;
            try
            {
                if (!Directory.Exists(s))
                    throw new SystemException(IDS_IODLG_ERROR_PATH);

                currentPath = s;
                InitializeFolderPanel(currentPath);

            } catch (Exception ex) {
                Utilities.LogException(ex);
                BridetraMessageBox.Show(ex.Message, IDS_IODLG_ERROR, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Changing the filter rebuilds the panel. During construction currentPath is empty, so
        /// this does nothing.
        /// </summary>
        private void ExtensionSelectedChanged(Object sender, SelectionChangedEventArgs e)
        {
            InitializeFolderPanel(currentPath);
        }

        #endregion
    }


    // Event arguments carrying a property name with its old and new value.
    public class PropertyChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// The setters are internal, so code outside this assembly can read the values but not
        /// change them after construction.
        /// </summary>
        public string PropertyName { get; internal set; }
        public Object OldValue { get; internal set; }
        public Object NewValue { get; internal set; }

        public PropertyChangedEventArgs(string propertyName, Object oldValue, Object newValue)
        {
            this.PropertyName = propertyName;
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }
    }

}
