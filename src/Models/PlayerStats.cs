/*
 * Carries one row of a player's statistics: season and month both as display text and as numeric
 * id, the tournament type text, points, ranking and cumulated points. The constructor only copies
 * its arguments and computes nothing.
 */
namespace Turnierverwaltung.Models
{
    public class PlayerStats
    {
        public string Season { get; set; }
        public string Month { get; set; }
        public string TournamentType { get; set; }
        public int Points { get; set; }
        public int Ranking { get; set; }
        public int PointsCumulated { get; set; }
        public int SeasonId { get; set; }
        public int MonthId { get; set; }

        public PlayerStats(
            string season,
            string month,
            string tournamentType,
            int points,
            int ranking,
            int pointsCumulated,
            int seasonId,
            int monthId)
        {
            Season = season;
            Month = month;
            TournamentType = tournamentType;
            Points = points;
            Ranking = ranking;
            PointsCumulated = pointsCumulated;
            SeasonId = seasonId;
            MonthId = monthId;
        }
    }
}
