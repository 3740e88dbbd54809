using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace Eco.Net48.Tests
{
  public class UmlRtTests
  {
    /// <summary>An Encoding value keeps the encoding it wraps through binary serialization.</summary>
    [Fact]
    public void EncodingSurvivesSerialization()
    {
      var stream = new MemoryStream();
      new BinaryFormatter().Serialize(stream, Eco.UmlRt.Encoding.UTF8);
      stream.Position = 0;
      var copy = (Eco.UmlRt.Encoding)new BinaryFormatter().Deserialize(stream);
      Assert.Equal("wörld", copy.GetString(copy.GetBytes("wörld")));
    }
  }
}
