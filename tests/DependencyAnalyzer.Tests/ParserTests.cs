/*
 * Checks Parser against module reports built as strings in the rewritten layout: procedural detail
 * first, then the module's source file, then structural detail with its client list. One test
 * reads a single report field by field. The other parses a set of reports and checks how modules
 * are linked through shared Reference objects, that a module with no links is dropped and that the
 * summary cccc.xml is passed over.
 */
using System.Linq;
using System.Text;
using DependencyAnalyzer.CCCC;
using DependencyAnalyzer.Dependency;
using Xunit;

namespace DependencyAnalyzer.Tests
{
    public class ParserTests
    {
        /// <summary>
        /// A module report in the layout that the cccc stand-in writes. Each client is a name and
        /// its extents, each extent "description@file:line".
        /// </summary>
        private static string Report(string name, string sourceFile, string[] methods, params string[][] clients)
        {
            StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<!--Detailed report on module " + name + "-->\n<CCCC_Project>\n<procedural_detail>\n");
            foreach (string method in methods)
            {
                // Every member function gets the same fixed definition extent, so only its name
                // differs between methods.
                xml.Append("<member_function><name>" + method + "</name><extent><description>definition</description><source_reference file=\"x.cpp\" line=\"1\" /></extent></member_function>\n");
            }
            xml.Append("</procedural_detail>\n<source_file>" + sourceFile + "</source_file>\n<structural_detail>\n<module>\n<name>" + name + "</name>\n<client_module>\n");
            foreach (string[] client in clients)
            {
                // Client names and their extents are written flat, one after another inside a
                // single client_module element, so each extent belongs to the name written before
                // it.
                xml.Append("<name>" + client[0] + "</name><visible>true</visible><concrete>false</concrete>\n");
                foreach (string extent in client.Skip(1))
                {
                    // Splitting on '@' and ':' gives description, file and line: "has by
                    // value@/src/circle.h:3" yields "has by value", "/src/circle.h" and "3".
                    string[] parts = extent.Split('@', ':');
                    xml.Append("<extent><description>" + parts[0] + "</description><source_reference file=\"" + parts[1] + "\" line=\"" + parts[2] + "\" /></extent>\n");
                }
            }
            xml.Append("</client_module>\n<supplier_module>\n</supplier_module>\n</module>\n</structural_detail>\n</CCCC_Project>\n");
            return xml.ToString();
        }

        [Fact]
        public void ParseFileReadsNameSourceMethodsAndEveryClientsExtents()
        {
            using (TestFolder folder = new TestFolder())
            {
                string report = folder.Write("Point.xml", Report("Point", "/src/point.h", new[] { "sum()", "norm()" },
                    new[] { "Shape", "has by reference@/src/shape.h:4", "pass by reference@/src/shape.cpp:9" },
                    new[] { "Circle", "has by value@/src/circle.h:3" }));

                ModuleResult result = new Parser().ParseFile(report);

                Assert.Equal("Point", result.Name);
                Assert.Equal("/src/point.h", result.SourceFile);
                Assert.Equal(new[] { "sum()", "norm()" }, result.Methods.Select(m => m.Name));
                // References keep the report's order, one reference per extent, each carrying its
                // client's name; Shape's two extents give two references.
                Assert.Equal(
                    new[] { "Shape has by reference /src/shape.h 4", "Shape pass by reference /src/shape.cpp 9", "Circle has by value /src/circle.h 3" },
                    result.References.Select(r => r.Name + " " + r.Type + " " + r.SourceFile + " " + r.Line));
            }
        }

        [Fact]
        public void ParseFilesLinksClientsToSuppliersAndDropsUnlinkedModules()
        {
            using (TestFolder folder = new TestFolder())
            {
                string[] reports =
                {
                    folder.Write("Point.xml", Report("Point", "/src/point.h", new[] { "sum()" },
                        new[] { "Shape", "has by reference@/src/shape.cpp:4" })),
                    folder.Write("Shape.xml", Report("Shape", "/src/shape.h", new[] { "area()" })),
                    folder.Write("anonymous.xml", Report("anonymous", "", new[] { "main()" })),
                    folder.Write("string.xml", Report("string", "", new string[0],
                        new[] { "Shape", "has by value@/src/shape.h:5" })),
                    // The summary has another layout; ParseFiles passes it over
                    folder.Write("cccc.xml", "<?xml version=\"1.0\"?>\n<!--summary-->\n<CCCC_Project/>"),
                };
                Parser parser = new Parser();

                parser.ParseFiles(reports);

                // The anonymous module has neither clients nor suppliers and is dropped. The
                // string module stays because it lists Shape as a client.
                Assert.Equal(new[] { "Shape", "Point", "string" }, parser.Modules.Select(m => m.Name));
                Module shape = parser.Modules[0];
                Module point = parser.Modules[1];
                // Shape was first met as Point's client, so it keeps that reference's file
                Assert.Equal("/src/shape.cpp", shape.SourceFile);
                Assert.Equal(new[] { "area()" }, shape.Methods.Select(m => m.Name));
                Assert.Empty(shape.Clients);
                // Shape has two suppliers, Point and string, because both list Shape as a client.
                // It has no clients, since its own report lists none.
                Assert.Equal(2, shape.Suppliers.Count);
                Reference reference = point.Clients.Single();
                // The reference sits in Point's Clients with Shape as its Client and Point as its
                // Supplier, and the same object is Shape's first supplier entry.
                Assert.Same(shape, reference.Client);
                Assert.Same(point, reference.Supplier);
                Assert.Same(reference, shape.Suppliers[0]);
                // The string module's report had an empty source_file, and the module keeps that
                // empty value.
                Assert.Equal("", parser.Modules[2].SourceFile);
            }
        }
    }
}
