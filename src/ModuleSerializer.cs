using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace DependencyAnalyzer
{
    public static class ModuleSerializer
    {
        /// <summary>
        /// Serialize an object to a specific file
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="obj">The object to serialize</param>
        public static void Serialize(string filename, object obj)
        {
            Stream stream = File.Open(filename, FileMode.Create);
            BinaryFormatter bFormatter = new BinaryFormatter();

            bFormatter.Serialize(stream, obj);
            stream.Close();
        }

        /// <summary>
        /// Deserializes a file at a specific path to an object
        /// </summary>
        /// <param name="filename">The path to the serialized object</param>
        /// <returns>The deserialized object</returns>
        public static object DeSerialize(string filename)
        {
            Stream stream = File.Open(filename, FileMode.Open);
            BinaryFormatter bFormatter = new BinaryFormatter();

            object result = bFormatter.Deserialize(stream);
            stream.Close();
            return result;
        }
    }
}
