/*
 * Tests the ranking list from GetRangliste. For each season and player it is expected to sum the
 * points of counting tournaments and count them, then list players by points, highest first.
 */
using System.Linq;
using System.Threading.Tasks;
using Turnierverwaltung.Models;
using Xunit;

namespace Turnierverwaltung.Tests
{
    public class RanglisteTests
    {
        [Fact]
        public async Task RankingSumsCountingTournamentsPerPlayerAndSeason()
        {
            // A fresh season keeps other tests' results out of the sums.
            int season = TestData.NewSeason();
            Assert.Contains(await TestData.Dcs.GetSeasons(), s => s.SeasonID == season);
            Tournament t1 = await TestData.NewTournament(season, 1), t2 = await TestData.NewTournament(season, 2);
            Tournament notCounting = await TestData.NewTournament(season, 3, count: false);
            Player a = await TestData.NewPlayer(), b = await TestData.NewPlayer(), woman = await TestData.NewPlayer(female: true);
            await TestData.RegisterWithResult(t1, a, 2, 20);
            await TestData.RegisterWithResult(t2, a, 3, 16);
            await TestData.RegisterWithResult(notCounting, a, 1, 25);
            await TestData.RegisterWithResult(t1, b, 1, 25);
            await TestData.RegisterWithResult(t2, b, 4, 13);
            await TestData.RegisterWithResult(t1, woman, 3, 16);
            // This tournament lies in the default season 1, so the season filter below leaves it
            // out.
            await TestData.RegisterWithResult(await TestData.NewTournament(), a, 1, 25);

            var ranking = (await TestData.Dcs.GetRangliste()).Where(r => r.SeasonId == season).ToList();

            Assert.Equal(new[] { b.UIdent, a.UIdent, woman.UIdent }, ranking.Select(r => r.UIdent));
            // b gets 25 + 13 = 38, a gets 20 + 16 = 36 (the 25 from the non-counting tournament is
            // left out), and woman gets 16.
            Assert.Equal(new[] { 38, 36, 16 }, ranking.Select(r => r.Points));
            Assert.Equal(new[] { 2, 2, 1 }, ranking.Select(r => r.TPlayed));
            Assert.Equal(new[] { false, false, true }, ranking.Select(r => r.Female));
        }
    }
}
