/*
 * Writes an object of type T to an XML file with XmlSerializer and reads it back.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace FastCAD
{
    public class Xml<T>
    {
        /// <summary>
        /// 将对象序列化到XML文件
        /// </summary>
        /// <param name="t">对象</param>
        /// <param name="filePath">文件路径</param>
        public static void Serializer(T t, string filePath)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // StreamWriter replaces an existing file and writes UTF-8.
            using (StreamWriter writer = new StreamWriter(filePath))
            {
                serializer.Serialize(writer, t);
            }
        }

        /// <summary>
        /// 从XML文件反序列化对象
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns>对象</returns>
        public static T Deserializer(string filePath)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // DTDs are prohibited, so a file containing one makes XmlReader throw, and external
            // resources are not resolved.
            XmlReaderSettings settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Prohibit,
                XmlResolver = null
            };
            using (XmlReader reader = XmlReader.Create(filePath, settings))
            {
                // A root element that does not match T makes Deserialize throw
                // InvalidOperationException.
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
