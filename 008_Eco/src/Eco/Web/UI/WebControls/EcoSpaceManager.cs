using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Web;
using System.Web.UI;
using Eco.Services;
using Eco.Exceptions;
using Eco.Globalization;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Support;

namespace Eco.Web.UI.WebControls
{
    /// <summary>
    /// Control used for ASP.NET to connect and manage an <see cref="EcoSpace"/>.
    /// </summary>
    [
    ToolboxBitmap(typeof(EcoSpaceManager)),
    NonVisualControl,
    Bindable(false),
    Designer("Eco.Web.Design.EcoSpaceManagerDesigner, Eco.Web.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c"),
    ControlBuilder(typeof(EcoSpaceManagerBuilder)),
    LocalizableCategory(typeof(EcoSpaceManager), "ComponentCategoryWeb"),
    AspNetHostingPermission(System.Security.Permissions.SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Medium)
    ]
    public class EcoSpaceManager : Control
    {
        #region Implemenation
        private bool m_EcoSpaceTypeWasRuntimeprovided = false;

        bool m_PageErrorOccurred = false;


        private string m_EcoSpaceTypeName = "";
        private Eco.Handles.EcoSpace m_EcoSpace = null;

        private EcoSpaceStrategyHandler.SessionStateMode m_SessionStateMode = EcoSpaceStrategyHandler.SessionStateMode.Never;
        private Type m_EcoSpaceType;
        private string m_SessionStateKey;
        private bool m_UsePool = true;

        /// <summary>
        /// Override applyStyleSheetSkin to prevent exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ApplyStyleSheetSkin(System.Web.UI.Page page)
        {
            base.ApplyStyleSheetSkin(page);
        }
        /// <summary>
        /// Override CreateControlCollection to prevent exception.
        /// </summary>
        protected override System.Web.UI.ControlCollection CreateControlCollection()
        {
            // The control never holds children, so an empty collection is used.
            return new System.Web.UI.EmptyControlCollection(this);
        }
        /// <summary>
        /// Override FindControl to prevent exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Web.UI.Control FindControl(string id)
        {
            return base.FindControl(id);
        }
        /// <summary>
        /// Prevent exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Focus()
        {
            // A non-visual control cannot take focus.
            throw new NotSupportedException(WebStringRes.sNoFocusSupport(GetType().Name));
        }
        /// <summary>
        /// Override HasControls to prevent exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool HasControls()
        {
            return base.HasControls();
        }
        /// <summary>
        /// Override RenderControl to prevent exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void RenderControl(System.Web.UI.HtmlTextWriter writer)
        {
            base.RenderControl(writer);
        }
        /// <summary>
        /// Override ClientID to prevent exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ClientID
        {
            get
            {
                return base.ClientID;
            }
        }
        /// <summary>
        /// Override Controls to prevent exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Web.UI.ControlCollection Controls
        {
            get
            {
                return base.Controls;
            }
        }
        /// <summary>
        /// Override EnableTheming to prevent exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DefaultValue(false), Browsable(false)]
        public override bool EnableTheming
        {
            get
            {
                // Theming and skins are always off. Setting either property throws.
                return false;
            }
            set
            {
                throw new NotSupportedException(WebStringRes.sNoThemingSupport(GetType().Name));
            }
        }

        /// <summary>
        /// Override SkinID to prevent exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DefaultValue(""), Browsable(false)]
        public override string SkinID
        {
            get
            {
                return string.Empty;
            }
            set
            {
                throw new NotSupportedException(WebStringRes.sNoThemingSupport(GetType().Name));
            }
        }
        /// <summary>
        /// Override Visible to prevent exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DefaultValue(false), Browsable(false)]
        public override bool Visible
        {
            get
            {
                // The control never renders, so Visible is always false and setting it throws.
                return false;
            }
            set
            {
                throw new NotSupportedException(WebStringRes.sControlNonVisual(GetType().Name));
            }
        }
        /// <summary>
        /// Returns the <see cref="EcoSpacePool"/> ecospacetype assigned.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type EcoSpaceType
        {
            get
            {
                // Reuse the cached type only while it still matches EcoSpaceTypeName, or when it
                // was handed in through SetEcoSpaceTypeToAvoidLookupByNameInRuntime. Then a rename
                // at design time forces a new lookup, while a runtime-provided type is never
                // replaced by name resolution.
                if (m_EcoSpaceType != null && (m_EcoSpaceType.ToString() == EcoSpaceTypeName || m_EcoSpaceTypeWasRuntimeprovided))
                {
                    return m_EcoSpaceType;
                }
                m_EcoSpaceType = null;
                Type res = TypeSupport.ResolveType(EcoSpaceTypeName, this.Site, typeof(EcoSpace));

                // The resolved type is not cached in design mode, so the designer resolves it
                // again on each read as the user edits the type name.
                if (!DesignMode)
                    m_EcoSpaceType = res;
                return res;
            }
        }
        /// <summary>
        /// Returns the EcoSpaceType set in the <see cref="EcoSpaceTypeName"/> property. If no EcoSpaceType is specified, an InvalidOperationException is thrown.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type EnsuredEcoSpaceType
        {
            get
            {
                Type res = this.EcoSpaceType;
                if (res == null)
                {
                    if (string.IsNullOrEmpty(this.EcoSpaceTypeName))
                        throw new InvalidOperationException("EcoSpaceManager.EcoSpaceTypeName is empty, can't get an EcoSpace");
                    else
                        throw new InvalidOperationException(string.Format("Unable to resolve EcoSpaceManager.EcoSpaceTypeName ({0}) to an EcoSpace type", EcoSpaceTypeName));
                }
                return res;
            }
        }

        /// <summary>
        /// Allows provisioning of ecospacetype directly - avoids type resolution by name in runtime
        /// </summary>
        /// <param name="estype"></param>
        public void SetEcoSpaceTypeToAvoidLookupByNameInRuntime(Type estype)
        {
            // Setting this flag makes EcoSpaceType return the given type even when it does not
            // match EcoSpaceTypeName.
            m_EcoSpaceTypeWasRuntimeprovided = true;
            m_EcoSpaceType = estype;
        }

        /// <summary>
        /// OnPageError changes the PageErrorOccurred flag
        /// </summary>
        void OnPageError(object sender, EventArgs e)
        {
            m_PageErrorOccurred = true;
        }

        /// <summary>
        /// EcoSpaceTypeName defines the EcoSpaceType specifying the <see cref="EcoSpacePool"/> to use.
        /// </summary>
        [
        LocalizableDescription(typeof(WebStringRes), "sPropertyEcoSpaceTypeName"),
        LocalizableCategory(typeof(WebStringRes), "sCategoryTypes"),
        DefaultValue(""),
        TypeConverter("Eco.Handles.Design.EcoSpaceTypeNameTypeConverter, Eco.Handles.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c")
        ]
        public string EcoSpaceTypeName
        {
            get { return m_EcoSpaceTypeName; }
            set 
            
            {
                // Once a type is cached, the name can no longer change. This also holds for a type
                // set through SetEcoSpaceTypeToAvoidLookupByNameInRuntime, so that method must
                // come after the name is set, not before.
                if (m_EcoSpaceType != null) 
                    throw new InvalidOperationException(WebStringRes.sCantChangeTypeEcospaceActive);
                // The session key follows the type name only while it is empty or still equal to
                // the old name. For example, renaming from "A" to "B" moves a key of "A" to "B",
                // but a custom key "Cart" is kept.
                if (string.IsNullOrEmpty(m_SessionStateKey) || m_SessionStateKey.Equals(m_EcoSpaceTypeName))
                {
                    m_SessionStateKey = value;
                }
                m_EcoSpaceTypeName = value;
            }
        }

        /// <summary>
        /// Returns a service by a given type.
        /// </summary>
        /// <typeparam name="T">The type of the service to be returned.</typeparam>
        /// <returns>A service by a given type.</returns>
        public T GetEcoService<T>() where T : class
        {
            // Prefer the live EcoSpace when there is one. Reading EcoSpace here checks one out
            // outside design mode, so this call can acquire a space that OnUnload later returns.
            if (EcoSpace != null)
                return EcoSpace.GetEcoService<T>();
            Type ecospaceType = this.EcoSpaceType;
            // Only a name that cannot be resolved gives the default null here. In design mode
            // EcoSpace stays null, so the static type-system services are used instead.
            if (ecospaceType == null)
                return default(T);
            // The EcoSpace type must expose a public static parameterless GetTypeSystemService
            // method that returns an ITypeSystemService; otherwise an EcoException is thrown.
            MethodInfo mi = ecospaceType.GetMethod("GetTypeSystemService", BindingFlags.Static | BindingFlags.Public);
            if (mi == null)
                throw new EcoException(Eco.Handles.HandlesStringRes.sGetTypeSystemServiceMissing(ecospaceType.ToString()));
            ITypeSystemService ecoSpaceTypeManagerHandle = mi.Invoke(null, null) as ITypeSystemService;
            if (ecoSpaceTypeManagerHandle == null)
                throw new EcoException(Eco.Handles.HandlesStringRes.sNotATypeSystemProvider(ecospaceType.ToString()));
            return ecoSpaceTypeManagerHandle.StaticEcoServices.GetEcoService(typeof(T)) as T;
        }
        /// <summary>
        /// Returns the EcoSpace checked out from the <see cref="EcoSpacePool"/>. This property can return null if the page is in design-mode.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Eco.Handles.EcoSpace EcoSpace
        {
            get
            {
                // The space is fetched lazily once per page instance. Design mode never fetches
                // one, so this returns null there.
                if (m_EcoSpace == null && !DesignMode)
                {
                    // A GetEcoSpace handler replaces the default strategy fetch. Whatever it
                    // returns is handed back through the strategy handler in OnUnload.
                    if (GetEcoSpace != null)
                        m_EcoSpace = GetEcoSpace(GetStrategyhandler());
                    else
                        m_EcoSpace = GetStrategyhandler().GetEcoSpace();

                    // The error hook is attached only when a space is actually fetched and the
                    // control is on a page, so only pages that used a space can mark it for
                    // discarding.
                    if (base.Page != null)
                        base.Page.Error += new EventHandler(OnPageError);
                }
                return m_EcoSpace;
            }
        }

        /// <summary>
        /// Use the GetEcoSpace event if you want a custom implementation of geting an EcoSpace.
        /// </summary>
        public event GetEcoSpaceDelegate GetEcoSpace;

        /// <summary>
        /// SessionStateMode defines how to store the EcoSpace in session.
        /// </summary>
        [
        LocalizableDescription(typeof(WebStringRes), "sPropertySessionStateMode"),
        LocalizableCategory(typeof(WebStringRes), "sCategoryBehaviour"),
        DefaultValue(EcoSpaceStrategyHandler.SessionStateMode.Never), 
        ]
        public EcoSpaceStrategyHandler.SessionStateMode SessionStateMode
        {
            get { return m_SessionStateMode; }
            set { m_SessionStateMode = value; }
        }

        /// <summary>
        /// SessionStateKey defines a custom key to store the EcoSpace in session. By default the <see cref="EcoSpaceTypeName"/> is used as key.
        /// </summary>
        [
        LocalizableDescription(typeof(WebStringRes), "sPropertySessionStateKey"),
        LocalizableCategory(typeof(WebStringRes), "sCategoryBehaviour")
        ]
        public string SessionStateKey
        {
            get { return m_SessionStateKey; }
            set { m_SessionStateKey = value; }
        }

        /// <summary>
        /// UsePool specifies whether or not the EcoSpace is checked out from a pool.
        /// </summary>
        [
        LocalizableDescription(typeof(WebStringRes), "sPropertyUsePool"),
        LocalizableCategory(typeof(WebStringRes), "sCategoryBehaviour"),
        DefaultValue(true)
        ]
        public bool UsePool
        {
            get { return m_UsePool; }
            set { m_UsePool = value; }
        }

        private EcoSpaceStrategyHandler GetStrategyhandler()
        {
            // A new handler is built on each call from the current properties. Changing
            // SessionStateMode, SessionStateKey or UsePool between fetch and unload makes
            // ReturnEcoSpace use different settings than GetEcoSpace did. EnsuredEcoSpaceType
            // throws if the type cannot be resolved.
            return new EcoSpaceStrategyHandler(SessionStateMode, this.EnsuredEcoSpaceType, SessionStateKey, UsePool);
        }
        /// <summary>
        /// Clear the session state of this EcoSpace.
        /// </summary>
        public void ClearSessionState()
        {
            GetStrategyhandler().ClearSessionState();
        }

        /// <summary>
        /// Shortcut to update the database.
        /// </summary>
        public void UpdateDatabase()
        {
            // No space was fetched on this page, so there is nothing dirty to save.
            if (m_EcoSpace == null)
                return; //assume success since there were no instantiated EcoSpaceHandle
            IDirtyListService dls = EcoServiceHelper.GetDirtyListService(m_EcoSpace);
            IPersistenceService ps = EcoServiceHelper.GetPersistenceService(m_EcoSpace);
            // All dirty objects are saved in one call, not only those touched on this page.
            ps.UpdateDatabaseWithList<IObjectInstance>(dls.AllDirtyObjects());
        }

        /// <summary>
        /// Override onUnload to return EcoSpace to the pool.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnUnload(EventArgs e)
        {
            // The base unload runs first. The space is then returned, or discarded after a page
            // error, and the field is cleared so it is never returned twice.
            base.OnUnload(e);
            if (this.m_EcoSpace != null)
            {
                // After a page error the space is not handed back to the pool or session and is
                // just dropped.
                if (!m_PageErrorOccurred)	// if error occurred --> discard.
                    GetStrategyhandler().ReturnEcoSpace(m_EcoSpace);
                m_EcoSpace = null;
            }
        }


        #endregion

        /// <summary>
        /// Clears the pool.
        /// </summary>
        public void FlushPool()
        {
            // The pool is flushed only for this control's EcoSpace type. An unresolvable type name
            // throws instead.
            PoolHandler.GetPool().FlushPool(this.EnsuredEcoSpaceType);
        }
    }
}
