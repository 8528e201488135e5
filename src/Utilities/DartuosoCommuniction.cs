/*
 * Moves tournament data between the app and Excel workbooks through Excel COM interop. RunExport
 * opens the template, writes the tournament name, date and one row per registration onto the
 * "Anmeldung" sheet, and saves a macro-enabled copy named after the tournament. GetResults later
 * opens that file, or the tournament's stored path, and asks GetWorksheet which bracket sheet
 * holds results. It then reads point and uident pairs row by row and hands them to the database
 * service. Both methods report exceptions in a message box and return a failure value, and both
 * release their COM objects in finally.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using Turnierverwaltung.Models;
using Turnierverwaltung.Services;


namespace Turnierverwaltung.Utilities
{
    public static class DartuosoCommuniction 
    {
        /// <summary>
        /// Returns the path of the saved workbook, or null when no tournament is given or any step
        /// throws; finally still runs after the null return.
        /// </summary>
        public static string RunExport(TournamentType SelectedTournament, ObservableCollection<Registration> registrations)
        {
            if (SelectedTournament is null)
            {
                MessageBox.Show("Kein Turnier ausgewählt");
                return null;
            }

            // Declared outside try so finally can close and release whatever was created before a
            // failure.
            Microsoft.Office.Interop.Excel.Application oXL = null;
            Microsoft.Office.Interop.Excel.Workbook wb = null;
            Microsoft.Office.Interop.Excel.Worksheet ws = null;

            //Load the Template
            string templatePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dartuoso", "Dartuoso_Template.xltm");
            // With TournamentName "Cup" this yields BaseDirectory\Dartuoso\Cup.xlsm, the same
            // default path GetResults falls back to.
            string filepath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dartuoso", SelectedTournament.TournamentName + ".xlsm");
            try
            {

                oXL = new Microsoft.Office.Interop.Excel.Application();
                wb = oXL.Workbooks.Open(templatePath);
                ws = wb.Worksheets["Anmeldung"] as Microsoft.Office.Interop.Excel.Worksheet;

                // Cells takes row then column, so these write to E10 and E11.
                ws.Cells[10, 5] = SelectedTournament.TournamentName;
                ws.Cells[11, 5] = SelectedTournament.Date;

                //Fill with the given registrations
                int offset = 0;
                foreach(Registration r in registrations)
                {
                    // Rows start at 15, so the third registration (offset 2) lands in row 17,
                    // columns B, C, E and I.
                    ws.Cells[(15 + offset), 2] = r.LastName; //Lastname
                    ws.Cells[(15 + offset), 3] = r.FirstName; //Firstname
                    ws.Cells[(15 + offset), 5] = r.Association; //Verein
                    ws.Cells[(15 + offset), 9] = r.UIdent.ToString();  //Uident
                    offset += 1;
                }

                // The macro-enabled OpenXML format keeps the template's macros; every other
                // SaveAs2 argument is left at its default through Missing.Value.
                wb.SaveAs2(filepath, Microsoft.Office.Interop.Excel.XlFileFormat.xlOpenXMLWorkbookMacroEnabled,Missing.Value, Missing.Value, Missing.Value, Missing.Value, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);

            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }

            finally
            {
                // Released from the innermost object outward: worksheet, then workbook, then the
                // Excel application after Quit.
                wb?.Close(Missing.Value,Missing.Value,Missing.Value);
                CleanUp(ws);
                CleanUp(wb);
                if (oXL != null)
                {
                    oXL.Quit();

                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(oXL);
                    CleanUp(oXL);
                }
            }
            return filepath;
        }

        /// <summary>
        /// Returns true only when the sheet was found and all rows were parsed and written; any
        /// exception shows its message and returns false.
        /// </summary>
        public static async Task<bool> GetResults(TournamentType SelectedTournament)
        {
            if(SelectedTournament is null)
            {
                MessageBox.Show("Kein Turnier ausgewählt");
                return false;
            }
            //Get the results from the excelfile
            DatabaseCommunicationService dataservice = new DatabaseCommunicationService();
            List<ResultsFromExcel> resultsRankingPoints = new List<ResultsFromExcel>();


            //Get the file path
            string filepath = SelectedTournament.ExcelFilePath ?? System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dartuoso", SelectedTournament.TournamentName + ".xlsm");
            Microsoft.Office.Interop.Excel.Application oXL = null;
            Microsoft.Office.Interop.Excel.Workbook wb = null;
            Microsoft.Office.Interop.Excel.Worksheet ws = null;
            try
            {

                oXL = new Microsoft.Office.Interop.Excel.Application();
                wb = oXL.Workbooks.Open(filepath);

                //Check which Tournament type was used
                var sheetInfo = GetWorksheet(wb);
                ws = sheetInfo.worksheet;
                int result_column = sheetInfo.result_column;
                int offset = sheetInfo.offset;
                // End the function if there is no sheet found

                if (ws is null) return false;
                //The first non empty row in the row with every player
                while (ws.Cells[offset, result_column].Value != null)
                {
                    //Get the uident
                    string uident = ws.Cells[offset, result_column + 1].Value.ToString();
                    // Rows whose uident text starts with "-" are skipped without parsing.
                    if (uident.StartsWith("-"))
                    {
                        offset += 1;
                        continue;
                    }

                    //Get the ranking points
                    string points = ws.Cells[offset, result_column].Value.ToString();
                    //Strip the ranking points from spaces and dots
                    points = points.Replace(" ", String.Empty);
                    // For example "1 250" or "1.250" becomes "1250". A bad number, a bad Guid, or
                    // an empty uident cell throws into catch before anything is written, because
                    // the database call follows the loop.
                    points = points.Replace(".", String.Empty);


                    resultsRankingPoints.Add(new ResultsFromExcel(Guid.Parse(uident), Int32.Parse(points)));
                    offset += 1;
                }
                // Insert the results into the Database
                await dataservice.WriteRegistrationsRankingPoints(resultsRankingPoints);

            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

            finally
            {
                wb?.Close(Missing.Value, Missing.Value, Missing.Value);
                CleanUp(ws);
                CleanUp(wb);
                if (oXL != null)
                {
                    oXL.Quit();

                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(oXL);
                    CleanUp(oXL);
                }
            }
            return true;
        }

        /// <summary>
        /// This gets the resulting sheet and the row where the first entry of a uident is the result a player has achieved
        /// </summary>
        private static (Worksheet worksheet, int result_column, int offset) GetWorksheet(Microsoft.Office.Interop.Excel.Workbook wb)
        {
            // Sheets are probed in the order 8, 16, 32, 64, and the first non-empty marker cell
            // wins. Convert.ToString turns an empty cell's null Value into "", so empty cells fail
            // the test. Every sheet reports result column 105; only the start row differs.
            Worksheet ws = null;

            //Test 8er Turnier K
            ws = wb.Worksheets["8er DKO"] as Worksheet;
            if (Convert.ToString((object)ws.Range["AV9"].Value) != "")
            {
                return (ws, 105, 9);
            }
            //Test 16er Tunier
            ws = wb.Worksheets["16er DKO"] as Worksheet;
            if (Convert.ToString((object)ws.Range["BD19"].Value) != "")
            {
                return (ws, 105, 19);
            }

            //Test 32er Tournier
            ws = wb.Worksheets["32er Doppel KO"] as Worksheet;
            if (Convert.ToString((object)ws.Range["BM14"].Value) != "")
            {
                return (ws, 105, 14);
            }

            //Test 64er Tunier
            ws = wb.Worksheets["64er DoppelKO"] as Worksheet;
            if (Convert.ToString((object)ws.Range["BN12"].Value) != "")
            {
                return (ws, 105, 12);
            }

            // No marker cell was filled, so the null sheet makes GetResults return false.
            return (null, 0, 0);

        }

        /// <summary>
        /// Kills the excelapplication so it quits without any errors
        /// </summary>
        private static void CleanUp(object o)
        {
            // ReleaseComObject returns the remaining reference count, so the loop repeats until it
            // reaches zero. Exceptions, such as the one thrown for a null object left by an early
            // failure, are ignored.
            try
            {
                while (Marshal.ReleaseComObject(o) > 0) { };
            }

            catch { }

            finally
            {
                // This clears only the parameter; the caller's variable still holds its reference.
                o = null;
            }
        }
    }
}
