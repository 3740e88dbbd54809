/*
 * Personalization record tied to a user. It adds a user name in slot 5 and a last-activity date in
 * slot 6 after the five slots inherited from ASP_PersonalizationInfo. Both properties read and
 * write the shared content object directly, and the index accessors pass every index on to the
 * base.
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
    
	[UmlElement(Id="077fc132-c26d-4700-9b0c-8adf9126cea3")]
    public class ASP_PersonalizationUser : ASP_PersonalizationInfo, ILoopBack2, IObjectProvider, INotifyPropertyChanged
    {
     
					  
		  
		  
		  
					   
        
        
        
        	
		
		public ASP_PersonalizationUser(IEcoServiceProvider serviceProvider)
            : base(serviceProvider)
        {
			
			try
			{
															
			}
			catch (Exception)
			{
				this.Deinitialize(serviceProvider);
				throw;
			}     		
        }
        
        protected ASP_PersonalizationUser(IContent content)
            : base(content)
        {
                        
        
        }
		
		
	
	    
	    /// <summary>
	    /// Numbering resumes at 5, the base member count, so UserName and LastActivityDate take
	    /// slots 5 and 6 and the total becomes 7.
	    /// </summary>
	    new public class Eco_LoopbackIndices
		{
		    public const int Eco_FirstMember = 5;		    
		    
		    public const int UserName = 5;
		     public const int LastActivityDate = 6;
		    public const int Eco_MemberCount = 7;
		    
		    
		}
		
	    		
		
		/// <summary>
		/// Each index falls through to the base implementation, which throws
		/// IndexOutOfRangeException.
		/// </summary>
		public override void set_MemberByIndex(int index, object value)
		{
			switch (index)
			{
				
				   
				default:
				    base.set_MemberByIndex(index, value);
				    break;
			} 
		}
		
		public override object get_MemberByIndex(int index)
		{

			switch (index)
			{
				
				   
				default:
				    return base.get_MemberByIndex(index);
			} 
		}
	
	   
			[UmlElement(Id="0faa58c8-05fc-4ad0-9dae-70b740100267", Index=5)]
            public string UserName
            {
                get
                {
                    // This is a reference cast, so a null stored in slot 5 is returned as null.
                    return (string)eco_Content.get_MemberByIndex(5);                                   
                }
                set
                {
                    eco_Content.set_MemberByIndex(5, value);    
                }                     
            }
      
	   
			[UmlElement(Id="d49fbcd8-1dfd-4c8a-a426-4f8aecdde0d5", Index=6)]
            public System.DateTime LastActivityDate
            {
                get
                {
                    // This is an unboxing cast to DateTime, so slot 6 must hold a DateTime value.
                    // A null there throws.
                    return (System.DateTime)eco_Content.get_MemberByIndex(6);                                   
                }
                set
                {
                    eco_Content.set_MemberByIndex(6, value);    
                }                     
            }
      
	}
}
