/*
 * Installs the translation service on an active demo space twice and checks that only one instance
 * stays registered. With no translations and no culture settings, text passes through, metric
 * units are reported and UI values reach data unconverted, while the static conversions still
 * compute inches and Fahrenheit.
 */
using Eco.Services;
using NorviRen.Translation;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.ViewModel.Tests
{
  public class TranslationTests
  {
    [Fact]
    public void InstalledOnceTranslatesAndConvertsUnits()
    {
      var es = new DemoEcoSpace();
      es.Active = true;
      NorviRenUITranslationImpl.Install(es);
      INorviRenUITranslation svc = es.GetEcoService<INorviRenUITranslation>();
      // The second Install must not replace the service, since the Same assert compares against
      // the instance fetched after the first call.
      NorviRenUITranslationImpl.Install(es);
      Assert.Same(svc, es.GetEcoService<INorviRenUITranslation>());

      // the demo model has no translations and no culture settings: text stays, units are metric
      Assert.Equal("Plate", svc.Translate("Plate"));
      Assert.Equal("mm", svc.GetMetricImperialUnit("MillimeterInch"));
      Assert.Equal("Unknown", svc.GetMetricImperialUnit("Unknown"));
      // Metric settings leave the value as it is: 25.4 stays 25.4, while the explicit conversion
      // below turns 25.4 mm into exactly 1 inch.
      Assert.Equal(25.4m, ((NorviRenUITranslationImpl)svc).ConvertMetricImperialFromUIToData(25.4m, "MillimeterInch"));
      Assert.Equal(1m, MeasurementConversions.MillimetersToInches(25.4m));
      Assert.Equal(212m, MeasurementConversions.CelsiusToFahrenheit(100m));
    }
  }
}
