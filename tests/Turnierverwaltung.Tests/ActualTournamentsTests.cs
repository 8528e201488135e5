/*
 * Tests player registrations for a tournament against the database through
 * DatabaseCommunicationService: the played-tournaments tree, storing entry fees and results,
 * deletion, and a failing store when the entry fee is ticked. Each test makes its own tournament
 * and players through TestData, so rows from other tests do not disturb the counts.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Turnierverwaltung.Models;
using Xunit;

namespace Turnierverwaltung.Tests
{
    public class ActualTournamentsTests
    {
        [Fact]
        public async Task TournamentIsNestedUnderItsSeasonAndMonth()
        {
            // Month 3 is expected to read "November", so month ids count from September.
            Tournament t = await TestData.NewTournament(monthId: 3);

            Season season = (await TestData.Dcs.GetTournamentsPlayed()).Single(s => s.SeasonID == 1);
            Month month = season.MonthList.Single(m => m.MonthID == 3);
            Assert.Equal("November", month.MonthName);
            TournamentType type = month.TournamentTypeList.Single(tt => tt.UID == t.UIdent);
            Assert.Equal(t.TournamentName, type.TournamentName);
            Assert.Equal("Einzel", type.TypeName);
        }

        [Fact]
        public async Task RegisterStoreFeesAndResultsThenDelete()
        {
            Tournament t = await TestData.NewTournament();
            Player p = await TestData.NewPlayer();
            TestData.Register(t, p);

            Registration r = TestData.Find(await TestData.Dcs.LoadTournamentData(t.UIdent), p);
            Assert.Equal(p.LastName, r.LastName);
            Assert.Equal(0, r.Ranking);
            Assert.False(r.EntryFee);

            // A ticked entry fee is stored at once.
            r.EntryFee = true;
            Registration stored = null;
            // The store is not awaited here, so the test polls up to 50 times at 100 ms, about
            // five seconds, until the reloaded row shows the fee.
            for (int i = 0; i < 50 && !(stored?.EntryFee ?? false); i++)
            {
                await Task.Delay(100);
                stored = TestData.Find(await TestData.Dcs.LoadTournamentData(t.UIdent), p);
            }
            Assert.True(stored.EntryFee);
            Assert.False(stored.EntryFeePD);

            r.Ranking = 2;
            r.Points = 20;
            await TestData.Dcs.SaveRegistrationsList(new System.Collections.ObjectModel.ObservableCollection<Registration> { r });
            stored = TestData.Find(await TestData.Dcs.LoadTournamentData(t.UIdent), p);
            Assert.Equal(2, stored.Ranking);
            Assert.Equal(20, stored.Points);
            Assert.True(stored.EntryFee);

            // As ActualTournamentsViewModel.DeleteRegistration calls it.
            TestData.Execute("Call spTV_DEL_Registration(@p0)", r.UIdent.ToString());
            // The tournament had only this one registration, so after deleting it the list is
            // empty.
            Assert.Empty(await TestData.Dcs.LoadTournamentData(t.UIdent));
        }

        [Fact]
        public void EntryFeeThatCannotBeStoredFailsWhereItIsTicked()
        {
            Registration r = new Registration(Guid.NewGuid(), Guid.NewGuid(), 1, "Vor", "Nach", "", 0, 0, false, false, Guid.NewGuid(), 1);
            string db = Environment.GetEnvironmentVariable("TURNIERVERWALTUNG_DB");
            // Port 1 on the local host offers no database, so the store that the EntryFeePD setter
            // starts cannot connect; the finally block puts back the old value, even null, for
            // later tests.
            Environment.SetEnvironmentVariable("TURNIERVERWALTUNG_DB", "Server=127.0.0.1;Port=1;Database=tournament_main;UID=nobody");
            try
            {
                Assert.ThrowsAny<Exception>(() => r.EntryFeePD = true);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TURNIERVERWALTUNG_DB", db);
            }
        }
    }
}
