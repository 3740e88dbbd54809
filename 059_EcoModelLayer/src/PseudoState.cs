using System;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.ObjectStorage;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;
using Eco.Utils;
using System.CodeDom.Compiler;
using Eco.UmlRt;
using Eco.Handles;

namespace Eco.ModelLayer
{
	#region Class PseudoState
	[UmlElement(Id = "8d00aa10-643c-4f70-ab6a-8aba9ab5dc08"), Preserve]
	public class PseudoState : Vertex
	{
		#region Constructors
		[GeneratedCode("ECO", "7.0.0.0")]
        public PseudoState(IEcoServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		  try
		  {
		  }
		  catch (System.Exception)
    		  {
	            Deinitialize(serviceProvider);
	            throw;
    		  }
		}

		[GeneratedCode("ECO", "7.0.0.0")]
        public PseudoState(IContent content)
			: base(content)
		{
		}

		[GeneratedCode("ECO", "7.0.0.0")]
        public PseudoState()
		  : base()
    		{
        			eco_Content = new EcoOfflineValues();
	        }
		#endregion

		#region Members and EnumValues
		#region Structs
		public struct Eco_LoopbackIndices
		{
		  public const int Eco_FirstMember = 16;
		  public const int Eco_MemberCount = 16;		  
		}
		#endregion
		#endregion
		#region Reference Handling
		#endregion
		
		#region Remote Procedure Calls
		#endregion
		#region Members

		[GeneratedCode("ECO", "7.0.0.0")]
        public override void set_MemberByIndex(int index, object value)
		{
		  base.set_MemberByIndex(index, value);
		}
		
		[GeneratedCode("ECO", "7.0.0.0")]
        public override object get_MemberByIndex(int index)
		{
		  return base.get_MemberByIndex(index);
		}
		#endregion
	}
	#endregion class PseudoState
}
