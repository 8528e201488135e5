/*
 * Describes one tournament type entry with its tournament identifier, name, date, Excel file and
 * finalisation state. Setting IsFinalized to true raises IsFinalizedChangedEvent for subscribers,
 * and setting ExcelFilePath raises a property change for bound views.
 */
using System;
using Turnierverwaltung.BaseClasses;

namespace Turnierverwaltung.Models
{
    public class TournamentType : ViewModelBase
    {
        private bool _isFinalized;
        private string _excelFilePath;

        public event EventHandler IsFinalizedChangedEvent;

        public string TypeId { get; set; }
        public string TypeName { get; set; }

        public Guid UID { get; set; }
        public string TournamentName { get; set; }
        /// <summary>
        /// Season and Count are private and are written only by the constructor.
        /// </summary>
        private string Season { get; set; }
        public DateTime Date { get; set; }

        public bool IsFinalized
        {
            get
            {
                return _isFinalized;
            }
            // Fires the event on every assignment of true, repeated ones included, and never when
            // the value is set to false.
            set
            {
                _isFinalized = value;
                if (_isFinalized)
                {
                    IsFinalizedChangedEvent?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public DateTime FinalizedDate { get; set; }

        public string ExcelFilePath
        {
            get
            {
                return _excelFilePath;
            }
            set
            {
                _excelFilePath = value;
                OnPropertyChanged("ExcelFilePath");
            }
        }

        public byte[] ExcelFileData { get; set; }
        private int Count { get; set; }

        public TournamentType(string typeId, string typeName, Guid uID, string tournamentName, string season, DateTime date, int count, bool isFinalized, DateTime finalizedDate)
        {
            TypeId = typeId;
            TypeName = typeName;
            UID = uID;
            TournamentName = tournamentName;
            Season = season;
            Date = date;
            Count = count;
            // No handler can be attached yet inside the constructor, so a true value here raises
            // no event.
            IsFinalized = isFinalized;
            FinalizedDate = finalizedDate;
        }
    }
}
