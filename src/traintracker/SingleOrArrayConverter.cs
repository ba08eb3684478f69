using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace traintracker;

/// <summary>
/// Reads a list that the XML-to-JSON conversion writes as one object when the XML holds a single
/// element, and as an array when it holds several.
/// </summary>
public class SingleOrArrayConverter<T> : JsonConverter<List<T>>
{
    public override bool CanWrite => false;

    public override List<T> ReadJson(JsonReader reader, Type objectType, List<T> existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        var token = JToken.Load(reader);
        if (token.Type == JTokenType.Null)
        {
            return null;
        }
        return token.Type == JTokenType.Array ? token.ToObject<List<T>>(serializer) : new List<T> { token.ToObject<T>(serializer) };
    }

    public override void WriteJson(JsonWriter writer, List<T> value, JsonSerializer serializer) => throw new NotSupportedException();
}
