/*
 * Holds a player's data for display and binding: name, association, gender flag, PC number,
 * comment, identifier, image and season statistics. The setters of FirstName, LastName,
 * Association, PcNumber and PlayerImage raise change notifications through ViewModelBase, so bound
 * views refresh. The remaining properties are plain auto-properties, and changes to them raise no
 * notification.
 */
using System;
using System.Collections.Generic;
using Turnierverwaltung.BaseClasses;

namespace Turnierverwaltung.Models
{
    public class Player : ViewModelBase
    {
        private string _firstName;
        private string _lastName;
        private string _association;
        private int? _pcNumber;
        private byte[] _playerImage;

        public string FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                _firstName = value;
                OnPropertyChanged("FirstName");
            }
        }

        public string LastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                _lastName = value;
                OnPropertyChanged("LastName");
            }
        }

        /// <summary>
        /// Plain auto-property, so changing the id raises no notification and leaves the
        /// Association text as it was.
        /// </summary>
        public int? AssociationId { get; set; }

        public string Association
        {
            get
            {
                return _association;
            }
            set
            {
                _association = value;
                OnPropertyChanged("Association");
            }
        }

        public bool Female { get; set; }

        public int? PcNumber
        {
            get
            {
                return _pcNumber;
            }
            set
            {
                _pcNumber = value;
                OnPropertyChanged("PcNumber");
            }
        }

        public string Comment { get; set; }
        public Guid UIdent { get; set; }
        public byte[] PlayerImage
        {
            get
            {
                return _playerImage;
            }
            set
            {
                _playerImage = value;
                OnPropertyChanged("PlayerImage");
            }
        }

        /// <summary>
        /// Neither constructor sets this, so it stays null until a caller fills it.
        /// </summary>
        public List<PlayerStats> Stats { get; set; }

        /// <summary>
        /// Assigns through the properties, so the notifying setters run; PlayerImage and Stats are
        /// left unset.
        /// </summary>
        public Player(string firstName, string lastName, int? associationId, string association, bool female, int? pCNumber, string comment, Guid uIdent)
        {
            FirstName = firstName;
            LastName = lastName;
            AssociationId = associationId;
            Association = association;
            Female = female;
            PcNumber = pCNumber;
            Comment = comment;
            UIdent = uIdent;
        }

        /// <summary>
        /// Leaves every member at its default, so UIdent is Guid.Empty and all references are null.
        /// </summary>
        public Player()
        {
        }
    }
}
