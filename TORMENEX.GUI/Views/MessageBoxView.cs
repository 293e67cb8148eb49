/*
 * Shows modal dialogs: a plain WPF information box, and question and error boxes built from
 * DialogWindow with an embedded MessageBoxControl and a localized title and icon. The question and
 * error boxes are owned by the main window so they open centred over it, and they need a running
 * WPF Application.
 */
using System;
using System.Windows;
using TORMENEX.GUI.Controls;
using TORMENEX.GUI.Forms;

namespace TORMENEX.GUI.Views
{
    public static class MessageBoxView
    {
		public static MessageBoxResult ShowInformation(string title, string message)
		{
			return MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
		}

		#region ShowQuestion

		/// <summary>
		/// True only when the dialog result is true; no title is passed for the No button.
		/// </summary>
		public static Boolean ShowQuestion(Localizator.Object message)
		{
			var res = ShowQuestion(message, Localizator.CreateString("OK"), null, Localizator.CreateString("Cancel"));
			return res != null && res.Value == true;
		}

		public static Boolean? ShowQuestion(Localizator.Object message, Localizator.Object okButtonTitle,
			Localizator.Object noButtonTitle, Localizator.Object cancelButtonTitle)
		{
			var window = new DialogWindow(true, okButtonTitle, noButtonTitle, cancelButtonTitle, false);


			var ucMessageBox = new MessageBoxControl();
			ucMessageBox.SetValue(MessageBoxControl.TextProperty, message);
			ucMessageBox.SetValue(MessageBoxControl.ImageProperty, Localizator.LocalizateImage(Localizator.CreateImage("Question32")));
			window.EmbeddedControl = ucMessageBox;
			window.SizeToContent = SizeToContent.WidthAndHeight;

			window.Owner = Application.Current.MainWindow;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			window.SetValue(Window.TitleProperty, Localizator.Localizate(Localizator.CreateString("Question")));

			// Owner is cleared once the modal call returns, and a null DialogResult counts as
			// false.
			window.ShowDialog();
			window.Owner = null;

			return window.DialogResult ?? false;
		}
		#endregion

		#region ShowError

		public static void ShowError(Exception ex)
		{
		    ShowError(ex.Message);
		}

		public static void ShowError(String error)
		{
			var window = new DialogWindow(true, false);
			window.HideCancelButton();

			var ucMessageBox = new MessageBoxControl();
			// The error is set through TextDefaultProperty as a raw string, so it is shown as
			// given rather than looked up as a localization key.
			ucMessageBox.SetValue(MessageBoxControl.TextDefaultProperty, error);
			ucMessageBox.SetValue(MessageBoxControl.ImageProperty, Localizator.LocalizateImage(Localizator.CreateImage("Error32")));
			window.EmbeddedControl = ucMessageBox;
			window.SizeToContent = SizeToContent.WidthAndHeight;
            
			window.Owner = Application.Current.MainWindow;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			window.SetValue(Window.TitleProperty, Localizator.Localizate(Localizator.CreateString("Error")));
			window.ShowDialog();
			window.Owner = null;
		}
		#endregion
    }
}
