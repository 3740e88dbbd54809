/*
 * Models a named role within an application in four slots of a content object. The application
 * name and name are in slots 0 and 1, a list of role-user link objects is in slot 2, and a derived
 * list of users is in slot 3. Users is computed from RoleUsers, so membership is changed through
 * the link objects. Content comes either from the service provider's content factory, which hands
 * it back through ILoopBack2.SetContent, or from the protected constructor.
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
    
	[UmlElement(Id="b2c31407-0cf0-4cda-b517-05c5f7370b0b")]
    public class ASP_Role : ILoopBack2, IObjectProvider, INotifyPropertyChanged
    {
     
					  
		  
		  
		  
					   
        
        
        
        /// <summary>
        /// Holds all role members. It is assigned once and read by every property and by the
        /// forwarded event.
        /// </summary>
        protected Eco.ObjectImplementation.IContent eco_Content;  
        	
		
		public ASP_Role(IEcoServiceProvider serviceProvider)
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
        /// Adopts content that already exists instead of calling the factory.
        /// </summary>
        protected ASP_Role(IContent content)
        {
            eco_Content = content;
            content.AssertLoopbackUnassigned();
						
					  
					  
					  
					  
					  
					  
		
        }

		/// <summary>
		/// No members are resolved by index on the instance, so each call throws
		/// IndexOutOfRangeException.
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
		/// Throws InvalidOperationException if content is already set, so content cannot be
		/// replaced once assigned.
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
	    /// Slot numbers matching the Index values on the property attributes, four members in all.
	    /// </summary>
	    public class Eco_LoopbackIndices
		{
		    public const int Eco_FirstMember = 0;		    
		    
		    public const int ApplicationName = 0;
		     public const int Name = 1;
		     public const int RoleUsers = 2;
		     public const int Users = 3;
		    public const int Eco_MemberCount = 4;
		    
		    
		}
		
		/// <summary>
		/// Forwards subscriptions to the content object, so change notifications come from it
		/// rather than from this class.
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
        /// Runs only when eco_Content is null. The factory's CreateContent must set the field,
        /// since LoopbackValid is called on it right after.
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

	   
			[UmlElement(Id="70db3afb-6bb0-44aa-b4f5-121d48e60f14", Index=0)]
            public string ApplicationName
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
      
	   
			[UmlElement(Id="930d0692-c459-4180-b41e-29fae34f991f", Index=1)]
            public string Name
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
      
	   
			/// <summary>
			/// Many-valued, non-embedded association end to ASP_RoleUser link objects.
			/// </summary>
			[UmlTaggedValue("Eco.Embed", "False")]
			[UmlElement("AssociationEnd", Id="5c89c7f2-ffa8-4416-97d6-403ec9ceed68", Index=2)]
			[UmlMetaAttribute("association",  typeof(EcoAspProviderPackage.ASP_RoleRolesASP_RoleUserRoleUsers), Index=0)]
			[UmlMetaAttribute("multiplicity","*")]
            public IEcoList<ASP_RoleUser> RoleUsers
            {
                get
                {
                    return (IEcoList<ASP_RoleUser>)eco_Content.get_MemberByIndex(2);                                   
                }
            }
      
	   
			/// <summary>
			/// Derived by collecting the User of each item in RoleUsers. For example, a role with
			/// two link objects pointing at different users yields those two users.
			/// </summary>
			[UmlTaggedValue("Eco.DerivationOCL", "RoleUsers.User")]
			[UmlTaggedValue("Eco.Embed", "False")]
			[UmlElement("AssociationEnd", Id="7ae6a26b-7e36-4e08-8262-87bf99f0995b", Index=3)]
			[UmlMetaAttribute("association",  typeof(EcoAspProviderPackage.ASP_RoleRolesASP_UserUsers), Index=0)]
			[UmlMetaAttribute("multiplicity","*")]
            public IEcoList<ASP_User> Users
            {
                get
                {
                    // Read-only list taken from slot 3. There is no setter because the list is
                    // derived from RoleUsers.
                    return (IEcoList<ASP_User>)eco_Content.get_MemberByIndex(3);                                   
                }
            }
      
				 
        
		    
	}
}
