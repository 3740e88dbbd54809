/*
 * Base type for object identifiers that pairs an untyped Key with a ClassId. Equality requires the
 * same runtime type, Key and ClassId, and the hash combines Key and ClassId. SerializeId and
 * DeserializeId define a binary format. It starts with an int type tag, where zero means a null
 * id. For DefaultId, InternalObjectId and TimestampedDefaultId it then holds the class id, a
 * key-type tag, the key, and for timestamped ids a trailing timestamp. Any other id type is
 * written whole with BinaryFormatter, so the two methods must change together.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Eco.Interfaces;
namespace Eco.DataRepresentation
{
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownType(typeof(DefaultId))]
    [System.Runtime.Serialization.KnownType(typeof(InternalObjectId))]
	[System.Runtime.Serialization.KnownType(typeof(TimestampedDefaultId))]
    public abstract class ObjectId
    {
        /// This is a value that shows up instead of the value of ObjectId.Key in some contexts if the object is new. It occurs primarily in dependency-tracing for new objects.
        public const string newidtoken = "$new$";
        public const string nulltoken = "$null$";
        public abstract bool IsStorable { get; }

        public abstract ObjectId CloneWithClassId(int topSortedIndex);

        /// <summary>
        /// SerializeId writes int, Guid and string keys compactly; any other key type, long
        /// included, goes through BinaryFormatter.
        /// </summary>
        [DataMember]
        public object Key { get; set; }

        [DataMember]
        public int ClassId { get; set; }

        protected ObjectId(object key, int classId)
        {
            Key = key;
            ClassId = classId;
        }

        public override int GetHashCode()
        {
            // Equal ids share Key and ClassId, so they hash alike; the runtime type is not part of
            // the hash.
            return Key.GetHashCode() ^ ClassId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            ObjectId id = obj as ObjectId;

            // An id of a different subclass is never equal, even with the same Key and ClassId: a
            // DefaultId and an InternalObjectId with key 5 and class 2 differ.
            return !(id == null || obj.GetType() != GetType())
                ? Key.Equals(id.Key) && ClassId == id.ClassId
                    : false;
        }

        /// <summary>
        /// Ids without a timestamp of their own report int.MaxValue.
        /// </summary>
        public virtual int Timestamp => int.MaxValue;

        public int Compare(ObjectId id)
        {
            if (id == null)
                throw new ArgumentNullException("id");
            // Keys of different types are ordered by type name first, so an Int32 key sorts before
            // a String key; keys of the same type use IComparable, or else their ToString text.
            if (Key.GetType() != id.Key.GetType())
                return Key.GetType().Name.CompareTo(id.Key.GetType().Name);

            IComparable compKey = Key as IComparable;
            return compKey != null ? compKey.CompareTo(id.Key) : string.Compare(Key.ToString(), id.Key.ToString());
        }
        /// <summary>
        /// Represents the types of ObjectIds that we need to know at unpack-time because there's no other information available otherwise
        /// </summary>
        enum IdType
        {
            /// <summary>
            /// These numeric values are written to streams, so reordering or inserting members
            /// changes how stored ids are read back; None (0) marks a null id.
            /// </summary>
            None = 0,
            InternalObjectId,//OLD
            DefaultId,
            TimeStampedDefaultId,
            Other
        }

        enum KeyType
        {
            /// <summary>
            /// SerializeId writes these as the literals 0 to 3, which must match this order.
            /// </summary>
            Integer,
            Guid,
            String,
            Other
        }


        /// <summary>
        /// Stores a objectId in <c>target</c> stream.
        /// </summary>
        /// <param name="target">The target object.</param>
        /// <param name="id">The ObjectId.</param>
        public static void SerializeId(Stream target, ObjectId id)
        {
            // The writer is not disposed, because disposing it would close target.
            var bw = new BinaryWriter(target);
            if (id == null)
            {
                bw.Write(0);
            }
            else
            {
                // Only exact type matches get a compact tag; any other subclass, including one
                // derived from DefaultId, falls back to Other.
                IdType idTag = IdType.Other;
                System.Type idType = id.GetType();
                if (idType == typeof (DefaultId)) idTag = IdType.DefaultId;
                else if (idType == typeof(InternalObjectId)) idTag = IdType.InternalObjectId;
                else if (idType == typeof(TimestampedDefaultId)) idTag = IdType.TimeStampedDefaultId;
                bw.Write((int) idTag);
                if (idTag == IdType.Other)
                {
                    var bf = new BinaryFormatter();
                    bf.Serialize(target, id);
                }
                else
                {
                    bw.Write(id.ClassId);
                    Type keytype = id.Key.GetType();
                    if (keytype == typeof (int))
                    {
                        // Key tags: 0 for an int (4 bytes), 1 for a Guid (16 bytes), 2 for a
                        // length-prefixed string, 3 for a BinaryFormatter payload.
                        bw.Write(0);
                        bw.Write((int) id.Key);
                    }
                    else if (keytype == typeof (System.Guid))
                    {
                        bw.Write(1);
                        bw.Write(((System.Guid) id.Key).ToByteArray());
                    }
                    else if (keytype == typeof (string))
                    {
                        bw.Write(2);
                        bw.Write((string) id.Key);
                    }
                    else
                    {
                        bw.Write(3);
                        var bf = new BinaryFormatter();
                        bf.Serialize(target, id.Key);
                    }
                    // Written after the key, which is where DeserializeId reads it.
                    if (idTag == IdType.TimeStampedDefaultId)
                        bw.Write(id.Timestamp); //The timestampedId is an old style object
                }
            }
        }

        /// <summary>
        /// Gets objectId from a binary stream
        /// </summary>
        /// <param name="source">The stream holding the id</param>
        /// <param name="reader">The binaryreader wrapping the <c>source</c> stream.</param>
        /// <returns></returns>
        public static ObjectId DeserializeId(Stream source, BinaryReader reader)
        {
            // Expects the layout written by SerializeId; reader must wrap source, because
            // BinaryFormatter payloads are read from source directly, between reads made through
            // reader.
            IdType idTag = (IdType) reader.ReadInt32();
            ObjectId objectId;
            if (idTag == IdType.None)
                objectId = null;
            else
            {

                if (idTag == IdType.Other)
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    // A deserialized object that is not an ObjectId yields null through the as
                    // cast.
                    objectId = bf.Deserialize(source) as ObjectId;
                }
                else
                {
                    int classtype = reader.ReadInt32();
                    object key;
                    KeyType keyType = (KeyType) reader.ReadInt32();

                    switch (keyType)
                    {
                        case KeyType.Integer:
                            key = reader.ReadInt32();
                            break;
                        case KeyType.String:
                            key = reader.ReadString();
                            break;
                        case KeyType.Guid:
                            // Rebuilds the Guid from the 16 bytes written by ToByteArray.
                            key = new System.Guid(reader.ReadBytes(16));
                            break;
                        case KeyType.Other:
                            var bf = new BinaryFormatter();
                            key = bf.Deserialize(source);
                            break;
                        default:
                            throw new InvalidOperationException(InterfacesStringRes.UnknownKeyType(keyType.ToString()));//Unknown keytype
                    }
                    switch (idTag)
                    {
                        case IdType.DefaultId:
                            objectId = new DefaultId(key, classtype);
                            break;
                        case IdType.InternalObjectId:
                            objectId = new InternalObjectId(key, classtype);
                            break;
                        case IdType.TimeStampedDefaultId:
                            // The timestamp is read last, matching its position after the key in
                            // the stream.
                            objectId = new TimestampedDefaultId(key, classtype, reader.ReadInt32());
                            break;
                        default:
                            throw new InvalidOperationException(InterfacesStringRes.UnknownIdType(idTag.ToString()));// Unknown idtype;
                    }
                }
            }
            return objectId;
        }
    }
}
