/*
 * Handles text box events in a resource dictionary so that focusing a box selects all its text,
 * and a first click only focuses it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Turnierverwaltung.Styles
{
    public partial class TextBlock_Styles : ResourceDictionary
    {
        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                textBox.SelectAll();
            }
        }

        private void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is TextBox textBox && !textBox.IsKeyboardFocusWithin)
            {
                // Marking the click handled stops it from placing the caret, which would clear the
                // selection.
                e.Handled = true;
                textBox.Focus();
            }
        }
    }
}
