/*
 * Holds an integer profile property value in member slot 2, after the Name and Profile slots of
 * ASP_ProfilePropValue. The Value property casts whatever the content object returns for slot 2 to
 * int. GetValue boxes that integer for callers that work with the abstract base.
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
    
	[UmlElement(Id="184c8845-deec-4f11-bb33-04ba0a6f6825")]
    public class ASP_IntPropValue : ASP_ProfilePropValue, ILoopBack2, IObjectProvider, INotifyPropertyChanged
    {
     
					  
		  
		  
		  
					   
        
        
        
        	
		
		public ASP_IntPropValue(IEcoServiceProvider serviceProvider)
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
        
        protected ASP_IntPropValue(IContent content)
            : base(content)
        {
                        
        
        }
		
		
	
	    
	    /// <summary>
	    /// Slot 2 is the only member added here, giving a total member count of 3.
	    /// </summary>
	    new public class Eco_LoopbackIndices
		{
		    public const int Eco_FirstMember = 2;		    
		    
		    public const int Value = 2;
		    public const int Eco_MemberCount = 3;
		    
		    
		}
		
	    		
		
		/// <summary>
		/// Nothing is handled at this level. Each index passes to the base class, which throws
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
	
	   
			[UmlElement(Id="7c4d4a66-dadc-4b5d-89e6-fe1aba0da025", Index=2)]
            public int Value
            {
                get
                {
                    // This is an unboxing cast, so slot 2 must hold an int. A null or another type
                    // there throws.
                    return (int)eco_Content.get_MemberByIndex(2);                                   
                }
                set
                {
                    eco_Content.set_MemberByIndex(2, value);    
                }                     
            }
      
				 
        
		    
			[UmlElement(Id="34c4a134-c600-41a4-b059-133082ca2916")]
			public override object GetValue()
			{
			    // Boxes the integer, so callers of the base GetValue receive an object holding an
			    // int.
			    return Value;
			}
		
	}
}
