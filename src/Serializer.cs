/*
 * Converts objects to and from storage, using BinaryFormatter for Resources text assets and files
 * and JsonFx for strings.
 */
using System.IO;
using System.Runtime.Serialization;
using JsonFx.Json;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

public static class Serializer
{
    public static T DeserializeResource<T>(string resourceName)
    {
        // The resource must exist and be a TextAsset; otherwise textAsset is null and .bytes
        // throws.
        TextAsset textAsset = Resources.Load(resourceName) as TextAsset;

        MemoryStream memStream = new MemoryStream(textAsset.bytes);
        IFormatter bFormatter = new BinaryFormatter();
        // The cast throws if the stored object is not a T.
        return (T)bFormatter.Deserialize(memStream);
    }

    public static void Serialize(object obj, string filename)
    {        
        IFormatter formatter = new BinaryFormatter();
        // FileMode.Create overwrites any existing file of that name.
        using (Stream stream = new FileStream(filename, FileMode.Create))
        {
            formatter.Serialize(stream, obj);
        }
    }

    public static T DeserializeString<T>(string serializedString)
    {
        JsonReader reader = new JsonReader(serializedString);
        return reader.Deserialize<T>();
    }

    public static string Serialize(object obj)
    {
        StringBuilder builder = new StringBuilder();
        JsonWriter writer = new JsonWriter(builder);
        writer.Write(obj);

        return builder.ToString();
    }
}
