/*
 * Models one text part of a snippet, holding a Content string and a link back to its owning
 * Snippet. GetModlrDataFromClipboard copies clipboard text into Content, but only when the
 * clipboard has data in the ModlrClipContent format and that text carries the expected marker.
 * Properties go through eco_Content at slots 2 and 3, which must match Eco_LoopbackIndices.
 */
namespace TelmeVan
{
  using System;
  using Eco.ObjectImplementation;
  using Eco.ModelLayer;
  using Eco.ObjectRepresentation;
	using Eco.PersistenceLayer;
using Eco.UmlCodeAttributes;


  /// <summary>
	/// ECO class TelmeVan.SnippetPart (id=9ff41af5-71ac-4eff-934f-01114d2747df)
	/// </summary>
  [global::Eco.UmlCodeAttributes.ChecksumAttribute(490273504)]
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "9ff41af5-71ac-4eff-934f-01114d2747df")]
  [global::Eco.UmlCodeAttributes.PreserveAttribute]
  public class SnippetPart : MdrSuper
  {
    /// <summary>
    /// Uses the WPF System.Windows.Clipboard, which must be called from an STA thread. When the
    /// format is missing, or the text lacks the marker, Content keeps its previous value and
    /// nothing is reported.
    /// </summary>
    [UmlElement(Id = "ce033c20-4dd4-45c6-a759-11811997d93a")]
    public void GetModlrDataFromClipboard()
    {
      // GetDataObject may return null, and the next line checks for it.
      var iData = System.Windows.Clipboard.GetDataObject();
      // Reads only data stored under the ModlrClipContent format name; plain text on the clipboard
      // is ignored.
      if (iData != null && iData.GetDataPresent(ModlrClipContent))
      {
        // A direct cast, so data stored under this format as a non-string object throws
        // InvalidCastException instead of being skipped.
        var data = (string) iData.GetData(ModlrClipContent);
        // A plain substring test, so the marker may appear anywhere in the text. Example:
        // clipboard text "abc" leaves Content unchanged, while text containing the marker replaces
        // it whole.
        if (data != null && data.Contains("<modlrclip"))
          Content = data;
      }
    }

    /// <summary>
    /// The clipboard format name used for both the presence check and the read. Changing it changes
    /// which clipboard entries this class picks up.
    /// </summary>
    public const string ModlrClipContent = "Modlr";

    #region Contructors and initializers

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public SnippetPart(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      // The try block has no statements of its own; only the catch path below does any work.
      try
      {
                  // Initialize all complex attributes.
      }
      catch (Exception __ex)
      {
        // Deinitializes the partly built part against the same provider before the original
        // exception is rethrown.
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public SnippetPart(IContent content) : 
        base(content)
    {
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public SnippetPart() : 
        base()
    {
      // Gives the object its EcoOfflineValues store, which both property accessors then use.
      this.eco_Content = new EcoOfflineValues();
    }
    #endregion

    #region Eco_LoopbackIndicies

    /// <summary>
    /// Slot numbers must stay equal to the literal indices used in the accessors.
    /// </summary>
    public struct Eco_LoopbackIndices {
      public const int Eco_FirstMember  = 2;
      public const int Content  = 2;
      public const int Snippet  = 3;
      /// <summary>
      /// There are two members, at slots 2 and 3, so the count is 4.
      /// </summary>
      public const int Eco_MemberCount  = 4;
    }
    #endregion

    #region Get and Set Members by index

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public override void set_MemberByIndex  (Int32 index, Object value)
    {
      base.set_MemberByIndex(index, value);
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public override Object get_MemberByIndex(Int32 index)
    {
      return base.get_MemberByIndex(index);
    }
    #endregion

    #region ECO Properties

    /// <summary>
    /// ECO property TelmeVan.SnippetPart.Content (id=f99d7dac-b892-4083-bdb9-a8b8c3594682)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.Length", "-1")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "f99d7dac-b892-4083-bdb9-a8b8c3594682", Index = 2)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public string Content
    {
      get
      {
        // Slot 2. This is the value GetModlrDataFromClipboard overwrites when the clipboard check
        // passes.
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Content");
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.SnippetPart.Snippet (id=dffec50c-36a7-4546-a144-165856e24d4b)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.SnippetSnippetSnippetPartSnippetParts), Index = 0)]
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "dffec50c-36a7-4546-a144-165856e24d4b", Index = 3)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public Snippet Snippet
    {
      get
      {
        // Slot 3, the owner end of the association whose other end is Snippet.SnippetParts.
        return (Snippet)this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(Snippet));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "Snippet");
      }
    }
    #endregion
  }
}
