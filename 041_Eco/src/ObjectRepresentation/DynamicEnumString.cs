namespace Eco.ObjectRepresentation
{
    using System;
    using System.Globalization;

    /// <summary>
    /// The value of an enumeration that is known by name only (a model enumeration with no .NET
    /// enum behind it, or an enum value as stored). EnumOrd is the ordinal, -1 when not known.
    /// Two values are equal when their names are.
    /// </summary>
    [Serializable]
    public sealed class DynamicEnumString
    {
        private readonly string m_Name;
        private int m_EnumOrd = -1;

        public DynamicEnumString(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            m_Name = name;
        }

        /// <summary>
        /// Takes the name and the ordinal of a value of the enum type enumType.
        /// </summary>
        public DynamicEnumString(Type enumType, object value)
        {
            if (enumType == null)
                throw new ArgumentNullException("enumType");
            if (value == null)
                throw new ArgumentNullException("value");
            if (!enumType.IsEnum)
                throw new ArgumentException("Must be an enum type", "enumType");
            m_Name = Enum.GetName(enumType, value) ?? value.ToString();
            m_EnumOrd = Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public int EnumOrd
        {
            get { return m_EnumOrd; }
            set { m_EnumOrd = value; }
        }

        /// <summary>The ordinal, -1 when not known.</summary>
        public int ToInt
        {
            get { return m_EnumOrd; }
        }

        public override string ToString()
        {
            return m_Name;
        }

        public override bool Equals(object obj)
        {
            DynamicEnumString other = obj as DynamicEnumString;
            return other != null && string.Equals(m_Name, other.m_Name, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            return m_Name.GetHashCode();
        }
    }
}
