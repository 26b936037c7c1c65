/*
 * Turns XML report files into a graph of modules linked by references. ParseFiles reads each
 * report through ParseFile, wires every reference between two modules found or created by name,
 * then drops modules with no links. The relationship readers share the currentNode cursor, which
 * the synchronized ParseFile keeps from being reset by another thread mid-read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Runtime.CompilerServices;
using DependencyAnalyzer.Dependency;
using DependencyAnalyzer.Global;

namespace DependencyAnalyzer.CCCC
{
  public class Parser
  {
    private int currentNode;
    public delegate void ProgressEventHandler(string message, int percentage);
    public event ProgressEventHandler ProgressUpdated;
    public List<Module> Modules { get; private set; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public ModuleResult ParseFile(string filename)
    {
      XmlDocument document = new XmlDocument();
      using (StreamReader stream = new StreamReader(filename, Encoding.UTF8))
      {
        document.Load(stream);
      }
      // Reads by position, not tag name: the document's third child holds methods in child 0, the
      // source file in child 1 and relationships in child 2, so a different child order gives
      // wrong data or an exception.
      string sourceFile = document.ChildNodes[2].ChildNodes[1].InnerText; // Source File
      XmlNode node = document.ChildNodes[2].ChildNodes[0]; // 0 for methods
      List<Method> methods = ReadMethods(node);
      node = document.ChildNodes[2].ChildNodes[2].ChildNodes[0]; // 2 for relations
      string name = node.ChildNodes[0].InnerText;
      List<Reference> relations = ReadRelationships(node.ChildNodes[1]);
      return new ModuleResult(sourceFile, name, relations, methods);
    }

    public void ParseFiles(string[] filenames)
    {
      int percentage;
      int previousPercentage = 0;
      int counter = 0;
      if (ProgressUpdated != null) ProgressUpdated("Processing reports...", 0);
      // Modules is replaced on every call, discarding results of an earlier call.
      Modules = new List<Module>(filenames.Length); // Initialize modulelist with an estimate of capacty
      foreach (string filename in filenames)
      {
        // Skipped files are not counted, so the percentage stays below 100 until the final message
        // when any are present.
        if (!filename.EndsWith("cccc.xml"))
        {
          ModuleResult result = ParseFile(filename);
          foreach (Reference reference in result.References)
          {
            SetClientsAndSuppliers(result, reference);
          }
          // A report with methods but no references still gets a module here, but it is removed
          // below unless another report links to it.
          if (result.Methods.Count > 0)
          {
            Module module = FindOrCreateModule(result.Name, result.SourceFile);
            module.Methods.AddRange(result.Methods);
          }
          counter++;
          // Example: with 3 files, the first gives 1/3*100 = 33.3, truncated to 33; the event
          // fires only when this whole number changes.
          percentage = (int)((double)counter / filenames.Length * 100);
          if (ProgressUpdated != null && previousPercentage != percentage)
          {
            ProgressUpdated(null, percentage);
            previousPercentage = percentage;
          }
        }
      }
      // Removal happens after enumeration, and earlier Ids are not renumbered, so gaps can remain.
      List<Module> modulesToRemove = new List<Module>();
      foreach (Module module in Modules)
      {
        if (module.Clients.Count == 0 && module.Suppliers.Count == 0)
        {
          modulesToRemove.Add(module);
        }
      }
      Modules.RemoveAll(_module => modulesToRemove.Contains(_module));
      if (ProgressUpdated != null) ProgressUpdated("Processing complete!", 100);
    }

    private void SetClientsAndSuppliers(ModuleResult moduleResult, Reference reference)
    {
      // The module named in the reference is the client and the report's module the supplier; one
      // Reference object is stored on both sides.
      Module client = FindOrCreateModule(reference.Name, reference.SourceFile);
      Module supplier = FindOrCreateModule(moduleResult.Name, moduleResult.SourceFile);
      reference.Client = client;
      reference.Supplier = supplier;
      supplier.Clients.Add(reference);
      client.Suppliers.Add(reference);
    }

    private Module FindOrCreateModule(string modulename, string sourcefile)
    {
      // Matches by name only, so a later source file is ignored; Ids follow creation order
      // starting at 1.
      Module module = Modules.Find(_module => _module.Name.Equals(modulename));
      if (module == null)
      {
        module = new Module(Modules.Count + 1, modulename, sourcefile);
        Modules.Add(module);
      }
      return module;
    }

    private List<Reference> ReadRelationships(XmlNode node)
    {
      List<Reference> result = new List<Reference>();
      currentNode = 0;
      while (currentNode < node.ChildNodes.Count)
      {
        // We are looking for <name> tags AFTER which all the reference info for a particular relationship follow
        // No increment after a name, since ReadRelationship leaves currentNode on the next node to
        // examine.
        if (node.ChildNodes[currentNode].Name.Equals("name"))
        {
          result.AddRange(ReadRelationship(node));
        }
        else
        {
          currentNode++;
        }
      }
      return result;
    }

    private List<Reference> ReadRelationship(XmlNode node)
    {
      // Takes the name, then skips two siblings so the cursor lands on the first expected extent.
      string name = node.ChildNodes[currentNode++].InnerText;
      currentNode++; // We always have to skip two elements
      currentNode++;
      List<Reference> references = new List<Reference>();
      node = node.ChildNodes[currentNode];
      // The XmlNodeList indexer gives null past the end, ending the loop; otherwise it stops at
      // the first non-extent sibling, leaving currentNode there for ReadRelationships.
      while (node != null && node.Name.Equals("extent"))
      {
        references.Add(ReadReference(node, name));
        node = node.ParentNode.ChildNodes[++currentNode];
      }
      return references;
    }

    private Reference ReadReference(XmlNode node, string name)
    {
      string type = node.ChildNodes[0].InnerText;
      string sourcefile = node.ChildNodes[1].Attributes.GetNamedItem("file").Value;
      // A missing attribute makes GetNamedItem return null and fails on Value; a non-integer line
      // makes int.Parse throw.
      int line = int.Parse(node.ChildNodes[1].Attributes.GetNamedItem("line").Value);
      return new Reference(name, type, sourcefile, line);
    }

    private List<Method> ReadMethods(XmlNode node)
    {
      List<Method> methods = new List<Method>();
      foreach (XmlNode child in node.ChildNodes)
      {
        methods.Add(new Method(child.ChildNodes[0].InnerText));
      }
      return methods;
    }
  }
}
