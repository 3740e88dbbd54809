/*
 * Stores a profile property value as a byte array in member slot 3. Slot 2 holds a flag saying
 * whether those bytes are a BinaryFormatter image of some other object. SetValue stores byte
 * arrays as given and serializes anything else. GetValue reverses this, deserializing only when
 * the flag is set. Both properties read and write through the content object inherited from
 * ASP_ProfilePropValue, which keeps slots 0 and 1.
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
    
	[UmlElement(Id="482bbe45-4e79-4210-ab69-b47630a1ea97")]
    public class ASP_BlobPropValue : ASP_ProfilePropValue, ILoopBack2, IObjectProvider, INotifyPropertyChanged
    {
     
					  
		  
		  
		  
					   
        
        
        
        	
		
		public ASP_BlobPropValue(IEcoServiceProvider serviceProvider)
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
        
        protected ASP_BlobPropValue(IContent content)
            : base(content)
        {
                        
        
        }
		
		
	
	    
	    /// <summary>
	    /// Indices continue after the base class's Name (0) and Profile (1), so this type owns
	    /// slots 2 and 3 and reports a count of 4. The 'new' modifier hides the base's nested class
	    /// of the same name.
	    /// </summary>
	    new public class Eco_LoopbackIndices
		{
		    public const int Eco_FirstMember = 2;		    
		    
		    public const int IsSerialized = 2;
		     public const int Value = 3;
		    public const int Eco_MemberCount = 4;
		    
		    
		}
		
	    		
		
		/// <summary>
		/// No index is handled here, so every index goes to the base, which throws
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
	
	   
			[UmlElement(Id="6b4b1a53-7c2c-4900-9024-05b491c887a7", Index=2)]
            public bool IsSerialized
            {
                get
                {
                    return (bool)eco_Content.get_MemberByIndex(2);                                   
                }
                set
                {
                    eco_Content.set_MemberByIndex(2, value);    
                }                     
            }
      
	   
			/// <summary>
			/// Tagged for delayed fetch in the model. The blob is still read through the same slot
			/// accessor as the flag.
			/// </summary>
			[UmlTaggedValue("Eco.DelayedFetch", "True")]
			[UmlElement(Id="de1f84d8-388b-4b81-860e-2978bdc097ea", Index=3)]
            public byte[] Value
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
      
				 
        
		    
			[UmlElement(Id="43889cb6-5b6a-4da1-8514-c98e9de2cced")]
			public override object GetValue()
			{
			    // The flag decides the decoding. When true, the stored bytes are given to a new
			    // BinaryFormatter and the rebuilt object is returned. When false, the byte array
			    // itself is returned.
			    if (IsSerialized)
			    {
			        System.IO.MemoryStream ms = new System.IO.MemoryStream(Value);
			        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			        return bf.Deserialize(ms);
			    }
			    else
			        return Value;
			}
		
			[UmlElement(Id="f444f4b5-e45c-4390-ae3f-d9db333a32a0")]
			public void SetValue(object value)
			{
			    // A byte[] is stored untouched with the flag cleared, so GetValue gives back the
			    // same bytes. For example, SetValue(new byte[]{1,2}) leaves Value with length 2
			    // and IsSerialized false.
			    if (value is byte[])
			    {
			        Value = (byte[])value;
			        IsSerialized = false;
			    }
			    else
			    {
			        // Serialize value
			        System.IO.MemoryStream ms = new System.IO.MemoryStream();
			        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			        // Any other object, such as an int or a string, is written as a
			        // BinaryFormatter image. The object's type must be serializable or Serialize
			        // throws.
			        bf.Serialize(ms, value);
			        // Value is written before the flag, and each is a separate member set on the
			        // content object.
			        Value = ms.ToArray();
			        IsSerialized = true;
			    }
			}
		
	}
}
