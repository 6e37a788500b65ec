using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace DxEngine.Utils
{
    /// <summary>
    /// Serializes or deserializes object instances of a given type into corresponding XML type
    /// </summary>
    internal class XmlParser
    {
        #region Parse
        /// <summary>
        /// Parses the given file.
        /// </summary>
        /// <typeparam name="T">Type of the object you are expecting</typeparam>
        /// <param name="filename">Path/filename to load</param>
        /// <returns>type</returns>
        public static T Parse<T>(string filename)
        {
            // FileShare.Read lets others read the file, but not write it, while it is parsed; the
            // file is closed after parsing.
            using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return Parse<T>(fs);
            }
        }

        /// <summary>
        /// Parses the given stream.
        /// </summary>
        /// <typeparam name="T">Type of the object you are expecting</typeparam>
        /// <param name="stream">stream to use</param>
        /// <returns></returns>
        public static T Parse<T>(Stream stream)
        {
            // XmlSerializer needs T to be public with a parameterless constructor.
            var serializer = new XmlSerializer(typeof(T));

            // Deserialize the XML and return an object instance
            // contained in the stream parameter.
            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            // DTDs are rejected and no resolver is set, so a document with a DOCTYPE throws
            // instead of loading external content.
            using (var reader = XmlReader.Create(stream, readerSettings))
            {
                // Content that does not match T throws InvalidOperationException wrapping the XML
                // error.
                return (T)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Parses the file asynchronously.
        /// </summary>
        /// <typeparam name="T">Type of the object you are expecting</typeparam>
        /// <param name="filename">Path/filename to load</param>
        /// <returns></returns>
        public static Task<T> ParseAsync<T>(string filename)
        {
            // Runs on the thread pool; exceptions surface only when the task is awaited or its
            // Result is read.
            return Task<T>.Factory.StartNew(() => Parse<T>(filename));
        }

        /// <summary>
        /// Parses the stream asynchronously.
        /// </summary>
        /// <typeparam name="T">Type of the object you are expecting</typeparam>
        /// <param name="stream">stream to use</param>
        /// <returns></returns>
        public static Task<T> ParseAsync<T>(Stream stream)
        {
            // The caller must keep the stream open and unused until the task completes; the stream
            // is not disposed here.
            return Task<T>.Factory.StartNew(() => Parse<T>(stream));
        }
        #endregion


        #region Save
        /// <summary>
        /// Saves the object to file.
        /// </summary>
        /// <typeparam name="T">Type of the parameter</typeparam>
        /// <param name="filename">Path/filename to save</param>
        /// <param name="objectItem">Object to serialize</param>
        public static void Save<T>(string filename, T objectItem)
        {
            // FileMode.Create truncates an existing file; FileShare.None blocks other opens until
            // writing ends.
            using (var fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                Save(fs, objectItem);
            }
        }

        /// <summary>
        /// Saves the object to stream.
        /// </summary>
        /// <typeparam name="T">Type of the parameter</typeparam>
        /// <param name="stream">Stream to use</param>
        /// <param name="objectItem">Object to serialize</param>
        public static void Save<T>(Stream stream, T objectItem)
        {
            // The whole document is built in memory, then copied to stream in one write; stream
            // itself is left open.
            using (var ms = new MemoryStream())
            {
                using (var tw = new StreamWriter(ms))
                {
                    var serializer = new XmlSerializer(typeof(T));

                    // Serialize the object and write it to the stream
                    serializer.Serialize(tw, objectItem);
                    ms.WriteTo(stream);
                }
            }
        }

        /// <summary>
        /// Saves the object to file.
        /// </summary>
        /// <typeparam name="T">Type of the parameter</typeparam>
        /// <param name="filename">Path/filename to save</param>
        /// <param name="objectItem">Object to serialize</param>
        public static Task SaveAsync<T>(string filename, T objectItem)
        {
            return Task.Factory.StartNew(() => Save(filename, objectItem));
        }

        /// <summary>
        /// Saves the object to stream.
        /// </summary>
        /// <typeparam name="T">Type of the parameter</typeparam>
        /// <param name="stream">Stream to use</param>
        /// <param name="objectItem">Object to serialize</param>
        public static Task SaveAsync<T>(Stream stream, T objectItem)
        {
            // The stream must stay open and unused by the caller until the task completes.
            return Task.Factory.StartNew(() => Save(stream, objectItem));
        }
        #endregion
    }
}
