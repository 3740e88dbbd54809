namespace TelmeVan {
  using System;
  using System.Windows;
  using System.Linq;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.CodeDom.Compiler;
  using Eco.ModelLayer;
  using Eco.UmlCodeAttributes;
  using Eco.UmlRt;    
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.ES.CommonClasses;
  using Eco.Services;
  using System.Xml.Serialization;

  [UmlElement(Id = "{e935aee6-bde8-40df-889b-a89fc24a8cff}")]
  [Preserve]
  [Checksum(-2049828949)]
  public class Column: Eco.ModelLayer.ModelElement, ISingleLinkCatcher{
	IClassifier _VeryTemporaryInfoAboutResultTypeFromLastErrorCheck;

    public string GetRuntimeNameWithoutNationalChars(){
        return Eco.Persistence.Configuration.Common.MapCharacters(this.RuntimeName, Eco.Persistence.Configuration.IdentifierCharacterMode.Ascii);
    }

    public string GetUniqueColumnName(object ownerofnewcolumn, string suggestedName){
      IEcoList<Column> cols = null;
        if(ownerofnewcolumn is Span) cols = (ownerofnewcolumn as Span).OwnedColumns;
        if(ownerofnewcolumn is Nesting) cols = (ownerofnewcolumn as Nesting).OwnedColumns;
      
      if(cols!=null){
        if((from n in cols where n.Name==suggestedName && n!=this select n).Count()==0) return suggestedName;
        int i=2;
        while((from n in cols where n.Name==suggestedName+i.ToString() select n).Count()>0) ++i;
        return suggestedName+i.ToString();
      }else return suggestedName;
    }

    public override void LateUniqify(){
     ModelElement owner=GetOwner();
     if(owner!=null){
        string orig=Name;
        Name+="_TempUnlikelyNameToAvoidClashWithSelf";
        Name=GetUniqueColumnName(owner,orig);
     }
    }

    public IClassifier VeryTemporaryInfoAboutResultTypeFromLastErrorCheck{
        get{ return _VeryTemporaryInfoAboutResultTypeFromLastErrorCheck; }
        set{ 
          if(_VeryTemporaryInfoAboutResultTypeFromLastErrorCheck!=value){
  	        _VeryTemporaryInfoAboutResultTypeFromLastErrorCheck=value;
          }
        }
    }

    public bool IsSingleLinkReference(){
      if(this.ReferedNesting != null && VeryTemporaryInfoAboutResultTypeFromLastErrorCheck!=null){
        if(VeryTemporaryInfoAboutResultTypeFromLastErrorCheck.ClassifierType==Eco.UmlRt.ClassifierType.Class) return true;
      }
      return false;
    }
    
    public bool IsColumnRenderedAsGridCell(){
      if(OwningNesting != null && OwningNesting.ReferedByColumn!=null){
        if(OwningNesting.ReferedByColumn.VeryTemporaryInfoAboutResultTypeFromLastErrorCheck is ICollectionType){
          return (this.ReferedNesting==null && !IsAction && this.PlacingContainer==null);
        }
      }
      return false;
    }

    public bool IsColumnGridAction(){
      if(OwningNesting != null && OwningNesting.ReferedByColumn!=null){
        if(OwningNesting.ReferedByColumn.VeryTemporaryInfoAboutResultTypeFromLastErrorCheck is ICollectionType){
          return (this.ReferedNesting==null && IsAction);
        }
      }
      return false;
    }

    public bool IsColumnHangingInUnConnectedNesting(){ 
      if(OwningNesting != null && OwningNesting.ReferedByColumn==null) { return true;}else{ return false;}
    }

    public Eco.ModelLayer.Class GetContextClass(){ 
      if(OwningNesting!=null) return OwningNesting.Class;  
      if(this.Span!=null) return this.Span.Class; 
      return null;}

    public int InteractionRectXPos{
      get{
        int xpos=XPos;
        if(!String.IsNullOrEmpty(PresentationString) && ReferedNesting==null && !IsAction && !IsGroupBox ) xpos-=Math.Max(0,PresentationStringColSpan);

        return Math.Max(0,xpos); }
      set{
        int xx=value;
        if(!String.IsNullOrEmpty(PresentationString) && ReferedNesting==null && !IsAction && !IsGroupBox ) xx+=Math.Max(0,PresentationStringColSpan);
        XPos=xx;                        
      }
    }
    public int InteractionRectXCount{ get{ int coicount=(XPos-InteractionRectXPos)+ColSpan; return coicount;}}     
      
    public int InteractionRectYPos{ get{ return Math.Max(0,YPos);} set{ YPos=value;} }
    public int InteractionRectYCount{ get{ return RowSpan;} }
      
    public int SortCritXY(){
      int res=(YPos+1)*1000 + (XPos+0)*2;
      if(UsedForPickedListFromColumns.Count>0) {
        res=UsedForPickedListFromColumns[0].SortCritXY()+1;
      }
      return res;
    }

    public int SortCritYX(){
      int res=(XPos+1)*1000 + (YPos+0)*2;
      if(UsedForPickedListFromColumns.Count>0) {
        res=UsedForPickedListFromColumns[0].SortCritYX()+1;
      }
      return res;
    }
   
    public string SortCritAlpha(){
      string res=Name;
      if(UsedForPickedListFromColumns.Count>0) {
        res=UsedForPickedListFromColumns[0].SortCritAlpha()+"_XXX";
      }
      return res;}
    

    [UmlElement(Id = "52fcdb70-925e-4d46-95e6-25b2976a4fe0")]
    public bool IsPSExpression(){ 
      if(!string.IsNullOrEmpty(Name) && Name.ToLower().StartsWith("psexpression_")) return true; 
      else return false;
    }

///////------ISingleLinkCatcher
    public static bool SpanIsLoadingFromFileSoNoDesignerSideEffects;

    public void SingleLinkModified(IAssociationEnd ae, IEcoObject oldValue, IEcoObject newValue){
      if(SpanIsLoadingFromFileSoNoDesignerSideEffects) return;
        if(ae.Name=="GroupBox"){
            Column oldcolumn=null,newcolumn=null;
            if(oldValue!=null && oldValue.AsIObject()!=null) oldcolumn=oldValue.AsIObject().AsObject as Column;
            if(newValue!=null && newValue.AsIObject()!=null) newcolumn=newValue.AsIObject().AsObject as Column;
            if(newcolumn!=oldcolumn){//only chec the difference
                    if(newcolumn!=null && oldcolumn==null) {
                        if(XPos>=newcolumn.XPos) XPos-=newcolumn.XPos;
                        if(YPos>=newcolumn.YPos) YPos-=newcolumn.YPos;
                    }else if(newcolumn!=null && oldcolumn!=null) {
                        return; //not touching an attached one
                    }else if(newcolumn==null && oldcolumn!=null) {
                        XPos+=oldcolumn.XPos;
                        YPos+=oldcolumn.YPos;
                    }
            }
        }
    }
    
    [UmlElement(Id = "1950d4c0-3cc6-45b2-a0ad-2a6ca0055bd8")]
    public void BringUpOclEditor(){
       this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOCLEditorForViewModelColumnMainExp(this);
    }
    
    [UmlElement(Id = "ec58059b-0326-4829-88b0-5700cf9b8f4a")]
    [UmlMetaAttribute("isQuery", true)]
    public string GetSuggestedNameBasedOnExpression(){
      string res=Name;
      if(!string.IsNullOrEmpty(Expression)){
        res=Expression;
        int index=res.IndexOf("->");
        if(index!=-1){
          res=res.Substring(0,index);
        }
        var splitted=res.Split('.');

        if(splitted.Length>1) {
          if(splitted.Length>2) {
            res=splitted[splitted.Length-2]+"_"+splitted[splitted.Length-1];
          }else{
            res=splitted[splitted.Length-1];
            if(res.Contains("allinstances")) res="All"+splitted[0];
          }
        }
      }
      res=res.Replace("'","").Replace(".","");
        return res;
    }
    
    private void CheckOnGroupboxExpansion(){ if(GroupBox!=null) GroupBox.EnsureGroupBoxIsBigEnough();}

    public bool IsListView(){ return GetTaggedValueBool("ListView"); }
    
    
    
    public void UpdateSpanNestingOwnerTo(SpanNestingBase newSpanNestingBase){
        if(this.SpanNestingBase!=newSpanNestingBase){
            //remove first
            if(this.SpanNestingBase is Span){(this.SpanNestingBase as Span).OwnedColumns.Remove(this);} 
            else if(this.SpanNestingBase is Nesting){(this.SpanNestingBase as Nesting).OwnedColumns.Remove(this);} 
            
            if(newSpanNestingBase is Span){(newSpanNestingBase as Span).OwnedColumns.Add(this);} 
            else if(newSpanNestingBase is Nesting){(newSpanNestingBase as Nesting).OwnedColumns.Add(this);} 
        }
    }
    
    [UmlElement(Id = "2bde76ed-dfa6-4ef3-b2ca-99590eba9eea")]
    public void ShowPickStyle(){
       this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().ShowPickStyle(this);
    }

    public override void Renamed(string oldName){
      base.Renamed(oldName);
      foreach(var subcolto in TransientSubCols){
        if(subcolto.UsedColumn!=null && !string.IsNullOrEmpty(subcolto.UsedColumn.Name) && subcolto.UsedColumn.Name.StartsWith(oldName)){
            subcolto.UsedColumn.Name = subcolto.UsedColumn.Name.Replace(oldName,Name);
        }
      }
      
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public Column(IEcoServiceProvider serviceProvider): base(serviceProvider){
      try{
        ObjectCreated();
      }catch(Exception){
        this.Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public Column(IContent content): base(content){
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public Column(){
      eco_Content = new EcoOfflineValues();
      ObjectCreated();
    }

    private void ObjectCreated(){
      id = Guid.NewGuid().ToString();
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index, object value){
      switch(index){
        case 20: RowSpan = (int)value; break;
        case 24: XPos = (int)value; break;
        case 27: CanHaveMountedViewModel = (bool)value; break;
        case 33: YPos = (int)value; break;
        case 37: IconRenderAfterOrBefore = (bool)value; break;
        case 51: ColSpan = (int)value; break;
        case 74: this.SpanNestingBase = (SpanNestingBase)value; break;
        default: base.set_MemberByIndex(index, value); break;
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index){
      switch(index){
        case 20: return RowSpan;
        case 24: return XPos;
        case 33: return YPos;
        case 51: return ColSpan;
      }
      return base.get_MemberByIndex(index);
    }

    [UmlElement(Id = "{6be38d8d-06cb-4e5d-8c97-59720486c674}", Index = 11)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool IsAction{
      get{ return (bool)eco_Content.get_MemberByIndex_OfflineAware(11, typeof(bool)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(11, value, "IsAction"); }
    }

    [UmlElement(Id = "{b51c2a2e-9eb4-4747-8fe7-b05cd8cf75fb}", Index = 12)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string Expression{
      get{ return (string)eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(12, value, "Expression"); }
    }

    [UmlElement(Id = "060b7d93-2626-4efc-828f-45aaee82e0a4", Index = 13)]
    [UmlMetaAttribute("initialValue", (object)"1")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int PresentationStringColSpan{
      get{ return (int)eco_Content.get_MemberByIndex_OfflineAware(13, typeof(int)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(13, value, "PresentationStringColSpan"); }
    }

    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "0623d1a1-d3f2-4902-8fcf-f4529abb3af8", Index = 14)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "if self.UsedForPickedListFromColumns->notempty then\r\n  self.UsedForPickedListFromColumns->first.SorterWhenConsideringGroupBox+'_pick'\r\nelse\r\n  if self.GroupBox<>self then\r\n   self.GroupBox.SorterWhenConsideringGroupBox+'_'\r\n  else\r\n    ''   --avoid stack overflow when adding yourself to yourself\r\n   endif+\r\n  if self.PlacingContainer->notempty then\r\n    self.PlacingContainer.Columns.IndexOf(self)\r\n  else\r\n    if self.OwningNesting->notempty then\r\n      self.OwningNesting.OwnedColumns.IndexOf(self)\r\n    else\r\n      self.Span.OwnedColumns.IndexOf(self)\r\n    endif\r\n   endif\r\n  .asstring.PadLeft(3,'0'.tochararray.at0(0))\r\nendif")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string SorterWhenConsideringGroupBox{
      get{ return (string)eco_Content.get_MemberByIndex_OfflineAware(14, typeof(string)); }
    }

    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "0a38fd6a-f3a0-49a5-811e-750e2774d6f6", Index = 15)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string StyleDesign{
      get{ return (string)eco_Content.get_MemberByIndex_OfflineAware(15, typeof(string)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(15, value, "StyleDesign"); }
    }

    [UmlElement(Id = "0d13e98a-f1c3-4328-96f2-c8b8c39d3f13", Index = 16)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int? PCMarginTop{
      get{ return (int?)eco_Content.get_MemberByIndex_OfflineAware(16, typeof(int?)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(16, value, "PCMarginTop"); }
    }

    [UmlElement(Id = "0d16e23d-e762-4137-93b7-e7aca9da087d", Index = 17)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool IsStatic{
      get{ return (bool)eco_Content.get_MemberByIndex_OfflineAware(17, typeof(bool)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(17, value, "IsStatic"); }
    }

    [UmlElement(Id = "0dd62423-f3f9-4aba-b25f-006c2ef404bb", Index = 18)]
    [UmlTaggedValue("Eco.DerivationOCL", "(self.GetTaggedValue( 'Eco.BlobType' ).tolower='image')  -- binary\r\nor \r\n(self.GetTaggedValue( 'Eco.BlobType' ).tolower='xamlsymbol') -- text data\r\nor\r\n(self.GetTaggedValue( 'Eco.BlobType' ).tolower='svg')  -- svg as text data \r\nor\r\n(self.GetTaggedValue( 'DataIsImageUrl' ).tolower='true') -- string to static\r\n")]
    [UmlTaggedValue("derived", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool IsImageLike{
      get{ return (bool)eco_Content.get_MemberByIndex_OfflineAware(18, typeof(bool)); }
    }

    [UmlElement(Id = "107ff4e1-bdd5-4bb5-98f8-040666cddd97", Index = 19)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string ExpressionForVisible{
      get{ return (string)eco_Content.get_MemberByIndex_OfflineAware(19, typeof(string)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(19, value, "ExpressionForVisible"); }
    }

    [UmlElement(Id = "108aa2ec-600e-476a-974c-3be61a943742", Index = 20)]
    [UmlMetaAttribute("initialValue", (object)"1")]
    [UmlTaggedValue("Eco.HasUserCode", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int RowSpan{
      get{ return (int)eco_Content.get_MemberByIndex_OfflineAware(20, typeof(int)); }
      set{
        int oldValue=RowSpan;
        eco_Content.set_MemberByIndex_OfflineAware(20, value, "RowSpan");
        RowSpanChanged(oldValue, value, value);
      }
    }

    [UmlElement(Id = "16810000-dfa9-41e9-b328-e1e83eb89e4b", Index = 21)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int? PCMarginRight{
      get{ return (int?)eco_Content.get_MemberByIndex_OfflineAware(21, typeof(int?)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(21, value, "PCMarginRight"); }
    }

    [UmlElement(Id = "17e4ae75-2e25-459b-815e-8163ed23432a", Index = 22)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int? PCMinSizeSecondary{
      get{ return (int?)eco_Content.get_MemberByIndex_OfflineAware(22, typeof(int?)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(22, value, "PCMinSizeSecondary"); }
    }

    [UmlElement(Id = "1ae26ef1-9dd3-42ac-b04a-9a085fb7bae5", Index = 23)]
    [UmlTaggedValue("DoNotPersist", "true")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool CanHaveMountedViewModelDoNotPersist{
      get{ return (bool)eco_Content.get_MemberByIndex_OfflineAware(23, typeof(bool)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(23, value, "CanHaveMountedViewModelDoNotPersist"); }
    }

    [UmlElement(Id = "1c0d4420-6f17-45c9-8e24-e918f24f8535", Index = 24)]
    [UmlMetaAttribute("initialValue", (object)"1")]
    [UmlTaggedValue("Eco.HasUserCode", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int XPos{
      get{ return (int)eco_Content.get_MemberByIndex_OfflineAware(24, typeof(int)); }
      set{
        int oldValue=XPos;
        eco_Content.set_MemberByIndex_OfflineAware(24, value, "XPos");
        XPosChanged(oldValue, value, value);
      }
    }

    [UmlElement(Id = "1fdac834-3aee-45a6-b6a2-9daac4d501eb", Index = 25)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int? PCMinSize{
      get{ return (int?)eco_Content.get_MemberByIndex_OfflineAware(25, typeof(int?)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(25, value, "PCMinSize"); }
    }

    [UmlElement(Id = "24a19fe1-7238-4b5c-a406-f8669e59698f", Index = 26)]
    [UmlMetaAttribute("initialValue", (object)"-1")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int ActionPeriodicityMillisec{
      get{ return (int)eco_Content.get_MemberByIndex_OfflineAware(26, typeof(int)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(26, value, "ActionPeriodicityMillisec"); }
    }

    [UmlElement(Id = "30640bd5-701b-4a6c-8fdf-e05dbe67cca6", Index = 27)]
    [UmlTaggedValue("Eco.DerivedSettable", "True")]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("derived", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool CanHaveMountedViewModel{
      get{ return (bool)eco_Content.get_MemberByIndex_OfflineAware(27, typeof(bool)); }
      set{ CanHaveMountedViewModelReverseDeriving(value); }
    }

    [UmlElement(Id = "36db491a-fbe5-4974-9f8e-022cc95c6c4d", Index = 28)]
    [UmlMetaAttribute("initialValue", (object)"false")]
    [UmlTaggedValue("ModelLayer.DefaultValue", "False")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool NotVisible{
      get{ return (bool)eco_Content.get_MemberByIndex_OfflineAware(28, typeof(bool)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(28, value, "NotVisible"); }
    }

    [UmlElement(Id = "4383868f-7e75-46cf-bd11-8711b768b3cb", Index = 29)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "(self.SpanNestingBase.OwningSpan.UseSubColumnCreationEnsurer>-1)->casetruefalse(self.AsTransientSubCol->notempty,self.AsTransientSubCol->notempty) -- the UseSubColumnCreationEnsurer creates TransientSubCols")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool HideDueToSubColumn{
      get{ return (bool)eco_Content.get_MemberByIndex_OfflineAware(29, typeof(bool)); }
    }

    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "4477968f-66c9-48d9-96e5-e423f671a097", Index = 30)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.Name")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string NameWithGroupBoxInfo{
      get{ return (string)eco_Content.get_MemberByIndex_OfflineAware(30, typeof(string)); }
    }

    [UmlElement(Id = "52e6826e-c22c-499c-8f2d-7d9e9a1aa35d", Index = 31)]
    [UmlMetaAttribute("initialValue", (object)"1")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int ColSpanWhenInGrid{
      get{ return (int)eco_Content.get_MemberByIndex_OfflineAware(31, typeof(int)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(31, value, "ColSpanWhenInGrid"); }
    }

    [UmlElement(Id = "54662223-1662-47f0-82b6-56159c089c03", Index = 32)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string StyleRef{
      get{ return (string)eco_Content.get_MemberByIndex_OfflineAware(32, typeof(string)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(32, value, "StyleRef"); }
    }

    [UmlElement(Id = "5d2a2ea5-dcd1-4218-bf4d-48239c607f13", Index = 33)]
    [UmlTaggedValue("Eco.HasUserCode", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int YPos{
      get{ return (int)eco_Content.get_MemberByIndex_OfflineAware(33, typeof(int)); }
      set{
        int oldValue=YPos;
        eco_Content.set_MemberByIndex_OfflineAware(33, value, "YPos");
        YPosChanged(oldValue, value, value);
      }
    }

    [UmlElement(Id = "60fb34e6-0a7c-4111-83fa-6770ec1ba6a2")]
    [UmlTaggedValue("Eco.Body", "(self.PlacingContainer.GetOwningSpanNestingBase<>self.SpanNestingBase).whentrue(self.PlacingContainer:=PlacingContainer.nullValue)")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public void DoNullOutPlacingContainerIfWrongOwner(){
      this.AsIObject().Invoke("DoNullOutPlacingContainerIfWrongOwner", new object[0]);
    }

    [UmlElement(Id = "66ce636c-4078-4d33-9f7b-f52c19cac023", Index = 34)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "False")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool VisibleFollowsEnable{
      get{ return (bool)eco_Content.get_MemberByIndex_OfflineAware(34, typeof(bool)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(34, value, "VisibleFollowsEnable"); }
    }

    [UmlElement(Id = "6b9c7e51-b1bd-4ff3-9e59-e5f13ba5bfad", Index = 35)]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "(self.Span.Name.asstring+self.OwningNesting.Name.asstring+' '+self.Name.asstring+' : '+self.Expression)")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string DerivedName{
      get{ return (string)eco_Content.get_MemberByIndex_OfflineAware(35, typeof(string)); }
    }

    [UmlElement(Id = "6c1210fb-a4dd-4a8b-ae66-d1865b406e24", Index = 36)]
    [UmlMetaAttribute("initialValue", (object)"<Name>")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string PresentationString{
      get{ return (string)eco_Content.get_MemberByIndex_OfflineAware(36, typeof(string)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(36, value, "PresentationString"); }
    }

    [UmlElement(Id = "6d8d39a8-c7fe-45e5-9984-7fd0f6ecfb69", Index = 37)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("Eco.DerivedSettable", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.GetTaggedValue( 'IconPosition' )='after'")]
    [UmlTaggedValue("Eco.DerivationOCLSet", "self.SetTaggedValue( 'IconPosition', self.IconRenderAfterOrBefore.casetruefalse('before','after'))")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool IconRenderAfterOrBefore{
      get{ return (bool)eco_Content.get_MemberByIndex_OfflineAware(37, typeof(bool)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(37, value, "IconRenderAfterOrBefore"); }
    }

    [UmlElement(Id = "6e344231-59a6-4b55-84d8-9a7cef37888a", Index = 38)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int? PCIndex{
      get{ return (int?)eco_Content.get_MemberByIndex_OfflineAware(38, typeof(int?)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(38, value, "PCIndex"); }
    }

    [UmlElement(Id = "6e41b13c-5ddf-4ff4-9e66-f9c590471029", Index = 39)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public SpanColNullRowModeEnum NullRowMode{
      get{ return (SpanColNullRowModeEnum)eco_Content.get_MemberByIndex_OfflineAware(39, typeof(SpanColNullRowModeEnum)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(39, value, "NullRowMode"); }
    }

    [UmlElement(Id = "83eb58dd-6920-49d8-bd7f-574c029d527f", Index = 40)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int? PCMaxSizeSecondary{
      get{ return (int?)eco_Content.get_MemberByIndex_OfflineAware(40, typeof(int?)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(40, value, "PCMaxSizeSecondary"); }
    }

    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "8a1c755d-95c6-4332-9c3e-3627020c4137", Index = 41)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.GetIconCharValueFromIconNameInTV()")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string IconCharValue{
      get{ return (string)eco_Content.get_MemberByIndex_OfflineAware(41, typeof(string)); }
    }

    [UmlElement(Id = "8c40b3b6-c673-4d91-82ab-6d1f6e3e5843", Index = 42)]
    [UmlTaggedValue("derived", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool CanHaveXYPos{
      get{ return (bool)eco_Content.get_MemberByIndex_OfflineAware(42, typeof(bool)); }
    }

    [UmlElement(Id = "90a54a63-63d9-4c19-b295-62adf2128c86", Index = 43)]
    [UmlTaggedValue("derived", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool CanHaveGridColPos{
      get{ return (bool)eco_Content.get_MemberByIndex_OfflineAware(43, typeof(bool)); }
    }

    [UmlElement(Id = "954bad1f-c971-4cb2-82db-d541f9109b0b", Index = 44)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string id{
      get{ return (string)eco_Content.get_MemberByIndex_OfflineAware(44, typeof(string)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(44, value, "id"); }
    }

    [UmlElement(Id = "95ebd0ee-7307-4a76-a03b-c4a0d8224124", Index = 45)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string ExpressionForReadOnly{
      get{ return (string)eco_Content.get_MemberByIndex_OfflineAware(45, typeof(string)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(45, value, "ExpressionForReadOnly"); }
    }

    [UmlElement(Id = "9ef705d2-58f6-4405-930f-33106d4f3323", Index = 46)]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "''.Pad(self.OwningNesting.Level, ' ')+self.DerivedName")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string DerivedNameWithPadding{
      get{ return (string)eco_Content.get_MemberByIndex_OfflineAware(46, typeof(string)); }
    }

    [UmlElement(Id = "a9deaa49-1d41-4c9e-a86b-eb7a34d7d62c", Index = 47)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int? PCMarginLeft{
      get{ return (int?)eco_Content.get_MemberByIndex_OfflineAware(47, typeof(int?)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(47, value, "PCMarginLeft"); }
    }

    [UmlElement(Id = "adf768cf-254c-422a-8657-c1cce22ee3fa", Index = 48)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int? PCMarginBottom{
      get{ return (int?)eco_Content.get_MemberByIndex_OfflineAware(48, typeof(int?)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(48, value, "PCMarginBottom"); }
    }

    [UmlElement(Id = "bbc27359-e752-42fa-ba34-7b46208630ff", Index = 49)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "NotSet")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public AlignItemType PCSelfAlign{
      get{ return (AlignItemType)eco_Content.get_MemberByIndex_OfflineAware(49, typeof(AlignItemType)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(49, value, "PCSelfAlign"); }
    }

    [UmlElement(Id = "c53deac8-d7bf-4e1e-a7b5-3a08fee525df")]
    [UmlTaggedValue("Eco.Body", "if self.IsGroupbox then\r\n  let colx=self.Grouped->reject(x|x=self)->orderby(xpos+colspan)->last in\r\n  (\r\n     if colx.xpos+colspan>self.colspan then\r\n      self.colspan:=colx.xpos+colx.colspan\r\n     else\r\n       self.colspan\r\n     endif\r\n   );\r\n  let coly=self.Grouped->reject(x|x=self)->orderby(ypos+rowspan)->last in\r\n  (\r\n     if coly.ypos+rowspan>self.rowspan then\r\n      self.rowspan:=coly.ypos+coly.rowspan\r\n     else\r\n       self.rowspan\r\n     endif\r\n   );\r\n\r\n  true\r\nelse\r\n  true\r\nendif")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public void EnsureGroupBoxIsBigEnough(){
      this.AsIObject().Invoke("EnsureGroupBoxIsBigEnough", new object[0]);
    }

    [UmlElement(Id = "c77453c4-b20c-4c4b-9849-4116fb12bdfe", Index = 50)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string CodeComment{
      get{ return (string)eco_Content.get_MemberByIndex_OfflineAware(50, typeof(string)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(50, value, "CodeComment"); }
    }

    [UmlElement(Id = "d7c3d286-3b3c-4e62-b194-b9a61ee282b8", Index = 51)]
    [UmlMetaAttribute("initialValue", (object)"1")]
    [UmlTaggedValue("Eco.HasUserCode", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int ColSpan{
      get{ return (int)eco_Content.get_MemberByIndex_OfflineAware(51, typeof(int)); }
      set{
        int oldValue=ColSpan;
        eco_Content.set_MemberByIndex_OfflineAware(51, value, "ColSpan");
        ColSpanChanged(oldValue, value, value);
      }
    }

    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "dbf973d9-d684-46c8-ad65-a9c307f2bcfe", Index = 52)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "let gp=self.GroupBox->asset->union(self.UsedForPickedListFromColumns->first.GroupBox->asset) in\r\n(\r\n  if gp->notempty then\r\n   '\\t'+gp->first.GroupBoxInset\r\n  else\r\n  ''\r\n  endif\r\n)")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string GroupBoxInset{
      get{ return (string)eco_Content.get_MemberByIndex_OfflineAware(52, typeof(string)); }
    }

    [UmlElement(Id = "e0534026-f815-4cca-b28e-2e79d61488b5", Index = 53)]
    [UmlMetaAttribute("initialValue", (object)"false")]
    [UmlTaggedValue("ModelLayer.DefaultValue", "False")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool IsGroupBox{
      get{ return (bool)eco_Content.get_MemberByIndex_OfflineAware(53, typeof(bool)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(53, value, "IsGroupBox"); }
    }

    [UmlElement(Id = "e266caa5-eb4f-4d7a-af32-4bc7c8ad1307", Index = 54)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "False")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool ContentOverride{
      get{ return (bool)eco_Content.get_MemberByIndex_OfflineAware(54, typeof(bool)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(54, value, "ContentOverride"); }
    }

    [UmlElement(Id = "e970d591-9adc-4152-b19a-d74a42b3173f", Index = 55)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "False")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool StyleRefIsExpression{
      get{ return (bool)eco_Content.get_MemberByIndex_OfflineAware(55, typeof(bool)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(55, value, "StyleRefIsExpression"); }
    }

    [UmlElement(Id = "f66c39a9-eda5-497a-a6a7-cbb439e968bd", Index = 56)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int? PCGrow{
      get{ return (int?)eco_Content.get_MemberByIndex_OfflineAware(56, typeof(int?)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(56, value, "PCGrow"); }
    }

    [UmlElement(Id = "f6901897-594c-44bd-9fa0-e6bdeb077e8f")]
    [UmlTaggedValue("Eco.Body", "if self.ColumnForPickList.ReferedNesting->isempty then\r\n\r\nlet n=Nesting.Create in \r\n(\r\n  self.SpanNestingBase.OwningSpan.Nesting.Add(n);\r\n n.Name:='UniqueName';\r\nlet c=Column.Create in\r\n(\r\n n.OwnedColumns.Add(c);\r\n c.Name:='Presentation';\r\n c.Expression:='self.asString';\r\n c.SetTaggedValue( 'UIFirst' ,  'String' )\r\n);\r\n self.ColumnForPickList.ReferedNesting:=n\r\n)\r\nelse\r\n self.ColumnForPickList.ReferedNesting\r\nendif;\r\n\r\nif self.ColumnForPickList.ReferedNesting.Class<>aClass then\r\n  self.ColumnForPickList.ReferedNesting.Class:=aClass\r\nelse\r\n  self.ColumnForPickList.ReferedNesting.Class\r\nendif")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public void EnsurePickListTypesMatch(Eco.ModelLayer.Class aClass){
      this.AsIObject().Invoke("EnsurePickListTypesMatch", new object[]{ aClass });
    }

    [UmlElement(Id = "f7b13416-0a29-4bbd-8ec1-1cd1161f9561", Index = 57)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int? PCMaxSize{
      get{ return (int?)eco_Content.get_MemberByIndex_OfflineAware(57, typeof(int?)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(57, value, "PCMaxSize"); }
    }

    [UmlElement(Id = "fd3e9209-25d0-41d8-8806-868655cecd58", Index = 58)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string NullRowRepresentation{
      get{ return (string)eco_Content.get_MemberByIndex_OfflineAware(58, typeof(string)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(58, value, "NullRowRepresentation"); }
    }

    [UmlElement("AssociationEnd", Id = "{101baaf7-118f-4341-a3fa-f24ba7b1364f}", Index = 59)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.NestingColumn), Index = 0)]
    [UmlMetaAttribute("multiplicity", (object)"0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Nesting OwningNesting{
      get{ return (Nesting)eco_Content.get_MemberByIndex_OfflineAware(59, typeof(Nesting)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(59, value, "OwningNesting"); }
    }

    [UmlElement("AssociationEnd", Id = "{1ce4ad79-bea9-43a6-ac7f-0340e5b727d1}", Index = 60)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanColumn), Index = 0)]
    [UmlMetaAttribute("multiplicity", (object)"0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Span Span{
      get{ return (Span)eco_Content.get_MemberByIndex_OfflineAware(60, typeof(Span)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(60, value, "Span"); }
    }

    [UmlElement("AssociationEnd", Id = "{8fba0ba2-a6b5-40cc-ad7a-227cd1b98f67}", Index = 61)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnNesting), Index = 1)]
    [UmlMetaAttribute("multiplicity", (object)"0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Nesting ReferedNesting{
      get{ return (Nesting)eco_Content.get_MemberByIndex_OfflineAware(61, typeof(Nesting)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(61, value, "ReferedNesting"); }
    }

    [UmlElement("AssociationEnd", Id = "03602299-3078-4b6e-8db3-97c14d33c076", Index = 62)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnUsedColumnTransientSubColAsTransientSubCol), Index = 0)]
    [UmlMetaAttribute("multiplicity", (object)"0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlTaggedValue("Eco.Embed", "False")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TransientSubCol AsTransientSubCol{
      get{ return (TransientSubCol)eco_Content.get_MemberByIndex_OfflineAware(62, typeof(TransientSubCol)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(62, value, "AsTransientSubCol"); }
    }

    [UmlElement("AssociationEnd", Id = "0fe165a5-99c8-4caf-9285-04f1bae6cd11", Index = 63)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnDefiningColumnReportGroupReportGroup), Index = 0)]
    [UmlMetaAttribute("multiplicity", (object)"0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<ReportGroup> ReportGroup{
      get{ return (IEcoList<ReportGroup>)eco_Content.get_MemberByIndex_OfflineAware(63, typeof(IEcoList<ReportGroup>)); }
    }

    [UmlElement("AssociationEnd", Id = "21e06c70-68ea-4e0a-b0b8-6307defd15fe", Index = 64)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnGroupBoxColumnGrouped), Index = 1)]
    [UmlMetaAttribute("multiplicity", (object)"0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<Column> Grouped{
      get{ return (IEcoList<Column>)eco_Content.get_MemberByIndex_OfflineAware(64, typeof(IEcoList<Column>)); }
    }

    [UmlElement("AssociationEnd", Id = "30cc315d-5789-4e41-ab7f-01764392b787", Index = 65)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnMountedInColumnSpanMountedViewModel), Index = 0)]
    [UmlMetaAttribute("multiplicity", (object)"0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Span MountedViewModel{
      get{ return (Span)eco_Content.get_MemberByIndex_OfflineAware(65, typeof(Span)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(65, value, "MountedViewModel"); }
    }

    [UmlElement("AssociationEnd", Id = "4c9d410b-ee26-4970-83ba-eaa3147dbfbf", Index = 66)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnColumnTransientSubColsEnsuredTransientSubColTransientSubColsEnsured), Index = 1)]
    [UmlMetaAttribute("multiplicity", (object)"0..*")]
    [UmlTaggedValue("Eco.DerivationOCL", "(self.SpanNestingBase.OwningSpan.UseSubColumnCreationEnsurer>-1)->casetruefalse(self.transientSubCols,self.transientSubCols) -- the UseSubColumnCreationEnsurer creates TransientSubCols")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<TransientSubCol> TransientSubColsEnsured{
      get{ return (IEcoList<TransientSubCol>)eco_Content.get_MemberByIndex_OfflineAware(66, typeof(IEcoList<TransientSubCol>)); }
    }

    [UmlElement("AssociationEnd", Id = "52099125-8d71-43a3-b6a7-fcef43f88a19", Index = 67)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnUsedForPickedListFromColumnsColumnColumnForPickList), Index = 0)]
    [UmlMetaAttribute("multiplicity", (object)"0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Column ColumnForPickList{
      get{ return (Column)eco_Content.get_MemberByIndex_OfflineAware(67, typeof(Column)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(67, value, "ColumnForPickList"); }
    }

    [UmlElement("AssociationEnd", Id = "69a34494-beab-4759-9872-621e186ea201", Index = 68)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnExecutedByAbstractActionActionToExecute), Index = 0)]
    [UmlMetaAttribute("multiplicity", (object)"0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public AbstractAction ActionToExecute{
      get{ return (AbstractAction)eco_Content.get_MemberByIndex_OfflineAware(68, typeof(AbstractAction)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(68, value, "ActionToExecute"); }
    }

    [UmlElement("AssociationEnd", Id = "69f5d266-20ab-4e45-8835-f0356b50c5a5", Index = 69)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnColumnsPlacingContainerPlacingContainer), Index = 0)]
    [UmlMetaAttribute("multiplicity", (object)"0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public PlacingContainer PlacingContainer{
      get{ return (PlacingContainer)eco_Content.get_MemberByIndex_OfflineAware(69, typeof(PlacingContainer)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(69, value, "PlacingContainer"); }
    }

    [UmlElement("AssociationEnd", Id = "84bf4360-acf6-4b0e-837d-72daf4d5ecde", Index = 70)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanValidationRuleRulesColumnValidatesColumns), Index = 0)]
    [UmlMetaAttribute("multiplicity", (object)"0..*")]
    [UmlTaggedValue("DoNotPersist", "true")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<SpanValidationRule> Rules{
      get{ return (IEcoList<SpanValidationRule>)eco_Content.get_MemberByIndex_OfflineAware(70, typeof(IEcoList<SpanValidationRule>)); }
    }

    [UmlElement("AssociationEnd", Id = "912f6e24-d0b7-4c60-8d44-f2542a656423", Index = 71)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnGroupBoxColumnGrouped), Index = 0)]
    [UmlMetaAttribute("multiplicity", (object)"0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Column GroupBox{
      get{ return (Column)eco_Content.get_MemberByIndex_OfflineAware(71, typeof(Column)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(71, value, "GroupBox"); }
    }

    [UmlElement("AssociationEnd", Id = "91757573-5591-4b60-a74e-27e4cae28f19", Index = 72)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnUsedForPickedListFromColumnsColumnColumnForPickList), Index = 1)]
    [UmlMetaAttribute("multiplicity", (object)"0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<Column> UsedForPickedListFromColumns{
      get{ return (IEcoList<Column>)eco_Content.get_MemberByIndex_OfflineAware(72, typeof(IEcoList<Column>)); }
    }

    [UmlElement("AssociationEnd", Id = "b99b36ae-71f1-4ef8-adbc-43367adb385a", Index = 73)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnOwningColumnTransientSubColTransientSubCols), Index = 1)]
    [UmlMetaAttribute("multiplicity", (object)"0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<TransientSubCol> TransientSubCols{
      get{ return (IEcoList<TransientSubCol>)eco_Content.get_MemberByIndex_OfflineAware(73, typeof(IEcoList<TransientSubCol>)); }
    }

    [UmlElement("AssociationEnd", Id = "bd3bb2bd-c2cd-4dfe-8584-882e4b6949de", Index = 74)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanNestingBaseSpanNestingBaseColumnColumnsInGroupBoxOrder), Index = 1)]
    [UmlMetaAttribute("multiplicity", (object)"0..1")]
    [UmlTaggedValue("Eco.DerivationOCLSet", "if vInputParameter.oclistypeof(Span) then\r\n  self.Span:=vInputParameter.safecast(Span);\r\n  self.OwningNesting:=Nesting.nullValue\r\nelse\r\n  self.OwningNesting:=vInputParameter.safecast(Nesting);\r\n  self.Span:=Span.nullValue\r\nendif\r\n")]
    [UmlTaggedValue("Eco.DerivationOCL", "if self.Span->notempty then\r\n  self.Span\r\nelse\r\n  self.OwningNesting\r\nendif")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public SpanNestingBase SpanNestingBase{
      get{ return (SpanNestingBase)eco_Content.get_MemberByIndex_OfflineAware(74, typeof(SpanNestingBase)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(74, value, "SpanNestingBase"); }
    }

    [UmlElement("AssociationEnd", Id = "e4ffe542-724f-4bb7-8124-7526eef580c4", Index = 75)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnActionRenderedByColumnRendersAction), Index = 1)]
    [UmlMetaAttribute("multiplicity", (object)"0..1")]
    [UmlTaggedValue("Eco.Embed", "False")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Column RendersAction{
      get{ return (Column)eco_Content.get_MemberByIndex_OfflineAware(75, typeof(Column)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(75, value, "RendersAction"); }
    }

    [UmlElement("AssociationEnd", Id = "f1e9e82e-599e-4003-878d-3f329ef35c56", Index = 76)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportColumnReportColumnsColumnColumn), Index = 1)]
    [UmlMetaAttribute("multiplicity", (object)"0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<ReportColumn> ReportColumns{
      get{ return (IEcoList<ReportColumn>)eco_Content.get_MemberByIndex_OfflineAware(76, typeof(IEcoList<ReportColumn>)); }
    }

    [UmlElement("AssociationEnd", Id = "febcd165-0a3e-4001-b3c4-0159cecec3f9", Index = 77)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnActionRenderedByColumnRendersAction), Index = 0)]
    [UmlMetaAttribute("multiplicity", (object)"0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Column ActionRenderedBy{
      get{ return (Column)eco_Content.get_MemberByIndex_OfflineAware(77, typeof(Column)); }
      set{ eco_Content.set_MemberByIndex_OfflineAware(77, value, "ActionRenderedBy"); }
    }

    private void RowSpanChanged(int oldValue, int newValue, int finalValue){ CheckOnGroupboxExpansion(); }

    private void XPosChanged(int oldValue, int newValue, int finalValue){ CheckOnGroupboxExpansion(); }

    private void CanHaveMountedViewModelDerive(ref bool res){ res=CanHaveMountedViewModelDoNotPersist; }

    private void CanHaveMountedViewModelReverseDeriving(bool value){
      if(CanHaveMountedViewModelDoNotPersist!=value) CanHaveMountedViewModelDoNotPersist=value;
    }

    private void YPosChanged(int oldValue, int newValue, int finalValue){ CheckOnGroupboxExpansion(); }

    private void CanHaveXYPosDerive(ref bool res){ res=this.PlacingContainer==null && !IsColumnRenderedAsGridCell(); }

    private void CanHaveGridColPosDerive(ref bool res){ res=IsColumnRenderedAsGridCell(); }

    private void ColSpanChanged(int oldValue, int newValue, int finalValue){ CheckOnGroupboxExpansion(); }

    public struct Eco_LoopbackIndices{
      public const int Eco_FirstMember = 11;
      public const int IsAction = 11;
      public const int Expression = 12;
      public const int PresentationStringColSpan = 13;
      public const int SorterWhenConsideringGroupBox = 14;
      public const int StyleDesign = 15;
      public const int PCMarginTop = 16;
      public const int IsStatic = 17;
      public const int IsImageLike = 18;
      public const int ExpressionForVisible = 19;
      public const int RowSpan = 20;
      public const int PCMarginRight = 21;
      public const int PCMinSizeSecondary = 22;
      public const int CanHaveMountedViewModelDoNotPersist = 23;
      public const int XPos = 24;
      public const int PCMinSize = 25;
      public const int ActionPeriodicityMillisec = 26;
      public const int CanHaveMountedViewModel = 27;
      public const int NotVisible = 28;
      public const int HideDueToSubColumn = 29;
      public const int NameWithGroupBoxInfo = 30;
      public const int ColSpanWhenInGrid = 31;
      public const int StyleRef = 32;
      public const int YPos = 33;
      public const int VisibleFollowsEnable = 34;
      public const int DerivedName = 35;
      public const int PresentationString = 36;
      public const int IconRenderAfterOrBefore = 37;
      public const int PCIndex = 38;
      public const int NullRowMode = 39;
      public const int PCMaxSizeSecondary = 40;
      public const int IconCharValue = 41;
      public const int CanHaveXYPos = 42;
      public const int CanHaveGridColPos = 43;
      public const int id = 44;
      public const int ExpressionForReadOnly = 45;
      public const int DerivedNameWithPadding = 46;
      public const int PCMarginLeft = 47;
      public const int PCMarginBottom = 48;
      public const int PCSelfAlign = 49;
      public const int CodeComment = 50;
      public const int ColSpan = 51;
      public const int GroupBoxInset = 52;
      public const int IsGroupBox = 53;
      public const int ContentOverride = 54;
      public const int StyleRefIsExpression = 55;
      public const int PCGrow = 56;
      public const int PCMaxSize = 57;
      public const int NullRowRepresentation = 58;
      public const int OwningNesting = 59;
      public const int Span = 60;
      public const int ReferedNesting = 61;
      public const int AsTransientSubCol = 62;
      public const int ReportGroup = 63;
      public const int Grouped = 64;
      public const int MountedViewModel = 65;
      public const int TransientSubColsEnsured = 66;
      public const int ColumnForPickList = 67;
      public const int ActionToExecute = 68;
      public const int PlacingContainer = 69;
      public const int Rules = 70;
      public const int GroupBox = 71;
      public const int UsedForPickedListFromColumns = 72;
      public const int TransientSubCols = 73;
      public const int SpanNestingBase = 74;
      public const int RendersAction = 75;
      public const int ReportColumns = 76;
      public const int ActionRenderedBy = 77;
      public const int Eco_MemberCount = 78;
    }

}
}
