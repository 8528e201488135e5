/*
 * Code-behind for the ranking list view. Its constructor only loads the XAML-defined content, with
 * no further logic.
 */
using System.Windows.Controls;
using Turnierverwaltung.BaseClasses;
using Turnierverwaltung.ViewModels;

namespace Turnierverwaltung.Views
{
    /// <summary>
    /// Interaction logic for RanglisteView.xaml
    /// </summary>
    public partial class RanglisteView : UserControl
    {
        public RanglisteView()
        {
            InitializeComponent();
        }
    }
}
