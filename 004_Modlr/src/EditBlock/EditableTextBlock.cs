/*
 * Turns a text block into an in-place editor. Setting IsInEditMode to true lays an
 * EditableTextBlockAdorner with a text box over the block, and setting it false removes the
 * adorner. An edit is committed on Return key-up or when the text box loses focus. It is cancelled
 * through CancelEdit, which the adorner calls on Escape. The _isCancel flag tells the mode-change
 * callback which of the two it is handling.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace EditBlock
{
    public class EditableTextBlock : TextBlock
    {
        /// <summary>
        /// Built on the first entry into edit mode and reused afterwards, so its two event handlers
        /// are attached only once.
        /// </summary>
        private EditableTextBlockAdorner _adorner;
        /// <summary>
        /// True only while closing an edit that CancelEdit ended; reset at the start of every edit.
        /// </summary>
        private bool _isCancel;

        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(EditableTextBlock), new UIPropertyMetadata(false, IsInEditModeUpdate));

        //Boolean value for the Mode of this block
        public bool IsInEditMode
        {
            get { return (bool)GetValue(IsInEditModeProperty); }
            set { SetValue(IsInEditModeProperty, value); }
        }

        //This method will be called every time, when we change the Mode

        private static void IsInEditModeUpdate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            //Here we need to add or remove Adorner from AdornerLayer
            var control = obj as EditableTextBlock;

            if (control != null)
            {
                AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(control);
                // With no adorner layer there is nowhere to show the editor, so the change is
                // ignored and OnIsInEditChanged is not raised.
                if (adornerLayer == null) return;
                if (control.IsInEditMode)
                {
                    control._isCancel = false;
                    if (control._adorner == null)
                    {
                        control._adorner = new EditableTextBlockAdorner(control);
                        control._adorner.TextBoxKeyUp += control.TextBoxKeyUp;
                        control._adorner.TextBoxLostFocus += control.TextBoxLostFocus;
                    }

                    // Added on each entry and removed by CloseEdit on exit; InitForEdit must
                    // follow the add so the text box gets fresh text and a full selection.
                    adornerLayer.Add(control._adorner);
                    control._adorner.InitForEdit();
                }
                else
                {
                    control.CloseEdit();
                    if (!control._isCancel)
                    {
                        // On commit, TextForEdit is reloaded from its bound source; after a cancel
                        // this is skipped.
                        BindingExpression be = control.GetBindingExpression(TextForEditProperty);

                        if (be != null)
                        {
                            be.UpdateTarget();
                        }
                    }
                }

                if (control.OnIsInEditChanged != null) control.OnIsInEditChanged(control, EventArgs.Empty);
            }
        }
        public event EventHandler<EventArgs> OnIsInEditChanged;

        internal void CancelEdit()
        {
            // Set before the property change because the change callback runs inside the setter
            // and reads this flag.
            _isCancel = true;
            IsInEditMode = false;
        }

        internal void CloseEdit()
        {
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this);
            if (adornerLayer == null) return;
            // GetAdorners returns null when the block has no adorners; every
            // EditableTextBlockAdorner found is removed, not only _adorner.
            var ads = adornerLayer.GetAdorners(this);
            if (ads != null)
            {
                foreach (Adorner ad in ads)
                {
                    if (ad is EditableTextBlockAdorner)
                    {
                        adornerLayer.Remove(ad);
                    }
                }
            }
        }
        //Text proerty
        //Another DependencyProperty to keep text value of the block

        public static readonly DependencyProperty TextForEditProperty = DependencyProperty.Register("TextForEdit", typeof(string), typeof(EditableTextBlock), new UIPropertyMetadata(TextForEditChanged));

        //Wrapper for this property
        public string TextForEdit
        {
            get { return (string)GetValue(TextForEditProperty); }
            set { SetValue(TextForEditProperty, value); }
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        /// <summary>
        /// Read once, when the adorner is built; with the default of 0 the text box applies no
        /// length limit.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register("MaxLength", typeof(int), typeof(EditableTextBlock), new UIPropertyMetadata(0));


        public static void TextForEditChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        //This is very dirty, because we need to place this code inside of the Adorner
        private void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the text box commits, because _isCancel stays false.
            IsInEditMode = false;
        }

        /// <summary>
        /// Return key-down is handled in the adorner first, which pushes the text; the edit closes
        /// here when the key is released.
        /// </summary>
        private void TextBoxKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                IsInEditMode = false;
            }
        }

        /// <summary>
        /// 2 click starts edit instead of selection
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // A middle-button press starts editing on its own, while other buttons need ClickCount
            // of exactly 2, so a triple click (3) does nothing; base.OnMouseDown is not called.
            if (e.MiddleButton == MouseButtonState.Pressed)
            {
                IsInEditMode = true;
            }
            else if (e.ClickCount == 2)
                IsInEditMode = true;
        }

    }
}
