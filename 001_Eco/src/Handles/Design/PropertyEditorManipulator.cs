/*
 * Opens the design-time UITypeEditor of a property on the owning component. SetPropertyValue gets
 * the property's editor and hands it a TypeDescriptorContext built from the owning component and
 * the property. The nested context sends service requests to the component's site. It reports
 * changes through the designer's IComponentChangeService, which it looks up on first use.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace Eco.Handles.Design
{
    sealed class PropertyEditorManipulator : AbstractManipulator
    {
        public override void SetPropertyValue(PropertyParams propertyParams)
        {
            if (propertyParams == null)
                throw new ArgumentNullException("propertyParams");
            // If the property has no editor of this kind, the method returns without changing
            // anything.
            UITypeEditor editor = propertyParams.Property.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
            if (editor == null) return;
            ITypeDescriptorContext context = new TypeDescriptorContext(propertyParams.OwningComponent, propertyParams.Property);
            // The owning component is both the value being edited and, through its Site, the
            // service provider. The editor's return value is discarded, so any change has to be
            // made by the editor itself.
            editor.EditValue(context, propertyParams.OwningComponent.Site, propertyParams.OwningComponent);
        }

        internal class TypeDescriptorContext : ITypeDescriptorContext
        {
            object m_Instance;
            PropertyDescriptor m_PropertyDescriptor;
            IComponentChangeService m_ComponentChangeService;

            internal TypeDescriptorContext(object instance, PropertyDescriptor propertyDescriptor)
            {
                m_Instance = instance;
                m_PropertyDescriptor = propertyDescriptor;
            }

            private IComponentChangeService ChangeService
            {
                get
                {
                    // A found service is kept for later calls. A null result is not kept, so the
                    // lookup runs again on every access until a service is found.
                    if (m_ComponentChangeService == null)
                        m_ComponentChangeService = ((IServiceProvider)this).GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                    return m_ComponentChangeService;
                }
            }

            public void OnComponentChanged()
            {
                if (ChangeService != null)
                    ChangeService.OnComponentChanged(Instance, PropertyDescriptor, null, null);
            }

            public bool OnComponentChanging()
            {
                try
                {
                    if (ChangeService != null)
                        ChangeService.OnComponentChanging(Instance, PropertyDescriptor);
                }
                catch (CheckoutException ce)
                {
                    // A cancelled checkout becomes a false return, which tells the caller not to
                    // go ahead with the change. Any other checkout failure is rethrown.
                    if (ce != CheckoutException.Canceled)
                    {
                        throw;
                    }
                    return false;
                }
                return true;
            }

            public object GetService(Type serviceType)
            {
                // The context answers requests for itself. Other services come from the instance's
                // site, and an instance that is not a component yields null.
                if (serviceType == typeof(ITypeDescriptorContext))
                    return this;
                IComponent inst = Instance as IComponent;
                if (inst != null)
                    return inst.Site.GetService(serviceType);
                return null;
            }

            public IContainer Container
            {
                get
                {
                    IComponent inst = Instance as IComponent;
                    if (inst != null)
                        return inst.Site.Container;
                    else
                        return null;
                }
            }

            public object Instance
            {
                get
                {
                    return m_Instance;
                }
            }

            public PropertyDescriptor PropertyDescriptor
            {
                get
                {
                    return m_PropertyDescriptor;
                }
            }
        }
    }
}
