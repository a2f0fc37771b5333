/*
 * Makes a deep copy of an object graph by serializing it with BinaryFormatter into memory and
 * reading it back as a new graph.
 */
using System;
using System.IO;

using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;

namespace Elrivik.Model
{
    public class DeepCopy
    {
        public static T Make<T>(T objectToCopy)
            where T : class
        {
            using (var stream = new MemoryStream())
            {
                try
                {
                    var formatter = new BinaryFormatter();
                    formatter.Serialize(stream, objectToCopy);
                    // Rewinds the stream so deserialization starts at the first byte written.
                    stream.Position = 0;
                    return (T)formatter.Deserialize(stream);
                }
                catch (Exception ex)
                {
                    // Any failure, such as a type in the graph that cannot be serialized, shows
                    // the exception text in a message box and returns null, so callers have to
                    // handle null.
                    MessageBox.Show(ex.ToString());
                    return null;
                }
            }
        }
    }
}
