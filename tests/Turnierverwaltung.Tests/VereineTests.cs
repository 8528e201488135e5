/*
 * Tests clubs through DatabaseCommunicationService: saving a new club and then a change under the
 * same UIdent, listing a club's players, and storing and removing its logo. Each club gets a Guid
 * in its name and UIdent, so lookups find only that club.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Turnierverwaltung.Models;
using Xunit;

namespace Turnierverwaltung.Tests
{
    public class VereineTests
    {
        [Fact]
        public async Task SaveNewAndChangedClubWithItsPlayers()
        {
            Verein club = new Verein { UIdent = Guid.NewGuid(), Name = "DC " + Guid.NewGuid(), City = "Ort", AssociationNumber = 42, Comment = "" };
            await TestData.Dcs.SaveAssociation(club);
            Verein listed = (await TestData.Dcs.GetAssociations()).Single(v => v.UIdent == club.UIdent);
            Assert.Equal(club.Name, listed.Name);
            Assert.Equal("Ort", listed.City);
            Assert.Equal(42, listed.AssociationNumber);

            club.City = "Neustadt";
            club.Comment = "Vereinsheim";
            // Saving again under the same UIdent is expected to update the row; Single below would
            // fail if a second row appeared.
            await TestData.Dcs.SaveAssociation(club);
            listed = (await TestData.Dcs.GetAssociations()).Single(v => v.UIdent == club.UIdent);
            Assert.Equal("Neustadt", listed.City);
            Assert.Equal("Vereinsheim", listed.Comment);

            Player member = await TestData.NewPlayer(listed.Id);
            await TestData.NewPlayer();
            // Only the player carrying the club's Id is expected; the player made without a club
            // must not appear.
            var players = await TestData.Dcs.LoadPlayerPerAssociation(club.UIdent);
            Assert.Equal(new[] { member.LastName }, players.Select(p => p.LastName));
            Assert.Equal(7, players[0].PcNumber);
        }

        [Fact]
        public async Task LogoIsSavedLoadedAndDeleted()
        {
            Verein club = new Verein { UIdent = Guid.NewGuid(), Name = "DC " + Guid.NewGuid() };
            await TestData.Dcs.SaveAssociation(club);
            byte[] logo = { 0x47, 0x49, 0x46, 0x38, 9 };

            await TestData.Dcs.SaveAssociationLogo(club, logo);
            Assert.Equal(logo, await TestData.Dcs.GetAssociationLogo(club.UIdent));

            await TestData.Dcs.DeleteAssociationLogo(club.UIdent);
            // A deleted logo is expected to read back as null, not as an empty array.
            Assert.Null(await TestData.Dcs.GetAssociationLogo(club.UIdent));
        }
    }
}
