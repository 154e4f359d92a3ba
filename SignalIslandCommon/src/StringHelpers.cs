/*
 * Gathers string formatting and XML serialization helpers. The format methods differ only in
 * culture: the current culture for text shown to users, and the invariant culture for logs and
 * culture-neutral strings. Serialization turns an object into an XML string with XmlSerializer,
 * labelled UTF-8, and can write it to a file. Deserialization reads a file and rebuilds an object
 * of a given type. The file-level methods log every exception through Logging and return false, an
 * empty string or null instead of throwing.
 */
namespace SignalIslandCommon
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml.Serialization;

    public static class StringHelpers
    {
        public static string FormatMonitorValue(string formatString, string units, decimal value)
        {
            // Braces are stripped, so "{0.00}" becomes the custom format "0.00". With units "V"
            // and value 3.456, the result is "3.46 V" where the current culture uses a dot.
            formatString = formatString.Replace("{", "");
            formatString = formatString.Replace("}", "");

            // If nothing is left after stripping, the format falls back to "0", which rounds to a
            // whole number: 3.456 gives "3 V".
            if (formatString == string.Empty)
            {
                formatString = "0";
            }

            return value.ToString(formatString, CultureInfo.CurrentCulture) + " " + units;
        }

        public static string FormatUI(string formatStr, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, formatStr, args);
        }

        public static string FormatLog(string formatStr, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, formatStr, args);
        }

        public static string FormatNeutral(string formatStr, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, formatStr, args);
        }

        /// <summary>
        /// An existing file is overwritten. Returns false after logging any exception together with
        /// the path; when nothing could be serialised, the file is left as it was.
        /// </summary>
        public static bool SerializeToFile(string filePath, object itemToSerialize)
        {
            try
            {
                string xml = SerializeToXml(itemToSerialize);
                // SerializeToXml returns an empty string after catching an exception, so this
                // stops before the file is created or truncated.
                if (xml.Length == 0)
                {
                    Logging.LogError("Nothing serialized to filepath: " + filePath);
                    return false;
                }

                // CreateText truncates an existing file; disposing the writer after the return
                // flushes the XML to disk.
                using (StreamWriter sw = File.CreateText(filePath))
                {
                    if (sw != null)
                    {

                        sw.Write(xml);
                        return true;
                    }
                }
            }
            catch (Exception ex) 
            {
                Logging.LogException(ex, "Exception serialize to filepath: " + filePath);
            }

            return false;
        }

        public static string SerializeToXml(object itemToSerialize)
        {
            try
            {
                using (UTF8StringWriter textWriter = new UTF8StringWriter(new StringBuilder(), Encoding.UTF8))
                {
                    // The serializer is built for the runtime type, so a derived object is written
                    // as its own type; a null item throws here and leads to an empty result.
                    XmlSerializer serializer = new XmlSerializer(itemToSerialize.GetType());
                    serializer.Serialize(textWriter, itemToSerialize);
                    // The document's XML declaration names utf-8 because of the writer's
                    // overridden Encoding.
                    return textWriter.ToString();
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
            return string.Empty;
        }

        public static object DeserializeFile(string path, Type itemType)
        {
            // A null or empty path, a missing file, or any read or parse exception makes this
            // return null after logging.
            if (string.IsNullOrEmpty(path))
            {
                Logging.LogError("Empty path passed to DeserializeFile");
                return null;
            }

            if (!File.Exists(path))
            {
                Logging.LogError("Invalid path passed to DeserializeFile: " + path);
                return null;
            }

            try
            {
                Logging.LogInfo("Deserializing File: " + path);
                using (StreamReader sr = File.OpenText(path))
                {
                    string xml = sr.ReadToEnd();
                    // Parse errors thrown by DeserializeObject are caught by the handler below.
                    return DeserializeObject(xml, itemType);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex, "Exception occurred during file deserialization");
            }

            return null;
        }

        /// <summary>
        /// Nothing is caught here: malformed XML or XML for another type throws
        /// InvalidOperationException to the caller.
        /// </summary>
        public static object DeserializeObject(string xml, Type itemType)
        {
            using (StringReader reader = new StringReader(xml))
            {
                XmlSerializer serializer = new XmlSerializer(itemType);
                return serializer.Deserialize(reader);
            }
        }

        // Allows for UTF8 encoding in the string write using the .NET serializer
        private class UTF8StringWriter : StringWriter
        {
            private Encoding stringEncoding;
            /// <summary>
            /// Numbers written through this writer are formatted with the invariant culture.
            /// </summary>
            public UTF8StringWriter(StringBuilder builder, Encoding encoding) :
                // ReSharper disable once RedundantNameQualifier
                base(builder, System.Globalization.CultureInfo.InvariantCulture)
            {
                stringEncoding = encoding;
            }

            /// <summary>
            /// StringWriter reports UTF-16 by default, and XmlSerializer copies the writer's
            /// Encoding into the XML declaration; returning the stored encoding makes the
            /// declaration say utf-8 instead.
            /// </summary>
            public override Encoding Encoding
            {
                get
                {
                    return stringEncoding;
                }
            }
        }

    }
}
