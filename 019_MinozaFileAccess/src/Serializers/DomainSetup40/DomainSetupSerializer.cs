/*
 * Provides the same indented JSON round trip as the DomainSetup serializer, but for the Setup40
 * domain setup type.
 */
using Minoza.Domain.Setup40;
using Newtonsoft.Json;
using System.Collections.Generic;
using Newtonsoft.Json.Converters;

namespace Minoza.FileAccess.Serializers.DomainSetup40
{
    public static class DomainSetupSerializer
    {
        /// <summary>
        /// Output is indented, null members are omitted and enums are written as names. Deserialize
        /// uses the same settings, so it reads back the names that Serialize writes.
        /// </summary>
        private static readonly JsonSerializerSettings _serializerSettings =
            new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                NullValueHandling = NullValueHandling.Ignore,
                Converters = new List<JsonConverter> { new StringEnumConverter() },
            };

        public static string Serialize(Minoza.Domain.Setup40.DomainSetup setup)
        {
            return JsonConvert.SerializeObject(setup, _serializerSettings);
        }

        public static Minoza.Domain.Setup40.DomainSetup Deserialize(string jsonSetup)
        {
            return JsonConvert.DeserializeObject<Minoza.Domain.Setup40.DomainSetup>(jsonSetup, _serializerSettings);
        }
    }
}
