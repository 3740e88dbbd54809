/*
 * Abstract base for personalization records, holding size, application name, path, a settings blob
 * and a last-updated time in slots 0 to 4 of a content object. Each property reads or writes its
 * slot through eco_Content with a cast, and the PropertyChanged event is forwarded to the same
 * object. The public constructor asks the service provider's content factory to create content for
 * this instance. The protected constructor takes ready content instead. ASP_PersonalizationShared
 * and ASP_PersonalizationUser continue the slot numbering from 5.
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
    
	[UmlElement(Id="579d46c5-b81d-4142-83ea-b9f701e97391")]
    public abstract class ASP_PersonalizationInfo : ILoopBack2, IObjectProvider, INotifyPropertyChanged
    {
     
					  
		  
		  
		  
					   
        
        
        
        /// <summary>
        /// Backing store for every modelled member. It is set once, either by the content factory
        /// through ILoopBack2.SetContent or by the protected constructor.
        /// </summary>
        protected Eco.ObjectImplementation.IContent eco_Content;  
        	
		
		public ASP_PersonalizationInfo(IEcoServiceProvider serviceProvider)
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
        /// Keeps the supplied content rather than creating new content through the factory. The
        /// field is assigned before the assert call on the content.
        /// </summary>
        protected ASP_PersonalizationInfo(IContent content)
        {
            eco_Content = content;
            content.AssertLoopbackUnassigned();
						
					  
					  
					  
					  
					  
					  
		
        }

		/// <summary>
		/// Base of the index dispatch chain. No slot is resolved by index on the instance itself,
		/// so any index reaching here throws IndexOutOfRangeException.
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
		/// Accepts content only once. A second call, or a call after a constructor has set the
		/// field, throws InvalidOperationException.
		/// </summary>
		void ILoopBack2.SetContent(Eco.ObjectImplementation.IContent content)
		{
			if (eco_Content != null) throw new InvalidOperationException();
			eco_Content = content; 
		}
		
		
		/// <summary>
		/// Returns the same result as the explicit IObjectProvider version, namely the content
		/// object's AsIObject.
		/// </summary>
		public virtual IObjectInstance AsIObject()
		{
			return eco_Content.AsIObject();
		}
		
	    
	    /// <summary>
	    /// Slot numbers used by the properties below. Eco_MemberCount is one past the last slot,
	    /// and subclasses start their own numbering at this count.
	    /// </summary>
	    public class Eco_LoopbackIndices
		{
		    public const int Eco_FirstMember = 0;		    
		    
		    public const int Size = 0;
		     public const int ApplicationName = 1;
		     public const int Path = 2;
		     public const int Settings = 3;
		     public const int LastUpdated = 4;
		    public const int Eco_MemberCount = 5;
		    
		    
		}
		
		/// <summary>
		/// Handlers are attached to and removed from the content object, so change notifications
		/// come from it. eco_Content must be set and must implement INotifyPropertyChanged for
		/// these accessors to work.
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
        /// Runs only while no content is held. The factory's CreateContent receives this instance
        /// and must have set eco_Content by the time it returns, because LoopbackValid is called on
        /// the field next.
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

	   
			[UmlElement(Id="4313bf8c-693b-4aa8-a6a0-ae703612b933", Index=0)]
            public int Size
            {
                get
                {
                    return (int)eco_Content.get_MemberByIndex(0);                                   
                }
                set
                {
                    eco_Content.set_MemberByIndex(0, value);    
                }                     
            }
      
	   
			[UmlElement(Id="5e2f1e26-b716-4b82-b549-620201f12e6d", Index=1)]
            public string ApplicationName
            {
                get
                {
                    return (string)eco_Content.get_MemberByIndex(1);                                   
                }
                set
                {
                    eco_Content.set_MemberByIndex(1, value);    
                }                     
            }
      
	   
			[UmlElement(Id="b1e1cad2-efa0-462d-9d19-1a6d5b187daa", Index=2)]
            public string Path
            {
                get
                {
                    return (string)eco_Content.get_MemberByIndex(2);                                   
                }
                set
                {
                    eco_Content.set_MemberByIndex(2, value);    
                }                     
            }
      
	   
			/// <summary>
			/// Tagged for delayed fetch in the model. The bytes are read through the same slot
			/// accessor as the other members.
			/// </summary>
			[UmlTaggedValue("Eco.DelayedFetch", "True")]
			[UmlElement(Id="c1ce3084-3df1-488c-9a47-09ed575b86aa", Index=3)]
            public byte[] Settings
            {
                get
                {
                    return (byte[])eco_Content.get_MemberByIndex(3);                                   
                }
                set
                {
                    eco_Content.set_MemberByIndex(3, value);    
                }                     
            }
      
	   
			[UmlElement(Id="d6072528-1107-4ae2-85b2-3a3052f965b9", Index=4)]
            public System.DateTime LastUpdated
            {
                get
                {
                    // This is an unboxing cast, so slot 4 must hold a DateTime. A null there
                    // throws.
                    return (System.DateTime)eco_Content.get_MemberByIndex(4);                                   
                }
                set
                {
                    eco_Content.set_MemberByIndex(4, value);    
                }                     
            }
      
				 
        
		    
	}
}
