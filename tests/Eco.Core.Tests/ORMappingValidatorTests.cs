using Eco.Interfaces;
using Xunit;

namespace Eco.Core.Tests
{
  public class ORMappingValidatorTests
  {
    [Fact]
    public void BuiltMappingIsValidForItsModel()
    {
      var ts = TestModel.Build();
      var config = TestModel.Config();
      var mapping = TestModel.Mapping(ts, config);
      mapping.Validate(config, ts);
      Assert.True(mapping.IsValidated);
      Assert.False(mapping.HasErrors, string.Join("\n", mapping.Messages));
    }

    [Fact]
    public void MappingOfAnOlderModelMissesTheRenamedAttribute()
    {
      var config = TestModel.Config();
      var mapping = TestModel.Mapping(TestModel.Build("Plate"), config);
      mapping.Validate(config, TestModel.Build("Registration"));
      Assert.Contains(InterfacesStringRes.sError + InterfacesStringRes.sMissingMappingForFeature("Car", "Registration"), mapping.Messages);
      Assert.Contains(InterfacesStringRes.sError + InterfacesStringRes.sAttributeNotInModel("Car", "Plate"), mapping.Messages);
    }
  }
}
