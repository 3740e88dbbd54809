using System.Security.Permissions;
using Eco;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using System.CodeDom.Compiler;
using Eco.Services;
using Eco.UmlCodeAttributes;
#pragma warning disable 1591

namespace PackageLocalServers
{
#pragma warning restore 1591

	/// <summary>
	/// Represents the UML Package PackageLocalServers.
	/// </summary>
	[UmlElement("Package", Id="c653f281-557c-4ad5-a4c7-cbe5a79866d4")]
	[UmlTaggedValue(key: "Eco.ModeledName", value: "PackageLocalServers")]
	[UmlMetaAttribute(key: "ownedElement", dataType: typeof(AssetsSingleton))]
	[UmlMetaAttribute(key: "ownedElement", dataType: typeof(FileSystemObjectInfo))]
	[UmlMetaAttribute(key: "ownedElement", dataType: typeof(LocalServerRootSingleton))]
	[UmlMetaAttribute(key: "ownedElement", dataType: typeof(SyncedFile))]
	[UmlMetaAttribute(key: "ownedElement", dataType: typeof(AzureTennant))]
	[UmlMetaAttribute(key: "ownedElement", dataType: typeof(LocalServer))]
	[UmlMetaAttribute(key: "ownedElement", dataType: typeof(AzureAppServicePlan))]
	[UmlMetaAttribute(key: "ownedElement", dataType: typeof(AzureApp))]
	[GeneratedCode("ECO", "7.2.0.0")]
	[Checksum(153884191)]
	public abstract class PackageLocalServersPackage
	{
		protected PackageLocalServersPackage()
		{
		}

		[UmlElement("Association", Id = "1edbdd43-61b2-4857-801f-e6c9171e2e00")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public class AssetsSingletonTheWinThatShowFilesFileSystemObjectInfoFileSystemObjectInfo
		{
		} // EndAssocClass

		[UmlElement("Association", Id = "41b820e0-a403-42ff-8202-09b10829925c")]
		[UmlTaggedValue(key: "derived", value: "True")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public class SyncedFileSyncedFileFileSystemObjectInfoFileSystemObjectInfoSyncedFile
		{
		} // EndAssocClass

		[UmlElement("Association", Id = "469d1c1b-5f94-4b9c-8ead-d9530dafa60e")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public class LocalServerRootSingletonOwnerLocalServerLocalServers
		{
		} // EndAssocClass

		[UmlElement("Association", Id = "5d38bafb-cde9-4012-8d14-2f7124851e8d")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public class LocalServerRootSingletonLocalServerRootSingletonAzureTennantAzureTennants
		{
		} // EndAssocClass

		/// <summary>
		/// Represents the ECO-generated implicit association to derive FileSystemObjectInfo.Children.
		/// </summary>
		[UmlElement("Association", Id = "c49687f2-5cb1-4496-9504-da2e51c163ab")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public class FileSystemObjectInfoChildrenFileSystemObjectInfoFileSystemObjectInfo_parent
		{
		} // EndAssocClass

		[UmlElement("Association", Id = "c76156a4-0dd5-4987-8d7c-29159a43573d")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public class AssetsSingletonTheWinThatShowComponentsFileSystemObjectInfoFileSystemObjectInfoForComponents
		{
		} // EndAssocClass

		[UmlElement("Association", Id = "c9a477ea-96b1-4ba7-85cc-4167c03c1d3e")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public class AzureAppServicePlanAzureAppServicePlanAzureTennantAzureTennant
		{
		} // EndAssocClass

		[UmlElement("Association", Id = "df3de2e2-1d5d-4590-bf36-f053ddadef3e")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public class AzureAppAzureAppsAzureAppServicePlanAzureAppServicePlan
		{
		} // EndAssocClass
	} // EndClass
} // EndNamespace
