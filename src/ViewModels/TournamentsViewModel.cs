using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Turnierverwaltung.BaseClasses;
using Turnierverwaltung.Models;
using Turnierverwaltung.Services;

namespace Turnierverwaltung.ViewModels
{
    /// <summary>
    /// ViewModel for the tournaments view.
    /// </summary>
    public class TournamentsViewModel : ViewModelBase
    {
        DatabaseCommunicationService databaseCommunicationService = new DatabaseCommunicationService();
        /// <summary>
        /// Gets the collection of tournaments.
        /// </summary>
        public ObservableCollection<Tournament> Tournaments { get; private set; }

        /// <summary>
        /// Gets or sets the visibility of the tournaments grid.
        /// </summary>
        private bool _gridTournamentsVisibility;
        /// <summary>
        /// Gets or sets a value indicating whether the tournaments grid is visible.
        /// </summary>
        public bool GridTournamentsVisibility
        {
            get { return _gridTournamentsVisibility; }
            set { _gridTournamentsVisibility = value; OnPropertyChanged("GridTournamentsVisibility"); }
        }

        ObservableCollection<Player> _firstThree;

        /// <summary>
        /// Gets or sets the collection of the first three players in the selected tournament.
        /// </summary>
        public ObservableCollection<Player> FirstThree
        {
            get { return _firstThree; }
            set { _firstThree = value; OnPropertyChanged("FirstThree"); }
        }

        /// <summary>
        /// Command to exit the application.
        /// </summary>
        public RelayCommand ExitCommand
        {
            // Every read of a command property creates a new RelayCommand instance.
            get { return new RelayCommand(execute => Exit()); }
        }

        /// <summary>
        /// Command to create a new tournament.
        /// </summary>
        public RelayCommand NewTournamentCommand
        {
            get { return new RelayCommand(execute => NewTournament()); }
        }

        /// <summary>
        /// Command to delete the selected tournament.
        /// </summary>
        public RelayCommand DeleteTournamentCommand
        {
            get
            {
                // The delete runs on a thread-pool task. Its exceptions are caught inside the task
                // and shown in a message box, rather than being lost with the task.
                return new RelayCommand(execute => Task.Run(async () =>
                {
                    try { await DeleteTournament(); }
                    catch (System.Exception e) { MessageBox.Show(e.Message); }
                }));
            }
        }

        /// <summary>
        /// Command to save the selected tournament.
        /// </summary>
        public RelayCommand SaveTournamentCommand
        {
            get { return new RelayCommand(execute => SaveTournament()); }
        }

        private System.Collections.Generic.KeyValuePair<int, string> _selectedItemCboSeason;

        /// <summary>
        /// Gets or sets the selected season in the combobox.
        /// </summary>
        public System.Collections.Generic.KeyValuePair<int, string> SelectedItemCboSeason
        {
            get { return _selectedItemCboSeason; }
            set
            {
                _selectedItemCboSeason = value;
                // Needs a non-null SelectedTournament. The key is copied into it before the name
                // is rebuilt, and both properties are then re-notified.
                SelectedTournament.SeasonId = _selectedItemCboSeason.Key;
                FillTournamentName();
                OnPropertyChanged("SelectedTournament");
                OnPropertyChanged("SelectedItemCboSeason");
            }
        }

        private System.Collections.Generic.KeyValuePair<int, string> _selectedItemCboMonth;

        /// <summary>
        /// Gets or sets the selected month in the combobox.
        /// </summary>
        public System.Collections.Generic.KeyValuePair<int, string> SelectedItemCboMonth
        {
            get { return _selectedItemCboMonth; }
            set
            {
                _selectedItemCboMonth = value;
                // Same rule as the season setter: SelectedTournament must be set first.
                SelectedTournament.MonthId = _selectedItemCboMonth.Key;
                FillTournamentName();
                OnPropertyChanged("SelectedTournament");
                OnPropertyChanged("SelectedItemCboMonth");
            }
        }

        private System.Collections.Generic.KeyValuePair<string, string> _selectedItemCboTournamenttype;

        /// <summary>
        /// Gets or sets the selected tournament type in the combobox.
        /// </summary>
        public System.Collections.Generic.KeyValuePair<string, string> SelectedItemCboTournamentType
        {
            get { return _selectedItemCboTournamenttype; }
            set
            {
                _selectedItemCboTournamenttype = value;
                // The type key is a string; an empty or blank key is rejected later by
                // SaveTournament.
                SelectedTournament.TournamentTypeId = _selectedItemCboTournamenttype.Key;
                FillTournamentName();
                OnPropertyChanged("SelectedTournament");
                OnPropertyChanged("SelectedItemCboTournamentType");
            }
        }

        private Tournament _selectedTournament;

        /// <summary>
        /// Gets or sets the selected tournament.
        /// </summary>
        public Tournament SelectedTournament
        {
            get { return _selectedTournament; }
            set { _selectedTournament = value; OnPropertyChanged("SelectedTournament");
                // When the selection is cleared to null, only the first notification is raised,
                // and loading the stats and showing the grid are skipped.
                if (SelectedTournament == null) { return; }
                LoadTournamentStats();
                GridTournamentsVisibility = true;
                OnPropertyChanged("SelectedTournament");
            }
        }
        

        /// <summary>
        /// Creates a new tournament and resets the selected season, month, and tournament type.
        /// </summary>
        private void NewTournament()
        {
            // SelectedTournament has to be assigned first because the combobox setters below write
            // into it. Resetting them to default pairs gives keys of 0 and null, which
            // SaveTournament rejects until real choices are made.
            SelectedTournament = new Tournament();
            GridTournamentsVisibility = true;
            SelectedItemCboSeason = new System.Collections.Generic.KeyValuePair<int, string>();
            SelectedItemCboMonth = new System.Collections.Generic.KeyValuePair<int, string>();
            SelectedItemCboTournamentType = new System.Collections.Generic.KeyValuePair<string, string>();
        }

        /// <summary>
        /// Deletes the selected tournament.
        /// </summary>
        private async Task DeleteTournament()
        {
            // The delete is awaited before reloading so that the refreshed list no longer contains
            // it.
            await databaseCommunicationService.DeleteTournament(SelectedTournament);
            await GetTournamentData();
            OnPropertyChanged("Tournaments");
            GridTournamentsVisibility = false;
        }

        /// <summary>
        /// Saves the selected tournament.
        /// </summary>
        private async void SaveTournament()
        {
            try
            {
                // Keys of 0 and a blank type id mean the default pairs set by NewTournament are
                // still in place.
                if (SelectedTournament.SeasonId == 0 || SelectedTournament.MonthId == 0 ||
                    string.IsNullOrWhiteSpace(SelectedTournament.TournamentTypeId))
                {
                    MessageBox.Show("Bitte alle Daten pflegen");
                    return;
                }

                // The list is reloaded for any result other than "inserted".
                if (await databaseCommunicationService.SaveTournament(SelectedTournament) != "inserted")
                {
                    await GetTournamentData();
                    OnPropertyChanged("Tournaments");
                }
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="TournamentsViewModel"/> class.
        /// </summary>
        public TournamentsViewModel()
        {
            FirstThree = new ObservableCollection<Player>();
            // Data is loaded on a separate thread so the constructor returns without waiting. The
            // notification follows once Tournaments has been replaced.
            System.Threading.Thread workerThread = new System.Threading.Thread(async () =>
            {
                await this.GetTournamentData();
                this.OnPropertyChanged("Tournaments");
            });
            workerThread.Start();
        }

        /// <summary>
        /// Retrieves the tournament data from the database.
        /// </summary>
        private async Task GetTournamentData()
        {
            // Tournaments is replaced as a whole, not changed in place, so every caller raises the
            // "Tournaments" notification afterwards.
            Tournaments = await databaseCommunicationService.GetTournaments();

        }
        /// <summary>
        /// Loads the statistics for the selected tournament.
        /// </summary>
        private void LoadTournamentStats()
        {
            if (SelectedTournament == null) { return; }
            SelectedTournament.LoadMoneyStats();
            // Blocks until the top three arrive, then replaces the collection, which raises its
            // own notification.
            FirstThree = databaseCommunicationService.GetFirst3ForTournament(SelectedTournament.UIdent).Result;
        }
        /// <summary>
        /// Fills the tournament name based on the selected season, month, and tournament type.
        /// </summary>
        private void FillTournamentName()
        {
            // A name already stored in the database takes priority over a generated one.
            if (SelectedTournament.TournamentNameFromDB != "" && SelectedTournament.TournamentNameFromDB != null)
            {
                SelectedTournament.TournamentName = SelectedTournament.TournamentNameFromDB;
                return;
            }

            // Without a season there is no year, so the current name is left unchanged.
            if (SelectedItemCboSeason.Value == null)
            {
                return;
            }

            string year;
            // Month keys below 5 take the first year of the season text, and all others take the
            // year at offset 5. For example, "2023/2024" gives 2023 for key 3 and 2024 for key 9.
            // The season text needs at least nine characters.
            if (SelectedItemCboMonth.Key < 5)
            {
                year = SelectedItemCboSeason.Value.Substring(0, 4) ?? "";
            }
            else
            {
                year = SelectedItemCboSeason.Value.Substring(5, 4) ?? "";
            }

            // For example, "March", "2024" and "Cup" give "March 2024 Cup". A default month or
            // type contributes an empty part.
            SelectedTournament.TournamentName = _selectedItemCboMonth.Value + " " + year + " " + _selectedItemCboTournamenttype.Value;
        }

        /// <summary>
        /// Exits the application.
        /// </summary>
        private void Exit()
        {
            Application.Current.Shutdown();
        }
    }
}
