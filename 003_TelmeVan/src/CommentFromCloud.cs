using Eco.Handles;
using Eco.ModelLayer;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using TelmeVan;
using System;

namespace TelmeVan
{
  #region Eco UmlElement(id=02710f9d-f70b-4594-b257-153712b040d1)
  [UmlElement(Id="02710f9d-f70b-4594-b257-153712b040d1")]
  [Preserve]
  [Checksum(-1365747260)]
  public class CommentFromCloud : MdrSuper
  {
    #region Eco IEcoConstructor
#pragma warning disable
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public CommentFromCloud(IEcoServiceProvider serviceProvider) : base(serviceProvider) 
    {
      try {
			
			} catch (Exception) {
				Deinitialize(serviceProvider);
				throw ;
			}
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public CommentFromCloud(IContent content) : base(content) 
    {
      
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public CommentFromCloud()
    {
      this.eco_Content = new EcoOfflineValues();
    }
#pragma warning restore
    #endregion
    #region Eco MemberByIndex
#pragma warning disable
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value) 
    {
      base.set_MemberByIndex(index, value);
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index) 
    {
      return base.get_MemberByIndex(index);
    }
#pragma warning restore
    #endregion

    #region Eco Attribute CommentId : string
    #region Loopback Index Definition
    public struct Eco_LoopbackIndices {
      public const int Eco_FirstMember = 2;
      /** Loopback model element index for member CommentId. */ 
      public const int CommentId = 2;
      
      public const int ThingOnScreenId = 3;
      
      public const int Comment = 4;
      
      public const int ThingInModelId = 5;
      
      public const int UserId = 6;
      
      public const int Answer = 7;
      
      public const int UserName = 8;
      
      public const int DiagramPlaced = 9;
      /** Member count is the index after the last member index. */ 
      public const int Eco_MemberCount = 10;
    }
    #endregion
    /// <summary>
    /// Property CommentId.  Record CommentId in cloud version feedback
    /// </summary>
    [UmlElement(Id="22f74339-dd8d-443f-b591-bd0587565a8b", Index=2)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public string CommentId {
      get {
				return (string) eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(2, value, "CommentId");
      }
    }
    #endregion

    #region Eco Attribute ThingOnScreenId : String
    /// <summary>
    /// Property ThingOnScreenId.  For Mirror comment its form Id in the VM of the mirror Thing On Screen
    /// </summary>
    [UmlElement(Id="4ad5415e-a624-4d97-9386-564dbf60ecff", Index=3)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public string ThingOnScreenId {
      get {
				return (string) eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(3, value, "ThingOnScreenId");
      }
    }
    #endregion

    #region Eco Attribute Comment : String
    /// <summary>
    /// Property Comment.  The comment
    /// </summary>
    [UmlElement(Id="5bdf92d7-eb51-4b0e-98c0-2981d4ca5446", Index=4)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public string Comment {
      get {
				return (string) eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(4, value, "Comment");
      }
    }
    #endregion

    #region Eco Attribute ThingInModelId : string
    /// <summary>
    /// Property ThingInModelId.  For Mirror comments it is the ModelId of the mirrored thing
    /// </summary>
    [UmlElement(Id="654b83dc-d1dc-4137-ba0b-deb03f9d114c", Index=5)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public string ThingInModelId {
      get {
				return (string) eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(5, value, "ThingInModelId");
      }
    }
    #endregion

    #region Eco Attribute UserId : string
    /// <summary>
    /// Property UserId.  Id of the user that created comment in the cloud
    /// </summary>
    [UmlElement(Id="7f1766c6-4be2-4eb3-9d8b-8f89bb0cc7d9", Index=6)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public string UserId {
      get {
				return (string) eco_Content.get_MemberByIndex_OfflineAware(6, typeof(string));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(6, value, "UserId");
      }
    }
    #endregion

    #region Eco Attribute Answer : string
    /// <summary>
    /// Property Answer.  Empty means its not an answer, a comment.
    /// </summary>
    [UmlElement(Id="bf089220-c1e0-4732-9c43-85dd637c6c6a", Index=7)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public string Answer {
      get {
				return (string) eco_Content.get_MemberByIndex_OfflineAware(7, typeof(string));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(7, value, "Answer");
      }
    }
    #endregion
    
    #region Eco Attribute UserName : string
    /// <summary>
    /// Property UserName.  Name of the CreatedBy user
    /// </summary>
    [UmlElement(Id="fc0b492b-6b23-4ce0-b4f0-90024ac6cf33", Index=8)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public string UserName {
      get {
				return (string) eco_Content.get_MemberByIndex_OfflineAware(8, typeof(string));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(8, value, "UserName");
      }
    }
    #endregion

    #region Eco Role end DiagramPlaced
    /// <summary>
    /// Role end DiagramPlaced.  The diagram holding the DiagramElement that this CommentFromCloud was made in. Diagram reference is useful for non-mirror comments only, where thingonscreenid is empty.
    /// </summary>
    [UmlElement(UmlConstants.AssociationEnd, Id="e27324da-e1fc-41dd-8ec9-3d49a7653abe", Index=9)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.DiagramPlacedDiagramPlacedCommentFromCloudCommentFromCloud), Index=1)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public TelmeVan.DiagramPlaced DiagramPlaced {
      get {
				return (TelmeVan.DiagramPlaced) eco_Content.get_MemberByIndex_OfflineAware(9, typeof(TelmeVan.DiagramPlaced));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(9, value, "DiagramPlaced");
      }
    }
    #endregion

  }
  #endregion
}
