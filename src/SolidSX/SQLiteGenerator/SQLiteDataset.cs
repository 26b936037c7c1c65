using System;
using System.Collections.Generic;
using System.IO;
using DependencyAnalyzer.Dependency;
using Mono.Data.Sqlite;

namespace DependencyAnalyzer.SolidSX.SQLiteGenerator
{
    /// <summary>
    /// Writes parsed modules as a SolidSX dataset: a SQLite database of nodes, their hierarchy and
    /// the edges between them, with the node tree that goes with it
    /// </summary>
    public class SQLiteDataset
    {
        private const string SCHEMA =
            "CREATE TABLE nodes (nid INTEGER PRIMARY KEY, name TEXT NOT NULL, type TEXT NOT NULL, methods INTEGER NOT NULL);\n" +
            "CREATE TABLE hierarchy (nid INTEGER PRIMARY KEY, parentnid INTEGER NOT NULL);\n" +
            "CREATE TABLE edges (eid INTEGER PRIMARY KEY, fromnid INTEGER NOT NULL, tonid INTEGER NOT NULL, type TEXT NOT NULL);\n";

        private List<Module> modules;
        private string sqlFile;
        private string dbFile;
        private string projectPath;

        private SqliteCommand insertNode;
        private SqliteCommand insertHierarchy;
        private long lastId;

        /// <param name="modules">The modules with their clients and suppliers</param>
        /// <param name="sqlFile">The file the schema is written to, relative to projectPath</param>
        /// <param name="dbFile">The database file, relative to projectPath</param>
        /// <param name="projectPath">The folder of the project</param>
        public SQLiteDataset(List<Module> modules, string sqlFile, string dbFile, string projectPath)
        {
            this.modules = modules;
            this.sqlFile = sqlFile;
            this.dbFile = dbFile;
            this.projectPath = projectPath;
        }

        /// <summary>
        /// Writes the .sql file, makes the .db anew from it and fills it
        /// </summary>
        /// <returns>The root of the node tree, whose ids are the nids in the database</returns>
        public Node Generate()
        {
            // The database is opened by native code, so its path must be a real one
            string sqlPath = Path.GetFullPath(Path.Combine(projectPath, sqlFile));
            string dbPath = Path.GetFullPath(Path.Combine(projectPath, dbFile));
            File.WriteAllText(sqlPath, SCHEMA);
            File.Delete(dbPath);

            Node root;
            using (SqliteConnection connection = new SqliteConnection(string.Format("Data Source={0}", dbPath)))
            {
                connection.Open();
                using (SqliteCommand create = new SqliteCommand(File.ReadAllText(sqlPath), connection))
                {
                    create.ExecuteNonQuery();
                }
                using (SqliteTransaction transaction = connection.BeginTransaction())
                {
                    insertNode = Command(connection, "INSERT INTO nodes (nid, name, type, methods) VALUES (@nid, @name, @type, @methods)", "@nid", "@name", "@type", "@methods");
                    insertHierarchy = Command(connection, "INSERT INTO hierarchy (nid, parentnid) VALUES (@nid, @parentnid)", "@nid", "@parentnid");
                    lastId = 0;
                    root = BuildTree(connection);
                    insertNode.Dispose();
                    insertHierarchy.Dispose();
                    transaction.Commit();
                }
            }
            return root;
        }

        /// <summary>
        /// Adds the nodes and edges: 1 the root, 2 the project, 3 Internal and 4 External, as in
        /// every dataset of a project; the directories, source files and modules under Internal,
        /// and the modules without a source file under External
        /// </summary>
        private Node BuildTree(SqliteConnection connection)
        {
            Node root = AddNode(null, "root", Node.NodeType.Directory, 0);
            Node project = AddNode(root, Path.GetFileName(Path.GetFullPath(projectPath).TrimEnd('/', '\\')), Node.NodeType.Directory, 0);
            Node intern = AddNode(project, "Internal", Node.NodeType.Internal, 0);
            Node external = AddNode(project, "External", Node.NodeType.External, 0);

            string commonFolder = CommonFolder();
            Dictionary<Module, long> moduleIds = new Dictionary<Module, long>();
            foreach (Module module in modules)
            {
                Node parent = external;
                if (!string.IsNullOrEmpty(module.SourceFile))
                {
                    parent = intern;
                    string relative = Path.GetFullPath(module.SourceFile).Substring(commonFolder.Length);
                    string[] parts = relative.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < parts.Length; i++)
                    {
                        parent = parent.Get(parts[i]) ?? AddNode(parent, parts[i], i == parts.Length - 1 ? Node.NodeType.SourceFile : Node.NodeType.Directory, 0);
                    }
                }
                moduleIds[module] = AddNode(parent, module.Name, Node.NodeType.Module, module.Methods.Count).ID;
            }

            SqliteCommand insertEdge = Command(connection, "INSERT INTO edges (eid, fromnid, tonid, type) VALUES (@eid, @fromnid, @tonid, @type)", "@eid", "@fromnid", "@tonid", "@type");
            long edgeId = 0;
            foreach (Module module in modules)
            {
                // A module's Suppliers are the references in which it is the client, so each
                // reference is met once
                foreach (Reference reference in module.Suppliers)
                {
                    Execute(insertEdge, ++edgeId, moduleIds[reference.Client], moduleIds[reference.Supplier], reference.Type);
                }
            }
            insertEdge.Dispose();
            return root;
        }

        /// <summary>
        /// The deepest folder that the source files of all the modules share, ending in a separator
        /// </summary>
        private string CommonFolder()
        {
            string[] common = null;
            int length = 0;
            foreach (Module module in modules)
            {
                if (string.IsNullOrEmpty(module.SourceFile))
                {
                    continue;
                }
                string[] folders = Path.GetDirectoryName(Path.GetFullPath(module.SourceFile)).Split(Path.DirectorySeparatorChar);
                if (common == null)
                {
                    common = folders;
                    length = folders.Length;
                }
                length = Math.Min(length, folders.Length);
                for (int i = 0; i < length; i++)
                {
                    if (folders[i] != common[i])
                    {
                        length = i;
                    }
                }
            }
            if (common == null)
            {
                return "";
            }
            return string.Join(Path.DirectorySeparatorChar.ToString(), common, 0, length) + Path.DirectorySeparatorChar;
        }

        private Node AddNode(Node parent, string name, Node.NodeType type, int methods)
        {
            Node node = new Node(++lastId, name, parent, type);
            Execute(insertNode, node.ID, name, type.ToString(), methods);
            if (parent != null)
            {
                parent.Children.Add(node);
                Execute(insertHierarchy, node.ID, parent.ID);
            }
            return node;
        }

        private static SqliteCommand Command(SqliteConnection connection, string sql, params string[] parameters)
        {
            SqliteCommand command = new SqliteCommand(sql, connection);
            foreach (string parameter in parameters)
            {
                command.Parameters.Add(new SqliteParameter(parameter));
            }
            return command;
        }

        private static void Execute(SqliteCommand command, params object[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters[i].Value = values[i];
            }
            command.ExecuteNonQuery();
        }
    }
}
