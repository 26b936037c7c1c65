/*
 * Collects a Subversion repository URL and a revision and, on OK, runs the svn command-line client
 * to check that revision out into the working copy path given to the constructor. The dialog
 * closes with OK only when both fields are filled, the revision is not in the list passed in, and
 * svn exits with code 0. Otherwise it shows a message and stays open. After success the caller
 * reads the URL and revision back through getUri and getRevision.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DependencyAnalyzer.Forms
{
    /// <summary>
    /// Asks for a repository URL and a revision, and checks that revision out with Subversion's
    /// command-line client
    /// </summary>
    public class SvnSelectRevisionForm : Form
    {
        private string path;
        private List<string> revisions;

        /// <param name="path">The working copy the revision is checked out into</param>
        /// <param name="uri">The repository URL; when given it can't be changed</param>
        /// <param name="revisions">The revisions the project already has, or null</param>
        public SvnSelectRevisionForm(string path, string uri, List<string> revisions)
        {
            this.InitializeComponent();
            this.path = path;
            this.revisions = revisions;
            // A given uri is shown read-only, so the checkout uses that repository; null leaves
            // the box empty and editable.
            if (uri != null)
            {
                this.txtUri.Text = uri;
                this.txtUri.ReadOnly = true;
            }
        }

        public string getUri()
        {
            return this.txtUri.Text;
        }

        public string getRevision()
        {
            return this.txtRevision.Text;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.txtUri.Text.Length == 0 || this.txtRevision.Text.Length == 0)
            {
                MessageBox.Show("Please enter a repository URL and a revision.", "Revision incomplete!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // This is an exact string match, so "12" and "012" count as different revisions.
            if (this.revisions != null && this.revisions.Contains(this.txtRevision.Text))
            {
                MessageBox.Show("This revision is already part of the project.", "Revision exists!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // The checkout runs on the UI thread, so the dialog does not respond until svn
            // finishes.
            string error = Checkout();
            if (error != null)
            {
                MessageBox.Show(error, "Checkout failed!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Checks out (or updates to) the revision
        /// </summary>
        /// <returns>null on success, else svn's error output</returns>
        private string Checkout()
        {
            Process process = new Process();
            process.StartInfo.FileName = "svn";
            // Each value is wrapped in double quotes so that values with spaces stay one argument,
            // and --non-interactive makes svn fail instead of prompting, for example for
            // credentials. Example: revision 42, URL U and path p give checkout --non-interactive
            // -r "42" "U" followed by the quoted full path of p.
            process.StartInfo.Arguments = string.Format("checkout --non-interactive -r \"{0}\" \"{1}\" \"{2}\"", this.txtRevision.Text, this.txtUri.Text, Path.GetFullPath(this.path));
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.Start();
            // Both streams are read at once, so that neither fills up and blocks svn
            Task<string> output = process.StandardOutput.ReadToEndAsync();
            string error = process.StandardError.ReadToEnd();
            output.Wait();
            process.WaitForExit();
            // The exit code is read before Close, which releases the process's resources.
            int exitCode = process.ExitCode;
            process.Close();
            return exitCode == 0 ? null : error;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblUri = new System.Windows.Forms.Label();
            this.txtUri = new System.Windows.Forms.TextBox();
            this.lblRevision = new System.Windows.Forms.Label();
            this.txtRevision = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblUri
            // 
            this.lblUri.AutoSize = true;
            this.lblUri.Location = new System.Drawing.Point(12, 15);
            this.lblUri.Name = "lblUri";
            this.lblUri.Text = "Repository URL:";
            // 
            // txtUri
            // 
            this.txtUri.Location = new System.Drawing.Point(12, 35);
            this.txtUri.Name = "txtUri";
            this.txtUri.Size = new System.Drawing.Size(381, 20);
            this.txtUri.TabIndex = 0;
            // 
            // lblRevision
            // 
            this.lblRevision.AutoSize = true;
            this.lblRevision.Location = new System.Drawing.Point(12, 65);
            this.lblRevision.Name = "lblRevision";
            this.lblRevision.Text = "Revision:";
            // 
            // txtRevision
            // 
            this.txtRevision.Location = new System.Drawing.Point(12, 85);
            this.txtRevision.Name = "txtRevision";
            this.txtRevision.Size = new System.Drawing.Size(100, 20);
            this.txtRevision.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(237, 120);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(318, 120);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // SvnSelectRevisionForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(405, 155);
            this.Controls.Add(this.lblUri);
            this.Controls.Add(this.txtUri);
            this.Controls.Add(this.lblRevision);
            this.Controls.Add(this.txtRevision);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SvnSelectRevisionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select revision";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label lblUri;
        private TextBox txtUri;
        private Label lblRevision;
        private TextBox txtRevision;
        private Button btnOK;
        private Button btnCancel;
    }
}
