/*
 * Turns a domain setup into indented JSON and back with Newtonsoft.Json, with both directions
 * using the same settings.
 */
using Minoza.Domain.Setup;
using Newtonsoft.Json;
using System.Collections.Generic;
using Newtonsoft.Json.Converters;

namespace Minoza.FileAccess.Serializers.DomainSetup
{
    public static class DomainSetupSerializer
    {
        /// <summary>
        /// Null members are left out of the JSON, and enums are written and read as their names, so
        /// Deserialize accepts the string form that Serialize produces.
        /// </summary>
        private static readonly JsonSerializerSettings _serializerSettings =
            new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                NullValueHandling = NullValueHandling.Ignore,
                Converters = new List<JsonConverter> { new StringEnumConverter() },
            };

        public static string Serialize(Minoza.Domain.Setup.DomainSetup setup)
        {
            return JsonConvert.SerializeObject(setup, _serializerSettings);
        }

        public static Minoza.Domain.Setup.DomainSetup Deserialize(string jsonSetup)
        {
            return JsonConvert.DeserializeObject<Minoza.Domain.Setup.DomainSetup>(jsonSetup, _serializerSettings);
        }
    }
}
