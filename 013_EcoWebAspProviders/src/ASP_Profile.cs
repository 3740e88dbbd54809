/*
 * Represents a user's profile in slots 0 to 6 of a content object. The slots hold the user name,
 * application name, activity and update dates, an authentication flag, a composite list of
 * property values, and a derived link to the matching user. The public constructor obtains content
 * from the service provider's content factory, which hands it back through ILoopBack2.SetContent.
 * The protected constructor takes existing content. Properties and the forwarded PropertyChanged
 * event all go through eco_Content, and Values owns ASP_ProfilePropValue items whose Profile end
 * points back here.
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
    
	[UmlElement(Id="50adc4b1-499d-4b9e-baf0-b5cad212dccb")]
    public class ASP_Profile : ILoopBack2, IObjectProvider, INotifyPropertyChanged
    {
     
					  
		  
		  
		  
					   
        
        
        
        /// <summary>
        /// Single backing store for all seven members. It can be assigned only once.
        /// </summary>
        protected Eco.ObjectImplementation.IContent eco_Content;  
        	
		
		public ASP_Profile(IEcoServiceProvider serviceProvider)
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
        /// Adopts content that already exists instead of asking the factory for new content.
        /// </summary>
        protected ASP_Profile(IContent content)
        {
            eco_Content = content;
            content.AssertLoopbackUnassigned();
						
					  
					  
					  
					  
					  
					  
		
        }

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
		/// Guards the one-time assignment. Content already set by a constructor or an earlier call
		/// makes this throw InvalidOperationException.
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
	    /// Slot numbers 0 to 6, matching the Index values on the property attributes.
	    /// Eco_MemberCount is 7.
	    /// </summary>
	    public class Eco_LoopbackIndices
		{
		    public const int Eco_FirstMember = 0;		    
		    
		    public const int UserName = 0;
		     public const int ApplicationName = 1;
		     public const int LastActivityDate = 2;
		     public const int IsAuthenticated = 3;
		     public const int LastUpdatedDate = 4;
		     public const int Values = 5;
		     public const int User = 6;
		    public const int Eco_MemberCount = 7;
		    
		    
		}
		
		/// <summary>
		/// Subscriptions go to the content object, which must implement INotifyPropertyChanged.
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
        /// Skipped when content already exists. CreateContent gets this instance and must set
        /// eco_Content before returning, because LoopbackValid is then called on the field.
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

	   
			[UmlElement(Id="6594c264-7ff4-47c3-8dd1-14d1236e06cc", Index=0)]
            public string UserName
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
      
	   
			[UmlElement(Id="7a714172-d834-4eef-b93b-e999126859ca", Index=1)]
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
      
	   
			[UmlElement(Id="b1bf8b94-8c4f-4ebd-9e3d-c11cd3c9f012", Index=2)]
            public System.DateTime LastActivityDate
            {
                get
                {
                    return (System.DateTime)eco_Content.get_MemberByIndex(2);                                   
                }
                set
                {
                    eco_Content.set_MemberByIndex(2, value);    
                }                     
            }
      
	   
			[UmlElement(Id="cfca2dd2-4fd5-4949-b227-4360c6cbe108", Index=3)]
            public bool IsAuthenticated
            {
                get
                {
                    // This is an unboxing cast, so slot 3 must hold a bool.
                    return (bool)eco_Content.get_MemberByIndex(3);                                   
                }
                set
                {
                    eco_Content.set_MemberByIndex(3, value);    
                }                     
            }
      
	   
			[UmlElement(Id="e8186840-5c4d-4330-b1d0-bdb55e858f8a", Index=4)]
            public System.DateTime LastUpdatedDate
            {
                get
                {
                    return (System.DateTime)eco_Content.get_MemberByIndex(4);                                   
                }
                set
                {
                    eco_Content.set_MemberByIndex(4, value);    
                }                     
            }
      
	   
			/// <summary>
			/// Composite, zero-or-more, non-embedded association to property values. Its other end
			/// is ASP_ProfilePropValue.Profile.
			/// </summary>
			[UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
			[UmlMetaAttribute("multiplicity","0..*")]
			[UmlTaggedValue("Eco.Embed", "False")]
			[UmlElement("AssociationEnd", Id="2ca202eb-1c97-456f-bea4-a6e3982b1c6d", Index=5)]
			[UmlMetaAttribute("association",  typeof(EcoAspProviderPackage.ASP_ProfileProfileASP_ProfilePropValueValues), Index=1)]
            public IEcoList<ASP_ProfilePropValue> Values
            {
                get
                {
                    // Read-only property: the list obtained from slot 5 is changed through its own
                    // methods rather than replaced.
                    return (IEcoList<ASP_ProfilePropValue>)eco_Content.get_MemberByIndex(5);                                   
                }
            }
      
				 
        
		    
	   
			/// <summary>
			/// Derived by the OCL expression below: the first ASP_User whose Name equals this
			/// UserName and whose ApplicationName equals this ApplicationName. For example, a
			/// profile with UserName "u1" and ApplicationName "/" resolves to the first user with
			/// both of those values.
			/// </summary>
			[UmlMetaAttribute("multiplicity","0..1")]
			[UmlTaggedValue("Eco.DerivationOCL", "ASP_User.AllInstances->select(u|(u.Name = self.UserName) and (u.ApplicationName = self.ApplicationName))->first")]
			[UmlElement("AssociationEnd", Id="6874a12a-df22-433a-99e6-d41ad35cf05e", Index=6)]
			[UmlMetaAttribute("association",  typeof(EcoAspProviderPackage.ASP_ProfileProfileASP_UserUser), Index=0)]
            public ASP_User User
            {
                get
                {
                    // This is a reference cast, so a null slot value is returned as null.
                    return (ASP_User)eco_Content.get_MemberByIndex(6);                                   
                }
                set
                {
                    eco_Content.set_MemberByIndex(6, value);    
                }                     
            }
      
				 
        
		    
	}
}
