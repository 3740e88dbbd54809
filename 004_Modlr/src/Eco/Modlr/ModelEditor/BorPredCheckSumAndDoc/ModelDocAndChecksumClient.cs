using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Eco.Modlr.ModelEditor.BorPredCheckSumAndDoc
{
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class ModelDocAndChecksumClient : System.ServiceModel.ClientBase<ModelDocAndChecksum>, ModelDocAndChecksum
    {
        public ModelDocAndChecksumClient() 
        {
        }

        public ModelDocAndChecksumClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }

        public ModelDocAndChecksumClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public ModelDocAndChecksumClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public ModelDocAndChecksumClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        public int GetChecksum(string databaseIdentity)
        {
            return Channel.GetChecksum(databaseIdentity);
        }
        
        public string GetChecksumData(string databaseIdentity)
        {
            return Channel.GetChecksumData(databaseIdentity);
        }
        
        public string GetDocumentation(string databaseIdentity, string viewmodelIdentity)
        {
            return Channel.GetDocumentation(databaseIdentity, viewmodelIdentity);
        }
        
        public System.Nullable<System.DateTime> GetScheduledClosing(out string scheduledClosingMessage, string databaseIdentity)
        {
            return Channel.GetScheduledClosing(out scheduledClosingMessage, databaseIdentity);
        }
    }

}
