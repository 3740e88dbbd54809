/*
 * Maps model-defined methods of the SysUser, SysSingleton and SysCert classes to C#
 * implementations, matching first the classifier name and then the method name. Each matched
 * branch reads its arguments by parameter name from the variable list and calls a hashing, token,
 * compression, encoding or certificate routine. It wraps the outcome as a constant through the
 * variable factory service of the object's service provider and returns true. Password work goes
 * to ImplementationOfPasswordHashing, and token and certificate work goes to SysUserManager. A
 * false return with a null result tells the caller that no branch here handles the call.
 */
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
using NorviRen.ASPNETIdentity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.AspNetCore.Http.Extensions;
using System.IO.Compression;

namespace NorviRen.ASPNETIdentity
{
	public class PatternBasedMethodsPrio2
	{
		/// <summary>
		/// Returns true whenever a branch matched, even when that branch leaves result null. No
		/// branch reads es, and httpClient is passed on only for the Office365 token refresh.
		/// </summary>
		public static bool CheckAndHandleSupportedImports(Eco.Handles.EcoSpace es, System.Net.Http.HttpClient httpClient, Eco.UmlRt.IClassifier classifier, Eco.ObjectRepresentation.IObject theobject, Eco.UmlRt.IMethod method, Eco.ObjectRepresentation.IModifiableVariableList variableList, out Eco.ObjectRepresentation.IElement result)
		{
			// Set up front because an out parameter must be assigned on every path, including the
			// false return at the end.
			result = null;
			// Names are compared exactly and case-sensitively. A classifier or method renamed in
			// the model stops matching and falls through to false.
			if (classifier.Name == "SysUser")
			{
                if (method.Name == "HashPassword")
                {
                    // The indexer looks the argument up by the parameter name declared on the
                    // model method, so these strings must match those names.
                    var pwd = variableList["pwd"].Element.GetValue<string>();
                    var ret = NorviRen.ASPNETIdentity.ImplementationOfPasswordHashing.HashPassword(theobject, pwd);
                    // CreateConstant wraps the plain .NET value so it can be handed back as an
                    // element.
                    result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(ret);
                    return true;
                }
                if (method.Name == "VerifyHashedPassword")
                {
                    var hash = variableList["hash"].Element.GetValue<string>();
                    var pwd = variableList["pwd"].Element.GetValue<string>();
                    var ret = NorviRen.ASPNETIdentity.ImplementationOfPasswordHashing.VerifyHashedPassword(theobject,hash,pwd);
                    result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(ret);
                    return true;
                }
                // No arguments are read from the variable list; the object itself is passed along
                // with the shared HttpClient.
                if (method.Name == "Office365RefreshAccessToken")
                {
                    result = EcoServiceHelper
                        .GetVariableFactoryService(theobject.ServiceProvider)
                        .CreateConstant(SysUserManager.Office365RefreshAccessToken(httpClient, theobject));
                    return true;
                }
            }
			// These utility branches never read the object's own properties; theobject only
			// supplies the service provider.
			if (classifier.Name == "SysSingleton")
			{
				if (method.Name == "SHA512ComputeHash")
				{
                    var bytes = variableList["bytes"].Element.GetValue<byte[]>();
					// A new hash instance is created per call and disposed once the constant has
					// been built.
					var sha512 = SHA512.Create();
                    var ret = sha512.ComputeHash(bytes);
                    result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(ret);
                    sha512.Dispose();
                    return true;
                }
                if (method.Name == "SHA256ComputeHash")
                {
                    var bytes = variableList["bytes"].Element.GetValue<byte[]>();
                    var sha256 = SHA256.Create();
                    var ret = sha256.ComputeHash(bytes);
                    result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(ret);
                    sha256.Dispose();
                    return true;
                }
                // Renders bytes as uppercase hex pairs joined by hyphens, e.g. {0x1A, 0xFF, 0x00}
                // gives "1A-FF-00". Applied to the hash results above, this gives a readable
                // digest.
                if (method.Name == "BitConverterToString")
                {
                    var bytes = variableList["bytes"].Element.GetValue<byte[]>();
                    var ret = BitConverter.ToString(bytes);
                    result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(ret);
                    return true;
                }
                // Both method names share one branch; the suffix only decides which key argument
                // is read and which flag is passed on.
                if (method.Name == "GenerateTokenJWT" || method.Name == "GenerateTokenJWTWithSysCert")
                {
                    var theUserIdInClaim = variableList["theUserIdInClaim"].Element.GetValue<string>();
                    var theIssuer = variableList["theIssuer"].Element.GetValue<string>();
                    var theAudience = variableList["theAudience"].Element.GetValue<string>();
                    var theExpDateTime = variableList["theExpDateTime"].Element.GetValue<DateTime>();

                    var hasSysCert = method.Name == "GenerateTokenJWTWithSysCert";
                    // The SysCert variant reads theKId and the other reads theSecret. The model
                    // method must declare the argument its name implies, since the other one is
                    // never read.
                    var theSysCert = hasSysCert ? variableList["theKId"].Element.GetValue<string>() : variableList["theSecret"].Element.GetValue<string>();

                    result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(SysUserManager.GenerateTokenJWT
                        (theobject.ServiceProvider , theUserIdInClaim, theIssuer, theAudience, theExpDateTime, theSysCert, hasSysCert));
                    return true;
                }
                // Uses the same argument layout and key selection as the JWT branch, passed to the
                // SAML2 generator.
                if (method.Name == "GenerateTokenSAML2" || method.Name == "GenerateTokenSAML2WithSysCert")
                {
                    var theUserIdInClaim = variableList["theUserIdInClaim"].Element.GetValue<string>();
                    var theIssuer = variableList["theIssuer"].Element.GetValue<string>();
                    var theAudience = variableList["theAudience"].Element.GetValue<string>();
                    var theExpDateTime = variableList["theExpDateTime"].Element.GetValue<DateTime>();

                    var hasSysCert = method.Name == "GenerateTokenSAML2WithSysCert";
                    var theSysCert = hasSysCert ? variableList["theKId"].Element.GetValue<string>() : variableList["theSecret"].Element.GetValue<string>();

                    result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(SysUserManager.GenerateTokenSAML2
                        (theobject.ServiceProvider , theUserIdInClaim, theIssuer, theAudience, theExpDateTime, theSysCert, hasSysCert));
                    return true;
                }
                if (method.Name == "VerifySAML2")
                {
                    var theToken = variableList["theToken"].Element.GetValue<string>();
                    var theKId = variableList["theKId"].Element.GetValue<string>();
                    // If verification fails, result stays null while the method still returns
                    // true, so callers see a handled call with no value. The possibly updated
                    // theKId and the claims principal are not used here.
                    if (SysUserManager.VerifySAML2(theobject.ServiceProvider, theToken, ref theKId, out var theUserIdInClaim, out var theClaimsPrincipal))
                    {
                        result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(theUserIdInClaim);
                    }
                    return true;
                }
                if (method.Name == "VerifyJWT")
                {
                    var theToken = variableList["theToken"].Element.GetValue<string>();
                    // Only the user id is handed back; the key id output is discarded, and a
                    // failed check again leaves result null.
                    if (SysUserManager.VerifyJWT(theobject.ServiceProvider, theToken, out var theUserIdInClaim, out var theKId))
                    {
                        result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(theUserIdInClaim);
                    }
                    return true;
                }
                if (method.Name == "Deflate")
                {
                    var bytes = variableList["bytes"].Element.GetValue<byte[]>();
                    var inflate = variableList["inflate"].Element.GetValue<bool>();
                    using (var output = new MemoryStream())
                    {
                        // inflate true decompresses the input and false compresses it. Both
                        // directions use raw deflate data with no zlib or gzip header.
                        if (inflate)
                        {
                            using (var input = new MemoryStream(bytes))
                            {
                                using (var dstream = new DeflateStream(input, CompressionMode.Decompress))
                                {
                                    dstream.CopyTo(output);
                                    bytes = output.ToArray();
                                }
                            }
                        }
                        else
                        {
                            using (var dstream = new DeflateStream(output, CompressionMode.Compress))
                            {
                                dstream.Write(bytes, 0, bytes.Length);
                                // Closing flushes the final compressed block into output before
                                // ToArray; reading output earlier would give truncated data.
                                // ToArray still works even though this close also disposes the
                                // MemoryStream.
                                dstream.Close();
                                bytes = output.ToArray();
                            }
                        }

                        result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(bytes);
                    }
                    return true;
                }
                if (method.Name == "UrlEncode")
                {
                    var url = variableList["url"].Element.GetValue<string>();
                    var decode = variableList["decode"].Element.GetValue<bool>();
                    // HttpUtility.UrlEncode turns spaces into '+' and escapes reserved characters,
                    // e.g. "a b&c" becomes "a+b%26c"; UrlDecode reverses that.
                    if (decode)
                        url = System.Web.HttpUtility.UrlDecode(url);
                    else
                        url = System.Web.HttpUtility.UrlEncode(url);
                    result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(url);
                    return true;
                }
            }
            // Every branch here passes the certificate object itself on to SysUserManager together
            // with its service provider.
            if (classifier.Name == "SysCert")
            {
                if (method.Name == "GetAsCertString")
                {
                    var theCertAsString = SysUserManager.GetSysCertAsCertString(theobject.ServiceProvider, theobject);
                    result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(theCertAsString);
                    return true;
                }
                if (method.Name == "InitFromCertString")
                {
                    var theCertString = variableList["theCert"].Element.GetValue<string>();
                    SysUserManager.InitSysCertFromCertString(theobject.ServiceProvider, theobject, theCertString);
                    // Returning the same object lets a model expression chain further calls after
                    // initialisation; the same holds for GenerateRSAParams below.
                    result = theobject;
                    return true;
                }
                if (method.Name == "GenerateRSAParams")
                {
                    SysUserManager.GenerateRSAParams(theobject.ServiceProvider, theobject);
                    result = theobject;
                    return true;
                }
                if (method.Name == "RSADecrypt")
                {
                    var theData = variableList["theData"].Element.GetValue<byte[]>();
                    // The input variable is reused for the output bytes, which come back as a new
                    // constant.
                    theData = SysUserManager.RSADecrypt(theobject.ServiceProvider, theobject, theData);
                    result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(theData);
                    return true;
                }
                if (method.Name == "RSAEncrypt")
                {
                    var theData = variableList["theData"].Element.GetValue<byte[]>();
                    theData = SysUserManager.RSAEncrypt(theobject.ServiceProvider, theobject, theData);
                    result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(theData);
                    return true;
                }
            }
			// No classifier and method pair matched, so the caller has to resolve the method
			// elsewhere.
			return false;
		}
	}
}
