/*
 * Carries what one parsed report yields: the module's name and source file, the references from
 * its relationship section and its methods, all set once in the constructor.
 */
using System.Collections.Generic;
using DependencyAnalyzer.Dependency;

namespace DependencyAnalyzer.CCCC
{
    public class ModuleResult
    {
        public string SourceFile { get; private set; }
        public string Name { get; private set; }
        public List<Reference> References { get; private set; }
        public List<Method> Methods { get; private set; }

        public ModuleResult(string sourceFile, string name, List<Reference> references, List<Method> methods)
        {
            SourceFile = sourceFile;
            Name = name;
            References = references;
            Methods = methods;
        }
    }
}
