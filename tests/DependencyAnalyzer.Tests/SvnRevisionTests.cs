/*
 * Drives the Subversion flow end to end. Real svnadmin and svn commands build a local file
 * repository with two revisions, the revision dialog is filled in and clicked through
 * DialogDriver, and each accepted revision is analysed into the project's dependencies folder. The
 * first test adds revisions one at a time, first as a new project and then with the project's
 * stored URL. The second test checks what the dialog refuses. Both need svn and svnadmin on the
 * program path, and every command must exit with 0.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DependencyAnalyzer.Forms;
using DependencyAnalyzer.Global;
using Xunit;

namespace DependencyAnalyzer.Tests
{
    public class SvnRevisionTests
    {
        private static void Run(string workingDirectory, string program, string arguments)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(program, arguments);
            startInfo.WorkingDirectory = workingDirectory;
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            Process process = Process.Start(startInfo);
            // Standard output is read to the end before waiting, because a full output pipe would
            // otherwise block the child while the test waits for it to exit.
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
        }

        /// <summary>
        /// A repository whose revision 1 holds Point and Shape, and revision 2 adds Circle
        /// </summary>
        private static string MakeRepository(TestFolder folder)
        {
            string repository = Path.Combine(folder.Path, "repository");
            string workingCopy = Path.Combine(folder.Path, "wc");
            // The repository is fresh, so the two commits become revisions 1 and 2.
            Run(folder.Path, "svnadmin", "create \"" + repository + "\"");
            string uri = "file://" + repository;
            Run(folder.Path, "svn", "checkout \"" + uri + "\" \"" + workingCopy + "\"");
            // Revision 1 gets the shapes without circle.h and circle.cpp.
            folder.WriteShapes("wc");
            File.Delete(Path.Combine(workingCopy, "shapes", "circle.h"));
            File.Delete(Path.Combine(workingCopy, "shapes", "circle.cpp"));
            Run(workingCopy, "svn", "add geo shapes");
            Run(workingCopy, "svn", "commit -m first");
            // Writing the shapes again restores the two circle files, and only those are added for
            // revision 2.
            folder.WriteShapes("wc");
            Run(workingCopy, "svn", "add shapes/circle.h shapes/circle.cpp");
            Run(workingCopy, "svn", "commit -m second");
            return uri;
        }

        [Fact]
        public void RevisionsAreCheckedOutAndAnalysedOneByOne()
        {
            using (TestFolder folder = new TestFolder())
            {
                string uri = MakeRepository(folder);
                ProjectInformation project = new ProjectInformation();
                project.projectName = "Remote";
                project.projectPath = Path.Combine(folder.Path, "Remote");
                Assert.True(project.SaveProjectFile());
                // Checkouts go into source under the project folder, joined with a backslash as on
                // Windows.
                string source = project.projectPath + "\\source";
                List<string> messages = new List<string>();

                // New project: the URL and the first revision
                SvnSelectRevisionForm form = new SvnSelectRevisionForm(source, null, null);
                DialogDriver driver = new DialogDriver(form);
                // No URL and no revisions are passed, so both fields are typed in before OK, which
                // closes the dialog with OK.
                Assert.Equal(DialogResult.OK, driver.Run(() =>
                {
                    driver.SetText("txtUri", uri);
                    driver.SetText("txtRevision", "1");
                    driver.Click("btnOK");
                }));
                Assert.Equal(uri, form.getUri());
                project.repositoryUri = form.getUri();
                project.revisions.Add(form.getRevision());
                // Revision 1 has two folders, so the checkout root is the shared folder: shapes
                // and geo both appear under Internal, and nothing is external.
                Assert.Equal("1:root(2:Remote(3:Internal(5:shapes(6:shape.h(7:Shape())),8:geo(9:point.h(10:Point()))),4:External()))",
                    LocalAnalysisTests.Describe(LocalAnalysisTests.Analyse(project, source, "1", messages)));

                // Add revision: the URL is the project's
                form = new SvnSelectRevisionForm(source, project.repositoryUri, project.revisions);
                driver = new DialogDriver(form);
                Assert.Equal(DialogResult.OK, driver.Run(() =>
                {
                    // Only the revision is typed, since the URL comes from the project.
                    driver.SetText("txtRevision", "2");
                    driver.Click("btnOK");
                }));
                Assert.Equal("2", form.getRevision());
                project.revisions.Add(form.getRevision());
                // circle.h and Circle take 6 and 7, shape.h and Shape move from 6 and 7 to 11 and
                // 12, and geo keeps 8 to 10 as in revision 1.
                Assert.Equal("1:root(2:Remote(3:Internal(5:shapes(6:circle.h(7:Circle()),11:shape.h(12:Shape())),8:geo(9:point.h(10:Point()))),4:External()))",
                    LocalAnalysisTests.Describe(LocalAnalysisTests.Analyse(project, source, "2", messages)));
                // The first revision's database is still present after the second is analysed.
                Assert.True(File.Exists(Path.Combine(project.projectPath, "dependencies", "1.db")));
            }
        }

        [Fact]
        public void RevisionFormStaysOpenOnAKnownRevisionOrAFailedCheckout()
        {
            using (TestFolder folder = new TestFolder())
            {
                string uri = MakeRepository(folder);
                string source = Path.Combine(folder.Path, "source");
                // Revision 1 is passed in as already known.
                List<string> known = new List<string> { "1" };

                SvnSelectRevisionForm form = new SvnSelectRevisionForm(source, uri, known);
                DialogDriver driver = new DialogDriver(form);
                // None of the three OK clicks is accepted, so the dialog ends with Cancel: 1 is
                // already known, the empty text is refused, and 9 lies beyond the repository's two
                // revisions.
                Assert.Equal(DialogResult.Cancel, driver.Run(() =>
                {
                    driver.SetText("txtRevision", "1");
                    driver.Click("btnOK");
                    driver.SetText("txtRevision", "");
                    driver.Click("btnOK");
                    driver.SetText("txtRevision", "9");
                    driver.Click("btnOK");
                }));
                Assert.Equal(new[] { "Revision exists!", "Revision incomplete!", "Checkout failed!" }, driver.MessageCaptions);
                // None of the attempts leaves a checked-out shapes folder in source.
                Assert.False(Directory.Exists(Path.Combine(source, "shapes")));
            }
        }
    }
}
