using Eco.Framework.DefaultImpl;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Handles
{
    /// <summary>
    /// An EcoSpace over a type system built at run time (a prototype run of a model in the
    /// designer) instead of one read from the attributes of compiled classes.
    /// </summary>
    public class PrototypeEcoSpace : DefaultEcoSpace
    {
        private ITypeSystemService m_TypeSystemService;

        public PrototypeEcoSpace(IEcoTypeSystem typeSystem)
            : base(typeSystem)
        {
        }

        /// <summary>Runs inside the base constructor: the type system service is made before the services are registered.</summary>
        public override void Initialize(IEcoTypeSystem typeSystem)
        {
            m_TypeSystemService = new TypeSystemServiceImpl(typeSystem);
            base.Initialize(typeSystem);
        }

        protected override ITypeSystemService GetTypeSystemProvider()
        {
            return m_TypeSystemService;
        }

        /// <summary>How far the model's classes were dressed with compiled code (set by the prototype run).</summary>
        public CodeDressingEnum CodeDressing { get; set; }

        /// <summary>The time of the newest compiled code that the classes were dressed with.</summary>
        public System.DateTime CodeDressingLatestCodeChangeTime { get; set; }

        /// <summary>The dressing and the time of its code, for logs and status pages.</summary>
        public string CodeDressingInfo
        {
            get { return CodeDressing + (CodeDressingLatestCodeChangeTime == System.DateTime.MinValue ? "" : ", code of " + CodeDressingLatestCodeChangeTime.ToString("yyyy-MM-dd HH:mm")); }
        }

        /// <summary>Ends the run: the space is deactivated, unsaved changes are dropped.</summary>
        public override void CleanForFree()
        {
            if (Active)
            {
                AllowDeactivateDirty = true;
                Active = false;
            }
            base.CleanForFree();
        }
    }
}
