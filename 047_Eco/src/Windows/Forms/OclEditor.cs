/*
 * A dialog for editing an expression, rechecking it against a context classifier through the type
 * service every time the text changes. The constructor lays out a text box, a status label and
 * four buttons, wires the text box to Check, and runs Check once so the text passed in is judged
 * before any edit. Check writes the status text and colour and enables OK only for a valid result.
 * The Model and Analyze buttons only raise events, so the host decides what they do.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Windows.Forms
{
  /// <summary>
  /// The expression editor dialog: the expression in a text box, checked against the context
  /// type with the type service as it is typed; the status line shows the result type or the
  /// error. OK is offered only for a valid expression (of the expected type, when one is given).
  /// </summary>
  public class OclEditor : Form
  {
    private readonly ITypeService m_TypeService;
    private readonly IClassifier m_Context;
    private readonly IClassifier m_ExpectedType;
    private readonly IExternalVariableList m_Variables;
    private readonly TextBox m_Expression = new TextBox();
    private readonly Label m_Status = new Label();
    private readonly Button m_Ok = new Button();
    private readonly Button m_Cancel = new Button();
    private readonly Button m_ModelAccess = new Button();
    private readonly Button m_Analyze = new Button();

    public event EventHandler OnModelAccess;
    public event EventHandler OnExpressionAnalyze;

    public OclEditor(string header, bool binariesOutOfDate, string expression, ITypeService typeService, IEcoTypeSystem typeSystem,
      IExternalVariableList variables, IClassifier context, IClassifier expectedType, IHelpService helpService)
    {
      m_TypeService = typeService;
      m_Context = context;
      m_ExpectedType = expectedType;
      m_Variables = variables;
      // The title is the header, then the context name in parentheses when a context is given,
      // then the out-of-date note; for example header "Edit" with context "Person" gives "Edit
      // (Person)".
      Text = header + (context != null ? " (" + context.Name + ")" : "") + (binariesOutOfDate ? " - binaries out of date" : "");
      ClientSize = new Size(520, 220);
      StartPosition = FormStartPosition.CenterScreen;
      m_Expression.Multiline = true;
      m_Expression.ScrollBars = ScrollBars.Vertical;
      m_Expression.Bounds = new Rectangle(8, 8, 504, 130);
      m_Expression.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      m_Expression.Text = expression ?? "";
      // Every edit reruns Check, so the status line and the OK button always follow the current
      // text.
      m_Expression.TextChanged += delegate { Check(); };
      m_Status.Bounds = new Rectangle(8, 144, 504, 32);
      m_Status.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      m_ModelAccess.Text = "Model...";
      m_ModelAccess.Bounds = new Rectangle(8, 184, 80, 26);
      // With no handler attached the event is null and the click does nothing.
      m_ModelAccess.Click += delegate { if (OnModelAccess != null) OnModelAccess(this, EventArgs.Empty); };
      m_Analyze.Text = "Analyze";
      m_Analyze.Bounds = new Rectangle(96, 184, 80, 26);
      m_Analyze.Click += delegate { if (OnExpressionAnalyze != null) OnExpressionAnalyze(this, EventArgs.Empty); };
      m_Ok.Text = "OK";
      m_Ok.DialogResult = DialogResult.OK;
      m_Ok.Bounds = new Rectangle(344, 184, 80, 26);
      m_Cancel.Text = "Cancel";
      m_Cancel.DialogResult = DialogResult.Cancel;
      m_Cancel.Bounds = new Rectangle(432, 184, 80, 26);
      foreach (Button b in new Button[] { m_ModelAccess, m_Analyze, m_Ok, m_Cancel })
        b.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      // All four buttons are first anchored bottom-right, then the left pair is re-anchored
      // bottom-left, so on resize OK and Cancel follow the right edge while these two stay at the
      // left.
      m_ModelAccess.Anchor = m_Analyze.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      Controls.AddRange(new Control[] { m_Expression, m_Status, m_ModelAccess, m_Analyze, m_Ok, m_Cancel });
      AcceptButton = m_Ok;
      CancelButton = m_Cancel;
      // This first check sets the status and OK state for the initial expression.
      Check();
    }

    /// <summary>The expression as edited.</summary>
    public string OclExpr
    {
      get { return m_Expression.Text; }
      set { m_Expression.Text = value; }
    }

    /// <summary>The status line: the result type of the expression, or why it is not valid.</summary>
    public string Status
    {
      get { return m_Status.Text; }
    }

    public void HideModelAccessButton()
    {
      m_ModelAccess.Visible = false;
    }

    public void HideExpressionAnalyzeButton()
    {
      m_Analyze.Visible = false;
    }

    /// <summary>
    /// Checks the expression; true when it is valid. Without a type service nothing is checked.
    /// </summary>
    public bool Check()
    {
      bool valid = true;
      if (m_TypeService != null)
      {
        try
        {
          IClassifier type = m_TypeService.ExpressionType(OclExpr, m_Context, true, m_Variables);
          // A null result type, or no expected type, counts as valid; for example, with an
          // expected type of Integer, an expression of type String is rejected with both names
          // shown.
          if (m_ExpectedType != null && type != null && !type.ConformsTo(m_ExpectedType))
          {
            valid = false;
            m_Status.Text = "The expression is of type " + type.Name + ", expected " + m_ExpectedType.Name;
          }
          else
            m_Status.Text = "Type: " + (type != null ? type.Name : "");
        }
        catch (Exception ex)
        {
          // Any exception from the type service makes the expression invalid, and its message
          // becomes the status text.
          valid = false;
          m_Status.Text = ex.Message;
        }
      }
      // Without a type service valid stays true, so OK stays enabled and the status text is left
      // as it was.
      m_Status.ForeColor = valid ? SystemColors.ControlText : Color.Red;
      m_Ok.Enabled = valid;
      return valid;
    }
  }
}
