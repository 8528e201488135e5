using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Turnierverwaltung.Models;

namespace Turnierverwaltung.Services
{
    /// <summary>
    /// Data access contract behind the window sections. Reads return ObservableCollection so bound
    /// views see later adds and removes. Every member returns a Task except SaveExcelFileData, so
    /// callers cannot await that save or observe its failure through a task.
    /// </summary>
    public interface IDatabaseCommunicationService
    {
        // part of MainWindow-Nav-Bar
        // select all tournaments
        Task<ObservableCollection<Tournament>> GetTournaments();
        /// <summary>
        /// Unlike GetTournaments, this yields Season items, so bindings expecting Tournament cannot
        /// use it directly.
        /// </summary>
        Task<ObservableCollection<Season>> GetTournamentsPlayed();

        // part of players-section
        // select all players
        Task<ObservableCollection<Player>> GetPlayers();
        // select all players of certain association
        Task<ObservableCollection<Player>> LoadPlayerPerAssociation(System.Guid uIdent);

        // part of association-section
        // select all associations
        Task<ObservableCollection<Verein>> GetAssociations();

        // part of tournament-details-section
        // select tournament data
        Task<ObservableCollection<Registration>> LoadTournamentData(System.Guid tUID);
        // load selected player's statistics
        Task<List<PlayerStats>> LoadPlayerStats(System.Guid pUID);
        // save registrations results
        Task SaveRegistrationsList(ObservableCollection<Registration> registrations);
        // save edited / new tournament
        Task<string> SaveTournament(Tournament _t);
        // delete existing tournament including all data
        Task DeleteTournament(Tournament _t);
        // registration count of precisely one tournament
        Task<int> GetTournamentRegistrationCount(System.Guid tUID);

        // part of tournament-details-section
        Task<TournamentMoneyStats> GetTournamentMoneyStats(System.Guid tUID);
        /// <summary>
        /// Keyed by tournament id like LoadTournamentData, but yields Player rather than
        /// Registration, so no registration fields come with it.
        /// </summary>
        Task<ObservableCollection<Player>> GetFirst3ForTournament(System.Guid tUID);

        // part of player-management-section
        // save edited or new player
        Task SavePlayer(Player _p);
        // save edited or new association
        Task SaveAssociation(Verein _v);
        //save player's icon/image
        Task SavePlayerImage(Player _p, byte[] _b);
        //load player's icon/image
        Task<byte[]> GetPlayerImage(System.Guid uIdent);
        // delete player's image
        Task DeletePlayerImage(System.Guid uIdent);
        // save associtaion's logo
        Task SaveAssociationLogo(Verein _v, byte[] _b);
        // load associtaion's logo
        Task<byte[]> GetAssociationLogo(System.Guid uIdent);
        // delete associtaion's logo
        Task DeleteAssociationLogo(System.Guid uIdent);

        // part of global settings section
        Task<ObservableCollection<Season>> GetSeasons();
        /// <summary>
        /// Loaded alongside GetSeasons for the global settings section; also returned as
        /// ObservableCollection for binding.
        /// </summary>
        Task<ObservableCollection<Rangliste>> GetRangliste();

        // part of excel-file-management-section
        // save excel file for tournament type
        void SaveExcelFileData(TournamentType _t);
        // load excel file for tournament type
        Task<byte[]> GetExcelFileData(System.Guid uIdent);
        // write ranking points for tournament registrants
        Task WriteRegistrationsRankingPoints(List<ResultsFromExcel> _res);

        // global data => seasons
        Task GlobalDataGetSeasons();
        // global data => months
        Task GlobalDataGetMonths();
        // global data => tournament types
        Task GlobalDataGetTournamenTypes();
        // global data => ranking points
        Task GlobalDataGetRankingPoints();
    }
}
