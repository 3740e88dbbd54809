/*
 * Provides the editor that EditableTextBlock shows in edit mode: an adorner whose only visual
 * child is a text box bound to the block's TextForEdit. InitForEdit loads and selects the text and
 * saves a revert copy. Return pushes the text into TextForEdit and then on to its source. Escape
 * restores the saved copy and cancels. The text box's focus and key-up events pass through to the
 * block, which ends the edit.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace EditBlock
{

    public class TextBoxInEditableTextBlock : TextBox
    {
        //All the logic of this class will be in the adorner
    }

    public class EditableTextBlockAdorner : Adorner
    {
        private readonly VisualCollection _collection;
        private readonly TextBox _textBox;
        private readonly TextBlock _textBlock;

        private string _revertValue;

        public EditableTextBlockAdorner(EditableTextBlock adornedElement)
            : base(adornedElement)
        {
            _collection = new VisualCollection(this);
            _textBox = new TextBoxInEditableTextBlock();
            _textBlock = adornedElement;
            _textBox.Focusable = true;

            // The binding source is the block itself, so the text box edits TextForEdit and not
            // the block's displayed Text.
            Binding binding = new Binding("TextForEdit") { Source = adornedElement };
            _textBox.SetBinding(TextBox.TextProperty, binding);

            _textBox.AcceptsReturn = true;
            // Copied once at construction, since the block builds the adorner only once.
            _textBox.MaxLength = adornedElement.MaxLength;
            _textBox.PreviewKeyDown += _textBox_PreviewKeyDown;
            _textBox.FontSize = _textBlock.FontSize;
            _collection.Add(_textBox);
        }

        internal void InitForEdit()
        {
            BindingExpression be = _textBox.GetBindingExpression(TextBox.TextProperty);

            if (be != null)
            {
                be.UpdateTarget();
                _textBox.SelectAll();
                // Saved after UpdateTarget, so Escape restores the value from the start of this
                // edit.
                _revertValue = _textBox.Text;
            }
        }

        private void _textBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Marking the key handled keeps the text box, which accepts returns, from acting
                // on it itself.
                e.Handled = true;
                _textBox.Text = _revertValue;
                (_textBlock as EditableTextBlock).CancelEdit();
            }
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                BindingExpression tbe = _textBox.GetBindingExpression(TextBox.TextProperty);
                // The text box is pushed first so that TextForEdit holds the new text before it is
                // sent on to its own source.
                if (tbe != null) tbe.UpdateSource();
                BindingExpression be = (_textBlock as EditableTextBlock).GetBindingExpression(EditableTextBlock.TextForEditProperty);

                if (be != null) be.UpdateSource();
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _collection[index];
        }

        protected override int VisualChildrenCount
        {
            get { return _collection.Count; }
        }

        protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
        {
            // Example: a block measured at 100 by 20 gets a 150 by 30 text box; focus is requested
            // on every arrange pass.
            _textBox.Arrange(new System.Windows.Rect(0, 0, _textBlock.DesiredSize.Width + 50, _textBlock.DesiredSize.Height * 1.5));
            _textBox.Focus();
            return finalSize;
        }

        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            // Uses the same extra 50 of width as the text box, but only the block's own height.
            drawingContext.DrawRectangle(null, new System.Windows.Media.Pen(), new System.Windows.Rect(0, 0, _textBlock.DesiredSize.Width + 50, _textBlock.DesiredSize.Height));
        }

        public event System.Windows.RoutedEventHandler TextBoxLostFocus
        {
            add { _textBox.LostFocus += value; }
            remove { _textBox.LostFocus -= value; }
        }

        public event System.Windows.Input.KeyEventHandler TextBoxKeyUp
        {
            add { _textBox.KeyUp += value; }
            remove { _textBox.KeyUp -= value; }
        }

    }

}
