using System;
using System.Collections.Generic;
using Eco.UmlRt;
using Eco.Collections;

namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// The explicit implementations expose the typed members through the non-generic
  /// IClassifierCollection interface.
  /// </summary>
  public class ClassifierCollectionBase<T> : ModelElementCollectionBaseY<T>, IClassifierCollection where T : IClassifier
  {
    #region IClassifierCollection Members

    IClassifier IClassifierCollection.GetItemByName(string Name)
    {
      return this.GetItemByName(Name);
    }

    IClassifier IClassifierCollection.this[int index]
    {
      get { return this[index]; }
    }

    #endregion
  }

  public sealed class ClassifierCollection : ClassifierCollectionBase<IClassifier>
  {
    public static ClassifierCollection Empty
    {
      get { return m_Empty; }
    }

    /// <summary>
    /// This one instance is shared by every caller, so adding to it would affect all of them.
    /// </summary>
    private static ClassifierCollection m_Empty = new ClassifierCollection();
  }


  /// <summary>
  /// This does the same for IClass elements and also implements IClassCollection.
  /// </summary>
  public class ClassCollection : ModelElementCollectionBaseY<IClass>, IClassifierCollection, IClassCollection
  {
    IClassifier IClassifierCollection.GetItemByName(string Name)
    {
      return this.GetItemByName(Name);
    }

    IClassifier IClassifierCollection.this[int index]
    {
      get
      {
        return this[index];
      }
    }

    public static ClassCollection Empty
    {
      get { return m_Empty; }
    }

    private static ClassCollection m_Empty = new ClassCollection();
  }

  public class PackageCollection : ModelElementCollectionBaseY<IPackage>, IPackageCollection
  {
    /// <summary>
    /// Returns a sorted copy and leaves the collection's own order unchanged. The comparison uses
    /// the current culture, unlike ClassNameComparer.
    /// </summary>
    public System.Collections.Generic.IList<IPackage> OrderedByName()
    {
      List<IPackage> result = new List<IPackage>();
      foreach (IPackage item in this)
        result.Add(item);
      result.Sort(new NameComparer());
      return result;
    }

    private class NameComparer : IComparer<IPackage>
    {
      public int Compare(IPackage x, IPackage y)
      {
        return String.Compare(x.Name, y.Name);
      }
    }
  }

  public class StructuralFeatureCollection : ModelElementCollectionBaseY<IStructuralFeature>, IStructuralFeatureCollection
  {
    public static StructuralFeatureCollection Empty
    {
      get { return m_Empty; }
    }

    /// <summary>
    /// Shared empty instance, with the same sharing rule as the other Empty collections.
    /// </summary>
    private static StructuralFeatureCollection m_Empty = new StructuralFeatureCollection();

    IFeature IFeatureCollection.GetItemByName(string Name)
    {
      return this.GetItemByName(Name);
    }

    IFeature IFeatureCollection.this[int index]
    {
      get { return this[index]; }
    }
  }

#if OLDER_UMLRT_COLLECTIONS // these ten are built from 056_Eco/src/UmlRt/Impl
  public class MethodCollection : ModelElementCollectionBase<IMethod>, IMethodCollection
  {
    IFeature IFeatureCollection.GetItemByName(string Name)
    {
      return this.GetItemByName(Name);
    }

    #region IMethodCollection Members

    IFeature IFeatureCollection.this[int index]
    {
      get { return this[index]; }
    }

    #endregion
  }

  public class AttributeCollection : ModelElementCollectionBase<IAttribute>, IAttributeCollection
  {
    IFeature IFeatureCollection.GetItemByName(string Name)
    {
      return this.GetItemByName(Name);
    }

    #region IAttributeCollection Members

    IFeature IFeatureCollection.this[int index]
    {
      get { return this[index]; }
    }

    /// <summary>
    /// Attributes are exposed through both IFeatureCollection and IStructuralFeatureCollection.
    /// </summary>
    IStructuralFeature IStructuralFeatureCollection.GetItemByName(string Name)
    {
      return this.GetItemByName(Name);
    }

    IStructuralFeature IStructuralFeatureCollection.this[int index]
    {
      get { return this[index]; }
    }
    #endregion
  }

  public class AssociationCollection : ModelElementCollectionBase<IAssociation>, IAssociationCollection
  {
  }

  public sealed class StateNamedCollection : ModelElementCollectionBase<IState>, IStateNamedCollection
  {
  }

  public sealed class RegionCollection : ModelElementCollectionBase<IRegion>, IRegionCollection
  {
  }

  public sealed class VertexCollection : ModelElementCollectionBase<IVertex>, IVertexCollection
  {
  }

  public sealed class StateCollection : CollectionBase<IState>, IStateCollection
  {
  }

  public sealed class TriggerCollection : CollectionBase<ITrigger>, ITriggerCollection
  {
  }

  public class TransitionCollection : CollectionBase<ITransition>, ITransitionCollection
  {
  }

  public class StateRepresentationPartCollection : CollectionBase<IStateRepresentationPart>, IStateRepresentationPartCollection
  {
  }
#endif
}
