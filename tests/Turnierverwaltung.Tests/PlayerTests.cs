/*
 * Tests player storage through DatabaseCommunicationService: new and changed players with and
 * without a club, per-season statistics with running totals, and stored pictures. It also tests
 * GlobalData.IsImageFile, which tells image files by their leading bytes. Players and clubs get
 * fresh Guids, so each test finds its own rows by UIdent.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Turnierverwaltung.Models;
using Turnierverwaltung.Utilities;
using Xunit;

namespace Turnierverwaltung.Tests
{
    public class PlayerTests
    {
        [Fact]
        public async Task SaveNewAndChangedPlayers()
        {
            Verein club = new Verein { UIdent = Guid.NewGuid(), Name = "DC " + Guid.NewGuid(), City = "Ort" };
            await TestData.Dcs.SaveAssociation(club);
            // The club's numeric Id is assigned in the database, so it is read back by UIdent
            // before a player can refer to it.
            int clubId = (await TestData.Dcs.GetAssociations()).Single(v => v.UIdent == club.UIdent).Id;

            Player p = await TestData.NewPlayer(clubId, female: true);
            Player withoutClub = await TestData.NewPlayer();

            var players = await TestData.Dcs.GetPlayers();
            Player listed = players.Single(x => x.UIdent == p.UIdent);
            Assert.Equal(club.Name, listed.Association);
            Assert.Equal(clubId, listed.AssociationId);
            Assert.True(listed.Female);
            // 7 is the PC number that TestData.NewPlayer gives every player.
            Assert.Equal(7, listed.PcNumber);
            Player listedWithoutClub = players.Single(x => x.UIdent == withoutClub.UIdent);
            // A player without a club (AssociationId 0) is expected with an empty club name and id
            // 0, not null.
            Assert.Equal("", listedWithoutClub.Association);
            Assert.Equal(0, listedWithoutClub.AssociationId);

            p.FirstName = "Neu";
            // Saving with AssociationId 0 is expected to drop the club, so the reloaded player
            // shows an empty club name.
            p.AssociationId = 0;
            p.Female = false;
            await TestData.Dcs.SavePlayer(p);
            listed = (await TestData.Dcs.GetPlayers()).Single(x => x.UIdent == p.UIdent);
            Assert.Equal("Neu", listed.FirstName);
            Assert.Equal("", listed.Association);
            Assert.False(listed.Female);
        }

        [Fact]
        public async Task StatisticsRunTheTotalWithinASeason()
        {
            int otherSeason = TestData.NewSeason();
            Player p = await TestData.NewPlayer();
            // Results go in out of month order (month 2 before month 1), which shows that
            // statistics come back ordered by season, then by month.
            await TestData.RegisterWithResult(await TestData.NewTournament(monthId: 2), p, 2, 20);
            await TestData.RegisterWithResult(await TestData.NewTournament(monthId: 1), p, 1, 25);
            await TestData.RegisterWithResult(await TestData.NewTournament(otherSeason, 1), p, 3, 16);

            var stats = await TestData.Dcs.LoadPlayerStats(p.UIdent);

            Assert.Equal(new[] { 1, 1, otherSeason }, stats.Select(s => s.SeasonId));
            Assert.Equal(new[] { "September", "Oktober", "September" }, stats.Select(s => s.Month));
            Assert.Equal(new[] { 25, 20, 16 }, stats.Select(s => s.Points));
            Assert.Equal(new[] { 1, 2, 3 }, stats.Select(s => s.Ranking));
            // The running total stays within a season: 25, then 25 + 20 = 45, and the other season
            // starts again at its own 16.
            Assert.Equal(new[] { 25, 45, 16 }, stats.Select(s => s.PointsCumulated));
            Assert.Equal("Einzel", stats[0].TournamentType);
        }

        [Fact]
        public async Task PictureIsSavedLoadedAndDeleted()
        {
            Player p = await TestData.NewPlayer();
            byte[] picture = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };

            await TestData.Dcs.SavePlayerImage(p, picture);
            Assert.Equal(picture, await TestData.Dcs.GetPlayerImage(p.UIdent));

            await TestData.Dcs.DeletePlayerImage(p.UIdent);
            // After deletion, GetPlayerImage gives null rather than an empty array.
            Assert.Null(await TestData.Dcs.GetPlayerImage(p.UIdent));
        }

        [Fact]
        public void ImageFileIsTakenByItsSignature()
        {
            string png = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            string fake = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            // Both files have the same extension and differ only in their leading bytes, so the
            // result rests on content, not name.
            File.WriteAllBytes(png, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A });
            File.WriteAllBytes(fake, new byte[] { 0xFF, 0xD8, 0xFF, 0x00 });
            try
            {
                Assert.True(GlobalData.IsImageFile(png));
                Assert.False(GlobalData.IsImageFile(fake));
                // A missing file is expected to yield false, not an exception.
                Assert.False(GlobalData.IsImageFile(png + ".missing"));
            }
            finally
            {
                File.Delete(png);
                File.Delete(fake);
            }
        }
    }
}
