using System;
using System.IO;
using DependencyAnalyzer.Global;

namespace DependencyAnalyzer.Tests
{
    /// <summary>
    /// A temporary folder that is deleted with the test, with helpers to write C++ sources in it
    /// </summary>
    public sealed class TestFolder : IDisposable
    {
        public string Path { get; private set; }

        public TestFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "da-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Write(string relativePath, string text)
        {
            string file = System.IO.Path.Combine(Path, relativePath);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
            return file;
        }

        /// <summary>
        /// Three classes: Circle uses Shape (inheritance) and Point (by value); Shape uses Point by reference
        /// </summary>
        public void WriteShapes(string folder)
        {
            Write(folder + "/geo/point.h", "class Point {\npublic:\n  int x;\n  int y;\n  int sum();\n};\n");
            Write(folder + "/geo/point.cpp", "#include \"point.h\"\nint Point::sum() { return x + y; }\n");
            Write(folder + "/shapes/shape.h", "#include \"../geo/point.h\"\nclass Shape {\npublic:\n  Point* origin;\n  virtual int area();\n};\n");
            Write(folder + "/shapes/shape.cpp", "#include \"shape.h\"\nint Shape::area() { return 0; }\n");
            Write(folder + "/shapes/circle.h", "#include \"shape.h\"\nclass Circle : public Shape {\npublic:\n  Point centre;\n  int r;\n  int area();\n  int diameter();\n};\n");
            Write(folder + "/shapes/circle.cpp", "#include \"circle.h\"\nint Circle::area() { return 3 * r * r; }\nint Circle::diameter() { return 2 * r; }\n");
        }

        /// <summary>
        /// The shapes in the folder code, and the saved local project Shapes made of them
        /// </summary>
        public ProjectInformation WriteLocalShapesProject()
        {
            WriteShapes("code");
            ProjectInformation project = new ProjectInformation();
            project.projectName = "Shapes";
            project.projectPath = System.IO.Path.Combine(Path, "Shapes");
            project.local = true;
            project.localFolder = System.IO.Path.Combine(Path, "code");
            project.SaveProjectFile();
            return project;
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Path, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
