using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DependencyAnalyzer.SolidSX;

namespace DependencyAnalyzer
{
    /// <summary>
    /// Writes and reads dependency node trees as binary files.
    /// </summary>
    public static class ModuleSerializer
    {
        /// <summary>
        /// Lets a dependency file give only the types of a node tree
        /// </summary>
        private sealed class NodeTreeBinder : SerializationBinder
        {
            private static readonly Type[] allowed = { typeof(Node), typeof(Node.NodeType), typeof(List<Node>) };

            /// <summary>
            /// Type.GetType gives null for an unknown type, and that is rejected like any type not
            /// in the list. The exception stops the whole deserialization.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
                if (Array.IndexOf(allowed, type) == -1)
                {
                    throw new SerializationException(string.Format("A dependency file may not hold {0}.", typeName));
                }
                return type;
            }
        }

        /// <summary>
        /// Serialize an object to a specific file
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="obj">The object to serialize</param>
        public static void Serialize(string filename, object obj)
        {
            // FileMode.Create overwrites any existing file.
            using (Stream stream = File.Open(filename, FileMode.Create))
            {
                BinaryFormatter bFormatter = new BinaryFormatter();

                bFormatter.Serialize(stream, obj);
            }
        }

        /// <summary>
        /// Deserializes a file at a specific path to an object
        /// </summary>
        /// <param name="filename">The path to the serialized object</param>
        /// <returns>The deserialized object</returns>
        public static object DeSerialize(string filename)
        {
            // The file must already exist.
            using (Stream stream = File.Open(filename, FileMode.Open))
            {
                BinaryFormatter bFormatter = new BinaryFormatter();
                // Writing takes any object, but reading back succeeds only for node trees.
                bFormatter.Binder = new NodeTreeBinder();

                return bFormatter.Deserialize(stream);
            }
        }
    }
}
