namespace Eco.Modlr.ModelEditor.BorPredCheckSumAndDoc
{
    /// <summary>
    /// The service contract of the model server's documentation and checksum service, as its
    /// generated client (ModelDocAndChecksumClient) calls it.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContract(ConfigurationName = "BorPredCheckSumAndDoc.ModelDocAndChecksum")]
    public interface ModelDocAndChecksum
    {
        [System.ServiceModel.OperationContract]
        int GetChecksum(string databaseIdentity);

        [System.ServiceModel.OperationContract]
        string GetChecksumData(string databaseIdentity);

        [System.ServiceModel.OperationContract]
        string GetDocumentation(string databaseIdentity, string viewmodelIdentity);

        [System.ServiceModel.OperationContract]
        System.Nullable<System.DateTime> GetScheduledClosing(out string scheduledClosingMessage, string databaseIdentity);
    }
}
