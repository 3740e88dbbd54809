/*
 * Static checks over CLR types and model elements: which System.Type may back an attribute,
 * nullable detection, and effective persistence. Persistence checks call each other. A class needs
 * its persistence tag, a persistent association if it is an association class, and a persistent
 * subclass if abstract. An association needs its tag, must not be derived, and needs both end
 * classes persistent.
 */
using System;

using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
  public abstract class UmlRtSupport
  {
    public static bool IsValidEcoAttributeType(Type type)
    {
      // Value types and string are accepted, and arrays recurse on their element type, so int[][]
      // passes and object[] fails.
      if (type == null)
        return false;
      else if (type.IsValueType)
        return true;
      else if (type == typeof(string))
        return true;
      else if (type.IsArray)
        return IsValidEcoAttributeType(type.GetElementType());
      else
        return false;
    }

    public static bool IsNullable(Type type)
    {
      // "Nullable`1" is the CLR name of Nullable<T>.
      return type != null && type.IsGenericType && type.Name == "Nullable`1";
    }

    public static Type GetNullableParameterType(Type type)
    {
      // Returns the first generic argument, e.g. int for int?; a non-generic type throws
      // IndexOutOfRangeException.
      return type.GetGenericArguments()[0];
    }
    
    public static bool IsEffectivePersistent(IAssociation a)
    {
      return UmlTaggedValues.Persistence.GetIsPersistent(a.TaggedValues) &&
        !a.IsDerived &&
        IsEffectivePersistent(a[0].Class_) &&
        IsEffectivePersistent(a[1].Class_);
    }

    public static bool IsEffectivePersistent(IClass class_)
    {
      return
        UmlTaggedValues.Persistence.GetIsPersistent(class_.TaggedValues) &&
        (class_.Association == null || UmlRtSupport.IsEffectivePersistent(class_.Association)) &&
        ((!class_.IsAbstract) || HasPersistentSubClass(class_));
    }

    public static bool IsEffectivePersistent(IClassifier classifier)
    {
      IClass class_ = classifier as IClass;
      if (class_ == null)
        return false;
      else
        return IsEffectivePersistent(class_);
    }

    private static bool HasPersistentSubClass(IClass class_)
    {
      foreach (IClass subClass in class_.SubTypes)
        if (UmlRtSupport.IsEffectivePersistent(subClass))
          return true;
      return false;
    }
  }
}
