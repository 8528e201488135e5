/*
 * Holds a season's numeric id, name, identifier and months; when no identifier is passed the
 * constructor stores Guid.Empty, and MonthList stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Turnierverwaltung.Models
{
    public class Season
    {
        public int SeasonID { get; set; }
        public string SeasonName { get; set; }
        public List<Month> MonthList { get; set; }
        public Guid UIdent { get; set; }

        public Season(int seasonID, string seasonName, Guid uident = default(Guid))
        {
            SeasonID = seasonID;
            SeasonName = seasonName;
            UIdent = uident;
        }
    }
}
