/*
 * Designer for the XML persistence mapper. Its static constructor runs once per type load and
 * registers a PMapperXmlValidator in the shared form validator registry.
 */
using System.ComponentModel.Design;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using Eco.DesignTimeAttributes;

namespace Eco.Persistence.Design
{
  public class PersistenceMapperDesignerXml : ComponentDesigner
  {
    static PersistenceMapperDesignerXml()
    {
      RegisterConfigurators();
      RegisterValidators();
    }

    private static void RegisterValidators()
    {
      Eco.Handles.Design.FormValidator.Registry.Add(new PMapperXmlValidator());
    }

    private static void RegisterConfigurators()
    {

    }

  }
}
