using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Eco.Handles;
using Eco.Ports.Db;
using System.Web;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.ObjectRepresentation;
using Eco.Services.Search;
using Eco.SPI.Services;
using Eco.Services.Access;
using Eco.UmlRt;
using Eco.ViewModel.Attributes;
using Eco.UseCases;
using Eco.BusinessRules;
using Eco.ViewModel.Runtime;
using HtmlTags;
using Eco.Indirect;
using Eco.Configuration;
using Eco.Asyncprocess;
using System.Diagnostics;
using System.Web.Routing;
using System.Threading;
using Eco.Logging;

namespace Eco.MVC
{
    public class EcoController<ESType>  : Controller where ESType : DefaultEcoSpace,new() {

        private DefaultEcoSpace _ecoSpace = null;
        private IEcoSpaceCacheWrapper _ecoSpaceWrapper = null;
   
        /// <summary>
        /// Saves the dirty objects of the ecospace to the database
        /// </summary>
        protected void UpdateDatabase()
        {
            // writes the current changes to the database
            EcoServiceHelper.GetPersistenceService(_ecoSpace).UpdateDatabaseWithList(EcoServiceHelper.GetDirtyListService(_ecoSpace).AllDirtyObjects());
        }
        /// <summary>
        /// SessionId from HttpSession, or empty when there is no session
        /// </summary>
        /// <returns></returns>
        public string SessionID
        {
            get {
                string sessionId = "";
                var session = this.Session;
                if (session != null)
                    sessionId = session.SessionID;
                return sessionId;
            }
        }
        public string RemoteIPDetails
        {
            get
            {
                try
                {
                    string UserIp = this.Request.UserHostAddress;
                    if (this.Request.Headers["X-Forwarded-For"] != null)
                    {
                        UserIp = this.Request.Headers["X-Forwarded-For"].Split(',').FirstOrDefault();
                    }
                    return (UserIp);
                }
                catch {
                    return "";
                }
            }
        }
        /// <summary>
        /// Gets the type cast object for given id if it exists otherwise returns null
        /// </summary>
        /// <typeparam name="T">Return type</typeparam>
        /// <param name="idToGetObjectFor">External Id</param>
        /// <returns></returns>
        protected T ObjectForId<T>(String idToGetObjectFor)
        {
            var obj = ObjectForId(EcoSpace, idToGetObjectFor);
            if (obj != null && obj.AsIObject() != null && obj.AsIObject().AsObject is T)
                return (T)obj.AsIObject().AsObject;
            else
                return default(T);
        }
        /// <summary>
        /// Get the object for id or null
        /// </summary>
        /// <param name="idToGetObjectFor">The external ID for the object you want</param>
        /// <returns></returns>
        protected IObjectInstance ObjectForId(String idToGetObjectFor)
        {
            return ObjectForId(EcoSpace, idToGetObjectFor);
        }
        /// <summary>
        /// Gets the object for Id
        /// </summary>
        /// <param name="es"></param>
        /// <param name="idToGetObjectFor"></param>
        /// <returns></returns>
        protected static IObjectInstance ObjectForId(DefaultEcoSpace es, String idToGetObjectFor)
        {
            if (String.IsNullOrEmpty(idToGetObjectFor)) return null;
            try
            {
                return es.ExternalIds.ObjectForId(idToGetObjectFor);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Gets the objects for Ids
        /// </summary>
        /// <param name="es"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        protected static IObjectList ObjectForIds(DefaultEcoSpace es, List<String> ids)
        {
            try
            {
                return es.ExternalIds.ObjectsForIds(ids);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Copies all values from the onlineObject to the offlineObject
        /// </summary>
        /// <param name="offlineObject">The target</param>
        /// <param name="onlineObject">The source</param>
        protected void ApplyValues(IEcoObject offlineObject, IEcoObject onlineObject)
        {
            EcoOfflineObjectHelper.ApplyValues(offlineObject, onlineObject);
        }

        /// <summary>
        /// Same as ApplyValues but for VMClass
        /// </summary>
        /// <param name="offline"></param>
        /// <param name="online"></param>
        protected void ApplyValues(VMClass offline, VMClass online)
        {
            ViewModelHelper.ApplyValues(offline, online, null);
        }
        /// <summary>
        /// Called after EcoSpace has been borrowed and prepared. 
        /// </summary>
        [Obsolete("AfterEcoSpaceCreate is deprecated, please use AfterEcoSpaceEnsured instead.")]
        protected virtual void AfterEcoSpaceCreate()
        {
            AfterEcoSpaceEnsured();
        }
        /// <summary>
        /// Called after EcoSpace has been borrowed and prepared.
        /// </summary>
        protected virtual void AfterEcoSpaceEnsured()
        {
            if (User.Identity != null && User.Identity.IsAuthenticated)
            {
                EcoEnvironment.OverrideCurrentUserAndDomainSetting(User.Identity.Name);
            }
            else
                EcoEnvironment.OverrideCurrentUserAndDomainSetting("");
        }
        protected bool EcoSpaceShelved = false;
        protected void ShelveEcoSpace(String shelfKey, VMClass vmClass = null)
        {
            if (_ecoSpace == null)
                throw new Exception("Can't shelve an nonexistant ecospace for the controller.");
            var forTempData = new ShelvedEcoSpace(_ecoSpace, EcoSpaceProvider, _ecoSpaceWrapper, vmClass);
            TempData[shelfKey] = forTempData;
            EcoSpaceShelved = true;
            if (EcoLogSwitches.WebDebugPrint)
                Debug.Print("EcoController ShelveEcoSpace using shelf key [" + shelfKey + "]");
        }

        private static DateTime ShelfCleaningTime = DateTime.Now.AddMinutes(1);
        protected IEcoSpaceCacheProvider EcoSpaceProvider = null;
        protected VMClass UnshelvedVMClass = null;

        /// <summary>
        /// Enables skipping validation in controller action by returning true if not called ValidateChanges before
        /// </summary>
        public bool SaveEvenInvalidModel { get; set; } = true;
         
        protected virtual VMClass UnshelveEcoSpace(String shelfKey)
        {
            if (EcoLogSwitches.WebDebugPrint)
                Debug.Print("EcoController UnshelveEcoSpace");
            if (_ecoSpace != null)
                throw new Exception("Can't unshelve an ecospace when one already is active for the controller.");
            ShelvedEcoSpace shelf = null;
            if (TempData.ContainsKey(shelfKey))
            {
                shelf = TempData[shelfKey] as ShelvedEcoSpace;
                if (EcoLogSwitches.WebDebugPrint)
                    Debug.Print("UnshelveEcoSpace: Found EcoSpace using shelf key [" + shelfKey + "]");
                shelf.UnshelveEcoSpace(out _ecoSpace, out EcoSpaceProvider, out _ecoSpaceWrapper, out UnshelvedVMClass);
                TempData.Remove(shelfKey);
            }
            EcoSpaceShelved = false;
            if (ShelfCleaningTime < DateTime.Now)
            {
                // check for stuck borrowed ecospaces if the cleaning time is reached.
                ShelvedEcoSpace.CleanShelvedEcoSpaces(TempData);
                ShelfCleaningTime = DateTime.Now.AddMinutes(1);
            }
            return UnshelvedVMClass;
        }

        [Obsolete("GetEcoSpace was deprecated, please start using EcoSpace property.")]
        protected DefaultEcoSpace GetEcoSpace()
        {
            return EcoSpace;
        }
        [Obsolete("EnsuredEcoSpace was deprecated, please start using EcoSpace property.")]
        protected DefaultEcoSpace EnsuredEcoSpace()
        {
            return EcoSpace;
        }
        /// <summary>
        /// An alternative name for EnsureEcoSpace
        /// </summary>
        public DefaultEcoSpace EcoSpace
        {
            get
            {
                return EnsureEcoSpace();
            }
        }
        /// <summary>
        /// Gets the ecoSpaceWrapper
        /// Think twice before using this property.
        /// Chances are high to be able to use the EcoSpaceProvider directly, unless you're writing a default EcoController class.
        /// </summary>
        public IEcoSpaceCacheWrapper EcoSpaceWrapper
        {
            get
            {
                return _ecoSpaceWrapper;
            }
        }
        /// <summary>
        /// Implementation of this one not recommended.
        /// Use the EcoSpace-property instead
        /// </summary>
        /// <returns></returns>
        protected virtual DefaultEcoSpace EnsureEcoSpace(string shelfKey = null)
        {
            if (shelfKey != null)
            {
                UnshelveEcoSpace(shelfKey);
            }

            if (_ecoSpace == null)
            {
                if (EcoLogSwitches.WebDebugPrint)
                    Debug.Print("EcoController.EnsureEcoSpace: " + this.GetType().Name);

                if (EcoSpaceProvider == null)
                {
                    if (EcoLogSwitches.WebDebugPrint)
                        Debug.Print("EcoController.EnsureEcoSpace: CreateEcoSpace");
                    _ecoSpace = CreateEcoSpace();
                }
                else
                {
                    if (EcoLogSwitches.WebDebugPrint)
                        Debug.Print("EcoController.EnsureEcoSpace: BorrowEcoSpace");
                    _ecoSpaceWrapper = EcoSpaceProvider.BorrowEcoSpace(GetEcoSpaceRequestInfo());
                    _ecoSpace = _ecoSpaceWrapper.EcoSpace;
                }
                _ecoSpace.Active = true;
                AfterEcoSpaceEnsured();
            }
            InitiateTranslationServiceForWeb(_ecoSpace);
            return _ecoSpace;
        }
        internal void InitiateTranslationServiceForWeb(IEcoServiceProvider sp)
        {
            INorviRenUITranslation uiTransation = EcoServiceHelper.GetEcoService<INorviRenUITranslation>(sp);
            if (uiTransation != null)
            {
                if (String.IsNullOrEmpty(uiTransation.DefaultLanguage))
                {
                    var lang = this.HttpContext.Request.UserLanguages;
                    if (lang != null && lang.Length > 0)
                    {
                        // take first language as prio
                        uiTransation.SetDefaultLanguage(lang[0]);
                    }
                }
            }
        }
        /// <summary>
        /// Called from OnResultExecuted for managing the EcoSpace
        /// </summary>
        protected virtual void ReleaseEcoSpace()
        {
            if (EcoSpaceShelved)
                return;
            if (_ecoSpaceWrapper != null)
            {
                if (EcoLogSwitches.WebDebugPrint)
                    Debug.Print("EcoController.ReleaseEcoSpace: Returning EcoSpace");
                EcoSpaceProvider.ReturnEcoSpace(_ecoSpaceWrapper);
                _ecoSpaceWrapper = null;
            }
            else
            {
                if (EcoLogSwitches.WebDebugPrint)
                    Debug.Print("EcoController.ReleaseEcoSpace: Disposing EcoSpace");
                if (_ecoSpace != null)
                    _ecoSpace.Dispose();
            }
            _ecoSpace = null;
        }
        /// <summary>
        /// Called from EcoSpace property if ecospace doesn't exist
        /// </summary>
        /// <returns></returns>
        protected virtual DefaultEcoSpace CreateEcoSpace()
        {
            return new ESType();
        }
        [Obsolete("InjectEcoSpace is deprecated, please use OverrideEcoSpace instead.")]
        /// <summary>
        /// Use just after instantiation of controller (EcoController), if you want to report
        /// instead of showing the changes in database
        /// </summary>
        /// <param name="es"></param>
        protected void InjectEcoSpace(DefaultEcoSpace es)
        {
            OverrideEcoSpace(es);
        }

        /// <summary>
        /// Use just after instantiation of controller (EcoController), if you want to report
        /// instead of showing the changes in database
        /// </summary>
        /// <param name="es"></param>
        protected void OverrideEcoSpace(DefaultEcoSpace es)
        {
            ReleaseEcoSpace();
            _ecoSpace = es;
        }
        /// <summary>
        /// Overridable to supply request info when an ecospace is borrowed from the provider.
        /// </summary>
        /// <returns></returns>
        protected virtual EcoSpaceRequestInfo GetEcoSpaceRequestInfo()
        {
            return null;
        }

        private static AutoResetEvent _TimeConsumingStartUpWorkDoneSemaphore = new AutoResetEvent(false);
        private static bool _TimeConsumingStartUpWorkDoneSemaphoreDoneAlready = false;

        /// <summary>
        /// Calls WaitOne on startup event
        /// </summary>
        /// <param name="maxwait"></param>
        /// <returns></returns>
        public static bool HangUntilAppStarted( Int32 maxwait)
        {
            if (_TimeConsumingStartUpWorkDoneSemaphoreDoneAlready)
                return true;
            return _TimeConsumingStartUpWorkDoneSemaphore.WaitOne(maxwait);
        }
        /// <summary>
        /// Notify about event signal
        /// </summary>
        public static void HangUntilAppStartedNotifyThatWeAreNowStarted()
        {
            // opens the gates if called once
            _TimeConsumingStartUpWorkDoneSemaphore.Set();
            _TimeConsumingStartUpWorkDoneSemaphoreDoneAlready = true;
        }
        /// <summary>
        /// Status from event signal and reset
        /// </summary>
        /// <returns></returns>
        public static bool IsAppStartedTimeConsumingStartUpWorkDoneSemaphoreDoneAlready()
        {
            return _TimeConsumingStartUpWorkDoneSemaphoreDoneAlready; ;
        }
        /// <summary>
        /// Reset the event signal
        /// </summary>
        public static void IsAppStartedTimeConsumingStartUpWorkDoneSemaphoreResetBackToNotStarted()
        {
            _TimeConsumingStartUpWorkDoneSemaphoreDoneAlready = false;
            _TimeConsumingStartUpWorkDoneSemaphore.Reset();
        }
        /// <summary>
        /// StylesInModelCssGenerator GetForEs uses EcoController.EcoSpace EnsureEcoSpace
        /// </summary>
        /// <param name="unique"></param>
        /// <returns></returns>
        public ActionResult StylesInModelCss(String unique)
        {
            string cssText = "";
            HangUntilAppStarted(15000);
            EcoServiceHelper.GetAsyncSupportService(EcoSpace).PerformTaskAsyncWaitUntilFinished(() =>
            {
                cssText = StylesInModelCssGenerator.GetForEs(EcoSpace);
            });
            return new ContentResult()
            {
                Content=cssText,
                ContentType = "text/css"
            };
        }
        /// <summary>
        /// Returns the content of an object property, addressed as id-property[-contenttype[-filename]]
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        public ActionResult GetImage(String img)
        {
            if (img != null)
            {
                String[] parts = img.Split('-');
                if (parts.Length > 1 && !parts[0].Contains($"{{{{"))
                {
                    byte[] bytes = new byte[0];
                    string stringdata = null;
                    string contenttype = "image/jpg";
                    EcoServiceHelper.GetAsyncSupportService(EcoSpace).PerformTaskAsyncWaitUntilFinished(() =>
                    {
                        IObject obj = ObjectForId(parts[0]);
                        if (obj != null)
                        {
                            IProperty property = obj.Properties[parts[1]];
                            if (CheckStaticAccess(property))
                            {
                                Object o = property.AsObject;
                                if (o is byte[])
                                {
                                    byte[] imagedata = property.AsObject as byte[];
                                    if (imagedata != null)
                                    {
                                        bytes = imagedata;
                                    }
                                }
                                else if (o is string)
                                {
                                    stringdata = o as string;
                                    contenttype = "text/html";
                                }
                            }
                        }
                    });
                    if (parts.Length > 2)
                    {
                        string setct = Uri.UnescapeDataString(parts[2]);
                        if (!String.IsNullOrEmpty(setct))
                            contenttype = setct;
                        if (parts.Length > 3)
                        {
                            string setfilename = Uri.UnescapeDataString(parts[3]);
                            if (!String.IsNullOrEmpty(setfilename))
                                Response.Headers.Add("Content-Disposition", new System.Net.Mime.ContentDisposition { FileName = setfilename }.ToString());
                        }
                    }
                    if (stringdata != null)
                        return base.Content(stringdata, contenttype);

                    if (bytes != null)
                        return File(bytes, contenttype);
                }
            }
            return null;
        }

        /// <summary>
        /// Main gate to security on MVC URLs for IProperty
        /// </summary>
        /// <param name="prop"></param>
        /// <returns></returns>
        private bool CheckStaticAccess(IProperty prop)
        {
            if (prop == null)
                return false;
            var type = prop.StructuralFeature.Type_;
            string allow = "";
            if (type.ObjectType == typeof(byte[]))
                allow = (prop.StructuralFeature as IModelElement).TaggedValues.ValueForTag("AllowMVCAccess", "ok");
            if (type.ObjectType == typeof(string))
                allow = (prop.StructuralFeature as IModelElement).TaggedValues.ValueForTag("AllowMVCAccess", "notok");
            if (allow.ToLower() == "ok")
                return true;
            if (allow.ToLower() == "notok")
                return false;
            if (allow.ToLower() == "okwhenauthenticated")
            {
                return this.HttpContext.User.Identity.IsAuthenticated;
            }
            return false;

        }
        /// <summary>
        /// Attempts to save changes for the ecospace for the given view model instance.
        /// 
        /// The view model instance must contain the changes you want to save, if the view model instance is not the same instance that originally was used for the information
        /// that was loaded into the ModelState you can supply that instance here in the viewmodel parameter.
        /// </summary>
        /// <param name="viewmodel">The viewmodel instance containing the changes we want to save</param>
        /// <returns>True if the save was successful</returns>
        protected bool Commit(VMClass viewmodel)
        {
            ValidateChanges(viewmodel);
            return CommitSkipValidate();
        }
        protected bool Commit()
        {
            ValidateChanges();
            return CommitSkipValidate();
        }
        protected bool CommitSkipValidate()
        {
            if (ModelState.IsValid || SaveEvenInvalidModel)
            {
                this.UpdateDatabase();
                return true;
            }
            else
            {
                EcoSpace.AllowDeactivateDirty = true;
                return false;
            }
        }
        /// <summary>
        /// Attempts to delete an object using the information in the EcoObject
        /// </summary>
        /// <param name="obj">The object to delete</param>
        /// <returns>True if delete was successful</returns>
        protected bool BusinessDelete(IEcoObject obj)
        {
         if (obj.AsIObject().Deleted)
            return false; // we have already deleted this object
         IBusinessDeleteService businessDeleteService = EcoSpace.GetEcoService<IBusinessDeleteService>();
        bool canDelete;
        string message;
        IConstraint constraint;
        businessDeleteService.CheckDeleteConstraints(obj.AsIObject(), out canDelete, out message, out constraint, true);
        if (!String.IsNullOrEmpty(message))
        {
            
            if (message != null)
                this.ModelState.AddModelError("", message);
            if (constraint != null)
                this.ModelState.AddModelError("", constraint.Description);
            return false;
            } 
        else
        {
                obj.AsIObject().Delete();
                return true;
        }
        }

        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            EnsureEcoSpace();
            base.OnActionExecuting(filterContext);
        }
        protected override void OnResultExecuted(ResultExecutedContext filterContext)
        {
            base.OnResultExecuted(filterContext);
            ReleaseEcoSpace();
            if (EcoLogSwitches.WebDebugPrint)
                Debug.Print("OnResultExecuted (EcoController out of scope).");
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ReleaseEcoSpace();
            base.Dispose(disposing);
        }
        [Obsolete("ManagedDispose(EcoSpace es) is deprecated, please use ManagedDispose().")]
        protected virtual void ManagedDispose(EcoSpace es)
        {
            if (es != _ecoSpace)
                throw new Exception("Use of ManagedDispose(EcoSpace es) isn't compatible with new functionality.");
            ReleaseEcoSpace();
        }
        [Obsolete("ManagedCreate() is deprecated, please use EnsureEcoSpace().")]
        protected virtual DefaultEcoSpace ManagedCreate()
        {
            return EnsureEcoSpace();
        }

        /// <summary>
        /// Add viewmodel errors, warnings and infos to ModelState so they will become easy to display in views.
        /// </summary>
        /// <param name="viewmodel"></param>
        protected void ValidateChanges(VMClass viewmodel)
        {
            if (viewmodel.ViewModelClass.ViewModel.IsSeeker())
                return;
            List<string> errors = new List<string>();
            List<string> warnings = new List<string>();
            List<string> infos = new List<string>();
            viewmodel.ViewModelClass.ViewModel.UpdateErrorsFromConstraints(errors, infos, warnings);
            foreach (string error in errors)
                this.ModelState.AddModelError("", error);
            foreach (string inf in infos)
                this.ModelState.AddModelError("", inf);
            foreach (string war in warnings)
                this.ModelState.AddModelError("", war);
        }
        /// <summary>
        /// Add all constraints from all dirty objects to ModelState so they will become easy to display in views.
        /// </summary>
        protected void ValidateChanges()
        {
            foreach (IObject obj in EcoSpace.DirtyList.AllDirtyObjects())
                ValidateObject(obj);
        }
        /// <summary>
        /// Add broken constraints of the object to ModelState so they will become easy to display in views.
        /// </summary>
        /// <param name="objectToValidate"></param>
        protected void ValidateObject(IObject objectToValidate)
        {
            if (objectToValidate.Deleted)
                return;
            foreach (IConstraint oneConstraint in ((IModelElement)objectToValidate.UmlType).Constraints)
            {
                if (oneConstraint.IsDeleteConstraint || oneConstraint.IsAutoGenerated)
                {
                    // presentation only restriction, validation of it is handled as a hard stop on delete
                    // AutoGenerated will be checked on serverside
                    continue;
                }
                if (EcoSpace.Ocl.Evaluate(objectToValidate, oneConstraint.Body.Body).GetValue<bool>())
                {
                    // the result was ok, ie. not broken
                    continue; // loop to next constraint
                }
                var colonParts = oneConstraint.Name.Split('/');
                if (colonParts.Length == 1)
                    ModelState.AddModelError("", oneConstraint.Description);
                else
                    ModelState.AddModelError(colonParts[0], oneConstraint.Description);
            }
        }
    }
}
