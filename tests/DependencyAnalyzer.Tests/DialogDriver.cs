using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace DependencyAnalyzer.Tests
{
    /// <summary>
    /// Shows a dialog modally, fills it in and clicks its buttons once it is shown, and answers the
    /// message boxes it opens, keeping their captions
    /// </summary>
    public sealed class DialogDriver
    {
        public List<string> MessageCaptions { get; private set; }
        private Form form;

        public DialogDriver(Form form)
        {
            this.form = form;
            MessageCaptions = new List<string>();
        }

        public void SetText(string controlName, string text)
        {
            form.Controls.Find(controlName, true)[0].Text = text;
        }

        public void Click(string buttonName)
        {
            ((Button)form.Controls.Find(buttonName, true)[0]).PerformClick();
        }

        /// <summary>
        /// Closes every open form but the given one, keeping their captions
        /// </summary>
        public static void CloseOthers(Form form, List<string> captions)
        {
            // Under Mono a form that Application.Exit closed while it loaded stays listed, disposed
            foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form && !f.IsDisposed).ToList())
            {
                captions.Add(open.Text);
                open.Close();
            }
        }

        /// <summary>
        /// Shows the dialog and runs the steps on it; a dialog that is still open after them is
        /// closed, which gives DialogResult.Cancel. What the steps throw is thrown again here.
        /// </summary>
        public DialogResult Run(Action steps)
        {
            ExceptionDispatchInfo failure = null;
            Timer messageCloser = new Timer();
            messageCloser.Interval = 50;
            messageCloser.Tick += (sender, e) => CloseOthers(form, MessageCaptions);
            form.Shown += (sender, e) =>
            {
                messageCloser.Start();
                try
                {
                    steps();
                }
                catch (Exception exception)
                {
                    failure = ExceptionDispatchInfo.Capture(exception);
                }
                messageCloser.Stop();
                if (form.DialogResult == DialogResult.None)
                {
                    form.Close();
                }
            };
            DialogResult result = form.ShowDialog();
            if (failure != null)
            {
                failure.Throw();
            }
            return result;
        }
    }
}
