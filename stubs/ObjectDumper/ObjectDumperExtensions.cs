// Stand-in for the ObjectDumper library (namespace ObjectDumper, extension DumpToString), which no package
// registry reachable here serves. Written from the add-in's calls: they put the result into their log messages.
// It writes the name and the object's public properties, one per line; for a collection (not a string) the items.
// It never throws: a getter that throws (COM objects, Outlook stand-ins) is written as the exception's type.

using System;
using System.Collections;
using System.Reflection;
using System.Text;

namespace ObjectDumper
{
    public static class ObjectDumperExtensions
    {
        public static string DumpToString<T>(this T obj, string name)
        {
            var text = new StringBuilder();
            text.Append(name).Append(" = ");
            if (obj == null)
            {
                return text.Append("null").ToString();
            }

            text.Append("{").Append(obj.GetType().Name).Append("}");
            if (obj is string || obj.GetType().IsPrimitive)
            {
                return text.Append(" ").Append(obj).ToString();
            }

            var items = obj as IEnumerable;
            if (items != null)
            {
                try
                {
                    foreach (object item in items)
                    {
                        text.AppendLine().Append("    ").Append(Describe(item));
                    }
                }
                catch (Exception ex)
                {
                    text.AppendLine().Append("    <").Append(ex.GetType().Name).Append(">");
                }

                return text.ToString();
            }

            foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    text.AppendLine().Append("    ").Append(property.Name).Append(": ").Append(Read(property, obj));
                }
            }

            return text.ToString();
        }

        private static string Read(PropertyInfo property, object obj)
        {
            try
            {
                object value = property.GetValue(obj, null);
                return value == null ? "null" : value.ToString();
            }
            catch (Exception ex)
            {
                Exception cause = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                return "<" + cause.GetType().Name + ">";
            }
        }

        private static string Describe(object item)
        {
            if (item == null)
            {
                return "null";
            }

            var fields = new StringBuilder(item.ToString());
            foreach (FieldInfo field in item.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                fields.Append(" ").Append(field.Name).Append("=").Append(field.GetValue(item));
            }

            return fields.ToString();
        }
    }
}
