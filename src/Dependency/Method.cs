namespace DependencyAnalyzer.Dependency
{
    /// <summary>
    /// A member function of a module.
    /// </summary>
    public class Method
    {
        public string Name { get; private set; }

        public Method(string name)
        {
            Name = name;
        }
    }
}
