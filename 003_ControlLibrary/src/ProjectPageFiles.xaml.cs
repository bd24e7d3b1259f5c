/*
 * Shows the drawing files of one project folder as a 3D carousel of thumbnails and lists the
 * details of the file in front. InitProjectFilesBrowser points a FileSystemWatcher at the folder
 * and builds the view through UpdateViewport. The watcher's handlers queue DirectoryChanged on the
 * UI thread, which rebuilds the view for the same folder. MoveItems turns the shared selection
 * index into per-model transforms and animations, then refreshes the details through UpdateUI.
 * Opening a file stores its path in the registry, and a later rebuild uses that path to bring the
 * same file back to the front.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using ControlLibrary.Properties;

namespace ControlLibrary
{
    /// <summary>
    /// Interaction logic for ProjectPageFiles.xaml
    /// </summary>
    public partial class ProjectPageFiles : UserControl
    {
        /// <summary>
        /// Created once in the constructor and handed to Dispatcher.BeginInvoke, so that watcher
        /// events run DirectoryChanged on the UI thread.
        /// </summary>
        FileSystemEventHandler DirectoryChangedEvent;
        FileSystemWatcher watchFolder;
        /// <summary>
        /// Full path of the file left in front after an animated move. When it is set,
        /// UpdateViewport focuses this file instead of the last file stored in the registry.
        /// </summary>
        string strFileFocus = string.Empty;
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed control, or
        /// null before any has been built.
        /// </summary>
        private static ProjectPageFiles instanceThis = null;

        /// <summary>
        /// Prompt keys, not display text. InitializePrompts turns each key into the caption of its
        /// label or button.
        /// </summary>
        string fileName = @"IDS_FILE_NAME";
        string fileExtension = @"IDS_FILE_EXTENSION";
        string fileAttributes = @"IDS_FILE_ATTRIBUTES";
        string fileCreation = @"IDS_FILE_CREATION";
        string fileAccess = @"IDS_FILE_ACCESS";
        string fileWrite = @"IDS_FILE_WRITE";
        string fileSize = @"IDS_FILE_SIZE";
        string fileOwner = @"IDS_FILE_ACCOUNT";
        string fileOpen = @"IDS_PROJECT_OPEN";
        string fileNewAC = @"IDS_FILE_AC";
        string fileNewAS = @"IDS_FILE_AS";
        string fileNewAD = @"IDS_FILE_AD";
        string fileBack = @"IDS_FILE_BACK";
        string fileEmptyFolder = @"IDS_FILE_FOLDER_EMPTY";

        void InitializePrompts()
        {
            // Each caption is looked up by its key in the BridetraProject prompt class.
            TxtFile.Text = OleDbReader.ReadPrompt(fileName, OleDbReader.PromptClass.BridetraProject);
            TxtExtension.Text = OleDbReader.ReadPrompt(fileExtension, OleDbReader.PromptClass.BridetraProject);
            TxtAttributes.Text = OleDbReader.ReadPrompt(fileAttributes, OleDbReader.PromptClass.BridetraProject);
            TxtCreation.Text = OleDbReader.ReadPrompt(fileCreation, OleDbReader.PromptClass.BridetraProject);
            TxtAccess.Text = OleDbReader.ReadPrompt(fileAccess, OleDbReader.PromptClass.BridetraProject);
            TxtWrite.Text = OleDbReader.ReadPrompt(fileWrite, OleDbReader.PromptClass.BridetraProject);
            TxtSize.Text = OleDbReader.ReadPrompt(fileSize, OleDbReader.PromptClass.BridetraProject);
            TxtAccount.Text = OleDbReader.ReadPrompt(fileOwner, OleDbReader.PromptClass.BridetraProject);
            BnOpen.Content = OleDbReader.ReadPrompt(fileOpen, OleDbReader.PromptClass.BridetraProject);
            BnNewAC.Content = OleDbReader.ReadPrompt(fileNewAC, OleDbReader.PromptClass.BridetraProject);
            BnNewAS.Content = OleDbReader.ReadPrompt(fileNewAS, OleDbReader.PromptClass.BridetraProject);
            BnNewAD.Content = OleDbReader.ReadPrompt(fileNewAD, OleDbReader.PromptClass.BridetraProject);
            BnBack.Content = OleDbReader.ReadPrompt(fileBack, OleDbReader.PromptClass.BridetraProject);
            EmptyFolder.Text = OleDbReader.ReadPrompt(fileEmptyFolder, OleDbReader.PromptClass.BridetraProject);
            
        }

        #region Events

        public static ProjectPageFiles Instance
        {
            get { return instanceThis; }
        }

        #endregion

        #region Public Methods

        public ProjectPageFiles()
        {
            // InitializeComponent has to run first, because InitializePrompts writes to the named
            // elements it creates.
            InitializeComponent();
            InitializePrompts();
            // Save instance
            instanceThis = this;
            DirectoryChangedEvent = new FileSystemEventHandler(DirectoryChanged);
        }

        public void InitProjectFilesBrowser(String directory)
        {
            // The old watcher is stopped and unhooked before it is disposed, so a previous folder
            // cannot trigger a rebuild of the new one. The -= lines remove the handlers because
            // delegates with the same target and method compare equal.
            if (watchFolder != null)
            {
                watchFolder.EnableRaisingEvents = false;
                watchFolder.Created -= new FileSystemEventHandler(watchFolder_Changed);
                watchFolder.Deleted -= new FileSystemEventHandler(watchFolder_Changed);
                watchFolder.Renamed -= new RenamedEventHandler(watchFolder_Renamed);
                watchFolder.Dispose();
            }
            // The FileSystemWatcher constructor throws if the directory does not exist. This call
            // must complete before MoveNext or OpenFile, because filesCache is only filled by
            // UpdateViewport.
            watchFolder = new FileSystemWatcher(directory);
            watchFolder.EnableRaisingEvents = true;
            watchFolder.Created += new FileSystemEventHandler(watchFolder_Changed);
            watchFolder.Deleted += new FileSystemEventHandler(watchFolder_Changed);
            watchFolder.Renamed += new RenamedEventHandler(watchFolder_Renamed);
            UpdateViewport(directory);
        }

        public void ReturnToProjectBrowser()
        {
            // Both click handlers ignore their sender and event arguments, so passing nulls is
            // enough.
            ProjectBackClick(null,null);
        }
            
        public void OpenFile()
        {
            ProjectOpenFileClick(null, null);
        }

        /// <summary>
        /// Used as an index into filesCache and into the geometry children of FileViewport. The
        /// first child of the viewport is skipped.
        /// </summary>
        private int selection;
        public int CurrentSelection { get { return selection; } }
        private FileInfo[] filesCache;

        public void MoveNext(bool next)
        {
            MoveItems(next, true);
        }

        #endregion

        #region Private static Methods

        /// <summary>
        /// True while a storyboard is running. MoveItems ignores input until the Completed handler
        /// clears the flag.
        /// </summary>
        private bool IsDuringAnimation = false;

        private int nameGeneratorCount = 0;
        /// <summary>
        /// RegisterName throws if a name is already registered in the scope, and names are never
        /// unregistered, so the counter keeps growing. It gives "fileTransform0", then
        /// "fileTransform1", and so on.
        /// </summary>
        private string GenerateName()
        {
            return @"fileTransform" + nameGeneratorCount++;
        }
        #endregion

        #region Private Methods

        private void ShowFolderEmpty(bool isEmpty)
        {
            Visibility visibleFolder, invisibleFolder;
            // Hidden rather than Collapsed, so the layout keeps its size when the two sets of
            // elements are swapped.
            if (isEmpty)
            {
                visibleFolder = Visibility.Visible;
                invisibleFolder = Visibility.Hidden;
            }
            else
            {
                invisibleFolder = Visibility.Visible;
                visibleFolder = Visibility.Hidden;
            }

            this.EmptyFolder.Visibility = visibleFolder;
            this.EmptyFolderIcon.Visibility = visibleFolder;
            this.DetailsGrid.Visibility = invisibleFolder;
            this.DummyClicker.Visibility = invisibleFolder;
            this.FileViewport.Visibility = invisibleFolder;
        }

        private void UpdateUI()
        {
            // An empty folder only shows the empty-folder panel. filesCache[selection] would be
            // out of range.
            if (filesCache.Length == 0)
            {
                ShowFolderEmpty(true);
                return;
            }
            
            ShowFolderEmpty(false);
            FileInfo fi = filesCache[selection];
            // The owner SID is translated to an account name for display.
            IdentityReference user = fi.GetAccessControl().GetOwner(typeof(SecurityIdentifier));
            IdentityReference ntUser = user.Translate(typeof(NTAccount));
            
            EditFile.Text = fi.Name;
            EditExtension.Text = fi.Extension;
            EditAttributes.Text = fi.Attributes.ToString();
            EditCreation.Text = fi.CreationTime.ToString();
            EditAccess.Text = fi.LastAccessTime.ToString();
            EditWrite.Text = fi.LastWriteTime.ToString();
            // Integer division truncates. For example, 1536 bytes shows as "1kB" and 500 bytes
            // shows as "0kB".
            EditSize.Text = (fi.Length / 1024).ToString() + "kB";
            EditAccount.Text = ntUser.ToString();
        }

        private void CleanGeometryFromViewport()
        {
            // Clean the children
            List<ModelVisual3D> collection = new List<ModelVisual3D>();
            // Models are collected first and removed afterwards, because removing children while
            // the collection is being enumerated breaks the enumerator. Children without a
            // GeometryModel3D, such as the light, are kept.
            foreach (ModelVisual3D i in FileViewport.Children)
            {
                GeometryModel3D gm = i.Content as GeometryModel3D;
                if (gm != null)
                {
                    collection.Add(i); // Search for geometry models
                }
            }
                        
            foreach (ModelVisual3D c in collection)
            {
                FileViewport.Children.Remove(c);
            }       
            // Update selection
            selection = 0;
        }

        private ModelVisual3D Build3DModel(ImageSource imageSource)
        {
            // Called before the model is added, so Count is the number of existing children. If
            // the light is the only other child, the first three models see Count 1, 2 and 3 and
            // get scale 1. From the fourth model on, Count is 4 or more, so the scale is 0 and the
            // model is hidden.
            double flip = FileViewport.Children.Count > 3 ? 0 : 1;

            // A 4 by 4 square centred on the origin in the XY plane, made of the triangles 0-1-2
            // and 2-3-0. The texture V axis is flipped so the image appears upright.
            GeometryModel3D gm = new GeometryModel3D
            {
                Geometry = new MeshGeometry3D
                {
                    TriangleIndices = new Int32Collection(new int[] { 0, 1, 2, 2, 3, 0 }),
                    TextureCoordinates = new PointCollection(new[] { new Point(0.0, 1.0), new Point(1.0, 1.0), new Point(1.0, 0.0), new Point(0.0, 0.0) }),
                    Positions = new Point3DCollection
                    (
                        new Point3D[] { new Point3D(-2, -2, 0), new Point3D(2, -2, 0), new Point3D(2, 2, 0), new Point3D(-2, 2, 0), }
                    )
                },
                Material = new DiffuseMaterial
                {
                    Brush = new VisualBrush
                    {
                        Visual = new Border
                        {
                            BorderThickness = new Thickness(3),
                            BorderBrush = new SolidColorBrush { Color = Color.FromArgb(0xff, 0x86, 0xbe, 0xe6) },
                            Child = new System.Windows.Controls.Image
                            {
                                Source = imageSource
                            }
                        },
                    }
                }
            };

            // MoveItems reads these transforms by position: translate at 0, rotate at 1 and scale
            // at 2. The Z offset (Count-1)*-0.5 places the first three models at 0, -0.5 and -1.0,
            // which matches the depths MoveItems uses for offsets 0, 1 and 2.
            return new ModelVisual3D
            {
                Content = gm,
                Transform = new Transform3DGroup
                {
                    Children = 
                    {
                        new TranslateTransform3D(){OffsetX = 0, OffsetY = 0, OffsetZ = (FileViewport.Children.Count-1)*(-0.5)},
                        new RotateTransform3D(){Rotation = new AxisAngleRotation3D(){Axis = new Vector3D(){X=1, Y=0, Z=0}, Angle = 0 }, CenterX = 0, CenterY = 0, CenterZ = 2 },
                        new ScaleTransform3D() {ScaleX = flip, ScaleY = flip, ScaleZ =1}
                    }
                }
            };
        }

        private DoubleAnimation CreateAnimation(double target, Duration duration, DependencyProperty property, string name)
        {
            // The animation targets an element by name. Storyboard.Begin(FileViewport) resolves
            // that name in the name scope where MoveItems registered it.
            DoubleAnimation dab = new DoubleAnimation(target, duration);
            Storyboard.SetTargetProperty(dab, new PropertyPath(property));
            Storyboard.SetTargetName(dab, name);
            return dab;
        }

        private void MoveItems(bool forward, bool animated)
        {
            // filesCache must already be set by UpdateViewport.
            if (IsDuringAnimation == true || filesCache.Length == 0)
                return;

            if (forward)
            {
                // With one light child, the viewport holds n+1 children for n models, so the last
                // model has index n-1 and the difference is 2. For example, with 3 files Count is
                // 4, and moving forward stops when selection is 2.
                if (FileViewport.Children.Count - selection == 2)
                    return;
                ++selection;
            }
            else
            {
                if (selection == 0)
                    return;
                --selection;
            }


            Storyboard sb = new Storyboard();
            // Setup the storyboard
            foreach (ModelVisual3D m in FileViewport.Children)
            {
                GeometryModel3D gm = m.Content as GeometryModel3D;
                if (gm == null)
                    continue;

                //setup target elements for animation
                int index = FileViewport.Children.IndexOf(m);
                // The first child holds the light source - should not be animated
                index--;
                // Define the animation
                double scale = 1.0, xMove = 0.0, zMove = 0.0, rotary = 0.0;
                // The position relative to the selected model decides the pose. Offsets -1 to -3
                // fold back by -90 degrees with growing shifts, 0 is in front, and 1 and 2 sit
                // behind at Z -0.5 and -1.0. Any other offset is scaled to 0. For example, with
                // selection 1, model 4 has offset 3 and disappears.
                switch (index - selection)
                {
                    case (-3):
                        xMove = -0.3;
                        zMove = -0.3;
                        rotary = -90;
                        scale = 1.0;
                        break;
                    case (-2):
                        xMove = -0.2;
                        zMove = -0.2;
                        rotary = -90;
                        scale = 1.0;
                        break;
                    case (-1):
                        xMove = -0.1;
                        zMove = -0.1;
                        rotary = -90;
                        scale = 1.0;
                        break;
                    case (0):
                        xMove = 0.0;
                        zMove = 0.0;
                        rotary = 0;
                        scale = 1.0;
                        break;
                    case (1):
                        xMove = 0.0;
                        zMove = -0.5;
                        rotary = 0;
                        scale = 1.0;
                        break;
                    case (2):
                        xMove = 0.0;
                        zMove = -1.0;
                        rotary = 0;
                        scale = 1.0;
                        break;
                    default:
                        xMove = -1.0;
                        zMove = -4.0;
                        scale = 0;
                        rotary = 0;
                        break;
                }

                // These casts rely on the transform layout built by Build3DModel.
                Transform3DGroup group = m.Transform as Transform3DGroup;
                TranslateTransform3D ttf = group.Children[0] as TranslateTransform3D;
                RotateTransform3D rtf = group.Children[1] as RotateTransform3D;
                AxisAngleRotation3D raar3d = rtf.Rotation as AxisAngleRotation3D;
                ScaleTransform3D stf = group.Children[2] as ScaleTransform3D;


                // Animate the transition
                if (animated)
                {
                    // Every animated move registers three new names per model.
                    string nameT = GenerateName();
                    string nameR = GenerateName();
                    string nameS = GenerateName();
                    FileViewport.RegisterName(nameT, ttf);
                    FileViewport.RegisterName(nameR, raar3d);
                    FileViewport.RegisterName(nameS, stf);
                    Duration dTime = new Duration(TimeSpan.FromSeconds(0.4));

                    // Animate the transition
                    DoubleAnimation dabY = CreateAnimation(xMove, dTime, TranslateTransform3D.OffsetYProperty, nameT);
                    // The xMove value is applied to OffsetY.
                    DoubleAnimation dabZ = CreateAnimation(zMove, dTime, TranslateTransform3D.OffsetZProperty, nameT);
                    DoubleAnimation dabAngle = CreateAnimation(rotary, dTime, AxisAngleRotation3D.AngleProperty, nameR);
                    DoubleAnimation dabScaleX = CreateAnimation(scale, dTime, ScaleTransform3D.ScaleXProperty, nameS);
                    DoubleAnimation dabScaleY = CreateAnimation(scale, dTime, ScaleTransform3D.ScaleYProperty, nameS);

                    // Add the animation into a visual
                    sb.Children.Add(dabY);
                    sb.Children.Add(dabZ);
                    sb.Children.Add(dabAngle);
                    sb.Children.Add(dabScaleX);
                    sb.Children.Add(dabScaleY);
                }
                else
                {
                    ttf.OffsetY = xMove;
                    ttf.OffsetZ = zMove;
                    raar3d.Angle = rotary;
                    stf.ScaleX = stf.ScaleY = scale;
                }
            }
            // The details and the focused file change only when the storyboard completes. The
            // instant path updates the details right away.
            if (animated)
            {
                sb.Completed += delegate(object sender, EventArgs e)
                {
                    IsDuringAnimation = false;
                    UpdateUI();
                    // Inform that we already have finished with this focus
                    if (filesCache.Length > 0)
                        strFileFocus = filesCache[selection].FullName;
                };
                IsDuringAnimation = true;
                sb.Begin(FileViewport);
            }
            else
            {
                UpdateUI();
            }
		}

        private void UpdateViewport(string directory) 
        {
            // Generate the thumbnail animation
            int requiredPos = 0;
            
            // The folder name is the text after the last backslash. For "C:\Proj\Site\", position
            // equals the length, so the trailing backslash is removed and the name becomes "Site".
            int position = directory.LastIndexOf('\\')+1;
            // Directory Ends with '\', skip it
            if (position == directory.Length)
            {
                directory = directory.Remove(position-1);
                position = directory.LastIndexOf('\\') + 1;
            }
            string name = directory.Substring(position);
            TxtFolderName.Text = name;

            // Old models are removed and the selection is reset before the new file list is
            // loaded.
            CleanGeometryFromViewport();

            // Grab files
            DirectoryInfo dir = new DirectoryInfo(directory);
            FileInfo[] dfiles = dir.GetFiles();
            // Select DWG
            filesCache = (from file in dfiles where file.Name.EndsWith("dwg") || file.Name.EndsWith("fto") select file).ToArray();

            string filename = string.Empty;
            // strFileFocus takes priority. Before any animated move, the focus comes from the last
            // file stored in the registry.
            if (string.IsNullOrEmpty(strFileFocus))
            {
                filename = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_General, Settings.Default._Reg_Bridetra_HKCR_LastFile) as string;
            }
            else
            {
                filename = strFileFocus;
            }


            List<ImageSource> vhdRawImages = new List<ImageSource>();

            // Do the imaging here
            foreach (FileInfo file in filesCache)
            {
                // Take only dwg and fto
                if (file.Extension == ".dwg" || file.Extension == ".fto")
                {
                    // Each thumbnail is requested at 200 by 200 pixels. A null result falls back
                    // to a bundled image chosen by the extension.
                    ShellThumbnail shellThumbnail = new ShellThumbnail();
	                shellThumbnail.DesiredSize = new System.Drawing.Size(200, 200);
                    ImageSource iconImg = shellThumbnail.GetThumbnail(file.FullName);
	                if (iconImg==null)
	                {
                        if (file.Extension == ".dwg")
	                    {
                            iconImg = Utilities.FindImageResource("IMG_PROJECT_WELVIDEX");
	                    }
	                    else
	                    {
                            iconImg = Utilities.FindImageResource("IMG_PROJECT_DESIGN");
	                    }
	                }  
                    vhdRawImages.Add(iconImg);
                    // Evaluate the file to focus
                    if (file.FullName == filename)
                    {
                        // Records the position, among the added images, of the file to bring to
                        // the front. If no file matches, requiredPos stays 0.
                        requiredPos = vhdRawImages.Count - 1;
                    }
                }
            }

            // Add children to the 3d viewport
            foreach(var component in vhdRawImages)
            {
                ModelVisual3D iconVisual3D = Build3DModel(component);
                FileViewport.Children.Add(iconVisual3D);
            }

            // Returns the model to its world coordinates after animation
            selection = 0;

            // The first model is already in front with the poses Build3DModel gave, so only the
            // details need to be filled in.
            if (requiredPos == 0)
            {
                UpdateUI();
                return;
            }

            // Move Left all the necessary elements
            for (int i = 0; i < requiredPos; i++)
            {
                // Each step moves one position forward without animation and refreshes the
                // details. This brings the focused file to the front.
                MoveItems(true, false);
            }

        }
        #endregion
                
        #region Event Constructor

        private void ProjectBackClick(object sender, RoutedEventArgs e)
        {
            // Navigates back by hiding this page and showing the project list page.
            this.Visibility = System.Windows.Visibility.Hidden;
            ProjectsPage.Instance.Visibility = System.Windows.Visibility.Visible;
    	}

        #endregion

        #region Events


        private void ProjectNewADFileClick(object sender, RoutedEventArgs e)
        {
            // New files go into the last project folder stored in the registry, not necessarily
            // the folder shown here.
            String directory = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_General, Settings.Default._Reg_Bridetra_HKCR_LastProject) as string;
            ApplicationsPage.Instance.StartDesign(directory, String.Empty);
        }

        private void ProjectNewACFileClick(object sender, RoutedEventArgs e)
        {
            String directory = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_General, Settings.Default._Reg_Bridetra_HKCR_LastProject) as string;
            ApplicationsPage.Instance.StartConcrete(directory);
        }

        private void ProjectNewASFileClick(object sender, RoutedEventArgs e)
        {
            String directory = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_General, Settings.Default._Reg_Bridetra_HKCR_LastProject) as string;
            ApplicationsPage.Instance.StartSteel(directory);
        }

        private void ProjectOpenFileClick(object sender, RoutedEventArgs e)
        {
            // There is nothing to open when the folder holds no listed files.
            if (filesCache.Length == 0)
                return;

            string filename = filesCache[selection].FullName;
            // Stored as the last file, so the next rebuild without a focus brings this file to the
            // front.
            Utilities.WriteRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_General, Settings.Default._Reg_Bridetra_HKCR_LastFile, filename);
            if (filename.EndsWith(".fto"))
            {
                // For an .fto file, the path is wrapped in quotes and passed as both arguments to
                // the design starter.
                String args = "\"" + filename + "\"";
                ApplicationsPage.Instance.StartDesign(args, args);                
            }
            else
            {
                System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(filename);
                info.WorkingDirectory = filename;
                // Other files are opened through Process.Start with the path alone.
                System.Diagnostics.Process.Start(filename);
            }
        }

        private void ProjectFilePrev(object sender, RoutedEventArgs e)
        {
            MoveItems(false,true);
        }

        private void ProjectFileNext(object sender, RoutedEventArgs e)
        {
            MoveItems(true, true);
        }

        private void MouseClickedPrev(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MoveItems(false, true);
        }

        private void MouseClickedNext(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MoveItems(true, true);
        }

        #endregion

        #region Directory Listener

        void DirectoryChanged(object sender, FileSystemEventArgs e)
        {
            // Removing the file name from the full path leaves the folder with a trailing
            // backslash. For example, "C:\P\a.dwg" becomes "C:\P\", which UpdateViewport trims.
            string directory = e.FullPath.Replace(e.Name, string.Empty);
            UpdateViewport(directory);
        }

        /// <summary>
        /// FileSystemWatcher raises events on a worker thread, so the rebuild is queued on the UI
        /// dispatcher instead of running here.
        /// </summary>
        void watchFolder_Changed(object sender, FileSystemEventArgs e)
        {
            // Allow only dwg and fto files to trigger, for speed reasons
            int pos = e.Name.LastIndexOf(".");
            // Names without a dot are ignored. For "plan.dwg.bak", the text after the last dot is
            // ".bak", so no rebuild happens.
            if (pos < 0)
                return;
            string ext= e.Name.Substring(pos);
            if (ext.Contains(".dwg") || ext.Contains(".fto"))
                this.Dispatcher.BeginInvoke(DirectoryChangedEvent, this, e);
        }
        /// <summary>
        /// RenamedEventArgs carries the new name, so the filter and the rebuild use the name after
        /// the rename.
        /// </summary>
        void watchFolder_Renamed(object sender, RenamedEventArgs e)
        {
            // Allow only dwg and fto files to trigger, for speed reasons
            int pos = e.Name.LastIndexOf(".");
            if (pos < 0)
                return;
            string ext = e.Name.Substring(pos);
            if (ext.Contains(".dwg") || ext.Contains(".fto"))
                this.Dispatcher.BeginInvoke(DirectoryChangedEvent, this, e);
        }

        #endregion
    }
}
