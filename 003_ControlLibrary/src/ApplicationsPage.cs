/*
 * Finds three installed desktop products through values under Registry.LocalMachine, and starts
 * the chosen one with saved command-line arguments from a user control that has a single shared
 * launch button. Hovering a product tile marks that product active, plays its arrow storyboard and
 * reruns its lookup. The lookup fills the executable path and enables or greys the launch button.
 * The launch button and the product tag both call StartApplication, which makes sure a project
 * folder exists and then starts the active product in it. StartConcrete, StartSteel and
 * StartDesign rerun the lookup before starting, and the static Instance returns the most recently
 * constructed page.
 */
namespace ControlLibrary
{
	#region Namespaces

	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using Microsoft.Win32;
	using System.IO;
	using System.Windows.Controls.Primitives;
	using System.Diagnostics;
	using System.Runtime.CompilerServices;

	#endregion

	/// <summary>
	/// Class ApplicationsPage
	/// </summary>
	/// 
	public partial class ApplicationsPage : UserControl
	{
		/// <summary>
		/// Set in the constructor, so it holds the page constructed last, not necessarily the one
		/// handling an event.
		/// </summary>
		private static ApplicationsPage instanceThis;
		/// <summary>
		/// Together with IsSteelActive, at most one of these flags is set after a hover handler
		/// runs, and StartApplication tests them in the order concrete, steel, design.
		/// </summary>
		private bool IsConcreteActive = false;
		private bool IsDesignActive = false;

		#region Prompts

		/// <summary>
		/// Method to initialize the prompts
		/// </summary>
		private void InitializePrompts()
		{
			// Each prompt key below is looked up in the same prompt class, and the result becomes
			// a tile text, title or the launch button caption.
			TextConcreteInfo.Text = 
				OleDbReader.ReadPrompt(this.applicationConcreteInfo, OleDbReader.PromptClass.BridetraApplications);

			TextSteelInfo.Text = 
				OleDbReader.ReadPrompt(this.applicationSteelInfo, OleDbReader.PromptClass.BridetraApplications);

			TextDesignInfo.Text = 
				OleDbReader.ReadPrompt(this.applicationDesignInfo, OleDbReader.PromptClass.BridetraApplications);

			BnLaunch.Content = 
				OleDbReader.ReadPrompt(this.applicationLaunch, OleDbReader.PromptClass.BridetraApplications);

			TextTitleConcrete.Text =
				OleDbReader.ReadPrompt(this.applicationConcrete, OleDbReader.PromptClass.BridetraApplications);

			TextTitleSteel.Text =
				OleDbReader.ReadPrompt(this.applicationSteel, OleDbReader.PromptClass.BridetraApplications);

			TextTitleDesign.Text =
				OleDbReader.ReadPrompt(this.applicationDesign, OleDbReader.PromptClass.BridetraApplications);
		}
		#endregion

		#region Application handling

		/// <summary>
		/// Returns null until the first ApplicationsPage has been constructed.
		/// </summary>
		public static ApplicationsPage Instance
		{
			get { return instanceThis; }
		}

		#region Advance concrete

		/// <summary>
		/// Advance concrete registry
		/// </summary>
		private string _acRegistry_R17 = @"Software\Welvidex\Advance\R17\12.1";
		/// <summary>
		/// Read only after the R17 key gave no value, so R17 takes priority when both releases are
		/// registered.
		/// </summary>
		private string _acRegistry_R18 = @"Software\Welvidex\Advance\R18\12.1";
		private string _acPathKey = @"PATHBIN";
		private string _acMainExe = @"advance.exe";

		/// <summary>
		/// Advance concrete installation path
		/// </summary>
		private string _acApplication = string.Empty;

		#endregion

		#region Advance steel

		/// <summary>
		/// Advance steel registry
		/// </summary>
		private string _asRegistry = @"Software\Welvidex\AdvanceSteel\2012\Environment";
		private string _asPathKey = @"BinPath";
		private string _asDataKey = @"DataPath";
		private string _asMainX86 = @"AdvanceSteel9x86.exe";
		private string _asMainX64 = @"AdvanceSteel9x64.exe";

		/// <summary>
		/// Advance steel installation path
		/// </summary>
		private string _asApplication = string.Empty;

		/// <summary>
		/// Advance steel data path
		/// </summary>
		private string _asData = string.Empty;

		#endregion

		#region Advance design

		/// <summary>
		/// Advance design registry
		/// </summary>
		private string _adRegistry = @"SOFTWARE\Welvidex\Advance Design 7.1";
		private string _adPathKey = @"FilesDirectory";
		private string _adMainExe = @"AdvanceDesign.exe";

		/// <summary>
		/// Advance design installation path
		/// </summary>
		private string _adApplication = string.Empty;

		#endregion

		#region Private variables

		/// <summary>
		/// Starts true, so a launch before any tile is hovered starts steel, which matches the
		/// constructor running the steel lookup last.
		/// </summary>
		private bool IsSteelActive = true;

		#endregion

		#region OleDb Prompts

		/// <summary>
		/// Keys passed to OleDbReader.ReadPrompt by InitializePrompts; the displayed texts come
		/// from the prompt store, not from these strings.
		/// </summary>
		private string applicationConcreteInfo = "IDS_CONCRETE_INFO";
		private string applicationSteelInfo = "IDS_STEEL_INFO";
		private string applicationDesignInfo = "IDS_DESIGN_INFO";
		private string applicationLaunch = "IDS_LAUNCH";
		private string applicationConcrete = "IDS_CONCRETE";
		private string applicationSteel = "IDS_STEEL";
		private string applicationDesign = "IDS_DESIGN";

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public ApplicationsPage()
		{
			InitializeComponent();
			// Prompts are read after InitializeComponent because they write into controls it
			// creates.
			InitializePrompts();

			instanceThis = this;
			// All three lookups set the shared launch button, so the steel lookup, run last,
			// decides its initial state.
			FindConcreteApplication();
			FindDesignApplication();
			FindSteelApplication();
		}

		#region Concrete handling

		/// <summary>
		/// Each call rereads the path from the registry before appending the executable, so
		/// repeated hovers do not stack the suffix.
		/// </summary>
		private void FindConcreteApplication()
		{
			#region Check if product is installed

			if (!Utilities.IsProductInstalled(OleDbReader.Products.Concrete))
			{
				BnLaunch.IsEnabled = BorderLaunch.IsEnabled = false;
				BnLaunch.Foreground = Brushes.DarkGray;
				return;
			}

			#endregion

			#region Find application, R17 first

			// Tries four lookups in turn, R17 then R18, each first with the last flag false and
			// then true, and stops at the first non-empty value.
			_acApplication = Utilities.ReadRegistryEntry(Registry.LocalMachine, _acRegistry_R17, _acPathKey, false);
			if (string.IsNullOrEmpty(_acApplication))
			{
				// Maybe 32 / 64 bit issue
				_acApplication = Utilities.ReadRegistryEntry(Registry.LocalMachine, _acRegistry_R17, _acPathKey, true);
			}

			if (string.IsNullOrEmpty(_acApplication))
			{
				_acApplication = Utilities.ReadRegistryEntry(Registry.LocalMachine, _acRegistry_R18, _acPathKey, false);
			}

			if (string.IsNullOrEmpty(_acApplication))
			{
				// Maybe 32 / 64 bit issue
				_acApplication = Utilities.ReadRegistryEntry(Registry.LocalMachine, _acRegistry_R18, _acPathKey, true);
			} 

			#endregion

			#region Check it

			if (!string.IsNullOrEmpty(_acApplication))
			{
				// A separator is inserted here, so PATHBIN "C:\AC" becomes
				// "C:\AC\Bin\advance.exe".
				_acApplication += @"\Bin\";
				_acApplication += _acMainExe;
				BnLaunch.IsEnabled = BorderLaunch.IsEnabled = true;
			}
			else
			{
				BnLaunch.IsEnabled = BorderLaunch.IsEnabled = false;
				BnLaunch.Foreground = Brushes.DarkGray;
			}

			#endregion
		}

		/// <summary>
		/// Does nothing when the lookup found no path, so the caller gets no error or feedback.
		/// </summary>
		private void StartConcreteApplication(string workingDirectory)
		{
			#region Checkup

			if (string.IsNullOrEmpty(_acApplication))
				return;

			#endregion

			#region Start Advance concrete

			// Get parameters
			string parameters = Utilities.ReadSettings(Properties.Settings.Default._Filer_ConcreteParams);
			// The stored parameters are passed exactly as saved, and the process starts in the
			// given project folder.
			ProcessStartInfo info = new ProcessStartInfo(_acApplication);
			info.Arguments = parameters;
			info.WorkingDirectory = workingDirectory;
			Process.Start(info);

			#endregion
		}
		#endregion

		#region Steel handling

		/// <summary>
		/// The data path is read alongside the bin path because StartSteelApplication uses it to
		/// build default arguments.
		/// </summary>
		private void FindSteelApplication()
		{
			#region Check if product is installed

			if (!Utilities.IsProductInstalled(OleDbReader.Products.Steel))
			{
				BnLaunch.IsEnabled = BorderLaunch.IsEnabled = false;
				BnLaunch.Foreground = Brushes.DarkGray;
				return;
			}

			#endregion

			#region Find it

			_asApplication = Utilities.ReadRegistryEntry(Registry.LocalMachine, _asRegistry, _asPathKey, false);
			_asData = Utilities.ReadRegistryEntry(Registry.LocalMachine, _asRegistry, _asDataKey, false);
			// No separator is added, so BinPath must end with one: "C:\AS\" gives
			// "C:\AS\Steel\Bin\AdvanceSteel9x86.exe".
			string advanceSteelFile = _asApplication + @"Steel\Bin\" + _asMainX86;
			// The retry also runs when the value exists but the x86 file is not there, and it
			// replaces both the bin and data paths.
			if (string.IsNullOrEmpty(_asApplication) || !File.Exists(advanceSteelFile))
			{
				// Maybe 32 / 64 bit issue
				_asApplication = Utilities.ReadRegistryEntry(Registry.LocalMachine, _asRegistry, _asPathKey, true);
				_asData = Utilities.ReadRegistryEntry(Registry.LocalMachine, _asRegistry, _asDataKey, true);
			}

			#endregion

			#region Check it

			if (!string.IsNullOrEmpty(_asApplication))
			{
				_asApplication += @"Steel\Bin\";
				// The x86 name is tried first and the x64 name is tested against the path as it
				// stands afterwards.
				if (File.Exists(_asApplication + _asMainX86))
					_asApplication += _asMainX86;

				if (File.Exists(_asApplication + _asMainX64))
					_asApplication += _asMainX64;

				BnLaunch.IsEnabled = BorderLaunch.IsEnabled = true;
			}
			else
			{
				BnLaunch.IsEnabled = BorderLaunch.IsEnabled = false;
				BnLaunch.Foreground = Brushes.DarkGray;
			}

			#endregion
		}

		private void StartSteelApplication(string workingDirectory)
		{
			#region Checkup

			if (string.IsNullOrEmpty(_asApplication))
				return;

			#endregion

			#region Start Advance steel

			// Get parameters
			string parameters = Utilities.ReadSettings(Properties.Settings.Default._Filer_SteelParams);
			// When no steel parameters are saved, defaults are built from the settings template
			// with the data path as its first argument and then saved, so later launches reuse
			// them without rebuilding.
			if (string.IsNullOrEmpty(parameters))
			{
				// Goes through the static Instance, so the data path comes from the most recently
				// constructed page.
				string dataPath = Instance.GetSteelDataPath();
				if (!string.IsNullOrEmpty(dataPath))
				{
					parameters =
						string.Format(Properties.Settings.Default._Settings_SteelTemplate,
									  dataPath);

					// Save the data
					Utilities.SaveSettings(Properties.Settings.Default._Filer_SteelParams, parameters);
				}
			}

			ProcessStartInfo info = new ProcessStartInfo(_asApplication);
			info.Arguments = parameters;
			info.WorkingDirectory = workingDirectory;
			Process.Start(info);

			#endregion
		}
		#endregion

		#region Design handling

		/// <summary>
		/// The registry reads and path building are wrapped so that any exception is logged and
		/// leaves the launch button disabled instead of escaping.
		/// </summary>
		private void FindDesignApplication()
		{
			#region Check if product is installed

			if (!Utilities.IsProductInstalled(OleDbReader.Products.Design))
			{
				BnLaunch.IsEnabled = BorderLaunch.IsEnabled = false;
				BnLaunch.Foreground = Brushes.DarkGray;
				return;
			}

			#endregion

			#region Find it

			try
			{
				_adApplication = Utilities.ReadRegistryEntry(Registry.LocalMachine, _adRegistry, _adPathKey, false);
				if (string.IsNullOrEmpty(_adApplication))
				{
					// Maybe 32 / 64 bit issue
					_adApplication = Utilities.ReadRegistryEntry(Registry.LocalMachine, _adRegistry, _adPathKey, true);
				}

				#endregion

				#region Check it

				if (!string.IsNullOrEmpty(_adApplication))
				{
					// FilesDirectory is concatenated directly, so "C:\AD\" yields
					// "C:\AD\Bin\AdvanceDesign.exe".
					_adApplication += @"Bin\" + _adMainExe;
					BnLaunch.IsEnabled = BorderLaunch.IsEnabled = true;
				}
				else
				{
					BnLaunch.IsEnabled = BorderLaunch.IsEnabled = false;
					BnLaunch.Foreground = Brushes.DarkGray;
				}
				#endregion
			}
			catch (Exception ex)
			{
				Utilities.LogException(ex);
				BnLaunch.IsEnabled = BorderLaunch.IsEnabled = false;
				BnLaunch.Foreground = Brushes.DarkGray;
			}
		}

		private void StartDesignApplication(string workingDirectory, string file)
		{
			#region Checkup

			if (string.IsNullOrEmpty(_adApplication))
				return;

			#endregion

			#region Start Advance design

			// Get parameters
			string parameters = Utilities.ReadSettings(Properties.Settings.Default._Filer_DesignParams);
			// The file name is appended as given: its caller, ProjectPageFiles, puts it in quotes.
			// "/bridetra" is always appended last.
			if (!string.IsNullOrEmpty(file))
			{
				// With empty saved parameters and an empty file, the arguments become "
				// /bridetra".
				parameters += @" ";
				parameters += file;
			}
			parameters += @" /bridetra";

			ProcessStartInfo info = new ProcessStartInfo(_adApplication);
			info.Arguments = parameters;
			info.WorkingDirectory = workingDirectory;
			Process.Start(info);
			#endregion
		}

		#endregion

		#region Event handling

		#region Control events

		/// <summary>
		/// Controls mouse enter on concrete tile
		/// </summary>
		/// <param name="sender">The originator</param>
		/// <param name="e">The event</param>
		private void MouseEnterConcrete(object sender, System.Windows.Input.MouseEventArgs e)
		{
			// The flags are set before the lookup, so a launch click after this hover targets
			// concrete even if the lookup greys the button.
			IsConcreteActive = true;
			IsSteelActive = IsDesignActive = false;
			#region Start animation
			// Each tile has its own storyboard resource, started every time the pointer enters.
			Object resource = this.FindResource("MoveArrowToConcrete");
			if (resource != null)
			{
				Storyboard storyboard = (Storyboard)resource;
				storyboard.Begin();
			}
			#endregion

			// Rerunning the lookup makes the shared launch button reflect the hovered product.
			FindConcreteApplication();
		}

		/// <summary>
		/// Controls mouse enter on steel tile
		/// </summary>
		/// <param name="sender">The originator</param>
		/// <param name="e">The event</param>
		private void MouseEnterSteel(object sender, System.Windows.Input.MouseEventArgs e)
		{
			IsSteelActive = true;
			IsConcreteActive = IsDesignActive = false;
			#region Start animation
			Object resource = this.FindResource("MoveArrowToSteel");
			if (resource != null)
			{
				Storyboard storyboard = (Storyboard)resource;
				storyboard.Begin();
			}
			#endregion

			FindSteelApplication();
		}

		/// <summary>
		/// Controls mouse enter on design tile
		/// </summary>
		/// <param name="sender">The originator</param>
		/// <param name="e">The event</param>
		private void MouseEnterDesign(object sender, System.Windows.Input.MouseEventArgs e)
		{
			IsDesignActive = true;
			IsConcreteActive = IsSteelActive = false;
			#region Start animation
			Object resource = this.FindResource("MoveArrowToDesign");
			if (resource != null)
			{
				Storyboard storyboard = (Storyboard) resource;
				storyboard.Begin();
			}
			#endregion

			FindDesignApplication();
		}
		#endregion

		#region Launcher events

		/// <summary>
		/// The button and the product tag share StartApplication, so both launch whichever product
		/// was hovered last.
		/// </summary>
		private void LaunchClick(object sender, RoutedEventArgs e)
		{
			StartApplication();
		}

		private void ProductTagClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			StartApplication();
		}

		/// <summary>
		/// Start the application
		/// </summary>
		public void StartApplication()
		{
			#region Project checkup

			// Read last project folder from registry
			object results = Utilities.ReadRegistryEntry(Properties.Settings.Default._Reg_Bridetra_HKCR_Key_General, Properties.Settings.Default._Reg_Bridetra_HKCR_LastProject);
			// A missing value, a non-string value or a folder that no longer exists all fall
			// through to the default project folder.
			string lastProject = results as string;
			if (string.IsNullOrEmpty(lastProject) || !Directory.Exists(lastProject))
			{
				// Get folder "My Documents"
				string myDocuments = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

				// Add a folder namend "Welvidex"
				myDocuments += @"\Welvidex";
				// Each folder level is created only when absent, so the same default is reused on
				// later launches.
				if (!Directory.Exists(myDocuments))
					Directory.CreateDirectory(myDocuments);

				// And under it a folder named "Project"
				lastProject = myDocuments + @"\Project";
				if (!Directory.Exists(lastProject))
					Directory.CreateDirectory(lastProject);

				//Save settings in registry
				Utilities.WriteRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraProjectsPath, myDocuments);
				// The new project folder is saved as the last project and the last file is
				// cleared, so both point at the fresh default.
				Utilities.WriteRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraLastProject, lastProject);
				Utilities.WriteRegistryEntry(OptionsPage.BridetraRegistryPath, OptionsPage.BridetraLastFile, string.Empty);
			}

			#endregion

			#region Start the application

			// If no flag is set, nothing starts; the design branch passes an empty file, so only
			// the saved parameters and "/bridetra" are sent.
			if (IsConcreteActive)
				StartConcreteApplication(lastProject);
			else if (IsSteelActive)
				StartSteelApplication(lastProject);
			else if (IsDesignActive)
				StartDesignApplication(lastProject, string.Empty);
			#endregion
		}

		#endregion

		#endregion

		#region Internal methods

		/// <summary>
		/// Start Advance concrete
		/// </summary>
		public void StartConcrete(string workingDirectory)
		{
			// The lookup runs first so the path and the button state are current even if the tile
			// was never hovered.
			FindConcreteApplication();
			StartConcreteApplication(workingDirectory);
		}

		/// <summary>
		/// Start Advance design
		/// </summary>
		public void StartDesign(string workingDirectory, string file)
		{
			FindDesignApplication();
			StartDesignApplication(workingDirectory, file);
		}

		/// <summary>
		/// Start Advance steel
		/// </summary>
		public void StartSteel(string workingDirectory)
		{
			FindSteelApplication();
			StartSteelApplication(workingDirectory);
		}

		/// <summary>
		/// Returns the steel data path
		/// </summary>
		/// <returns></returns>
		public string GetSteelDataPath()
		{
			// Empty until FindSteelApplication has read the DataPath value for an installed
			// product.
			return _asData;
		}

		#endregion
	}
	#endregion
}
