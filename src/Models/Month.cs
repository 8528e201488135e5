/*
 * Pairs a month's numeric id with its display name; the constructor leaves TournamentTypeList null
 * until a caller assigns it.
 */
using System.Collections.Generic;

namespace Turnierverwaltung.Models
{
    public class Month
    {
        public int MonthID { get; set; }
        public string MonthName { get; set; }
        public List<TournamentType> TournamentTypeList { get; set; }

        public Month(int monthID, string monthName)
        {
            MonthID = monthID;
            MonthName = monthName;
        }
    }
}
