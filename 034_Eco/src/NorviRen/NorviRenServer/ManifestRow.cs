/*
 * Plain row holding an id, a class name and a member name.
 */
namespace NorviRen.NorviRenServer
{
  public class ManifestRow
  {
    public string id { get; set; }
    public string classname { get; set; }
    public string membername { get; set; }    
  }
}
