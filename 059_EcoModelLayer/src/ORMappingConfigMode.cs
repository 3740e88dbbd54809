namespace Eco.ModelLayer
{
      ///  Kind for ORMapping configuration level in OR plugin packages 
    public enum ORMappingConfigMode { None, Medium, All }
}
