/*
 * Represents one node of a dependency tree, with a numeric ID, a name, a kind, a parent link and a
 * list of children. Custom ISerializable methods store every property, including the parent back
 * link, so serializing one node stores the whole tree around it. Lookup by ID searches all
 * descendants depth-first, while lookup by name looks only at a node and its direct children.
 * GetFilePathById and GetIdByFilePath convert between an ID and the list of names from the root
 * down, which lets the same node be found in another tree whose names match but whose IDs differ.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO;

namespace DependencyAnalyzer.SolidSX
{
    [Serializable]
    public class Node : ISerializable
    {
        public enum NodeType { Directory, SourceFile, Internal, External, Module }

        public long ID { get; private set; }
        public string Name { get; private set; }
        public NodeType Type { get; private set; }
        /// <summary>
        /// Null for the root; GetFilePathById stops climbing when it reaches that null.
        /// </summary>
        public Node Parent { get; private set; }
        public List<Node> Children { get; private set; }

        public Node(long id, string name, Node parent, NodeType type)
        {
            this.ID = id;
            this.Name = name;
            this.Parent = parent;
            this.Type = type;
            this.Children = new List<Node>();
        }

        /// <summary>
        /// The formatter calls this constructor; it reads the same keys that GetObjectData writes,
        /// so a key renamed in one must be renamed in the other.
        /// </summary>
        public Node(SerializationInfo info, StreamingContext ctxt)
        {
            //Get the values from info and assign them to the appropriate properties
            ID = (long)info.GetValue("ID", typeof(long));
            Name = (string)info.GetValue("Name", typeof(string));
            Parent = (Node)info.GetValue("Parent", typeof(Node));
            Type = (NodeType)info.GetValue("Type", typeof(NodeType));
            Children = (List<Node>)info.GetValue("Children", typeof(List<Node>));
        }

        #region ISerializable Members
        public void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
        {
            serializationInfo.AddValue("ID", ID);
            serializationInfo.AddValue("Name", Name);
            serializationInfo.AddValue("Parent", Parent);
            serializationInfo.AddValue("Type", Type);
            serializationInfo.AddValue("Children", Children);
        }
        #endregion

        public bool Contains(string name)
        {
            return Get(name) != null;
        }

        /// <summary>
        /// Returns the first direct child whose name matches exactly, with case counting, or null
        /// when none matches; it does not descend further.
        /// </summary>
        public Node Get(string name)
        {
            Node result = null;
            foreach (Node child in Children)
            {
                if (child.Name.Equals(name))
                {
                    result = child;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Searches depth-first in child order and returns the first match; the node it is called
        /// on is not compared, only its descendants.
        /// </summary>
        private Node GetNodeByID(long id)
        {
            Node node = null;
            foreach (Node child in this.Children)
            {
                if (child.ID == id)
                {
                    node = child;
                    break;
                }
                else
                {
                    node = child.GetNodeByID(id);
                    if (node != null)
                    {
                        break;
                    }
                }
            }
            return node;
        }

        /// <summary>
        /// Only this node and its direct children are compared, so each call moves down at most one
        /// level.
        /// </summary>
        private Node GetNodeByName(string name)
        {
            if (this.Name == name)
            {
                return this;
            }
            Node node = null;
            foreach (Node child in this.Children)
            {
                if (child.Name == name)
                {
                    node = child;
                    break;
                }
            }
            return node;
        }

        public List<string> GetFilePathById(long id)
        {
            // IDs of 4 or less are never looked up and always give null.
            if (id <= 4)
            {
                return null;
            }
            Node node = GetNodeByID(id);
            if (node == null)
            {
                return null;
            }
            List<string> filePath = new List<string>();

            filePath.Add(node.Name);
            Node current = node.Parent;
            while (current != null)
            {
                filePath.Add(current.Name);
                current = current.Parent;
            }
            // Names are gathered from leaf to root and then reversed, so root R, folder src and
            // file a.cpp give [R, src, a.cpp].
            filePath.Reverse();
            return filePath;
        }

        public long GetIdByFilePath(List<string> filePath)
        {
            // A null path, such as GetFilePathById returns for IDs up to 4, gives -1.
            if (filePath == null)
            {
                return -1;
            }
            // The first name matches the root itself through the self check in GetNodeByName, and
            // each later name moves one level down: [R, src, a.cpp] walks R, then R, src, then
            // a.cpp, and returns the ID of a.cpp.
            Node node = this;
            foreach (string name in filePath)
            {
                node = node.GetNodeByName(name);
                if (node == null)
                {
                    return -1;
                }
            }
            return node.ID;
        }

    }
}
