// Stand-in for the cccc.exe that DependencyAnalyzer's Interface starts; it is not cccc itself. The
// cccc build whose report layout CCCC.Parser reads can't be had, so this runs Debian's cccc
// (/usr/bin/cccc) with the same arguments, standard input and folder, lets its error output through
// unchanged and returns its exit code. Once cccc is done, it rewrites each module report in .cccc/
// (all but the summary cccc.xml) to the layout that Parser reads by position: under the root, [0] the
// procedural_detail, [1] a source_file element holding the module's own source file (empty where
// cccc found no definition) and [2] the structural_detail.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;

namespace CcccStub
{
    static class Program
    {
        private const string CCCC = "/usr/bin/cccc";
        private const string REPORT_FOLDER = ".cccc";

        static int Main(string[] args)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(CCCC, JoinArguments(args));
            startInfo.UseShellExecute = false;
            Process process = Process.Start(startInfo);
            process.WaitForExit();
            int exitCode = process.ExitCode;
            process.Close();

            if (Directory.Exists(REPORT_FOLDER))
            {
                foreach (string report in Directory.GetFiles(REPORT_FOLDER, "*.xml"))
                {
                    if (Path.GetFileName(report) != "cccc.xml")
                    {
                        RewriteReport(report);
                    }
                }
            }
            return exitCode;
        }

        private static string JoinArguments(string[] args)
        {
            StringBuilder arguments = new StringBuilder();
            foreach (string arg in args)
            {
                arguments.AppendFormat("\"{0}\" ", arg.Replace("\"", "\\\""));
            }
            return arguments.ToString();
        }

        private static void RewriteReport(string report)
        {
            XmlDocument document = new XmlDocument();
            document.Load(report);
            XmlElement root = document.DocumentElement;
            XmlNode methods = root.SelectSingleNode("procedural_detail");
            XmlNode structure = root.SelectSingleNode("structural_detail");
            XmlNode file = root.SelectSingleNode("module_detail/source_reference/@file");

            XmlElement sourceFile = document.CreateElement("source_file");
            sourceFile.InnerText = file == null ? "" : file.Value;

            root.RemoveAll();
            root.AppendChild(methods);
            root.AppendChild(sourceFile);
            root.AppendChild(structure);
            document.Save(report);
        }
    }
}
