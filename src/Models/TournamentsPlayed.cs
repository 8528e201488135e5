/*
 * Carries one played tournament with season, month and type both as ids and as display texts, plus
 * date, counting flag and comment. Unlike Tournament, it takes the texts from the caller rather
 * than looking them up in GlobalData.
 */
using System;

namespace Turnierverwaltung.Models
{
    public class TournamentsPlayed
    {
        public int TournamentId { get; set; }
        public int SeasonID { get; set; }
        public string Season { get; set; }
        public int MonthID { get; set; }
        public string Month { get; set; }
        public string TournamentTypeID { get; set; }
        public string TournamentType { get; set; }
        public DateTime Date { get; set; }
        public bool Count { get; set; }
        public string Comment { get; set; }

        public TournamentsPlayed(int tournamentId, int seasonID, string season, int monthID, string month, string tournamentTypeID, string tournamentType, DateTime date, bool count, string comment)
        {
            TournamentId = tournamentId;
            SeasonID = seasonID;
            Season = season;
            MonthID = monthID;
            Month = month;
            TournamentTypeID = tournamentTypeID;
            TournamentType = tournamentType;
            Date = date;
            Count = count;
            Comment = comment;
        }
    }
}
