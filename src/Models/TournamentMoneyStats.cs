/*
 * Holds the money figures of one tournament: per-player entry fee and payout, the PowerDart
 * difference between them, and the totals across all registered players. CalculateValues loads the
 * registration count from the database before it computes anything. Setting StartGeld or
 * Auszahlung afterwards recomputes with the stored count and runs no new query.
 */
using System;
using Turnierverwaltung.BaseClasses;
using Turnierverwaltung.Services;

namespace Turnierverwaltung.Models
{
    public class TournamentMoneyStats : ViewModelBase
    {
        private decimal _startGeld;
        private decimal _auszahlung;

        /// <summary>
        /// Stays 0 until CalculateValues runs, so any totals the setters compute before then are
        /// all 0.
        /// </summary>
        public int AnzahlSpieler { get; set; }

        // Wenn die Berechnungen manuell geändert werden sollen, dann müssen die folgenden Methoden ausgeführt werden,
        // um alle Werte neu zu ermitteln
        public decimal StartGeld
        {
            get
            {
                return _startGeld;
            }
            set
            {
                _startGeld = value;
                RecalculateValues();
            }
        }

        public decimal Auszahlung
        {
            get
            {
                return _auszahlung;
            }
            set
            {
                _auszahlung = value;
                RecalculateValues();
            }
        }

        public decimal PowerDart { get; set; }
        public decimal RenvaRio { get; set; }

        public decimal SummeStartGeld { get; set; }
        public decimal SummeAuszahlung { get; set; }
        public decimal SummePowerDart { get; set; }
        public decimal First { get; set; }
        public decimal Second { get; set; }
        public decimal Third { get; set; }

        public Guid UIdent { get; set; }

        public TournamentMoneyStats()
        {
        }

        /// <summary>
        /// Example: 10 registrations, StartGeld 5 and Auszahlung 3 give PowerDart 2, SummeStartGeld
        /// 50, SummeAuszahlung 30 and SummePowerDart 20.
        /// </summary>
        public void CalculateValues(Guid tUID)
        {
            var dbCommService = new DatabaseCommunicationService();
            AnzahlSpieler = dbCommService.GetTournamentRegistrationCount(tUID).Result;
            PowerDart = StartGeld - Auszahlung;

            SummeStartGeld = AnzahlSpieler * StartGeld;
            SummeAuszahlung = AnzahlSpieler * Auszahlung;
            SummePowerDart = AnzahlSpieler * PowerDart;
            
            OnPropertyChanged("AnzahlSpieler");
            OnPropertyChanged("PowerDart");
            OnPropertyChanged("SummeStartGeld");
            OnPropertyChanged("SummeAuszahlung");
            OnPropertyChanged("SummePowerDart");
        }

        /// <summary>
        /// Uses the same arithmetic as CalculateValues but leaves AnzahlSpieler as it is, so it
        /// raises no notification for the count.
        /// </summary>
        private void RecalculateValues()
        {
            PowerDart = StartGeld - Auszahlung;

            SummeStartGeld = AnzahlSpieler * StartGeld;
            SummeAuszahlung = AnzahlSpieler * Auszahlung;
            SummePowerDart = AnzahlSpieler * PowerDart;

            OnPropertyChanged("PowerDart");
            OnPropertyChanged("SummeStartGeld");
            OnPropertyChanged("SummeAuszahlung");
            OnPropertyChanged("SummePowerDart");
        }
    }
}
