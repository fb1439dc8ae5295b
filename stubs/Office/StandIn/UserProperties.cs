// Part of the stand-in for Outlook/Office/VSTO (not the real product): item user properties and folder field definitions.

namespace OfficeStandIn
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using Microsoft.Office.Interop.Outlook;

    /// <summary>
    /// An item's user properties. Add returns the existing property when the name is taken (any case) and, unless
    /// AddToFolderFields is false, defines the field in the item's folder (UserDefinedProperties).
    /// </summary>
    public class OutlookUserProperties : UserProperties, IEnumerable<OutlookUserProperty>
    {
        private readonly OutlookItem owner;
        private List<OutlookUserProperty> list = new List<OutlookUserProperty>();
        private List<KeyValuePair<OutlookUserProperty, object>> snapshot;

        internal OutlookUserProperties(OutlookItem owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get
            {
                lock (this.owner.Session.SyncRoot)
                {
                    return this.list.Count;
                }
            }
        }

        /// <summary>By name (null when missing) or by position (1-based).</summary>
        public UserProperty this[object Index]
        {
            get
            {
                string name = Index as string;
                if (name != null)
                {
                    return this.FindProperty(name);
                }

                lock (this.owner.Session.SyncRoot)
                {
                    int position = Convert.ToInt32(Index, CultureInfo.InvariantCulture);
                    if (position < 1 || position > this.list.Count)
                    {
                        throw OutlookErrors.Error("Array index out of bounds.");
                    }

                    return this.list[position - 1];
                }
            }
        }

        /// <summary>
        /// DisplayFormat is ignored in this stub. Outlook uses it to set how the property's value
        /// is displayed.
        /// </summary>
        public UserProperty Add(string Name, OlUserPropertyType Type, [Optional] object AddToFolderFields, [Optional] object DisplayFormat)
        {
            if (string.IsNullOrEmpty(Name))
            {
                throw OutlookErrors.Error("A user property needs a name.");
            }

            OutlookUserProperty property;
            lock (this.owner.Session.SyncRoot)
            {
                property = this.FindProperty(Name);
                if (property == null)
                {
                    property = new OutlookUserProperty(this, Name, Type);
                    this.list.Add(property);
                    this.owner.MarkDirty();
                }
            }

            bool toFolder = OutlookErrors.IsMissing(AddToFolderFields) || Convert.ToBoolean(AddToFolderFields, CultureInfo.InvariantCulture);
            OutlookFolder folder = this.owner.Parent;
            if (toFolder && folder != null)
            {
                ((OutlookUserDefinedProperties)folder.UserDefinedProperties).Define(Name, Type);
            }

            return property;
        }

        /// <summary>
        /// Custom is ignored here, so only the item's user properties are searched. In Outlook,
        /// passing false makes Find look among the item's built-in properties instead.
        /// </summary>
        public UserProperty Find(string Name, [Optional] object Custom)
        {
            return this.FindProperty(Name);
        }

        public IEnumerator<OutlookUserProperty> GetEnumerator()
        {
            lock (this.owner.Session.SyncRoot)
            {
                return ((IEnumerable<OutlookUserProperty>)this.list.ToArray()).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        internal OutlookItem Owner
        {
            get { return this.owner; }
        }

        internal OutlookUserProperty FindProperty(string name)
        {
            lock (this.owner.Session.SyncRoot)
            {
                return this.list.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        internal void Remove(OutlookUserProperty property)
        {
            lock (this.owner.Session.SyncRoot)
            {
                this.list.Remove(property);
            }

            this.owner.MarkDirty();
        }

        internal void TakeSnapshot()
        {
            this.snapshot = new List<KeyValuePair<OutlookUserProperty, object>>();
            foreach (OutlookUserProperty property in this.list)
            {
                this.snapshot.Add(new KeyValuePair<OutlookUserProperty, object>(property, property.RawValue));
            }
        }

        internal void RestoreSnapshot()
        {
            if (this.snapshot == null)
            {
                return;
            }

            this.list = new List<OutlookUserProperty>();
            foreach (KeyValuePair<OutlookUserProperty, object> pair in this.snapshot)
            {
                pair.Key.RawValue = pair.Value;
                this.list.Add(pair.Key);
            }
        }

        internal void CopyFrom(OutlookUserProperties other)
        {
            this.list = new List<OutlookUserProperty>();
            foreach (OutlookUserProperty property in other.list)
            {
                OutlookUserProperty copy = new OutlookUserProperty(this, property.Name, property.Type);
                copy.RawValue = property.RawValue;
                this.list.Add(copy);
            }
        }
    }

    /// <summary>
    /// A user property. Value is converted to the property's type: text (an unset one is ""), date (unset: 4501-01-01)
    /// or yes/no (unset: false); a value that cannot be converted throws COMException (type mismatch).
    /// </summary>
    public class OutlookUserProperty : UserProperty
    {
        private readonly OutlookUserProperties owner;

        internal OutlookUserProperty(OutlookUserProperties owner, string name, OlUserPropertyType type)
        {
            this.owner = owner;
            this.Name = name;
            this.Type = type;
            this.RawValue = DefaultValue(type);
        }

        public string Name { get; private set; }

        public OlUserPropertyType Type { get; private set; }

        public dynamic Value
        {
            get
            {
                return this.RawValue;
            }

            set
            {
                object converted = ConvertValue((object)value, this.Type);
                lock (this.owner.Owner.Session.SyncRoot)
                {
                    this.RawValue = converted;
                }

                this.owner.Owner.MarkDirty();
            }
        }

        internal object RawValue { get; set; }

        public void Delete()
        {
            this.owner.Remove(this);
        }

        public override string ToString()
        {
            return this.Name + " = " + this.RawValue;
        }

        private static object DefaultValue(OlUserPropertyType type)
        {
            switch (type)
            {
                case OlUserPropertyType.olDateTime:
                    return OutlookItem.NoDate;
                case OlUserPropertyType.olYesNo:
                    return false;
                default:
                    return string.Empty;
            }
        }

        private static object ConvertValue(object value, OlUserPropertyType type)
        {
            if (value == null || value is DBNull)
            {
                return DefaultValue(type);
            }

            try
            {
                switch (type)
                {
                    case OlUserPropertyType.olDateTime:
                        return value is string
                            ? DateTime.Parse((string)value, CultureInfo.CurrentCulture)
                            : Convert.ToDateTime(value, CultureInfo.CurrentCulture);
                    case OlUserPropertyType.olYesNo:
                        return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                    case OlUserPropertyType.olText:
                        return Convert.ToString(value, CultureInfo.CurrentCulture);
                    default:
                        return value;
                }
            }
            catch (FormatException)
            {
                throw OutlookErrors.Error("Type mismatch: \"" + value + "\" is not a value for a " + type + " property.");
            }
            catch (InvalidCastException)
            {
                throw OutlookErrors.Error("Type mismatch: \"" + value + "\" is not a value for a " + type + " property.");
            }
        }
    }

    /// <summary>A folder's field definitions (needed by Outlook before Find/Restrict can use a user property).</summary>
    public class OutlookUserDefinedProperties : UserDefinedProperties, IEnumerable<OutlookUserDefinedProperty>
    {
        private readonly object syncRoot = new object();
        private readonly List<OutlookUserDefinedProperty> list = new List<OutlookUserDefinedProperty>();

        internal OutlookUserDefinedProperties()
        {
        }

        public int Count
        {
            get
            {
                lock (this.syncRoot)
                {
                    return this.list.Count;
                }
            }
        }

        /// <summary>The definition with that name (any case), or null.</summary>
        public UserDefinedProperty Find(string Name)
        {
            lock (this.syncRoot)
            {
                return this.list.Find(p => string.Equals(p.Name, Name, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>Defines a field; COMException when the folder already has one with that name.</summary>
        public UserDefinedProperty Add(string Name, OlUserPropertyType Type, [Optional] object DisplayFormat, [Optional] object Formula)
        {
            // DisplayFormat and Formula are ignored in this stub. Outlook uses DisplayFormat for
            // how the field is shown and Formula for the value of formula and combination fields.
            lock (this.syncRoot)
            {
                if (this.Find(Name) != null)
                {
                    throw OutlookErrors.Error("The field \"" + Name + "\" already exists in this folder.");
                }

                OutlookUserDefinedProperty property = new OutlookUserDefinedProperty(Name, Type);
                this.list.Add(property);
                return property;
            }
        }

        public IEnumerator<OutlookUserDefinedProperty> GetEnumerator()
        {
            lock (this.syncRoot)
            {
                return ((IEnumerable<OutlookUserDefinedProperty>)this.list.ToArray()).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>Defines the field unless it exists.</summary>
        internal void Define(string name, OlUserPropertyType type)
        {
            lock (this.syncRoot)
            {
                if (this.Find(name) == null)
                {
                    this.list.Add(new OutlookUserDefinedProperty(name, type));
                }
            }
        }
    }

    /// <summary>A folder field definition.</summary>
    public class OutlookUserDefinedProperty : UserDefinedProperty
    {
        internal OutlookUserDefinedProperty(string name, OlUserPropertyType type)
        {
            this.Name = name;
            this.Type = type;
        }

        public string Name { get; private set; }

        public OlUserPropertyType Type { get; private set; }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
