/*
 * Supplies an object-relational mapping definition read from an XML file or, failing that, from an
 * embedded manifest resource, and caches it. The Mapping getter loads on first access. It tries
 * FileName first and ResourceName second, and throws InvalidOperationException when neither
 * produces a mapping. Initialize drops the cached mapping so that the next read of Mapping loads
 * it again.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using Eco.Globalization;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.UmlRt;

namespace Eco.Persistence.ORMapping
{
	[Designer("Eco.Persistence.Design.FileMappingProvider, Eco.Handles.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(IDesigner)), ToolboxItem(true)]
	[LocalizableCategory("Eco.Persistence.ORMapping.FileMappingProvider", "ComponentCategoryPersistence")]
	public sealed class FileMappingProvider : Component, IORMappingProvider
	{
		private string m_FileName = string.Empty;
		private string m_ResourceName = string.Empty;
		/// <summary>
		/// Cached result of Mapping; null until the first successful load, and null again after
		/// Initialize.
		/// </summary>
		private ORMappingDefinition m_Mapping;

		[DefaultValue(""), LocalizableCategory("Eco.Persistence.PersistenceStringRes", "sCategoryPersistence"), Editor("Eco.Persistence.Design.NewXmlMappingFileNameEditor,Eco.Persistence.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", "System.Drawing.Design.UITypeEditor"), LocalizableDescription("Eco.Persistence.PersistenceStringRes", "sPropertyXmlFileName")]
		public string FileName
		{
			get { return m_FileName; }
			set { m_FileName = value; }
		}

		[DefaultValue(""), LocalizableCategory("Eco.Persistence.PersistenceStringRes", "sCategoryPersistence"), LocalizableDescription("Eco.Persistence.PersistenceStringRes", "sPropertyResourceName")]
		public string ResourceName
		{
			get { return m_ResourceName; }
			set { m_ResourceName = value; }
		}
		[Browsable(false)]
		public ORMappingDefinition Mapping
		{
			get
			{
				if (m_Mapping == null)
				{
					// A FileName that names an existing file wins over ResourceName. A FileName
					// that is set but points to a missing file falls through to the resource
					// search instead of failing at once.
					if (FileName != null && File.Exists(FileName))
					{
						ORMappingXmlReader xmlMapper = new ORMappingXmlReader();
						m_Mapping = xmlMapper.ReadMappingXml(FileName);
					}
					else if (ResourceName != null && ResourceName.Length > 0)
					{
						Stream stream = null;
						// Searches the loaded assemblies in the order GetAssemblies returns them
						// and takes the first one holding a resource with exactly this name.
						// Dynamic assemblies are skipped because GetManifestResourceStream is not
						// supported on them.
						foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
							if (!assembly.IsDynamic)
							{
								stream = assembly.GetManifestResourceStream(ResourceName);
								if (stream != null)
									break;
							}
						if (stream == null)
							throw new InvalidOperationException(PersistenceStringRes.sUnableToLoadFromResource(ResourceName));
						XmlTextReader tr = new XmlTextReader(stream);
						// With no resolver, external DTDs and entities referenced by the resource
						// XML are not fetched while the document loads.
						tr.XmlResolver = null;
						XmlDocument doc = new XmlDocument();
						doc.Load(tr);
						ORMappingXmlReader xmlMapper = new ORMappingXmlReader();
						m_Mapping = xmlMapper.ReadMappingXml(doc);
					}
					// Reached when no source produced a mapping. The file message is chosen
					// whenever FileName is non-empty, even if a resource was also searched.
					if (m_Mapping == null)
					{
						if (FileName != null && FileName != String.Empty)
							throw new InvalidOperationException(PersistenceStringRes.sUnableToLoadFromFile(FileName));
						else
							throw new InvalidOperationException(PersistenceStringRes.sMissingFileAndResourceName);
					}
				}
				return m_Mapping;
			}
		}

        public void Initialize(IEcoTypeSystem typeSystem, IDatabase db, SqlDatabaseConfig config, bool addMissingTypes)
        {
            // Clearing the cache makes the next Mapping read load again, so changes to FileName,
            // ResourceName or the file's contents take effect.
            m_Mapping = null;
        }

        public void PostCreateDb(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
        {
        }

        public void SaveMappingInfo(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
        {
        }

        public void PostEvolveDb(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
        {
        }

        public void PostEvolveDbScript(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping, IList<string> script)
        {
        }

        public IList<string> SystemTableNames(SqlDatabaseConfig config)
        {
            return new List<string>();
        }
    }
}
