/*
 * Adds a hint to the design-time validation report when the validated component is a
 * PersistenceMapperXml whose FileName is empty. Any other component passes without a report entry.
 */
using System.ComponentModel.Design;
using Eco.Handles;
using Eco.Handles.Design;
using Eco.ObjectRepresentation;
using Eco.Persistence.Xml;
using Eco.UmlRt;

namespace Eco.Persistence.Design
{
  public class PMapperXmlValidator : IFormValidator
  {
    public void ValidateComponent(FormValidatorArgs args)
    {
      PersistenceMapperXml persistenceMapper;

      persistenceMapper = args.Component as PersistenceMapperXml;
      if (persistenceMapper != null)
      {
        if (persistenceMapper.FileName.Length == 0)
          args.Report.AddHint(persistenceMapper, 
            string.Format(HandlesStringRes.FilenameNotSet(args.RootContext,persistenceMapper.ToString())));
      }
    }
  }
}
