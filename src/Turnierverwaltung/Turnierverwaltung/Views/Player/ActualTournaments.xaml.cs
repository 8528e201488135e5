using System.Windows;
using System.Windows.Controls;
using Turnierverwaltung.BaseClasses;
using Turnierverwaltung.Models;
using Turnierverwaltung.ViewModels;

namespace Turnierverwaltung.Views
{
    /// <summary>
    /// Interaction logic for ActualTournaments.xaml
    /// </summary>
    public partial class ActualTournaments : UserControl
    {
        public ActualTournaments()
        {
            InitializeComponent();
        }
    }
}
