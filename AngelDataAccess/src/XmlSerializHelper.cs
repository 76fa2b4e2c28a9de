using System.IO;
using System.Xml.Serialization;

namespace RALRAVIA.Model
{
    public class XmlSerializHelper
    {
        /// <summary>
        /// 反序列化XML
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public static T Deserialize<T>(string filePath)
        {
            T t = default(T);
            // A missing file yields default(T), null for reference types, not an exception.
            if (File.Exists(filePath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (Stream stream = File.OpenRead(filePath))
                    t = (T)serializer.Deserialize(stream);
            }
            return t;
        }
        /// <summary>
        /// 序列化XML
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public static void Serialize<T>(string filePath, T instance)
        {
            // A null instance is skipped and leaves any existing file as it is.
            if (instance != null)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                // CreateText overwrites the file and writes UTF-8.
                using (StreamWriter sw = File.CreateText(filePath))
                    serializer.Serialize(sw, instance);
            }
        }
    }
}
