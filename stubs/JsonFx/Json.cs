// Stand-in for JsonFx (JsonFx.Json): JsonWriter.Serialize and JsonReader.Deserialize<T> on System.Text.Json.
// Read back, an object is a Dictionary<string, object>, an array an object[], a whole number an int (a long
// when it does not fit), any other number a double, then string, bool and null: the kinds the save readers cast to.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace JsonFx.Json
{
    public class JsonSerializationException : Exception
    {
        public JsonSerializationException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class JsonDeserializationException : JsonSerializationException
    {
        public JsonDeserializationException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class JsonWriter
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string Serialize(object value)
        {
            return JsonSerializer.Serialize(value, value?.GetType() ?? typeof(object), options);
        }
    }

    public class JsonReader
    {
        private static readonly JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        public static T Deserialize<T>(string value)
        {
            object read;
            try
            {
                using (JsonDocument document = JsonDocument.Parse(value, options))
                    read = Read(document.RootElement);
            }
            catch (Exception e) when (e is JsonException || e is ArgumentNullException)
            {
                throw new JsonDeserializationException(e.Message, e);
            }
            if (read == null || read is T)
                return (T)read;
            throw new JsonDeserializationException("a " + read.GetType().Name + " is not a " + typeof(T).Name, null);
        }

        private static object Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var dictionary = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                        dictionary[property.Name] = Read(property.Value);
                    return dictionary;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                        list.Add(Read(item));
                    return list.ToArray();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    if (element.TryGetInt32(out int i)) return i;
                    if (element.TryGetInt64(out long l)) return l;
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
