/*
 * Checks the validation of OR mappings: a mapping built for a model has no errors against that
 * model, a mapping built with the attribute Plate reports both sides of the rename when checked
 * against a model with Registration, and a builder initialised a second time keeps no tagged-value
 * setting from its first model.
 */
using Eco.Interfaces;
using Eco.Persistence.ORMapping;
using Eco.UmlRt.Impl;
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
      // The mapping has Plate, but the model it is checked against has Registration.
      var mapping = TestModel.Mapping(TestModel.Build("Plate"), config);
      mapping.Validate(config, TestModel.Build("Registration"));
      Assert.Contains(InterfacesStringRes.sError + InterfacesStringRes.sMissingMappingForFeature("Car", "Registration"), mapping.Messages);
      Assert.Contains(InterfacesStringRes.sError + InterfacesStringRes.sAttributeNotInModel("Car", "Plate"), mapping.Messages);
    }

    [Fact]
    public void ABuilderInitializedForASecondModelKeepsNothingOfTheFirst()
    {
      var config = TestModel.Config();
      var first = TestModel.Build();
      ((UmlClass)first.GetClassifierByName("Car")).SetTaggedValue("Eco.Discriminator", "<NONE>");
      var builder = new DefaultORMappingBuilder();
      builder.Initialize(first, null, config, true);
      var ts = TestModel.Build();
      builder.Initialize(ts, null, config, true);
      // The second model's first class must still get the type discriminator.
      Assert.NotNull(builder.Mapping.Classes[ts.AllClasses[0].Name].Discriminators[builder.TypeDiscriminatorName]);
    }
  }
}
