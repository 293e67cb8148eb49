/*
 * A WPF input control that holds three editors (a combo box, a single-line text box and a
 * multi-line text box) and shows only the one that matches Mode. The Text dependency property
 * stays in step with the visible editor in both directions. Its change callback pushes a new value
 * into the editor, and each editor's TextChanged handler writes back into Text. Items works only
 * in combo mode, and the constructor starts the control in Text mode, so Items returns null until
 * Mode is set to Combo. The Paste and Clear buttons act on the editor that the current mode
 * selects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// Логика взаимодействия для SelectorControl.xaml
    /// </summary>
    public partial class SelectorControl : BaseControl , ISelector
    {
        #region IsCustomEnabledProperty
        /// <summary>
        /// Registered with a default value of true.
        /// </summary>
        public static readonly DependencyProperty IsCustomEnabledProperty = DependencyProperty.Register("IsCustomEnabled", typeof(bool), typeof(SelectorControl), new PropertyMetadata(true));
        public bool IsCustomEnabled
        {
            get { return (bool)GetValue(IsCustomEnabledProperty); }
            set { SetValue(IsCustomEnabledProperty, value); }
        }
        #endregion



        /// <summary>
        /// Инициализация всех компонентов
        /// </summary>
        public SelectorControl()
        {
            InitializeComponent();

            btnPaste.Title = Localizator.CreateString("Paste");
            btnClear.Title = Localizator.CreateString("Clear");


            // The combo box is editable, so text typed into it, and not only a picked item,
            // reaches Text through innerComboBox_TextChanged.
            innerComboBox.IsEditable = true;
            // Setting Mode through the property runs the visibility and height rules. It also
            // replaces the field's initial Combo value, so a new control starts in Text mode with
            // a height of 23.
            Mode = SelectorMode.Text;
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            if (Mode == SelectorMode.MultiLineText)
            {
                innerMultilineTextBox.Paste();
                return;
            }

            if (Mode == SelectorMode.Text)
            {
                innerTextBox.Paste();
                return;
            }

            // Reached only in Combo mode, where the paste goes into the combo box's editable text
            // part.
            innerComboBox.EditableTextBox.Paste();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // The Clear button is visible only in multi-line mode, but this check also allows Text
            // mode. Setting Text to empty reaches the visible box through the property callback.
            if (Mode == SelectorMode.MultiLineText || Mode == SelectorMode.Text)
            {
                Text = string.Empty;
            }
        }

        private SelectorMode mode = SelectorMode.Combo;
        /// <summary>
        /// Режим отображения строки ввода
        /// </summary>
        public SelectorMode Mode
        {
            get
            {
                return mode;
            }
            set
            {
                mode = value;

                // Each mode makes exactly one editor visible. Hidden, unlike Collapsed, keeps the
                // other two in the layout.
                innerComboBox.Visibility = value == SelectorMode.Combo ? Visibility.Visible : Visibility.Hidden;
                innerTextBox.Visibility = value == SelectorMode.Text ? Visibility.Visible : Visibility.Hidden;
                innerMultilineTextBox.Visibility = value == SelectorMode.MultiLineText ? Visibility.Visible : Visibility.Hidden;

                // Single-line modes get a height of 23 and multi-line mode gets 100. For example,
                // switching from Text to MultiLineText grows the control from 23 to 100.
                if (mode == SelectorMode.Combo || mode == SelectorMode.Text)
                {
                    Height = 23;
                }
                else
                {
                    Height = 100;
                }

                // Clear copies the multi-line editor's visibility, so it shows only in
                // MultiLineText mode.
                btnClear.Visibility = innerMultilineTextBox.Visibility;
            }
        }


        #region TextProperty

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(SelectorControl), new PropertyMetadata(string.Empty, (d, e) =>
        {
            // Изменен текст
            SelectorControl selectorControl = d as SelectorControl;
            // A null value, such as Text set to null, is turned into an empty string before the
            // comparison.
            string text = e.NewValue as string;

            if (text == null)
            {
                text = string.Empty;
            }

            // Only the editor for the current mode is updated. The equality check ends the round
            // trip in which that editor's TextChanged handler sets Text again to the same value.
            if (selectorControl.Mode == SelectorMode.Combo)
            {
                if (!string.Equals(selectorControl.innerComboBox.Text, text))
                {
                    selectorControl.innerComboBox.Text = text;
                }
            }
            else if (selectorControl.Mode == SelectorMode.Text)
            {
                if (!string.Equals(selectorControl.innerTextBox.Text, text))
                {
                    selectorControl.innerTextBox.Text = text;
                }
            }
            else
            {
                if (!string.Equals(selectorControl.innerMultilineTextBox.Text, text))
                {
                    selectorControl.innerMultilineTextBox.Text = text;
                }
            }
        }));
        /// <summary>
        /// Свойство выбранного элемента
        /// </summary>
        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// The getter returns null outside Combo mode, and the setter does nothing there. In Combo
        /// mode the setter clears the existing items, then adds each element of the given sequence
        /// in order.
        /// </summary>
        public IEnumerable Items
        {
            get
            {
                if (mode == SelectorMode.Combo)
                {
                    return innerComboBox.Items;
                }

                return null;
            }
            set
            {
                if (mode == SelectorMode.Combo)
                {
                    innerComboBox.Items.Clear();
                    foreach (var item in value)
                    {
                        innerComboBox.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// The mode checks in these three handlers stop changes in a hidden editor from overwriting
        /// Text.
        /// </summary>
        private void innerTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Mode == SelectorMode.Text)
            {
                Text = innerTextBox.Text;
            }
        }

        private void innerMultilineTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Mode == SelectorMode.MultiLineText)
            {
                Text = innerMultilineTextBox.Text;
            }
        }

        private void innerComboBox_TextChanged(object sender, RoutedEventArgs e)
        {
            if (Mode == SelectorMode.Combo)
            {
                Text = innerComboBox.Text;
            }
        }

        /// <summary>
        /// Explicit IBaseControl members that forward to the control's own TabIndex and Margin.
        /// </summary>
        int IBaseControl.TabIndex { get { return TabIndex; } set { TabIndex = value; } }
        Thickness IBaseControl.Margin { get { return Margin; } set { Margin = value; } }
    }
}
