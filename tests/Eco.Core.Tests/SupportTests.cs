/*
 * Unit tests of support code that needs no database: ObjectId equality, hashing and binary
 * serialization, string encryption with a key, and splitting and joining comma text.
 */
using System;
using System.IO;
using Eco.DataRepresentation;
using Eco.Support;
using Xunit;

namespace Eco.Core.Tests
{
  public class SupportTests
  {
    [Fact]
    public void DefaultIdEqualityFollowsKeyClassAndTimestamp()
    {
      // Two DefaultIds are equal, with equal hashes, when both constructor arguments match; either
      // argument differing breaks equality, and a TimestampedDefaultId is not equal to a plain
      // DefaultId with the same pair.
      Assert.Equal(new DefaultId(5, 1), new DefaultId(5, 1));
      Assert.Equal(new DefaultId(5, 1).GetHashCode(), new DefaultId(5, 1).GetHashCode());
      Assert.NotEqual(new DefaultId(5, 1), new DefaultId(5, 2));
      Assert.NotEqual(new DefaultId(5, 1), new DefaultId(6, 1));
      Assert.NotEqual<ObjectId>(new DefaultId(5, 1), new TimestampedDefaultId(5, 1, 3));
      // An int key 5 and a long key 5L compare equal.
      Assert.True(new DefaultId(5, 1).Equals(new DefaultId(5L, 1)));
    }

    [Theory]
    [InlineData(42)]
    [InlineData("abc")]
    public void ObjectIdSurvivesBinaryRoundTrip(object key)
    {
      // Each id, null included, is written and read back; the id and its Timestamp must both
      // survive, compared through ?. so that a null id needs no special case.
      foreach (ObjectId id in new ObjectId[] { new DefaultId(key, 3), new TimestampedDefaultId(key, 3, 9), null })
      {
        var stream = new MemoryStream();
        ObjectId.SerializeId(stream, id);
        // SerializeId leaves the stream at its end, so it is rewound before reading.
        stream.Position = 0;
        ObjectId back = ObjectId.DeserializeId(stream, new BinaryReader(stream));
        Assert.Equal(id, back);
        Assert.Equal(id?.Timestamp, back?.Timestamp);
      }
      // A Guid key is checked on its own stream in the same way.
      var guidId = new DefaultId(Guid.NewGuid(), 1);
      var s = new MemoryStream();
      ObjectId.SerializeId(s, guidId);
      s.Position = 0;
      Assert.Equal(guidId, ObjectId.DeserializeId(s, new BinaryReader(s)));
    }

    [Fact]
    public void EncryptedTextDecryptsWithTheSameKeyOnly()
    {
      // The ciphertext differs from the text, and the same key restores it, non-ASCII character
      // included.
      string cipher = NorviRenEncrypt.EncryptString("secret", "Hello, wörld");
      Assert.NotEqual("Hello, wörld", cipher);
      Assert.Equal("Hello, wörld", NorviRenEncrypt.DecryptString("secret", cipher));
      // ThrowsAny passes whether decrypting with another key throws or yields different text,
      // since a failed Assert.Equal throws too.
      Assert.ThrowsAny<Exception>(() =>
        Assert.Equal("Hello, wörld", NorviRenEncrypt.DecryptString("other", cipher)));
    }

    [Fact]
    public void CommaTextRoundTripsQuotedValues()
    {
      // Values containing a space, a quote or a comma are wrapped in double quotes, and inner
      // quotes are doubled: x"y becomes "x""y".
      var values = new[] { "plain", "a b", "x\"y", "c,d" };
      string text = CommaTextSupport.StringCollectionToCommaText(values);
      Assert.Equal("plain,\"a b\",\"x\"\"y\",\"c,d\"", text);
      Assert.Equal(values, CommaTextSupport.CommaTextToStringCollection(text));
      // An empty field between commas is kept, a leading empty value survives a round trip, and
      // empty text yields no elements.
      Assert.Equal(new[] { "a", "", "b" }, CommaTextSupport.CommaTextToStringCollection("a,,b"));
      Assert.Equal(new[] { "ab", "" }, CommaTextSupport.CommaTextToStringCollection("a b,"));
      Assert.Equal(new[] { "", "a" }, CommaTextSupport.CommaTextToStringCollection(CommaTextSupport.StringCollectionToCommaText(new[] { "", "a" })));
      Assert.Empty(CommaTextSupport.CommaTextToStringCollection(""));
    }

    [Fact]
    public void DefaultIdWithALongKeyFindsTheSameNumberAsAnIntKey()
    {
      // A long key 5L stored in a dictionary is found with an int key 5, so Equals and GetHashCode
      // treat the two numeric types alike.
      var ids = new System.Collections.Generic.Dictionary<ObjectId, string> { { new DefaultId(5L, 1), "stored" } };
      Assert.True(ids.ContainsKey(new DefaultId(5, 1)));
    }
  }
}
