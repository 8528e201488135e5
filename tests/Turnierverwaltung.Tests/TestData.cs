/*
 * Helpers shared by all test classes, which build rows through DatabaseCommunicationService and
 * through direct SQL on DBConnection. The assembly attribute runs tests one after another, because
 * they share one database and one process environment.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using Turnierverwaltung;
using Turnierverwaltung.Models;
using Turnierverwaltung.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Turnierverwaltung.Tests
{
    /// <summary>
    /// Makes the rows a test needs through the program's own calls, each with new Guids.
    /// </summary>
    public static class TestData
    {
        /// <summary>
        /// A single service instance, created when TestData is first used, serves all tests.
        /// </summary>
        public static readonly DatabaseCommunicationService Dcs = new DatabaseCommunicationService();

        public static async Task LoadGlobalData()
        {
            // The four master-data loads run concurrently; awaiting WhenAll finishes when all are
            // done and rethrows a failure.
            await Task.WhenAll(Dcs.GlobalDataGetSeasons(), Dcs.GlobalDataGetMonths(),
                Dcs.GlobalDataGetTournamenTypes(), Dcs.GlobalDataGetRankingPoints());
        }

        // A season of its own, for tests that read per season; there is no page that enters one.
        public static int NewSeason()
        {
            // The name is "T" plus eight hex digits of a new Guid, so repeated runs make distinct
            // seasons.
            Execute("INSERT INTO Seasons (Season, Uident) VALUES (@p0, UUID())", "T" + Guid.NewGuid().ToString("N").Substring(0, 8));
            using (DBConnection connection = new DBConnection())
            {
                DbCommand cmd = connection.Connection.CreateCommand();
                // The new id is taken as the highest in the table, which holds only while no other
                // insert comes in between; tests here run one at a time.
                cmd.CommandText = "SELECT MAX(id) FROM Seasons";
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        // As TournamentsViewModel does: a new Tournament, its money stats loaded, then saved.
        public static async Task<Tournament> NewTournament(int seasonId = 1, int monthId = 5, bool count = true)
        {
            Tournament t = new Tournament { SeasonId = seasonId, MonthId = monthId, TournamentTypeId = "E", Count = count };
            t.LoadMoneyStats();
            // The name embeds the UIdent the new Tournament already carries, so names stay unique;
            // SaveTournament must answer "inserted" for it.
            t.TournamentName = "Turnier " + t.UIdent;
            Assert.Equal("inserted", await Dcs.SaveTournament(t));
            return t;
        }

        public static async Task<Player> NewPlayer(int? associationId = 0, bool female = false)
        {
            // A Guid in the last name lets tests tell players apart by name; an association id of
            // 0 means no club.
            Player p = new Player("Vor", "Nach" + Guid.NewGuid().ToString("N"), associationId, null, female, 7, "", Guid.NewGuid());
            await Dcs.SavePlayer(p);
            return p;
        }

        // As ActualTournamentsViewModel.RegisterPlayer calls it.
        public static void Register(Tournament t, Player p)
        {
            Execute("CALL spTV_INS_Registration(@p0,@p1);", t.UIdent.ToString(), p.UIdent.ToString());
        }

        public static async Task<Registration> RegisterWithResult(Tournament t, Player p, int ranking, int points)
        {
            Register(t, p);
            Registration r = Find(await Dcs.LoadTournamentData(t.UIdent), p);
            // Points set after construction replace the value taken from GlobalData, so these
            // results do not depend on the ranking-point table.
            await Dcs.WriteRegistrationsRankingPoints(new List<ResultsFromExcel> { new ResultsFromExcel(r.UIdent, ranking) { Points = points } });
            return r;
        }

        public static Registration Find(IEnumerable<Registration> registrations, Player p)
        {
            // Gives null when the player has no registration in the list.
            return registrations.FirstOrDefault(r => r.PUID == p.UIdent);
        }

        public static void Execute(string sql, params object[] values)
        {
            using (DBConnection connection = new DBConnection())
            {
                DbCommand cmd = connection.Connection.CreateCommand();
                cmd.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    DbParameter parameter = cmd.CreateParameter();
                    // Values bind in order to @p0, @p1 and so on, matching the placeholders in the
                    // SQL.
                    parameter.ParameterName = "@p" + i;
                    parameter.Value = values[i];
                    cmd.Parameters.Add(parameter);
                }
                cmd.ExecuteNonQuery();
            }
        }
    }
}
