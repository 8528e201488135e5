/*
 * Checks that the four master-data loads fill GlobalData: seasons, months numbered from September
 * (1) to August (12), tournament types by code, and ranking points, where placement 1 gets 25.
 */
using System.Threading.Tasks;
using Turnierverwaltung.Utilities;
using Xunit;

namespace Turnierverwaltung.Tests
{
    public class StartTests
    {
        [Fact]
        public async Task GlobalDataIsFilledFromTheMasterData()
        {
            await TestData.LoadGlobalData();

            Assert.Contains("2025/2026", GlobalData.DictSeasons.Values);
            Assert.Equal("September", GlobalData.DictMonths[1]);
            Assert.Equal("August", GlobalData.DictMonths[12]);
            Assert.Equal("Einzel", GlobalData.DictTournamentTypes["E"]);
            Assert.Equal(25, GlobalData.DictRankingPoints[1]);
        }
    }
}
