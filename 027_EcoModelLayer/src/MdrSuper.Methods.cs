/*
 * The derived SearchRepCol1 and SearchRepCol2 members call the virtual GetSearchRepCol with column
 * 1 or 2. Subclasses supply the text by overriding it.
 */
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using System.Runtime.CompilerServices;

namespace Eco.ModelLayer
{
  public abstract partial class MdrSuper
  {
    [UmlElement(Id = "863dac17-6b4f-4957-b818-7df21c47e4ce")]
    public MdrSuper LookUpID(string id)
    {
      return null;
    }

    public virtual string GetSearchRepCol(int col)
    {
      // A type that does not override this method shows this message as its search text.
      return "you forgot to implement GetSearchRepCol for this type " + GetType().Name;
    }

    private void SearchRepCol1Derive(ref string res)
    {
      res = GetSearchRepCol(1);
    }
    private void SearchRepCol2Derive(ref string res)
    {
      res = GetSearchRepCol(2);
    }
  }
}
