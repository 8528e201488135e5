/*
 * At application startup, starts four global data loads from a database communication service at
 * the same time and waits until all of them have finished.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Turnierverwaltung.Services;

namespace Turnierverwaltung
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override async void OnStartup(StartupEventArgs e)
        {
            DatabaseCommunicationService dcs = new DatabaseCommunicationService();
            base.OnStartup(e);
            // Hack for global data loading
            List<Task> tasks = new List<Task>
            {
                dcs.GlobalDataGetSeasons(),
                dcs.GlobalDataGetMonths(),
                dcs.GlobalDataGetTournamenTypes(),
                dcs.GlobalDataGetRankingPoints(),
            };
            // OnStartup is async void, so WPF startup continues while this await is pending. A
            // failing load rethrows here once all the tasks finish.
            await Task.WhenAll(tasks);
        }
    }
}
