/*
 * Code-behind for the activation window. It binds the view model, gives it the window's Close
 * method and stops Alt+F4 from closing the dialog. When a serial text box holds 8 characters at
 * key-up, focus moves to the text box stored in its Tag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace Norlerex.DrariNo.Integration.Views.LicenceActivation
{
    public partial class LicenceActivationWindow
    {
        /// <summary>
        /// Matches the exact 8-character length required of each serial part by the view model.
        /// </summary>
        public const int MaxSerialPartLength = 8;

        public LicenceActivationWindow(LicenceActivationViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.CloseAction = Close;

            KeyDown += wnd_KeyDown;
        }

        private static void wnd_KeyDown(object sender, KeyEventArgs e)
        {
            // Key.System with SystemKey F4 is Alt+F4; marking it handled suppresses the default
            // window close.
            if (e.Key == Key.System && e.SystemKey == Key.F4) e.Handled = true;
        }

        private static void SetFocusToNextTextBox(object sender)
        {
            var currentTextbox = sender as TextBox;
            // Only a box filled to exactly 8 characters moves focus onward.
            if (currentTextbox == null || currentTextbox.Text.Length != MaxSerialPartLength) return;

            if (currentTextbox.Tag == null) return;
            var nextTextBox = currentTextbox.Tag as TextBox;
            if (nextTextBox == null) return;

            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(nextTextBox), nextTextBox);

            // Selects the next box's existing text so typing overwrites it.
            nextTextBox.Select(0,MaxSerialPartLength);
        }

        private void SerialTextBox_OnKeyUp(object sender, KeyEventArgs e)
        {
            SetFocusToNextTextBox(sender);
        }
    }
}
