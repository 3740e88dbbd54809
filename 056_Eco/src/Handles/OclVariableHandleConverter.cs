/*
 * Limits which element handles the designer accepts for an OclVariable's handle, rejecting those
 * for which CanSetHandleTo returns false.
 */
using System;
using System.ComponentModel;
 namespace Eco.Handles {
   internal sealed class OclVariableHandleConverter : ReferenceConverter {
    public OclVariableHandleConverter(Type type) : base(type) {}

    protected override bool IsValueAllowed(ITypeDescriptorContext context, object value) {
      if (context == null)
        throw new ArgumentNullException("context");
      OclVariable v = null;
      v = context.Instance as OclVariable;
      // Any other instance, and any value that is not an ElementHandle, such as null, is allowed.
      if (v == null)
        return true;
      ElementHandle h = value as ElementHandle;
      if (h != null)
        return v.CanSetHandleTo(h);
      return true;
    }
  }
}
