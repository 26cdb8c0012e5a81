/*
 * Base for Json.NET converters that pick a concrete instance from the raw JSON object and then let
 * the serializer fill its members. Writing is not supported.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DranoTro.Model
{
    /// <summary>
    /// 类型映射转换
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class JsonCreationConverter<T> : JsonConverter
    {
        protected abstract T Create(Type objectType, JObject jsonObject);

        public override bool CanConvert(Type objectType)
        {
            return typeof(T).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject jsonObject = JObject.Load(reader);
            T target = Create(objectType, jsonObject);
            // The object is loaded once, so Create can inspect it and the same object can then be
            // replayed into Populate.
            serializer.Populate(jsonObject.CreateReader(), target);
            return target;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
