/*
 * Tests writing placements taken from a Dartuoso workbook. ResultsFromExcel turns a placement into
 * points through GlobalData.DictRankingPoints, and WriteRegistrationsRankingPoints stores them.
 * The registrations, the first three and the stored workbook are then read back. Tests that build
 * ResultsFromExcel from a placement load the global data first, because the points come from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Turnierverwaltung.Models;
using Turnierverwaltung.Utilities;
using Xunit;

namespace Turnierverwaltung.Tests
{
    public class ResultsTests
    {
        [Fact]
        public async Task ResultsAreStoredAsRankingPointsAndListedBestFirst()
        {
            await TestData.LoadGlobalData();
            Tournament t = await TestData.NewTournament();
            Player second = await TestData.NewPlayer();
            Player first = await TestData.NewPlayer();
            TestData.Register(t, second);
            TestData.Register(t, first);
            var registrations = await TestData.Dcs.LoadTournamentData(t.UIdent);

            var results = new List<ResultsFromExcel>
            {
                new ResultsFromExcel(TestData.Find(registrations, second).UIdent, 2),
                new ResultsFromExcel(TestData.Find(registrations, first).UIdent, 1),
            };
            // The points are fixed when the object is built, from the dictionary as loaded at that
            // moment.
            Assert.Equal(GlobalData.DictRankingPoints[2], results[0].Points);
            await TestData.Dcs.WriteRegistrationsRankingPoints(results);

            registrations = await TestData.Dcs.LoadTournamentData(t.UIdent);
            // Registrations were made with second place first; the reload is expected ordered by
            // ranking, with Counter numbering them 1, 2.
            Assert.Equal(new[] { first.UIdent, second.UIdent }, registrations.Select(r => r.PUID));
            Assert.Equal(new[] { 1, 2 }, registrations.Select(r => r.Ranking));
            Assert.Equal(new[] { 25, 20 }, registrations.Select(r => r.Points));
            Assert.Equal(new[] { 1, 2 }, registrations.Select(r => r.Counter));
        }

        [Fact]
        public async Task PlacementWithoutRankingPointsGivesNone()
        {
            await TestData.LoadGlobalData();
            // A placement with no entry in the dictionary, such as 99, is expected to get 0 points
            // rather than an exception.
            Assert.Equal(0, new ResultsFromExcel(Guid.NewGuid(), 99).Points);
        }

        [Fact]
        public async Task FirstThreeAreTheBestRankedAndSkipRankingZero()
        {
            Tournament t = await TestData.NewTournament();
            Player p3 = await TestData.NewPlayer(), p1 = await TestData.NewPlayer(), p0 = await TestData.NewPlayer();
            Player p2 = await TestData.NewPlayer(), p4 = await TestData.NewPlayer();
            await TestData.RegisterWithResult(t, p3, 3, 16);
            await TestData.RegisterWithResult(t, p1, 1, 25);
            // Ranking 0 marks no placement: though it is the lowest number, it must not be among
            // the first three.
            await TestData.RegisterWithResult(t, p0, 0, 0);
            await TestData.RegisterWithResult(t, p2, 2, 20);
            await TestData.RegisterWithResult(t, p4, 4, 13);

            var firstThree = await TestData.Dcs.GetFirst3ForTournament(t.UIdent);
            Assert.Equal(new[] { p1.LastName, p2.LastName, p3.LastName }, firstThree.Select(p => p.LastName));
        }

        [Fact]
        public async Task WorkbookIsStoredAndRestoredAndFinalizesTheTournament()
        {
            Tournament t = await TestData.NewTournament();
            TournamentType type = (await TestData.Dcs.GetTournamentsPlayed())
                .SelectMany(s => s.MonthList).SelectMany(m => m.TournamentTypeList).Single(tt => tt.UID == t.UIdent);
            byte[] workbook = { 0x50, 0x4B, 0x03, 0x04, 0x00, 0xFF, 0x10 };
            type.ExcelFilePath = "Dartuoso/" + type.TournamentName + ".xlsm";
            type.ExcelFileData = workbook;

            // SaveExcelFileData is not awaited; the read below is expected to find the data
            // already stored.
            TestData.Dcs.SaveExcelFileData(type);

            Assert.Equal(workbook, await TestData.Dcs.GetExcelFileData(t.UIdent));
            Tournament listed = (await TestData.Dcs.GetTournaments()).Single(x => x.UIdent == t.UIdent);
            Assert.True(listed.IsFinialized);
            // Storing the workbook is expected to mark the tournament finalized, dated today; only
            // the date part is compared.
            Assert.Equal(DateTime.Today, listed.FinalizedDate.Date);
        }
    }
}
