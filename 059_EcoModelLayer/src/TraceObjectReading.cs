/*
 * Tracks model objects by their Id while a model file is read. KnownAndNewModlrFileReaderTracker
 * binds to one service provider on its first EnsureInit call. It then loads every existing
 * instance of the root class into a set, and indexes those with a non-null "Id" value into two
 * hashtables. OnConsiderResolveOfReferenceArgs carries an IDRef and two flags for a reference
 * resolve.
 */
namespace Eco.ModelLayer
{
  using System;
  using System.Collections.Generic;
  using System.Collections;
  using Eco.ObjectRepresentation;
  using Eco.Services;
  using Eco.ObjectImplementation;
  using System.CodeDom.Compiler;
  using Eco.ModelLayer;
  using Eco.UmlCodeAttributes;

  public class OnConsiderResolveOfReferenceArgs : EventArgs
  {
    /// <summary>
    /// The plain ..._Id value found in &lt;x:... 'IDRef="4b4361f5-7b0e-40d9-a94b-d4b462bb848c"'
    /// </summary>
    public string IDRef;

    public bool SingleInOtherEnd;

    /// <summary>
    /// Call this (to true) to alow a resolve after a Consider fails.
    /// </summary>
    public bool GoAhead;
  }

  public class KnownAndNewModlrFileReaderTracker
  {
    private IEcoServiceProvider _sp;

    /// <summary>
    /// Maps an Id value to its object; EnsureInit fills it with the same entries as the prior-run
    /// table.
    /// </summary>
    private Hashtable _knownElements = new Hashtable();

    public Hashtable KnownElementsCurrentFilerun { get => this._knownElements; }

    private Hashtable _knownElementsPriorThisFilerun = new Hashtable();

    public Hashtable KnownElementsPriorThisFilerun { get => this._knownElementsPriorThisFilerun; }

    /// <summary>
    /// Holds every instance loaded by EnsureInit, including those with no Id attribute or a null
    /// Id.
    /// </summary>
    private HashSet<IObject> _KnownIObjectPriorThisFilerunRegardlessOfId = new HashSet<IObject>();

    public HashSet<IObject> KnownIObjectPriorThisFilerunRegardlessOfId { get => this._KnownIObjectPriorThisFilerunRegardlessOfId; }



    /// <summary>
    /// Cold load of existing instances and record lookup into tracker.
    /// </summary>
    public void EnsureInit(IEcoServiceProvider sp)
    {
      // Only the first call loads; a later call with the same provider does nothing, and one with
      // another provider throws.
      if (this._sp == null)
      {
        this._sp = sp;
        ITypeSystemService tss = sp.GetEcoService<ITypeSystemService>();
        IExtentService ee = sp.GetEcoService<IExtentService>();
        IObjectList all = ee.AllInstances(tss.TypeSystem.PredefinedTypes.RootClassType);
        foreach (IObject existing in all)
        {
          this._KnownIObjectPriorThisFilerunRegardlessOfId.Add(existing);
          // Find id to cache...
          Eco.UmlRt.IStructuralFeature SfId = existing.UmlClass.AllStructuralFeatures.GetItemByName("Id");
          if (SfId != null)
          {
            object idhere = existing.Properties[SfId].AsObject;
            // A null Id is skipped, since a Hashtable key cannot be null.
            if (idhere != null)
            {
              // A duplicate Id overwrites the earlier entry, so the last instance enumerated wins.
              _knownElements[idhere] = existing;
              _knownElementsPriorThisFilerun[idhere] = existing;
            }
          }
        }
      }
      else if (sp != this._sp)
        throw new Exception("Reuse of KnownAndNewModlrFileReaderTracker");
    }
  }
}
