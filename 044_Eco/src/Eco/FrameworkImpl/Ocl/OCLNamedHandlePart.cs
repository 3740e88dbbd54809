/*
 * Defines the OCL operations that can be called on a view model reference value, one
 * OclOperationBase subclass per operation, each registering its signature in Init and doing its
 * work in Evaluate. Init gives InternalInit the operation name, the parameter types with the view
 * model reference type first as the source, and either a fixed result type or a way to deduce one.
 * Evaluate reads the arguments by position from __Params.Values in the order Init declared them.
 * Only when the source element is non-null and holds a ViewModelReferenceType does it resolve
 * IViewModelReferenceService from the source's own service provider and delegate to it. The
 * service's answer becomes the operation result; for a missing or wrong source, a fallback result
 * is set instead.
 */
using System;

namespace Eco.FrameworkImpl.Ocl
{
	using System;
	using System.Collections;
	using Eco.ObjectRepresentation;
	using Eco.Services;
	using Eco.UmlRt;
	using Eco.Ocl;
	using Eco.Services;
	using Eco.Ocl.Support;

	using Eco.UmlRt;
	
	using System.Xml.Schema;
	

	#region Ocl Operation Implementations for TypeReference

	/// <summary>
	/// SoapCall forwards eight arguments after the source to the service and returns its string
	/// reply. It is the only operation here that converts its arguments with GetValue&lt;T&gt;; the
	/// others cast AsObject with as.
	/// </summary>
	[EcoOclOperationResourcedHelp(@"SoapCall(targeturl,action,actionnamespace, user, pwd, nestingWithParams,passwordDigest,SOAPAction)
Calls Soap actionnamespace:action on targeturl - with params found in nesting - user and pwd are needed if the Soap service require them. 
PasswordDigest - if pwd is sent as clear text or if nonce createtime and hash is used
SOAPAction - the SOAPAction header attribute value ")]
	public class Ocl_OnViewModelReference_SoapCall : OclOperationBase
	{
		protected override void Init()
		{
			// The type array and NameOfParameters line up by position. Index 0 is the source,
			// whose name is empty, and indexes 1 to 8 run from targeturl to soapAction. Index 7,
			// passwordDigest, is the only Boolean, so adding or moving a parameter means changing
			// both arrays in step.
			InternalInit("SoapCall", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType, this.Support.StringType, this.Support.StringType, this.Support.StringType, this.Support.StringType, this.Support.StringType, this.Support.StringType,this.Support.BooleanType,this.Support.StringType
				},
				this.Support.StringType);
			this.NameOfParameters = new string[] {"", "targeturl", "action", "actionNamespace", "user","pwd","nestingwithparams","passwordDigest","soapAction"};
			// Declares that evaluating the operation leaves the source value unchanged; every
			// operation in this file sets this.
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			// Each index of Values matches a position in the type array from Init, so index 0 is
			// always the view model reference source.
			IElement sourcevalue = __Params.Values[0].Element;
			IElement parm_1_targeturl = __Params.Values[1].Element;
			IElement parm_2_action = __Params.Values[2].Element;
			IElement parm_3_actionNamespace = __Params.Values[3].Element;
			IElement parm_4_user = __Params.Values[4].Element;
			IElement parm_5_pwd = __Params.Values[5].Element;
			IElement parm_6_nestingwithparams = __Params.Values[6].Element;
			IElement parm_7_passwordDigest = __Params.Values[7].Element;
			IElement parm_8_soapAction = __Params.Values[8].Element;
			
			// The string result variable is created before the source check, so an invalid source
			// still yields a string-typed result, though this code assigns it nothing.
			IElement result = this.Support.CreateNewVariable(this.Support.StringType);
			// Anything other than a non-null element holding a ViewModelReferenceType skips the
			// service call entirely.
			if(sourcevalue!=null && sourcevalue.AsObject is ViewModelReferenceType)
			{
				// The service is fetched through the source element's ServiceProvider rather than
				// this.Support, so it comes from the provider tied to the source value. The
				// Boolean passwordDigest is read with GetValue<System.Boolean>; every other
				// argument is read as a string.
				System.String res=EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).SoapCall((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject, parm_1_targeturl.GetValue<System.String>(), parm_2_action.GetValue<System.String>(), parm_3_actionNamespace.GetValue<System.String>(), parm_4_user.GetValue<System.String>(), parm_5_pwd.GetValue<System.String>(), parm_6_nestingwithparams.GetValue<System.String>(), parm_7_passwordDigest.GetValue<System.Boolean>(), parm_8_soapAction.GetValue<System.String>());
				result.AsObject=res;
			}
			// This line is reached on both paths, so the caller always receives a result element.
			__Params.Result.SetReferenceElement(result);
		}
	}
	
	/// <summary>
	/// Forwards the target URL, user and password, in that order, to the service and returns its
	/// status string.
	/// </summary>
	[EcoOclOperationResourcedHelp("RemoteTurnkeyConnectGetSessionKey(urlToTurnkey,user,pwd):status")]
	public class Ocl_OnViewModelReference_RemoteTurnkeyConnectGetSessionKey : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("RemoteTurnkeyConnectGetSessionKey", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType, this.Support.StringType, this.Support.StringType, this.Support.StringType
				},
				this.Support.StringType);
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			IElement result = this.Support.CreateNewVariable(this.Support.StringType);
			if(sourcevalue!=null && sourcevalue.AsObject is ViewModelReferenceType)
			{
				// Casting with as yields null for a non-string element, so a wrongly typed
				// argument reaches the service as null rather than raising a cast error. The later
				// operations read their arguments the same way.
				string targetrul = __Params.Values[1].Element.AsObject as string;
				string user = __Params.Values[2].Element.AsObject as string;
				string pwd = __Params.Values[3].Element.AsObject as string;

				System.String resString=EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).RemoteTurnkeyConnectGetSessionKey((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject,targetrul,user,pwd);
				result.AsObject=resString;
			}
			__Params.Result.SetReferenceElement(result);
		}
	}

	/// <summary>
	/// Forwards sessionid, vmclassid and the action text unchanged. How the action string is
	/// interpreted is left entirely to the service.
	/// </summary>
	[EcoOclOperationResourcedHelp("RemoteTurnkeyExecuteAction(sessionid,vmclassid,action)  , note that 'GLOBAL.Save' will do Save action of remote ")]
	public class Ocl_OnViewModelReference_RemoteTurnkeyExecuteAction : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("RemoteTurnkeyExecuteAction", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType, this.Support.StringType, this.Support.StringType, this.Support.StringType
				},
				this.Support.StringType);
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			IElement result = this.Support.CreateNewVariable(this.Support.StringType);
			if(sourcevalue!=null && sourcevalue.AsObject is ViewModelReferenceType)
			{
				string sessionid = __Params.Values[1].Element.AsObject as string;
				string vmclassid = __Params.Values[2].Element.AsObject as string;
				string action = __Params.Values[3].Element.AsObject as string;

				// The service's string answer is stored as it comes back. A null reply leaves the
				// result variable holding null.
				System.String resString=EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).RemoteTurnkeyExecuteAction((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject,sessionid,vmclassid,action);
				result.AsObject=resString;
			}
			__Params.Result.SetReferenceElement(result);
		}
	}


	/// <summary>
	/// Reads a string column value through the service, identified by session, view model class id
	/// and column name.
	/// </summary>
	[EcoOclOperationResourcedHelp("RemoteTurnkeyGetStringValue(sessionid,vmclassid,column):result")]
	public class Ocl_OnViewModelReference_RemoteTurnkeyGetStringValue : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("RemoteTurnkeyGetStringValue", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType, this.Support.StringType, this.Support.StringType, this.Support.StringType
				},
				this.Support.StringType);
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			IElement result = this.Support.CreateNewVariable(this.Support.StringType);
			if (sourcevalue != null && sourcevalue.AsObject is ViewModelReferenceType)
			{
				string sessionid = __Params.Values[1].Element.AsObject as string;
				string vmclassid = __Params.Values[2].Element.AsObject as string;
				string column = __Params.Values[3].Element.AsObject as string;

				System.String resString=EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).RemoteTurnkeyGetStringValue((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject,sessionid,vmclassid,column);
				result.AsObject=resString;
			}
			__Params.Result.SetReferenceElement(result);
		}
	}


	/// <summary>
	/// Both the declared return type and the variable created in Evaluate use BlobType. This is
	/// needed because the byte[] returned by the service is stored directly into that variable.
	/// </summary>
	[EcoOclOperationResourcedHelp("RemoteTurnkeyGetByteArray(sessionid,vmclassid,column):result")]
	public class Ocl_OnViewModelReference_RemoteTurnkeyGetByteArray : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("RemoteTurnkeyGetByteArray", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType, this.Support.StringType, this.Support.StringType, this.Support.StringType
				},
				this.Support.BlobType);
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			IElement result = this.Support.CreateNewVariable(this.Support.BlobType);
			if (sourcevalue != null && sourcevalue.AsObject is ViewModelReferenceType)
			{
				string sessionid = __Params.Values[1].Element.AsObject as string;
				string vmclassid = __Params.Values[2].Element.AsObject as string;
				string column = __Params.Values[3].Element.AsObject as string;

				// The byte[] from the service goes into the blob variable as is.
				System.Byte[] resByte= EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).RemoteTurnkeyGetByteArray((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject,sessionid,vmclassid,column);
				result.AsObject=resByte;
			}
			__Params.Result.SetReferenceElement(result);
		}
	}

	/// <summary>
	/// Takes a fourth string argument, the value to write, and returns the service's status string
	/// rather than the value written.
	/// </summary>
	[EcoOclOperationResourcedHelp("RemoteTurnkeySetStringValue(sessionid,vmclassid,column,valuetoset):status")]
	public class Ocl_OnViewModelReference_RemoteTurnkeySetStringValue : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("RemoteTurnkeySetStringValue", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType, this.Support.StringType, this.Support.StringType, this.Support.StringType, this.Support.StringType
				},
				this.Support.StringType);
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			IElement result = this.Support.CreateNewVariable(this.Support.StringType);
			if (sourcevalue != null && sourcevalue.AsObject is ViewModelReferenceType)
			{
				string sessionid = __Params.Values[1].Element.AsObject as string;
				string vmclassid = __Params.Values[2].Element.AsObject as string;
				string column = __Params.Values[3].Element.AsObject as string;
				// The value to set is read from index 4, the last position registered in Init.
				string value = __Params.Values[4].Element.AsObject as string;

				System.String resString=EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).RemoteTurnkeySetStringValue((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject,sessionid,vmclassid,column,value);
				result.AsObject=resString;
			}
			__Params.Result.SetReferenceElement(result);
		}
	}


	/// <summary>
	/// Same shape as RemoteTurnkeySetStringValue, except that the last parameter is declared as
	/// BlobType and read as byte[].
	/// </summary>
	[EcoOclOperationResourcedHelp("RemoteTurnkeySetByteArray(sessionid,vmclassid,column,blobvaluetoset):status")]
	public class Ocl_OnViewModelReference_RemoteTurnkeySetByteArray : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("RemoteTurnkeySetByteArray", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType, this.Support.StringType, this.Support.StringType, this.Support.StringType, this.Support.BlobType
				},
				this.Support.StringType);
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			IElement result = this.Support.CreateNewVariable(this.Support.StringType);
			if (sourcevalue != null && sourcevalue.AsObject is ViewModelReferenceType)
			{
				string sessionid = __Params.Values[1].Element.AsObject as string;
				string vmclassid = __Params.Values[2].Element.AsObject as string;
				string column = __Params.Values[3].Element.AsObject as string;
				// A blob element whose AsObject is not a byte[] becomes null here and is passed on
				// as null.
				byte[] value = __Params.Values[4].Element.AsObject as byte[];

				System.String resString=EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).RemoteTurnkeySetByteArray((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject,sessionid,vmclassid,column,value);
				result.AsObject=resString;
			}
			__Params.Result.SetReferenceElement(result);
		}
	}

	/// <summary>
	/// Needs only the session id after the source. The trailing comma in the type array is allowed
	/// by C# and adds no element, so the signature has two parameters.
	/// </summary>
	[EcoOclOperationResourcedHelp("RemoteTurnkeyCloseSession(sessionid):status")]
	public class Ocl_OnViewModelReference_RemoteTurnkeyCloseSession : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("RemoteTurnkeyCloseSession", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType, this.Support.StringType, 
				},
				this.Support.StringType);
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			IElement result = this.Support.CreateNewVariable(this.Support.StringType);
			if (sourcevalue != null && sourcevalue.AsObject is ViewModelReferenceType)
			{
				string sessionid = __Params.Values[1].Element.AsObject as string;

				System.String resString=EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).RemoteTurnkeyCloseSession((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject,sessionid);
				result.AsObject=resString;
			}
			__Params.Result.SetReferenceElement(result);
		}
	}


	/// <summary>
	/// Takes the name of the view model column that defines the grid and returns the service's
	/// tab-separated text for it.
	/// </summary>
	[EcoOclOperationResourcedHelp("GetGridAsTabSepData(theVMColumnThatDefinesGrid):string ")]
	public class Ocl_OnViewModelReference_GetGridAsTabSepData : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("GetGridAsTabSepData", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType, this.Support.StringType
				},
				this.Support.StringType);
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			IElement result = this.Support.CreateNewVariable(this.Support.StringType);
			if (sourcevalue != null && sourcevalue.AsObject is ViewModelReferenceType)
			{
				string columnName = __Params.Values[1].Element.AsObject as string;

				System.String resString=EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).GetGridAsTabSepData((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject,columnName);
				result.AsObject=resString;
			}
			__Params.Result.SetReferenceElement(result);
		}
	}

	/// <summary>
	/// The second argument is the view model name and the third an object used as the root for the
	/// expansion. NameOfParameters labels them viewmodel and rootobject.
	/// </summary>
	[EcoOclOperationResourcedHelp("ViewModelAsXml(viewModelName,objectroot)  expands viewmodel as xml")]
	public class Ocl_OnViewModelReference_ViewModelAsXml : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("ViewModelAsXml", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType, this.Support.StringType,this.Support.ObjectType
				},
				this.Support.StringType);
			this.NameOfParameters = new string[] {"", "viewmodel","rootobject"};
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			IElement result=this.Support.CreateNewVariable(this.Support.StringType);
			if(sourcevalue!=null && sourcevalue.AsObject is ViewModelReferenceType)
			{
		    	string viewmodelName = __Params.Values[1].Element.AsObject as string;
		    	// The root object is taken by casting the element itself to IObject, not its
		    	// AsObject value. A non-object element therefore arrives at the service as null.
		    	IObject rootObject = __Params.Values[2].Element as IObject;
		    	
		    	string resultString=EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).
		    	        ViewModelAsXml((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject,viewmodelName,rootObject);
				
				result.AsObject = resultString;
			}		
			__Params.Result.SetReferenceElement(result);
		}
	}
	
	/// <summary>
	/// The source only gates the call; the XSLT text and the XML text are passed to the service,
	/// and its output string becomes the result.
	/// </summary>
	[EcoOclOperationResourcedHelp("XsltTransformXml(xsltstring,xmlstring)  transforms xml")]
	public class Ocl_OnViewModelReference_XsltTransformXml : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("XsltTransformXml", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType, this.Support.StringType,this.Support.StringType
				},
				this.Support.StringType);
			this.NameOfParameters = new string[] {"", "xslt","xml"};
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			IElement result=Support.CreateNewVariable(this.Support.StringType);
			if(sourcevalue!=null && sourcevalue.AsObject is ViewModelReferenceType)
			{
		    	string xslt = __Params.Values[1].Element.AsObject as string;
		    	string xml = __Params.Values[2].Element.AsObject as string;
		    	
		    	string resString=EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).XsltTransformXml((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject,xslt,xml);
				result.AsObject=resString;
			}		
			__Params.Result.SetReferenceElement(result);
		}
	}
	
	/// <summary>
	/// The OCL name registered in Init is XmlValidateWithSchemas, plural, while the class name is
	/// singular. The registered name is the one used in expressions.
	/// </summary>
	[EcoOclOperationResourcedHelp("XmlValidateWithSchemas(xmlstring,collection(strings with urls to schemas))  Validates xml according to schemas - returns list of violations")]
	public class Ocl_OnViewModelReference_XmlValidateWithSchema : OclOperationBase
	{
		protected override void Init()
		{
			// Both the list-of-URLs argument and the result are declared as StringListType.
			InternalInit("XmlValidateWithSchemas", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType, this.Support.StringType,this.Support.StringListType
				},
				this.Support.StringListType);
			this.NameOfParameters = new string[] {"", "xml","listofschemaurls"};
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			IElement result=Support.CreateNewVariable(this.Support.StringListType);
			if(sourcevalue!=null && sourcevalue.AsObject is ViewModelReferenceType)
			{
		    	string xml = __Params.Values[1].Element.AsObject as string;
		    	// The URL list is accepted only if its AsObject is an IEnumerable<String>;
		    	// otherwise the service receives null.
		    	System.Collections.Generic.IEnumerable<String> urls = __Params.Values[2].Element.AsObject as System.Collections.Generic.IEnumerable<String>;
		    	
				// The List<string> from the service is stored directly as the result value.
				System.Collections.Generic.List<string> resStringList=EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).XmlValidateWithSchemas((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject, xml , urls);
				result.AsObject=resStringList;
			}		
			__Params.Result.SetReferenceElement(result);
		}
	}

	/// <summary>
	/// Returns the view's root object itself rather than wrapping it in a new variable.
	/// </summary>
	[EcoOclOperationResourcedHelp("Return RootObject of view - this is readonly")]
	public class Ocl_OnViewModelReference_RootObject : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("RootObject", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType},
				OclResultTypeDeduceMethod.ViaOverloadedDeducer);
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			if(sourcevalue!=null && sourcevalue.AsObject is ViewModelReferenceType)
			{
				// The object from GetRootObject is set directly as the result element.
				IObject rootObject=EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).GetRootObject((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject);
				__Params.Result.SetReferenceElement(rootObject);
			}else
				__Params.Result.SetReferenceElement(this.Support.VariableFactory.NullReference);
		}
		/// <summary>
		/// Uses the OCL type of the first entry in AllClasses as the static return type. For
		/// example, if AllClasses lists A then B, the expression is typed as A whatever class the
		/// actual root has. When there is no type system or it has no classes, this returns null.
		/// </summary>
		public override IOclType CalculateReturnType(IOclOperationParameters __Params)
		{
			IEcoTypeSystem typeSystem=EcoServiceHelper.GetEcoService<Eco.Services.ITypeSystemService>(this.Support.ServiceProvider).TypeSystem;
			if(typeSystem!=null && typeSystem.AllClasses.Count > 0 )
				return this.Support.GetOclTypeFor(typeSystem.AllClasses[0]);
			return null;
		}
	}

	/// <summary>
	/// Takes a file name and blob data and returns the Boolean answer from the service's
	/// SaveToFile.
	/// </summary>
	[EcoOclOperationResourcedHelp("SaveToFile(filename,data)  save to a file on the machine that execute this")]
	public class Ocl_OnViewModelReference_SaveToFile : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("SaveToFile", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType, this.Support.StringType, this.Support.BlobType
				},
				this.Support.BooleanType);
			this.NameOfParameters = new string[] {"", "filename", "data"};
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			IElement result=this.Support.CreateNewVariable(this.Support.BooleanType);
			if(sourcevalue!=null && sourcevalue.AsObject is ViewModelReferenceType)
			{
				string filename = __Params.Values[1].Element.AsObject as string;
				IElement byteArrayElement = __Params.Values[2].Element;
				// The data element is cast to byte[] at the call, so a non-byte-array value is
				// passed as null.
				bool repl=EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).SaveToFile((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject,filename, byteArrayElement.AsObject as byte[]);
				result.AsObject = repl;
			}
			__Params.Result.SetReferenceElement(result);
		}
	}

	
		
	/// <summary>
	/// The result type is SameAsSource and Evaluate hands back the source element itself. The
	/// service call is the whole effect, and the result can be used in further calls on the same
	/// reference.
	/// </summary>
	[EcoOclOperationResourcedHelp("Search will trigger search functionality using SearchExpressions in your ViewModel and populate vSeekerResult")]
	public class Ocl_OnViewModelReference_Search : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("Search", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType
				},
				OclResultTypeDeduceMethod.SameAsSource);
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			if(sourcevalue!=null && sourcevalue.AsObject is ViewModelReferenceType)
			{
				EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).Search((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject);
			}
			// The source is returned even when it was null or not a view model reference, in which
			// case nothing was searched.
			__Params.Result.SetReferenceElement(sourcevalue);
		}
	}

	/// <summary>
	/// Has the same shape as Search but calls the service's ReQuery. It also returns the source
	/// unchanged.
	/// </summary>
	[EcoOclOperationResourcedHelp("ReQuery will search again (without moving to the next expression) in your ViewModel and populate vSeekerResult")]
	public class Ocl_OnViewModelReference_ReQuery : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("ReQuery", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType
				},
				OclResultTypeDeduceMethod.SameAsSource);
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			if(sourcevalue!=null && sourcevalue.AsObject is ViewModelReferenceType)
			{
				EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).ReQuery((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject);
			}
			__Params.Result.SetReferenceElement(sourcevalue);
		}
	}

	/// <summary>
	/// Takes no arguments beyond the source. The service's ImportTabSepData does all the work, and
	/// the source is returned afterwards.
	/// </summary>
	[EcoOclOperationResourcedHelp(@"ImportTabSepData will trigger import functionality using SearchExpressions in your ViewModel, use TabSeperated data, first column is key, if key not found by search CreatNew action will be executed if available, use readonly expression to control what columns to write")]
	public class Ocl_OnViewModelReference_ImportTabSepData : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("ImportTabSepData", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType
				},
				OclResultTypeDeduceMethod.SameAsSource);
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			if(sourcevalue!=null && sourcevalue.AsObject is ViewModelReferenceType)
			{
				EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).ImportTabSepData((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject);
			}
			__Params.Result.SetReferenceElement(sourcevalue);
		}
	}

	/// <summary>
	/// Yields a Boolean from the service's IsDirty check on the view model reference.
	/// </summary>
	[EcoOclOperationResourcedHelp("True if any objects touched(changed, dirty) in the current scope")]
	public class Ocl_OnViewModelReference_IsDirty : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("IsDirty", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType
				},
				this.Support.BooleanType);
			this.ModifiesSource = false;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			// Starts as false, so a missing or wrong source answers false instead of leaving the
			// result unset.
			bool result = false;
			if(sourcevalue!=null && sourcevalue.AsObject is ViewModelReferenceType)
			{
				// IsDirty and GetDirtyList are the only operations here that pass
				// __Params.SubscriberBlock on to the service.
				result=EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).IsDirty((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject, __Params.SubscriberBlock );
			}
			// MakeNewBoolean writes the value straight into __Params.Result instead of going
			// through CreateNewVariable and SetReferenceElement.
			this.Support.MakeNewBoolean(__Params.Result,result);
		}
	}

	/// <summary>
	/// The registered OCL name is DirtyList, not the class name GetDirtyList.
	/// </summary>
	[EcoOclOperationResourcedHelp("The list of objects touched(changed, dirty) in the current scope")]
	public class Ocl_OnViewModelReference_GetDirtyList : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("DirtyList", 
				new IOclType[] { 
					this.Support.ViewModelReferenceType
				},
				OclResultTypeDeduceMethod.ViaOverloadedDeducer);
			this.ModifiesSource = false;
		}
		/// <summary>
		/// Types the result as the collection type of the first class in AllClasses, or null when
		/// there is no type system or no class. This mirrors RootObject's deduction, using a
		/// collection instead of a single object.
		/// </summary>
		public override IOclType CalculateReturnType(IOclOperationParameters oclParameters)
		{
			IEcoTypeSystem typeSystem=EcoServiceHelper.GetEcoService<Eco.Services.ITypeSystemService>(this.Support.ServiceProvider).TypeSystem;
			if(typeSystem!=null && typeSystem.AllClasses.Count > 0 )
				return this.Support.GetOclTypeFor(typeSystem.AllClasses[0].CollectionType);
			return null;
		}
		public override void Evaluate(IOclOperationParameters __Params)
		{
			IElement sourcevalue = __Params.Values[0].Element;
			// Builds an empty typed list of the first class as the fallback result. This list is
			// returned when the source is invalid or the service gives nothing back.
			IObjectList result=EcoServiceHelper.GetEcoService<Eco.Services.IVariableFactoryService>(this.Support.ServiceProvider).
				CreateTypedObjectList(EcoServiceHelper.GetEcoService<Eco.Services.ITypeSystemService>(this.Support.ServiceProvider).
				                      TypeSystem.AllClasses[0],false);
			
			if(sourcevalue!=null && sourcevalue.AsObject is ViewModelReferenceType)
			{
				var rr=EcoServiceHelper.GetEcoService<Eco.Services.IViewModelReferenceService>(sourcevalue.ServiceProvider).GetDirtyList((Eco.UmlRt.ViewModelReferenceType)sourcevalue.AsObject, __Params.SubscriberBlock );
				// A null answer from the service keeps the empty fallback list, so the result is
				// never a null list.
				if(rr!=null)
					result=rr;
			}
			__Params.Result.SetReferenceElement(result);
		}
	}
	#endregion

}
