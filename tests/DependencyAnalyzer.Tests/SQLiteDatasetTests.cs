/*
 * Builds small module graphs by hand with made-up source paths, turns them into SQLite dependency
 * datasets, and checks three things: the returned node tree, the rows written to the database, and
 * the lookups between node ids and name paths. Module numbers each module by its place in the
 * shared list, and Link records each reference on both ends, so every module and link exists
 * before Generate reads the list. Each Generate call writes into a dependencies folder under the
 * project path, with files named after the given revision.
 */
using System.Collections.Generic;
using System.IO;
using DependencyAnalyzer.Dependency;
using DependencyAnalyzer.SolidSX;
using DependencyAnalyzer.SolidSX.SQLiteGenerator;
using Xunit;

namespace DependencyAnalyzer.Tests
{
    public class SQLiteDatasetTests
    {
        private static Module Module(List<Module> modules, string name, string sourceFile, int methods)
        {
            // Module ids start at 1 and follow list order, so the third module added gets 3. These
            // are module numbers, not the node ids that the dataset assigns later.
            Module module = new Module(modules.Count + 1, name, sourceFile);
            for (int i = 0; i < methods; i++)
            {
                // The method count shows up in the methods column of the nodes table, so 3 for
                // Circle gives the row 7 Module 3.
                module.Methods.Add(new Method("m" + i + "()"));
            }
            modules.Add(module);
            return module;
        }

        private static void Link(Module client, Module supplier, string type)
        {
            // The reference is reachable from the client's suppliers and from the supplier's
            // clients, and its type string becomes the edge type.
            Reference reference = new Reference(supplier.Name, type, client.SourceFile, 1);
            reference.Client = client;
            reference.Supplier = supplier;
            supplier.Clients.Add(reference);
            client.Suppliers.Add(reference);
        }

        private static Node Generate(string projectPath, string name, List<Module> modules)
        {
            // The dataset gets paths relative to the project under dependencies, so that folder is
            // made beforehand.
            Directory.CreateDirectory(Path.Combine(projectPath, "dependencies"));
            return new SQLiteDataset(modules, "dependencies\\" + name + ".sql", "dependencies\\" + name + ".db", projectPath).Generate();
        }

        [Fact]
        public void GenerateLaysOutFoldersBelowTheSharedOneAndOtherModulesUnderExternal()
        {
            using (TestFolder folder = new TestFolder())
            {
                List<Module> modules = new List<Module>();
                // The three internal files share /work/app/src, and that prefix is dropped: shapes
                // becomes a folder under Internal, and log.h sits directly in Internal. string has
                // no source file, so it goes under External.
                Module circle = Module(modules, "Circle", "/work/app/src/shapes/circle.h", 3);
                Module shape = Module(modules, "Shape", "/work/app/src/shapes/shape.h", 1);
                Module log = Module(modules, "Log", "/work/app/src/log.h", 2);
                Module text = Module(modules, "string", "", 0);
                Link(circle, shape, "inheritance");
                Link(circle, log, "uses");
                Link(shape, text, "has by value");
                string project = Path.Combine(folder.Path, "Demo");

                Node root = Generate(project, "7", modules);

                // Ids run root 1, project 2, Internal 3 and External 4, then depth first through
                // Internal's files in module order (5 to 11), with External's modules last (12).
                Assert.Equal(
                    "1:root(2:Demo(3:Internal(5:shapes(6:circle.h(7:Circle()),8:shape.h(9:Shape())),10:log.h(11:Log())),4:External(12:string())))",
                    LocalAnalysisTests.Describe(root));
                Assert.Equal(Node.NodeType.External, root.Children[0].Children[1].Type);
                string db = Path.Combine(project, "dependencies", "7.db");
                Assert.Equal(new[] { "11 Module 2", "12 Module 0", "5 Directory 0", "6 SourceFile 0", "7 Module 3" },
                    LocalAnalysisTests.Query(db, "SELECT nid, type, methods FROM nodes WHERE nid IN (5, 6, 7, 11, 12)"));
                // Each edge runs from the client's class node to the supplier's, numbered in link
                // order, for example Circle 7 to Shape 9.
                Assert.Equal(new[] { "1 7 9 inheritance", "2 7 11 uses", "3 9 12 has by value" },
                    LocalAnalysisTests.Query(db, "SELECT eid, fromnid, tonid, type FROM edges"));
                // log.h (10) hangs directly on Internal (3), with no folder node for the shared
                // prefix.
                Assert.Contains("10 3", LocalAnalysisTests.Query(db, "SELECT nid, parentnid FROM hierarchy"));
            }
        }

        [Fact]
        public void NodesOfOneRevisionAreFoundInAnotherByTheirPath()
        {
            using (TestFolder folder = new TestFolder())
            {
                string project = Path.Combine(folder.Path, "Demo");
                List<Module> first = new List<Module>();
                Module circle = Module(first, "Circle", "/p/source/shapes/circle.h", 1);
                // With every file in one folder, shapes itself is the shared folder, so circle.h
                // sits straight under Internal.
                Link(circle, Module(first, "Shape", "/p/source/shapes/shape.h", 1), "inheritance");
                List<Module> second = new List<Module>();
                Module square = Module(second, "Square", "/p/source/shapes/square.h", 1);
                Link(square, Module(second, "Shape", "/p/source/shapes/shape.h", 1), "inheritance");
                // In the second revision Square is added first, so its nodes take 5 and 6, and
                // Circle's take 9 and 10.
                Link(Module(second, "Circle", "/p/source/shapes/circle.h", 1), square, "uses");

                Node one = Generate(project, "1", first);
                Node two = Generate(project, "2", second);

                // What ExpandNodeById does to mirror a node in the other panel
                List<string> circlePath = one.GetFilePathById(6);
                // Node 6 of the first revision is Circle, and its path names each ancestor from
                // root down.
                Assert.Equal(new[] { "root", "Demo", "Internal", "circle.h", "Circle" }, circlePath);
                // The same path finds Circle at 10 in the second revision.
                Assert.Equal(10, two.GetIdByFilePath(circlePath));
                // Square's path has no match in the first revision, so the lookup gives -1.
                Assert.Equal(-1, one.GetIdByFilePath(two.GetFilePathById(6)));
                // The Internal node, id 3, yields null rather than a path.
                Assert.Null(one.GetFilePathById(3));
            }
        }
    }
}
