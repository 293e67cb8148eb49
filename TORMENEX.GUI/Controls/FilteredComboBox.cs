/*
 * A ComboBox that opens its drop-down as soon as the user types, and keeps the caret where the
 * user was typing when the control's own auto-completion selects the text. OnPreviewKeyDown
 * records the caret and raises isDropDowningWithAutoSelectInProgress only while it opens the
 * popup, and EditableTextBox_SelectionChanged reads that flag, the recorded caret and the one-shot
 * focus flag to collapse automatic selections. FilteredComboBox_SelectionChanged clears a selected
 * item that has no index, saving the text for the next key press to restore, and colours the arrow
 * by selection state. IsWaiting swaps the arrow for an animated wait image.
 */
using TORMENEX.GUI.Converters;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace TORMENEX.GUI.Controls
{
    class FilteredComboBox: ComboBox
    {
        #region DependencyProperties
        /// <summary>
        /// Before the template is applied PartWaitImage is null, so changing IsWaiting toggles
        /// nothing and the template's own visibility settings stay in force.
        /// </summary>
        public static readonly DependencyProperty IsWaitingProperty =
            DependencyProperty.Register("IsWaiting", typeof (bool), typeof (FilteredComboBox),
                                        new PropertyMetadata(false, (d, e) =>
                                            {
                                                var comboBox=d as FilteredComboBox;
                                                var isWaiting = (bool) e.NewValue;

                                                if (comboBox.PartWaitImage != null)
                                                {
                                                    if (isWaiting == true)
                                                    {
                                                        comboBox.PartArrow.Visibility = Visibility.Collapsed;
                                                        comboBox.PartWaitImage.Visibility = Visibility.Visible;
                                                    }
                                                    else
                                                    {
                                                        comboBox.PartArrow.Visibility = Visibility.Visible;
                                                        comboBox.PartWaitImage.Visibility = Visibility.Collapsed;
                                                    }
                                                }
                                                
                                            }));

        #endregion \ DependencyProperties

        #region Members
        /// <summary>
        /// Raised only for the duration of the IsDropDownOpen assignment, so selection changes
        /// raised synchronously while the popup opens count as automatic.
        /// </summary>
        private bool isDropDowningWithAutoSelectInProgress;
        private int caretIndexBeforeDropDown;
        /// <summary>
        /// Text saved when the selected item is cleared for having no index; OnPreviewKeyDown
        /// writes it back on the next key press and lowers wasSelectedItemReset.
        /// </summary>
        private string textBeforeWasSelectedItemReset;
        private bool wasSelectedItemReset;
        /// <summary>
        /// One-shot flag: only the first text selection change after focus is treated as automatic,
        /// then it is cleared.
        /// </summary>
        private bool isGotFocus;
        #endregion \ Members

        #region Properties
        /// <summary>
        /// Each template part is looked up by name on every access and is null until the template
        /// is applied or if the template lacks that part.
        /// </summary>
        internal TextBox EditableTextBox
        {
            get { return GetTemplateChild("PART_EditableTextBox") as TextBox; }
        }

        private Popup PartPopup
        {
            get { return GetTemplateChild("PART_Popup") as Popup; }
        }

        private Path PartArrow
        {
            get { return GetTemplateChild("PART_Arrow") as Path; }
        }

        private Image PartWaitImage
        {
            get { return GetTemplateChild("PART_WaitImage") as Image; }
        }

        public bool IsWaiting
        {
            get { return (bool)GetValue(IsWaitingProperty); }
            set { SetValue(IsWaitingProperty, value); }
        }
        #endregion \ Properties

        #region Constructor
        public FilteredComboBox()
        {
            this.SelectionChanged += FilteredComboBox_SelectionChanged;
        }
        #endregion \ Constructor

        #region Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // In the designer only the background is set; no handlers are attached and no wait
            // image binding is made.
            if (GUIUtils.IsDesignMode(this))
            {
                if (EditableTextBox != null)
                {
                    EditableTextBox.Background = Brushes.White;
                }
            }
            else
            {
                if (EditableTextBox != null)
                {
                    EditableTextBox.AutoWordSelection = false;
                    EditableTextBox.SelectionChanged += EditableTextBox_SelectionChanged;
                    EditableTextBox.GotFocus += EditableTextBox_GotFocus;

                    // With no Path or Source the binding takes the wait image's DataContext and
                    // passes it through NullToImageConverter at the 16x16 loader size.
                    Binding myBinding = new Binding();
                    myBinding.Converter = new NullToImageConverter() { LoaderSize = NullToImageConverter.ImageSize.Size16x16 };
                    PartWaitImage.SetBinding(Behaviours.ImageBehavior.AnimatedSourceProperty, myBinding);
                }
            }
        }

        private void FilteredComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An index of -1 with a non-null item means the item is not among the current items;
            // the text is saved first so the next key press can restore it with the caret at its
            // end.
            if (SelectedIndex == -1 && SelectedItem != null)
            {
                textBeforeWasSelectedItemReset = Text;
                wasSelectedItemReset = true;
                SelectedItem = null;
            }

            if (PartArrow != null)
            {
                // The arrow is red whenever nothing is selected, such as after typing text that
                // matches no item, and black otherwise.
                if (SelectedIndex == -1)
                {
                    this.PartArrow.Fill = Brushes.Red;
                }
                else
                {
                    this.PartArrow.Fill = Brushes.Black;
                }
            }
        }

        private void EditableTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            isGotFocus = true;
        }

        private void EditableTextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                return;
            }

            var shiftPressed = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            var arrowKeyPressed = Keyboard.IsKeyDown(Key.Left) || Keyboard.IsKeyDown(Key.Right);

            // Leaves when the text is empty, the caret is already at the end, or a partial
            // selection exists; a selection of the whole text is still handled when no item is
            // selected or Shift or Left/Right is held.
            if (EditableTextBox.Text.Length == 0 ||
                EditableTextBox.CaretIndex == EditableTextBox.Text.Length ||
                EditableTextBox.SelectionLength > 0 // this expression prevents mouse selections coding
                && !(EditableTextBox.SelectionLength == EditableTextBox.Text.Length && (SelectedItem == null || shiftPressed || arrowKeyPressed)) // combobox autoselect coding
                )
            {
                return;
            }

            var isAutoSelection = isDropDowningWithAutoSelectInProgress || isGotFocus;
            if (isGotFocus)
            {
                isGotFocus = false;
            }

            if (!isAutoSelection)
            {
                // Outside the drop-down and focus cases a selection counts as automatic only when
                // the call stack names SelectAll, SelectJustThisItem, the Text setter or a
                // dispatcher callback; any other source is left as the user made it.
                var stackTrace = Environment.StackTrace;
                isAutoSelection = stackTrace.Contains("SelectAll") || stackTrace.Contains("SelectJustThisItem") || stackTrace.Contains("set_Text") || stackTrace.Contains("DispatcherOperation.Invoke()");
                if (!isAutoSelection)
                {
                    return;
                }
            }

            // Setting CaretIndex collapses the selection; for example, with "ab" typed and the
            // caret at 2, an automatic select-all of "abc" during opening returns the caret to 2,
            // otherwise the caret goes to the end.
            if (isAutoSelection && EditableTextBox.SelectionLength > 0)
            {
                if (isDropDowningWithAutoSelectInProgress)
                {
                    EditableTextBox.CaretIndex = caretIndexBeforeDropDown;
                }
                else
                {
                    EditableTextBox.CaretIndex = EditableTextBox.Text.Length;
                }
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // This restore runs before the editable check, so it happens on any key press after
            // the item was cleared.
            if (wasSelectedItemReset)
            {
                wasSelectedItemReset = false;
                Text = textBeforeWasSelectedItemReset;
                EditableTextBox.CaretIndex = Text.Length;
            }

            if (!IsEditable)
            {
                return;
            }

            var enterOrEscKeyPressed = e.Key == Key.Tab || e.Key == Key.Return || e.Key == Key.Escape;
            var deleteKeyPressed = e.Key == Key.Delete;
            var backspaceKeyPressed = e.Key == Key.Back;
            // Ctrl shortcuts, Tab, Return, Escape, Delete and Backspace leave without opening the
            // drop-down or moving the caret.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || enterOrEscKeyPressed || deleteKeyPressed || backspaceKeyPressed)
            {
                return;
            }

            var arrowUpOrDownKeyPressed = e.Key == Key.Up || e.Key == Key.Down;

            if (!enterOrEscKeyPressed && !IsDropDownOpen)
            {
                isDropDowningWithAutoSelectInProgress = true;
                //OnPreviewKeyDown method runs before standard put text in the box action so we have typed text in EditierableTextbox.Text
                caretIndexBeforeDropDown = EditableTextBox.CaretIndex;
                IsDropDownOpen = true;
                isDropDowningWithAutoSelectInProgress = false;
            }

            if (arrowUpOrDownKeyPressed)
            {
                // Up or Down with nothing selected and items present selects the first item, then
                // the caret goes to the end of the text.
                if (SelectedIndex == -1 && HasItems)
                {
                    NavigateByDownArrow();
                }

                if (Text != null && Text.Length > 0)
                {
                    EditableTextBox.CaretIndex = Text.Length;
                }
            }

            if (enterOrEscKeyPressed)
            {
                if (Text != null)
                {
                    // required for not perfect selection detection algorithm
                    if (SelectedItem != null && SelectedItem.ToString() != Text)
                    {
                        Text = SelectedItem.ToString();
                    }

                    EditableTextBox.CaretIndex = Text.Length;
                    IsDropDownOpen = false;
                }
            }
        }

        private void NavigateByDownArrow()
        {
            SelectedIndex = 0;
            if (SelectedIndex == -1)
            {
                SelectedIndex = 0;
            }
        }

        #endregion \ Methods
    }
}
