/*
 * Represents a player's registration for a tournament and writes changes of the two entry-fee
 * flags straight back to the database. Initial starts true, so the constructor can set both flags
 * without any write. When construction ends Initial is false, and each later assignment to
 * EntryFee or EntryFeePD calls the stored procedure spTV_UPD_Registration with the current UIdent,
 * ranking, points and both flags.
 */
using System;
using Turnierverwaltung.Utilities;

namespace Turnierverwaltung.Models
{
    public class Registration
    {
        private bool _entryFee;
        private bool _entryFeePD;

        public Guid TUID { get; set; }
        public Guid PUID { get; set; }
        public int TID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Association { get; set; }
        public int Ranking { get; set; }
        public int Points { get; set; }

        public bool EntryFee
        {
            get
            {
                return _entryFee;
            }
            set
            {
                _entryFee = value;
                // Runs on every assignment, even when the value is unchanged, so each set after
                // construction costs one database call.
                if (!Initial)
                    UpdateRegistration(this);
            }
        }

        public bool EntryFeePD
        {
            get
            {
                return _entryFeePD;
            }
            set
            {
                _entryFeePD = value;
                if (!Initial)
                    UpdateRegistration(this);
            }
        }

        public Guid UIdent { get; set; }
        public int Counter { get; set; }
        /// <summary>
        /// The initializer runs before the constructor body, which keeps the EntryFee and
        /// EntryFeePD assignments in the constructor from reaching the database.
        /// </summary>
        public bool Initial { get; set; } = true;

        public Registration(Guid tUID, Guid pUID, int tID, string firstName, string lastName, string association, int ranking, int points, bool entryFee, bool entryFeePD, Guid uIdent, int counter)
        {
            TUID = tUID;
            PUID = pUID;
            TID = tID;
            FirstName = firstName;
            LastName = lastName;
            Association = association;
            Ranking = ranking;
            Points = points;
            EntryFee = entryFee;
            EntryFeePD = entryFeePD;
            UIdent = uIdent;
            Counter = counter;
            Initial = false;
        }

        private void UpdateRegistration(Registration _reg)
        {
            if (_reg != null)
            {
                // A new connection is opened for each update and disposed when the using block
                // ends.
                using (DBConnection _connection = new DBConnection())
                {
                    var _command = _connection.Connection.CreateCommand();
                    _command.CommandText = string.Format("Call spTV_UPD_Registration('{0}',{1},{2},{3},{4})"
                        , _reg.UIdent
                        , _reg.Ranking
                        , _reg.Points
                        , _reg.EntryFee
                        , _reg.EntryFeePD
                        );
                    _command.ExecuteNonQuery();
                }
            }
        }
    }
}
