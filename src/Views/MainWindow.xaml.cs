/*
 * Code-behind for the main window. When the mouse enters a stack panel, it shows or hides five tt_
 * elements depending on the navigation toggle. Pressing the left mouse button on the window lets
 * the user drag it.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Markup;

namespace Turnierverwaltung.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            this.InitializeComponent();
        }

        private void StackPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            // IsChecked is a nullable bool, so a null (indeterminate) toggle counts as unchecked
            // and makes the elements visible.
            if (this.tglButton_Navigation.IsChecked == true)
            {
                this.tt_turnier.Visibility = Visibility.Hidden;
                this.tt_turniere.Visibility = Visibility.Hidden;
                this.tt_players.Visibility = Visibility.Hidden;
                this.tt_vereine.Visibility = Visibility.Hidden;
                this.tt_ranking.Visibility = Visibility.Hidden;
            }
            else
            {
                this.tt_turnier.Visibility = Visibility.Visible;
                this.tt_turniere.Visibility = Visibility.Visible;
                this.tt_players.Visibility = Visibility.Visible;
                this.tt_vereine.Visibility = Visibility.Visible;
                this.tt_ranking.Visibility = Visibility.Visible;
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left mouse button to be held down, which the event that raises
            // this handler guarantees.
            this.DragMove();
        }
    }
}
