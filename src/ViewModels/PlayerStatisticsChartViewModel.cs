using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LiveCharts;
using LiveCharts.Wpf;
using Turnierverwaltung.BaseClasses;
using Turnierverwaltung.Models;
using Turnierverwaltung.Utilities;
using System.Linq;

namespace Turnierverwaltung.ViewModels
{
    public class PlayerStatisticsChartViewModel : ViewModelBase
    {
        ObservableCollection<FilterSeason> _seasons;
        List<string> _keyWords;
        bool _chartVisibility;
        /// <summary>
        /// Event triggered when seasons are filtered.
        /// </summary>
        public event EventHandler<CustomEventArgs> SeasonsFilteredEvent;
        /// <summary>
        /// Gets or sets the player associated with the view model.
        /// </summary>
        public Player Player { get; set; }
        /// <summary>
        /// Gets or sets the collection of points for the chart.
        /// </summary>
        public ChartValues<int> Points { get; set; }
        /// <summary>
        /// Gets or sets the collection of rankings for the chart.
        /// </summary>
        public ChartValues<int> Ranking { get; set; }
        /// <summary>
        /// Gets or sets the collection of cumulated points for the chart.
        /// </summary>
        public ChartValues<int> PointsCumulated { get; set; }
        /// <summary>
        /// Gets or sets the list of months for the chart.
        /// </summary>
        public List<string> Months { get; set; }
        /// <summary>
        /// Gets or sets the collection of filter seasons.
        /// </summary>
        public ObservableCollection<FilterSeason> Seasons
        {
            get { return _seasons; }
            set { _seasons = value; OnPropertyChanged("Seasons"); }
        }
        /// <summary>
        /// Gets or sets the list of keywords for filtering.
        /// </summary>
        public List<string> KeyWords
        {
            get { return this._keyWords; }
            set
            {
                this._keyWords = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the chart is visible.
        /// </summary>
        public bool ChartVisibility
        {
            get
            {
                return _chartVisibility;
            }
            set
            {
                _chartVisibility = value;
                OnPropertyChanged("ChartVisibility");
            }
        }
        /// <summary>
        /// Gets or sets the collection of Y-axes for the chart.
        /// </summary>
        public AxesCollection AxesYCollection { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerStatisticsChartViewModel"/> class.
        /// </summary>
        public PlayerStatisticsChartViewModel()
        {
            Points = new ChartValues<int>();
            Ranking = new ChartValues<int>();
            PointsCumulated = new ChartValues<int>();
            Months = new List<string>();
            Seasons = new ObservableCollection<FilterSeason>();

        }
        /// <summary>
        /// Retrieves new chart data for the specified player.
        /// </summary>
        /// <param name="player">The player.</param>
        public void GetNewChartData(Player player)
        {
            Player = player;
            // Populate Seasons collection
            var DistinctSeasons = Player.Stats
                .GroupBy(s => s.Season)
                .Select(group => group.First())
                .ToList();
            // Seasons is rebuilt on each call. GroupBy keeps one stat entry per season, in order
            // of first appearance, and the stats themselves are not reduced.
            Seasons.Clear();
            foreach (var season in DistinctSeasons)
            {
                // A new FilterSeason starts checked, because _isChecked defaults to true. The
                // handler is attached after construction, so creating the object raises no event.
                FilterSeason fS = new FilterSeason(season.Season);
                fS.TbClickedEvent += FilterSeason_TbClickedEvent;
                Seasons.Add(fS);
            }
            LoadChartData();
        }
        /// <summary>
        /// Loads the chart data.
        /// </summary>
        public void LoadChartData()
        {
            // All four series are cleared and refilled together, so index i refers to the same
            // stat entry in each series.
            Points.Clear();
            Ranking.Clear();
            PointsCumulated.Clear();
            Months.Clear();

            foreach (var p in Player.Stats)
            {
                Points.Add(p.Points);
                Ranking.Add(p.Ranking);
                PointsCumulated.Add(p.PointsCumulated);
                // Label is the first three letters of the month plus characters 3 and 4 of the
                // season, e.g. "January" and "2023/2024" give "Jan 23". A shorter Month or Season
                // makes Substring throw.
                Months.Add(p.Month.Substring(0, 3) + " " + p.Season.Substring(2, 2));
            }
        }
        /// <summary>
        /// Event handler for the FilterSeason click event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void FilterSeason_TbClickedEvent(object sender, EventArgs e)
        {
            // A new list is built on every toggle from all currently checked seasons, so it
            // reflects the whole selection, not just the toggled entry.
            KeyWords = new List<string>();
            foreach (var s in Seasons)
            {
                if (s.IsChecked == true)
                {
                    KeyWords.Add(s.Season);
                }
            }
            // Subscribers receive the same list instance that KeyWords now holds.
            SeasonsFilteredEvent?.Invoke(this, new CustomEventArgs
            {
                FilterList = KeyWords
            });
            LoadChartData();
        }
    }
    /// <summary>
    /// Represents a filter season.
    /// </summary>
    public class FilterSeason
    {
        public event EventHandler TbClickedEvent;
        /// <summary>
        /// Gets or sets the season.
        /// </summary>
        public string Season { get; set; }
        /// <summary>
        /// Defaults to true, so every season starts selected.
        /// </summary>
        bool _isChecked = true;
        /// <summary>
        /// Gets or sets a value indicating whether the season is checked.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // The event fires on every assignment, even when the value is unchanged.
                _isChecked = value;
                // Trigger the event when IsChecked property is set
                TbClickedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public FilterSeason(string _season)
        {
            this.Season = _season;
        }
    }
}
