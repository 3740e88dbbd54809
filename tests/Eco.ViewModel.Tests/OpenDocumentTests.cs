/*
 * Renders an open-document report for a Person through the PersonView view model and checks that
 * the template's placeholders were filled. Template zips a single content.xml holding a %Name%
 * field and a table row with %Cars.Plate%, which the service replaces. The test then unzips the
 * result and looks for the data and for any leftover percent signs.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.ViewModel.Runtime;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.ViewModel.Tests
{
  public class OpenDocumentTests
  {
    private static byte[] Template()
    {
      var ms = new MemoryStream();
      // leaveOpen true keeps ms usable after the archive is disposed. Disposing the archive writes
      // the rest of the zip, which is why ToArray runs only after the using block.
      using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
      {
        using (var w = new StreamWriter(zip.CreateEntry("content.xml").Open(), Encoding.UTF8))
          w.Write("<office:document-content xmlns:office='urn:oasis:names:tc:opendocument:xmlns:office:1.0' xmlns:text='urn:oasis:names:tc:opendocument:xmlns:text:1.0' xmlns:table='urn:oasis:names:tc:opendocument:xmlns:table:1.0'><office:body><office:text>" +
            "<text:p>Owner: %Name%</text:p><table:table><table:table-row><table:table-cell><text:p>%Cars.Plate%</text:p></table:table-cell></table:table-row></table:table>" +
            "</office:text></office:body></office:document-content>");
      }
      return ms.ToArray();
    }

    [Fact]
    public void ViewModelDataMergedIntoOdtTemplate()
    {
      var es = new DemoEcoSpace();
      es.Active = true;
      // The definitions must be initialised for this space before the service can look up
      // PersonView by name.
      ViewModelDefinitionsInApplication.Init(es);
      var ann = new Person(es) { Name = "Ann" };
      new Car(es) { Plate = "ABC 123" }.Owner = ann;
      new Car(es) { Plate = "XYZ 9" }.Owner = ann;

      var svc = (EALImplementorOpenDocumentService)es.GetEcoService<IOpenDocumentService>();
      svc.InjectedExternalTemplate = Template();
      // Both injected values replace what the service would otherwise look up, so the test needs
      // no template file on disk.
      svc.InjectedNameIfMissing = "person.odt";
      string fileName, dir;
      byte[] odt = svc.AsByteArray(ann.AsIObject(), "PersonView", out fileName, out dir);

      Assert.Equal("person.odt", fileName);
      using (var zip = new ZipArchive(new MemoryStream(odt)))
      using (var r = new StreamReader(zip.GetEntry("content.xml").Open()))
      {
        string content = r.ReadToEnd();
        Assert.Contains("Owner: Ann", content);
        Assert.Contains("ABC 123", content);
        Assert.Contains("XYZ 9", content);
        // No percent sign left means every placeholder, including those in the repeated row, was
        // substituted.
        Assert.DoesNotContain("%", content);
      }
    }
  }
}
