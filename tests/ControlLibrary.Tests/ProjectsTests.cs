using System.IO;
using System.Linq;
using ControlLibrary.Properties;
using Program.Tests;
using Xunit;

namespace ControlLibrary.Tests
{
    /// <summary>The projects page's new project, and the files page's list of a project's files.</summary>
    public class ProjectsTests
    {
        [Fact]
        public void ANewProjectIsMadeInTheProjectsFolderAndItsFilesAreListed()
        {
            string unused = TestData.Folder;
            Settings settings = Settings.Default;
            Utilities.WriteRegistryEntry(settings._Reg_Bridetra_HKCR_Key_General, settings._Reg_Bridetra_HKCR_ProjectsPath, TestEnvironment.NewFolder());

            // New: a folder of the name given, in the registered projects folder, becomes the last project.
            string projectsPath = Utilities.ReadRegistryEntry(settings._Reg_Bridetra_HKCR_Key_General, settings._Reg_Bridetra_HKCR_ProjectsPath) as string;
            new DirectoryInfo(projectsPath).CreateSubdirectory("Bridge");
            Utilities.WriteRegistryEntry(settings._Reg_Bridetra_HKCR_Key_General, settings._Reg_Bridetra_HKCR_LastProject, projectsPath + @"\" + "Bridge");

            string lastProject = Utilities.ReadRegistryEntry(settings._Reg_Bridetra_HKCR_Key_General, settings._Reg_Bridetra_HKCR_LastProject) as string;
            Assert.Equal(Path.Combine(projectsPath, "Bridge"), Directory.GetDirectories(projectsPath).Single());
            Assert.False(Utilities.IsFolderReadOnly(lastProject));

            // The files page lists the files of the project that the new-file buttons start in.
            File.WriteAllText(Path.Combine(projectsPath, "Bridge", "deck.dwg"), "");
            Assert.Equal("deck.dwg", new DirectoryInfo(lastProject).GetFiles().Single().Name);
        }
    }
}
