using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using DependencyAnalyzer.Forms;
using Xunit;

namespace DependencyAnalyzer.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Runs the main window as Program.Main does, on a thread of its own, since Application.Exit
        /// ends that thread's message loop. At the SolidSX dialog an empty OK is refused, then Cancel
        /// closes the program.
        /// </summary>
        [Fact]
        public void TheMainWindowOpensWithTheSolidSxDialogAndCancelClosesIt()
        {
            List<string> messageCaptions = new List<string>();
            MainForm main = null;
            ExceptionDispatchInfo failure = null;
            Thread thread = new Thread(() =>
            {
                int clicks = 0;
                System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer();
                answerer.Interval = 50;
                answerer.Tick += (sender, e) =>
                {
                    List<Form> open = Application.OpenForms.Cast<Form>().ToList();
                    List<Form> messages = open.Where(f => !(f is MainForm) && !(f is SolidSxPathForm)).ToList();
                    foreach (Form message in messages)
                    {
                        messageCaptions.Add(message.Text);
                        message.Close();
                    }
                    SolidSxPathForm dialog = open.OfType<SolidSxPathForm>().FirstOrDefault();
                    // OK first, then Cancel once the refusal of the empty path has been seen
                    if (messages.Count == 0 && dialog != null && clicks < 2 && clicks == messageCaptions.Count)
                    {
                        clicks++;
                        // Clicked from the message loop: the timer does not tick while its handler runs
                        Button button = (Button)dialog.Controls.Find(clicks == 1 ? "btnOK" : "btnCancel", true)[0];
                        dialog.BeginInvoke(new Action(button.PerformClick));
                    }
                };
                try
                {
                    main = new MainForm();
                    answerer.Start();
                    Application.Run(main);
                }
                catch (Exception exception)
                {
                    failure = ExceptionDispatchInfo.Capture(exception);
                }
                answerer.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "the program did not close");
            if (failure != null)
            {
                failure.Throw();
            }
            Assert.Equal("Dependency Analyzer", main.Text);
            Assert.Equal(new[] { "No path selected!", "SolidSX not selected!" }, messageCaptions);
            Assert.True(main.IsDisposed);
        }
    }
}
