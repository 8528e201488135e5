/*
 * Code-behind for the player statistics chart view. Its constructor only loads the XAML-defined
 * content.
 */
using LiveCharts;
using System.Windows.Controls;

namespace Turnierverwaltung.Views
{
    /// <summary>
    /// Interaction logic for PlayerStatisticsChartView.xaml
    /// </summary>
    public partial class PlayerStatisticsChartView : UserControl
    {
        public PlayerStatisticsChartView()
        {
            InitializeComponent();
        }
    }
}
