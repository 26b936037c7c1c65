/*
 * Round-trips two projects through their .dap files and checks every field read back. One project
 * is local with a source folder, the other remote with a repository and revisions, and saving the
 * remote one must also create its source and dependencies folders. The second test expects
 * LoadProjectFile to return false rather than throw, both for XML with another root and for text
 * that is not XML.
 */
using System.Collections.Generic;
using System.IO;
using DependencyAnalyzer.Global;
using Xunit;

namespace DependencyAnalyzer.Tests
{
    public class ProjectInformationTests
    {
        [Fact]
        public void SavedProjectsLoadFromTheirFile()
        {
            using (TestFolder folder = new TestFolder())
            {
                ProjectInformation local = new ProjectInformation();
                local.projectName = "Shapes";
                local.projectPath = Path.Combine(folder.Path, "Shapes");
                local.local = true;
                local.localFolder = "/home/user/shapes";
                Assert.True(local.SaveProjectFile());

                ProjectInformation svn = new ProjectInformation();
                svn.projectName = "Remote";
                svn.projectPath = Path.Combine(folder.Path, "Remote");
                svn.repositoryUri = "file:///srv/svn/shapes";
                svn.revisions.AddRange(new[] { "3", "12" });
                Assert.True(svn.SaveProjectFile());
                Assert.True(Directory.Exists(Path.Combine(svn.projectPath, "source")));
                Assert.True(Directory.Exists(Path.Combine(svn.projectPath, "dependencies")));

                ProjectInformation loaded = new ProjectInformation();
                // The project file is named after the project and lies in its project path.
                Assert.True(loaded.LoadProjectFile(Path.Combine(local.projectPath, "Shapes.dap")));
                Assert.Equal(local.projectPath, loaded.projectPath);
                Assert.Equal("Shapes", loaded.projectName);
                Assert.True(loaded.local);
                Assert.Equal("/home/user/shapes", loaded.localFolder);
                // A local project saved without revisions loads with an empty list, not null.
                Assert.Empty(loaded.revisions);

                loaded = new ProjectInformation();
                Assert.True(loaded.LoadProjectFile(Path.Combine(svn.projectPath, "Remote.dap")));
                Assert.Equal(svn.projectPath, loaded.projectPath);
                Assert.False(loaded.local);
                Assert.Equal("file:///srv/svn/shapes", loaded.repositoryUri);
                // Revisions come back in saved order; a string sort would have put "12" before
                // "3".
                Assert.Equal(new List<string> { "3", "12" }, loaded.revisions);
            }
        }

        [Fact]
        public void AFileThatIsNoProjectDoesNotLoad()
        {
            using (TestFolder folder = new TestFolder())
            {
                Assert.False(new ProjectInformation().LoadProjectFile(folder.Write("notes.dap", "<Notes/>")));
                // Text that cannot be read as XML is refused in the same way as a well-formed file
                // of the wrong kind.
                Assert.False(new ProjectInformation().LoadProjectFile(folder.Write("text.dap", "not xml")));
            }
        }
    }
}
