using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace DependencyAnalyzer.CCCC
{
    /// <summary>
    /// Runs cccc.exe over a list of files and reports progress, first per file named on standard
    /// error, then from the percentages printed while reports are written.
    /// </summary>
    public class Interface
    {
        /// <summary>
        /// The trailing "-" goes with the file names that are written to standard input, one per
        /// line.
        /// </summary>
        private const string ARGUMENTS = " --lang=\"c++\" --report_mask=PS -";
        Process process = new Process();

        private int currentFile;
        private int previous_percentage;
        private string projectPath;
        private string[] files;

        public delegate void ProgressEventHandler(string message, int percentage);
        public event ProgressEventHandler ProgressUpdated;

        #region Constructors

        public Interface(string projectPath, string[] files)
        {
            this.projectPath = projectPath;
            this.files = files;
        }

        #endregion

        public void CalculateDependencies()
        {
            if (ProgressUpdated != null)
            {
                // Let the main form know that dependency calculation has started
                ProgressUpdated("Extracting Dependencies...", 0);
            }

            // Start a process (cccc.exe)
            StartProcess(process);

            // Add the files to the process
            AddFiles(process, files);

            // Close the addfiles stream, the rest is reports
            process.StandardInput.Close();

            // Wait for the process to exit
            process.WaitForExit();
            process.Close();

            // The untimed WaitForExit above also waits for the asynchronous error-output handlers,
            // so this completion event follows all of their calls.
            if (ProgressUpdated != null)
            {
                ProgressUpdated("Dependency extraction complete!",100);
            }
        }

        #region Private methods

        private void StartProcess(Process process)
        {
            // Create new process for cccc.exe
            process.StartInfo.FileName = string.Format("{0}\\{1}", Application.StartupPath, "cccc.exe");
            process.StartInfo.WorkingDirectory = projectPath;
            process.StartInfo.Arguments = ARGUMENTS;
            process.StartInfo.RedirectStandardInput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;

            // The handler runs on a thread-pool thread, so ProgressUpdated subscribers are called
            // off the UI thread. It is attached only if someone subscribed before the start.
            if (ProgressUpdated != null)
            {
                // Give the process an event handler to monitor the output
                process.ErrorDataReceived += new DataReceivedEventHandler(ErrorOutputReceived);
            }

            process.Start();
            if (ProgressUpdated != null)
            {
                // BeginErrorReadLine is only valid after Start.
                process.BeginErrorReadLine();
            }
        }

        private void AddFiles(Process process, string[] files)
        {
            foreach (string file in files)
            {
                process.StandardInput.WriteLine(file);
            }
        }

        private void ErrorOutputReceived(object sender, DataReceivedEventArgs e)
        {
            // Exit if e.Data is null
            if (e.Data == null)
            {
                return;
            }

            if (currentFile < files.Length)
            {
                // Lets pass the message
                InformDependencyProgress(e.Data);
            }
            else if (currentFile >= files.Length)
            {
                // previous_percentage is 100 right after the last file is matched, so the report
                // phase is announced once and the value is reset. With an empty file list it stays
                // 0 and there is no announcement.
                if (previous_percentage == 100)
                {
                    // Say that reports are being performed
                    this.ProgressUpdated("Generating reports...", 100);
                    previous_percentage = 0;
                }

                // Dependencies have been generated, reports are being performed
                InformReportsProgress(e.Data);
            }
        }

        /// <summary>
        /// Files are matched in the order they were written: a line counts only if it contains the
        /// next expected name.
        /// </summary>
        private void InformDependencyProgress(string data)
        {
            // Inform the progress
            if (data.Contains(files[currentFile]))
            {
                // Increment the currentFile counter
                currentFile++;

                // Calculate the percentage of completion
                int percentage = (int)(((double)currentFile / files.Length) * 100);

                // The integer percentage is truncated, e.g. 3 of 8 files gives 37. Repeated values
                // are not reported.
                if (previous_percentage != percentage)
                {
                    previous_percentage = percentage;
                    this.ProgressUpdated(null, percentage);
                }
            }
        } // InformDependencyProgress(string data)

        private void InformReportsProgress(string data)
        {
            // The text before the first '%' is the value, e.g. "42% done" gives 42.
            int percent_pos = data.IndexOf('%');
            if (percent_pos != -1) // if we found a percent sign
            {
                // Get the string before the percent sign, which is the current value
                string currentString = data.Substring(0, percent_pos);

                // Parse the string to an int
                int percentage = Int32.Parse(currentString);

                this.ProgressUpdated(null, percentage);
            }
        }

        #endregion
    }
}
