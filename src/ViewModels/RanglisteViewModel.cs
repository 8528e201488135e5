using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using Turnierverwaltung.BaseClasses;
using Turnierverwaltung.Models;
using Turnierverwaltung.Services;
using System.Threading.Tasks;

namespace Turnierverwaltung.ViewModels
{
    /// <summary>
    /// ViewModel for the Ranglist.
    /// </summary>
    public class RanglisteViewModel : ViewModelBase
    {
        DatabaseCommunicationService dbComService = new DatabaseCommunicationService();
        SeasonStatisticChartViewModel _seasonStatisticsChartViewModelHerren;
        SeasonStatisticChartViewModel _seasonStatisticsChartViewModelDamen;
        /// <summary>
        /// Command to exit the application.
        /// </summary>
        public RelayCommand ExitCommand
        {
            get { return new RelayCommand(execute => Exit()); }
        }
        /// <summary>
        /// Gets or sets the ViewModel for the season statistics chart for men.
        /// </summary>
        public SeasonStatisticChartViewModel SeasonStatisticsChartViewModelHerren
        {
            get { return _seasonStatisticsChartViewModelHerren; }
            set { _seasonStatisticsChartViewModelHerren = value; OnPropertyChanged("SeasonStatisticsChartViewModelHerren"); }
        }
        /// <summary>
        /// Gets or sets the ViewModel for the season statistics chart for women.
        /// </summary>
        public SeasonStatisticChartViewModel SeasonStatisticsChartViewModelDamen
        {
            get { return _seasonStatisticsChartViewModelDamen; }
            set { _seasonStatisticsChartViewModelDamen = value; OnPropertyChanged("SeasonStatisticsChartViewModelDamen"); }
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
        /// Gets or sets the collection of seasons.
        /// </summary>
        public ObservableCollection<Season> Seasons { get; set; }

        /// <summary>
        /// Gets or sets the collection of ranking list for men.
        /// </summary>
        public ObservableCollection<Rangliste> RanglisteHerren { get; set; }

        /// <summary>
        /// Gets or sets the collection of ranking list for women.
        /// </summary>
        public ObservableCollection<Rangliste> RanglisteDamen { get; set; }
        /// <summary>
        /// Caches the ranking entries of all seasons. Each season selection filters this cache.
        /// </summary>
        ObservableCollection<Rangliste> _tempRL = new ObservableCollection<Rangliste>();
        private Season _selectedSeason;
        /// <summary>
        /// Gets or sets the selected season.
        /// </summary>
        public Season SelectedSeason
        {
            get { return _selectedSeason; }
            set
            {
                _selectedSeason = value;
                GridVisibility = true;
                // The cache is loaded only while it is empty. An empty result is therefore fetched
                // again on the next selection.
                if (this._tempRL.Count == 0)
                {
                    // The worker thread has no UI synchronization context, so blocking on Result
                    // there does not wait on the UI thread. Join makes the setter wait for the
                    // data.
                    System.Threading.Thread workerThread = new System.Threading.Thread(() =>
                    {
                        this._tempRL = dbComService.GetRangliste().Result;
                    });
                    workerThread.Start();
                    workerThread.Join();
                }
                // The lists must be refilled before the charts below read them.
                FillRankingLists();
                OnPropertyChanged("SelectedSeason");
                _seasonStatisticsChartViewModelHerren.GetNewChartData(RanglisteHerren, SelectedSeason.SeasonID);
                _seasonStatisticsChartViewModelDamen.GetNewChartData(RanglisteDamen, SelectedSeason.SeasonID);
                OnPropertyChanged("SeasonStatisticsChartViewModelHerren");
                OnPropertyChanged("SeasonStatisticsChartViewModelDamen");
            }
        }
        /// <summary>
        /// Fills the ranking lists for men and women.
        /// </summary>
        private void FillRankingLists()
        {
            // Counter is the 1-based position within each list, in cache order. For example, three
            // male entries get 1, 2 and 3. The numbers are written onto the cached objects and
            // rewritten on every season change.
            int counter = 1;
            RanglisteHerren = new ObservableCollection<Rangliste>();
            RanglisteDamen = new ObservableCollection<Rangliste>();
            foreach (var rl in _tempRL.Where(trl => !trl.Female && trl.SeasonId == SelectedSeason.SeasonID))
            {
                rl.Counter = counter;
                RanglisteHerren.Add(rl);
                counter++;
            }
            counter = 1;
            foreach (var rl in _tempRL.Where(trl => trl.Female == true && trl.SeasonId == SelectedSeason.SeasonID))
            {
                rl.Counter = counter;
                RanglisteDamen.Add(rl);
                counter++;
            }
            OnPropertyChanged("RanglisteHerren");
            OnPropertyChanged("RanglisteDamen");
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RanglisteViewModel"/> class.
        /// </summary>
        public RanglisteViewModel()
        {
            // The chart view models must exist before SelectedSeason is set, because its setter
            // dereferences them.
            _seasonStatisticsChartViewModelHerren = new SeasonStatisticChartViewModel();
            _seasonStatisticsChartViewModelDamen = new SeasonStatisticChartViewModel();
            RanglisteHerren = new ObservableCollection<Rangliste>();
            RanglisteDamen = new ObservableCollection<Rangliste>();
            // The async lambda ends the thread at its first await. Seasons stays null until the
            // load completes and its change is raised.
            System.Threading.Thread workerThread = new System.Threading.Thread(async () =>
            {
                await this.GetSeasonData();
                this.OnPropertyChanged("Seasons");
            });
            workerThread.Start();
        }
        /// <summary>
        /// Retrieves the season data from the database.
        /// </summary>
        private async Task GetSeasonData()
        {
            Seasons = await dbComService.GetSeasons();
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
