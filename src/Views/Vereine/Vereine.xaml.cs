/*
 * Code-behind for the Vereine view. Its constructor only loads the XAML-defined content, with no
 * further logic.
 */
using System.Windows.Controls;
using Turnierverwaltung.BaseClasses;
using Turnierverwaltung.ViewModels;

namespace Turnierverwaltung.Views
{
    /// <summary>
    /// Interaction logic for Vereine.xaml
    /// </summary>
    public partial class Vereine : UserControl
    {
        public Vereine()
        {
            InitializeComponent();
        }
    }
}
