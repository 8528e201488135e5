/*
 * Code-behind for the season statistic chart view. Its constructor only loads the XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace Turnierverwaltung.Views
{
    /// <summary>
    /// Interaction logic for SeasonStatisticChartView.xaml
    /// </summary>
    public partial class SeasonStatisticChartView : UserControl
    {
        public SeasonStatisticChartView()
        {
            InitializeComponent();
        }
    }
}
