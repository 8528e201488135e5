/*
 * One entry of a ranking list with a player's name, identifier, gender flag, points, TPlayed value
 * and season id.
 */
using System;

namespace Turnierverwaltung.Models
{
    public class Rangliste
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public Guid UIdent { get; set; }
        public bool Female { get; set; }
        public int Points { get; set; }
        public int TPlayed { get; set; }
        public int SeasonId { get; set; }
        /// <summary>
        /// The constructor does not set this, so it is 0 until a caller assigns it.
        /// </summary>
        public int Counter { get; set; }
        public Rangliste(string lastName, string firstName, Guid uIdent, bool female, int points, int tPlayed, int seasonId)
        {
            LastName = lastName;
            FirstName = firstName;
            UIdent = uIdent;
            Female = female;
            Points = points;
            TPlayed = tPlayed;
            SeasonId = seasonId;
        }
    }
}
