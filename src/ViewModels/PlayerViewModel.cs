using System;
using System.Windows.Input;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Turnierverwaltung.BaseClasses;
using Turnierverwaltung.Models;
using Turnierverwaltung.Services;
using Turnierverwaltung.Utilities;
using System.Windows;

namespace Turnierverwaltung.ViewModels
{
    /// <summary>
    /// ViewModel for the Player.
    /// </summary>
    public class PlayerViewModel : ViewModelBase
    {
        private DatabaseCommunicationService dbComService = new DatabaseCommunicationService();
        private PlayerStatisticsChartViewModel _playerStatisticsChartViewModel;
        /// <summary>
        /// Command to create a new player.
        /// </summary>
        public RelayCommand NewPlayerCommand
        {
            get { return new RelayCommand(execute => NewPlayer()); }
        }

        /// <summary>
        /// Command to save the selected player.
        /// </summary>
        public RelayCommand SavePlayerCommand
        {
            get { return new RelayCommand(execute => SavePlayer()); }
        }
        /// <summary>
        /// Command to delete the player picture.
        /// </summary>
        public RelayCommand DeletePlayerPictureCommand
        {
            get { return new RelayCommand(execute => DeletePlayerPicture()); }
        }
        /// <summary>
        /// Command to handle file drop event.
        /// </summary>
        public ICommand FileDropCommand { get; }

        /// <summary>
        /// Command to exit the application.
        /// </summary>
        public RelayCommand ExitCommand
        {
            get { return new RelayCommand(execute => Exit()); }
        }
        /// <summary>
        /// Command to sort the players by association.
        /// </summary>
        public RelayCommand SortVereineCommand
        {
            get { return new RelayCommand(execute => SortVereine()); }
        }
        /// <summary>
        /// Command to sort the players by last name.
        /// </summary>
        public RelayCommand SortLastNameCommand
        {
            get { return new RelayCommand(execute => SortLastName()); }
        }
        /// <summary>
        /// Gets or sets chart data for the player statistics.
        /// </summary>
        public PlayerStatisticsChartViewModel PlayerStatisticsChartViewModel
        {
            get { return _playerStatisticsChartViewModel; }
            set { _playerStatisticsChartViewModel = value; OnPropertyChanged("PlayerStatisticsChartViewModel"); }
        }
        private bool _gridVisibility;
        /// <summary>
        /// Gets or sets a value indicating whether the grid is visible or not.
        /// </summary>
        public bool GridVisibility
        {
            get { return _gridVisibility; }
            set { _gridVisibility = value; OnPropertyChanged("GridVisibility"); }
        }

        /// <summary>
        /// Gets or sets the collection of players.
        /// </summary>
        public ObservableCollection<Player> Players { get; set; }
        /// <summary>
        /// Gets or sets the collection of associated clubs.
        /// </summary>
        public ObservableCollection<Verein> AssociationsList { get; set; }

        private Verein _cboSelectedAssociation;
        /// <summary>
        /// Gets or sets the selected association in the combo box.
        /// </summary>
        public Verein CboSelectedAssociation
        {
            get { return _cboSelectedAssociation; }
            set { _cboSelectedAssociation = value; OnPropertyChanged("CboSelectedAssociation"); }
        }

        private Player _selectedPlayer;
        /// <summary>
        /// Gets or sets the selected player.
        /// </summary>
        public Player SelectedPlayer
        {
            get { return _selectedPlayer; }
            set
            {
                _selectedPlayer = value;
                if (_selectedPlayer != null)
                {
                    GridVisibility = true;

                    // Stats, image and chart are loaded only for players with a non-empty UIdent.
                    // Otherwise the chart is hidden.
                    if (_selectedPlayer.UIdent != Guid.Empty)
                    {
                        // Blocking on Result keeps the stats in place before the chart data is
                        // built below.
                        _selectedPlayer.Stats = dbComService.LoadPlayerStats(_selectedPlayer.UIdent).Result;
                        // The image loads on its own thread so the setter returns without waiting
                        // for it. SelectedPlayer is raised again when the image arrives, so
                        // bindings re-read it.
                        System.Threading.Thread workerThread = new System.Threading.Thread(() =>
                        {
                            this.SelectedPlayer.PlayerImage = this.dbComService.GetPlayerImage(this._selectedPlayer.UIdent).Result;
                            this.OnPropertyChanged("SelectedPlayer");
                        });
                        workerThread.Start();
                        _playerStatisticsChartViewModel.GetNewChartData(SelectedPlayer);
                        _playerStatisticsChartViewModel.ChartVisibility = true;
                    }
                    else if (_playerStatisticsChartViewModel != null)
                    {
                        _playerStatisticsChartViewModel.ChartVisibility = false;
                    }
                }
                else
                {
                    // A null selection hides both the chart and the detail grid.
                    _playerStatisticsChartViewModel.ChartVisibility = false;
                    GridVisibility = false;
                }
                OnPropertyChanged("SelectedPlayer");
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerViewModel"/> class.
        /// </summary>
        public PlayerViewModel()
        {
            // The chart view model must exist before anything sets SelectedPlayer, because the
            // setter dereferences it.
            _playerStatisticsChartViewModel = new PlayerStatisticsChartViewModel();
            _playerStatisticsChartViewModel.SeasonsFilteredEvent += SeasonsFiltered;
            FileDropCommand = new RelayCommand<string[]>(OnFilesDropped);
            // Players and AssociationsList stay null until their loads complete. Each async void
            // method returns at its first await, so this thread ends quickly.
            System.Threading.Thread workerThread = new System.Threading.Thread(() =>
            {
                this.GetPlayerList();
                this.GetAssociationsList();
            });
            workerThread.Start();
        }
        /// <summary>
        /// Retrieves the player list from the database.
        /// </summary>
        private async void GetPlayerList()
        {
            // The collection is replaced rather than filled, and Players has no notifying setter,
            // so the change is raised by hand.
            Players = await dbComService.GetPlayers();
            OnPropertyChanged("Players");
        }
        /// <summary>
        /// Retrieves the associated list from the database.
        /// </summary>
        private async void GetAssociationsList()
        {
            AssociationsList = await dbComService.GetAssociations();
            OnPropertyChanged("AssociationsList");
        }
        /// <summary>
        /// Creates a new player.
        /// </summary>
        private void NewPlayer()
        {
            // The setter runs while the player still has its initial UIdent, because the new Guid
            // is assigned on the next line. Its UIdent check therefore never sees the new Guid.
            SelectedPlayer = new Player();
            SelectedPlayer.UIdent = Guid.NewGuid();
            // Grid visibility is set and SelectedPlayer is raised again, so bindings pick up the
            // UIdent assigned after the setter ran.
            GridVisibility = true;
            OnPropertyChanged("SelectedPlayer");
        }
        /// <summary>
        /// Saves the selected player.
        /// </summary>
        private async void SavePlayer()
        {
            await dbComService.SavePlayer(SelectedPlayer);
            // Reloads the whole list so a new or edited player shows up. The call is not awaited.
            GetPlayerList();
        }
        /// <summary>
        /// Handles the filtered seasons.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void SeasonsFiltered(object sender, CustomEventArgs e)
        {
            // Stats is overwritten with the filtered list below, so the full set is reloaded
            // first. Otherwise each filter would only narrow the previous result.
            SelectedPlayer.Stats = dbComService.LoadPlayerStats(_selectedPlayer.UIdent).Result;

            var keyWords = e.FilterList;
            // Filter data based on keyWords
            List<PlayerStats> playerStatistics = new List<PlayerStats>();
            // A stat is kept when its Season contains any keyword as a case-sensitive substring.
            // For example, keyword "2023" keeps "2022/2023" and "2023/2024". An empty FilterList
            // keeps nothing.
            foreach (var ps in SelectedPlayer.Stats.Where(ps => keyWords.Any(k => ps.Season.Contains(k))))
            {
                playerStatistics.Add(ps);
            }
            SelectedPlayer.Stats = playerStatistics;
            OnPropertyChanged("SelectedPlayer");
        }

        /// <summary>
        /// Handles the file drop event.
        /// </summary>
        /// <param name="files">The dropped files.</param>
        private async void OnFilesDropped(string[] files)
        {
            // Only the first dropped file is used.
            string file = files[0];
            // A path that does not exist is ignored without a message.
            if (System.IO.File.Exists(file))
            {
                if (GlobalData.IsImageFile(file))
                {
                    try
                    {
                        byte[] imageBytes = System.IO.File.ReadAllBytes(file);
                        // The image is set before the save, so a failing save still leaves it on
                        // the player in memory.
                        SelectedPlayer.PlayerImage = imageBytes;
                        await dbComService.SavePlayerImage(SelectedPlayer, imageBytes);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.MessageBox.Show("Error loading image: " + ex.Message);
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("Keine Bilddateil ausgewählt!", "Error");
                }
            }
        }

        private async void DeletePlayerPicture()
        {
            // The local image is cleared only after the database delete finishes.
            await dbComService.DeletePlayerImage(SelectedPlayer.UIdent);
            SelectedPlayer.PlayerImage = null;
        }
        /// <summary>
        /// Sorts the players by association.
        /// </summary>
        private void SortVereine()
        {
            var tempPlayers = new ObservableCollection<Player>();
            // OrderBy is stable, so players with the same association keep their previous order.
            // Sorting by last name first, then by association, gives each club's players in
            // last-name order.
            var players = Players.OrderBy(p => p.Association);
            foreach (var p in players)
            {
                tempPlayers.Add(p);
            }
            Players = tempPlayers;
            OnPropertyChanged("Players");
        }
        /// <summary>
        /// Exits the application.
        /// </summary>
        private void Exit()
        {
            Application.Current.Shutdown();
        }
        /// <summary>
        /// Sorts the players by last name.
        /// </summary>
        private void SortLastName()
        {
            var tempPlayers = new ObservableCollection<Player>();
            var players = Players.OrderBy(p => p.LastName);
            foreach (var p in players)
            {
                tempPlayers.Add(p);
            }
            Players = tempPlayers;
            OnPropertyChanged("Players");
        }
    }
}
