/*
 * Runs the main window of a C/C++ dependency viewer: it creates, opens and closes projects,
 * analyses revisions with CCCC on a worker thread, and shows up to two analysed revisions in two
 * SolidSX panels on separate tabs. Creating a project or adding a revision starts
 * ExtractDependencies, which reports through ProgressUpdated and ends by calling LoadProject; that
 * call re-posts itself to the UI thread and refreshes the revision list. Checking a list item
 * opens its dataset in a free tab, and the tab titles record which revision each panel holds. With
 * auto expand on, a double click waits for the node id from NodeSelectionChanged before expanding
 * nodes.
 */
using DependencyAnalyzer.CCCC;
using DependencyAnalyzer.Dependency;
using DependencyAnalyzer.Global;
using DependencyAnalyzer.Properties;
using DependencyAnalyzer.SolidSX;
using DependencyAnalyzer.SolidSX.SQLiteGenerator;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace DependencyAnalyzer.Forms
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Default constructor for the MainForm class
        /// </summary>
        public MainForm()
        {
            // InitializeComponent must run first, because it creates every control and wires all
            // the event handlers this class relies on; any control field touched before it is
            // still null.
            this.InitializeComponent();
            this.Text = "Dependency Analyzer";
        }

        /// <summary>
        /// This event is triggered when the user opens this form
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            LogMessage("Application started.");
            // Open the select SolidSX exe dialog to get the custom path
            if (!this.solidSXloaded)
            {
                // solidSXloaded is set only after a path has been accepted, so this dialog is
                // shown only while no executable has been loaded.
                SolidSxPathForm solidSXpathForm = new SolidSxPathForm();
                if (solidSXpathForm.ShowDialog(this) == DialogResult.OK)
                {
                    // Both panels are started with the same executable path. pnlSolidSXCurrent is
                    // pointed at the first panel because the first tab is selected by default, and
                    // every View and Screenshot menu action goes through that field.
                    this.pnSolidSx1.LoadSolidSX(solidSXpathForm.GetFilePath());
                    this.pnSolidSx2.LoadSolidSX(solidSXpathForm.GetFilePath());
                    this.pnlSolidSXCurrent = this.pnSolidSx1;
                    this.solidSXloaded = true;
                }
                else
                {
                    // Refusing the dialog leaves both panels without an executable, so the
                    // application is closed instead.
                    MessageBox.Show(
                        "The SolidSX executable is not selected, the application will be closed now.", 
                        "SolidSX not selected!", 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Information);
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// Called when the user double clicked either SolidSX
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void SolidSXDoubleClicked()
        {
            // Both this method and NodeSelectionChanged are marked Synchronized, so each takes the
            // lock on this form; the id itself is handed over through nodeIdReceived and a pulse
            // on locker. If no id has arrived yet, this waits at most 2000 ms, and after a timeout
            // it continues with whatever nodeIdSelected last held.
            if (!this.nodeIdReceived)
            {
                // The user has double clicked the background of SolidSX, wait till we got a nodeId
                lock (locker)
                {
                    // Monitor.Wait releases locker while waiting and takes it back before
                    // returning, whether it was woken by a pulse or by the 2000 ms timeout.
                    Monitor.Wait(locker, 2000, true);
                }
            }

            // Reset the node id received flag
            this.nodeIdReceived = false;

            // Expand the correct node in the other SolidSX
            if (this.tabControlRevisions.SelectedTab == this.tabRevision1)
            {
                // If the auto expand nodes checkbox is checked, expand the node in the other circle
                if (this.cbAutoExpandNodes.Checked)
                {
                    // With auto expand checked, the other panel is passed along with the node id;
                    // otherwise null is passed in its place. On the first tab the other panel is
                    // pnSolidSx2.
                    this.pnlSolidSXCurrent.ExpandNodeById(this.nodeIdSelected, this.pnSolidSx2);
                }
                else
                {
                    this.pnlSolidSXCurrent.ExpandNodeById(this.nodeIdSelected, null);
                }
            }
            else
            {
                // The second tab mirrors the first, and here the other panel is pnSolidSx1.
                if (this.cbAutoExpandNodes.Checked)
                {
                    this.pnlSolidSXCurrent.ExpandNodeById(this.nodeIdSelected, this.pnSolidSx1);
                }
                else
                {
                    this.pnlSolidSXCurrent.ExpandNodeById(this.nodeIdSelected, null);
                }
            }
        }

        /// <summary>
        /// This opens a project file and loads all revisions in it, this method will also load the project files after creation or SVN checkout have been completed
        /// </summary>
        /// <param name="filePath"></param>
        private void LoadProject(string filePath = null)
        {
            // ExtractDependencies calls this on its worker thread at the end of a run. A call off
            // the UI thread is re-posted through BeginInvoke with the same argument and returns at
            // once, so the refresh happens later on the UI thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new LoadProjectDelegate(LoadProject), new object[] { filePath });
                return;
            }

            // A file is loaded only while no project is open. A call with no path, or with a path
            // while a project is open, goes straight to refreshing the UI from the current
            // project.
            if (this.project == null && filePath != null)
            {
                project = new ProjectInformation();

                // If the project file can't be loaded, the new object is dropped and project goes
                // back to null. The refresh below then does nothing and the menus stay as they
                // were.
                if (project.LoadProjectFile(filePath))
                {
                    this.closeToolStripMenuItem.Enabled = true;
                    this.newToolStripMenuItem.Enabled = false;
                    this.loadToolStripMenuItem.Enabled = false;
                    LogMessage(string.Format("Project opened: {0}", project.projectName));
                }
                else
                {
                    project = null;
                }
            }

            if (this.project != null)
            {
                this.Text = string.Format("{0} - {1}", "Dependency Analyzer", project.projectName);
                
                // Check if the current project is a local project
                if (project.local)
                {
                    // Disable manipulation of revisions
                    this.btnAdd.Enabled = false;
                    // Before the list is rebuilt, the revision buttons are disabled because a
                    // local project has no revisions to add or remove.
                    this.btnRemove.Enabled = false;
                    // Load the revisions
                    this.listRevisions.Items.Clear();
                    // A local project has exactly one dataset. The item text has to stay "Local"
                    // because ExtractDependencies writes Local.bin, and OpenDataset is given the
                    // item text when the item is checked.
                    this.listRevisions.Items.Add(new ListViewItem("Local"));
                }
                else
                {
                    // Load the revisions that are not listed yet, so checked revisions stay checked
                    // along with the datasets their tabs show
                    foreach (string revision in project.revisions)
                    {
                        // Items are keyed by the revision string, so ContainsKey finds entries
                        // already listed and repeated refreshes add no duplicates. Image index -1
                        // means no image.
                        if (!this.listRevisions.Items.ContainsKey(revision))
                        {
                            this.listRevisions.Items.Add(revision, revision, -1);
                        }
                    }
                    // Enable manipulation of revisions
                    this.btnAdd.Enabled = true;

                    // Remove is enabled only with at least two revisions listed, so the last
                    // revision can't be removed; with revisions 10 and 12 listed, the count is 2
                    // and the button is enabled. btnRemove_Click disables it again once one is
                    // left.
                    if (this.listRevisions.Items.Count > 1)
                    {
                        this.btnRemove.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Close the currently selected project, which will also reset the program
        /// </summary>
        private void CloseProject()
        {
            // Does nothing if no project is open. Otherwise it returns the UI to its startup
            // state, while solidSXloaded stays set so the executable prompt is not shown again.
            if (this.project != null)
            {
                // Reset buttons
                this.Text = "Dependency Analyzer";
                this.btnAdd.Enabled = false;
                this.btnRemove.Enabled = false;

                // Reset the revisions listview
                this.listRevisions.Items.Clear();

                // Reset the tabs
                this.tabControlRevisions.SelectedTab = this.tabRevision1;
                // The titles must be reset to the exact text "No revision selected", because
                // listRevisions_ItemChecked and tabControlRevisions_SelectedIndexChanged compare
                // against it to tell whether a tab is free.
                this.tabRevision1.Text = "No revision selected";
                this.tabRevision2.Text = "No revision selected";

                // Get rid of the SolidSX's
                this.pnSolidSx1.CloseDataset();
                this.pnSolidSx2.CloseDataset();

                // Remove the project file
                this.project = null;

                // Creating and loading are enabled again here; LoadProject and the new-project
                // handlers disable them while a project is open.
                this.closeToolStripMenuItem.Enabled = false;
                this.newToolStripMenuItem.Enabled = true;
                this.loadToolStripMenuItem.Enabled = true;

                LogMessage("Project closed!");
            }
        }

        /// <summary>
        /// Set the status of the SolidSX menu buttons
        /// </summary>
        /// <param name="status">The status to set</param>
        private void SetSolidSxMenu(bool status)
        {
            // Disable the screenshot and view features
            this.screenshotToolStripMenuItem.Enabled = status;
            // Only the top-level View and Screenshot menus are toggled. Their sub-items keep the
            // Enabled values set in the designer.
            this.viewToolStripMenuItem.Enabled = status;
        }

        /// <summary>
        /// Create a new project from a local dir, this method will start the dependency extracting and parsing process
        /// </summary>
        private void fromLocalRepositoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The project is created first so CreateProjectForm can fill it in. Cancelling either
            // dialog clears it again.
            this.project = new ProjectInformation();

            // Get the project information of the new project
            CreateProjectForm createProjectForm = new CreateProjectForm(this.project);

            // Setting project back to null on either cancel matters because LoadProject only loads
            // a file while project is null.
            if (createProjectForm.ShowDialog(this) == DialogResult.OK)
            {
                // Get the root folder of the source project
                if (this.folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Set the local flag
                    this.project.local = true;
                    // Set the local folder
                    this.project.localFolder = this.folderBrowserDialog.SelectedPath;
                    // Save the project file
                    this.project.SaveProjectFile();

                    // Start the dependency extractor thread
                    Thread dependencyExtractor = new Thread(ExtractDependencies);
                    // The thread is started without an argument, so ExtractDependencies receives
                    // null, which the local branch ignores. It is a foreground thread (the
                    // default), so the process stays alive until the analysis finishes. The menus
                    // below switch at once while the analysis runs.
                    dependencyExtractor.Start();

                    this.closeToolStripMenuItem.Enabled = true;
                    this.newToolStripMenuItem.Enabled = false;
                    this.loadToolStripMenuItem.Enabled = false;
                }
                else
                {
                    this.project = null;
                }
            }
            else
            {
                this.project = null;
            }
        }

        /// <summary>
        /// Show the about box
        /// </summary>
        private void aboutToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Shown modeless, so the main window stays usable and several about boxes can be open
            // at once.
            AboutBox aboutBox = new AboutBox();
            aboutBox.Show();
        }

        /// <summary>
        /// Create a new project from a SVN repository URL, this method will start the dependency extracting and parsing process
        /// </summary>
        private void fromSVNRepositoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // As in the local case, the object is created first so CreateProjectForm can fill it
            // in. Its projectPath is then read to build the checkout folder.
            this.project = new ProjectInformation();

            // Get the project information of the new project
            CreateProjectForm createProjectForm = new CreateProjectForm(this.project);

            if (createProjectForm.ShowDialog(this) == DialogResult.OK)
            {
                // Show the select repository URL dialog
                SvnSelectRevisionForm selectRevisionForm = new SvnSelectRevisionForm(this.project.projectPath + "\\source", null, null);
                
                // The dialog gets the project's source folder with a null URI and a null revision
                // list for this first checkout; btnAdd_Click later passes the stored values for
                // both.
                if (selectRevisionForm.ShowDialog(this) == DialogResult.OK)
                {
                    this.LogMessage(string.Format("Checked out/updated revision {0} from {1}", selectRevisionForm.getRevision(), selectRevisionForm.getUri()));

                    // Set revision
                    this.project.local = false;
                    // Set repository URI
                    this.project.repositoryUri = selectRevisionForm.getUri();
                    // Add the first revision to the list of revisions of the project
                    this.project.revisions.Add(selectRevisionForm.getRevision());
                    // Save the project file
                    this.project.SaveProjectFile();

                    // Start the dependency extractor thread
                    Thread dependencyExtractor = new Thread(ExtractDependencies);
                    // The revision string is the thread argument. ExtractDependencies casts it
                    // back to string and uses it to name the output files.
                    dependencyExtractor.Start(selectRevisionForm.getRevision());

                    this.closeToolStripMenuItem.Enabled = true;
                    this.newToolStripMenuItem.Enabled = false;
                    this.loadToolStripMenuItem.Enabled = false;
                }
                else
                {
                    this.project = null;
                }
            }
            else
            {
                this.project = null;
            }
        }

        /// <summary>
        /// Add a new revision to the current project
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Adding a revision needs an open project. The dialog receives the stored repository
            // URI and revision list, where the first checkout passed null for both.
            if (this.project != null)
            {
                // Show the select repository URL dialog
                SvnSelectRevisionForm selectRevisionForm = new SvnSelectRevisionForm(this.project.projectPath + "\\source", this.project.repositoryUri, this.project.revisions);
                
                if (selectRevisionForm.ShowDialog(this) == DialogResult.OK)
                {
                    // Add the new revision to the list of revisions of the project
                    this.project.revisions.Add(selectRevisionForm.getRevision());
                    // Save the project file
                    this.project.SaveProjectFile();

                    // Start the dependency extractor thread
                    Thread dependencyExtractor = new Thread(ExtractDependencies);
                    // The revision is appended and saved before analysis starts, so the project
                    // file lists it while its dataset is still being built. LoadProject at the end
                    // of the run adds it to the list view.
                    dependencyExtractor.Start(selectRevisionForm.getRevision());
                }
            }
        }

        /// <summary>
        /// Removes the selected revision after confirmation: its check is cleared, its .xml and
        /// .bin files are deleted, and it is dropped from the project file and from the list view.
        /// MultiSelect is off, so the selection count is either 0 or 1.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Check whether a revision is selected
            if (this.listRevisions.SelectedItems.Count == 1)
            {
                // Confirmation
                QuestionForm question = new QuestionForm(
                    "Are you sure?",
                    "Do you really want to remove the selected revision?");

                if (question.ShowDialog(this) == DialogResult.OK)
                {
                    ListViewItem selectedItem = listRevisions.SelectedItems[0];

                    // Setting Checked raises the list's check events. listRevisions_ItemChecked
                    // then closes the dataset in whichever tab showed this revision, and this
                    // happens before its files are deleted.
                    selectedItem.Checked = false;

                    // Remove related files
                    File.Delete(this.project.projectPath + "\\dependencies\\" + selectedItem.Text + ".xml");
                    // File.Delete does not throw when a file is missing, so a revision whose
                    // analysis never produced these files can still be removed.
                    File.Delete(this.project.projectPath + "\\dependencies\\" + selectedItem.Text + ".bin");
                    
                    // Remove the revision from the list of revisions
                    this.project.revisions.Remove(selectedItem.Text);
                    // Save the project file
                    this.project.SaveProjectFile();
                    
                    // Remove the item from the list
                    this.listRevisions.SelectedItems[0].Remove();

                    // If there are no more revisions left in the list, disable the remove button
                    if (this.listRevisions.Items.Count == 1)
                    {
                        // A count of 1 after removal means one revision is left, and disabling the
                        // button keeps it. For example, 3 listed minus one leaves 2, so the button
                        // stays enabled.
                        this.btnRemove.Enabled = false;
                    }
                }
            }
            else
            {
                MessageBox.Show("Please first select a revision from the list.", "No revision selected!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Exit this application
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// This is a eventhandler called during the progress of dependency extraction and parsing
        /// </summary>
        private void ProgressUpdated(string message, int percentage)
        {
            // Update the log
            if (message != null)
            {
                // Handles the progress events of Interface and Parser, so it runs on the worker
                // thread, and both helpers it calls marshal to the UI thread. A null message means
                // a progress update only, and -1 means a message only.
                LogMessage(message);
            }

            // Update the progress bar
            if (percentage != -1)
            {
                SetProgressBar(percentage);
            }
        }

        /// <summary>
        /// Update the progress bar
        /// </summary>
        /// <param name="percentage">The new value for the progressbar</param>
        private void SetProgressBar(int percentage)
        {
            // The check goes through the progress bar but the call is posted through the form;
            // both live on the UI thread.
            if (this.pbProgressBar.InvokeRequired)
            {
                this.BeginInvoke(new SetProgressDelegate(SetProgressBar), new object[] { percentage });
                return;
            }

            // The value must lie between Minimum and Maximum, which the designer leaves at 0 and
            // 100. Outside that range the setter throws ArgumentOutOfRangeException.
            this.pbProgressBar.Value = percentage;
        }

        /// <summary>
        /// Show the open project dialog
        /// </summary>
        private void loadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // LoadProject ignores the file while a project is open, and the Load item is
                // disabled in that state anyway.
                LoadProject(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Toggle the filetree display
        /// </summary>
        private void fileTreeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Goes through pnlSolidSXCurrent, so it acts on the panel of the selected tab. The
            // toolbar and screenshot handlers below work the same way.
            this.pnlSolidSXCurrent.ToggleFileTree();
        }

        /// <summary>
        /// This method provides a way to add a message to the log textbox
        /// </summary>
        /// <param name="status">This is the message that will be added to the log</param>
        public void LogMessage(string status)
        {
            // Public and callable from any thread. Off the UI thread it re-posts itself with
            // BeginInvoke, so the text appears once the UI thread processes the posted call.
            if (txtLog.InvokeRequired)
            {
                this.BeginInvoke(new LogMessageDelegate(LogMessage), new object[] { status });
                return;
            }

            // Each entry is prefixed with the local time in the current culture's default format.
            txtLog.AppendText(DateTime.Now.ToString() + ": " + status + Environment.NewLine);
        }

        /// <summary>
        /// This method will run the dependency extraction and parsing process
        /// </summary>
        /// <param name="data">This argument contains the current selected revision if an SVN repository URI is defined</param>
        private void ExtractDependencies(object data = null)
        {
            // Kept for the whole run, since closing the project meanwhile clears the field
            ProjectInformation project = this.project;
            // Runs on the worker thread started by the new-project and add-revision handlers. data
            // must be the revision string for an SVN project and is ignored for a local one.
            string sourcePath;
            string revision = "";

            // A local project is analysed in its own folder. An SVN project is analysed in the
            // source folder under projectPath, the folder handed to the checkout dialog.
            if (project.local)
            {
                sourcePath = project.localFolder;
            }
            else
            {
                sourcePath = project.projectPath + "\\source";
                revision = (string)data;
            }

            // First remove any .cccc folder that may occur from previous analysis
            if (Directory.Exists(project.projectPath + "\\.cccc"))
            {
                // The folder is deleted recursively before CCCC runs because the parse below reads
                // every *.xml file under .cccc. Leftovers from an earlier revision would otherwise
                // be parsed into this one.
                Directory.Delete(project.projectPath + "\\.cccc", true);
            }

            // Find all the *.cpp, *.cc, *.c, *.h files
            string[] files = ReadDirectory.readDir(sourcePath, "*.cpp;*.cc;*.c;*.h");
            // Init the CCCC tool
            Interface analyzerInterface = new Interface(project.projectPath, files);
            // Set the events
            analyzerInterface.ProgressUpdated += ProgressUpdated;
            // Run CCCC
            analyzerInterface.CalculateDependencies();

            // Find all the created cccc xml documents
            files = ReadDirectory.readDir(project.projectPath + "\\.cccc", "*.xml");
            // Init the XML parser
            Parser xmlParser = new Parser();
            // Set the events
            xmlParser.ProgressUpdated += ProgressUpdated;
            // Run the XML parser
            xmlParser.ParseFiles(files);

            // The parsed modules are kept in the field and fed to SQLiteDataset, and its Generate
            // result is what gets serialized. Afterwards the bar is reset to 0 and LoadProject
            // runs with no path, which only refreshes; if the project was closed meanwhile,
            // this.project is null and it does nothing.
            this.modules = xmlParser.Modules;

            // Output names follow the list item text: a local project always writes
            // dependencies\Local.bin, and revision 1234 writes dependencies\1234.bin. The .sql and
            // .db paths are given relative to projectPath, and btnRemove_Click deletes the .bin by
            // the same naming.
            if (project.local)
            {
                // Serialize the parsed data to binary
                ModuleSerializer.Serialize(project.projectPath + "\\dependencies\\Local.bin", new SQLiteDataset(this.modules, "dependencies\\Local.sql", "dependencies\\Local.db", project.projectPath).Generate());
            }
            else
            {
                // Serialize the parsed data to binary
                ModuleSerializer.Serialize(project.projectPath + "\\dependencies\\" + revision + ".bin", new SQLiteDataset(this.modules, "dependencies\\" + revision + ".sql", "dependencies\\" + revision + ".db", project.projectPath).Generate());
            }

            // Update the progress bar
            this.SetProgressBar(0);

            // Load the project, which will load the recently analysed revision
            this.LoadProject();
        }

        /// <summary>
        /// Toggle the toolbar inside SolidSx
        /// </summary>
        private void toolbarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.pnlSolidSXCurrent.ToggleToolbar();
        }

        /// <summary>
        /// Take a screenshot of the canvas and store it to the clipboard
        /// </summary>
        private void normalToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // false and true pick the normal and the large capture, matching the menu labels; the
            // BMP handlers below use the same flag.
            this.pnlSolidSXCurrent.ScreenshotToClipboard(false);
        }

        /// <summary>
        /// Take a large screenshot of the canvas and store it to the clipboard
        /// </summary>
        private void largeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.pnlSolidSXCurrent.ScreenshotToClipboard(true);
        }

        /// <summary>
        /// Take a screenshot of the canvas and store it to a BMP file
        /// </summary>
        private void normalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.pnlSolidSXCurrent.ScreenshotToBMP(false);
        }

        /// <summary>
        /// Take a large screenshot of the canvas and store it to a BMP file
        /// </summary>
        private void detailedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.pnlSolidSXCurrent.ScreenshotToBMP(true);
        }

        /// <summary>
        /// Revision has been selected or deselected
        /// </summary>
        private void listRevisions_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Check if we're not already checking (this event will be fired 2 times everytime you check something
            if (!this.isChecking)
            {
                // We're checking!
                this.isChecking = true;

                // Check if we're going to check something
                if (e.CurrentValue == CheckState.Unchecked)
                {
                    // If there are already 2 items checked, we can't check more than 2, cancel the event and don't allow it
                    if (this.listRevisions.CheckedItems.Count >= 2)
                    {
                        // ItemCheck fires before the state changes, so CheckedItems does not yet
                        // include this item. With two already checked, a third is refused by
                        // forcing NewValue back to Unchecked. While isChecking is set, any nested
                        // call, such as one raised while this message box is open, returns without
                        // doing anything.
                        e.NewValue = CheckState.Unchecked;
                        MessageBox.Show("Only two revisions can be selected at the same time!", "Cannot select!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        // Unchecking passes through here without a message;
                        // listRevisions_ItemChecked handles both directions.
                        this.LogMessage(string.Format("Revision {0} selected.", this.listRevisions.Items[e.Index].Text));
                    }
                }

                // We're done checking
                this.isChecking = false;
            }
        }

        /// <summary>
        /// Revision has been checked or unchecked
        /// </summary>
        private void listRevisions_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Check if the item has been checked or not
            if (e.Item.Checked)
            {
                // Fires after the state has changed. The tab titles are the only record of which
                // revision each panel shows: the new revision goes to the first tab if its title
                // is "No revision selected", otherwise to the second tab.
                if (tabRevision1.Text.Equals("No revision selected"))
                {
                    // Set the tab title to this revision
                    tabRevision1.Text = string.Format("Revision: {0}", e.Item.Text);
                    // Switch to the first tab
                    this.tabControlRevisions.SelectedTab = tabRevision1;
                    // Load circle
                    pnSolidSx1.OpenDataset(this.project.projectPath, e.Item.Text);
                    // OpenDataset is passed the project folder and the item text, which match the
                    // file names ExtractDependencies wrote.
                    SetSolidSxMenu(true);
                }
                else
                {
                    // Set the tab title to this revision
                    tabRevision2.Text = string.Format("Revision: {0}", e.Item.Text);
                    // Switch to the second tab
                    this.tabControlRevisions.SelectedTab = tabRevision2;
                    pnSolidSx2.OpenDataset(this.project.projectPath, e.Item.Text);
                    SetSolidSxMenu(true);
                }
                
                // Auto expand works across both panels, so the checkbox becomes available only
                // once both titles name a revision.
                if (this.tabRevision1.Text != "No revision selected" && this.tabRevision2.Text != "No revision selected")
                {
                    this.cbAutoExpandNodes.Enabled = true;
                }
            }
            else
            {
                // The revision is found by rebuilding its tab title. If the first tab doesn't
                // match, the second tab is assumed to hold it.
                if (tabRevision1.Text.Equals(string.Format("Revision: {0}", e.Item.Text)))
                {
                    tabRevision1.Text = "No revision selected";
                    // Close circle
                    pnSolidSx1.CloseDataset();

                    if (tabRevision2.Text != "No revision selected")
                    {
                        // Selecting the remaining tab moves pnlSolidSXCurrent to it through
                        // tabControlRevisions_SelectedIndexChanged.
                        tabControlRevisions.SelectedTab = tabRevision2;
                    }
                    else
                    {
                        // Reset menu
                        SetSolidSxMenu(false);
                    }
                }
                else
                {
                    tabRevision2.Text = "No revision selected";
                    pnSolidSx2.CloseDataset();
                    tabControlRevisions.SelectedTab = tabRevision1;

                    if (tabRevision1.Text == "No revision selected")
                    {
                        // Reset menu
                        SetSolidSxMenu(false);
                    }
                }

                // Any uncheck turns auto expand off and disables it. Clearing Checked raises
                // cbAutoExpandNodes_CheckStateChanged, which unhooks the click detector.
                this.cbAutoExpandNodes.Enabled = false;
                this.cbAutoExpandNodes.Checked = false;
            }
        }

        /// <summary>
        /// One of the tabs is clicked
        /// </summary>
        private void tabControlRevisions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Change the current SolidSX
            this.pnlSolidSXCurrent = (this.tabControlRevisions.SelectedTab == this.tabRevision1 ? this.pnSolidSx1 : this.pnSolidSx2);

            // Set the menus
            SetSolidSxMenu(this.tabControlRevisions.SelectedTab.Text != "No revision selected");
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CloseProject();
        }

        /// <summary>
        /// Called when the user has changed the selected node
        /// </summary>
        /// <param name="nodeId">Contains the id of the selected node</param>
        /// <param name="sender">This is the SolidSX object that triggered the selection change</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void NodeSelectionChanged(long nodeId, SolidSxPanel sender)
        {
            // Set the selected node id
            this.nodeIdSelected = nodeId;
            // The node id has been received
            this.nodeIdReceived = true;

            // Notify all waiting threads
            lock (locker)
            {
                // Both panels' NodeSelectionChanged events point here, and sender is not used. The
                // pulse wakes a SolidSXDoubleClicked call that is waiting on locker. If none is
                // waiting, the pulse is lost, but nodeIdReceived stays true, so the next double
                // click skips the wait.
                Monitor.Pulse(locker);
            }
        }

        /// <summary>
        /// Checking the box asks for confirmation, then hooks a new click detector and collapses
        /// both panels. Declining clears the box, which raises this handler again and takes the
        /// unhook branch. Unchecking unhooks the current detector.
        /// </summary>
        private void cbAutoExpandNodes_CheckStateChanged(object sender, EventArgs e)
        {
            // Check if the user has activated the auto expand nodes
            if (this.cbAutoExpandNodes.Checked)
            {
                // Confirmation, because this action will collapse both graphs
                QuestionForm question = new QuestionForm(
                    "Are you sure?",
                    "Before \"Auto expand nodes\" can be activated,\n both circles will be collapsed. Are you sure?");

                if (question.ShowDialog(this) == DialogResult.OK)
                {
                    // The detector is given the form's window handle and the first tab page. Its
                    // SolidSXDoubleClicked event drives the SolidSXDoubleClicked method above.
                    this.mainFormMouseClickDetector = new MainFormMouseClickDetector(
                        this.Handle,
                        tabRevision1);
                    this.mainFormMouseClickDetector.SolidSXDoubleClicked +=
                        SolidSXDoubleClicked;

                    // Prepare both graphs for this action by collapsing them
                    this.pnSolidSx1.CollapseToMain();
                    this.pnSolidSx2.CollapseToMain();

                    LogMessage("Auto expand nodes activated.");
                }
                else
                {
                    this.cbAutoExpandNodes.Checked = false;
                }
            }
            else if (this.mainFormMouseClickDetector != null)
            {
                // The field keeps the unhooked detector, and activating auto expand again replaces
                // it with a new one.
                this.mainFormMouseClickDetector.UnHook();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (this.mainFormMouseClickDetector != null))
            {
                // This runs whenever a detector was ever created, whether or not auto expand is
                // still checked.
                this.mainFormMouseClickDetector.UnHook();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromLocalRepositoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromSVNRepositoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.screenshotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.normalToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.largeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toBMPFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.normalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detailedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.pbProgressBar = new System.Windows.Forms.ProgressBar();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.listRevisions = new System.Windows.Forms.ListView();
            this.clmRevision = new System.Windows.Forms.ColumnHeader();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.pnSpace = new System.Windows.Forms.Panel();
            this.cbAutoExpandNodes = new System.Windows.Forms.CheckBox();
            this.tabControlRevisions = new System.Windows.Forms.TabControl();
            this.tabRevision1 = new System.Windows.Forms.TabPage();
            this.pnSolidSx1 = new DependencyAnalyzer.SolidSX.SolidSxPanel();
            this.tabRevision2 = new System.Windows.Forms.TabPage();
            this.pnSolidSx2 = new DependencyAnalyzer.SolidSX.SolidSxPanel();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.menuMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            this.pnSpace.SuspendLayout();
            this.tabControlRevisions.SuspendLayout();
            this.tabRevision1.SuspendLayout();
            this.tabRevision2.SuspendLayout();
            this.SuspendLayout();
            // 
            // folderBrowserDialog
            // 
            this.folderBrowserDialog.Description = "Please select the root folder of the source code you wish to analyse";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.loadToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fromLocalRepositoryToolStripMenuItem,
            this.fromSVNRepositoryToolStripMenuItem});
            this.newToolStripMenuItem.Image = Resources.New;
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.newToolStripMenuItem.Text = "New project";
            // 
            // fromLocalRepositoryToolStripMenuItem
            // 
            this.fromLocalRepositoryToolStripMenuItem.Image = Resources.HardDisk;
            this.fromLocalRepositoryToolStripMenuItem.Name = "fromLocalRepositoryToolStripMenuItem";
            this.fromLocalRepositoryToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.fromLocalRepositoryToolStripMenuItem.Text = "From local folder";
            this.fromLocalRepositoryToolStripMenuItem.Click += new System.EventHandler(this.fromLocalRepositoryToolStripMenuItem_Click);
            // 
            // fromSVNRepositoryToolStripMenuItem
            // 
            this.fromSVNRepositoryToolStripMenuItem.Image = Resources.Load;
            this.fromSVNRepositoryToolStripMenuItem.Name = "fromSVNRepositoryToolStripMenuItem";
            this.fromSVNRepositoryToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.fromSVNRepositoryToolStripMenuItem.Text = "From SVN repository";
            this.fromSVNRepositoryToolStripMenuItem.Click += new System.EventHandler(this.fromSVNRepositoryToolStripMenuItem_Click);
            // 
            // loadToolStripMenuItem
            // 
            this.loadToolStripMenuItem.Image = Resources.Folder;
            this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
            this.loadToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.loadToolStripMenuItem.Text = "Load";
            this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Enabled = false;
            this.closeToolStripMenuItem.Image = Resources.Close;
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.closeToolStripMenuItem.Text = "Close project";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = Resources.Exit;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem1});
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.aboutToolStripMenuItem.Text = "Help";
            // 
            // aboutToolStripMenuItem1
            // 
            this.aboutToolStripMenuItem1.Image = Resources.About;
            this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            this.aboutToolStripMenuItem1.Size = new System.Drawing.Size(107, 22);
            this.aboutToolStripMenuItem1.Text = "About";
            this.aboutToolStripMenuItem1.Click += new System.EventHandler(this.aboutToolStripMenuItem1_Click);
            // 
            // menuMain
            // 
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.screenshotToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.menuMain.Location = new System.Drawing.Point(0, 0);
            this.menuMain.Name = "menuMain";
            this.menuMain.Size = new System.Drawing.Size(664, 24);
            this.menuMain.TabIndex = 0;
            this.menuMain.Text = "menuMain";
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileTreeToolStripMenuItem,
            this.toolbarToolStripMenuItem});
            this.viewToolStripMenuItem.Enabled = false;
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // fileTreeToolStripMenuItem
            // 
            this.fileTreeToolStripMenuItem.Image = Resources.List;
            this.fileTreeToolStripMenuItem.Name = "fileTreeToolStripMenuItem";
            this.fileTreeToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.fileTreeToolStripMenuItem.Text = "FileTree";
            this.fileTreeToolStripMenuItem.Click += new System.EventHandler(this.fileTreeToolStripMenuItem_Click);
            // 
            // toolbarToolStripMenuItem
            // 
            this.toolbarToolStripMenuItem.Image = Resources.Toolbox;
            this.toolbarToolStripMenuItem.Name = "toolbarToolStripMenuItem";
            this.toolbarToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.toolbarToolStripMenuItem.Text = "Toolbar";
            this.toolbarToolStripMenuItem.Click += new System.EventHandler(this.toolbarToolStripMenuItem_Click);
            // 
            // screenshotToolStripMenuItem
            // 
            this.screenshotToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toClipboardToolStripMenuItem,
            this.toBMPFileToolStripMenuItem});
            this.screenshotToolStripMenuItem.Enabled = false;
            this.screenshotToolStripMenuItem.Name = "screenshotToolStripMenuItem";
            this.screenshotToolStripMenuItem.Size = new System.Drawing.Size(77, 20);
            this.screenshotToolStripMenuItem.Text = "Screenshot";
            // 
            // toClipboardToolStripMenuItem
            // 
            this.toClipboardToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.normalToolStripMenuItem1,
            this.largeToolStripMenuItem});
            this.toClipboardToolStripMenuItem.Image = Resources.Clipboard;
            this.toClipboardToolStripMenuItem.Name = "toClipboardToolStripMenuItem";
            this.toClipboardToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.toClipboardToolStripMenuItem.Text = "To clipboard";
            // 
            // normalToolStripMenuItem1
            // 
            this.normalToolStripMenuItem1.Image = Resources.Normal;
            this.normalToolStripMenuItem1.Name = "normalToolStripMenuItem1";
            this.normalToolStripMenuItem1.Size = new System.Drawing.Size(114, 22);
            this.normalToolStripMenuItem1.Text = "Normal";
            this.normalToolStripMenuItem1.Click += new System.EventHandler(this.normalToolStripMenuItem1_Click);
            // 
            // largeToolStripMenuItem
            // 
            this.largeToolStripMenuItem.Enabled = false;
            this.largeToolStripMenuItem.Image = Resources.Large;
            this.largeToolStripMenuItem.Name = "largeToolStripMenuItem";
            this.largeToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.largeToolStripMenuItem.Text = "Large";
            this.largeToolStripMenuItem.Click += new System.EventHandler(this.largeToolStripMenuItem_Click);
            // 
            // toBMPFileToolStripMenuItem
            // 
            this.toBMPFileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.normalToolStripMenuItem,
            this.detailedToolStripMenuItem});
            this.toBMPFileToolStripMenuItem.Image = Resources.BMPfile;
            this.toBMPFileToolStripMenuItem.Name = "toBMPFileToolStripMenuItem";
            this.toBMPFileToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.toBMPFileToolStripMenuItem.Text = "To BMP file";
            // 
            // normalToolStripMenuItem
            // 
            this.normalToolStripMenuItem.Image = Resources.Normal;
            this.normalToolStripMenuItem.Name = "normalToolStripMenuItem";
            this.normalToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.normalToolStripMenuItem.Text = "Normal";
            this.normalToolStripMenuItem.Click += new System.EventHandler(this.normalToolStripMenuItem_Click);
            // 
            // detailedToolStripMenuItem
            // 
            this.detailedToolStripMenuItem.Enabled = false;
            this.detailedToolStripMenuItem.Image = Resources.Large;
            this.detailedToolStripMenuItem.Name = "detailedToolStripMenuItem";
            this.detailedToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.detailedToolStripMenuItem.Text = "Large";
            this.detailedToolStripMenuItem.Click += new System.EventHandler(this.detailedToolStripMenuItem_Click);
            // 
            // txtLog
            // 
            this.txtLog.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.txtLog.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.txtLog.Location = new System.Drawing.Point(0, 407);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLog.Size = new System.Drawing.Size(664, 116);
            this.txtLog.TabIndex = 2;
            // 
            // pbProgressBar
            // 
            this.pbProgressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pbProgressBar.Location = new System.Drawing.Point(0, 523);
            this.pbProgressBar.Name = "pbProgressBar";
            this.pbProgressBar.Size = new System.Drawing.Size(664, 18);
            this.pbProgressBar.TabIndex = 3;
            // 
            // scMain
            // 
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.scMain.IsSplitterFixed = true;
            this.scMain.Location = new System.Drawing.Point(0, 24);
            this.scMain.Name = "scMain";
            // 
            // scMain.Panel1
            // 
            this.scMain.Panel1.BackColor = System.Drawing.SystemColors.MenuBar;
            this.scMain.Panel1.Controls.Add(this.listRevisions);
            this.scMain.Panel1.Controls.Add(this.btnAdd);
            this.scMain.Panel1.Controls.Add(this.btnRemove);
            this.scMain.Panel1.Controls.Add(this.pnSpace);
            // 
            // scMain.Panel2
            // 
            this.scMain.Panel2.Controls.Add(this.tabControlRevisions);
            this.scMain.Size = new System.Drawing.Size(664, 383);
            this.scMain.SplitterDistance = 150;
            this.scMain.SplitterWidth = 1;
            this.scMain.TabIndex = 4;
            // 
            // listRevisions
            // 
            this.listRevisions.CheckBoxes = true;
            this.listRevisions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmRevision});
            this.listRevisions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listRevisions.FullRowSelect = true;
            this.listRevisions.GridLines = true;
            this.listRevisions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listRevisions.Location = new System.Drawing.Point(0, 0);
            this.listRevisions.MultiSelect = false;
            this.listRevisions.Name = "listRevisions";
            this.listRevisions.Size = new System.Drawing.Size(150, 307);
            this.listRevisions.Sorting = System.Windows.Forms.SortOrder.Descending;
            this.listRevisions.TabIndex = 5;
            this.listRevisions.UseCompatibleStateImageBehavior = false;
            this.listRevisions.View = System.Windows.Forms.View.Details;
            this.listRevisions.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listRevisions_ItemCheck);
            this.listRevisions.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listRevisions_ItemChecked);
            // 
            // clmRevision
            // 
            this.clmRevision.Text = "Revision";
            this.clmRevision.Width = 145;
            // 
            // btnAdd
            // 
            this.btnAdd.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnAdd.Enabled = false;
            this.btnAdd.Location = new System.Drawing.Point(0, 307);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(150, 23);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Add revision";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnRemove.Enabled = false;
            this.btnRemove.Location = new System.Drawing.Point(0, 330);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(150, 23);
            this.btnRemove.TabIndex = 1;
            this.btnRemove.Text = "Remove revision";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // pnSpace
            // 
            this.pnSpace.Controls.Add(this.cbAutoExpandNodes);
            this.pnSpace.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnSpace.Location = new System.Drawing.Point(0, 353);
            this.pnSpace.Name = "pnSpace";
            this.pnSpace.Size = new System.Drawing.Size(150, 30);
            this.pnSpace.TabIndex = 4;
            // 
            // cbAutoExpandNodes
            // 
            this.cbAutoExpandNodes.AutoSize = true;
            this.cbAutoExpandNodes.Enabled = false;
            this.cbAutoExpandNodes.Location = new System.Drawing.Point(4, 6);
            this.cbAutoExpandNodes.Name = "cbAutoExpandNodes";
            this.cbAutoExpandNodes.Size = new System.Drawing.Size(148, 17);
            this.cbAutoExpandNodes.TabIndex = 0;
            this.cbAutoExpandNodes.Text = "Auto expand nodes (beta)";
            this.cbAutoExpandNodes.UseVisualStyleBackColor = true;
            this.cbAutoExpandNodes.CheckStateChanged += new System.EventHandler(this.cbAutoExpandNodes_CheckStateChanged);
            // 
            // tabControlRevisions
            // 
            this.tabControlRevisions.Controls.Add(this.tabRevision1);
            this.tabControlRevisions.Controls.Add(this.tabRevision2);
            this.tabControlRevisions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlRevisions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControlRevisions.Location = new System.Drawing.Point(0, 0);
            this.tabControlRevisions.Name = "tabControlRevisions";
            this.tabControlRevisions.SelectedIndex = 0;
            this.tabControlRevisions.Size = new System.Drawing.Size(513, 383);
            this.tabControlRevisions.TabIndex = 0;
            this.tabControlRevisions.SelectedIndexChanged += new System.EventHandler(this.tabControlRevisions_SelectedIndexChanged);
            // 
            // tabRevision1
            // 
            this.tabRevision1.BackColor = System.Drawing.Color.Transparent;
            this.tabRevision1.BackgroundImage = Resources.DependencyAnalyzer;
            this.tabRevision1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tabRevision1.Controls.Add(this.pnSolidSx1);
            this.tabRevision1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tabRevision1.Location = new System.Drawing.Point(4, 22);
            this.tabRevision1.Margin = new System.Windows.Forms.Padding(0);
            this.tabRevision1.Name = "tabRevision1";
            this.tabRevision1.Size = new System.Drawing.Size(505, 357);
            this.tabRevision1.TabIndex = 0;
            this.tabRevision1.Text = "No revision selected";
            // 
            // pnSolidSx1
            // 
            this.pnSolidSx1.AccessibleDescription = "";
            this.pnSolidSx1.AccessibleName = "";
            this.pnSolidSx1.BackColor = System.Drawing.Color.Transparent;
            this.pnSolidSx1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pnSolidSx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnSolidSx1.Location = new System.Drawing.Point(0, 0);
            this.pnSolidSx1.Margin = new System.Windows.Forms.Padding(0);
            this.pnSolidSx1.Name = "pnSolidSx1";
            this.pnSolidSx1.Size = new System.Drawing.Size(505, 357);
            this.pnSolidSx1.TabIndex = 0;
            this.pnSolidSx1.Visible = false;
            this.pnSolidSx1.NodeSelectionChanged += new DependencyAnalyzer.SolidSX.SolidSxPanel.NodeSelectionChangedDelegate(this.NodeSelectionChanged);
            // 
            // tabRevision2
            // 
            this.tabRevision2.BackgroundImage = Resources.DependencyAnalyzer;
            this.tabRevision2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tabRevision2.Controls.Add(this.pnSolidSx2);
            this.tabRevision2.Location = new System.Drawing.Point(4, 22);
            this.tabRevision2.Margin = new System.Windows.Forms.Padding(0);
            this.tabRevision2.Name = "tabRevision2";
            this.tabRevision2.Size = new System.Drawing.Size(505, 357);
            this.tabRevision2.TabIndex = 1;
            this.tabRevision2.Text = "No revision selected";
            this.tabRevision2.UseVisualStyleBackColor = true;
            // 
            // pnSolidSx2
            // 
            this.pnSolidSx2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnSolidSx2.Location = new System.Drawing.Point(0, 0);
            this.pnSolidSx2.Margin = new System.Windows.Forms.Padding(0);
            this.pnSolidSx2.Name = "pnSolidSx2";
            this.pnSolidSx2.Size = new System.Drawing.Size(505, 357);
            this.pnSolidSx2.TabIndex = 0;
            this.pnSolidSx2.Visible = false;
            this.pnSolidSx2.NodeSelectionChanged += new DependencyAnalyzer.SolidSX.SolidSxPanel.NodeSelectionChangedDelegate(this.NodeSelectionChanged);
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "DA Projects (*.dap)|*.dap";
            this.openFileDialog.Title = "Open a project...";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(664, 541);
            this.Controls.Add(this.scMain);
            this.Controls.Add(this.txtLog);
            this.Controls.Add(this.pbProgressBar);
            this.Controls.Add(this.menuMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuMain;
            this.Name = "MainForm";
            this.Text = "Dependency Analyzer";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            this.pnSpace.ResumeLayout(false);
            this.pnSpace.PerformLayout();
            this.tabControlRevisions.ResumeLayout(false);
            this.tabRevision1.ResumeLayout(false);
            this.tabRevision2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// These are member variables used in this class
        /// </summary>
        private MainFormMouseClickDetector mainFormMouseClickDetector;
        /// <summary>
        /// The panel the View and Screenshot menus act on. It is set on load and on every tab
        /// change to the panel of the selected tab.
        /// </summary>
        private SolidSxPanel pnlSolidSXCurrent;
        /// <summary>
        /// Modules from the most recent analysis, written by ExtractDependencies on the worker
        /// thread.
        /// </summary>
        private List<Module> modules;
        /// <summary>
        /// The open project, or null. LoadProject loads a file only while it is null, and the
        /// new-project handlers set it before showing their dialogs.
        /// </summary>
        private ProjectInformation project;
        /// <summary>
        /// Set once a SolidSX executable path has been accepted in MainForm_Load.
        /// </summary>
        private bool solidSXloaded = false;
        /// <summary>
        /// Guard that makes nested calls of listRevisions_ItemCheck return at once.
        /// </summary>
        private bool isChecking = false;
        /// <summary>
        /// The node id handed from NodeSelectionChanged to SolidSXDoubleClicked.
        /// </summary>
        private long nodeIdSelected = 0;
        /// <summary>
        /// Marks nodeIdSelected as fresh. It is set on each selection change and cleared after each
        /// double click.
        /// </summary>
        private bool nodeIdReceived = false;
        /// <summary>
        /// Monitor object for the wait and pulse between those two methods, separate from the lock
        /// on this form taken by their Synchronized attribute.
        /// </summary>
        private Object locker = new Object();
        #region components definition
        /// <summary>
        /// This contains all components in this form
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// This is the dialog containing the open folder dialog
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem fromLocalRepositoryToolStripMenuItem;
        private ToolStripMenuItem fromSVNRepositoryToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripMenuItem loadToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem1;
        #endregion

        private MenuStrip menuMain;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem fileTreeToolStripMenuItem;
        private ToolStripMenuItem screenshotToolStripMenuItem;
        private TextBox txtLog;
        private ProgressBar pbProgressBar;
        private SplitContainer scMain;
        private Button btnRemove;
        private Button btnAdd;
        private Panel pnSpace;
        private ToolStripMenuItem toolbarToolStripMenuItem;
        private ToolStripMenuItem toClipboardToolStripMenuItem;
        private ToolStripMenuItem toBMPFileToolStripMenuItem;
        private ToolStripMenuItem normalToolStripMenuItem;
        /// <summary>
        /// Both Large screenshot items are disabled in the designer, and this file never enables
        /// them.
        /// </summary>
        private ToolStripMenuItem detailedToolStripMenuItem;
        private ToolStripMenuItem normalToolStripMenuItem1;
        private ToolStripMenuItem largeToolStripMenuItem;
        private OpenFileDialog openFileDialog;
        private ListView listRevisions;
        private ColumnHeader clmRevision;
        private TabControl tabControlRevisions;
        private TabPage tabRevision1;
        private SolidSxPanel pnSolidSx1;
        private TabPage tabRevision2;
        private SolidSxPanel pnSolidSx2;
        private CheckBox cbAutoExpandNodes;
        /// <summary>
        /// Delegate types used with BeginInvoke to re-post LoadProject, LogMessage and
        /// SetProgressBar onto the UI thread.
        /// </summary>
        protected delegate void LoadProjectDelegate(string filePath = null);
        protected delegate void LogMessageDelegate(string status);
        protected delegate void SetProgressDelegate(int percentage);
    }
}
