/*
 * Runs the whole local analysis chain on the small three-class project that TestFolder writes, and
 * checks what each stage leaves behind: the progress messages, the SQL script, the nodes, edges
 * and hierarchy in the SQLite database, and the node tree read back from its serialized file.
 * Query and Describe turn rows and trees into strings, so one assertion can compare a whole
 * result. The second test expects deserializing a file that holds another object type to throw
 * SerializationException.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using DependencyAnalyzer.CCCC;
using DependencyAnalyzer.Global;
using DependencyAnalyzer.SolidSX;
using DependencyAnalyzer.SolidSX.SQLiteGenerator;
using Mono.Data.Sqlite;
using Xunit;

namespace DependencyAnalyzer.Tests
{
    public class LocalAnalysisTests
    {
        /// <summary>
        /// Runs the analysis of a project as MainForm.ExtractDependencies does: cccc through
        /// Interface, the parser, the dataset and the serialized tree
        /// </summary>
        public static Node Analyse(ProjectInformation project, string sourcePath, string name, List<string> messages)
        {
            Interface.ProgressEventHandler progress = (message, percentage) =>
            {
                // The lock keeps the shared list whole if progress is raised from more than one
                // thread.
                lock (messages)
                {
                    // An update without a message is recorded as its percentage, which is how "50"
                    // turns up in the list checked below.
                    messages.Add(message ?? percentage.ToString());
                }
            };
            // Reports left by an earlier run would otherwise be read in with the new ones, because
            // every .xml file in that folder is parsed.
            if (Directory.Exists(project.projectPath + "\\.cccc"))
            {
                Directory.Delete(project.projectPath + "\\.cccc", true);
            }
            // Only C and C++ sources and headers are handed to cccc, chosen by the
            // semicolon-separated patterns.
            string[] files = ReadDirectory.readDir(sourcePath, "*.cpp;*.cc;*.c;*.h");
            Interface analyzerInterface = new Interface(project.projectPath, files);
            analyzerInterface.ProgressUpdated += progress;
            analyzerInterface.CalculateDependencies();

            Parser xmlParser = new Parser();
            xmlParser.ProgressUpdated += (message, percentage) => progress(message, percentage);
            xmlParser.ParseFiles(ReadDirectory.readDir(project.projectPath + "\\.cccc", "*.xml"));

            string bin = project.projectPath + "\\dependencies\\" + name + ".bin";
            // The .sql and .db paths are given relative to the project path, which is passed on
            // its own. The generated tree is serialized and then read back, so the test checks
            // what a later load of the file would see.
            ModuleSerializer.Serialize(bin, new SQLiteDataset(xmlParser.Modules, "dependencies\\" + name + ".sql", "dependencies\\" + name + ".db", project.projectPath).Generate());
            return (Node)ModuleSerializer.DeSerialize(bin);
        }

        public static List<string> Query(string dbFile, string sql)
        {
            List<string> rows = new List<string>();
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + dbFile))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(sql, connection))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Each row becomes its column values joined by spaces: name Circle, type
                        // Module and methods 2 give "Circle Module 2".
                        rows.Add(string.Join(" ", Enumerable.Range(0, reader.FieldCount).Select(i => reader.GetValue(i).ToString())));
                    }
                }
            }
            // Sorting makes the comparison independent of the order in which SQLite returns the
            // rows.
            rows.Sort();
            return rows;
        }

        public static string Describe(Node node)
        {
            // Writes id:name(children) recursively, so a leaf prints as, for example, 7:Circle().
            return node.ID + ":" + node.Name + "(" + string.Join(",", node.Children.Select(Describe)) + ")";
        }

        [Fact]
        public void NewLocalProjectWritesTheDatasetOfTheFolder()
        {
            using (TestFolder folder = new TestFolder())
            {
                ProjectInformation project = folder.WriteLocalShapesProject();

                List<string> messages = new List<string>();
                Node tree = Analyse(project, project.localFolder, "Local", messages);

                string dependencies = Path.Combine(project.projectPath, "dependencies");
                Assert.True(File.Exists(Path.Combine(project.projectPath, "Shapes.dap")));
                Assert.Contains("CREATE TABLE edges", File.ReadAllText(Path.Combine(dependencies, "Local.sql")));
                Assert.Equal("Extracting Dependencies...", messages.First());
                Assert.Equal("Processing complete!", messages.Last());
                Assert.Contains("Dependency extraction complete!", messages);
                Assert.Contains("50", messages);

                string db = Path.Combine(dependencies, "Local.db");
                Assert.Equal(new[] { "Circle Module 2", "Point Module 1", "Shape Module 1" },
                    Query(db, "SELECT name, type, methods FROM nodes WHERE type = 'Module'"));
                Assert.Equal(new[] { "Circle Point has by value", "Circle Shape inheritance", "Shape Point has by reference" },
                    Query(db, "SELECT c.name, s.name, e.type FROM edges e JOIN nodes c ON c.nid = e.fromnid JOIN nodes s ON s.nid = e.tonid"));
                // External gets id 4 before the folders inside Internal, which are numbered from
                // 5. External has no children in this project.
                Assert.Equal(
                    "1:root(2:Shapes(3:Internal(5:shapes(6:circle.h(7:Circle()),11:shape.h(12:Shape())),8:geo(9:point.h(10:Point()))),4:External()))",
                    Describe(tree));
                // There are eleven hierarchy rows, one for each of the twelve nodes in the tree
                // except the root.
                Assert.Equal(11, Query(db, "SELECT nid, parentnid FROM hierarchy").Count);
            }
        }

        [Fact]
        public void ADependencyFileHoldingAnythingButANodeTreeIsRefused()
        {
            using (TestFolder folder = new TestFolder())
            {
                string bin = Path.Combine(folder.Path, "Local.bin");
                // A plain list of strings serializes without trouble, so the refusal can only come
                // from DeSerialize checking for a Node tree.
                ModuleSerializer.Serialize(bin, new List<string> { "Shapes" });
                Assert.Throws<SerializationException>(() => ModuleSerializer.DeSerialize(bin));
            }
        }
    }
}
