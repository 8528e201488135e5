/*
 * Reads and writes the tournament data held in a MySQL database, turning rows of views into model
 * objects and sending changes through stored procedures. Every method creates its own DBConnection
 * in a using block and builds a command on it. It then either loops over a data reader to fill a
 * collection, or runs one or more non-query calls; no connection or reader is shared between
 * methods. Read methods return empty collections, null or default objects when no row matches, and
 * most write methods do nothing when given null or an empty Guid. The helper region loads lookup
 * tables and hands each row to GlobalData instead of returning it.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using Turnierverwaltung.Models;
using Turnierverwaltung.Utilities;

namespace Turnierverwaltung.Services
{
    /// <summary>
    /// Implements IDatabaseCommunicationService and holds no fields, so each call depends only on
    /// its arguments and the database contents.
    /// </summary>
    public class DatabaseCommunicationService : IDatabaseCommunicationService
    {
        /// <summary>
        /// Returns all rows of the associations view as Verein objects sorted by name; an empty
        /// view gives an empty collection.
        /// </summary>
        public async Task<ObservableCollection<Verein>> GetAssociations()
        {
            ObservableCollection<Verein> _associationList = new ObservableCollection<Verein>();

            // The connection lives only for this method and is disposed when the using block ends,
            // after the last row has been read.
            using (DBConnection _connection = new DBConnection())
            {
                // Prepare command
                var cmd = _connection.Connection.CreateCommand();
                cmd.CommandText = "SELECT * FROM V_TV_Associations ORDER BY Name;";

                // Execute command
                var reader = cmd.ExecuteReader();

                // The command itself runs synchronously through ExecuteReader; only the fetching
                // of each row is awaited.
                while (await reader.ReadAsync())
                {
                    int _id = reader.GetInt32("id");
                    // The direct string casts throw InvalidCastException when Name, City or
                    // Comment is NULL, so these columns must hold a value in every row.
                    string _name = (string)reader["Name"];
                    string _city = (string)reader["City"];
                    int _assoctiationNumber = reader.GetInt32("AssociationNumber");
                    string _comment = (string)reader["Comment"];
                    // The unboxing cast requires the column value to arrive as a Guid object.
                    Guid _uIdent = (Guid)reader["Uident"];

                    _associationList.Add(new Verein(_id, _name, _city, _assoctiationNumber, _comment, _uIdent));
                }
            }

            return _associationList;
        }

        /// <summary>
        /// Builds a three-level tree: the distinct seasons that have tournaments, each season's
        /// months, and each month's tournaments. It runs one query for the seasons, one per season
        /// for the months and one per month for the tournaments, all on the same connection and
        /// command. For example, two seasons with three months each cost 1 + 2 + 6 = 9 queries.
        /// </summary>
        public async Task<ObservableCollection<Season>> GetTournamentsPlayed()
        {
            ObservableCollection<Season> _temptp = new ObservableCollection<Season>();

            using (DBConnection _connection = new DBConnection())
            {
                var cmd = _connection.Connection.CreateCommand();
                // DISTINCT on the id and name pair collapses the many tournament rows of a season
                // to one row per season, ordered by SeasonID.
                cmd.CommandText = "SELECT DISTINCT SEASONID, SEASON FROM V_TV_All_Tournaments ORDER BY SEASONID;";

                MySqlDataReader reader = cmd.ExecuteReader();

                // get the Seasons
                while (await reader.ReadAsync())
                {
                    int _seasonId = Convert.ToInt32(reader["SeasonID"]);
                    string _season = reader["Season"].ToString();

                    // Seasons built here carry Guid.Empty because this query selects no season
                    // identifier from the tournaments view.
                    _temptp.Add(new Season(_seasonId, _season, Guid.Empty));
                }
                // The reader must be closed before cmd is executed again, because a
                // MySqlConnection allows only one open data reader at a time; the month and
                // tournament queries below would fail otherwise.
                reader.Close();

                // Month
                foreach(Season _season in _temptp)
                {
                    // MonthList is replaced with a fresh list, so each season ends up with exactly
                    // the months found by the query below.
                    _season.MonthList = new List<Month>();

                    // SeasonID is an int, so the interpolated filter holds only a number. Months
                    // arrive in whatever order the server returns them, since this query has no
                    // ORDER BY.
                    cmd.CommandText = $"SELECT DISTINCT MonthId, Month FROM V_TV_All_Tournaments WHERE SEASONID={_season.SeasonID}";

                    reader = cmd.ExecuteReader();

                    while (await reader.ReadAsync())
                    {
                        int _monthId = Convert.ToInt32(reader["MonthID"]);
                        string _month = reader["Month"].ToString();

                        _season.MonthList.Add(new Month(_monthId, _month));
                    }

                    // Closed per season, for the same one-reader rule, before the next season's
                    // query runs.
                    reader.Close();
                }

                //TournamentTypes
                foreach(Season _season in _temptp)
                {
                    // Relies on the previous loop having set MonthList for every season; a season
                    // with no months adds no queries here.
                    foreach(Month _month in _season.MonthList)
                    {
                        _month.TournamentTypeList = new List<TournamentType>();

                        // Filtering on both ids keeps the tournaments of one month of one season
                        // apart from any other season's rows with the same MonthID.
                        cmd.CommandText = $"SELECT TournamentTypeID, TournamentType, UID, Tournament, Season, Date, Count, IsFinalized, FinalizedDate FROM V_TV_All_Tournaments WHERE SEASONID={_season.SeasonID} AND MonthID={_month.MonthID}";

                        reader = cmd.ExecuteReader();

                        while (await reader.ReadAsync())
                        {
                            string _tournamentTypeId = reader["TournamentTypeId"].ToString();
                            string _tournamentType = reader["TournamentType"].ToString();
                            string _tournament = reader["Tournament"].ToString();
                            string _seasonName = reader["Season"].ToString();
                            DateTime _dateTime = (DateTime)reader["Date"];
                            // Count is read as an int here, while GetTournaments reads the same
                            // column as a bool.
                            int _count = Convert.ToInt32(reader["Count"]);
                            Guid _uIdent = (Guid)reader["UID"];
                            // A NULL IsFinalized counts as not finalized; the && short-circuits,
                            // so Convert.ToBoolean never sees DBNull.
                            bool _isFinialized = reader["IsFinalized"] != DBNull.Value && Convert.ToBoolean(reader["IsFinalized"]);
                            // A NULL FinalizedDate becomes DateTime.MinValue, which marks that no
                            // finalization date is stored.
                            DateTime _finalizedDate = reader["FinalizedDate"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(reader["FinalizedDate"]);

                            _month.TournamentTypeList.Add(new TournamentType(_tournamentTypeId, _tournamentType, _uIdent, _tournament, _seasonName, _dateTime, _count, _isFinialized, _finalizedDate));
                        }

                        // Closed before the next month's query reuses cmd.
                        reader.Close();

                        
                    }
                }
            }

            // Returned after the using block, so the connection is already disposed while the
            // built tree stays in memory.
            return _temptp;
        }

        /// <summary>
        /// Returns all players sorted by last name, together with their association id and
        /// association name.
        /// </summary>
        public async Task<ObservableCollection<Player>> GetPlayers()
        {
            ObservableCollection<Player> _tempPlayers = new ObservableCollection<Player>();

            using (DBConnection _connection = new DBConnection())
            {
                // Prepare command
                var cmd = _connection.Connection.CreateCommand();
                cmd.CommandText = "SELECT * FROM V_TV_Players ORDER BY LASTNAME;";

                // Any exception raised while executing or reading is caught and not rethrown; the
                // method then returns the players read up to that point, which may be none.
                try
                {
                    // Execute command
                    var reader = cmd.ExecuteReader();

                    while (await reader.ReadAsync())
                    {
                        string _firstName = (string)reader["FirstName"];
                        string _lastName = (string)reader["LastName"];
                        // DBNull becomes 0; a non-null value that is not a boxed int turns into
                        // null through the as-cast, so the result is 0, the value itself, or null.
                        int? _association = reader["Association"] is DBNull ? 0 : reader["Association"] as int?;
                        // AssociationName is cast directly, so a NULL name throws, is caught
                        // below, and ends the read at that row.
                        string _assocName = (string)reader["AssociationName"];
                        bool _female = Convert.ToBoolean(reader["Female"]);
                        int? _pcNumber = reader["PCNumber"] is DBNull ? 0 : reader["PCNumber"] as int?;
                        // A NULL comment becomes an empty string instead of null.
                        string _comment = reader["Comment"] is DBNull ? "" : reader["Comment"] as string;
                        Guid _uIdent = (Guid)reader["Uident"];

                        _tempPlayers.Add(new Player(_firstName, _lastName, _association, _assocName, _female, _pcNumber, _comment, _uIdent));
                    }
                }
                catch (Exception)
                {

                }
            }

            return _tempPlayers;
        }

        /// <summary>
        /// Returns the players listed in the per-association view under the association whose
        /// identifier equals AssId, sorted by last name.
        /// </summary>
        public async Task<ObservableCollection<Player>> LoadPlayerPerAssociation(Guid AssId)
        {
            ObservableCollection<Player> _tempPlayers = new ObservableCollection<Player>();

            using (DBConnection _connection = new DBConnection())
            {
                // Prepare command
                var cmd = _connection.Connection.CreateCommand();
                // The Guid is written into the text in its default hyphenated form inside quotes,
                // so it is compared as a string with the UIdent column.
                cmd.CommandText = $"SELECT * FROM V_TV_PlayerPerAssociation WHERE UIdent='{AssId}' ORDER BY LASTNAME;";

                try
                {
                    // Execute command
                    var reader = cmd.ExecuteReader();

                    while (await reader.ReadAsync())
                    {
                        string _firstName = (string)reader["FirstName"];
                        string _lastName = (string)reader["LastName"];
                        bool _female = Convert.ToBoolean(reader["female"]);
                        // Convert.ToInt32 throws on a NULL PCNumber; the catch below then stops
                        // the loop with the rows read so far.
                        int _pcNumber = Convert.ToInt32(reader["PCNumber"]);
                        Guid _uIdent = (Guid)reader["Uident"];

                        // Association id, association name and comment are not read from this
                        // view, so these players carry 0 and empty strings for them.
                        _tempPlayers.Add(new Player(_firstName, _lastName, 0, string.Empty, _female, _pcNumber, string.Empty, _uIdent));
                    }
                }
                catch (Exception)
                {

                }
            }

            return _tempPlayers;
        }

        /// <summary>
        /// Loads the registrations of one tournament, ordered by points from high to low and then
        /// by last name.
        /// </summary>
        public async Task<ObservableCollection<Registration>> LoadTournamentData(Guid tUID)
        {
            ObservableCollection<Registration> _tempRegistrations = new ObservableCollection<Registration>();

            using(DBConnection _connection = new DBConnection())
            {
                var cmd = _connection.Connection.CreateCommand();
                cmd.CommandText = $"SELECT * FROM V_TV_Registrations WHERE TUID='{tUID}' ORDER BY Points DESC, LASTNAME;";

                // Counts rows as they arrive so each registration records its position in this
                // ordering.
                int rowNumber = 0;

                var reader = cmd.ExecuteReader();

                while (await reader.ReadAsync())
                {
                    // Incremented before use, so the first row gets 1; with points 10, 7 and 7 the
                    // rows get 1, 2 and 3, the two 7s ordered by last name.
                    rowNumber++;

                    Guid pUID = (Guid)reader["PUID"];
                    // The result is not read from the view and always starts at 0 here.
                    int result = 0;
                    string firstName = (string)reader["FirstName"];
                    string lastName = (string)reader["LastName"];
                    // ToString on a NULL Name yields an empty string, so registrations without an
                    // association name still load.
                    string assName = reader["Name"].ToString();
                    // The (int) unboxing casts need Ranking and Points to be non-null 32-bit
                    // integers; a NULL or another numeric type throws.
                    int ranking = (int)reader["Ranking"];
                    int points = (int)reader["Points"];
                    bool entryFee = Convert.ToBoolean(reader["Entryfee"]);
                    bool entryFeePD = Convert.ToBoolean(reader["EntryfeePD"]);
                    Guid uIdent = (Guid)reader["Uident"];

                    _tempRegistrations.Add(new Registration(tUID, pUID, result, firstName, lastName, assName, ranking, points, entryFee, entryFeePD, uIdent, rowNumber));
                }
            }

            return _tempRegistrations;
        }

        /// <summary>
        /// Returns the statistics rows of one player in the order the view yields them, since the
        /// query has no ORDER BY.
        /// </summary>
        public async Task<List<PlayerStats>> LoadPlayerStats(Guid pUID)
        {
            List<PlayerStats> _statsList = new List<PlayerStats>();

            using(DBConnection _connection = new DBConnection())
            {
                var cmd = _connection.Connection.CreateCommand();
                cmd.CommandText = $"SELECT * FROM V_TV_PlayerStatistics WHERE PUID='{pUID}';";

                var reader = cmd.ExecuteReader();

                while (await reader.ReadAsync())
                {
                    string _season = (string)reader["Season"];
                    string _month = (string)reader["Month"];
                    string _turType = (string)reader["TournamentType"];
                    int _points = reader.GetInt32("Points");
                    int _ranking = reader.GetInt32("Ranking");
                    // cumulative_sum is taken as stored in the view; this method does no summing
                    // of its own.
                    int _cumSum = reader.GetInt32("cumulative_sum");
                    int _seasonId = reader.GetInt32("seasonId");
                    int _monthId = reader.GetInt32("MonthID");

                    _statsList.Add(new PlayerStats(_season, _month, _turType, _points, _ranking, _cumSum, _seasonId, _monthId));
                }
            }

            return _statsList;
        }

        /// <summary>
        /// Sends each registration's ranking, points and both entry-fee flags to the update
        /// procedure, one call per item in collection order.
        /// </summary>
        public async Task SaveRegistrationsList(ObservableCollection<Registration> registrations)
        {
            // A null collection is skipped without opening a connection; an empty one opens a
            // connection but runs no call.
            if(registrations != null)
            {
                using (DBConnection _connection = new DBConnection())
                {
                    var cmd = _connection.Connection.CreateCommand();

                    // One command is reused: its text is replaced for each item, and each call is
                    // awaited before the next starts, so the updates run strictly one after
                    // another.
                    foreach (Registration _r in registrations)
                    {
                        // The two bool values appear in the call text as True or False, which
                        // MySQL reads as boolean literals, and the Guid appears quoted in its
                        // hyphenated form.
                        cmd.CommandText = $"Call spTV_UPD_Registration('{_r.UIdent}',{_r.Ranking},{_r.Points},{_r.EntryFee},{_r.EntryFeePD})";

                        await cmd.ExecuteNonQueryAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Returns every tournament as a flat collection ordered by season, then month, then
        /// tournament type.
        /// </summary>
        public async Task<ObservableCollection<Tournament>> GetTournaments()
        {
            ObservableCollection<Tournament> _tournaments = new ObservableCollection<Tournament>();

            using (DBConnection _connection = new DBConnection())
            {
                var cmd = _connection.Connection.CreateCommand();
                cmd.CommandText = "Select * From V_TV_All_Tournaments ORDER BY SeasonID, MonthID, TournamentTypeID";

                MySqlDataReader reader = cmd.ExecuteReader();

                while (await reader.ReadAsync())
                {
                    int id = reader.GetInt32("id");
                    int seasonId = reader.GetInt32("SeasonID");
                    int monthId = reader.GetInt32("MonthID");
                    // TournamentTypeID is text here, matching the string ids that
                    // GlobalDataGetTournamenTypes reads for tournament types.
                    string tournamentTypeId = (string)reader["TournamentTypeID"];
                    string tournamentName = (string)reader["Tournament"];
                    DateTime date = Convert.ToDateTime(reader["date"]);
                    // Convert.ToBoolean turns any nonzero Count into true.
                    bool count = Convert.ToBoolean(reader["count"]);
                    // A NULL comment makes this cast throw, so every tournament row needs a
                    // comment value.
                    string comment = (string)reader["Comment"];
                    Guid uid = (Guid)reader["UID"];
                    // Same NULL handling as in GetTournamentsPlayed: a missing IsFinalized is
                    // false and a missing FinalizedDate is DateTime.MinValue.
                    bool isFinalized = reader["IsFinalized"] != DBNull.Value && Convert.ToBoolean(reader["IsFinalized"]);
                    DateTime finalizedDate = reader["FinalizedDate"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(reader["FinalizedDate"]);

                    _tournaments.Add(new Tournament(id, seasonId, monthId, tournamentTypeId, tournamentName, date, count, comment, uid, isFinalized, finalizedDate));
                }
            }

            return _tournaments;
        }

        /// <summary>
        /// Inserts or updates one tournament through a stored procedure and returns the text the
        /// procedure places in its output parameter. A null tournament returns "no record" without
        /// touching the database.
        /// </summary>
        public async Task<string> SaveTournament(Tournament _t)
        {
            if (_t != null)
            {
                using (DBConnection _connection = new DBConnection())
                {
                    // With CommandType.StoredProcedure the driver calls the procedure by name,
                    // binding the parameters below by their names, so these names must match the
                    // procedure's declared parameters.
                    MySqlCommand cmd = new MySqlCommand("spTV_INS_UPD_Tournament", _connection.Connection)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    };

                    cmd.Parameters.Add(new MySqlParameter("P_SeasonId", MySqlDbType.Int32)).Value = _t.SeasonId;
                    cmd.Parameters.Add(new MySqlParameter("P_MonthId", MySqlDbType.Int32)).Value = _t.MonthId;
                    cmd.Parameters.Add(new MySqlParameter("P_TournamentTypeId", MySqlDbType.VarChar)).Value = _t.TournamentTypeId;
                    cmd.Parameters.Add(new MySqlParameter("P_TournamentName", MySqlDbType.VarChar)).Value = _t.TournamentName;
                    cmd.Parameters.Add(new MySqlParameter("P_Date", MySqlDbType.DateTime)).Value = _t.Date;
                    cmd.Parameters.Add(new MySqlParameter("P_Count", MySqlDbType.Bit)).Value = _t.Count;
                    cmd.Parameters.Add(new MySqlParameter("P_Comment", MySqlDbType.VarChar)).Value = _t.Comment;
                    cmd.Parameters.Add(new MySqlParameter("P_Uident", MySqlDbType.VarChar)).Value = _t.UIdent;
                    // MoneyStats is dereferenced here and for the money values below, so it must
                    // not be null; otherwise the method throws before the call is sent.
                    cmd.Parameters.Add(new MySqlParameter("P_AnzahlSpieler", MySqlDbType.Int32)).Value = _t.MoneyStats.AnzahlSpieler;
                    cmd.Parameters.Add(new MySqlParameter("P_IsFinalized", MySqlDbType.Bit)).Value = _t.IsFinialized;
                    // FinalizedDate is passed as it is; a DateTime.MinValue set while reading a
                    // NULL is not turned back into NULL here.
                    cmd.Parameters.Add(new MySqlParameter("P_FinalizedDate", MySqlDbType.DateTime)).Value = _t.FinalizedDate;
                    // Precision 10 and scale 3 allow up to ten digits, three of them after the
                    // decimal point, for example 1234567.125.
                    cmd.Parameters.Add(new MySqlParameter("P_Startgeld", MySqlDbType.Decimal) { Precision = 10, Scale = 3 }).Value = _t.MoneyStats.StartGeld;
                    cmd.Parameters.Add(new MySqlParameter("P_Auszahlung", MySqlDbType.Decimal) { Precision = 10, Scale = 3 }).Value = _t.MoneyStats.Auszahlung;
                    cmd.Parameters.Add(new MySqlParameter("P_RenvaRio", MySqlDbType.Decimal) { Precision = 10, Scale = 3 }).Value = _t.MoneyStats.RenvaRio;
                    cmd.Parameters.Add(new MySqlParameter("P_First", MySqlDbType.Decimal) { Precision = 10, Scale = 3 }).Value = _t.MoneyStats.First;
                    cmd.Parameters.Add(new MySqlParameter("P_Second", MySqlDbType.Decimal) { Precision = 10, Scale = 3 }).Value = _t.MoneyStats.Second;
                    cmd.Parameters.Add(new MySqlParameter("P_Third", MySqlDbType.Decimal) { Precision = 10, Scale = 3 }).Value = _t.MoneyStats.Third;

                    // An output parameter: once the call completes, result.Value holds what the
                    // procedure assigned to P_Result.
                    MySqlParameter result = new MySqlParameter("P_Result", MySqlDbType.String) { Direction = System.Data.ParameterDirection.Output };

                    cmd.Parameters.Add(result);

                    await cmd.ExecuteNonQueryAsync();

                    // Read only after ExecuteNonQueryAsync has finished, when the driver has
                    // filled the output value.
                    return result.Value.ToString();
                }
            }
            else
            {
                return "no record";
            }
        }

        /// <summary>
        /// Deletes a tournament by its UIdent through the delete procedure; null input does
        /// nothing.
        /// </summary>
        public async Task DeleteTournament(Tournament _t)
        {
            if (_t != null)
            {
                using (DBConnection _connection = new DBConnection())
                {
                    var cmd = _connection.Connection.CreateCommand();
                    cmd.CommandText = $"Call spTV_DEL_Tournament('{_t.UIdent}')";

                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Loads the money figures of one tournament. If no row matches, the freshly constructed
        /// object is returned unchanged; if several match, the last row's values remain because
        /// every row overwrites the same object.
        /// </summary>
        public async Task<TournamentMoneyStats> GetTournamentMoneyStats(Guid tUID)
        {
            TournamentMoneyStats _tMS = new TournamentMoneyStats();

            using (DBConnection _connection = new DBConnection())
            {
                var cmd = _connection.Connection.CreateCommand();
                cmd.CommandText = $"Select * From V_TV_TournamentMoneyStats WHERE TUID='{tUID}';";

                var reader = cmd.ExecuteReader();

                while (await reader.ReadAsync())
                {
                    _tMS.AnzahlSpieler = Convert.ToInt32(reader["AnzahlSpieler"]);
                    // Convert.ToDecimal throws on NULL, so every money column must be filled in
                    // the matching row.
                    _tMS.StartGeld = Convert.ToDecimal(reader["StartGeld"]);
                    _tMS.Auszahlung = Convert.ToDecimal(reader["Auszahlung"]);
                    _tMS.First = Convert.ToDecimal(reader["First"]);
                    _tMS.Second = Convert.ToDecimal(reader["Second"]);
                    _tMS.Third = Convert.ToDecimal(reader["Third"]);
                    _tMS.UIdent = (Guid)reader["UIdent"];
                }

            }

            return _tMS;
        }

        /// <summary>
        /// Returns the number of registrations of a tournament. COUNT yields one row even when
        /// nothing matches, so a tournament without registrations gives 0 from that row; the final
        /// return 0 is reached only if the reader delivers no row at all.
        /// </summary>
        public async Task<int> GetTournamentRegistrationCount(Guid tUID)
        {
            using (DBConnection _connection = new DBConnection())
            {
                var cmd = _connection.Connection.CreateCommand();
                cmd.CommandText = $"Select COUNT(UIDENT) AS Count From V_TV_Registrations WHERE TUID='{tUID}';";

                var reader = cmd.ExecuteReader();
                while (await reader.ReadAsync())
                {
                    // Returning from inside the using block still disposes the connection.
                    return Convert.ToInt32(reader["Count"]);
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns the three best placed registrants of a tournament as Player objects that carry
        /// only names and association name.
        /// </summary>
        public async Task<ObservableCollection<Player>> GetFirst3ForTournament(Guid tUID)
        {
            ObservableCollection<Player> _players = new ObservableCollection<Player>();

            using(DBConnection _connection = new DBConnection())
            {
                var cmd = _connection.Connection.CreateCommand();
                // RANKING <> 0 leaves out unranked entries, ascending order puts rank 1 first, and
                // LIMIT 3 caps the result, so fewer than three come back when fewer are ranked.
                cmd.CommandText = $"SELECT LastName, FirstName, Name FROM V_TV_Registrations WHERE TUID = '{tUID}' AND RANKING<> 0 ORDER BY RANKING ASC LIMIT 3;;";
                var reader = cmd.ExecuteReader();

                while (await reader.ReadAsync())
                {
                    // The Name column fills the association-name slot; the other Player fields get
                    // fixed values: 0, false, an empty comment and Guid.Empty.
                    _players.Add(new Player((string)reader["FirstName"], (string)reader["LastName"], 0, (string)reader["name"], false, 0, "", Guid.Empty));
                }
            }

            return _players;
        }

        /// <summary>
        /// Inserts or updates a player through a parameterized procedure call; a null player or one
        /// with an empty UIdent is ignored.
        /// </summary>
        public async Task SavePlayer(Player _p)
        {
            if (_p != null && _p.UIdent != Guid.Empty)
            {
                using (DBConnection _connection = new DBConnection())
                {
                    var cmd = _connection.Connection.CreateCommand();
                    cmd.CommandText = "Call spTV_INS_UPD_Player(@firstName,@lastName,@associationId,@female,@pcNumber,@comment,@uIdent)";
                    // Null strings are sent as empty strings and missing numbers as 0, so the
                    // procedure never receives NULL for these arguments.
                    cmd.Parameters.AddWithValue("@firstName", _p.FirstName ?? string.Empty);
                    cmd.Parameters.AddWithValue("@lastName", _p.LastName ?? string.Empty);
                    cmd.Parameters.AddWithValue("@associationId", _p.AssociationId.GetValueOrDefault());
                    cmd.Parameters.AddWithValue("@female", _p.Female);
                    cmd.Parameters.AddWithValue("@pcNumber", _p.PcNumber.GetValueOrDefault());
                    cmd.Parameters.AddWithValue("@comment", _p.Comment ?? string.Empty);
                    // The Guid is sent as a string, the same form used when other queries compare
                    // identifiers.
                    cmd.Parameters.AddWithValue("@uIdent", _p.UIdent.ToString());

                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Inserts or updates an association in the same way: parameterized call, empty strings for
        /// null text, 0 for a missing association number, and no call for null input or an empty
        /// UIdent.
        /// </summary>
        public async Task SaveAssociation(Verein _v)
        {
            if (_v != null && _v.UIdent != Guid.Empty)
            {
                using (DBConnection _connection = new DBConnection())
                {
                    var cmd = _connection.Connection.CreateCommand();
                    cmd.CommandText = "Call spTV_INS_UPD_Association(@name,@city,@associationNumber,@comment,@uIdent)";
                    cmd.Parameters.AddWithValue("@name", _v.Name ?? string.Empty);
                    cmd.Parameters.AddWithValue("@city", _v.City ?? string.Empty);
                    cmd.Parameters.AddWithValue("@associationNumber", _v.AssociationNumber.GetValueOrDefault());
                    cmd.Parameters.AddWithValue("@comment", _v.Comment ?? string.Empty);
                    cmd.Parameters.AddWithValue("@uIdent", _v.UIdent.ToString());

                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Stores a player's image bytes under the player's UIdent as a LongBlob through the image
        /// procedure. A null player or empty UIdent skips the call; the byte array itself is passed
        /// on without a check.
        /// </summary>
        public async Task SavePlayerImage(Player _p, byte[] _b)
        {
            if (_p != null && _p.UIdent != Guid.Empty)
            {
                using (DBConnection _connection = new DBConnection())
                {
                    MySqlCommand cmd = new MySqlCommand("spTV_INS_UPD_PlayerImage", _connection.Connection)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    };

                    cmd.Parameters.Add(new MySqlParameter("P_Uident", MySqlDbType.VarChar)).Value = _p.UIdent;
                    cmd.Parameters.Add(new MySqlParameter("P_ImageData", MySqlDbType.LongBlob)).Value = _b;

                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Removes the stored image of the player with this UIdent; Guid.Empty does nothing.
        /// </summary>
        public async Task DeletePlayerImage(Guid uIdent)
        {
            if(uIdent != Guid.Empty)
            {
                using(DBConnection _connection = new DBConnection())
                {
                    var cmd = _connection.Connection.CreateCommand();
                    cmd.CommandText = $"Call spTV_DEL_PlayerImage('{uIdent}')";

                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Returns the stored picture of a player, or null when the Guid is empty or no row
        /// matches; if several rows match, the last one read is returned.
        /// </summary>
        public async Task<byte[]> GetPlayerImage(Guid uIdent)
        {
            byte[] _b = null;

            if (uIdent != Guid.Empty)
            {

                using (DBConnection _connection = new DBConnection())
                {
                    var cmd = _connection.Connection.CreateCommand();
                    cmd.CommandText = $"SELECT PlayerPicture FROM V_TV_PlayerPictures WHERE PlayerUID = '{uIdent}';";

                    var reader = cmd.ExecuteReader();

                    while (await reader.ReadAsync())
                    {
                        // The byte[] cast fails on a NULL picture column.
                        _b = (byte[])reader["PlayerPicture"];
                    }

                    return _b;
                }
            }

            return null;
        }

        /// <summary>
        /// Stores an association logo the same way as SavePlayerImage, keyed by the association's
        /// UIdent and skipped for null input or an empty UIdent.
        /// </summary>
        public async Task SaveAssociationLogo(Verein _v, byte[] _b)
        {
            if (_v != null && _v.UIdent != Guid.Empty)
            {
                using (DBConnection _connection = new DBConnection())
                {
                    MySqlCommand cmd = new MySqlCommand("spTV_INS_UPD_AssociationLogo", _connection.Connection)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    };

                    cmd.Parameters.Add(new MySqlParameter("P_Uident", MySqlDbType.VarChar)).Value = _v.UIdent;
                    cmd.Parameters.Add(new MySqlParameter("P_ImageData", MySqlDbType.LongBlob)).Value = _b;

                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Removes an association's logo by its UIdent; Guid.Empty does nothing.
        /// </summary>
        public async Task DeleteAssociationLogo(Guid uIdent)
        {
            if (uIdent != Guid.Empty)
            {
                using (DBConnection _connection = new DBConnection())
                {
                    var cmd = _connection.Connection.CreateCommand();
                    cmd.CommandText = $"Call spTV_DEL_AssociationLogo('{uIdent}')";

                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Returns an association logo, or null for an empty Guid or when no row matches; with
        /// several matching rows the last one wins.
        /// </summary>
        public async Task<byte[]> GetAssociationLogo(Guid uIdent)
        {
            byte[] _b = null;

            if (uIdent != Guid.Empty)
            {

                using (DBConnection _connection = new DBConnection())
                {
                    var cmd = _connection.Connection.CreateCommand();
                    cmd.CommandText = $"SELECT AssociationLogo FROM V_TV_AssociationLogo WHERE AssociationUID = '{uIdent}';";

                    var reader = cmd.ExecuteReader();

                    while (await reader.ReadAsync())
                    {
                        // The byte[] cast fails on a NULL logo column.
                        _b = (byte[])reader["AssociationLogo"];
                    }

                    return _b;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns all seasons with their Uident, in the order the view yields them, since no ORDER
        /// BY is given.
        /// </summary>
        public async Task<ObservableCollection<Season>> GetSeasons()
        {
            ObservableCollection<Season> _seasonsList = new ObservableCollection<Season>();

            using (DBConnection _connection = new DBConnection())
            {
                // Prepare command
                var cmd = _connection.Connection.CreateCommand();
                cmd.CommandText = "SELECT * FROM V_TV_Seasons;";

                // Execute command
                var reader = cmd.ExecuteReader();

                while (await reader.ReadAsync())
                {
                    int _intId = reader.GetInt32("id");
                    string _season = (string)reader["Season"];
                    Guid _uIdent = (Guid)reader["Uident"];

                    _seasonsList.Add(new Season(_intId, _season, _uIdent));
                }
            }

            return _seasonsList;
        }

        /// <summary>
        /// Returns ranking rows: per player and season, the summed points, the number of
        /// tournaments played and the Female flag.
        /// </summary>
        public async Task<ObservableCollection<Rangliste>> GetRangliste()
        {
            ObservableCollection<Rangliste> _rankings = new ObservableCollection<Rangliste>();

            using (DBConnection _connection = new DBConnection())
            {
                var cmd = _connection.Connection.CreateCommand();
                cmd.CommandText = "SELECT * FROM V_TV_Rankings;";

                MySqlDataReader reader = cmd.ExecuteReader();

                while (await reader.ReadAsync())
                {
                    string _lastName = (string)reader["LastName"];
                    string _firstName = (string)reader["FirstName"];
                    Guid pUid = (Guid)reader["Uident"];
                    // Both totals are read with GetInt32, so they must be non-null integers in
                    // every row.
                    int gesPunkte = reader.GetInt32("SummevonPunkte");
                    int gesTurniere = reader.GetInt32("GespielteTurniere");
                    bool _female = Convert.ToBoolean(reader["Female"]);
                    // Each row keeps its SeasonID, so the one collection can hold the rankings of
                    // several seasons side by side.
                    int _seasonID = Convert.ToInt32(reader["SeasonID"]);

                    _rankings.Add(new Rangliste(_lastName, _firstName, pUid, _female, gesPunkte, gesTurniere, _seasonID));
                }
            }

            return _rankings;
        }

        /// <summary>
        /// Writes a tournament's Excel file path and file bytes through a stored procedure,
        /// synchronously, unlike the other write methods; null input or an empty UID skips the
        /// call.
        /// </summary>
        public void SaveExcelFileData(TournamentType _t)
        {
            if (_t != null && _t.UID != Guid.Empty)
            {
                using (DBConnection _connection = new DBConnection())
                {
                    MySqlCommand cmd = new MySqlCommand("spTV_UPD_Tournament_Excel_Data", _connection.Connection)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    };

                    cmd.Parameters.Add(new MySqlParameter("P_Uident", MySqlDbType.VarChar)).Value = _t.UID;
                    cmd.Parameters.Add(new MySqlParameter("P_FilePath", MySqlDbType.String)).Value = _t.ExcelFilePath;
                    cmd.Parameters.Add(new MySqlParameter("P_FileData", MySqlDbType.LongBlob)).Value = _t.ExcelFileData;

                    // Blocks the calling thread until the procedure has finished.
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns the stored Excel bytes of a tournament, or null for an empty Guid or when no row
        /// matches.
        /// </summary>
        public async Task<byte[]> GetExcelFileData(Guid uIdent)
        {
            byte[] _b = null;

            if (uIdent != Guid.Empty)
            {

                using (DBConnection _connection = new DBConnection())
                {
                    var cmd = _connection.Connection.CreateCommand();
                    cmd.CommandText = $"SELECT ExcelData FROM V_TV_DartuosoExcelData WHERE TournamentUID = '{uIdent}';";

                    var reader = cmd.ExecuteReader();

                    // Rows are read with the synchronous Read and nothing in this method is
                    // awaited, so all work is done before it returns and the task it hands back is
                    // already complete.
                    while (reader.Read())
                    {
                        _b = (byte[])reader["ExcelData"];
                    }

                    return _b;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes the result and points of each registration taken from Excel, one awaited
        /// procedure call per entry in list order, on a single reused command.
        /// </summary>
        public async Task WriteRegistrationsRankingPoints(List<ResultsFromExcel> _res)
        {
            using (DBConnection _connection = new DBConnection())
            {
                var cmd = _connection.Connection.CreateCommand();

                foreach (ResultsFromExcel _r in _res)
                {
                    // Each entry's RegUID is quoted as a string, while Result and Points are
                    // written into the call as plain numbers.
                    cmd.CommandText = $"Call spTV_INS_UPD_RegistrationsRankingPoints('{_r.RegUID}',{_r.Result}, {_r.Points})";

                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        #region ------------------ Helper Methods ------------------

        /// <summary>
        /// Loads all seasons ordered by ID and passes each id and name to GlobalData.SetSeason
        /// instead of returning them.
        /// </summary>
        public async Task GlobalDataGetSeasons()
        {
            using (DBConnection _connection = new DBConnection())
            {
                var cmd = _connection.Connection.CreateCommand();
                cmd.CommandText = "Select * From V_TV_Seasons ORDER BY ID;";

                MySqlDataReader reader = cmd.ExecuteReader();

                while (await reader.ReadAsync())
                {
                    int id = reader.GetInt32("id");
                    string season = (string)reader["Season"];

                    GlobalData.SetSeason(id, season);
                }
            }
        }

        /// <summary>
        /// Loads the months ordered by ID and passes each id and name to GlobalData.SetMonth.
        /// </summary>
        public async Task GlobalDataGetMonths()
        {
            using (DBConnection _connection = new DBConnection())
            {
                var cmd = _connection.Connection.CreateCommand();
                cmd.CommandText = "Select * From V_TV_Months ORDER BY ID;";

                MySqlDataReader reader = cmd.ExecuteReader();

                while (await reader.ReadAsync())
                {
                    int id = reader.GetInt32("id");
                    string month = (string)reader["Month"];

                    GlobalData.SetMonth(id, month);
                }
            }
        }

        /// <summary>
        /// Tournament types have text ids, read with a string cast, and each pair goes to
        /// GlobalData.SetTournamentType.
        /// </summary>
        public async Task GlobalDataGetTournamenTypes()
        {
            using (DBConnection _connection = new DBConnection())
            {
                var cmd = _connection.Connection.CreateCommand();
                cmd.CommandText = "Select * From V_TV_TournamentTypes ORDER BY ID;";

                MySqlDataReader reader = cmd.ExecuteReader();

                while (await reader.ReadAsync())
                {
                    string id = (string)reader["ID"];
                    string tournamentType = (string)reader["TournamentType"];

                    GlobalData.SetTournamentType(id, tournamentType);
                }
            }
        }

        /// <summary>
        /// Loads the ranking points table ordered by ID and passes each id with its points to
        /// GlobalData.SetRankingPoints.
        /// </summary>
        public async Task GlobalDataGetRankingPoints()
        {
            using (DBConnection _connection = new DBConnection())
            {
                var cmd = _connection.Connection.CreateCommand();
                cmd.CommandText = "Select * From V_TV_RankingPoints ORDER BY ID;";

                MySqlDataReader reader = cmd.ExecuteReader();

                while (await reader.ReadAsync())
                {
                    int id = reader.GetInt32("id");
                    int points = reader.GetInt32("Points");

                    GlobalData.SetRankingPoints(id, points);
                }
            }
        }
        #endregion ------------------ Helper Methods ------------------
    }
}
