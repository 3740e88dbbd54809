namespace Eco.UmlRt.Impl {
	public sealed class OclExpression : IExpression {
		/// <summary>
		/// Empty is shared; the body cannot be changed after construction, so sharing it is
		/// harmless.
		/// </summary>
		static OclExpression m_Empty = new OclExpression("");

		public OclExpression(string Body) {
			m_Body = Body ;
		}

		string m_Body;

		public string Body { get { return m_Body; } }

		/// <summary>
		/// The language is always "OCL", whatever the body holds.
		/// </summary>
		public string Language { get { return "OCL" ; } }

		public static OclExpression Empty { get { return m_Empty; } }
	}

	/// <summary>Class to represent an OCL activity, i.e. an OCL body to be executed for some purpose.</summary>
	public sealed class OclActivity : IActivity {
		static OclActivity m_Empty = new OclActivity("");

		public OclActivity(string Body) {
			m_Body = Body;
		}

		string m_Body;

		public string Body { get { return m_Body; } }

		public string Language { get { return "OCL"; } }

		public static OclActivity Empty { get { return m_Empty; } }
	}
}
