/*
 * Loads form validators named in a Validators.xml file in the IDE's Eco config directory and
 * registers them. The internal constructor does all the work: when the file exists it is parsed
 * with whitespace dropped. ReadXml then finds the top-level validators element, ReadTopNode walks
 * its validator children, and CreateValidator builds each one from its class and assembly
 * attributes and adds it to FormValidator.Registry.
 */
namespace Eco.Handles.Design
{
	using System;
	using System.Xml;
	using System.IO;
	using Eco.Ide;
	
	
	public class AddValidatorsFromXml
	{
		internal AddValidatorsFromXml()
		{
			IIdeService svc = EcoIdeIntegration.GetService(typeof (IIdeService)) as IIdeService;		
			string file = string.Format("{0}Validators.xml",svc.GetEcoConfigDir());

			if(File.Exists(file))
			{
				XmlDocument doc = new XmlDocument ();  
				XmlTextReader reader = new XmlTextReader (file);  
				reader.WhitespaceHandling = WhitespaceHandling.None;  
				// With no resolver, external resources referenced by the file, such as a DTD, are
				// not fetched while loading.
				reader.XmlResolver = null;
				try
				{
					doc.Load (reader);
				}
				finally
				{
					reader.Close ();
				}
				ReadXml(doc);
			}
		}

		private static void ReadXml(XmlDocument doc)
		{
			foreach(XmlNode child in doc.ChildNodes)
			{
				if(child.Name == "validators")
				{
					ReadTopNode(child);
				}
			}
		}

		private static string GetValue(XmlNode node, string attributeName)
		{
			foreach(XmlAttribute attribute in node.Attributes)
			{
				if(attribute.Name == attributeName)
					return attribute.Value;
			}
			// A missing attribute gives an empty string, which CreateValidator receives unchanged.
			return String.Empty;
		}

		private static void ReadTopNode(XmlNode node)
		{
			foreach(XmlNode child in node.ChildNodes)
			{
				if(child.Name == "validator" )
				{
					CreateValidator(GetValue(child,"class"),GetValue(child,"assembly"));
				}
			}
		}

		private static void CreateValidator(string className, string assemblyName)
		{
			// Any failure to load, create or unwrap is swallowed, so one bad entry does not stop
			// the entries after it.
			try
			{
				System.Runtime.Remoting.ObjectHandle handle = Activator.CreateInstance(assemblyName,className);
				// An instance that does not implement IFormValidator is dropped without a report.
				IFormValidator validator = handle.Unwrap() as IFormValidator;
				if(validator != null)
					FormValidator.Registry.Add(validator);
			}
			catch
			{
				
			}
		}
	}
}
