/*
 * Lets an EcoSpace travel through .NET ISerializable by storing its runtime type plus a memory
 * stream holding its full serialized content. On reading, it builds a fresh instance of that type
 * and feeds the stream back into it. A null space writes nothing and reads back as a null space.
 */
namespace Eco.Handles
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters;
    using System.Security.Permissions;
    using System.Security;
    using Eco.UmlRt;
    using Eco.Framework;

    [Serializable]
	public class EcoSpaceSerializer : ISerializable
    {
        EcoSpace m_EcoSpace;

        private class StreamNames
        {
            public const string EcoSpaceType = "EcoSpaceType";
            public const string EcoSpaceStream = "EcoSpaceStream";
        }

        public EcoSpaceSerializer()
        {
        }

        protected EcoSpaceSerializer(SerializationInfo si, StreamingContext context)
        {
            Type ecoSpaceType = si.GetValue(StreamNames.EcoSpaceType, typeof(Type)) as Type;
            if (ecoSpaceType != null)
            {
                // The stored type needs a public parameterless constructor; the new space gets its
                // state only through the Deserialize call below.
                EcoSpace = Activator.CreateInstance(ecoSpaceType) as EcoSpace;

                Stream pr = si.GetValue(StreamNames.EcoSpaceStream, typeof(Stream)) as Stream;
                BinaryReader reader = new BinaryReader(pr);
                EcoSpace.Deserialize(pr, reader);
            }
        }

    [SecurityCritical]
    void ISerializable.GetObjectData(SerializationInfo si, StreamingContext context)
		{
			if (EcoSpace != null) 
			{
                si.AddValue(StreamNames.EcoSpaceType, EcoSpace.GetType());

                Stream s = new MemoryStream();

                EcoSpace.Serialize(s);
				// Rewound so whoever reads the stored stream starts at the first byte rather than
				// at the end where writing left it.
				s.Position = 0;

				si.AddValue(StreamNames.EcoSpaceStream, s);
			}
		}

		public EcoSpace EcoSpace
		{
			get
			{
				return m_EcoSpace;
			}

			set
			{
				m_EcoSpace = value;
			}
		}
	}
}
