/*
 * Tests tournaments through DatabaseCommunicationService: insert, listing with names resolved from
 * ids, update, and deletion together with the tournament's registrations. It also tests the money
 * stats, which derive from the fees and the number of registered players.
 */
using System.Linq;
using System.Threading.Tasks;
using Turnierverwaltung.Models;
using Xunit;

namespace Turnierverwaltung.Tests
{
    public class TournamentTests
    {
        [Fact]
        public async Task SaveListUpdateAndDeleteATournament()
        {
            await TestData.LoadGlobalData();
            Tournament t = await TestData.NewTournament(monthId: 5);

            Tournament listed = (await TestData.Dcs.GetTournaments()).Single(x => x.UIdent == t.UIdent);
            Assert.Equal(t.TournamentName, listed.TournamentName);
            Assert.Equal("2025/2026", listed.Season);
            // Month id 5, counting from September, reads "Januar"; season 1 is "2025/2026".
            Assert.Equal("Januar", listed.Month);
            Assert.Equal("Einzel", listed.TournamentType);
            Assert.True(listed.Count);
            Assert.False(listed.IsFinialized);

            t.TournamentName = "Geändert " + t.UIdent;
            t.Comment = "Kommentar";
            // Saving a tournament whose UIdent is already stored reports "updated" rather than
            // "inserted".
            Assert.Equal("updated", await TestData.Dcs.SaveTournament(t));
            listed = (await TestData.Dcs.GetTournaments()).Single(x => x.UIdent == t.UIdent);
            Assert.Equal(t.TournamentName, listed.TournamentName);
            Assert.Equal("Kommentar", listed.Comment);

            TestData.Register(t, await TestData.NewPlayer());
            await TestData.Dcs.DeleteTournament(t);
            Assert.DoesNotContain(await TestData.Dcs.GetTournaments(), x => x.UIdent == t.UIdent);
            // Deleting a tournament that has a registration is expected to remove its
            // registrations too, leaving a count of 0.
            Assert.Equal(0, await TestData.Dcs.GetTournamentRegistrationCount(t.UIdent));
        }

        [Fact]
        public async Task MoneyStatsArePerRegisteredPlayer()
        {
            Tournament t = await TestData.NewTournament();
            t.MoneyStats.StartGeld = 10m;
            t.MoneyStats.Auszahlung = 7m;
            t.MoneyStats.First = 30m;
            await TestData.Dcs.SaveTournament(t);
            TestData.Register(t, await TestData.NewPlayer());
            TestData.Register(t, await TestData.NewPlayer());

            Tournament loaded = (await TestData.Dcs.GetTournaments()).Single(x => x.UIdent == t.UIdent);
            loaded.LoadMoneyStats();
            TournamentMoneyStats ms = loaded.MoneyStats;
            // With two registered players, PowerDart is StartGeld minus Auszahlung, 10 − 7 = 3,
            // and each sum is per player: 2 × 10 = 20, 2 × 7 = 14, 2 × 3 = 6.
            Assert.Equal(2, ms.AnzahlSpieler);
            Assert.Equal(10m, ms.StartGeld);
            Assert.Equal(30m, ms.First);
            Assert.Equal(3m, ms.PowerDart);
            Assert.Equal(20m, ms.SummeStartGeld);
            Assert.Equal(14m, ms.SummeAuszahlung);
            Assert.Equal(6m, ms.SummePowerDart);

            ms.StartGeld = 12m;
            // The derived values follow a new StartGeld at once, without saving: 12 − 7 = 5, 2 ×
            // 12 = 24, 2 × 5 = 10.
            Assert.Equal(5m, ms.PowerDart);
            Assert.Equal(24m, ms.SummeStartGeld);
            Assert.Equal(10m, ms.SummePowerDart);
        }
    }
}
