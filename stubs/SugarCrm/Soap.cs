// Stand-in for the SugarCRM server and the licence service: SOAP 1.1 rpc/encoded as nusoap (SugarCRM's SOAP
// library) speaks it. Reading resolves multi-reference values (href="#id1" → the element with id="id1"), as .NET
// and Mono clients send structs and arrays; writing produces typed elements and SOAP-ENC:Array arrays.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace SugarCrmStandIn
{
    public static class SoapNs
    {
        public const string Envelope = "http://schemas.xmlsoap.org/soap/envelope/";
        public const string Encoding = "http://schemas.xmlsoap.org/soap/encoding/";
        public const string Xsi = "http://www.w3.org/2001/XMLSchema-instance";
        public const string Xsd = "http://www.w3.org/2001/XMLSchema";
        public const string Sugar = "http://www.sugarcrm.com/sugarcrm";
    }

    /// <summary>The call in a SOAP request: the first element of the Body, its arguments by name.</summary>
    public sealed class SoapRequest
    {
        private readonly Dictionary<string, XElement> ids;
        private readonly XElement call;

        private SoapRequest(XElement call, Dictionary<string, XElement> ids)
        {
            this.call = call;
            this.ids = ids;
        }

        public string Method
        {
            get { return call.Name.LocalName; }
        }

        public string Namespace
        {
            get { return call.Name.NamespaceName; }
        }

        public static SoapRequest Parse(byte[] body)
        {
            XDocument document;
            try
            {
                using (var stream = new MemoryStream(body))
                {
                    document = XDocument.Load(stream);
                }
            }
            catch (XmlException e)
            {
                throw CrmError.BadRequest("the request is not XML: " + e.Message);
            }
            var envelope = document.Root;
            if (envelope == null || envelope.Name != XName.Get("Envelope", SoapNs.Envelope))
            {
                throw CrmError.BadRequest("the request is not a SOAP 1.1 envelope");
            }
            var soapBody = envelope.Element(XName.Get("Body", SoapNs.Envelope)) ?? throw CrmError.BadRequest("the envelope has no Body");
            var call = soapBody.Elements().FirstOrDefault() ?? throw CrmError.BadRequest("the Body is empty");
            var ids = new Dictionary<string, XElement>(StringComparer.Ordinal);
            foreach (var element in envelope.Descendants())
            {
                var id = element.Attribute("id");
                if (id != null)
                {
                    ids[id.Value] = element;
                }
            }
            return new SoapRequest(call, ids);
        }

        /// <summary>The argument by its name (a client leaves a null argument out: then IsNull).</summary>
        public SoapValue Arg(string name)
        {
            var element = call.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            return new SoapValue(Resolve(element), ids);
        }

        internal static XElement Resolve(XElement element, Dictionary<string, XElement> ids)
        {
            for (int depth = 0; element != null && depth < 64; depth++)
            {
                var href = element.Attribute("href");
                if (href == null)
                {
                    return element;
                }
                XElement target;
                if (!href.Value.StartsWith("#", StringComparison.Ordinal) || !ids.TryGetValue(href.Value.Substring(1), out target))
                {
                    throw CrmError.BadRequest("unresolved reference " + href.Value);
                }
                element = target;
            }
            return element;
        }

        private XElement Resolve(XElement element)
        {
            return Resolve(element, ids);
        }
    }

    /// <summary>One value of a request: a string, a struct (fields by name) or an array (items).</summary>
    public sealed class SoapValue
    {
        private readonly XElement element;
        private readonly Dictionary<string, XElement> ids;

        internal SoapValue(XElement element, Dictionary<string, XElement> ids)
        {
            this.element = element;
            this.ids = ids;
        }

        public bool IsNull
        {
            get
            {
                if (element == null)
                {
                    return true;
                }
                var nil = element.Attribute(XName.Get("nil", SoapNs.Xsi));
                return nil != null && (nil.Value == "true" || nil.Value == "1");
            }
        }

        public string AsString()
        {
            return IsNull ? null : element.Value;
        }

        public int AsInt(int fallback)
        {
            int value;
            return !IsNull && int.TryParse(element.Value.Trim(), out value) ? value : fallback;
        }

        public bool AsBool(bool fallback)
        {
            if (IsNull)
            {
                return fallback;
            }
            var text = element.Value.Trim();
            if (text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (text == "0" || text.Equals("false", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return fallback;
        }

        public SoapValue Field(string name)
        {
            var child = IsNull ? null : element.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            return new SoapValue(SoapRequest.Resolve(child, ids), ids);
        }

        public IEnumerable<SoapValue> Items()
        {
            if (IsNull)
            {
                return Enumerable.Empty<SoapValue>();
            }
            return element.Elements().Select(e => new SoapValue(SoapRequest.Resolve(e, ids), ids)).ToList();
        }

        /// <summary>A string array (select_fields); null when the argument is absent.</summary>
        public List<string> AsStringList()
        {
            return IsNull ? null : Items().Select(i => i.AsString()).ToList();
        }

        /// <summary>A name_value array; null when the argument is absent.</summary>
        public List<KeyValuePair<string, string>> AsNameValues()
        {
            return IsNull ? null : Items().Select(i => new KeyValuePair<string, string>(i.Field("name").AsString(), i.Field("value").AsString())).ToList();
        }
    }

    /// <summary>Writes one SOAP response or fault, as nusoap does (SOAP-ENV, SOAP-ENC, xsd, xsi, tns prefixes).</summary>
    public sealed class SoapWriter
    {
        private readonly XmlWriter writer;

        private SoapWriter(XmlWriter writer)
        {
            this.writer = writer;
        }

        /// <summary>A response envelope: &lt;ns1:{method}Response&gt; whose content is written by <paramref name="content"/>.</summary>
        public static byte[] Response(string method, string serviceNamespace, Action<SoapWriter> content)
        {
            return Envelope(serviceNamespace, w =>
            {
                w.writer.WriteStartElement("ns1", method + "Response", serviceNamespace);
                content?.Invoke(w);
                w.writer.WriteEndElement();
            });
        }

        /// <summary>A fault: faultcode as SugarCRM sends it (its error number, e.g. 40), faultstring, detail.</summary>
        public static byte[] Fault(string serviceNamespace, string code, string text, string detail)
        {
            return Envelope(serviceNamespace, w =>
            {
                w.writer.WriteStartElement("SOAP-ENV", "Fault", SoapNs.Envelope);
                w.String("faultcode", code);
                w.String("faultactor", string.Empty);
                w.String("faultstring", text);
                w.String("detail", detail);
                w.writer.WriteEndElement();
            });
        }

        public void String(string name, string value)
        {
            writer.WriteStartElement(name);
            writer.WriteAttributeString("xsi", "type", SoapNs.Xsi, "xsd:string");
            writer.WriteString(Clean(value ?? string.Empty));
            writer.WriteEndElement();
        }

        public void Int(string name, int value)
        {
            writer.WriteStartElement(name);
            writer.WriteAttributeString("xsi", "type", SoapNs.Xsi, "xsd:int");
            writer.WriteString(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        public void Bool(string name, bool value)
        {
            writer.WriteStartElement(name);
            writer.WriteAttributeString("xsi", "type", SoapNs.Xsi, "xsd:boolean");
            writer.WriteString(value ? "true" : "false");
            writer.WriteEndElement();
        }

        /// <summary>A struct of the service's type <paramref name="type"/> (written as tns:type).</summary>
        public void Struct(string name, string type, Action body)
        {
            writer.WriteStartElement(name);
            writer.WriteAttributeString("xsi", "type", SoapNs.Xsi, "tns:" + type);
            body();
            writer.WriteEndElement();
        }

        /// <summary>A SOAP-ENC:Array of <paramref name="items"/>; <paramref name="itemType"/> is "tns:…" or "xsd:…".</summary>
        public void Array<T>(string name, string itemType, IReadOnlyCollection<T> items, Action<T> writeItem)
        {
            writer.WriteStartElement(name);
            writer.WriteAttributeString("xsi", "type", SoapNs.Xsi, "SOAP-ENC:Array");
            writer.WriteAttributeString("SOAP-ENC", "arrayType", SoapNs.Encoding, itemType + "[" + items.Count + "]");
            foreach (var item in items)
            {
                writeItem(item);
            }
            writer.WriteEndElement();
        }

        public void NameValues(string name, IReadOnlyCollection<KeyValuePair<string, string>> pairs)
        {
            Array(name, "tns:name_value", pairs, pair => Struct("item", "name_value", () =>
            {
                String("name", pair.Key);
                String("value", pair.Value);
            }));
        }

        private static byte[] Envelope(string serviceNamespace, Action<SoapWriter> body)
        {
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = false, NewLineHandling = NewLineHandling.Entitize };
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("SOAP-ENV", "Envelope", SoapNs.Envelope);
                    writer.WriteAttributeString("SOAP-ENV", "encodingStyle", SoapNs.Envelope, SoapNs.Encoding);
                    writer.WriteAttributeString("xmlns", "xsd", null, SoapNs.Xsd);
                    writer.WriteAttributeString("xmlns", "xsi", null, SoapNs.Xsi);
                    writer.WriteAttributeString("xmlns", "SOAP-ENC", null, SoapNs.Encoding);
                    writer.WriteAttributeString("xmlns", "tns", null, serviceNamespace);
                    writer.WriteStartElement("SOAP-ENV", "Body", SoapNs.Envelope);
                    body(new SoapWriter(writer));
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
                return stream.ToArray();
            }
        }

        /// <summary>Drops characters XML 1.0 cannot carry (a database value may hold them).</summary>
        private static string Clean(string value)
        {
            if (value.All(XmlConvert.IsXmlChar))
            {
                return value;
            }
            var sb = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                if (XmlConvert.IsXmlChar(value[i]))
                {
                    sb.Append(value[i]);
                }
                else if (i + 1 < value.Length && XmlConvert.IsXmlSurrogatePair(value[i + 1], value[i]))
                {
                    sb.Append(value[i]).Append(value[i + 1]);
                    i++;
                }
            }
            return sb.ToString();
        }
    }
}
