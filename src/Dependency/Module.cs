using System.Collections.Generic;

namespace DependencyAnalyzer.Dependency
{
    /// <summary>
    /// A module (class) found by cccc, with its methods and the references to and from it.
    /// </summary>
    public class Module
    {
        public int ID { get; private set; }
        public string Name { get; private set; }
        public string SourceFile { get; private set; }
        public List<Method> Methods { get; private set; }
        /// <summary>
        /// The references of the modules that use this one.
        /// </summary>
        public List<Reference> Clients { get; private set; }
        /// <summary>
        /// The references of this module to the modules it uses.
        /// </summary>
        public List<Reference> Suppliers { get; private set; }

        public Module(int id, string name, string sourceFile)
        {
            ID = id;
            Name = name;
            SourceFile = sourceFile;
            Methods = new List<Method>();
            Clients = new List<Reference>();
            Suppliers = new List<Reference>();
        }
    }
}
