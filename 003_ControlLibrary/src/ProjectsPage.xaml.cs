/*
 * Shows the project folders found under a projects path, read through Utilities.ReadRegistryEntry,
 * as a row of textured 3D panels in FolderViewport, lets the user step through them, and opens or
 * creates the selected project. LoadProjectPresenter lists the subfolders and picks a thumbnail or
 * stock image for each. Build3DModel turns each image into a panel with a faint mirrored copy and
 * records its model group and transform group in parallel lists. MoveItems shifts the shared
 * currentProject index and sends every panel to the slot GetAnimationTargets gives it, while
 * UpdateProjectInfo fills the name, size and file count boxes. Both ends of the row hold
 * placeholder images, so currentProject 0 and any index past the folder list mean a new project,
 * and a file-system watcher rebuilds the row on the UI thread when entries appear or vanish.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.IO;
using Microsoft.Win32;
using System.Collections.Generic;
using Winforms = System.Windows.Forms;

namespace ControlLibrary
{
    /// <summary>
    /// Interaction logic for ProjectsPage.xaml
    /// </summary>
    public partial class ProjectsPage
    {
        #region Prompts

        // Prompts

        string projectFiles = @"IDS_PROJECT_FILES";
        string projectSize  = @"IDS_PROJECT_SIZE";
        string projectOpen  = @"IDS_PROJECT_OPEN";
        string projectNew   = @"IDS_PROJECT_NEW";
        /// <summary>
        /// Unlike the four keys above, which are only read, this field and directoryError01 are
        /// overwritten by InitializePrompts with the text looked up for them, so they hold keys
        /// only until the constructor has run.
        /// </summary>
        string IDS_IODLG_NEW_FOLDER = @"IDS_IODLG_NEW_FOLDER";

        /// <summary>
        /// After lookup this is used in LoadProjectPresenter as a string.Format pattern whose {0}
        /// receives the exception message.
        /// </summary>
        string directoryError01 = @"IDS_ERROR_DIRECTORY_01";

        /// <summary>
        /// Looks up each key with OleDbReader.ReadPrompt and puts the result on the named controls;
        /// the new-folder text comes from the BridetraApplications prompt class, the rest from
        /// BridetraProject.
        /// </summary>
        private void InitializePrompts ()
        {
            //Controls

            TxtFiles.Text = OleDbReader.ReadPrompt(projectFiles, OleDbReader.PromptClass.BridetraProject);
            TxtSize.Text = OleDbReader.ReadPrompt(projectSize, OleDbReader.PromptClass.BridetraProject);

            BnOpen.Content = OleDbReader.ReadPrompt(projectOpen, OleDbReader.PromptClass.BridetraProject);
            BnNew.Content = OleDbReader.ReadPrompt(projectNew, OleDbReader.PromptClass.BridetraProject);

            //Dialogs

            IDS_IODLG_NEW_FOLDER = OleDbReader.ReadPrompt(IDS_IODLG_NEW_FOLDER, OleDbReader.PromptClass.BridetraApplications);

            //Messages

            directoryError01 = OleDbReader.ReadPrompt(directoryError01, OleDbReader.PromptClass.BridetraProject);
        }

        #endregion

        #region Singleton Pattern

        /// <summary>
        /// Holds the most recently constructed page; Instance returns null until a constructor has
        /// run.
        /// </summary>
        static ProjectsPage instanceThis;

        public static ProjectsPage Instance
        {
            get
            {
                return instanceThis;
            }
        }

        #endregion

        #region Constructor

        public ProjectsPage ()
        {
            InitializeComponent();
            InitializePrompts();
            // Assigned only after both init calls, so Instance never exposes a page whose prompts
            // are still keys.
            instanceThis = this;
            // Created once so watchFolder_Changed can hand the same delegate to
            // Dispatcher.BeginInvoke on every watcher event.
            DirectoryChangedEvent = new FileSystemEventHandler(DirectoryChanged);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a two-element array: [0] the total size in kilobytes and [1] the count of .dwg
        /// and .fto files directly in path, matched without regard to case; other files and
        /// subfolders are ignored. Directory.GetFiles throws if path is missing or unreadable, and
        /// nothing here catches it.
        /// </summary>
        private long[] GetDirectoryInfo (string path)
        {
            string[] files = Directory.GetFiles(path, "*.*", SearchOption.TopDirectoryOnly);
            long[] info = new long[2];
            
            long total = 0;
            long number = 0;
            foreach (string file in files)
            {
                FileInfo fi = new FileInfo(file);
                if (!string.Equals(fi.Extension, ".dwg", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(fi.Extension, ".fto", StringComparison.OrdinalIgnoreCase))
                    continue;
                total += fi.Length;
                number++;
            }
            // Integer division truncates: files of 1500 and 700 bytes give 2200 / 1024 = 2, and
            // under 1024 bytes of matching files reports 0.
            total = total / 1024;
            info[0] = total;
            info[1] = number;

            return info;
        }

        /// <summary>
        /// Returns the .dwg or .fto file with the latest LastAccessTime, not write time, among the
        /// folder's direct files, or null when none match.
        /// </summary>
        private FileInfo GetLastUpdatedFileInDirectory(DirectoryInfo directoryInfo)
        {
            var fileInfoList = directoryInfo.GetFiles();

            FileInfo lastFileInfo = null;
            // new DateTime() equals DateTime.MinValue, so the first matching file wins its
            // comparison; the strict > keeps the earlier file on a tie.
            DateTime lastDateTime = new DateTime();

            //Get last dwg updated file in work directory

            foreach (var info in fileInfoList)
            {
                // This comparison is case-sensitive, unlike GetDirectoryInfo, so a file named
                // PLAN.DWG is not considered here.
                if (info.Extension == ".dwg" || info.Extension == ".fto")
                {
                    if (info.LastAccessTime > lastDateTime)
                    {
                        lastFileInfo = info;
                        lastDateTime = info.LastAccessTime;
                    }
                }
            }

            return lastFileInfo;
        }

        /// <summary>
        /// These lists are filled in step: geometries and transforms get one entry per panel in
        /// build order, while directories holds only the usable folders, so panel i (for i &gt;= 1)
        /// shows directories[i - 1] because panel 0 is the leading placeholder.
        /// </summary>
        private List<string> directories = new List<string>();
        private List<Model3DGroup> geometries = new List<Model3DGroup>();
        private List<Transform3DGroup> transforms = new List<Transform3DGroup>();

        /// <summary>
        /// Does nothing while geometries is non-empty, so callers clear directories and run
        /// CleanGeometryFromViewport first. It lists the subfolders, builds one panel per writable
        /// folder between two placeholder panels, then steps the row without animation until the
        /// folder stored as last project is selected.
        /// </summary>
        private void LoadProjectPresenter ()
        {
            if (geometries.Count != 0) return;

            string projectsPath = Utilities.ReadRegistryEntry(Properties.Settings.Default._Reg_Bridetra_HKCR_Key_General, Properties.Settings.Default._Reg_Bridetra_HKCR_ProjectsPath) as string;

            string lastdirectory = Utilities.ReadRegistryEntry(Properties.Settings.Default._Reg_Bridetra_HKCR_Key_General, Properties.Settings.Default._Reg_Bridetra_HKCR_LastProject) as string;
            // Stays 0 when the stored last project is not found, which leaves the leading
            // placeholder selected.
            int lastIndex = 0;

            //Fill directories

            try
            {
                // Creating a missing folder lets a first run show an empty row;
                // Directory.GetDirectories would otherwise throw for the missing path.
                if (!Directory.Exists(projectsPath))
                {
                    Directory.CreateDirectory(projectsPath);
                }

                if (Directory.Exists(projectsPath))
                {
                    directories.AddRange(Directory.GetDirectories(projectsPath));
                }
            }
            catch (SystemException exception)
            {
                Utilities.LogException(exception);

                // Any SystemException above, including the ArgumentNullException
                // Directory.CreateDirectory raises when the stored path is null, lands here: the
                // error is shown, the path is reset to a folder under the user's documents folder
                // and written back, and the saved last project and last file are cleared.
                // Exceptions thrown inside this block are not caught.
                BridetraMessageBox.Show(string.Format(directoryError01, exception.Message), Application.Current.MainWindow.Title, MessageBoxImage.Hand);
                // default value
                projectsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                projectsPath += "\\Welvidex";
                
                Utilities.WriteRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraProjectsPath, projectsPath);
                Utilities.WriteRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraLastProject, string.Empty);
                Utilities.WriteRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraLastFile, string.Empty);

                Directory.CreateDirectory(projectsPath);
                directories.AddRange(Directory.GetDirectories(projectsPath));
            }


            // Direcories placer

            List<string> tempDirectories = new List<string>(directories);

            // This list fixes the panel order: a leading IMG_PROJECT_PREVIEW, one image per
            // writable folder or IMG_PROJECT_FRONT when no folders exist, then a trailing
            // IMG_PROJECT_PREVIEW.
            List<ImageSource> images = new List<ImageSource>();
            
            images.Add(Utilities.FindImageResource("IMG_PROJECT_PREVIEW"));

            // Only an empty folder list takes this branch; if every folder is read-only, the row
            // ends up with just the two placeholders.
            if (tempDirectories.Count == 0)
            {
                images.Add(Utilities.FindImageResource("IMG_PROJECT_FRONT"));
            }
            else
            {
                // The loop walks the copy because read-only folders are removed from directories
                // inside it, and removing from a list while enumerating it throws.
                foreach (string directory in tempDirectories)
                {
                    if (Utilities.IsFolderReadOnly(directory))
                    {
                        directories.Remove(directory);
                        continue;
                    }

                    DirectoryInfo info = new DirectoryInfo(directory);
                    FileInfo lastFile = GetLastUpdatedFileInDirectory(info);

                    // The panel shows the chosen file's shell thumbnail at 200 by 200; when none
                    // comes back a stock image is picked by extension, and a folder with no
                    // matching file gets IMG_PROJECT_EMPTY.
                    if (lastFile != null)
                    {
                        ShellThumbnail thumbnail = new ShellThumbnail();
                        thumbnail.DesiredSize = new System.Drawing.Size(200, 200);
                        ImageSource imageSource = thumbnail.GetThumbnail(directory + "\\" + lastFile.Name);

                        if (imageSource == null)
                        {
                            // Only .dwg gets IMG_PROJECT_WELVIDEX; the other accepted extension,
                            // .fto, gets IMG_PROJECT_DESIGN.
                            if (lastFile.Extension == ".dwg")
                            {
                                imageSource = Utilities.FindImageResource("IMG_PROJECT_WELVIDEX");
                            }
                            else
                            {
                                imageSource = Utilities.FindImageResource("IMG_PROJECT_DESIGN");
                            }
                        }
                        images.Add(imageSource);
                    }
                    else
                    {
                        ImageSource imageSource = Utilities.FindImageResource("IMG_PROJECT_EMPTY");
                        images.Add(imageSource);
                    }
                    // Records the panel index of the stored last project: the first folder is
                    // images[1], so with folders A, B, C and B stored, lastIndex is 2. The match
                    // is an exact string comparison with the paths Directory.GetDirectories
                    // returned.
                    if (directory == lastdirectory) lastIndex = images.Count - 1;
                }
            }
            images.Add(Utilities.FindImageResource("IMG_PROJECT_PREVIEW"));


            foreach (ImageSource imageSource in images)
            {
                ModelVisual3D model = Build3DModel(imageSource);
                FolderViewport.Children.Add(model);
            }

            // Each non-animated backward move raises currentProject by one, so lastIndex calls
            // leave currentProject equal to lastIndex with every panel already in its slot before
            // UpdateProjectInfo reads the selection; with lastIndex 0 the panels keep their
            // build-time positions.
            for (int i = 0; i < lastIndex; ++i)
            {
                MoveItems(false, false);
            }
            UpdateProjectInfo();
        }

        /// <summary>
        /// The starting slot depends on how many children FolderViewport already has, so each panel
        /// must be built before it is added, as LoadProjectPresenter does.
        /// </summary>
        private ModelVisual3D Build3DModel(ImageSource imageSource)
        {
            double childrenScale = FolderViewport.Children.Count > 4 ? 0 : 1;

            childrenScale = 1;

            //From top to background
            Model3DGroup topGroup = new Model3DGroup();
            // The front face is a 4 by 4 square centred on the origin in the z = 0 plane; texture
            // V runs from 1 at its bottom edge to 0 at its top, so the image appears upright.
            GeometryModel3D topModel = new GeometryModel3D
            {
                Geometry = new MeshGeometry3D
                {
                    TriangleIndices = new Int32Collection(new Int32[] { 0, 1, 2, 2, 3, 0 }),
                    TextureCoordinates = new PointCollection(new Point[] { new Point(0, 1), new Point(1, 1), new Point(1, 0), new Point(0, 0) }),
                    Positions = new Point3DCollection(new Point3D[] { new Point3D(-2, -2, 0.0), new Point3D(2, -2, 0.0), new Point3D(2, 2, 0.0), new Point3D(-2, 2, 0.0) })
                },
                Material = new DiffuseMaterial()
                {
                    Brush = new VisualBrush()
                    {
                        Visual = new Border()
                        {
                            BorderThickness = new Thickness(3),
                            BorderBrush = new SolidColorBrush(Color.FromArgb(255, 134, 190, 230)),
                            Child = new System.Windows.Controls.Image() { Source = imageSource }
                        },
                        Opacity = childrenScale
                    }
                }
            };
            topGroup.Children.Add(topModel);

            // The reflection quad spans y = -4 to -2.2, leaving a 0.2 gap under the front face;
            // its texture coordinates are flipped vertically, so the image is drawn upside down,
            // squeezed into 1.8 units of height, at a fifth of the front face's opacity.
            GeometryModel3D reflectionModel = new GeometryModel3D
            {
                Geometry = new MeshGeometry3D
                {
                    TriangleIndices = new Int32Collection(new Int32[] { 0, 1, 2, 2, 3, 0 }),
                    TextureCoordinates = new PointCollection(new Point[] { new Point(0, 0), new Point(1, 0), new Point(1, 1), new Point(0, 1) }),
                    Positions = new Point3DCollection(new Point3D[] { new Point3D(-2, -4, 0.0), new Point3D(2, -4, 0.0), new Point3D(2, -2.2, 0.0), new Point3D(-2, -2.2, 0.0) })
                },
                Material = new DiffuseMaterial()
                {
                    Brush = new VisualBrush()
                    {
                        Visual = new Border()
                        {
                            BorderThickness = new Thickness(3),
                            BorderBrush = new SolidColorBrush(Color.FromArgb(255, 134, 190, 230)),
                            Child = new System.Windows.Controls.Image() { Source = imageSource }
                        },
                        Opacity = 0.2 * childrenScale
                    }
                }
            };

            topGroup.Children.Add(reflectionModel);


            //// add transform
            RotateTransform3D rotation3D = new RotateTransform3D();
            // The rotation is applied last in the group and pivots around the fixed point (0.5,
            // 0.5, 0.5) rather than the panel's own centre.
            rotation3D.CenterX = rotation3D.CenterY = rotation3D.CenterZ = 0.5;

            ScaleTransform3D scale = new ScaleTransform3D();

            TranslateTransform3D translation = new TranslateTransform3D();
            // index is the child count minus one taken before this panel is added; with one
            // non-panel child already present, the first panel gets 0, matching its position in
            // geometries. Index 2 gives OffsetX -0.2 * 2 - 3.15 = -3.55 and OffsetZ -1.8, the
            // values GetAnimationTargets uses two places after the selection.
            int index = FolderViewport.Children.Count - 1;

            //Children slot
            if (index != 0 && index < 4)
            {
                translation.OffsetX = -0.2 * index - 3.15;
                translation.OffsetZ = -0.2 * index - 1.4;
                scale.ScaleY = 1;
                rotation3D.Rotation = new AxisAngleRotation3D(new Vector3D(0, 1, 0), 20);
            }
            //Background slot
            else if (index > 3)
            {
                translation.OffsetX = translation.OffsetY = 0;
                translation.OffsetZ = -2;
                // Panels four or more places out are collapsed to zero height until a move brings
                // them within three places.
                scale.ScaleY = 0;
                // A default AxisAngleRotation3D turns about the Y axis by 0 degrees, so MoveItems
                // can later animate its Angle like the side slots.
                rotation3D.Rotation = new AxisAngleRotation3D();
            }
            //Front slot
            else if (index == 0)
            {
                translation.OffsetX = translation.OffsetY = translation.OffsetZ = 0;
                scale.ScaleY = 1;
                rotation3D.Rotation = new AxisAngleRotation3D();
            }

            // MoveItems reads these back by position as Children[0], [1] and [2], so the order
            // translate, scale, rotate must stay.
            topGroup.Transform = new Transform3DGroup
            {
                Children = new Transform3DCollection { translation, scale, rotation3D }
            };

            geometries.Add(topGroup);
            transforms.Add(topGroup.Transform as Transform3DGroup);

            ModelVisual3D visualModel = new ModelVisual3D { Content = topGroup };

            return visualModel;
        }

        /// <summary>
        /// Index into geometries of the selected panel: 0 is the leading placeholder, 1 to
        /// directories.Count are folders, and a value above directories.Count can only be the
        /// trailing placeholder.
        /// </summary>
        int currentProject = 0;

        /// <summary>
        /// True while a move is in progress despite its name; MoveItems ignores calls until it is
        /// cleared, at once for non-animated moves or when panel 0's X animation completes.
        /// </summary>
        private bool IsAnimationFinished = false;
        /// <summary>
        /// forward = false raises currentProject by one and forward = true lowers it; either way
        /// the children are reordered and every panel is set or animated to the slot for its
        /// distance from the new selection. Calls are ignored during a move, with fewer than two
        /// children, or at either end.
        /// </summary>
        private void MoveItems(bool forward, bool animated)
        {
            if (IsAnimationFinished) return;
            if (FolderViewport.Children.Count < 2)
            {
                return;
            }
            if (currentProject < 0)
            {
                return;
            }

            if (!forward)
            {
                // With 5 children currentProject can grow to at most 3, since at 3 the test 3 > 5
                // - 3 stops further moves.
                if (currentProject > FolderViewport.Children.Count - 3)
                {
                    return;
                }
                ++currentProject;

                // Keeps the selected panel at child index 1 and the one it replaces at index 2;
                // positions come from geometries, so this only changes child order. With [X, P0,
                // P1, P2] and currentProject becoming 1, P0 is removed, P1 is taken out and
                // reinserted at 1, then P0 goes to 2, giving [X, P1, P0, P2].
                Visual3D childrenBackground = FolderViewport.Children[1];
                FolderViewport.Children.RemoveAt(1);
                Visual3D toBeActiveChild = FolderViewport.Children[currentProject];
                FolderViewport.Children.RemoveAt(currentProject);

                FolderViewport.Children.Insert(1, toBeActiveChild);
                FolderViewport.Children.Insert(2, childrenBackground);
            }
            else
            {
                if (currentProject == 0)
                    return;

                // Undoes the backward reorder: the selected panel at index 1 is reinserted at
                // currentProject + 1, so [X, P2, P1, P0, P3] with currentProject 2 becomes [X, P1,
                // P0, P2, P3], leaving P1, the new selection, at index 1.
                Visual3D toBeBackground = FolderViewport.Children[1];
                FolderViewport.Children.RemoveAt(1);

                FolderViewport.Children.Insert(currentProject + 1, toBeBackground);

                --currentProject;
            }

            Storyboard moveStoryboard = new Storyboard();
            for (int i = 0; i < transforms.Count; ++i)
            {
                if (transforms[i] != null)
                {
                    // Panels more than three places from the selection keep these defaults, moving
                    // them down and back to X 0, Y -5, Z -5 with ScaleY 0 and angle 0.
                    double targetX = 0.0, targetY = -5.0, targetZ = -5.0;
                    double scaleY = 0, rotationY = 0.0;

                    GetAnimationTargets(i, ref targetX, ref targetY, ref targetZ, ref scaleY, ref rotationY);

                    Transform3DGroup transform = geometries[i].Transform as Transform3DGroup;
                    TranslateTransform3D translation = transform.Children[0] as TranslateTransform3D;
                    ScaleTransform3D scale = transform.Children[1] as ScaleTransform3D;
                    RotateTransform3D rotation = transform.Children[2] as RotateTransform3D;
                    AxisAngleRotation3D angle = rotation.Rotation as AxisAngleRotation3D;

                    // Non-animated moves set the values directly; LoadProjectPresenter uses this
                    // to jump to the stored project during a rebuild.
                    if (!animated)
                    {
                        translation.OffsetX = targetX;
                        translation.OffsetY = targetY;
                        translation.OffsetZ = targetZ;
                        scale.ScaleY = scaleY;
                        angle.Angle = rotationY;
                    }
                    else
                    {
                        #region Animations

                        // Three new names per panel on every animated move; the counter keeps them
                        // distinct, since registering a name that already exists throws.
                        string translationName = GetNextName();
                        string scaleName = GetNextName();
                        string rotationName = GetNextName();

                        // The storyboard begun on FolderViewport resolves each animation's target
                        // name through these registrations.
                        FolderViewport.RegisterName(translationName, translation);
                        FolderViewport.RegisterName(scaleName, scale);
                        FolderViewport.RegisterName(rotationName, angle);

                        Duration duration = new Duration(TimeSpan.FromSeconds(0.4));
                        // All five animations last 0.4 seconds; X, Z and angle speed up over the
                        // first 30% and slow over the last 70%, while Y and ScaleY change at a
                        // constant rate.
                        DoubleAnimation translationXAnimation = CreateAnimation(targetX, duration, TranslateTransform3D.OffsetXProperty, translationName, 0.3, 0.7);
                        DoubleAnimation translationYAnimation = CreateAnimation(targetY, duration, TranslateTransform3D.OffsetYProperty, translationName, 0, 0);
                        DoubleAnimation translationZAnimation = CreateAnimation(targetZ, duration, TranslateTransform3D.OffsetZProperty, translationName, 0.3, 0.7);
                        DoubleAnimation scaleAnimation = CreateAnimation(scaleY, duration, ScaleTransform3D.ScaleYProperty, scaleName, 0, 0);
                        DoubleAnimation angleAnimation = CreateAnimation(rotationY, duration, AxisAngleRotation3D.AngleProperty, rotationName, 0.3, 0.7);

                        moveStoryboard.Children.Add(translationXAnimation);
                        moveStoryboard.Children.Add(translationYAnimation);
                        moveStoryboard.Children.Add(translationZAnimation);
                        moveStoryboard.Children.Add(scaleAnimation);
                        moveStoryboard.Children.Add(angleAnimation);

                        // Only panel 0's X animation clears the flag; all animations start
                        // together with one duration, so it ends with the rest.
                        if (i == 0)
                        {
                            translationXAnimation.Completed += (object e, EventArgs a) =>
                            {
                                IsAnimationFinished = false;
                            };
                        }

                        #endregion
                    }
                }
            }

            // Set on both paths after the loop; the animated path leaves clearing to the Completed
            // handler, the other clears it at once.
            IsAnimationFinished = true;

            if (animated)
            {
                moveStoryboard.Begin(FolderViewport);
            }
            else
            {
                IsAnimationFinished = false;
            }

        }

        private int RegisteredNameCounter;
        /// <summary>
        /// The counter only grows, so the first three calls return transform0, transform1 and
        /// transform2 and no name repeats for the page's lifetime.
        /// </summary>
        private string GetNextName()
        {
            return "transform" + (RegisteredNameCounter++);
        }

        /// <summary>
        /// Sets only a To value, so each animation starts from the property's current value; the
        /// target is bound by name and property path, which resolve only when the storyboard begins
        /// with a name scope holding that name.
        /// </summary>
        private DoubleAnimation CreateAnimation(double target, Duration duration, DependencyProperty property, string name, double acceleration, double decceleration)
        {
            DoubleAnimation doubleAnimation = new DoubleAnimation(target, duration);
            doubleAnimation.AccelerationRatio = acceleration;
            doubleAnimation.DecelerationRatio = decceleration;

            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath(property));
            Storyboard.SetTargetName(doubleAnimation, name);

            return doubleAnimation;
        }

        /// <summary>
        /// Maps a panel's distance from the selection (iteration - currentProject) to its slot: 0
        /// is centred, 1 to 3 step toward negative X and back by 0.2 per place turned +20 degrees,
        /// and -1 to -3 mirror that on the positive X side at -20 degrees. With currentProject 2,
        /// panel 4 has distance 2 and goes to X -3.55, Z -1.8; other distances keep the caller's
        /// values.
        /// </summary>
        private void GetAnimationTargets(int iteration, ref double targetX, ref double targetY, ref double targetZ, ref double scaleY, ref double rotationY)
        {
            switch (iteration - currentProject)
            {
                case -3:
                    {
                        targetX = 3.75;
                        targetY = 0;
                        targetZ = -2.0;
                        scaleY = 1;
                        rotationY = -20;
                    }
                    break;
                case -2:
                    {
                        targetX = 3.55;
                        targetY = 0;
                        targetZ = -1.8;
                        scaleY = 1;
                        rotationY = -20;
                    }
                    break;
                case -1:
                    {
                        targetX = 3.35;
                        targetY = 0;
                        targetZ = -1.6;
                        scaleY = 1;
                        rotationY = -20;
                    }
                    break;
                // rotationY is left alone here, so the centre panel returns to the caller's 0
                // degrees.
                case 0:
                    {
                        targetX = 0;
                        targetY = 0;
                        targetZ = 0;
                        scaleY = 1;
                    }
                    break;
                case 1:
                    {
                        targetX = -3.35;
                        targetY = 0;
                        targetZ = -1.6;
                        scaleY = 1;
                        rotationY = 20;
                    }
                    break;
                case 2:
                    {
                        targetX = -3.55;
                        targetY = 0;
                        targetZ = -1.8;
                        scaleY = 1;
                        rotationY = 20;
                    }
                    break;
                case 3:
                    {
                        targetX = -3.75;
                        targetY = 0;
                        targetZ = -2.0;
                        scaleY = 1;
                        rotationY = 20;
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows the folder at directories[currentProject - 1]; currentProject 0 or past the folder
        /// list shows the new-folder prompt with zero size and count instead.
        /// </summary>
        private void UpdateProjectInfo()
        {
            if (directories.Count > 0 && currentProject - 1 < directories.Count && currentProject != 0)
            {
                DirectoryInfo currentDirectoryInfo = new DirectoryInfo(directories[currentProject - 1]);
                TxtProjectFill.Text = currentDirectoryInfo.Name;

                long[] directoryInfo = GetDirectoryInfo(currentDirectoryInfo.FullName);

                // Size is the kilobyte total from GetDirectoryInfo, shown as a bare number.
                TxtSizeFill.Text = Convert.ToString(directoryInfo[0]);
                string sTxtFilesFill = Convert.ToString(directoryInfo[1]);
                TxtFilesFill.Text = sTxtFilesFill;
            }
            else
            {
                TxtProjectFill.Text = IDS_IODLG_NEW_FOLDER;
                TxtSizeFill.Text = "0";
                TxtFilesFill.Text = "0";
            }
        }

        /// <summary>
        /// Removes every FolderViewport child whose content is a Model3DGroup, which covers each
        /// panel Build3DModel made, and leaves other children; the foreach casts each child to
        /// ModelVisual3D, so every child must be of that type.
        /// </summary>
        private void CleanGeometryFromViewport()
        {
            // Clearing these lets the next LoadProjectPresenter pass its geometries check instead
            // of returning early.
            geometries.Clear();
            transforms.Clear();

            // get all the Model3DGroup elements
            List<ModelVisual3D> objectsToBeRemoved = new List<ModelVisual3D>();
            // Matches are collected first and removed in a second loop because removing from the
            // collection during its own enumeration would break the loop.
            foreach (ModelVisual3D visual in FolderViewport.Children)
            {
                Model3DGroup content = visual.Content as Model3DGroup;
                if (content != null)
                {
                    objectsToBeRemoved.Add(visual);
                }
            }

            // actually remove them
            foreach (ModelVisual3D visual in objectsToBeRemoved)
            {
                FolderViewport.Children.Remove(visual);
            }

            // set the current project to 0
            currentProject = 0;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Lowers currentProject through MoveItems(true, ...) and refreshes the boxes even if the
        /// move was ignored. The sender check below lets MoveNext pass null sender and args without
        /// touching e.
        /// </summary>
        void BnNextClick (object sender, RoutedEventArgs e)
        {
            MoveItems(true, true);
            UpdateProjectInfo();

            // Handle the event to avoid Low Level Mouse Hooks usage
            if (sender != null)
                e.Handled = true;
        }

        /// <summary>
        /// Raises currentProject through MoveItems(false, ...); MovePrev calls it with null
        /// arguments the same way.
        /// </summary>
        void BnPrevClick (object sender, RoutedEventArgs e)
        {
            MoveItems(false, true);
            UpdateProjectInfo();

            // Handle the event to avoid Low Level Mouse Hooks usage
            if (sender != null)
                e.Handled = true;
        }

        /// <summary>
        /// On ID_OK from the modal dialog, creates a subfolder named ProjectName under the projects
        /// path, stores it as last project and rebuilds the row so it ends up selected. A cancelled
        /// dialog, or a failed CreateSubdirectory after showing its error, leaves everything
        /// unchanged.
        /// </summary>
        void BnNewClick(object sender, RoutedEventArgs e)
        {
            WindowNewProject window = new WindowNewProject();

            // set the owner
            window.Owner = Application.Current.MainWindow;

            string newProjectPath = string.Empty;

            // show the window
            if (window.DoModal() == WindowNewProject.ID_OK)
            {
                newProjectPath = window.ProjectName;
            }
            else
            {
                return;
            }

            string projectsPath = Utilities.ReadRegistryEntry(Properties.Settings.Default._Reg_Bridetra_HKCR_Key_General, Properties.Settings.Default._Reg_Bridetra_HKCR_ProjectsPath) as string;
            DirectoryInfo directoryInfo = new DirectoryInfo(projectsPath);
            try
            {
                directoryInfo.CreateSubdirectory(newProjectPath);
            }
            catch (Exception error)
            {
                BridetraMessageBox.Show(error.Message, Application.Current.MainWindow.Title, MessageBoxImage.Hand);
                return;
            }
            // Both must be emptied first, or LoadProjectPresenter returns early because geometries
            // is non-empty.
            directories.Clear();
            CleanGeometryFromViewport();
            // Written before the rebuild because LoadProjectPresenter reads it back to choose the
            // panel to select.
            Utilities.WriteRegistryEntry(Properties.Settings.Default._Reg_Bridetra_HKCR_Key_General, Properties.Settings.Default._Reg_Bridetra_HKCR_LastProject, (projectsPath + @"\" + newProjectPath));
            LoadProjectPresenter();
        }

        /// <summary>
        /// currentProject 1 to directories.Count means a folder is selected: this page is hidden,
        /// ProjectPageFiles.Instance is shown and pointed at the folder, and the folder is stored
        /// as last project. Any other selection, including either placeholder, goes to BnNewClick.
        /// </summary>
        void BnOpenClick(object sender, RoutedEventArgs e)
        {
            if (currentProject <= directories.Count && currentProject - 1 >= 0)
            {
                Visibility = Visibility.Hidden;
                ProjectPageFiles.Instance.Visibility = Visibility.Visible;

                ProjectPageFiles.Instance.InitProjectFilesBrowser(directories[currentProject - 1]);

                string projectPath = directories[currentProject - 1];

                Utilities.WriteRegistryEntry(Properties.Settings.Default._Reg_Bridetra_HKCR_Key_General, Properties.Settings.Default._Reg_Bridetra_HKCR_LastProject, projectPath);
            }
            else
            {
                BnNewClick(null, null);
            }
        }

        /// <summary>
        /// Rebuilds the whole row; CleanGeometryFromViewport resets currentProject and
        /// LoadProjectPresenter reselects the stored last project, so the user's position in the
        /// row is not kept.
        /// </summary>
        void DirectoryChanged (object sender, FileSystemEventArgs e)
        {
            string projectsPath = Utilities.ReadRegistryEntry(Properties.Settings.Default._Reg_Bridetra_HKCR_Key_General, Properties.Settings.Default._Reg_Bridetra_HKCR_ProjectsPath) as string;

            directories.Clear();

            CleanGeometryFromViewport();
            LoadProjectPresenter();
        }

        FileSystemEventHandler DirectoryChangedEvent;
        /// <summary>
        /// Set only by InitProjectBrowser; until then folder changes trigger no rebuild.
        /// </summary>
        FileSystemWatcher watchFolder;

        /// <summary>
        /// FileSystemWatcher raises events on a thread-pool thread, so the rebuild is queued on
        /// this page's Dispatcher instead of touching FolderViewport here.
        /// </summary>
        void watchFolder_Changed(object sender, FileSystemEventArgs e)
        {
            this.Dispatcher.BeginInvoke(DirectoryChangedEvent, this, e);
        }

        /// <summary>
        /// Rebuilds the row, then watches the projects folder for entries created or deleted
        /// directly inside it; renames and changes inside project folders trigger nothing.
        /// LoadProjectPresenter runs first because it creates the folder if missing, and the
        /// FileSystemWatcher constructor rejects a path that does not exist.
        /// </summary>
        public void InitProjectBrowser()
        {
            directories.Clear();

            CleanGeometryFromViewport();
            LoadProjectPresenter();

            string projectsPath = Utilities.ReadRegistryEntry(
                                        Properties.Settings.Default._Reg_Bridetra_HKCR_Key_General, 
                                        Properties.Settings.Default._Reg_Bridetra_HKCR_ProjectsPath) as string;

            watchFolder = new FileSystemWatcher(projectsPath);

            watchFolder.EnableRaisingEvents = true;

            watchFolder.Created += new FileSystemEventHandler (watchFolder_Changed);
            watchFolder.Deleted += new FileSystemEventHandler (watchFolder_Changed);
        }

        #endregion

        #region Public methods and delegates

        /// <summary>
        /// Selects the next project to the right
        /// </summary>
        public void MoveNext()
        {
            BnNextClick(null, null);
        }

        /// <summary>
        /// Selects the project to the left
        /// </summary>
        public void MovePrev()
        {
            BnPrevClick(null, null);
        }

        /// <summary>
        /// Opens the selected project or creates a new one
        /// </summary>
        public void OpenProject()
        {
            // Same range test as BnOpenClick: 0 or anything past directories.Count means a
            // placeholder is selected.
            if (currentProject == 0 || currentProject > directories.Count)
            {
                // create a new one
                BnNewClick(null, null);
            }
            else
            {
                // open existent project
                BnOpenClick(null, null);
            }
        }

        #endregion

        #region Mouse clicking event handlers

        /// <summary>
        /// Left click raises currentProject through MovePrev, right click lowers it through
        /// MoveNext, and middle click opens or creates; each marks the event handled.
        /// </summary>
        private void MouseClickedLeft(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MovePrev();
            e.Handled = true;
        }

        private void MouseClickedMiddle(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OpenProject();
            e.Handled = true;
        }

        private void MouseClickedRight(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MoveNext();
            e.Handled = true;
        }

        #endregion
    }
}
