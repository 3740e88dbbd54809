/*
 * Abstract base for one named value in a profile. It holds the property name in slot 0 and the
 * owning ASP_Profile in slot 1 of a content object. Subclasses such as ASP_IntPropValue and
 * ASP_BlobPropValue add their own slots from 2 and implement GetValue to return the stored value
 * as an object. Construction either obtains content from the service provider's content factory,
 * which assigns it back through ILoopBack2.SetContent, or adopts content passed to the protected
 * constructor.
 */
namespace Eco.Web.AspProviders
{
    using System;
    using System.ComponentModel;
	using System.Runtime.CompilerServices;
		using System.Diagnostics.Contracts;
	using System.Runtime.Remoting.Lifetime;
    using Eco.ObjectRepresentation;
    using Eco.Collections;
    using Eco.Library.Expressions;
    using Eco.Services.Connection;
    using Eco.Kernel;
    using UmlCodeAttributes;
    using ObjectImplementation;
    
	[UmlElement(Id="36fff77e-ac98-403b-8b03-39b7cf992bcd")]
    public abstract class ASP_ProfilePropValue : ILoopBack2, IObjectProvider, INotifyPropertyChanged
    {
     
					  
		  
		  
		  
					   
        
        
        
        /// <summary>
        /// All members, including those of subclasses, are read and written through this content.
        /// It is set once.
        /// </summary>
        protected Eco.ObjectImplementation.IContent eco_Content;  
        	
		
		public ASP_ProfilePropValue(IEcoServiceProvider serviceProvider)
        {
			this.Initialize(serviceProvider);
			try
			{
															
			}
			catch (Exception)
			{
				this.Deinitialize(serviceProvider);
				throw;
			}     		
        }
        
        /// <summary>
        /// Takes existing content instead of calling the factory.
        /// </summary>
        protected ASP_ProfilePropValue(IContent content)
        {
            eco_Content = content;
            content.AssertLoopbackUnassigned();
						
					  
			
        }

		/// <summary>
		/// End of the index dispatch chain. Subclasses pass unknown indices here, and every index
		/// reaching this method throws IndexOutOfRangeException.
		/// </summary>
		public virtual void set_MemberByIndex(int index, object value)
		{
			throw new IndexOutOfRangeException();
		}
		
		public virtual object get_MemberByIndex(int index)
		{
			throw new IndexOutOfRangeException();
		}
	
	
		IObject IObjectProvider.AsIObject()
		{
			return eco_Content.AsIObject();
		}

		/// <summary>
		/// Only the first assignment succeeds; any later call throws InvalidOperationException.
		/// </summary>
		void ILoopBack2.SetContent(Eco.ObjectImplementation.IContent content)
		{
			if (eco_Content != null) throw new InvalidOperationException();
			eco_Content = content; 
		}
		
		
		public virtual IObjectInstance AsIObject()
		{
			return eco_Content.AsIObject();
		}
		
	    
	    /// <summary>
	    /// Name and Profile take slots 0 and 1. Subclasses begin at Eco_MemberCount, which is 2.
	    /// </summary>
	    public class Eco_LoopbackIndices
		{
		    public const int Eco_FirstMember = 0;		    
		    
		    public const int Name = 0;
		     public const int Profile = 1;
		    public const int Eco_MemberCount = 2;
		    
		    
		}
		
		/// <summary>
		/// Change notifications are subscribed on the content object, which must implement
		/// INotifyPropertyChanged.
		/// </summary>
		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
		    add
		    {
		        ((INotifyPropertyChanged)eco_Content).PropertyChanged += value;
		    }
		    remove
		    {
		        ((INotifyPropertyChanged)eco_Content).PropertyChanged -= value;
		    }
		}
		
			
        /// <summary>
        /// Does nothing if content is already held. Otherwise the content factory creates content
        /// for this instance, and the field must be filled by then, since LoopbackValid is called
        /// on it.
        /// </summary>
        protected virtual void Initialize(IEcoServiceProvider serviceProvider)
        {
		    if (eco_Content == null)
		    {		
                Eco.ObjectImplementation.IInternalObjectContentFactory contentFabric =
                    serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();      
                contentFabric.CreateContent(this);
                eco_Content.LoopbackValid();	
            }	
        }
        
        protected virtual void Deinitialize(IEcoServiceProvider serviceProvider)
        {
		    if (eco_Content == null)
		    {		
                Eco.ObjectImplementation.IInternalObjectContentFactory contentFabric =
                    serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();        
                contentFabric.CreateContentFailed(eco_Content, this);
                eco_Content = null;
            }
        }

	   
			[UmlElement(Id="65cb9814-29e2-4ffb-a0b2-ed49e150f485", Index=0)]
            public string Name
            {
                get
                {
                    return (string)eco_Content.get_MemberByIndex(0);                                   
                }
                set
                {
                    eco_Content.set_MemberByIndex(0, value);    
                }                     
            }
      
	   
			/// <summary>
			/// Zero-or-one end of the association whose other end is ASP_Profile.Values.
			/// </summary>
			[UmlMetaAttribute("multiplicity","0..1")]
			[UmlElement("AssociationEnd", Id="e69e83f0-8518-4ab3-915b-16f2d070b68b", Index=1)]
			[UmlMetaAttribute("association",  typeof(EcoAspProviderPackage.ASP_ProfileProfileASP_ProfilePropValueValues), Index=0)]
            public ASP_Profile Profile
            {
                get
                {
                    return (ASP_Profile)eco_Content.get_MemberByIndex(1);                                   
                }
                set
                {
                    eco_Content.set_MemberByIndex(1, value);    
                }                     
            }
      
				 
        
		    
			/// <summary>
			/// Each subclass decides how its stored slots become a value. ASP_IntPropValue boxes
			/// its int, and ASP_BlobPropValue returns raw bytes or a deserialized object.
			/// </summary>
			[UmlElement(Id="65d60309-af99-49fe-b41f-6dfe9c70e0de")]
			public abstract object GetValue();
		
    }
}
