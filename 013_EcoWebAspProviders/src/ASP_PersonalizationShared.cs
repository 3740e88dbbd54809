/*
 * Concrete personalization record with no members beyond those of ASP_PersonalizationInfo. Its
 * index table starts and ends at 5, and both index accessors defer entirely to the base class.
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
    
	[UmlElement(Id="340c74df-490d-4138-b97c-3e7f51bc18e1")]
    public class ASP_PersonalizationShared : ASP_PersonalizationInfo, ILoopBack2, IObjectProvider, INotifyPropertyChanged
    {
     
					  
		  
		  
		  
					   
        
        
        
        	
		
		public ASP_PersonalizationShared(IEcoServiceProvider serviceProvider)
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
        
        protected ASP_PersonalizationShared(IContent content)
            : base(content)
        {
                        
        
        }
		
		
	
	    
	    /// <summary>
	    /// First member and member count are both 5, so this type adds no slots. The nested class
	    /// hides the base one of the same name.
	    /// </summary>
	    new public class Eco_LoopbackIndices
		{
		    public const int Eco_FirstMember = 5;		    
		    
		    
		    public const int Eco_MemberCount = 5;
		    
		    
		}
		
	    		
		
		/// <summary>
		/// No case is listed, so every index goes to the base, which throws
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
		
		/// <summary>
		/// Same as the setter: every index is passed to the base getter, which throws.
		/// </summary>
		public override object get_MemberByIndex(int index)
		{

			switch (index)
			{
				
				   
				default:
				    return base.get_MemberByIndex(index);
			} 
		}
		
	}
}
