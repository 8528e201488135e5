/*
 * Builds season chart data for the first three entries of a ranking list. For each entry it loads
 * the player's stats from the database, keeps the chosen season's rows, fills months without data
 * with zero-point rows and computes running totals. GetNewChartData copies those rows into one
 * points series and one cumulative series per rank, sets the month labels and raises notifications
 * so bound charts redraw.
 */
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Turnierverwaltung.BaseClasses;
using Turnierverwaltung.Models;
using Turnierverwaltung.Services;

namespace Turnierverwaltung.ViewModels
{
    public class SeasonStatisticChartViewModel : ViewModelBase
    {
        private bool _chartVisibility = true;
        private List<string> _keyWords;

        public Player Player { get; set; }
        public ChartValues<int> First { get; set; }
        public ChartValues<int> Second { get; set; }
        public ChartValues<int> Third { get; set; }
        public ChartValues<int> FirstKum { get; set; }
        public ChartValues<int> SecondKum { get; set; }
        public ChartValues<int> ThirdKum { get; set; }
        public List<string> Months { get; set; }

        private List<TopPlayer> TopPlayers { get; set; }

        public List<string> KeyWords { get => _keyWords; set => _keyWords = value; }
        public bool ChartVisibility
        {
            get => _chartVisibility;
            set
            {
                _chartVisibility = value;
                OnPropertyChanged(nameof(ChartVisibility));
            }
        }
        public AxesCollection AxesYCollection { get; set; }

        /// <summary>
        /// Each instance loads its player's stats synchronously in the constructor, so creating
        /// three of them means three database reads.
        /// </summary>
        private class TopPlayer
        {
            public string LastName { get; set; }
            public string FirstName { get; set; }
            public int TotalPoints { get; set; }
            public Guid UIdent { get; set; }
            public List<PlayerStats> SeasonStats { get; set; }
            private List<PlayerStats> _seasonStats;
            private DatabaseCommunicationService dbComService = new DatabaseCommunicationService();

            public TopPlayer(string lastName, string firstName, int totalPoints, Guid uIdent, int seasonId)
            {
                LastName = lastName;
                FirstName = firstName;
                TotalPoints = totalPoints;
                UIdent = uIdent;
                SeasonStats = new List<PlayerStats>();
                _seasonStats = dbComService.LoadPlayerStats(uIdent).Result;
                SeasonStats = _seasonStats.Where(s => s.SeasonId == seasonId).ToList();
                // Gives every month 1 to 12 at least one row, so each series has at least twelve
                // points aligned with Months.
                for (int i = 1; i <= 12; i++)
                {
                    if (SeasonStats.Where(s => s.MonthId == i).Count() == 0)
                    {
                        SeasonStats.Add(new PlayerStats("", "", "", 0, 0, 0, seasonId, i));
                    }
                }
                int cp = 0;
                // Rows are sorted by MonthId before accumulating. For example, points 5, 0 and 3
                // in months 1 to 3 give cumulated values 5, 5 and 8.
                SeasonStats = SeasonStats.OrderBy(s => s.MonthId).ToList();
                foreach (PlayerStats stat in SeasonStats)
                {
                    stat.PointsCumulated = cp + stat.Points;
                    cp = stat.PointsCumulated;
                }
            }
        }

        public SeasonStatisticChartViewModel()
        {
        }

        /// <summary>
        /// Labels begin with "Sep", so MonthId 1, the first sorted row, is shown as Sep.
        /// </summary>
        private void FillMonths()
        {
            Months = new List<string> { "Sep", "Okt", "Nov", "Dez", "Jan", "Feb",
                                        "Mär", "Apr", "Mai", "Jun", "Jul", "Aug" };
        }

        /// <summary>
        /// The first three rankings in collection order map to First, Second and Third by loop
        /// position. With fewer than three rankings, the later series stay empty. The series are
        /// new instances, so the explicit notifications are needed for bindings to pick them up.
        /// </summary>
        public void GetNewChartData(ObservableCollection<Rangliste> _players, int seasonId)
        {

            TopPlayers = new List<TopPlayer>();

            foreach (Rangliste r in _players.Take(3))
            {
                TopPlayers.Add(new TopPlayer(r.LastName, r.FirstName, r.Points, r.UIdent, seasonId));
            }
            First = new ChartValues<int>();
            Second = new ChartValues<int>();
            Third = new ChartValues<int>();
            FirstKum = new ChartValues<int>();
            SecondKum = new ChartValues<int>();
            ThirdKum = new ChartValues<int>();

            int i = 1;
            foreach (TopPlayer tp in TopPlayers)
            {

                switch (i)
                {
                    case 1:
                        foreach (PlayerStats ps in tp.SeasonStats)
                        {
                            this.First.Add(ps.Points);
                            this.FirstKum.Add(ps.PointsCumulated);
                        }
                        break;
                    case 2:
                        foreach (PlayerStats ps in tp.SeasonStats)
                        {
                            this.Second.Add(ps.Points);
                            this.SecondKum.Add(ps.PointsCumulated);
                        }
                        break;
                    case 3:
                        foreach (PlayerStats ps in tp.SeasonStats)
                        {
                            this.Third.Add(ps.Points);
                            this.ThirdKum.Add(ps.PointsCumulated);
                        }
                        break;
                }
                i++;
            }

            FillMonths();
            OnPropertyChanged("First");
            OnPropertyChanged("Second");
            OnPropertyChanged("Third");
            OnPropertyChanged("FirstKum");
            OnPropertyChanged("SecondKum");
            OnPropertyChanged("ThirdKum");
            OnPropertyChanged("Months");
        }
    }
}
