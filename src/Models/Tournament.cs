/*
 * Describes one tournament with ids for season, month and type plus their display texts, Excel
 * file data, finalisation state and money statistics. The full constructor copies the stored
 * values and then looks up the texts in GlobalData. LoadMoneyStats fetches the money figures from
 * the database and has them recompute their totals from the current registration count.
 */
using System;
using Turnierverwaltung.Services;
using Turnierverwaltung.Utilities;

namespace Turnierverwaltung.Models
{
    public class Tournament
    {
        public int TournamentId { get; set; }
        public int SeasonId { get; set; }
        public string Season { get; set; }
        public int MonthId { get; set; }
        public string Month { get; set; }
        public string TournamentTypeId { get; set; }
        public string TournamentType { get; set; }
        public string TournamentName { get; set; }
        public string TournamentNameFromDB { get; set; }
        public DateTime Date { get; set; }
        public bool Count { get; set; }
        public string Comment { get; set; }
        public Guid UIdent { get; set; }
        public string ExcelFilePath { get; set; }
        public byte[] ExcelFileData { get; set; }
        public bool IsFinialized { get; set; }
        public DateTime FinalizedDate { get; set; }

        public TournamentMoneyStats MoneyStats { get; set; }

        public Tournament(int tournamentId, int seasonId, int monthId, string tournamentTypeId, string tournamentName, DateTime date, bool count, string comment, Guid uIdent, bool isFinialized, DateTime finalizedDate)
        {
            TournamentId = tournamentId;
            SeasonId = seasonId;
            MonthId = monthId;
            TournamentTypeId = tournamentTypeId;
            TournamentName = tournamentName;
            // Keeps a second copy of the name as passed in, so later edits to TournamentName leave
            // this value unchanged.
            TournamentNameFromDB = tournamentName;
            Date = date;
            Count = count;
            Comment = comment;
            UIdent = uIdent;
            IsFinialized = isFinialized;
            FinalizedDate = finalizedDate;

            // Ermittle anhand der ids die Texte von Saison, Monat, Art
            if (GlobalData.TryGetSeason(seasonId, out string seasonText))
                this.Season = seasonText;

            // A failed lookup leaves the matching text property null, since nothing else in the
            // constructor assigns it.
            if (GlobalData.TryGetMonth(monthId, out string monthText))
                this.Month = monthText;

            if (GlobalData.TryGetTournamentType(tournamentTypeId, out string typeName))
                this.TournamentType = typeName;
        }

        public void LoadMoneyStats()
        {
            var dbCommService = new DatabaseCommunicationService();
            // Waits synchronously for the stats query; CalculateValues then runs a second query
            // for the registration count, so two database round trips happen in this order.
            MoneyStats = dbCommService.GetTournamentMoneyStats(this.UIdent).Result;
            MoneyStats.CalculateValues(this.UIdent);
        }

        /// <summary>
        /// Gives a new instance the current date and time and a freshly generated identifier; every
        /// other member keeps its default.
        /// </summary>
        public Tournament()
        {
            this.Date = DateTime.Now;
            this.UIdent = Guid.NewGuid();
        }
    }
}
