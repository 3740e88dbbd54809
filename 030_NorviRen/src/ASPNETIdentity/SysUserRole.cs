using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.UmlCodeAttributes;
using Newtonsoft.Json;
using System;
using System.Linq.Expressions;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;

namespace ASPNETIdentity
{
  /// <summary>
  /// Class SysUserRole (Id = 0f3cc3a3-8d73-463c-83f0-abf087ba0aaf)
  /// </summary>
  [UmlElement(Id = "0f3cc3a3-8d73-463c-83f0-abf087ba0aaf")]
  [UmlMetaAttribute("association", typeof(ASPNETIdentityPackage.SysUserSysUsersSysRoleSysRoles))]
  public class SysUserRole : SysSuperClass
  {

    [GeneratedCode("ECO", "7.0.0.0")]
    public SysUserRole(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
      try
      {
      }
      catch (Exception eInitialize)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public SysUserRole(IContent content) : base(content)
    {
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public SysUserRole()
    {
      eco_Content = new EcoOfflineValues();
    }

    new public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 3;
      public const int SysRoles = 3;
      public const int SysUsers = 4;
      public const int Eco_MemberCount = 5;
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }

    #region Accessing associations

    /// <summary>
    /// Gets Gets the role that is associated with this entry (Id = ad400181-1b83-47d8-8b13-5ee489e6a53d)
    /// </summary>
    [UmlElement("AssociationEnd", Id = "ad400181-1b83-47d8-8b13-5ee489e6a53d", Index = 3)]
    [UmlMetaAttribute("multiplicity", "1..1")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public SysRole SysRoles
    {
      get
      {
        return (SysRole)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(SysRole));
      }
    }

    /// <summary>
    /// Gets Gets the user that is associated with this entry (Id = 2e4f5d9c-7ec6-4593-9e4c-38de9814356a)
    /// </summary>
    [UmlElement("AssociationEnd", Id = "2e4f5d9c-7ec6-4593-9e4c-38de9814356a", Index = 4)]
    [UmlMetaAttribute("multiplicity", "1..1")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public SysUser SysUsers
    {
      get
      {
        return (SysUser)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(SysUser));
      }
    }

    #endregion

  }

}
