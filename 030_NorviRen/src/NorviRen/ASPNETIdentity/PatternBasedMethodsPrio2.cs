/*
 * Runs model method calls in C# by matching the classifier name and then the method name. Each
 * branch reads its arguments by name from variableList and calls a hashing, token, compression or
 * certificate helper. It wraps the return value as a constant element through the object's
 * variable factory service. Returning true means the call was handled and result holds its value.
 * Returning false means the pair is not one of these, so the caller must look elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eco.ObjectRepresentation;
using Microsoft.AspNet.Identity;
using Eco.UmlRt;
using Eco.Handles;
using Eco.Services;
using System.Security.Claims;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;

namespace NorviRen.ASPNETIdentity
{
    public class PatternBasedMethodsPrio2
    {
        /// <summary>
        /// On true, result is a wrapped constant, the object itself for SysCert calls that change
        /// the object, or null when JWT or SAML2 verification fails.
        /// </summary>
        public static bool CheckAndHandleSupportedImports(
            EcoSpace es,
            HttpClient httpClient,
            IClassifier classifier,
            IObject theobject,
            IMethod method,
            IModifiableVariableList variableList,
            out IElement result)
        {
            // An out parameter must be assigned before every return, including the false path at
            // the end.
            result = null;

            // Names are compared exactly and case-sensitively, so a renamed model class or method
            // no longer matches and the call falls through to false.
            if (classifier.Name == "SysUser")
            {
                if (method.Name == "HashPassword")
                {
                    // Indexer keys must equal the model's parameter names; here the argument must
                    // be named "pwd".
                    string pwd = variableList["pwd"].Element.GetValue<string>();
                    string hash= ImplementationOfPasswordHashing.HashPassword(theobject, pwd);
                    result = theobject.ServiceProvider.GetVariableFactoryService().CreateConstant(hash);
                    return true;
                }
                else if (method.Name == "VerifyHashedPassword")
                {
                    string hash = variableList["hash"].Element.GetValue<string>();
                    string pwd = variableList["pwd"].Element.GetValue<string>();
                    // pvr is the PasswordVerificationResult cast to int: 0 for Failed, 1 for
                    // Success, 2 for SuccessRehashNeeded.
                    int pvr = ImplementationOfPasswordHashing.VerifyHashedPassword(theobject, hash, pwd);
                    result = theobject.ServiceProvider.GetVariableFactoryService().CreateConstant(pvr);
                    return true;
                }
                else if (method.Name == "Office365RefreshAccessToken")
                {
                    // The shared HttpClient and the user object itself are passed on, and the
                    // helper's return value becomes the result.
                    result = theobject.ServiceProvider.GetVariableFactoryService().CreateConstant(SysUserManager.Office365RefreshAccessToken(httpClient, theobject));
                    return true;
                }
            }
            else if (classifier.Name == "SysSingleton")
            {
                if (method.Name == "SHA512ComputeHash")
                {
                    byte[] bytes = variableList["bytes"].Element.GetValue<byte[]>();
                    // A new hasher is created for each call and disposed once the digest is
                    // wrapped; SHA512 yields 64 bytes.
                    var hasher = System.Security.Cryptography.SHA512.Create();
                    result = theobject.ServiceProvider.GetVariableFactoryService().CreateConstant(hasher.ComputeHash(bytes));
                    hasher.Dispose();
                    return true;
                }
                else if (method.Name == "SHA256ComputeHash")
                {
                    byte[] bytes = variableList["bytes"].Element.GetValue<byte[]>();
                    // SHA256 yields a 32-byte digest.
                    var hasher = System.Security.Cryptography.SHA256.Create();
                    result = theobject.ServiceProvider.GetVariableFactoryService().CreateConstant(hasher.ComputeHash(bytes));
                    hasher.Dispose();
                    return true;
                }
                else if (method.Name == "BitConverterToString")
                {
                    byte[] bytes = variableList["bytes"].Element.GetValue<byte[]>();
                    // BitConverter.ToString writes uppercase hex pairs joined by hyphens, e.g.
                    // {0x0A, 0xFF} gives "0A-FF", and an empty array gives "".
                    result = theobject.ServiceProvider.GetVariableFactoryService().CreateConstant(BitConverter.ToString(bytes));
                    return true;
                }
                else if (method.Name == "GenerateTokenJWT" || method.Name == "GenerateTokenJWTWithSysCert")
                {
                    string theUserIdInClaim = variableList["theUserIdInClaim"].Element.GetValue<string>();
                    string theIssuer = variableList["theIssuer"].Element.GetValue<string>();
                    string theAudience = variableList["theAudience"].Element.GetValue<string>();
                    DateTime theExpDateTime = variableList["theExpDateTime"].Element.GetValue<DateTime>();

                    bool useSysCert = method.Name == "GenerateTokenJWTWithSysCert";
                    // theKId holds a key id when useSysCert is true and the shared secret
                    // otherwise; the helper receives the flag to tell them apart.
                    string theKId = useSysCert ? variableList["theKId"].Element.GetValue<string>() : variableList["theSecret"].Element.GetValue<string>();

                    result = theobject.ServiceProvider.GetVariableFactoryService().CreateConstant(SysUserManager.GenerateTokenJWT(theobject.ServiceProvider, theUserIdInClaim, theIssuer, theAudience, theExpDateTime, theKId, useSysCert));
                    return true;
                }
                else if (method.Name == "GenerateTokenSAML2" || method.Name == "GenerateTokenSAML2WithSysCert")
                {
                    string theUserIdInClaim = variableList["theUserIdInClaim"].Element.GetValue<string>();
                    string theIssuer = variableList["theIssuer"].Element.GetValue<string>();
                    string theAudience = variableList["theAudience"].Element.GetValue<string>();
                    DateTime theExpDateTime = variableList["theExpDateTime"].Element.GetValue<DateTime>();

                    bool useSysCert = method.Name == "GenerateTokenSAML2WithSysCert";
                    string theKId = useSysCert ? variableList["theKId"].Element.GetValue<string>() : variableList["theSecret"].Element.GetValue<string>();

                    result = theobject.ServiceProvider.GetVariableFactoryService().CreateConstant(SysUserManager.GenerateTokenSAML2(theobject.ServiceProvider, theUserIdInClaim, theIssuer, theAudience, theExpDateTime, theKId, useSysCert));
                    return true;
                }
                else if (method.Name == "VerifySAML2")
                {
                    string theToken = variableList["theToken"].Element.GetValue<string>();
                    string theKId = variableList["theKId"].Element.GetValue<string>();
                    string theUserIdInClaim;
                    ClaimsPrincipal claimsPrincipal;
                    // theKId goes by ref, so the helper may replace it; the outcome here depends
                    // only on b and theUserIdInClaim.
                    bool b = SysUserManager.VerifySAML2(theobject.ServiceProvider, theToken, ref theKId, out theUserIdInClaim, out claimsPrincipal);
                    // A failed verification still returns true with result left null, so the
                    // caller gets a null value rather than falling through to another handler.
                    if (b)
                        result = theobject.ServiceProvider.GetVariableFactoryService().CreateConstant(theUserIdInClaim);
                    return true;
                }
                else if (method.Name == "VerifyJWT")
                {
                    string theToken = variableList["theToken"].Element.GetValue<string>();
                    string theUserIdInClaim;
                    string theKId;
                    // Only the user id claim is returned; the key id reported by the helper stays
                    // local.
                    bool b = SysUserManager.VerifyJWT(theobject.ServiceProvider, theToken, out theUserIdInClaim, out theKId);
                    if (b)
                        result = theobject.ServiceProvider.GetVariableFactoryService().CreateConstant(theUserIdInClaim);
                    return true;
                }
                else if (method.Name == "Deflate")
                {
                    // "inflate" picks the direction: true decompresses raw deflate data, false
                    // compresses it.
                    byte[] content = variableList["bytes"].Element.GetValue<byte[]>();
                    bool inflate = variableList["inflate"].Element.GetValue<bool>();

                    using (var targetStream = new MemoryStream())
                    {
                        if (inflate)
                        {
                            using (MemoryStream ms = new MemoryStream(content))
                            {
                                using (System.IO.Compression.DeflateStream ds = new System.IO.Compression.DeflateStream(ms, System.IO.Compression.CompressionMode.Decompress))
                                {
                                    ds.CopyTo(targetStream);
                                    // ToArray runs after CopyTo has drained the decompressor, so
                                    // the array holds the full output.
                                    content = targetStream.ToArray();
                                }
                            }
                        }
                        else
                        {
                            using (System.IO.Compression.DeflateStream ds = new System.IO.Compression.DeflateStream(targetStream, System.IO.Compression.CompressionMode.Compress))
                            {
                                ds.Write(content, 0, content.Length);
                                // Closing the compressor flushes its last block into targetStream;
                                // calling ToArray earlier would return truncated data. Closing
                                // also closes targetStream, but MemoryStream.ToArray still works
                                // on a closed stream.
                                ds.Close();
                                content = targetStream.ToArray();
							}
						}
						// The bytes are already copied out, so disposing targetStream afterwards
						// does not affect the result.
						result = theobject.ServiceProvider.GetVariableFactoryService().CreateConstant(content);
					}

					return true;
				}
				else if (method.Name == "UrlEncode")
				{
                    string url = variableList["url"].Element.GetValue<string>();
                    bool decode = variableList["decode"].Element.GetValue<bool>();
                    // HttpUtility encodes a space as '+', e.g. "a b&c" becomes "a+b%26c"; decoding
                    // reverses that.
                    if (decode)
                        url = System.Web.HttpUtility.UrlDecode(url);
                    else
                        url = System.Web.HttpUtility.UrlEncode(url);
                    result = theobject.ServiceProvider.GetVariableFactoryService().CreateConstant(url);
                    return true;
                }
            }
            else if (classifier.Name == "SysCert")
            {
                if (method.Name == "GetAsCertString")
                {
                    // SysCert methods treat theobject as the certificate record that the helper
                    // reads or changes.
                    string s = SysUserManager.GetSysCertAsCertString(theobject.ServiceProvider, theobject);
                    result = theobject.ServiceProvider.GetVariableFactoryService().CreateConstant(s);
                    return true;
                }
                else if (method.Name == "InitFromCertString")
                {
                    string theCert = variableList["theCert"].Element.GetValue<string>();
                    SysUserManager.InitSysCertFromCertString(theobject.ServiceProvider, theobject, theCert);
                    // Returning the object itself gives the caller the certificate that was just
                    // filled in.
                    result = theobject;
                    return true;
                }
                else if (method.Name == "GenerateRSAParams")
                {
                    SysUserManager.GenerateRSAParams(theobject.ServiceProvider, theobject);
                    result = theobject;
                    return true;
                }
                else if(method.Name == "RSADecrypt")
                {
                    byte[] theData = variableList["theData"].Element.GetValue<byte[]>();
                    theData = SysUserManager.RSADecrypt(theobject.ServiceProvider, theobject, theData);
                    result = theobject.ServiceProvider.GetVariableFactoryService().CreateConstant(theData);
                    return true;
                }
                else if(method.Name == "RSAEncrypt")
                {
                    byte[] theData = variableList["theData"].Element.GetValue<byte[]>();
                    theData = SysUserManager.RSAEncrypt(theobject.ServiceProvider, theobject, theData);
                    result = theobject.ServiceProvider.GetVariableFactoryService().CreateConstant(theData);
                    return true;
                }
            }

            // Reached when the classifier is unknown or no method name under a known classifier
            // matched.
            return false;
        }
    }
}
