namespace Eco.Web.AspProviders
{
  using System.CodeDom.Compiler;
	
  /// <summary>
  /// This class represents records in the ASP_XmlPropValue table and also serves as base class for the ASP_XmlPropValue class.
  /// </summary>
  /// <Metadata key="Eco_Persistent">True</Metadata>
  /// <Metadata key="Eco_Queryable">True</Metadata>
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="7117cd44-2891-4406-b9b0-2e843f815a55")]
  [Eco.UmlCodeAttributes.PreserveAttribute]
  [Eco.UmlCodeAttributes.ChecksumAttribute(-679869293)]
  public class ASP_XmlPropValue : ASP_ProfilePropValue
  {
    public struct Eco_LoopbackIndices
    {
      /// <summary>Index of the first member of this class.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int Eco_FirstMember = 2;
      /// <summary>Index of the ValueType member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int ValueType = 2;
      /// <summary>Index of the Value member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int Value = 3;
      /// <summary>The total number of members (persistent and non-persistent) in this class.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int Eco_MemberCount = 4;
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_XmlPropValue(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try {
      }
      catch (System.Exception) {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_XmlPropValue(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_XmlPropValue()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }

    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
		
		/// <Metadata key="Eco_Dummy">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="c371e6e8-ed73-4074-88b2-df70dd25e729")]
    public override object GetValue()
    {
			if (ValueType == "<null>") return null;
			var resolvedValueType = Eco.Support.TypeSupport.ResolveType(ValueType, (System.ComponentModel.ISite)null, null);
			var ser = new System.Xml.Serialization.XmlSerializer(resolvedValueType);
			var reader = new System.IO.StringReader(Value);
			var settings = new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null };
			return ser.Deserialize(System.Xml.XmlReader.Create(reader, settings));
    }
		
		/// <Metadata key="Eco_Dummy">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="13426df7-abd4-4839-b4b3-7e56c6ff8d1a")]
    public void SetValue(object value)
    {
			if (value == null) {
				ValueType = "<null>";
				Value = "<null>";
				return;
			}
			var type = value.GetType();
			var ser = new System.Xml.Serialization.XmlSerializer(type);
			var sw = new System.IO.StringWriter();
			ser.Serialize(sw, value);
			Value = sw.ToString();
			ValueType = type.FullName;
		}
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="4b718733-1445-42da-82f6-726874ba6f8f", Index=2)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string ValueType
    {
      get {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "ValueType");
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="fd2e1ab5-3e9d-483c-96b3-e7a887f8d49d", Index=3)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length","-1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper","StringAsText")]
    public string Value
    {
      get {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "Value");
      }
    }
	}
}
