/*
 * Code-behind for the player view. Its constructor only loads the XAML-defined content, with no
 * further logic.
 */
using System.Windows.Controls;
using Turnierverwaltung.BaseClasses;
using Turnierverwaltung.ViewModels;

namespace Turnierverwaltung.Views
{
    /// <summary>
    /// Interaction logic for PlayerView.xaml
    /// </summary>
    public partial class PlayerView : UserControl
    {
        public PlayerView()
        {
            InitializeComponent();
        }
    }
}
