/*
 * Drives page switching. Six commands, each wrapped in a RelayCommand around a private handler,
 * replace CurrentView with a newly built page view model, and the change notification lets bound
 * UI follow. The constructor wires up all commands and then starts on the actual-tournaments page.
 */
using System.Windows.Input;
using Turnierverwaltung.BaseClasses;
using Turnierverwaltung.ViewModels;

namespace Turnierverwaltung.ViewModels
{
    public class NavigationViewModel : ViewModelBase
    {
        // current view in navigation
        private object _currentView;
        public object CurrentView
        {
            get { return _currentView; }
            // The string must match the property name exactly, or bindings on CurrentView will not
            // refresh.
            set { _currentView = value; OnPropertyChanged("CurrentView"); }
        }

        public ICommand ActualTournamentsCommand { get; set; }
        public ICommand TournamentsCommand { get; set; }
        public ICommand PlayersCommand { get; set; }
        public ICommand VereineCommand { get; set; }
        public ICommand RanglisteCommand { get; set; }
        public ICommand SettingsCommand { get; set; }

        /// <summary>
        /// Each invocation builds a new view model, so a revisited page starts from fresh state
        /// rather than reusing the instance shown before. The command parameter is ignored.
        /// </summary>
        private void ActualTournaments(object obj) => CurrentView = new ActualTournamentsViewModel();
        private void Tournaments(object obj) => CurrentView = new TournamentsViewModel();
        private void Players(object obj) => CurrentView = new PlayerViewModel();
        private void Vereine(object obj) => CurrentView = new VereineViewModel();
        private void Rangliste(object obj) => CurrentView = new RanglisteViewModel();
        private void Settings(object obj) => CurrentView = new SettingsViewModel();

        // constructor
        public NavigationViewModel()
        {
            ActualTournamentsCommand = new RelayCommand(ActualTournaments);
            TournamentsCommand = new RelayCommand(Tournaments);
            PlayersCommand = new RelayCommand(Players);
            VereineCommand = new RelayCommand(Vereine);
            RanglisteCommand = new RelayCommand(Rangliste);
            SettingsCommand = new RelayCommand(Settings);

            // startup view
            CurrentView = new ActualTournamentsViewModel();
        }
    }
}
