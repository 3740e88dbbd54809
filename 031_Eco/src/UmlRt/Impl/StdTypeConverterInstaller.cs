using System;
using System.Globalization;

namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// Installs the standard conversions between the numeric simple types: the widening ones that
    /// .NET makes implicitly (int to long, int to double, char to int and so on). With them installed
    /// a value of the narrower type conforms to the wider type.
    /// </summary>
    public static class StdTypeConverterInstaller
    {
        private static readonly Type[][] c_WideningConversions = new Type[][]
        {
            new Type[] { typeof(sbyte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(decimal) },
            new Type[] { typeof(byte), typeof(short), typeof(ushort), typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal) },
            new Type[] { typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(decimal) },
            new Type[] { typeof(ushort), typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal) },
            new Type[] { typeof(int), typeof(long), typeof(float), typeof(double), typeof(decimal) },
            new Type[] { typeof(uint), typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal) },
            new Type[] { typeof(long), typeof(float), typeof(double), typeof(decimal) },
            new Type[] { typeof(ulong), typeof(float), typeof(double), typeof(decimal) },
            new Type[] { typeof(char), typeof(ushort), typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal) },
            new Type[] { typeof(float), typeof(double) },
        };

        /// <summary>
        /// Each row above starts with the source type, followed by the types it widens to.
        /// </summary>
        public static void Install(EcoTypeSystem typeSystem)
        {
            if (typeSystem == null)
                throw new ArgumentNullException("typeSystem");
            foreach (Type[] row in c_WideningConversions)
                for (int i = 1; i < row.Length; i++)
                    typeSystem.InstallConverter(row[0], row[i], new ChangeTypeConverter(row[i]));
        }

        private sealed class ChangeTypeConverter : ITypeConverter
        {
            private readonly Type m_ToType;

            public ChangeTypeConverter(Type toType)
            {
                m_ToType = toType;
            }

            public object Convert(object value)
            {
                if (value == null)
                    return null;
                return System.Convert.ChangeType(value, m_ToType, CultureInfo.InvariantCulture);
            }
        }
    }
}
