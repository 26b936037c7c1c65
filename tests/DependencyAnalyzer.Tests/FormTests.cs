/*
 * Drives two dialogs through DialogDriver. Each test first runs a dialog with only the OK click,
 * which must end in Cancel with one message box caption recorded. It then runs the dialog again
 * filled in, which must end in OK with the entered value handed on.
 */
using System.Windows.Forms;
using DependencyAnalyzer.Forms;
using DependencyAnalyzer.Global;
using Xunit;

namespace DependencyAnalyzer.Tests
{
    public class FormTests
    {
        [Fact]
        public void SolidSxPathFormRefusesAnEmptyPathAndGivesTheChosenOne()
        {
            SolidSxPathForm form = new SolidSxPathForm();
            DialogDriver driver = new DialogDriver(form);
            // Clicking OK with no path shows a message box and leaves the dialog open, so Run
            // closes it and gets Cancel. The caption is the one the driver's timer recorded as it
            // closed that box.
            Assert.Equal(DialogResult.Cancel, driver.Run(() => driver.Click("btnOK")));
            Assert.Equal(new[] { "No path selected!" }, driver.MessageCaptions);

            form = new SolidSxPathForm();
            driver = new DialogDriver(form);
            Assert.Equal(DialogResult.OK, driver.Run(() =>
            {
                driver.SetText("txtPath", "/opt/SolidSX/SolidSX.exe");
                driver.Click("btnOK");
            }));
            Assert.Empty(driver.MessageCaptions);
            // GetFilePath returns the text box's content once the dialog has closed with OK.
            Assert.Equal("/opt/SolidSX/SolidSX.exe", form.GetFilePath());
        }

        [Fact]
        public void CreateProjectFormNamesTheProjectOrRefusesWithoutAFolder()
        {
            ProjectInformation project = new ProjectInformation();
            DialogDriver driver = new DialogDriver(new CreateProjectForm(project));
            Assert.Equal(DialogResult.Cancel, driver.Run(() =>
            {
                driver.SetText("txtName", "Shapes");
                driver.Click("btnOK");
            }));
            Assert.Equal(new[] { "Project incomplete!" }, driver.MessageCaptions);
            // A refused dialog writes nothing into the project, so projectName stays null.
            Assert.Null(project.projectName);

            driver = new DialogDriver(new CreateProjectForm(project));
            Assert.Equal(DialogResult.OK, driver.Run(() =>
            {
                driver.SetText("txtName", "Shapes");
                driver.SetText("txtFolder", "/tmp/projects");
                driver.Click("btnOK");
            }));
            Assert.Equal("Shapes", project.projectName);
            // The project path is the chosen folder with the project name appended.
            Assert.Equal("/tmp/projects/Shapes", project.projectPath);
        }
    }
}
