namespace JunkyParser.Json
{
    using System.Runtime.Serialization.Json;
    using System.IO;
    using System;
    using System.Text;

    /// <summary>
    /// Classe utilisée pour parser les fichiers
    /// </summary>
    public class Parser
    {
        /// <summary>
        /// Charger le json à partir du fichier indiqué
        /// </summary>
        /// <typeparam name="T">Le type d'objet lors du retour</typeparam>
        /// <param name="filename">Le chemin du fichier</param>
        /// <returns>L'objet parsé</returns>
        public static T Parse<T>(string filename)
        {
            // Shared read access allows concurrent readers. The stream is disposed on return, even
            // though the JSON overload below has already closed it.
            using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return Parse<T>(stream);
            }
        }

        /// <summary>
        /// Charger un objet à partir du chemin d'accès du fichier de façon asynchrone
        /// </summary>
        /// <typeparam name="T">Le type d'objet chargé</typeparam>
        /// <param name="filename">Le chemin d'accès du fichier</param>
        /// <returns>L'objet parsé</returns>
        public static System.Threading.Tasks.Task<T> ParseAsync<T>(string filename)
        {
            // Exceptions from parsing are carried by the task and rethrown when it is awaited.
            return System.Threading.Tasks.Task<T>.Factory.StartNew(() =>
            {
                return Parse<T>(filename);
            });
        }

        /// <summary>
        /// Charger un objet à partir du stream de façon asynchrone
        /// </summary>
        /// <typeparam name="T">Le type d'objet chargé</typeparam>
        /// <param name="stream">Le stream source</param>
        /// <returns>L'objet parsé</returns>
        public static System.Threading.Tasks.Task<T> ParseAsync<T>(Stream stream)
        {
            // The stream is rewound and closed inside the task, so the caller must leave it
            // untouched until the task completes.
            return System.Threading.Tasks.Task<T>.Factory.StartNew(() =>
            {
                return Parse<T>(stream);
            });
        }

        /// <summary>
        /// Charger un objet à partir du contenu du JSON indiqué de façon asynchrone
        /// </summary>
        /// <typeparam name="T">Le type d'objet chargé</typeparam>
        /// <param name="json">Le contenu du JSON à parser</param>
        /// <returns>L'objet parsé</returns>
        public static System.Threading.Tasks.Task<T> ParseStringAsync<T>(string json)
        {
            // A null json string faults the task rather than throwing at the call site.
            return System.Threading.Tasks.Task<T>.Factory.StartNew(() =>
            {
                return ParseString<T>(json);
            });
        }

        /// <summary>
        /// Charger un objet à partir du contenu du JSON indiqué
        /// </summary>
        /// <typeparam name="T">Le type d'objet</typeparam>
        /// <param name="json">Le contenu du JSON à parser</param>
        /// <returns>L'objet parsé</returns>
        public static T ParseString<T>(string json)
        {
            // A bare array is wrapped first, so T must then expose a DataValues member to receive
            // it.
            return Parse<T>(ReadJson(json));
        }

        /// <summary>
        /// Charger un objet à partir du stream
        /// </summary>
        /// <typeparam name="T">Le type d'objet</typeparam>
        /// <param name="stream">Le stream source</param>
        /// <returns>L'objet parsé</returns>
        public static T Parse<T>(Stream stream)
        {
            // The JSON is read into an in-memory copy, and that copy is the stream disposed here.
            using (Stream jsonStream = ReadJson(stream))
            {
                DataContractJsonSerializer s = new DataContractJsonSerializer(typeof(T));
                // The serializer reads the wrapped text, not the original, so T must match the
                // wrapped shape when the input is an array.
                return (T)s.ReadObject(jsonStream);
            }
        }

        /// <summary>
        /// Enregistre un fichier JSON
        /// </summary>
        /// <typeparam name="T">Le type d'objet d'origine</typeparam>
        /// <param name="filename">Le nom du fichier</param>
        /// <param name="objectItem">L'objet d'origine</param>
        public static void Save<T>(string filename, T objectItem)
        {
            // An existing file is truncated, and no other process may open it while it is being
            // written.
            using (var stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                Save<T>(stream, objectItem);
            }
        }

        /// <summary>
        /// Enregistre un fichier JSON
        /// </summary>
        /// <typeparam name="T">Le type d'objet d'origine</typeparam>
        /// <param name="stream">Le flux de sortie</param>
        /// <param name="objectItem">L'objet d'origine</param>
        public static void Save<T>(Stream stream, T objectItem)
        {
            // Serializing to memory first means a failing WriteObject leaves the target stream
            // unwritten.
            using (MemoryStream ms = new MemoryStream())
            {
                DataContractJsonSerializer s = new DataContractJsonSerializer(typeof(T));
                s.WriteObject(ms, objectItem);
                // The buffer is appended at the target's current position, and the target stays
                // open.
                ms.WriteTo(stream);
            }
        }

        /// <summary>
        /// Enregistre un fichier JSON de façon asynchrone
        /// </summary>
        /// <typeparam name="T">Le type d'objet d'origine</typeparam>
        /// <param name="filename">Le nom du fichier</param>
        /// <param name="objectItem">L'objet d'origine</param>
        /// <returns>La tache en cours</returns>
        public static System.Threading.Tasks.Task SaveAsync<T>(string filename, T objectItem)
        {
            return System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                Save<T>(filename, objectItem);
            });
        }

        /// <summary>
        /// Enregistre un fichier JSON de façon asynchrone
        /// </summary>
        /// <typeparam name="T">Le type d'objet d'origine</typeparam>
        /// <param name="stream">Le flux de sortie</param>
        /// <param name="objectItem">L'objet d'origine</param>
        /// <returns>La tache en cours</returns>
        public static System.Threading.Tasks.Task SaveAsync<T>(Stream stream, T objectItem)
        {
            // Ownership of the stream stays with the caller, who must wait for the task before
            // using or closing it.
            return System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                Save<T>(stream, objectItem);
            });
        }

        /// <summary>
        /// Charger un flux JSON
        /// </summary>
        /// <param name="json">Le contenu du JSON à parser</param>
        /// <returns>Le flux chargé</returns>
        private static Stream ReadJson(string json)
        {
            // Only a '[' in the very first character triggers the wrap. Leading whitespace, or a
            // BOM left in the text, prevents it. A null json throws NullReferenceException.
            if(json.StartsWith("["))
            {
                // For example, "[1,2]" becomes { "DataValues": [1,2] }, which deserializes as an
                // object whose DataValues holds the array.
                json = "{ \"DataValues\": " + json + " }";
            }
            // UTF-8 is used here regardless of the encoding the text originally came from.
            return new MemoryStream(Encoding.UTF8.GetBytes(json));
        }

        /// <summary>
        /// Charger un flux JSON
        /// </summary>
        /// <param name="stream">Le flux contenant le JSON</param>
        /// <returns>Le flux chargé</returns>
        private static Stream ReadJson(Stream stream)
        {
            // Setting Position requires a seekable stream, or it throws. Reading always restarts
            // from the beginning, regardless of where the caller left the stream.
            stream.Position = 0;
            // Disposing the reader also closes the caller's stream, so that stream cannot be used
            // after parsing.
            using (StreamReader reader = new StreamReader(stream))
            {
                return ReadJson(reader.ReadToEnd());
            }
        }
    }
}
