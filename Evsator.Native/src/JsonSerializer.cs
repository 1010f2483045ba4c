/*
 * Converts objects to and from JSON with Newtonsoft.Json, using camel-case property names and no
 * embedded type names. Serialized strings use single quotes. CommandCompleteMessage splices them
 * into a JavaScript call, and UploadCommand sends them as a request body.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.IO;
using System.Text;

namespace Evsator.Native
{
    [Component(typeof(IJsonSerializer))]
    public class JsonSerializer : IJsonSerializer
    {
        private readonly JsonSerializerSettings _settings;

        public JsonSerializer()
        {
            // With TypeNameHandling.None, no $type metadata is written, and none is honored when
            // reading. Property names are camel-cased, so FileName becomes fileName.
            _settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.None,
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            };
        }

        public virtual string Serialize(object data)
        {
            var stringBuilder = new StringBuilder();
            using (var stringWriter = new StringWriter(stringBuilder))
            using (var jsonWriter = new JsonTextWriter(stringWriter))
            {
                // Single quotes replace the usual double quotes, so new { FileName = "a.txt" }
                // serializes as {'fileName':'a.txt'}.
                jsonWriter.QuoteChar = '\'';
                Newtonsoft.Json.JsonSerializer.Create(_settings).Serialize(jsonWriter, data);
            }

            return stringBuilder.ToString();
        }

        public virtual T Deserialize<T>(string json)
        {
            // Newtonsoft's reader accepts both single and double quotes, so output from Serialize
            // can be read back here.
            return JsonConvert.DeserializeObject<T>(json, _settings);
        }
    }
}
