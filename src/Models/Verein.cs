/*
 * A club record for binding: only Logo raises PropertyChanged when set, so views showing the other
 * properties do not refresh when those change.
 */
using System;
using Turnierverwaltung.BaseClasses;

namespace Turnierverwaltung.Models
{
    public class Verein : ViewModelBase
    {
        private byte[] _logo;

        public int Id { get; set; }
        public string Name { get; set; }
        public string City { get; set; }
        public int? AssociationNumber { get; set; }
        public string Comment { get; set; }
        public Guid UIdent { get; set; }

        public byte[] Logo
        {
            get
            {
                return _logo;
            }
            set
            {
                _logo = value;
                OnPropertyChanged("Logo");
            }
        }

        /// <summary>
        /// The int associationNumber goes into the nullable property, so this constructor never
        /// leaves it null; the parameterless constructor does.
        /// </summary>
        public Verein(int id, string name, string city, int associationNumber, string comment, Guid uIdent)
        {
            Id = id;
            Name = name;
            City = city;
            AssociationNumber = associationNumber;
            Comment = comment;
            UIdent = uIdent;
        }

        public Verein()
        {
        }
    }
}
