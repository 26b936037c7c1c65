/*
 * Exercises MainForm's project handling without showing the window, reaching its private fields
 * and its LoadProject and ExtractDependencies methods through reflection. The first test cancels a
 * new project, loads a saved remote project with three revisions and checks two of them. It then
 * reloads after a fourth revision is added and expects the checks and the revision tabs to
 * survive, while a timer closes every dialog and message box the form opens. The second test
 * starts an extraction on its own thread, closes the project once the log shows the extraction has
 * begun, and keeps pumping messages until the thread ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DependencyAnalyzer.Forms;
using DependencyAnalyzer.Global;
using DependencyAnalyzer.SolidSX;
using Xunit;

namespace DependencyAnalyzer.Tests
{
    /// <summary>
    /// The main window's project handling, past the SolidSX dialog that its Load shows: the form is
    /// made but not shown, and its menu items and handlers are used as a user's clicks use them
    /// </summary>
    public class MainFormTests
    {
        private static T Field<T>(MainForm main, string name)
        {
            // Only fields declared on MainForm itself are found. A misspelled name makes GetField
            // return null, so GetValue then throws.
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
        }

        private static void LoadProject(MainForm main, string filePath)
        {
            // Whatever LoadProject throws reaches the caller wrapped in a
            // TargetInvocationException. The second call below passes null to reload the project
            // that is already open.
            typeof(MainForm).GetMethod("LoadProject", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { filePath });
        }

        [Fact]
        public void ACancelledNewProjectLeavesLoadingOpenAndAnAddedRevisionKeepsTheCheckedOnes()
        {
            using (TestFolder folder = new TestFolder())
            {
                ProjectInformation saved = new ProjectInformation();
                saved.projectName = "Remote";
                saved.projectPath = Path.Combine(folder.Path, "Remote");
                saved.repositoryUri = "file:///srv/svn/shapes";
                saved.revisions.AddRange(new[] { "1", "2", "3" });
                Assert.True(saved.SaveProjectFile());
                foreach (string revision in saved.revisions)
                {
                    // Gives each saved revision a minimal tree file, a lone root directory node,
                    // so every listed revision has a file to read.
                    ModuleSerializer.Serialize(Path.Combine(saved.projectPath, "dependencies", revision + ".bin"), new Node(1, "root", null, Node.NodeType.Directory));
                }

                MainForm main = new MainForm();
                System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer();
                answerer.Interval = 50;
                // Ticks only while this thread pumps messages, which the modal dialogs opened
                // below do. It closes whatever they open and discards the captions.
                answerer.Tick += (sender, e) => DialogDriver.CloseOthers(main, new List<string>());
                answerer.Start();
                // New > From local folder, cancelled at the project's name
                Field<ToolStripMenuItem>(main, "fromLocalRepositoryToolStripMenuItem").PerformClick();
                LoadProject(main, Path.Combine(saved.projectPath, "Remote.dap"));
                Assert.Equal("Dependency Analyzer - Remote", main.Text);

                ListView list = Field<ListView>(main, "listRevisions");
                Assert.Equal(3, list.Items.Count);
                list.Items[0].Checked = true;
                list.Items[1].Checked = true;
                // Extraction of an added revision ends by loading the project again
                Field<ProjectInformation>(main, "project").revisions.Add("4");
                LoadProject(main, null);
                answerer.Stop();
                // After the reload the fourth revision is listed, the two earlier checks are still
                // in place, and the two revision tabs are named after the checked items in order.
                Assert.Equal(4, list.Items.Count);
                Assert.Equal(2, list.CheckedItems.Count);
                Assert.Equal("Revision: " + list.CheckedItems[0].Text, Field<TabPage>(main, "tabRevision1").Text);
                Assert.Equal("Revision: " + list.CheckedItems[1].Text, Field<TabPage>(main, "tabRevision2").Text);
                main.Dispose();
            }
        }

        [Fact]
        public void ClosingTheProjectWhileItIsAnalysedLetsTheAnalysisFinish()
        {
            using (TestFolder folder = new TestFolder())
            {
                ProjectInformation project = folder.WriteLocalShapesProject();

                MainForm main = new MainForm();
                LoadProject(main, Path.Combine(project.projectPath, "Shapes.dap"));
                Exception failure = null;
                // Started as the New project handlers start it
                Thread extractor = new Thread(() =>
                {
                    try
                    {
                        typeof(MainForm).GetMethod("ExtractDependencies", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { null });
                    }
                    catch (TargetInvocationException exception)
                    {
                        failure = exception.InnerException;
                    }
                });
                extractor.Start();
                TextBox log = Field<TextBox>(main, "txtLog");
                // DoEvents keeps the thread that owns the form processing its messages while it
                // waits. The loop also ends if the extraction thread dies before logging.
                while (!log.Text.Contains("Extracting Dependencies...") && extractor.IsAlive)
                {
                    Application.DoEvents();
                }
                // The project is closed while extraction is running. The title must then revert
                // and the extraction must still write Local.bin.
                Field<ToolStripMenuItem>(main, "closeToolStripMenuItem").PerformClick();
                while (extractor.IsAlive)
                {
                    Application.DoEvents();
                }
                Assert.Null(failure);
                Assert.Equal("Dependency Analyzer", main.Text);
                Assert.True(File.Exists(Path.Combine(project.projectPath, "dependencies", "Local.bin")));
                main.Dispose();
            }
        }
    }
}
