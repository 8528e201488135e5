/*
 * View model for editing associations. It loads the association list in the background, and
 * choosing an association shows the details grid, fetches its logo on another thread and loads its
 * players. Commands create, save and reload associations, remove a logo or shut down the
 * application. A dropped image file becomes the selected association's logo and is stored through
 * the shared database service.
 */
using System;
using Turnierverwaltung.BaseClasses;
using System.Collections.ObjectModel;
using Turnierverwaltung.Models;
using MySql.Data.MySqlClient;
using Turnierverwaltung.Services;
using System.Windows;
using System.Windows.Input;
using System.IO;
using Turnierverwaltung.Utilities;

namespace Turnierverwaltung.ViewModels
{
    public class VereineViewModel : ViewModelBase
    {
        //Fields
        private bool _gridVisibility;
        private Verein _selectedVerein;

        #region Services
        DatabaseCommunicationService dbComService = new DatabaseCommunicationService();
        #endregion Services

        #region Commands
        //New
        public RelayCommand NewAssociationCommand
        {
            get
            {
                return new RelayCommand
                (execute => NewAssociation());
            }
        }

        //Save
        public RelayCommand SaveAssociationCommand
        {
            get
            {
                return new RelayCommand
                (execute => SaveAssociation());
            }
        }

        //Exit
        public RelayCommand ExitCommand
        {
            get
            {
                return new RelayCommand
                (execute => Exit());
            }
        }

        //Delete
        public RelayCommand DeleteVereinsLogoCommand
        {
            get { return new RelayCommand(execute => DeleteVereinsLogo()); }
        }

        public ICommand FileDropCommand { get; }
        #endregion Commands

        #region Properties
        public ObservableCollection<Verein> Vereine { get; set; }
        public ObservableCollection<Player> Spieler { get; set; }
        #endregion Properties


        #region Constructor
        public VereineViewModel()
        {
            FileDropCommand = new RelayCommand<string[]>(OnFilesDropped);
            // The list is requested from a separate thread started here, so the constructor
            // returns without waiting for it.
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                GetAssociationsList();
            });

            thread.Start();
        }
        #endregion Constructor

        #region Functions

        #region Database Interactions
        private async void GetAssociationsList()
        {
            // The collection is replaced rather than filled, so the change notification is needed
            // for bindings to pick up the new instance.
            Vereine = await dbComService.GetAssociations();
            OnPropertyChanged("Vereine");
        }
        #endregion Database Interactions

        #region Dragdrop

        private async void OnFilesDropped(string[] files)
        {
            // Only the first dropped path is used; a path that is not an existing file is ignored
            // silently, while an existing non-image file shows an error message.
            var filePath = files[0];
            if (File.Exists(filePath))
            {
                if (GlobalData.IsImageFile(filePath))
                {
                    try
                    {
                        byte[] imageBytes = File.ReadAllBytes(filePath);                        
                        // The logo is set on the model before saving, so it stays updated even if
                        // the save call throws; read or save errors are shown in a message box.
                        SelectedVerein.Logo = imageBytes;
                        await dbComService.SaveAssociationLogo(SelectedVerein, imageBytes);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Error loading image: " + ex.Message);
                    }
                }
                else
                {
                    MessageBox.Show("Keine Bilddateil ausgewählt!", "Error");
                }
            }
        }

        #endregion Dragdrop

        public bool GridVisibility
        {
            get { return _gridVisibility; }
            set 
            {
                _gridVisibility = value;
                OnPropertyChanged("GridVisibility");
            }
        }

        public Verein SelectedVerein 
        { 
            get { return _selectedVerein; }
            set 
            {
                _selectedVerein = value;
                // Any assignment, including null, makes the grid visible.
                GridVisibility = true;

                if (SelectedVerein != null)
                {
                    // A local copy is captured so the background thread writes the logo to the
                    // association selected at this moment, even if the selection changes before
                    // the load finishes.
                    Verein verein = SelectedVerein;
                    System.Threading.Thread imageLoad = new System.Threading.Thread(() => 
                    {
                        verein.Logo = dbComService.GetAssociationLogo(verein.UIdent).Result;
                    });

                    imageLoad.Start();                    
                }

                LoadPlayer();
                OnPropertyChanged("SelectedVerein");
            }
        }

        private async void LoadPlayer()
        {
            if (SelectedVerein != null)
            {
                // Spieler is replaced with the players for the selected association's UIdent and
                // announced so bindings refresh.
                Spieler = await dbComService.LoadPlayerPerAssociation(SelectedVerein.UIdent);
                OnPropertyChanged("Spieler");
            }
        }

        private void NewAssociation()
        {
            SelectedVerein = new Verein();
            SelectedVerein.UIdent = Guid.NewGuid();
            OnPropertyChanged("SelectedVerein");
        }

        private async void SaveAssociation()
        {
            // The selection is kept in a local and assigned again after the reload starts, which
            // reruns the setter and so reloads the logo and players.
            var _tempVerein = SelectedVerein;
            await dbComService.SaveAssociation(SelectedVerein);
            GetAssociationsList();
            SelectedVerein = _tempVerein;
        }

        /// <summary>
        /// Exit application
        /// </summary>
        private void Exit()
        {
            Application.Current.Shutdown();
        }

        private async void DeleteVereinsLogo()
        {
            // The logo is removed in the database by UIdent first, and cleared on the model only
            // after that call completes.
            await dbComService.DeleteAssociationLogo(SelectedVerein.UIdent);
            SelectedVerein.Logo = null;
        }
        #endregion Functions
    }
}
