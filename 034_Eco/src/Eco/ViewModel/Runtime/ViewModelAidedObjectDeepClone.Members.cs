using System.Linq;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.ViewModel.Runtime
{
    public partial class ViewModelAidedObjectDeepClone
    {
        /// <summary>
        /// Copies what the view model shows onto destination: each column that is a member of the
        /// source class (self.X) is set on destination's member of that name. A nested list of
        /// owned objects (a nesting over self.X) is cloned object by object with its own columns,
        /// and the clones are added to destination's X; single links are copied as references.
        /// Derived members are left to their derivation. Returns true when anything was copied.
        /// </summary>
        private static bool TransformMembers(IEcoServiceProvider sp, VMClass vmclass, IEcoObject destination, IClass iClass, IExternalVariableList extVar)
        {
            bool copied = false;
            IObject dest = destination.AsIObject();
            foreach (ViewModelColumn col in vmclass.ViewModelClass.Columns)
            {
                if (col.IsAction || col.ModelInfo == null || col.ModelInfo.IsDerived)
                    continue;
                IProperty target = dest.Properties[col.ModelInfo.Name];
                if (target == null)
                    continue;
                VMAbstractMember member = vmclass[col.RuntimeName];
                if (member is VMManyAssociation)
                {
                    IObjectList targetList = target as IObjectList;
                    if (targetList == null)
                        continue;
                    foreach (VMClass row in (member as VMManyAssociation).Cast<VMClass>().ToList())
                    {
                        IObject source = row.Element as IObject;
                        if (source == null || source.AsObject == null)
                            continue;
                        IEcoObject clone = EcoServiceHelper.GetObjectFactoryService(sp).CreateNewObject(source.UmlClass);
                        TransformMembers(sp, row, clone, source.UmlClass, extVar);
                        targetList.Add(clone.AsIObject());
                        copied = true;
                    }
                }
                else if (member is VMSingleAssociation)
                {
                    IElement e = (member as VMSingleAssociation).IElement;
                    if (e != null && target.Mutable)
                    {
                        target.Assign(e);
                        copied = true;
                    }
                }
                else if (member is VMNativeTypeAttribute)
                {
                    IElement e = (member as VMNativeTypeAttribute).IElement;
                    if (e != null && target.Mutable)
                    {
                        target.Assign(e);
                        copied = true;
                    }
                }
            }
            return copied;
        }
    }
}
