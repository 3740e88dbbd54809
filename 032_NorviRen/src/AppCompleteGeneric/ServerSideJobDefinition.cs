/*
 * Data contract of strings, integers and nullable booleans describing one server-side job; arrays
 * of it travel to the server inside UpdateServerSideJobsArgs.
 */
using System.Runtime.Serialization;

namespace AppCompleteGeneric
{
  [DataContract]
  public class ServerSideJobDefinition
  {
    [DataMember] public string ViewModelName { get; set; }
    [DataMember] public string SelectOcl { get; set; }

    [DataMember] public int Interval { get; set; }
    [DataMember] public int MaxItemsPerBatch { get; set; }
    [DataMember] public string PreEAL { get; set; }

    [DataMember] public string Variables { get; set; }
    [DataMember] public bool? Blocking { get; set; }
    [DataMember] public bool? CachedAndAutoUpdated { get; set; }
  }

}
