/*
 * Defines a model class for a tree of placing containers and adds helper methods that walk that
 * tree. Each container has an optional Parent, ordered ChildContainers, ordered Columns and an
 * optional SpanNestingBase link. Some helpers climb the Parent chain: depth, ghost check, root
 * link, runtime name and search text. Others recurse down through ChildContainers to sync or sort
 * column positions. Every stored property reads and writes eco_Content by a fixed member index,
 * and that index must match the Index in its UmlElementAttribute and its Eco_LoopbackIndices
 * constant. Derived members only have getters, and operations with an Eco.Body run by name through
 * AsIObject().Invoke.
 */
namespace TelmeVan
{
  using Eco.ObjectImplementation;
  /// <summary>
  /// Generated from UML.
  /// </summary>
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"4982011e-c37c-4c68-b71b-a1ba44b406d4")]
  [global::Eco.UmlCodeAttributes.PreserveAttribute()]
  [global::Eco.UmlCodeAttributes.ChecksumAttribute(-299331958)]
  public class PlacingContainer : global::Eco.ModelLayer.ModelElement
  {
    /// <summary>
    /// Writes the current order of Columns into each column's PCIndex, first in this container and
    /// then in every descendant, depth first. Positions restart at 0 in each container, so Columns
    /// [A, B, C] get 0, 1, 2, and a child's first column also gets 0.
    /// SortColumnsAccordingToPCIndexRecurse later reads these values back to rebuild the order.
    /// </summary>
    public void UpdatePCIndexFromColumnOrderRecurse()
    {
      // Each recursive call has its own counter, which is why indices are per container and not
      // global across the tree.
      var i = 0;
      foreach(var c in this.Columns)
      {
        // PCIndex is nullable, but this loop assigns a value to every column, so no column in the
        // subtree keeps a null index after the call.
        c.PCIndex = i;
        i++;
      }
      // Children are processed only after this container's own columns are numbered, and siblings
      // are visited in ChildContainers order.
      foreach(var pc in this.ChildContainers)
        pc.UpdatePCIndexFromColumnOrderRecurse();
    }
    /// <summary>
    /// Reorders Columns by PCIndex in this container and then in every descendant. A null PCIndex
    /// counts as 0, so such a column sorts together with a column whose index is 0. With PCIndex
    /// values 2, null, 1 the keys are 2, 0, 1, and the columns come out as the null one, then the
    /// 1, then the 2.
    /// </summary>
    public void SortColumnsAccordingToPCIndexRecurse()
    {
      // The comparer takes each column's PCIndex, or 0 when it has no value, and returns the
      // difference of the two keys: negative when a sorts before b.
      var l = this.Columns.Sort((a, b) => (a.PCIndex.HasValue ? a.PCIndex.Value : 0) - (b.PCIndex.HasValue ? b.PCIndex.Value : 0));
      var i = 0;
      // Inserts the sorted columns one by one at positions 0, 1, 2 and so on. After the loop, the
      // front of Columns holds the columns of l in sorted order.
      foreach(var c in l)
      {
        this.Columns.Insert(i, c);
        i++;
      }
      // Each child is sorted on its own PCIndex values, after this container has been reordered. A
      // parent's column order has no effect on its children.
      foreach(var pc in this.ChildContainers)
        pc.SortColumnsAccordingToPCIndexRecurse();
    }

    /// <summary>
    /// Returns true when movedpc is this container or one of the ancestors reached through Parent,
    /// meaning this container lies inside movedpc's subtree. When the walk reaches a root (null
    /// Parent) without a match, the result is false.
    /// </summary>
    public bool DoesThisExistAsParent(PlacingContainer movedpc)
    {
      // The test starts with this container itself, so a container counts as being inside its own
      // subtree.
      if(this==movedpc)
        return true;
      else if(this.Parent!= null)
        return this.Parent.DoesThisExistAsParent(movedpc);
      else
        return false;
    }

    /// <summary>
    /// Climbs Parent to the root and returns the root's SpanNestingBase, which may be null. A
    /// SpanNestingBase set on an intermediate container is ignored here. GetOwningSpanNestingBase,
    /// by contrast, takes the nearest link up the chain.
    /// </summary>
    public SpanNestingBase TopSpanNestingBase()
    {
      if(this.Parent!=null)
        return this.Parent.TopSpanNestingBase();
      else
        return this.SpanNestingBase;
    }

    /// <summary>
    /// Counts the containers from this one up to the root, inclusive: a root returns 1, its child 2
    /// and a grandchild 3. The count is computed on each call by walking Parent and is not read
    /// from Level.
    /// </summary>
    public int GetDepth()
    {
      if(this.Parent != null)
        return 1 + this.Parent.GetDepth();
      else
        return 1;
    }

    /// <summary>
    /// True when the root of this tree has no SpanNestingBase. Only the root is examined, so every
    /// container in one tree gives the same answer.
    /// </summary>
    internal bool IsGhost()
    {
      return this.Parent != null ? this.Parent.IsGhost() : this.SpanNestingBase==null;
    }

    /// <summary>
    /// Builds a name from the container's position in the tree. A root gives "pc" plus the Name of
    /// its owning SpanNestingBase. Each level below appends "_" and its zero-based index in the
    /// parent's ChildContainers. For a root named "pcOrders", its second child becomes "pcOrders_1"
    /// and that child's first child "pcOrders_1_0". Reordering or removing siblings changes the
    /// names of the siblings after them.
    /// </summary>
    public string GetUniqueNameAsGivenInRuntime()
    {
      // On a root, GetOwningSpanNestingBase returns the root's own SpanNestingBase, because its
      // body falls back to Parent only when that link is empty.
      if(this.Parent == null)
        return "pc" + this.GetOwningSpanNestingBase().Name;
      else
        return this.Parent.GetUniqueNameAsGivenInRuntime() + "_" + this.Parent.ChildContainers.IndexOf(this);
    }

    /// <summary>
    /// Generated from UML.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"7d3349f5-3e86-453f-a7e0-bc3a58d1e7a3")]
    public void ShowPickDesignStyle()
    {
       // Gets the IModlrUIEvents service from this object's service provider and hands it this
       // container, so it can show the design-style picker for it.
       this.AsIObject().ServiceProvider.GetEcoService<global::TelmeVan.IModlrUIEvents>().ShowPickDesignStyle(this);
    }

    /// <summary>
    /// Returns search text for a column number: column 1 is a dotted path, column 2 is Name, and
    /// any other number goes to the base class.
    /// </summary>
    public override string GetSearchRepCol(int col)
    {
      switch(col)
      {
         // Builds the path recursively: the root starts from its SpanNestingBase's column-1 text,
         // and each level appends "." and its Type. If the root has no SpanNestingBase, ?. yields
         // null and string concatenation treats it as empty, so a root of Type Row gives ".Row".
         // With the base text "Sales", a Row root gives "Sales.Row" and its Row child
         // "Sales.Row.Row".
         case 1: return ((this.Parent == null) ? this.SpanNestingBase?.GetSearchRepCol(1) : this.Parent.GetSearchRepCol(1)) + "."+ this.Type;
         case 2: return this.Name;
      }
      return base.GetSearchRepCol(col);
    }

    /// <summary>
    /// Generated from UML.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public PlacingContainer(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
      // If anything in this block throws, Deinitialize undoes what the base constructor set up
      // with this service provider before the exception leaves the constructor.
      try{
      }
      catch (global::System.Exception)
      {
        this.Deinitialize(serviceProvider);
        // A bare throw rethrows the original exception with its stack trace intact, so callers
        // still see why construction failed.
        throw;
      }
    }

    /// <summary>
    /// Generated from UML.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public PlacingContainer(global::Eco.ObjectImplementation.IContent content) : base(content)
    {
    }

    /// <summary>
    /// Generated from UML.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public PlacingContainer()
    {
      // With no service provider, the object gets an EcoOfflineValues store as eco_Content. Every
      // property accessor below reads and writes that store.
      this.eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
    }

    /// <summary>
    /// Generated from member index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="value">The value.</param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, global::System.Object value)
    {
      // Passes straight to the base class, so indexed writes to this class's members use the same
      // logic as ModelElement.
      base.set_MemberByIndex(index, value);
    }
 
    /// <summary>
    /// Generated from member index.
    /// </summary>
    /// <param name="index">The index.</param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override global::System.Object get_MemberByIndex(int index)
    {
      // Passes straight to the base class, the counterpart of set_MemberByIndex above.
      return base.get_MemberByIndex(index);
    }

    /// <summary>
    /// Loopback indices.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      /// <summary>
      /// The Eco loopback index for member MarginTop.
      /// </summary>
      public const int Eco_FirstMember = 11;

      /// <summary>
      /// The Eco loopback index for member MarginTop.
      /// </summary>
      public const int MarginTop = 11;

      /// <summary>
      /// The Eco loopback index for member VisibleExpression.
      /// </summary>
      public const int VisibleExpression = 12;

      /// <summary>
      /// The Eco loopback index for member StyleDesign.
      /// </summary>
      public const int StyleDesign = 13;

      /// <summary>
      /// The Eco loopback index for member MaxSize.
      /// </summary>
      public const int MaxSize = 14;

      /// <summary>
      /// The Eco loopback index for member StyleExpression.
      /// </summary>
      public const int StyleExpression = 15;

      /// <summary>
      /// The Eco loopback index for member Grow.
      /// </summary>
      public const int Grow = 16;

      /// <summary>
      /// The Eco loopback index for member DirExpPrimary.
      /// </summary>
      public const int DirExpPrimary = 17;

      /// <summary>
      /// The Eco loopback index for member Type.
      /// </summary>
      public const int Type = 18;

      /// <summary>
      /// The Eco loopback index for member MarginBottom.
      /// </summary>
      public const int MarginBottom = 19;

      /// <summary>
      /// The Eco loopback index for member MinSize.
      /// </summary>
      public const int MinSize = 20;

      /// <summary>
      /// The Eco loopback index for member SelfAlign.
      /// </summary>
      public const int SelfAlign = 21;

      /// <summary>
      /// The Eco loopback index for member DirExpSecondary.
      /// </summary>
      public const int DirExpSecondary = 22;

      /// <summary>
      /// The Eco loopback index for member HideInDesign.
      /// </summary>
      public const int HideInDesign = 23;

      /// <summary>
      /// The Eco loopback index for member DirExpPrimaryParent.
      /// </summary>
      public const int DirExpPrimaryParent = 24;

      /// <summary>
      /// The Eco loopback index for member Level.
      /// </summary>
      public const int Level = 25;

      /// <summary>
      /// The Eco loopback index for member MarginRight.
      /// </summary>
      public const int MarginRight = 26;

      /// <summary>
      /// The Eco loopback index for member CanScroll.
      /// </summary>
      public const int CanScroll = 27;

      /// <summary>
      /// The Eco loopback index for member Reverse.
      /// </summary>
      public const int Reverse = 28;

      /// <summary>
      /// The Eco loopback index for member id.
      /// </summary>
      public const int id = 29;

      /// <summary>
      /// The Eco loopback index for member AlignItem.
      /// </summary>
      public const int AlignItem = 30;

      /// <summary>
      /// The Eco loopback index for member IgnoreContent.
      /// </summary>
      public const int IgnoreContent = 31;

      /// <summary>
      /// The Eco loopback index for member DirExpSecondaryParent.
      /// </summary>
      public const int DirExpSecondaryParent = 32;

      /// <summary>
      /// The Eco loopback index for member TypePresentation.
      /// </summary>
      public const int TypePresentation = 33;

      /// <summary>
      /// The Eco loopback index for member AlignContent.
      /// </summary>
      public const int AlignContent = 34;

      /// <summary>
      /// The Eco loopback index for member MarginLeft.
      /// </summary>
      public const int MarginLeft = 35;

      /// <summary>
      /// The Eco loopback index for member JustifyContent.
      /// </summary>
      public const int JustifyContent = 36;

      /// <summary>
      /// The Eco loopback index for member SizePercent.
      /// </summary>
      public const int SizePercent = 37;

      /// <summary>
      /// The Eco loopback index for member HideOverflow.
      /// </summary>
      public const int HideOverflow = 38;

      /// <summary>
      /// The Eco loopback index for member FloatInParent.
      /// </summary>
      public const int FloatInParent = 39;

      /// <summary>
      /// The Eco loopback index for member Wrap.
      /// </summary>
      public const int Wrap = 40;

      /// <summary>
      /// The Eco loopback index for member Parent.
      /// </summary>
      public const int Parent = 41;

      /// <summary>
      /// The Eco loopback index for member Columns.
      /// </summary>
      public const int Columns = 42;

      /// <summary>
      /// The Eco loopback index for member ColumnsInGroupBoxOrder.
      /// </summary>
      public const int ColumnsInGroupBoxOrder = 43;

      /// <summary>
      /// The Eco loopback index for member ChildContainers.
      /// </summary>
      public const int ChildContainers = 44;

      /// <summary>
      /// The Eco loopback index for member SpanNestingBase.
      /// </summary>
      public const int SpanNestingBase = 45;

      /// <summary>
      /// The Eco loopback index for member count.
      /// </summary>
      public const int Eco_MemberCount = 46;
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"1bbf1c5d-004c-4bad-b85f-29739c3a821f", Index=11)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.Nullable<int > MarginTop
    {
      // Reads member 11 as Nullable<int>. The result is null when no value is stored.
      get
      {
        return (global::System.Nullable<int >)this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(global::System.Nullable<int >));
      }
      set
      {
        // The setter passes the index and the member name. Index 11 must stay equal to Index=11 in
        // the attribute and to Eco_LoopbackIndices.MarginTop; otherwise reads and writes would hit
        // a different member. The same rule holds for every property below.
        this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "MarginTop");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"22b72606-5f59-48e3-83b0-ece0e40a0b2e", Index=12)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.String VisibleExpression
    {
      // Reads member 12 as a string. AllowNULL is tagged, so null is a valid stored value.
      get
      {
        return (global::System.String)this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(global::System.String));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "VisibleExpression");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("ModelLayer.DefaultValue", @"")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"25fb9f6c-57a3-4da9-ba01-7012c41528d8", Index=13)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.String StyleDesign
    {
      // Reads member 13. AllowNULL is tagged here as well, so the value may be null even though a
      // DefaultValue tag is present.
      get
      {
        return (global::System.String)this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(global::System.String));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "StyleDesign");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"295f22ea-01cb-4c83-8cf3-0f18f5d39bd2", Index=14)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.Nullable<int > MaxSize
    {
      // Member 14, a nullable int, so null is possible as with the margins.
      get
      {
        return (global::System.Nullable<int >)this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(global::System.Nullable<int >));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "MaxSize");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"2e4882de-51af-4b30-87d3-41653c20bfa3", Index=15)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.String StyleExpression
    {
      // Member 15, a nullable string like VisibleExpression.
      get
      {
        return (global::System.String)this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(global::System.String));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(15, value, "StyleExpression");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"3a8d2b6f-7e54-4f7a-b86a-dbca2e4b6183", Index=16)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.Nullable<int > Grow
    {
      // Member 16, a nullable int.
      get
      {
        return (global::System.Nullable<int >)this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(global::System.Nullable<int >));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(16, value, "Grow");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", @"True")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", @"(self.Type='Row')->casetruefalse('X-Direction','Y-Direction')")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"3c539b10-bde7-43ef-a144-3f7d6de7919d", Index=17)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.String DirExpPrimary
    {
      // Derived, so there is no setter. Per its DerivationOCL it reads 'X-Direction' when Type is
      // Row and 'Y-Direction' for any other Type.
      get
      {
        return (global::System.String)this.eco_Content.get_MemberByIndex_OfflineAware(17, typeof(global::System.String));
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"40b23024-ab5d-424f-bb07-dcd13d3d1c3f", Index=18)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::TelmeVan.PlacingContainerType Type
    {
      // Member 18, a PlacingContainerType. DirExpPrimary, DirExpSecondary, TypePresentation and
      // GetSearchRepCol all read it, so changing it changes their results.
      get
      {
        return (global::TelmeVan.PlacingContainerType)this.eco_Content.get_MemberByIndex_OfflineAware(18, typeof(global::TelmeVan.PlacingContainerType));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(18, value, "Type");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"4103ce2c-4bc0-49d5-b396-d1b11edd2d0b", Index=19)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.Nullable<int > MarginBottom
    {
      // Member 19, a nullable int.
      get
      {
        return (global::System.Nullable<int >)this.eco_Content.get_MemberByIndex_OfflineAware(19, typeof(global::System.Nullable<int >));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(19, value, "MarginBottom");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"4b01f980-38c0-4c87-8010-5d93fc29ca7e", Index=20)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.Nullable<int > MinSize
    {
      // Member 20, a nullable int, paired with MaxSize at index 14.
      get
      {
        return (global::System.Nullable<int >)this.eco_Content.get_MemberByIndex_OfflineAware(20, typeof(global::System.Nullable<int >));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(20, value, "MinSize");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("ModelLayer.DefaultValue", @"")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"4b66fbde-34a9-4f3d-9089-c4f730c7fe6c", Index=21)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::TelmeVan.AlignItemType SelfAlign
    {
      // Member 21, typed AlignItemType, the same enum type as AlignItem at index 30.
      get
      {
        return (global::TelmeVan.AlignItemType)this.eco_Content.get_MemberByIndex_OfflineAware(21, typeof(global::TelmeVan.AlignItemType));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(21, value, "SelfAlign");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", @"True")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", @"(self.Type='Row')->casetruefalse('Y-Direction','X-Direction')")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"540eda82-9757-41f1-b2e8-1f03401f405c", Index=22)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.String DirExpSecondary
    {
      // Derived and read-only. Its DerivationOCL mirrors DirExpPrimary: a Row container reads
      // 'Y-Direction', any other Type 'X-Direction'. The two directions therefore always differ
      // for the same container.
      get
      {
        return (global::System.String)this.eco_Content.get_MemberByIndex_OfflineAware(22, typeof(global::System.String));
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"5f92f8f5-e1ba-4842-ba1e-60b3d5d8e0a9", Index=23)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.Boolean HideInDesign
    {
      // Member 23, a bool. When true it adds 'DesignHidden ' to TypePresentation.
      get
      {
        return (global::System.Boolean)this.eco_Content.get_MemberByIndex_OfflineAware(23, typeof(global::System.Boolean));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(23, value, "HideInDesign");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", @"self.Parent->isempty->casetruefalse('Not applicable on root',self.Parent.DirExpPrimary)")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", @"True")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"64fe9a30-3c8a-4d41-b450-6d6582b7cd45", Index=24)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.String DirExpPrimaryParent
    {
      // Derived and read-only. A root reads 'Not applicable on root'; any other container reads
      // its parent's DirExpPrimary, so a child of a Row container gets 'X-Direction'.
      get
      {
        return (global::System.String)this.eco_Content.get_MemberByIndex_OfflineAware(24, typeof(global::System.String));
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", @"self.Parent.Level+1")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", @"True")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", @"transient")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"65a5e3d8-12ef-4d47-9819-3a620425fbe1", Index=25)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.Int32 Level
    {
      // Derived as Parent.Level + 1 and tagged transient, so the value is not persisted and comes
      // from the Parent chain. GetDepth computes its own count in C# instead of reading this.
      get
      {
        return (global::System.Int32)this.eco_Content.get_MemberByIndex_OfflineAware(25, typeof(global::System.Int32));
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"6a65bb6c-14b4-45b7-aa20-47330d9fa523", Index=26)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.Nullable<int > MarginRight
    {
      // Member 26, a nullable int.
      get
      {
        return (global::System.Nullable<int >)this.eco_Content.get_MemberByIndex_OfflineAware(26, typeof(global::System.Nullable<int >));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(26, value, "MarginRight");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"7059cf2e-6ff9-4b22-89d8-30e72d2dc264", Index=27)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.Boolean CanScroll
    {
      // Member 27, a bool.
      get
      {
        return (global::System.Boolean)this.eco_Content.get_MemberByIndex_OfflineAware(27, typeof(global::System.Boolean));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(27, value, "CanScroll");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"763f77aa-8d4c-497f-b321-e5f3ca233438", Index=28)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.Boolean Reverse
    {
      get
      {
        // Member 28, a bool. When true it adds 'Reverse ' to TypePresentation.
        return (global::System.Boolean)this.eco_Content.get_MemberByIndex_OfflineAware(28, typeof(global::System.Boolean));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(28, value, "Reverse");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"7e7051ad-1f62-4397-8fb0-060c74b463fa", Index=29)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.String id
    {
      get
      {
        // Member 29, a nullable string. OnCreate's body fills it with a new Guid string.
        return (global::System.String)this.eco_Content.get_MemberByIndex_OfflineAware(29, typeof(global::System.String));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(29, value, "id");
      }
    }

    /// <summary>
    /// Generated from UML operation.
    /// </summary>
    /// <param name="aSpanNestingBase"></param>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Body", @"self.Columns->foreach(c|
  aSpanNestingBase->safecast(Span).OwnedColumns.Add(c); -- one of these will have effect
  aSpanNestingBase->safecast(Nesting).OwnedColumns.Add(c)
);
self.ChildContainers->foreach(pc|pc.EnsureAllColumnsFromPCTreeIsInSpanNestingBase(aSpanNestingBase ))")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"8ad443f9-6848-4e8a-a474-83fe62a5bda4")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public void EnsureAllColumnsFromPCTreeIsInSpanNestingBase(global::TelmeVan.SpanNestingBase aSpanNestingBase)
    {
      // Runs by name. Per its Eco.Body, each column of this container is added to
      // aSpanNestingBase's OwnedColumns through both a Span and a Nesting safecast, and the same
      // step then recurses into every child. The columns of the whole subtree end up owned by that
      // one base.
      this.AsIObject().Invoke("EnsureAllColumnsFromPCTreeIsInSpanNestingBase", new global::System.Object[] { aSpanNestingBase });
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"95195439-b7e8-4bf3-9e72-b3486ee5ce84", Index=30)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::TelmeVan.AlignItemType AlignItem
    {
      get
      {
        // Member 30, an AlignItemType.
        return (global::TelmeVan.AlignItemType)this.eco_Content.get_MemberByIndex_OfflineAware(30, typeof(global::TelmeVan.AlignItemType));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(30, value, "AlignItem");
      }
    }

    /// <summary>
    /// Generated from UML operation.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Body", @"self.id:=Guid.NewGuid.asstring")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"a379ebf8-bdc1-4608-8836-432548c471e3")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public virtual void OnCreate()
    {
      // Runs by name. Per its Eco.Body, it assigns a freshly generated Guid string to id.
      this.AsIObject().Invoke("OnCreate", new global::System.Object[] {  });
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("ModelLayer.DefaultValue", @"False")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"b1e889ba-9fc4-4471-a086-909164d45176", Index=31)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.Boolean IgnoreContent
    {
      get
      {
        // Member 31, a bool with a DefaultValue tag of False.
        return (global::System.Boolean)this.eco_Content.get_MemberByIndex_OfflineAware(31, typeof(global::System.Boolean));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(31, value, "IgnoreContent");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", @"self.Parent->isempty->casetruefalse('Not applicable on root',self.Parent.DirExpSecondary)")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", @"True")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"b3ee3fd2-104d-45f5-85c6-5b8a877693aa", Index=32)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.String DirExpSecondaryParent
    {
      // Derived and read-only. A root reads 'Not applicable on root'; any other container reads
      // its parent's DirExpSecondary.
      get
      {
        return (global::System.String)this.eco_Content.get_MemberByIndex_OfflineAware(32, typeof(global::System.String));
      }
    }

    /// <summary>
    /// Generated from UML operation.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Body", @"self.SpanNestingBase->notempty->casetruefalse(self.SpanNestingBase,self.Parent.GetOwningSpanNestingBase())")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"bbd8b193-2844-4c82-99fd-9a3b3585da7f")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::TelmeVan.SpanNestingBase GetOwningSpanNestingBase()
    {
      // Per the Eco.Body, returns this container's SpanNestingBase when set and otherwise asks
      // Parent, recursively. With a root linked to S and a child without a link, the child gets S;
      // a child linked to its own T gets T.
      var _retval = this.AsIObject().Invoke("GetOwningSpanNestingBase", new global::System.Object[] {  });
      // Invoke returns an object, so the result is cast back to SpanNestingBase; a null result
      // stays null.
      return (global::TelmeVan.SpanNestingBase)_retval;
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", @"True")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", @"True")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", @"self.Type.asstring+' '+self.FloatInParent->casetruefalse('Float ','')+self.Reverse->casetruefalse('Reverse ','')+self.HideInDesign->casetruefalse('DesignHidden ','')")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"c3ee54ca-f7eb-4770-91f7-0c311480fab4", Index=33)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.String TypePresentation
    {
      // Derived and read-only. Per its DerivationOCL it is Type, a space, then 'Float ', 'Reverse
      // ' and 'DesignHidden ' for each flag that is true. A Row container with FloatInParent and
      // HideInDesign set reads "Row Float DesignHidden ", including the trailing space.
      get
      {
        return (global::System.String)this.eco_Content.get_MemberByIndex_OfflineAware(33, typeof(global::System.String));
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"c49273f2-2f47-4a14-a29d-5dea995bdbf5", Index=34)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::TelmeVan.AlignContentType AlignContent
    {
      get
      {
        // Member 34, an AlignContentType.
        return (global::TelmeVan.AlignContentType)this.eco_Content.get_MemberByIndex_OfflineAware(34, typeof(global::TelmeVan.AlignContentType));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(34, value, "AlignContent");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"d19ba857-3ebd-4c6f-a55d-e30293d3f0b7", Index=35)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.Nullable<int > MarginLeft
    {
      get
      {
        // Member 35, a nullable int, alongside MarginTop, MarginRight and MarginBottom.
        return (global::System.Nullable<int >)this.eco_Content.get_MemberByIndex_OfflineAware(35, typeof(global::System.Nullable<int >));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(35, value, "MarginLeft");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"d5eab200-0efb-4186-a7ef-03fa9133c06b", Index=36)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::TelmeVan.JustifyContentType JustifyContent
    {
      get
      {
        // Member 36, a JustifyContentType.
        return (global::TelmeVan.JustifyContentType)this.eco_Content.get_MemberByIndex_OfflineAware(36, typeof(global::TelmeVan.JustifyContentType));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(36, value, "JustifyContent");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"e217d41c-bc03-4fe2-b71d-75724afb24ef", Index=37)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.Nullable<int > SizePercent
    {
      get
      {
        // Member 37, a nullable int.
        return (global::System.Nullable<int >)this.eco_Content.get_MemberByIndex_OfflineAware(37, typeof(global::System.Nullable<int >));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(37, value, "SizePercent");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("ModelLayer.DefaultValue", @"false")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"f0a34074-9dce-4153-91b2-d97d6bf433a6", Index=38)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.Boolean HideOverflow
    {
      get
      {
        // Member 38, a bool with a DefaultValue tag.
        return (global::System.Boolean)this.eco_Content.get_MemberByIndex_OfflineAware(38, typeof(global::System.Boolean));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(38, value, "HideOverflow");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("ModelLayer.DefaultValue", @"False")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"fe79845e-4e5f-4874-9aa3-3483693e4bcb", Index=39)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.Boolean FloatInParent
    {
      get
      {
        // Member 39, a bool. When true it adds 'Float ' to TypePresentation.
        return (global::System.Boolean)this.eco_Content.get_MemberByIndex_OfflineAware(39, typeof(global::System.Boolean));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(39, value, "FloatInParent");
      }
    }

    /// <summary>
    /// Generated from UML attribute.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id=@"fe7c6a61-2c85-400a-835f-c4d4bb25a357", Index=40)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::System.Boolean Wrap
    {
      get
      {
        // Member 40, a bool.
        return (global::System.Boolean)this.eco_Content.get_MemberByIndex_OfflineAware(40, typeof(global::System.Boolean));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(40, value, "Wrap");
      }
    }

    /// <summary>
    /// Navigates from PlacingContainer to Parent
    /// </summary>
    /// <umlmetaattribute key="multiplicity">0..1</umlmetaattribute>
    /// <umlmetaattribute key="association">ExtendedModelLayerPackage.PlacingContainerChildContainersPlacingContainerParent</umlmetaattribute>
    /// <umltaggedvalue key="Eco.BusinessDeleteRule">NeedNotBeEmptyNoWarning</umltaggedvalue>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(@"AssociationEnd", Id=@"1a06a1c4-6c6e-44b2-bbb3-44799c752183", Index=41)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute(@"association", typeof(global::TelmeVan.ExtendedModelLayerPackage.PlacingContainerChildContainersPlacingContainerParent), Index=0)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute(@"multiplicity", "0..1")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", @"NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::TelmeVan.PlacingContainer Parent
    {
      // Multiplicity 0..1, and the same association as ChildContainers seen from the other end. A
      // null Parent marks a root, where every upward walk in this class stops.
      get
      {
        return (global::TelmeVan.PlacingContainer)this.eco_Content.get_MemberByIndex_OfflineAware(41, typeof(global::TelmeVan.PlacingContainer));
      }
      set
      {
        // Setting Parent to null makes this container a root for GetDepth, IsGhost,
        // TopSpanNestingBase, GetUniqueNameAsGivenInRuntime and GetSearchRepCol.
        this.eco_Content.set_MemberByIndex_OfflineAware(41, value, "Parent");
      }
    }

    /// <summary>
    /// Navigates from PlacingContainer to Columns
    /// </summary>
    /// <umlmetaattribute key="multiplicity">0..*</umlmetaattribute>
    /// <umlmetaattribute key="association">ExtendedModelLayerPackage.ColumnColumnsPlacingContainerPlacingContainer</umlmetaattribute>
    /// <umltaggedvalue key="Eco.Ordered">True</umltaggedvalue>
    /// <umltaggedvalue key="Eco.BusinessDeleteRule">NeedNotBeEmptyNoWarning</umltaggedvalue>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(@"AssociationEnd", Id=@"76eeb581-c6e3-4972-b9ed-e94b505c0b27", Index=42)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute(@"association", typeof(global::TelmeVan.ExtendedModelLayerPackage.ColumnColumnsPlacingContainerPlacingContainer), Index=1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute(@"multiplicity", "0..*")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Ordered", @"True")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", @"NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.Column > Columns
    {
      // An ordered list with no setter: membership and order change through the returned list, as
      // SortColumnsAccordingToPCIndexRecurse does. PCIndex mirrors positions in this list only
      // after UpdatePCIndexFromColumnOrderRecurse has run.
      get
      {
        return (global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.Column >)this.eco_Content.get_MemberByIndex_OfflineAware(42, typeof(global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.Column >));
      }
    }

    /// <summary>
    /// Navigates from PlacingContainer to ColumnsInGroupBoxOrder
    /// </summary>
    /// <umlmetaattribute key="multiplicity">0..*</umlmetaattribute>
    /// <umlmetaattribute key="association">ExtendedModelLayerPackage.PlacingContainerPlacingContainer2ColumnColumnsInGroupBoxOrder</umlmetaattribute>
    /// <umltaggedvalue key="Eco.DerivationOCL">self.Columns->select(c|not c.HideDueToSubColumn)->orderby(x|x.SorterWhenConsideringGroupBox)</umltaggedvalue>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(@"AssociationEnd", Id=@"79921586-a2e7-455f-bdea-a8a2f3a97a6e", Index=43)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute(@"association", typeof(global::TelmeVan.ExtendedModelLayerPackage.PlacingContainerPlacingContainer2ColumnColumnsInGroupBoxOrder), Index=1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute(@"multiplicity", "0..*")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", @"self.Columns->select(c|not c.HideDueToSubColumn)->orderby(x|x.SorterWhenConsideringGroupBox)")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.Column > ColumnsInGroupBoxOrder
    {
      // Derived and read-only. It holds the Columns whose HideDueToSubColumn is false, ordered by
      // SorterWhenConsideringGroupBox, so its order does not follow Columns or PCIndex.
      get
      {
        return (global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.Column >)this.eco_Content.get_MemberByIndex_OfflineAware(43, typeof(global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.Column >));
      }
    }

    /// <summary>
    /// Navigates from PlacingContainer to ChildContainers
    /// </summary>
    /// <umlmetaattribute key="multiplicity">0..*</umlmetaattribute>
    /// <umlmetaattribute key="aggregation">Composite</umlmetaattribute>
    /// <umlmetaattribute key="association">ExtendedModelLayerPackage.PlacingContainerChildContainersPlacingContainerParent</umlmetaattribute>
    /// <umltaggedvalue key="Eco.BusinessDeleteRule">NeedNotBeEmptyNoWarning</umltaggedvalue>
    /// <umltaggedvalue key="Eco.Ordered">True</umltaggedvalue>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(@"AssociationEnd", Id=@"9d4f515d-549f-44ef-ae41-93f11bd5a5f9", Index=44)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute(@"association", typeof(global::TelmeVan.ExtendedModelLayerPackage.PlacingContainerChildContainersPlacingContainerParent), Index=1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute(@"multiplicity", "0..*")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute(@"aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Ordered", @"True")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", @"NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.PlacingContainer > ChildContainers
    {
      get
      {
        // Ordered and composite. Positions in this list set the numeric suffixes in
        // GetUniqueNameAsGivenInRuntime and the order of every downward recursion in this class.
        return (global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.PlacingContainer >)this.eco_Content.get_MemberByIndex_OfflineAware(44, typeof(global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.PlacingContainer >));
      }
    }

    /// <summary>
    /// Navigates from PlacingContainer to SpanNestingBase
    /// </summary>
    /// <umlmetaattribute key="multiplicity">0..1</umlmetaattribute>
    /// <umlmetaattribute key="association">ExtendedModelLayerPackage.SpanNestingBaseSpanNestingBasePlacingContainerPlacingContainer</umlmetaattribute>
    /// <umltaggedvalue key="Eco.BusinessDeleteRule">NeedNotBeEmptyNoWarning</umltaggedvalue>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(@"AssociationEnd", Id=@"cb4c4a01-8d46-448a-bdf5-d8ddd46c6820", Index=45)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute(@"association", typeof(global::TelmeVan.ExtendedModelLayerPackage.SpanNestingBaseSpanNestingBasePlacingContainerPlacingContainer), Index=0)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute(@"multiplicity", "0..1")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", @"NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::TelmeVan.SpanNestingBase SpanNestingBase
    {
      get
      {
        // Multiplicity 0..1. On a root this link decides IsGhost and TopSpanNestingBase;
        // GetOwningSpanNestingBase takes it from the nearest container up the chain that has it
        // set.
        return (global::TelmeVan.SpanNestingBase)this.eco_Content.get_MemberByIndex_OfflineAware(45, typeof(global::TelmeVan.SpanNestingBase));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(45, value, "SpanNestingBase");
      }
    }
  }

}
