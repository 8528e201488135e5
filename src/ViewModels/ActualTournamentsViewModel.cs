/*
 * Backs the tournament registration screen. It loads seasons, associations and players through the
 * database service, then follows the selected tournament: it loads that tournament's registrations
 * and enables commands according to whether the tournament is finalized. Players are picked
 * through a searchable combo text that auto-selects the first last-name prefix match. Selecting a
 * player loads their stats into the shared statistics chart view model and fetches their image on
 * a separate thread. Registrations are inserted and deleted through stored procedures and then
 * reloaded. The tournament's Excel workbook moves between the database and a file, and finalizing
 * a tournament first uploads that file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Turnierverwaltung.BaseClasses;
using Turnierverwaltung.Models;
using Turnierverwaltung.Services;
using Turnierverwaltung.Utilities;
using Turnierverwaltung.Views;

namespace Turnierverwaltung.ViewModels
{
    public class ActualTournamentsViewModel : ViewModelBase
    {
        private string _searchTextPlayers;
        public string SearchTextPlayers
        {
            get => _searchTextPlayers;
            // With no player selected, a changed text is stored, announced and used for
            // auto-selection, after which the second block below sees no change. With a player
            // selected, the second block handles changes, and clearing the text also clears the
            // selection.
            set
            {
                if (SelectedItemCboPlayer == null)
                {
                    if (_searchTextPlayers != value)
                    {
                        _searchTextPlayers = value;
                        OnPropertyChanged(nameof(SearchTextPlayers));
                        AutoSelectItem();
                    }
                }
                else if (string.IsNullOrWhiteSpace(_searchTextPlayers) || value == "Turnierverwaltung.Models.Player")
                {
                    // Reached only while a player is selected. When the stored text is empty, or
                    // the incoming value equals the Player type's full name, the incoming value is
                    // discarded. The text is rebuilt as "LastName FirstName" without raising a
                    // change notification.
                    _searchTextPlayers = this.SelectedItemCboPlayer.LastName + " " + this.SelectedItemCboPlayer.FirstName;
                    return;
                }

                if (_searchTextPlayers != value)
                {
                    _searchTextPlayers = value;
                    if (string.IsNullOrWhiteSpace(_searchTextPlayers))
                    {
                        // Clearing the selection here hides the chart through the
                        // SelectedItemCboPlayer setter.
                        SelectedItemCboPlayer = null;
                    }

                    OnPropertyChanged(nameof(SearchTextPlayers));
                    AutoSelectItem();
                }
            }
        }

        /// <summary>
        /// Picks the first player in Players order whose last name starts with the search text,
        /// ignoring case under invariant culture. For example, "sch" selects the first "Schmidt" or
        /// "Schulz" in list order. A blank text or no match leaves the current selection unchanged.
        /// </summary>
        private void AutoSelectItem()
        {
            if (string.IsNullOrWhiteSpace(SearchTextPlayers))
            {
                return;
            }
            var autoSelectedItem = Players.FirstOrDefault(i => i.LastName.StartsWith(SearchTextPlayers, StringComparison.InvariantCultureIgnoreCase));
            if (autoSelectedItem != null)
            {
                this.SelectedItemCboPlayer = autoSelectedItem;
            }
        }


        /// <summary>
        /// Used for every load and save, except inserting and deleting registrations, which open a
        /// DBConnection directly.
        /// </summary>
        private IDatabaseCommunicationService databaseCommunicationService;
        /// <summary>
        /// These flags are read by the commands' canExecute lambdas. CanExecuteSettings sets them
        /// from the selected tournament's finalized state, and IsFinalizedChecked changes them once
        /// a tournament becomes finalized.
        /// </summary>
        private bool canExecuteUploadExcelFile;
        private bool canExecuteDownloadExcelFile;
        private bool canExecuteAddPlayer;
        private bool canExecuteDeletePlayer;
        private bool canExecuteSaveRegistrations;
        private bool canExecuteFillDartuosoFile;
        private bool canExecuteGetResults;

        private PlayerStatisticsChartViewModel _playerStatisticsChartViewModel;
        private TournamentType _selectedTournament;
        private ObservableCollection<Registration> _registrations;
        private Registration _selectedRegistration;
        private ObservableCollection<Verein> _associationList;
        private Verein _selectedAssociation;
        private ObservableCollection<Season> _tp;
        private ObservableCollection<Player> _players;
        private ObservableCollection<Player> _filteredPlayers;
        private Player _selectedItemCboPlayer;
        private Player _newPlayerEntry;


        /// <summary>
        /// Subscribes to the chart's season filter event so that a filter change narrows the
        /// selected player's stats. The data load starts without being awaited, and when it
        /// finishes it restores any tournament remembered in application properties.
        /// </summary>
        public ActualTournamentsViewModel()
        {
            databaseCommunicationService = new DatabaseCommunicationService();
            SelectedItemCboPlayer = new Player();
            PlayerStatisticsChartViewModel = new PlayerStatisticsChartViewModel();
            this.PlayerStatisticsChartViewModel.SeasonsFilteredEvent += SeasonsFiltered;
            LoadActualTournamentsViewModel();
        }

        public RelayCommand ExitCommand
        {
            get
            {
                return new RelayCommand(execute =>
                {
                    Exit();
                }, null);
            }
        }

        public RelayCommand CboPlayerEnterKeyCommand
        {
            get
            {
                // Each getter builds a new RelayCommand, so the canExecute lambda reads the flag's
                // value at the moment it is evaluated.
                return new RelayCommand(
                    execute =>
                {
                    CboPlayerEnterKey();
                },
                    canExecute => canExecuteAddPlayer);
            }
        }

        public RelayCommand SaveRegistrationsCommand
        {
            get
            {
                return new RelayCommand(
                    execute =>
                    {
                        SaveRegistrations();
                    },
                    canExecute => canExecuteSaveRegistrations);
            }
        }

        public RelayCommand DeleteRegistrationCommand
        {
            get
            {
                return new RelayCommand(
                    execute =>
                    {
                        // Deletion runs on a thread-pool task. Its exceptions are shown in a
                        // message box, because the discarded task would not surface them.
                        _ = Task.Run(async () =>
                        {
                            try { await DeleteRegistration(); }
                            catch (Exception e) { MessageBox.Show(e.Message); }
                        });
                    },
                    canExecute => canExecuteDeletePlayer);
            }
        }

        public RelayCommand GetResultsCommand
        {
            get
            {
                return new RelayCommand(execute =>
                {
                    GetResults();
                }, canExecute => canExecuteGetResults);
            }
        }

        public RelayCommand ExcelDataToDatabaseCommand
        {
            get
            {
                return new RelayCommand(execute =>
                {
                    ExcelDataToDatabase();
                }, canExecute => canExecuteUploadExcelFile);
            }
        }

        public RelayCommand ExcelDataFromDatabaseCommand
        {
            get
            {
                return new RelayCommand(execute =>
                {
                    // The target is the default workbook location,
                    // BaseDirectory\Dartuoso\<TournamentName>.xlsm, regardless of any stored
                    // ExcelFilePath.
                    RestoreExcelFileFromDatabase(new FileInfo(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dartuoso", this.SelectedTournament.TournamentName + ".xlsm")));
                }, canExecute => canExecuteDownloadExcelFile);
            }
        }

        public RelayCommand DartuosoExportCommand
        {
            get
            {
                return new RelayCommand(async execute =>
                {
                    await DartuosoExport();
                }, canExecute => canExecuteFillDartuosoFile);
            }
        }

        public RelayCommand OpenDartuosoExcelCommand
        {
            get
            {
                return new RelayCommand(execute =>
                {
                    OpenDartuosoExcel();
                }, canExecute => canExecuteOpenDartuosoExcel);
            }
        }

        /// <summary>
        /// Handles the tournament's IsFinalizedChangedEvent, which is subscribed only while the
        /// tournament is not finalized. The workbook must upload successfully first; otherwise
        /// IsFinalized is reset to false. After a successful finalize, the checkbox is locked and
        /// the upload, download and result commands become available.
        /// </summary>
        private void IsFinalizedChecked(object sender, EventArgs e)
        {
            if (SelectedTournament == null)
            {
                ((TournamentType)sender).IsFinalized = false;
                return;
            }
            if (!ExcelDataToDatabase())
            {
                this.SelectedTournament.IsFinalized = false;
                return;
            }
            if (this.SelectedTournament.IsFinalized)
            {
                this.IsFinalizedEnabled = false;
                canExecuteUploadExcelFile = true;
                canExecuteDownloadExcelFile = true;
                canExecuteGetResults = true;
            }
        }

        /// <summary>
        /// Not changed anywhere in this class, so opening the workbook is always enabled.
        /// </summary>
        private bool canExecuteOpenDartuosoExcel = true;
        private bool _isFinalizedEnabled = true;

        public bool IsFinalizedEnabled
        {
            get => _isFinalizedEnabled;
            set
            {
                _isFinalizedEnabled = value;
                OnPropertyChanged(nameof(IsFinalizedEnabled));
            }
        }

        public PlayerStatisticsChartViewModel PlayerStatisticsChartViewModel
        {
            get => _playerStatisticsChartViewModel;
            set
            {
                _playerStatisticsChartViewModel = value;
                OnPropertyChanged(nameof(PlayerStatisticsChartViewModel));
            }
        }

        public TournamentType SelectedTournament
        {
            get => _selectedTournament;
            set
            {
                // Detaching from the previous tournament before CanExecuteSettings re-attaches to
                // the new one keeps the handler subscribed at most once.
                if (_selectedTournament != null) _selectedTournament.IsFinalizedChangedEvent -= IsFinalizedChecked;
                _selectedTournament = value;
                // The new value must not be null, because CanExecuteSettings, the UID read and
                // CheckTournamentFile all dereference it.
                CanExecuteSettings();
                // Storing the tournament in application properties lets
                // LoadActualTournamentsViewModel reselect it when a new instance of this view
                // model is created.
                Application.Current.Properties["SelectedTournament"] = _selectedTournament;
                // The load is not awaited; Registrations is replaced whenever the query finishes.
                LoadTournamentDataAsync(_selectedTournament.UID);
                CheckTournamentFile();
                OnPropertyChanged(nameof(SelectedTournament));
            }
        }

        public ObservableCollection<Registration> Registrations
        {
            get => _registrations;
            set
            {
                _registrations = value;
                OnPropertyChanged(nameof(Registrations));
            }
        }

        public Registration SelectedRegistration
        {
            get => _selectedRegistration;
            set
            {
                // No change notification is raised for this property. Selecting a registration
                // instead selects the matching player by PUID, which triggers the stats and image
                // load. A null registration leaves the player selection as it was.
                _selectedRegistration = value;
                if (_selectedRegistration != null)
                {
                    this.SelectedItemCboPlayer = this.Players.Where(p => p.UIdent == _selectedRegistration.PUID).FirstOrDefault();
                }
            }
        }

        public ObservableCollection<Verein> AssociationList
        {
            get => _associationList;
            set
            {
                // Neither this setter nor the SelectedAssociation setter raises a change
                // notification, so bindings only see the value present when they first read it.
                _associationList = value;
            }
        }

        public Verein SelectedAssociation
        {
            get => _selectedAssociation;
            set
            {
                _selectedAssociation = value;
            }
        }

        public ObservableCollection<Season> TP
        {
            get => _tp;
            set
            {
                _tp = value;
                OnPropertyChanged(nameof(TP));
            }
        }
        public ObservableCollection<Player> Players
        {
            get => _players;
            set
            {
                _players = value;
                OnPropertyChanged(nameof(Players));
            }
        }

        public ObservableCollection<Player> FilteredPlayers
        {
            get => _filteredPlayers;
            set
            {
                _filteredPlayers = value;
                OnPropertyChanged(nameof(FilteredPlayers));
            }
        }

        public Player SelectedItemCboPlayer
        {
            get => _selectedItemCboPlayer;
            set
            {
                // A player with a non-empty id has their stats loaded synchronously and pushed to
                // the chart, and the chart is shown. An empty id or a null player hides the chart.
                // The null branch relies on the chart view model already existing.
                _selectedItemCboPlayer = value;

                if (_selectedItemCboPlayer != null)
                {

                    if (_selectedItemCboPlayer.UIdent != Guid.Empty)
                    {
                        this.SelectedItemCboPlayer.Stats = databaseCommunicationService.LoadPlayerStats(this._selectedItemCboPlayer.UIdent).Result;
                        this._playerStatisticsChartViewModel.GetNewChartData(this.SelectedItemCboPlayer);
                        this._playerStatisticsChartViewModel.ChartVisibility = true;
                        // The image is fetched on its own thread, so the setter returns before the
                        // image arrives. The thread reads SelectedItemCboPlayer when it runs
                        // rather than when it is started.
                        Thread thread = new Thread(() =>
                        {
                            this.SelectedItemCboPlayer.PlayerImage = databaseCommunicationService.GetPlayerImage(this.SelectedItemCboPlayer.UIdent).Result;
                        });
                        thread.Start();
                    }
                    else
                    {
                        if (this._playerStatisticsChartViewModel != null)
                        {
                            this._playerStatisticsChartViewModel.ChartVisibility = false;
                        }
                    }
                }
                else
                {
                    this._playerStatisticsChartViewModel.ChartVisibility = false;
                }
                OnPropertyChanged(nameof(SelectedItemCboPlayer));
            }
        }

        public Player NewPlayerEntry
        {
            get => _newPlayerEntry;
            set
            {
                _newPlayerEntry = value;
                OnPropertyChanged(nameof(NewPlayerEntry));
            }
        }

        /// <summary>
        /// Because this is async void, the constructor cannot wait for it. Form data loads on the
        /// thread pool; afterwards, a tournament remembered by the SelectedTournament setter is
        /// selected again.
        /// </summary>
        public async void LoadActualTournamentsViewModel()
        {
            await Task.Run(() => LoadFormData());
            if (Application.Current.Properties.Contains("SelectedTournament"))
            {
                SelectedTournament = (TournamentType)Application.Current.Properties["SelectedTournament"];
            }
        }

        private async Task LoadFormData()
        {
            TP = await databaseCommunicationService.GetTournamentsPlayed();
            AssociationList = await databaseCommunicationService.GetAssociations();
            Players = await databaseCommunicationService.GetPlayers();
            // Both properties refer to the same collection object.
            FilteredPlayers = Players;
        }

        /// <summary>
        /// Because this returns void, callers cannot await the reload. Wrapping it in Task.Run only
        /// waits until the method reaches its first await.
        /// </summary>
        public async void LoadTournamentDataAsync(Guid tUID)
        {
            this.Registrations = await databaseCommunicationService.LoadTournamentData(tUID);
        }

        private void Exit()
        {
            Application.Current.Shutdown();
        }

        private async void CboPlayerEnterKey()
        {
            await RegisterPlayer();
        }

        /// <summary>
        /// The insert runs only when both a player and a tournament are selected and both ids are
        /// non-empty. The GUIDs are passed as strings to spTV_INS_Registration. Registrations are
        /// then reloaded, and the selected player's stats and chart are refreshed.
        /// </summary>
        private async Task RegisterPlayer()
        {
            if (this.SelectedItemCboPlayer != null && this.SelectedTournament != null)
            {
                Guid tournamentUId = this.SelectedTournament.UID;
                Guid playerId = this.SelectedItemCboPlayer.UIdent;
                await Task.Run(() =>
                {
                    if (tournamentUId != Guid.Empty && playerId != Guid.Empty)
                    {
                        using (DBConnection connection = new DBConnection())
                        {
                            DbCommand cmd = connection.Connection.CreateCommand();
                            cmd.CommandText = "CALL spTV_INS_Registration(@tournamentUId,@playerId);";
                            DbParameter tournamentParam = cmd.CreateParameter();
                            tournamentParam.ParameterName = "@tournamentUId";
                            tournamentParam.Value = tournamentUId.ToString();
                            cmd.Parameters.Add(tournamentParam);
                            DbParameter playerParam = cmd.CreateParameter();
                            playerParam.ParameterName = "@playerId";
                            playerParam.Value = playerId.ToString();
                            cmd.Parameters.Add(playerParam);
                            cmd.ExecuteNonQuery();
                        }
                    }
                });
                await Task.Run(() => LoadTournamentDataAsync(this._selectedTournament.UID));
            }
            // This stats refresh also runs when a player is selected but no tournament is.
            if (this.SelectedItemCboPlayer == null)
            {
                return;
            }
            this.SelectedItemCboPlayer.Stats = databaseCommunicationService.LoadPlayerStats(this._selectedItemCboPlayer.UIdent).Result;
            OnPropertyChanged(nameof(this.SelectedItemCboPlayer));
            this._playerStatisticsChartViewModel.GetNewChartData(this.SelectedItemCboPlayer);
        }

        private async void SaveRegistrations()
        {
            // Sends the whole Registrations collection to the service, which includes edits made
            // in the grid.
            await this.databaseCommunicationService.SaveRegistrationsList(this.Registrations);
        }

        /// <summary>
        /// Called from a thread-pool task by DeleteRegistrationCommand. The registration is removed
        /// by its own id through spTV_DEL_Registration, then the list is reloaded.
        /// </summary>
        private async Task DeleteRegistration()
        {
            if (this.SelectedRegistration != null)
            {
                Guid regUid = this.SelectedRegistration.UIdent;
                if (regUid != Guid.Empty)
                {
                    using (DBConnection connection = new DBConnection())
                    {
                        DbCommand cmd = connection.Connection.CreateCommand();
                        cmd.CommandText = "Call spTV_DEL_Registration(@regUid)";
                        DbParameter regParam = cmd.CreateParameter();
                        regParam.ParameterName = "@regUid";
                        regParam.Value = regUid.ToString();
                        cmd.Parameters.Add(regParam);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            await Task.Run(() => LoadTournamentDataAsync(this._selectedTournament.UID));
            // The _selectedRegistration field keeps the deleted registration, so its PUID
            // reselects the same player. With no selected registration, the null PUID matches
            // nobody, the player becomes null, the chart is hidden and the method returns.
            this.SelectedItemCboPlayer = this.Players.Where(p => p.UIdent == this.SelectedRegistration?.PUID).FirstOrDefault();
            if (this.SelectedItemCboPlayer == null) return;
            this.SelectedItemCboPlayer.Stats = databaseCommunicationService.LoadPlayerStats(this._selectedItemCboPlayer.UIdent).Result;
            this._playerStatisticsChartViewModel.GetNewChartData(this.SelectedItemCboPlayer);
            OnPropertyChanged(nameof(this.SelectedItemCboPlayer));
        }

        /// <summary>
        /// Full stats are reloaded first so that each filter starts from every season rather than
        /// from an earlier filtered list. A row is kept when its Season text contains at least one
        /// keyword, using a case-sensitive comparison. An empty keyword list keeps no rows.
        /// </summary>
        private void SeasonsFiltered(object sender, CustomEventArgs e)
        {
            this.SelectedItemCboPlayer.Stats = databaseCommunicationService.LoadPlayerStats(this._selectedItemCboPlayer.UIdent).Result;
            List<string> keyWords = e.FilterList;
            List<PlayerStats> seasonFiltered = new List<PlayerStats>();
            foreach (PlayerStats ps in this.SelectedItemCboPlayer.Stats.Where(ps => keyWords.Any(k => ps.Season.Contains(k))))
            {
                seasonFiltered.Add(ps);
            }
            this.SelectedItemCboPlayer.Stats = seasonFiltered;
            OnPropertyChanged("SelectedItemCboPlayer");
        }

        private async Task DartuosoExport()
        {
            // The export runs off the calling thread. A null path means nothing was produced, and
            // the tournament is left unchanged.
            string excelFilePath = await Task.Run(() => DartuosoCommuniction.RunExport(this.SelectedTournament, Registrations));
            if (excelFilePath == null) return;
            this.SelectedTournament.ExcelFilePath = excelFilePath;
            OnPropertyChanged(nameof(SelectedTournament));
        }
        private async void GetResults()
        {
            // After the results import for the tournament finishes, registrations are reloaded so
            // that imported data appears in the list.
            if (SelectedTournament == null) return;
            await DartuosoCommuniction.GetResults(this.SelectedTournament);
            await Task.Run(() => LoadTournamentDataAsync(_selectedTournament.UID));
        }

        /// <summary>
        /// Returns true only after the file bytes were read and handed to the service, and
        /// IsFinalizedChecked relies on that result. The stored ExcelFilePath is preferred over the
        /// default Dartuoso location. A read failure, such as the workbook still being open,
        /// produces a prompt to save and close it, and returns false.
        /// </summary>
        private bool ExcelDataToDatabase()
        {
            if (SelectedTournament == null)
            {
                MessageBox.Show("Kein Turnier ausgewählt");
                return false;
            }
            string path = this.SelectedTournament.ExcelFilePath ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dartuoso", this.SelectedTournament.TournamentName + ".xlsm");
            if (File.Exists(path))
            {
                try
                {
                    var bytes = File.ReadAllBytes(path);
                    this.SelectedTournament.ExcelFileData = bytes;
                    this.databaseCommunicationService.SaveExcelFileData(this.SelectedTournament);
                }
                catch
                {
                    MessageBox.Show("Bitte die Excel Datei speichern und schließen!");
                    return false;
                }
            }
            else
            {
                MessageBox.Show("Keine Excel Datei vorhanden!", "Error");
                return false;
            }
            MessageBox.Show("Excel Datei upload ok");
            return true;
        }

        /// <summary>
        /// Workbook bytes are fetched synchronously. A null result means nothing is stored, and the
        /// method returns without a message. Otherwise the file at fi is written, replacing any
        /// existing file, its path is recorded on the tournament, and the file is opened. Any error
        /// is reported together with the target path.
        /// </summary>
        private void RestoreExcelFileFromDatabase(FileInfo fi)
        {
            if (SelectedTournament == null)
            {
                MessageBox.Show("Kein Turnier ausgewählt");
                return;
            }
            try
            {
                this.SelectedTournament.ExcelFileData = this.databaseCommunicationService.GetExcelFileData(this.SelectedTournament.UID).Result;
                if (SelectedTournament.ExcelFileData == null) return;
                File.WriteAllBytes(fi.FullName, this.SelectedTournament.ExcelFileData);
                this.SelectedTournament.ExcelFilePath = fi.FullName;
                StartDartuoso(fi);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error loading image: " + fi.FullName + " || " + e.Message);
            }

        }

        private void StartDartuoso(FileInfo fi)
        {
            // Disposing the Process object releases only its handle; the started program keeps
            // running.
            using (System.Diagnostics.Process fileopener = new System.Diagnostics.Process())
            {
                fileopener.StartInfo.FileName = fi.FullName;
                fileopener.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized;
                fileopener.Start();
            }
        }

        /// <summary>
        /// The path is recorded only when the file exists, so a missing file leaves ExcelFilePath
        /// unchanged, possibly null.
        /// </summary>
        private void CheckTournamentFile()
        {
            FileInfo fi = new FileInfo(this.SelectedTournament.ExcelFilePath ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dartuoso", this.SelectedTournament.TournamentName + ".xlsm"));
            if (fi.Exists)
            {
                this.SelectedTournament.ExcelFilePath = fi.FullName;
            }
        }

        /// <summary>
        /// With no stored path, the workbook is restored to the default location. With a stored
        /// path that exists, it is opened directly. With a stored path that no longer exists, it is
        /// restored to that stored path.
        /// </summary>
        private void OpenDartuosoExcel()
        {
            if (SelectedTournament == null)
            {
                MessageBox.Show("Kein Turnier ausgewählt");
                return;
            }
            FileInfo fi = new FileInfo(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dartuoso", this.SelectedTournament.TournamentName + ".xlsm"));
            if (this.SelectedTournament.ExcelFilePath == null)
            {
                RestoreExcelFileFromDatabase(fi);
                return;
            }
            fi = new FileInfo(this.SelectedTournament.ExcelFilePath);
            if (fi.Exists)
            {
                StartDartuoso(fi);
            }
            else
            {
                RestoreExcelFileFromDatabase(fi);
            }

        }

        /// <summary>
        /// A finalized tournament allows upload, download, saving and result import, but blocks
        /// adding, deleting and export. It also locks the checkbox and detaches the finalize
        /// handler. An open tournament reverses each of these except saving, which stays enabled in
        /// both states. It also re-attaches the handler, which the SelectedTournament setter
        /// detaches before the next tournament is set.
        /// </summary>
        private void CanExecuteSettings()
        {
            if (this.SelectedTournament.IsFinalized)
            {
                canExecuteUploadExcelFile = true;
                canExecuteDownloadExcelFile = true;
                canExecuteAddPlayer = false;
                canExecuteDeletePlayer = false;
                canExecuteSaveRegistrations = true;
                canExecuteFillDartuosoFile = false;
                canExecuteGetResults = true;
                this.IsFinalizedEnabled = false;
                this.SelectedTournament.IsFinalizedChangedEvent -= IsFinalizedChecked;
            }
            else
            {
                canExecuteUploadExcelFile = false;
                canExecuteDownloadExcelFile = false;
                canExecuteAddPlayer = true;
                canExecuteDeletePlayer = true;
                canExecuteSaveRegistrations = true;
                canExecuteFillDartuosoFile = true;
                canExecuteGetResults = false;
                this.IsFinalizedEnabled = true;
                this.SelectedTournament.IsFinalizedChangedEvent += IsFinalizedChecked;
            }
        }
    }
}
