// The site's identity package, in the patterns 035's account pages read by name: SysUser (Id, UserName,
// PasswordHash, SecurityStamp) owns 0..* SysUserClaim; SysCert holds the RSA keys the JWT and SAML logins are
// signed and checked with (by KId); SysSingleton.TransformTokenUserToSysUser says which SysUser a verified
// token's user is, and SysSingleton names the SAML identity provider's SysCert and the one the site gave it.
// The generated ASPNETIdentity package (projects/NorviRen.IdentityModel) has no SysCert and no such method,
// and its classes are not partial, so the site has this one instead.
using System.Linq;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlCodeAttributes;
using ObjectSpaceDemo;

namespace WebApp
{
  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(SysUser))]
  [UmlMetaAttribute("ownedElement", typeof(SysUserClaim))]
  [UmlMetaAttribute("ownedElement", typeof(SysCert))]
  [UmlMetaAttribute("ownedElement", typeof(SysSingleton))]
  public abstract class IdentityPackage
  {
    [UmlElement("Association")]
    public class SysUserClaimSysUserClaimsSysUserSysUser
    {
    }

    [UmlElement("Association")]
    public class SysCertSysCertOfSAMLIdp
    {
    }

    [UmlElement("Association")]
    public class SysCertSysCertWeGaveToSAMLIdp
    {
    }
  }

  [UmlElement]
  public class SysUser : DemoObject
  {
    public SysUser(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public SysUser(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Id { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Id"); } }
    [UmlElement(Index = 1)]
    public string UserName { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "UserName"); } }
    [UmlElement(Index = 2)]
    public string PasswordHash { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(2, value, "PasswordHash"); } }
    [UmlElement(Index = 3)]
    public string SecurityStamp { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(3, value, "SecurityStamp"); } }

    [UmlElement("AssociationEnd", Index = 4)]
    [UmlMetaAttribute("association", typeof(IdentityPackage.SysUserClaimSysUserClaimsSysUserSysUser), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    public IEcoList<SysUserClaim> SysUserClaims { get { return (IEcoList<SysUserClaim>)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(IEcoList<SysUserClaim>)); } }
  }

  [UmlElement]
  public class SysUserClaim : DemoObject
  {
    public SysUserClaim(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public SysUserClaim(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Issuer { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Issuer"); } }
    [UmlElement(Index = 1)]
    public string ClaimType { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "ClaimType"); } }
    [UmlElement(Index = 2)]
    public string ClaimValue { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(2, value, "ClaimValue"); } }
    [UmlElement(Index = 3)]
    public string ValueType { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(3, value, "ValueType"); } }
    [UmlElement(Index = 4)]
    public string OriginalIssuer { get { return (string)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string)); } set { eco_Content.set_MemberByIndex_OfflineAware(4, value, "OriginalIssuer"); } }

    [UmlElement("AssociationEnd", Index = 5)]
    [UmlMetaAttribute("association", typeof(IdentityPackage.SysUserClaimSysUserClaimsSysUserSysUser), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    public SysUser SysUser { get { return (SysUser)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(SysUser)); } set { eco_Content.set_MemberByIndex_OfflineAware(5, value, "SysUser"); } }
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

  [UmlElement]
  [UmlTaggedValue("Eco.IsSingleton", "True")]
  public class SysSingleton : DemoObject
  {
    public SysSingleton(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public SysSingleton(IContent content) : base(content) { }

    /// <summary>The key a SAML identity provider signs its assertions with (035's VerifySAML2 checks them with it).</summary>
    [UmlElement("AssociationEnd", Index = 0)]
    [UmlMetaAttribute("association", typeof(IdentityPackage.SysCertSysCertOfSAMLIdp), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    public SysCert SysCertOfSAMLIdp { get { return (SysCert)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(SysCert)); } set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "SysCertOfSAMLIdp"); } }

    /// <summary>The key the site gave the identity provider (an encrypted assertion is decrypted with it).</summary>
    [UmlElement("AssociationEnd", Index = 1)]
    [UmlMetaAttribute("association", typeof(IdentityPackage.SysCertSysCertWeGaveToSAMLIdp), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    public SysCert SysCertWeGaveToSAMLIdp { get { return (SysCert)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(SysCert)); } set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "SysCertWeGaveToSAMLIdp"); } }

    /// <summary>
    /// A verified token's user (the name a JWT or a SAML assertion carries; kid: the JWT's key id) is the SysUser of
    /// that name; one is made for a name the site has not seen (the signing key vouches for it). It always answers a
    /// user: the action language gives a null result as a null object, which 035 would take for a user.
    /// </summary>
    [UmlElement]
    public SysUser TransformTokenUserToSysUser(string tokenName, string kid)
    {
      IEcoServiceProvider sp = AsIObject().ServiceProvider;
      return sp.GetEcoService<IExtentService>().AllInstances<SysUser>().FirstOrDefault(u => u.UserName == tokenName)
        ?? new SysUser(sp) { Id = tokenName, UserName = tokenName };
    }
  }
}
