using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace PackageLocalServers
{
    [UmlElement(Id = "e083b6dd-09b1-4670-98f5-8a662c55559f")]
    [Preserve]
    [ChecksumAttribute(-1987317805)]
    public class AzureApp:ILoopBack3, ILoopBack2, ILoopBack, IObjectProvider, IEcoObject, System.ComponentModel.INotifyPropertyChanged
    {

        protected IContent eco_Content;

        [UmlElement(Id = "fb120258-8533-4865-a757-a63910821b7f")]
        public void RefreshInstall()
        {
            Eco.Modlr.ModelEditor.AzureUC.RefreshInstall(this);
        }

        [UmlElement(Id = "79910ffa-4cef-4bf7-867b-43021ac1cd6b")]
        public void UseInCloudFormAndClose()
        {
            Modlr.Logic.ModlrLogic.UpdateCloudFormServer("https://" + this.Name + ".azurewebsites.net/__NorviRenServer", "a", this.NorviRenServerPwd);
        }

        [UmlElement(Id = "3bf9ab6f-c016-4210-af5b-2f9ab9aebc5a")]
        public void EnsureAzureSlot()
        {
            Eco.Modlr.ModelEditor.AzureUC.EnsureAzureSlot(this);
        }

        [UmlElement(Id = "a2f47c74-0596-4d6b-a660-ef5c6bca8e53")]
        public void UpdateStatus(bool stop, bool start, bool restart)
        {
            Eco.Modlr.ModelEditor.AzureUC.UpdateStatus(this, stop, start, restart);
        }

        [UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
        [UmlElement(Id = "08d6d089-6c3f-435e-8ada-32edb00973a0", Index = 0)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string NorviRenServerPwd { 
            get
            {
                return (string)(eco_Content).get_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.NorviRenServerPwd)), typeof(string));
            }
            set
            {
                (eco_Content).set_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.NorviRenServerPwd)), value, "NorviRenServerPwd");
            }
        }
        
        [UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
        [UmlElement(Id = "14e1c673-cbca-41ac-9f7e-9d57af241aa0", Index = 1)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string FtpUser { 
            get
            {
                return (string)(eco_Content).get_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.FtpUser)), typeof(string));
            }
            set
            {
                (eco_Content).set_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.FtpUser)), value, "FtpUser");
            }
        }
        
        [UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
        [UmlElement(Id = "2637b94f-e7a5-4899-a011-810c7dad1159", Index = 2)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string ZipDeployUser { 
            get
            {
                return (string)(eco_Content).get_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.ZipDeployUser)), typeof(string));
            }
            set
            {
                (eco_Content).set_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.ZipDeployUser)), value, "ZipDeployUser");
            }
        }
        
        [UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
        [UmlElement(Id = "385ed802-5e6c-4734-a2a2-a70110d97d86", Index = 3)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string Name { 
            get
            {
                return (string)(eco_Content).get_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.Name)), typeof(string));
            }
            set
            {
                (eco_Content).set_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.Name)), value, "Name");
            }
        }
        
        [UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
        [UmlElement(Id = "43ffdc4b-85a2-44dc-a68e-9f66c48303ad", Index = 4)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string SubscriptionId { 
            get
            {
                return (string)(eco_Content).get_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.SubscriptionId)), typeof(string));
            }
            set
            {
                (eco_Content).set_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.SubscriptionId)), value, "SubscriptionId");
            }
        }
        
        [UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
        [UmlElement(Id = "48d17538-e689-4323-b545-ce821b67c0e1", Index = 5)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string FtpAddress { 
            get
            {
                return (string)(eco_Content).get_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.FtpAddress)), typeof(string));
            }
            set
            {
                (eco_Content).set_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.FtpAddress)), value, "FtpAddress");
            }
        }
        
        [UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
        [UmlElement(Id = "56637457-c329-47b3-a8c4-d3e4d9158a26", Index = 6)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string FtpPwd { 
            get
            {
                return (string)(eco_Content).get_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.FtpPwd)), typeof(string));
            }
            set
            {
                (eco_Content).set_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.FtpPwd)), value, "FtpPwd");
            }
        }
        
        [UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
        [UmlElement(Id = "7b3db694-5f1f-46c0-a42c-95799532bdb6", Index = 7)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string ZipDeployPwd { 
            get
            {
                return (string)(eco_Content).get_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.ZipDeployPwd)), typeof(string));
            }
            set
            {
                (eco_Content).set_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.ZipDeployPwd)), value, "ZipDeployPwd");
            }
        }
        
        [UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
        [UmlElement(Id = "cb125d9e-0f1d-4674-abbc-880ddc2bd172", Index = 8)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string ZipDeployAddress { 
            get
            {
                return (string)(eco_Content).get_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.ZipDeployAddress)), typeof(string));
            }
            set
            {
                (eco_Content).set_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.ZipDeployAddress)), value, "ZipDeployAddress");
            }
        }
        
        [UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
        [UmlTaggedValueAttribute("Eco.PMapper", @"StringAsText")]
        [UmlTaggedValueAttribute("Eco.Length", @"2000")]
        [UmlElement(Id = "f7304801-13f6-404a-887e-13dc152ae540", Index = 9)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string LastKnownStatus { 
            get
            {
                return (string)(eco_Content).get_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.LastKnownStatus)), typeof(string));
            }
            set
            {
                (eco_Content).set_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.LastKnownStatus)), value, "LastKnownStatus");
            }
        }
        
        [UmlMetaAttribute("association", typeof(PackageLocalServersPackage.AzureAppAzureAppsAzureAppServicePlanAzureAppServicePlan), Index = 0)]
        [UmlMetaAttribute("multiplicity", (object)@"0..1")]
        [UmlElement("AssociationEnd", Id = "17bdedb5-c799-42e2-9a6f-a1bf378ac91f", Index = 10)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public AzureAppServicePlan AzureAppServicePlan { 
            get
            {
                return (AzureAppServicePlan)(eco_Content).get_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.AzureAppServicePlan)), typeof(AzureAppServicePlan));
            }
            set
            {
                (eco_Content).set_MemberByIndex_OfflineAware(((int)(Eco_LoopbackIndices.AzureAppServicePlan)), value, "AzureAppServicePlan");
            }
        }
        

        public struct Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 0;
            public const int NorviRenServerPwd = 0;
            public const int FtpUser = 1;
            public const int ZipDeployUser = 2;
            public const int Name = 3;
            public const int SubscriptionId = 4;
            public const int FtpAddress = 5;
            public const int FtpPwd = 6;
            public const int ZipDeployPwd = 7;
            public const int ZipDeployAddress = 8;
            public const int LastKnownStatus = 9;
            public const int AzureAppServicePlan = 10;
            public const int Eco_MemberCount = 11;
        }

        /// <summary>
        /// Constructor for references
        /// </summary>
        [GeneratedCode("ECO", "7.2.0.0")]
        public AzureApp(IEcoServiceProvider serviceProvider)
        {
            this.Initialize(serviceProvider);
            try
            {
            }
            catch (System.Exception)
            {
                this.Deinitialize(serviceProvider);
                throw;
            }
        }

        /// <summary>
        /// Loopback constructor
        /// </summary>
        [GeneratedCode("ECO", "7.2.0.0")]
        public AzureApp(IContent content)
        {
            this.eco_Content = content;
            content.AssertLoopbackUnassigned();
        }

        /// <summary>
        /// Parameterless constructor for use as NonPersistent
        /// </summary>
        [GeneratedCode("ECO", "7.2.0.0")]
        public AzureApp()
        {
            this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public virtual void set_MemberByIndex(int index, object value)
        {
            throw new System.IndexOutOfRangeException();
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public virtual object get_MemberByIndex(int index)
        {
            throw new System.IndexOutOfRangeException();
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        IObject Eco.ObjectRepresentation.IObjectProvider.AsIObject()
        {
            return this.eco_Content.AsIObject();
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        void ILoopBack2.SetContent(IContent content)
        {
            if ((this.eco_Content != null))
            {
                throw new System.InvalidOperationException();
            }
            this.eco_Content = content;
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        IContent ILoopBack3.GetContent()
        {
            return this.eco_Content;
        }
        [GeneratedCode("ECO", "7.2.0.0")]
        public virtual Eco.ObjectRepresentation.IObjectInstance AsIObject()
        {
            return eco_Content.AsIObject();
        }
        
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                ((INotifyPropertyChanged)eco_Content).PropertyChanged += value;
            }
            remove
            {
                ((INotifyPropertyChanged)eco_Content).PropertyChanged -= value;
            }
        }
        
        [GeneratedCode("ECO", "7.2.0.0")]
        protected virtual void Initialize(IEcoServiceProvider serviceProvider)
        {
            if ((this.eco_Content == null))
            {
                IInternalObjectContentFactory factory = serviceProvider.GetEcoService<IInternalObjectContentFactory>();
                factory.CreateContent(this);
                this.eco_Content.LoopbackValid();
            }
        }
        [GeneratedCode("ECO", "7.2.0.0")]
        protected virtual void Deinitialize(IEcoServiceProvider serviceProvider)
        {
            if ((this.eco_Content == null))
            {
                IInternalObjectContentFactory factory = serviceProvider.GetEcoService<IInternalObjectContentFactory>();
                factory.CreateContentFailed(this.eco_Content, this);
                this.eco_Content = null;
            }
        }

    }
}
