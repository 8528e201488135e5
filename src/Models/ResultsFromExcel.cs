using System;
using Turnierverwaltung.Utilities;

namespace Turnierverwaltung.Models
{
    public class ResultsFromExcel
    {
        public Guid RegUID { get; set; }
        public int Result { get; set; }
        public int Points { get; set; }

        public ResultsFromExcel(Guid _regUID, int result)
        {
            RegUID = _regUID;
            Result = result;

            // Ermittle die Liste der Rankingpunkte und hole den der dem Ergebnis entspricht
            GlobalData.TryGetRankingPoints(Result, out var _points);
            // The lookup result is ignored, so on failure Points takes whatever the out argument
            // was left with.
            Points = _points;
        }
    }
}
