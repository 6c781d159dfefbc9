// Stand-in for the JsonFx.Json library (JsonReader, JsonWriter), which no registry serves:
// it hands on to System.Text.Json, with public fields and enums by name.
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JsonFx.Json
{
    internal static class JsonFxOptions
    {
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() }
        };
    }

    public class JsonReader
    {
        private readonly string input;

        public JsonReader(string input)
        {
            this.input = input;
        }

        public T Deserialize<T>()
        {
            return JsonSerializer.Deserialize<T>(input, JsonFxOptions.Options);
        }
    }

    public class JsonWriter
    {
        private readonly StringBuilder output;

        public JsonWriter(StringBuilder output)
        {
            this.output = output;
        }

        public void Write(object value)
        {
            output.Append(JsonSerializer.Serialize(value, value == null ? typeof(object) : value.GetType(), JsonFxOptions.Options));
        }
    }
}
