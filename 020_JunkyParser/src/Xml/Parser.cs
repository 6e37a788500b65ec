namespace JunkyParser.Xml
{
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Classe utilisée pour parser les fichiers
    /// </summary>
    public class Parser
    {
        /// <summary>
        /// Charger le XML à partir du fichier indiqué
        /// </summary>
        /// <typeparam name="T">Le type d'objet lors du retour</typeparam>
        /// <param name="filename">Le chemin du fichier</param>
        /// <returns>L'objet parsé</returns>
        public static T Parse<T>(string filename)
        {
            // Shared read access lets other readers keep the file open while it is parsed. A
            // missing file throws here, before any deserialization.
            using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The file stream is disposed when this returns, so the whole object is built
                // before the file is released.
                return Parse<T>(stream);
            }
        }

        /// <summary>
        /// Charger un objet
        /// </summary>
        /// <typeparam name="T">Le type d'objet</typeparam>
        /// <param name="stream">Le stream source</param>
        /// <returns>L'objet parsé</returns>
        public static T Parse<T>(Stream stream)
        {
            // The type T must be serializable by XmlSerializer, which requires a public type with
            // a parameterless constructor.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // Reading starts at the stream's current position, and the stream is left open for the
            // caller to dispose.
            return (T)serializer.Deserialize(stream);
        }

        /// <summary>
        /// Charger un objet à partir du chemin d'accès du fichier de façon asynchrone
        /// </summary>
        /// <typeparam name="T">Le type d'objet chargé</typeparam>
        /// <param name="filename">Le chemin d'accès du fichier</param>
        /// <returns>L'objet parsé</returns>
        public static System.Threading.Tasks.Task<T> ParseAsync<T>(string filename)
        {
            // The parse runs on a thread-pool task, and any exception surfaces when the task is
            // awaited or its result is read.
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
            // The caller keeps ownership of the stream and must not read, move or dispose it until
            // the task has completed.
            return System.Threading.Tasks.Task<T>.Factory.StartNew(() =>
            {
                return Parse<T>(stream);
            });
        }

        /// <summary>
        /// Enregistre un fichier XML
        /// </summary>
        /// <typeparam name="T">Le type d'objet d'origine</typeparam>
        /// <param name="filename">Le nom du fichier</param>
        /// <param name="objectItem">L'objet d'origine</param>
        public static void Save<T>(string filename, T objectItem)
        {
            // FileMode.Create truncates an existing file. Because sharing is denied, a concurrent
            // reader or writer of the same path fails while saving.
            using (var stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                Save<T>(stream, objectItem);
            }
        }

        /// <summary>
        /// Enregistre un fichier XML
        /// </summary>
        /// <typeparam name="T">Le type d'objet d'origine</typeparam>
        /// <param name="stream">Le flux de sortie</param>
        /// <param name="objectItem">L'objet d'origine</param>
        public static void Save<T>(Stream stream, T objectItem)
        {
            // The whole document is serialized into memory first, then copied to the target in one
            // write. A serialization failure therefore writes nothing to the target stream.
            using (MemoryStream memoryStream = new MemoryStream())
            using (StreamWriter writer = new StreamWriter(memoryStream))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(writer, objectItem);
                // The target stream is neither disposed nor rewound, so the caller decides when to
                // flush or close it.
                memoryStream.WriteTo(stream);
            }
        }

        /// <summary>
        /// Enregistre un fichier XML de façon asynchrone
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
        /// Enregistre un fichier XML de façon asynchrone
        /// </summary>
        /// <typeparam name="T">Le type d'objet d'origine</typeparam>
        /// <param name="stream">Le flux de sortie</param>
        /// <param name="objectItem">L'objet d'origine</param>
        /// <returns>La tache en cours</returns>
        public static System.Threading.Tasks.Task SaveAsync<T>(Stream stream, T objectItem)
        {
            // The caller must not write to or dispose the stream until the task has completed.
            return System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                Save<T>(stream, objectItem);
            });
        }
    }
}
