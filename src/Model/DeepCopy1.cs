using System;


namespace Elrivik.Model
{
    /// <summary>
    /// Den bruges til at lave en Deep cloning, der er kopi af object.
    /// </summary>
    public class DeepCopy1
    {
        /// <summary>
        /// Only the top-level argument must not be null; null fields inside it are skipped.
        /// </summary>
        public static T DeepCopy<T>(T obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("Object cannot be null");
            }
            return (T)Process(obj);
        }

        /// <summary>
        /// Visited objects are not tracked, so an object reached twice is copied twice and the
        /// graph must contain no cycles.
        /// </summary>
        static object Process(object obj)
        {
            if (obj == null) return null;

            Type type = obj.GetType();

            // Structs are returned as they are, so reference fields inside a struct stay shared.
            if (type.IsValueType || type == typeof(string))
            {
                return obj;
            }
            else if (type.IsArray)
            {
                Type elementType = type.GetElementType();

                var array = obj as Array;
                Array copied = Array.CreateInstance(elementType, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copied.SetValue(Process(array.GetValue(i)), i);
                }
                return Convert.ChangeType(copied, obj.GetType());
            }
            else if (type.IsClass)
            {
                try
                {
                
                // A type without a public parameterless constructor is created without running a
                // constructor. On failure a message box is shown and null takes this object's place.
                object toret = type.GetConstructor(Type.EmptyTypes) != null
                    ? Activator.CreateInstance(type)
                    : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
                // Private fields declared in base classes are not returned, so they keep whatever
                // the constructor set, or their defaults where none ran.
                System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                foreach (var field in fields)
                {
                    object fieldValue = field.GetValue(obj);
                    // When a source field is null, the copy keeps whatever the constructor put in
                    // that field.
                    if (fieldValue == null)
                        continue;

                    field.SetValue(toret, Process(fieldValue));
                }
                return toret;
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.ToString(), obj.ToString());
                    return null;
                }
            }
            else
                throw new ArgumentException("Unknown type");
        }

    }
}
