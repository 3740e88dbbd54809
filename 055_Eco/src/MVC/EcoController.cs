/*
 * Gives an MVC controller one EcoSpace per request and releases it when the request ends.
 * OnActionExecuting obtains the space through EnsureEcoSpace, which either creates an ESType or
 * borrows one from EcoSpaceProvider, and OnResultExecuted hands it back through ReleaseEcoSpace.
 * ShelveEcoSpace parks the live space in IMemoryCache under a key, and it sets EcoSpaceShelved so
 * that the release step leaves the space alone. A later request can then resume it with
 * UnshelveEcoSpace. The remaining helpers look up objects by external id, serve byte or string
 * properties and model CSS, validate constraints into ModelState, and save or delete objects.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;

using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Filters;

using Microsoft.Net.Http.Headers;
using Microsoft.Extensions.Primitives;
using Microsoft.Extensions.Caching.Memory;

using Eco.Handles;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using Eco.Ocl.Support;
using Eco.ViewModel.Runtime;
using Eco.Subscription;
using Eco.Services;

using Eco.Logging;
namespace Eco.MVC;

public class EcoController<ESType> : Controller, IResultFilter where ESType : DefaultEcoSpace, new()
{
    /// <summary>
    /// Holds the active space for this controller instance between EnsureEcoSpace and
    /// ReleaseEcoSpace. It is null before the first access and after release.
    /// </summary>
    DefaultEcoSpace _ecoSpace;

    protected void UpdateDatabase()
    {
        // Saves every object the dirty list reports in a single persistence call.
        EcoServiceHelper.GetPersistenceService(_ecoSpace).UpdateDatabaseWithList(EcoServiceHelper.GetDirtyListService(_ecoSpace).AllDirtyObjects());
    }


    /// <summary>
    /// This is set only when the space was borrowed from EcoSpaceProvider or unshelved. When it is
    /// non-null, ReleaseEcoSpace returns the space instead of disposing it.
    /// </summary>
    IEcoSpaceCacheWrapper _ecoSpaceWrapper;
    protected IMemoryCache _memoryCache;
    protected IEcoSpaceCacheProvider EcoSpaceProvider = null;

    protected VMClass UnshelvedVMClass = null; // Must be assigned by specific controller part

    protected bool EcoSpaceShelved = false;

    /// <summary>
    /// The field is static, so every controller built on the same ESType shares it.
    /// </summary>
    static DateTime ShelfCleaningTime = DateTime.Now.AddMinutes(1);


    /// <summary>
    /// This defaults to true, so CommitSkipValidate saves even when validation has added ModelState
    /// errors.
    /// </summary>
    public bool SaveEvenInvalidModel { get; set; } = true;

    public EcoController(IMemoryCache memoryCache)
    {
        _memoryCache = memoryCache;
    }

    public String SessionID
    {
        get
        {
            // Returns an empty string when no session object is present.
            var id = "";
            var s = HttpContext.Session;
            if (s != null)
                id = s.Id;
            return id;
        }
    }

    public String RemoteIPDetails
    {
        get
        {
            try
            {
                var adr = "";
                // Returns an empty string for aborted requests or when no remote address is known.
                // Any exception while reading the address also yields an empty string.
                if (HttpContext?.RequestAborted.IsCancellationRequested == false && HttpContext?.Connection?.RemoteIpAddress != null)
                    adr = HttpContext.Connection.RemoteIpAddress.ToString();
                return adr;

            }
            catch
            {
                return "";
            }
        }
    }

    protected T ObjectForId<T>(string idToGetObjectFor)
    {
        IObjectInstance ob = ObjectForId(EcoSpace, idToGetObjectFor);
        // Returns default(T) when the id resolves to nothing or to an object of another type.
        if (ob != null && ob.AsIObject() != null && ob.AsIObject().AsObject is T)
            return (T)ob.AsIObject().AsObject;
        return default(T);
    }

    protected IObjectInstance ObjectForId(string idToGetObjectFor)
    {
        return ObjectForId(EcoSpace, idToGetObjectFor);
    }

    protected static IObjectInstance ObjectForId(DefaultEcoSpace es, string idToGetObjectFor)
    {
        // Null or empty ids short-circuit to null. Lookup exceptions are also turned into null, so
        // callers only need to check for null.
        if (string.IsNullOrEmpty(idToGetObjectFor))
            return null;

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
    /// Returns null if the batch lookup throws.
    /// </summary>
    protected static IObjectList ObjectForIds(DefaultEcoSpace es, List<string> ids)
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

    protected void ApplyValues(IEcoObject offlineObject, IEcoObject onlineObject)
    {
        EcoOfflineObjectHelper.ApplyValues(offlineObject, onlineObject);
    }

    protected void ApplyValues(VMClass offline, VMClass online)
    {
        ViewModelHelper.ApplyValues(offline, online, null);
    }

    /// <summary>
    /// Delegates to AfterEcoSpaceEnsured.
    /// </summary>
    [Obsolete]
    protected virtual void AfterEcoSpaceCreate()
    {
        AfterEcoSpaceEnsured();
    }

    /// <summary>
    /// Runs once each time a new or borrowed space is activated. An authenticated user's name
    /// becomes the current user, and any other request clears the setting.
    /// </summary>
    protected virtual void AfterEcoSpaceEnsured()
    {
        if (User.Identity != null && User.Identity.IsAuthenticated)
        {
            EcoEnvironment.OverrideCurrentUserAndDomainSetting(User.Identity.Name, "");
        }
        else
            EcoEnvironment.OverrideCurrentUserAndDomainSetting("", "");
    }

    protected void ShelveEcoSpace(string shelfKey, VMClass vmClass = null)
    {
        // Shelving needs a space that is already active. The package carries the space, the
        // provider, the wrapper and an optional view model, so that unshelving can restore all
        // four.
        if (_ecoSpace == null)
            throw new Exception("Can't shelve an nonexistant ecospace for the controller.");
        var shelve = new ShelvedEcoSpace(
            _ecoSpace,
            EcoSpaceProvider,
            _ecoSpaceWrapper,
            vmClass);

        if (_memoryCache == null)
            throw new Exception("Must have memory cache to shelv ecospaces; services.AddMemoryCache()");

        var entry = _memoryCache.CreateEntry(shelfKey);
        entry.Value = shelve;
        // If the key is not read again within 60 seconds of its last access, the entry expires.
        entry.SlidingExpiration = TimeSpan.FromSeconds(60);
        // Eviction for any reason runs this callback, including the explicit Remove in
        // UnshelveEcoSpace.
        entry.RegisterPostEvictionCallback((key, value, reason, state) =>
        {
            (value as ShelvedEcoSpace).Dispose();
        });
        entry.Dispose(); // an entry made with CreateEntry joins the cache when it is disposed

        // Makes ReleaseEcoSpace at the end of this request skip returning or disposing the space
        // that now sits in the cache.
        EcoSpaceShelved = true;

        if (EcoLogSwitches.WebDebugPrint)
            Debug.Print("EcoController ShelveEcoSpace using shelf key [" + shelfKey + "]");
    }

    protected virtual VMClass UnshelveEcoSpace(string shelfKey)
    {
        if (EcoLogSwitches.WebDebugPrint)
            Debug.Print("EcoController UnshelveEcoSpace");
        // Unshelving must happen before any space is ensured, because it overwrites the
        // controller's space, provider and wrapper.
        if (_ecoSpace != null)
            throw new Exception("Can't unshelve an ecospace when one already is active for the controller.");
        ShelvedEcoSpace shelve = null;

        if (_memoryCache == null)
            throw new Exception("Must have memory cache to shelv ecospaces; services.AddMemoryCache()");

        // When the key is missing or has expired, the fields stay as they were, and the method
        // returns whatever UnshelvedVMClass already holds.
        if (_memoryCache.TryGetValue(shelfKey, out shelve))
        {
            if (EcoLogSwitches.WebDebugPrint)
                Debug.Print("UnshelveEcoSpace: Found EcoSpace using shelf key [" + shelfKey + "]");
            shelve.UnshelveEcoSpace(
                out _ecoSpace,
                out EcoSpaceProvider,
                out _ecoSpaceWrapper,
                out UnshelvedVMClass);
            // The entry is removed once its contents have moved into this controller, so the same
            // shelf key cannot be resumed twice.
            _memoryCache.Remove(shelfKey);
        }

        // Cleared whether or not anything was found, so the coming release handles the space
        // normally.
        EcoSpaceShelved = false;

        if (ShelfCleaningTime < DateTime.Now)
        {
            ShelfCleaningTime = DateTime.Now.AddMinutes(1);
        }

        return UnshelvedVMClass;
    }

    // old name for EnsureEcoSpace
    [Obsolete]
    protected DefaultEcoSpace GetEcoSpace()
    {
        return EcoSpace;
    }

    // old name for EnsureEcoSpace
    [Obsolete]
    protected DefaultEcoSpace EnsuredEcoSpace()
    {
        return EcoSpace;
    }

    public DefaultEcoSpace EcoSpace // should be forced to never be null! core code will break!
    {
        get
        {
            return EnsureEcoSpace();
        }
    }

    public IEcoSpaceCacheWrapper EcoSpaceWrapper
    {
        get { return _ecoSpaceWrapper; }
    }

    /// <summary>
    /// A non-null shelfKey first tries to resume a shelved space. If no space was restored, a new
    /// one is created or borrowed as usual.
    /// </summary>
    protected virtual DefaultEcoSpace EnsureEcoSpace(string shelfKey = null)
    {
        if (shelfKey != null)
        {
            UnshelveEcoSpace(shelfKey);
        }

        if (_ecoSpace == null)
        {
            if (EcoLogSwitches.WebDebugPrint)
                Debug.Print("EcoController.EnsureEcoSpace: " + GetType().Name);

            // With no provider, ESType is constructed directly and the wrapper stays null, so
            // release will dispose the space. With a provider, the space is borrowed, and release
            // returns it.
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

            // Activation and the user hook run only when a space is newly obtained, not on later
            // accesses within the request.
            _ecoSpace.Active = true;

            AfterEcoSpaceEnsured();
        }

        // Runs on every access, including every read of the EcoSpace property. The language is set
        // only while EffectiveLanguage is still empty.
        InitiateTranslationServiceForWeb(_ecoSpace);

        return _ecoSpace;
    }

    internal void InitiateTranslationServiceForWeb(IEcoServiceProvider sp)
    {
        INorviRenUITranslation uts = EcoServiceHelper.GetEcoService<INorviRenUITranslation>(sp);
        if (uts != null)
        {
            //only do this deduction once per ecospace
            if (string.IsNullOrEmpty(uts.EffectiveLanguage))
            {
                // Takes the first listed entry and ignores quality values. For example,
                // "sv-SE,en;q=0.8" yields "sv-SE".
                var languages = this.HttpContext.Request.GetTypedHeaders().AcceptLanguage;
                if (languages != null && languages.Count > 0)
                {
                    uts.SetDefaultLanguage(languages[0].Value.ToString());
                }
            }
        }

    }

    protected virtual void ReleaseEcoSpace()
    {
        if (EcoSpaceShelved) // don't do anything if it is shelved
            return;

        // The wrapper decides the path. A borrowed space goes back to the provider, while a space
        // this controller created is disposed.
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

        // Clears the field, so the next access to EcoSpace obtains a fresh space.
        _ecoSpace = null;
    }

    protected virtual DefaultEcoSpace CreateEcoSpace()
    {
        return new ESType();
    }

    [Obsolete]
    protected void InjectEcoSpace(DefaultEcoSpace es)
    {
        OverrideEcoSpace(es);
    }

    /// <summary>
    /// Releases the current space first. Unless the controller is marked shelved, no wrapper
    /// remains afterwards, so the end-of-request release will dispose es.
    /// </summary>
    protected void OverrideEcoSpace(DefaultEcoSpace es)
    {
        ReleaseEcoSpace();
        _ecoSpace = es;
    }

    /// <summary>
    /// This method provides a way to build the correct request type to the EcoSpaceProvider
    /// to retrieve customized and localized versions of the EcoSpace depending on the current request type.
    /// For webpages this will typically be built in the layout.
    /// For WebAPI calls one possibility is to use a dynamic routing setup where the target server/company
    /// is built from the requested URL.
    /// </summary>
    /// <returns>An EcoSpaceRequestInfo for the current controller work.</returns>
    protected virtual EcoSpaceRequestInfo GetEcoSpaceRequestInfo()
    {
        // A null result is passed straight to BorrowEcoSpace.
        return null;
    }

    // Call when done with time-consuming start-up work that, 
    // which must be completed before more time-consuming calls
    // are allowed from other Controllers (then use HangUntilAppStarted)
    public static bool HangUntilAppStarted(int maxwait)
    {
        // The flag lets callers that arrive after the notification return without waiting on the
        // event. Because the class is generic, each ESType has its own event and flag.
        if (_TimeConsumingStartUpWorkDoneSemaphoreDoneAlready)
            return true;
        return EcoController<ESType>._TimeConsumingStartUpWorkDoneSemaphore.WaitOne(maxwait);
    }

    public static void HangUntilAppStartedNotifyThatWeAreNowStarted()
    {
        // The event is signalled first and the flag is set afterwards.
        EcoController<ESType>._TimeConsumingStartUpWorkDoneSemaphore.Set();
        _TimeConsumingStartUpWorkDoneSemaphoreDoneAlready = true;
    }

    public static bool IsAppStartedTimeConsumingStartUpWorkDoneSemaphoreDoneAlready()
    {
        return _TimeConsumingStartUpWorkDoneSemaphoreDoneAlready;
    }

    public static void IsAppStartedTimeConsumingStartUpWorkDoneSemaphoreResetBackToNotStarted()
    {

        // Both are reset so that later callers block again until the next notification.
        _TimeConsumingStartUpWorkDoneSemaphoreDoneAlready = false;
        _TimeConsumingStartUpWorkDoneSemaphore.Reset();
    }

    /// <summary>
    /// This AutoResetEvent releases one waiter per Set and then returns to non-signalled.
    /// </summary>
    static AutoResetEvent _TimeConsumingStartUpWorkDoneSemaphore = new AutoResetEvent(false);
    static bool _TimeConsumingStartUpWorkDoneSemaphoreDoneAlready = false;


    public ActionResult StylesInModelCss(string unique)
    {
        String cssText = "";

        // Waits up to 15 seconds for start-up, and then proceeds whether or not the wait timed
        // out.
        EcoController<ESType>.HangUntilAppStarted(15000);

        // The CSS is generated inside the space's async support call and captured into cssText
        // before the response is built.
        EcoServiceHelper.GetAsyncSupportService(EcoSpace).PerformTaskAsyncWaitUntilFinished(() =>
        {
            cssText = StylesInModelCssGenerator.GetForEs(EcoSpace);
        });

        return new ContentResult() { Content = cssText, ContentType = "text/css" };
    }

    public ActionResult GetImage(string img)
    {
        if (img != null)
        {
            // The expected form is id-property[-contenttype[-filename]]. For example,
            // "123-Photo-image%2Fpng-pic.png" serves Photo of object 123 as image/png with the
            // download name pic.png.
            var parts = img.Split('-');
            if (parts.Length > 1 && !parts[0].Contains("{{")) // Guard against unbound images; start with {{identity}}
            {
                byte[] bytes = new byte[0]; // avoid "Content-Length": null
                string stringdata = null;
                // Byte data defaults to image/jpg and string data switches to text/html. A content
                // type given in the URL overrides both.
                string contenttype = "image/jpg";

                EcoServiceHelper.GetAsyncSupportService(EcoSpace).PerformTaskAsyncWaitUntilFinished(() =>
                {
                    IObject o = ObjectForId(parts[0]);
                    if (o != null)
                    {
                        IProperty prop = o.Properties[parts[1]];
                        // If the object is missing or access is refused, bytes stays empty and an
                        // empty file is returned.
                        if (CheckStaticAccess(prop))
                        {
                            var value = prop.AsObject;
                            if (value is byte[])
                            {
                                byte[] b = (byte[])prop.AsObject;
                                if (b != null)
                                {
                                    bytes = b;
                                }
                            }
                            else if (value is string)
                            {
                                stringdata = value as string;
                                contenttype = "text/html";
                            }
                        }
                    }
                });

                if (parts.Length > 2)
                {
                    // Segments are URL-decoded, so "image%2Fpng" becomes "image/png". An empty
                    // segment keeps the default type.
                    string ctype = Uri.UnescapeDataString(parts[2]);

                    if (!string.IsNullOrEmpty(ctype))
                        contenttype = ctype;

                    if (parts.Length > 3)
                    {
                        var filename = Uri.UnescapeDataString(parts[3]);

                        if (!string.IsNullOrEmpty(filename))
                            Response.Headers.Add("Content-Disposition", new System.Net.Mime.ContentDisposition { FileName = filename }.ToString());
                    }
                }

                // String data wins over bytes.
                if (stringdata != null)
                    return Content(stringdata, contenttype);
                else if (bytes != null)
                    return File(bytes, contenttype);
            }
        }
        return null;
    }

    /// <summary>
    /// Decides from the model's AllowMVCAccess tag whether a property may be served. byte[]
    /// properties are looked up with "ok" passed as the default and string properties with "notok".
    /// </summary>
    bool CheckStaticAccess(IProperty prop)
    {
        if (prop == null)
            return false;

        IClassifier c = prop.StructuralFeature.Type_;
        string tag = "";
        if (c.ObjectType == typeof(byte[]))
            tag = prop.StructuralFeature.TaggedValues.ValueForTag("AllowMVCAccess", "ok");
        else if (c.ObjectType == typeof(string))
            tag = prop.StructuralFeature.TaggedValues.ValueForTag("AllowMVCAccess", "notok");

        // Comparison ignores case. "okwhenauthenticated" defers to the current user's sign-in
        // state.
        if (tag.ToLower() == "ok")
            return true;
        else if (tag.ToLower() == "notok")
            return false;
        else if (tag.ToLower() == "okwhenauthenticated")
        {
            return HttpContext.User.Identity.IsAuthenticated;
        }

        // Other types, and any unrecognised tag value, are refused.
        return false;
    }

    /// <summary>
    /// Validation only adds ModelState errors. Whether anything is saved is decided in
    /// CommitSkipValidate.
    /// </summary>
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
        // Saves when ModelState has no errors or when SaveEvenInvalidModel is set. Otherwise it
        // marks the space with AllowDeactivateDirty and returns false without saving.
        if (ModelState.IsValid || SaveEvenInvalidModel)
        {
            UpdateDatabase();

            return true;
        }

        EcoSpace.AllowDeactivateDirty = true;
        return false;
    }

    protected bool BusinessDelete(IEcoObject obj)
    {
        // Already deleted objects return false and are not checked again.
        if (obj.AsIObject().Deleted)
            return false;

        var bds = EcoServiceHelper.GetEcoService<IBusinessDeleteService>(EcoSpace);
        bool dontdelete;
        string reason;
        IConstraint failedconstraint;

        bds.CheckDeleteConstraints(obj.AsIObject(), out dontdelete, out reason, out failedconstraint, true);

        // Any non-empty reason blocks the delete and puts the reason, plus the failed constraint's
        // description when one exists, into ModelState under the empty key.
        if (!string.IsNullOrEmpty(reason))
        {
            if (reason != null)
                ModelState.AddModelError("", reason);

            if (failedconstraint != null)
                ModelState.AddModelError("", failedconstraint.Description);

            return false;
        }
        else
        {
            // This method does not call UpdateDatabase.
            obj.AsIObject().Delete();
            return true;
        }
    }

    // from OnActionExecuting to OnResultExecuted


    public override void OnActionExecuting(ActionExecutingContext filterContext)
    {
        // Causes error when coming through one of the Style sheet generators
        EnsureEcoSpace();
        // The space is ensured just before this call, so the action and any derived override that
        // runs after it find an active space.
        base.OnActionExecuting(filterContext);
    }

    /// <summary>
    /// Left empty. It exists so the class satisfies IResultFilter, whose OnResultExecuted is where
    /// the space is released.
    /// </summary>
    public void OnResultExecuting(ResultExecutingContext context)
    {

    }

    public void OnResultExecuted(ResultExecutedContext filterContext)
    {
        // Causes error when coming through one of the Style sheet generators
        // is OnActionExecuting and OnResultExecuted in sequence
        ReleaseEcoSpace();

        // Release runs only after the result has executed, so views rendering from the space still
        // have it.
        if (EcoLogSwitches.WebDebugPrint)
            Debug.Print("OnResultExecuted (EcoController out of scope).");
    }

    // Will probably be removed, misused by those wanting returning EcoSpaces to the provider the correct way
    [Obsolete]
    protected virtual void ManagedDispose(EcoSpace es)
    {
        // Accepts only the controller's own current space, and throws for any other one.
        if (es != _ecoSpace)
            throw new Exception("Use of ManagedDispose(EcoSpace es) isn't compatible with new functionality.");

        ReleaseEcoSpace();
    }

    /// <summary>
    /// Same as EnsureEcoSpace with no shelf key.
    /// </summary>
    [Obsolete]
    protected virtual DefaultEcoSpace ManagedCreate()
    {
        return EnsureEcoSpace();
    }

    protected void ValidateChanges(VMClass viewmodel)
    {
        // Seeker view models are skipped.
        if (!viewmodel.ViewModelClass.ViewModel.IsSeeker())
        {
            List<string> infos = new List<string>();
            List<string> warnings = new List<string>();
            List<string> errors = new List<string>();

            // Infos, errors and warnings are all added as model errors under the empty key. Any
            // one of them therefore makes ModelState invalid.
            viewmodel.ViewModelClass.ViewModel.UpdateErrorsFromConstraints(infos, errors, warnings, null);

            foreach (string info in infos)
                ModelState.AddModelError("", info);

            foreach (string err in errors)
                ModelState.AddModelError("", err);

            foreach (string warning in warnings)
                ModelState.AddModelError("", warning);
        }
    }

    protected void ValidateChanges()
    {
        // Checks every dirty object through ValidateObject.
        foreach (IObject o in EcoSpace.DirtyList.AllDirtyObjects())
            ValidateObject(o);
    }

    protected void ValidateObject(IObject objectToValidate)
    {
        // Deleted objects are not validated.
        if (objectToValidate.Deleted)
            return;

        foreach (IConstraint constraint in objectToValidate.UmlType.Constraints)
        {
            if (constraint.IsDeleteConstraint || constraint.IsAutoGenerated) continue;
            if (EcoSpace.Ocl.Evaluate(objectToValidate, constraint.Body.Body).GetValue<bool>())
                continue;

            // A constraint name such as "Price/Positive" reports its description under the key
            // "Price". A name without a slash reports it under the empty key.
            string[] err = constraint.Name.Split('/');
            if (err.Length == 1)
                ModelState.AddModelError("", constraint.Description);
            else
                ModelState.AddModelError(err[0], constraint.Description);
        }
    }
}
