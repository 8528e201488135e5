/*
 * Provides an attached DropCommand property. Once it is set on an element, that element accepts
 * drops and gets drag-enter, drag-leave and drop handlers. A dropped file list is passed as a
 * string array to the bound command. A Border target gets a green tint while files hover over it,
 * and it returns to transparent on leave or drop.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Turnierverwaltung.Behaviors
{
    public class DragDropBehavior
    {
        public static readonly DependencyProperty DropCommandProperty =
            DependencyProperty.RegisterAttached(
                "DropCommand",
                typeof(ICommand),
                typeof(DragDropBehavior),
                new PropertyMetadata(null, OnDropCommandChanged));

        public static void SetDropCommand(UIElement element, ICommand value) =>
            element.SetValue(DropCommandProperty, value);

        public static ICommand GetDropCommand(UIElement element) =>
            (ICommand)element.GetValue(DropCommandProperty);

        private static void OnDropCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UIElement element)
            {
                element.AllowDrop = true;
                // Handlers are removed first so that setting the property again never attaches
                // them twice, and a null new value leaves them detached.
                element.DragEnter -= OnDragEnter;
                element.DragLeave -= OnDragLeave;
                element.Drop -= OnDrop;

                if (e.NewValue != null)
                {
                    element.DragEnter += OnDragEnter;
                    element.DragLeave += OnDragLeave;
                    element.Drop += OnDrop;
                }
            }
        }

        private static void OnDragEnter(object sender, DragEventArgs e)
        {
            // Only a Border carrying file-drop data is highlighted and offered a copy effect; any
            // other sender or data format is refused with no effect.
            if (sender is Border border && e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                border.Background = new SolidColorBrush(Color.FromArgb(50, 0, 255, 0)); // Zartgrüne Highlight-Farbe
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }

        private static void OnDragLeave(object sender, DragEventArgs e)
        {
            if (sender is Border border)
            {
                border.Background = Brushes.Transparent;
            }
        }

        private static void OnDrop(object sender, DragEventArgs e)
        {
            if (sender is Border border)
            {
                border.Background = Brushes.Transparent; // Zurück zur ursprünglichen Farbe
            }

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // The command is read from the element that raised the event, so each element runs
                // its own command, and it runs only if CanExecute accepts the same path array.
                string[] filePaths = (string[])e.Data.GetData(DataFormats.FileDrop);
                var command = GetDropCommand((UIElement)sender);
                if (command != null && command.CanExecute(filePaths))
                {
                    command.Execute(filePaths);
                }
            }
        }


    }

}
