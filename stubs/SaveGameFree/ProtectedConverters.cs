// Part of the SaveGameFree replacement: ProtectedInt32 / ProtectedBool are written and read as their plain int / bool.
using System;
using Newtonsoft.Json;
using OPS.AntiCheat.Field;

namespace BayatGames.SaveGameFree
{
    internal class ProtectedInt32Converter : JsonConverter<ProtectedInt32>
    {
        public override void WriteJson(JsonWriter writer, ProtectedInt32 value, JsonSerializer serializer)
        {
            writer.WriteValue((int)value);
        }

        public override ProtectedInt32 ReadJson(JsonReader reader, Type objectType, ProtectedInt32 existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            return reader.Value == null ? default : new ProtectedInt32(Convert.ToInt32(reader.Value));
        }
    }

    internal class ProtectedBoolConverter : JsonConverter<ProtectedBool>
    {
        public override void WriteJson(JsonWriter writer, ProtectedBool value, JsonSerializer serializer)
        {
            writer.WriteValue((bool)value);
        }

        public override ProtectedBool ReadJson(JsonReader reader, Type objectType, ProtectedBool existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            return reader.Value == null ? default : new ProtectedBool(Convert.ToBoolean(reader.Value));
        }
    }
}
