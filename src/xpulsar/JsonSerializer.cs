using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace xpulsar
{
    /// <summary>
    /// JSON serializer
    /// </summary>
    public class JsonSerializer : IJsonSerializer
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public JsonSerializer()
        {
        }


        /// <summary>
        /// Constructor with serializer settings
        /// </summary>
        /// <param name="settings">The serializer settings</param>
        public JsonSerializer(JsonSerializerSettings settings)
        {
            // The settings object is kept by reference, so later changes to it affect this
            // serializer.
            Settings = settings;
        }


        /// <summary>
        /// Constructor with settings
        /// </summary>
        /// <param name="typeNameHandling">Type name handling setting</param>
        /// <param name="referenceLoopHandling">Reference loop handling setting</param>
        /// <param name="ignoreNulls">Whether null values are ignored</param>
        /// <param name="contractResolver">The contract resolver</param>
        public JsonSerializer(
            TypeNameHandling typeNameHandling, 
            ReferenceLoopHandling referenceLoopHandling, 
            bool ignoreNulls = true, 
            IContractResolver contractResolver = null)
        {
            // Nulls are omitted by default. A null contractResolver leaves Newtonsoft's default
            // resolver in place.
            Settings = new JsonSerializerSettings
            {
                TypeNameHandling = typeNameHandling,
                ReferenceLoopHandling = referenceLoopHandling,
                NullValueHandling = ignoreNulls ? NullValueHandling.Ignore : NullValueHandling.Include,
                ContractResolver = contractResolver
            };
        }


        /// <summary>
        /// The serializer settings
        /// </summary>
        public JsonSerializerSettings Settings { get; set; }


        /// <summary>
        /// Serialize the specified type to a JSON string
        /// </summary>
        /// <typeparam name="T">The type of the object</typeparam>
        /// <param name="obj">The object</param>
        /// <returns>The serialize JSON string</returns>
        public string Serialize<T>(T obj)
        {
            // When Settings is null, as after the parameterless constructor, JsonConvert falls
            // back to its default settings.
            return JsonConvert.SerializeObject(obj, Settings);
        }


        /// <summary>
        /// Deserialize a JSON string
        /// </summary>
        /// <typeparam name="T">The return type</typeparam>
        /// <param name="data">The JSON string</param>
        /// <returns>The deserialized object</returns>
        public T Deserialize<T>(string data)
        {
            // Reading uses the same Settings as Serialize, so type-name and null handling match
            // what was written.
            return JsonConvert.DeserializeObject<T>(data, Settings);
        }


        /// <summary>
        /// Deserialize a JSON string
        /// </summary>
        /// <param name="data">The JSON string</param>
        /// <param name="type">The serialized return type</param>
        /// <returns>The deserialized object</returns>
        public object Deserialize(string data, Type type)
        {
            // Non-generic form, for when the target type is known only at run time.
            return JsonConvert.DeserializeObject(data, type, Settings);
        }
    }
}
