/*
 * User control around an inner WPF button. Its own Command and CommandParameter dependency
 * properties are bound onto the inner button, and the inner button's click is raised again as
 * Click with this control as sender. Title localizes the caption text and the image together and
 * decides whether the caption shows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// A button with a localized caption and image; an image-only title hides the caption.
    /// </summary>
    public partial class ButtonControl : BaseControl, IButton
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(ButtonControl));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(ButtonControl));

        public event EventHandler Click;

        public ButtonControl()
        {
            InitializeComponent();
            // Using this control as the binding source forwards the outer properties, so a command
            // set or bound on ButtonControl reaches the inner button.
            innerButton.SetBinding(Button.CommandProperty, new Binding("Command") { Source = this });
            innerButton.SetBinding(Button.CommandParameterProperty, new Binding("CommandParameter") { Source = this });
        }

        public Localizator.Object Title
        {
            set
            {
                Localizator.Localizate(text, TextBlock.TextProperty, image, Image.SourceProperty, value);
                // The caption stays visible when the title asks for text or has no image; an image
                // name with IsShowText false hides the text.
                TextVisible = value.IsShowText || value.ImageName == null;
            }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public bool ImageVisible
        {
            get { return image.Visibility == Visibility.Visible; }
            set { image.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool TextVisible
        {
            get { return text.Visibility == Visibility.Visible; }
            set { text.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        private void innerButton_Click(object sender, RoutedEventArgs e)
        {
            // The sender is this control, not the inner button, and the routed event arguments are
            // dropped.
            if (Click != null)
                Click(this, EventArgs.Empty);
        }
    }
}
