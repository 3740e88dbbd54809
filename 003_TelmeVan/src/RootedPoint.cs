/*
 * RootedPoint is a model-managed diagram point whose position is stored relative to the element it
 * is attached to. ResolvePlaced finds that element from the instance's runtime subtype.
 * GetScreenPos then adds this point's own x and y offsets to that element's position. The four
 * properties are read and written through eco_Content by fixed slot numbers, which
 * Eco_LoopbackIndices repeats as constants. The three constructors cover creation with a service
 * provider, wrapping existing content, and offline use.
 */
namespace TelmeVan
{

	/// <summary>
	/// Represents a RootedPoint in the system. <para> Inheritance: BaseViaPoint </para>
	/// </summary>
	[global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "e6cace48-fe00-4163-a75b-b7cd820a1496")]
	[global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultColor", "-922748211")]
	[global::Eco.UmlCodeAttributes.PreserveAttribute()]
	[global::Eco.UmlCodeAttributes.ChecksumAttribute(-2094030565)]
	public class RootedPoint : BaseViaPoint
	{
		#region Non-optimistic services


		/// <summary>
		/// Type checks run in order and the first match wins: the four connection subtypes return
		/// PlacedClass, and the two transition ends return PlacedState.
		/// </summary>
		public DiagramPlaced ResolvePlaced()
		{
			if (this is GeneralizationConnection)
				return (this as GeneralizationConnection).PlacedClass;
			else if (this is SpecializationConnection)
				return (this as SpecializationConnection).PlacedClass;
			else if (this is AssociationConnection)
				return (this as AssociationConnection).PlacedClass;
			else if (this is AssociationEndConnection)
				return (this as AssociationEndConnection).PlacedClass;
			else if (this is TransitionSource)
				return (this as TransitionSource).PlacedState;
			else if (this is TransitionTarget)
				return (this as TransitionTarget).PlacedState;

			// Reached when the instance is none of the listed subtypes, such as a plain
			// RootedPoint, so callers must handle null.
			return null;

		}

		/// <summary>
		/// With an anchor at (100, 40) and this point at x = 5, y = -10, the result is (105, 30).
		/// </summary>
		public override PointNoUI GetScreenPos()
		{
			var pc = this.ResolvePlaced();
			if (pc != null)
			{
				// The anchor's nesting-safe position is the origin, and this point's x and y are
				// offsets from it.
				var pos = pc.GetXYNestingSafe();
				return new PointNoUI(pos.X + this.x, pos.Y + this.y);
			}

			// A point with no resolvable anchor gets default(PointNoUI) and no offset.
			return default(PointNoUI);
		}

		#endregion

		#region Constructors using IEcoServiceProvider

		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public RootedPoint(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base(serviceProvider)
		{
			try
			{
				// initialize eco service members
				#region Constructor Method Call - RootedPoint(IEcoServiceProvider serviceProvider)
				#endregion

				// initialize non-service members
				#region First Call in User-Written Constructor - RootedPoint(IEcoServiceProvider serviceProvider)
				#endregion
			}
			catch (global::System.Exception)
			{
				// The partly built object is deinitialized before the rethrow, and `throw;` keeps
				// the original stack trace.
				this.Deinitialize(serviceProvider);
				throw;
			}
		}

		#endregion

		#region Internal constructor
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public RootedPoint(global::Eco.ObjectImplementation.IContent content) : base(content)
		{
			// do not call any methods here (not even virtual methods), since all members might not be available in this state.
		}
		#endregion

		#region User defined default constructor
		/// <summary>
		/// The properties below all go through eco_Content, so without these offline values they
		/// would dereference null when no service provider exists.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public RootedPoint() : base()
		{
			// To avoid getting NullRefernceExceptions in UML created code, we have to initialize the Content.
			this.eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
		}
		#endregion

		#region Set members by index
		/// <summary>
		/// Every index goes to the base implementation unchanged, and this class adds no handling
		/// of its own.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			base.set_MemberByIndex (index, value);
		}
		#endregion

		#region Get Members by index
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public override object get_MemberByIndex(int index)
		{
			// Like the setter, the getter defers fully to the base class for every index.
			return base.get_MemberByIndex(index);
		}
		#endregion

		#region Element Members

		#region Property LabelAngle: Gettable, Settable(?)

		/// <summary>
		/// Slot 9 here must match Eco_LoopbackIndices.LabelAngle, and the getter casts the stored
		/// object to double.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "{22f92adc-ac14-4443-baa7-bfa8ee4c20ac}", Index = 9)]
		[global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("ModelLayer.DefaultValue", "0")]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public double LabelAngle { get { return (double)eco_Content.get_MemberByIndex_OfflineAware(9, typeof(double)); } set { eco_Content.set_MemberByIndex_OfflineAware(9, value, "LabelAngle"); } }
		#endregion

		#region Property LabelDistance: Gettable, Settable(?)

		/// <summary>
		/// Slot 10 must match Eco_LoopbackIndices.LabelDistance.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "{6e2ca67b-caa1-4e8c-b24f-a294b1dd4416}", Index = 10)]
		[global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("ModelLayer.DefaultValue", "0")]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public double LabelDistance { get { return (double)eco_Content.get_MemberByIndex_OfflineAware(10, typeof(double)); } set { eco_Content.set_MemberByIndex_OfflineAware(10, value, "LabelDistance"); } }
		#endregion

		#region Property ViaPointsStartsHere: Gettable, Settable(.)

		/// <summary>
		/// Slot 11 is stored and read back as a bool.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "48a9769e-25a0-4a5e-9286-ff4962d585c4", Index = 11)]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public bool ViaPointsStartsHere { get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(11, typeof(bool)); } set { eco_Content.set_MemberByIndex_OfflineAware(11, value, "ViaPointsStartsHere"); } }
		#endregion

		#region Property SideToUse: Gettable, Settable(.)

		/// <summary>
		/// Slot 12 is stored and read back as an int.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "fd8935e9-4b40-4648-9177-13fb9ea95801", Index = 12)]
		[global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public int SideToUse { get { return (int)eco_Content.get_MemberByIndex_OfflineAware(12, typeof(int)); } set { eco_Content.set_MemberByIndex_OfflineAware(12, value, "SideToUse"); } }
		#endregion
		#endregion



		#region Loopback Indices
		/// <summary>
		/// These constants mirror the slot numbers hard-coded in the property accessors above, so
		/// the two must change together.
		/// </summary>
		public struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember = 9;
			public const int LabelAngle = 9;
			public const int LabelDistance = 10;
			public const int ViaPointsStartsHere = 11;
			public const int SideToUse = 12;
			/// <summary>
			/// The count is one past the last slot used here, so 13 equals 12 + 1.
			/// </summary>
			public const int Eco_MemberCount = 13;
		}
		#endregion

	}
}
