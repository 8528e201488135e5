using System.Windows.Controls;

namespace Turnierverwaltung.Views
{
    /// <summary>
    /// Interaction logic for TournamentsView.xaml
    /// </summary>
    public partial class TournamentsView : UserControl
    {
        /// <summary>
        /// No logic here beyond loading the XAML.
        /// </summary>
        public TournamentsView()
        {
            InitializeComponent();
        }
    }
}
