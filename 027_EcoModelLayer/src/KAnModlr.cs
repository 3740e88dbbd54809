/*
 * Snapshots the objects already present in an ECO object space so that a file reader can tell
 * known elements from new ones. EnsureInit must run first. Its first call binds the tracker to one
 * service provider and puts every root-class instance in a set. Instances with a non-null Id
 * feature value are also entered in both tables, keyed by that value. Later calls with a different
 * provider throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Eco;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.Services;

namespace Eco.ModelLayer 
{
  public class OnConsiderResolveOfReferenceArgs : EventArgs
  {
    public string IDRef;
    public bool SingleInOtherEnd;
    public bool GoAhead;
  }

  public class KnownAndNewModlrFileReaderTracker
  {
    IEcoServiceProvider _sp = null;
    private System.Collections.Hashtable _knownElements=new System.Collections.Hashtable();

    public System.Collections.Hashtable KnownElementsCurrentFilerun
    {
      get { return _knownElements; }
    }

    private System.Collections.Hashtable _knownElementsPriorThisFilerun = new System.Collections.Hashtable();

    public System.Collections.Hashtable KnownElementsPriorThisFilerun
    {
      get { return _knownElementsPriorThisFilerun; }
    }

    public void EnsureInit(IEcoServiceProvider sp)
    {
      if (_sp == null)
      {
        _sp = sp;
        ITypeSystemService tss = sp.GetEcoService<ITypeSystemService>();
        IExtentService es = sp.GetEcoService<IExtentService>();
        IObjectList gauchos = es.AllInstances(tss.TypeSystem.PredefinedTypes.RootClassType);
        foreach (IObject o in gauchos)
        {
          _KnownIObjectPriorThisFilerunRegardlessOfId.Add(o);
          // The feature is looked up by name for each object, so objects whose class has no Id
          // feature land only in the identity set.
          Eco.UmlRt.IStructuralFeature p =  o.UmlClass.AllStructuralFeatures.GetItemByName("Id");
          if (p != null)
          {
            object id = o.Properties[p].AsObject;
            if (id != null)
            {
              _knownElements[id] = o;
              _knownElementsPriorThisFilerun[id] = o;
            }
          }
        }
      }
      else 
      {
        // A repeat call with the same provider does nothing.
        if (sp != _sp)
          throw new Exception("Reuse of KnownAndNewModlrFileReaderTracker");
      }
    }

    private HashSet<IObject> _KnownIObjectPriorThisFilerunRegardlessOfId = new HashSet<IObject>();
    public HashSet<IObject> KnownIObjectPriorThisFilerunRegardlessOfId
    {
      get { return _KnownIObjectPriorThisFilerunRegardlessOfId; }
    }
  }
}
