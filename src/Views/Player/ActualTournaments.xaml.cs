using System.Windows;
using System.Windows.Controls;
using Turnierverwaltung.BaseClasses;
using Turnierverwaltung.Models;
using Turnierverwaltung.ViewModels;

namespace Turnierverwaltung.Views
{
    /// <summary>
    /// Interaction logic for ActualTournaments.xaml
    /// </summary>
    public partial class ActualTournaments : UserControl
    {
        public ActualTournaments()
        {
            InitializeComponent();
        }

        // TreeView.SelectedItem cannot be bound: a chosen tournament becomes the view model's SelectedTournament.
        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Any other node type leaves SelectedTournament as it was. The DataContext must be an
            // ActualTournamentsViewModel, or the cast throws.
            if (e.NewValue is TournamentType tournament)
                ((ActualTournamentsViewModel)DataContext).SelectedTournament = tournament;
        }
    }
}
