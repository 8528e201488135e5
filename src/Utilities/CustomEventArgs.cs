/*
 * Event arguments that carry one settable list of strings.
 */
using System;
using System.Collections.Generic;
using Turnierverwaltung.Models;

namespace Turnierverwaltung.Utilities
{
    #region EventArgs
    public class CustomEventArgs : EventArgs
    {
        public List<string> FilterList { get; set; }
    }


    #endregion EventArgs

}
