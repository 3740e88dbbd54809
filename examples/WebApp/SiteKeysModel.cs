// The keys the JWT logins are signed and checked with (SysCert, by KId; 035's SysUserManager reads its RSA
// parameters by name). The users, roles and claims are the generated ASPNETIdentity model's
// (projects/NorviRen.IdentityModel), which has no SysCert.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using ObjectSpaceDemo;

namespace WebApp
{
  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(SysCert))]
  public abstract class SiteKeysPackage
  {
  }

  [UmlElement]
  public class SysCert : DemoObject
  {
    public SysCert(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public SysCert(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string KId { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "KId"); } }
    [UmlElement(Index = 1)]
    public string Modulus { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "Modulus"); } }
    [UmlElement(Index = 2)]
    public string Exponent { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(2, value, "Exponent"); } }
    [UmlElement(Index = 3)]
    public string D { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(3, value, "D"); } }
    [UmlElement(Index = 4)]
    public string P { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(4, value, "P"); } }
    [UmlElement(Index = 5)]
    public string Q { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(5, value, "Q"); } }
    [UmlElement(Index = 6)]
    public string DP { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(6, value, "DP"); } }
    [UmlElement(Index = 7)]
    public string DQ { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(7, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(7, value, "DQ"); } }
    [UmlElement(Index = 8)]
    public string InverseQ { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(8, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(8, value, "InverseQ"); } }
    [UmlElement(Index = 9)]
    public string LastSeenError { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(9, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(9, value, "LastSeenError"); } }
  }
}
