namespace DependencyAnalyzer.Dependency
{
    /// <summary>
    /// One use of a supplier module by a client module, at a line of a source file.
    /// </summary>
    public class Reference
    {
        public string Name { get; private set; }
        public string Type { get; private set; }
        public string SourceFile { get; private set; }
        public int Line { get; private set; }
        public Module Client { get; set; }
        public Module Supplier { get; set; }

        public Reference(string name, string type, string sourceFile, int line)
        {
            Name = name;
            Type = type;
            SourceFile = sourceFile;
            Line = line;
        }
    }
}
