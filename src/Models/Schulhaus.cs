/*
 * Carries one row for SchulhausController, which fills it by column name and writes each property
 * back to the column of the same name.
 */
using System;

namespace BWPMModels
{
    /// <summary>
    /// Row of the table Schulhaus.
    /// </summary>
    public class Schulhaus
    {
        public int ID { get; set; }
        public string bezeichnung { get; set; }
        public string strasse { get; set; }
        public string plz { get; set; }
        public string ort { get; set; }
        public string telefon { get; set; }
        public int? sort { get; set; }
        public bool? aktiv { get; set; }
        public DateTime? erstellt_am { get; set; }
        public DateTime? mutiert_am { get; set; }
        /// <summary>
        /// POST finds the new row's ID by this value and mutiert_am, so both need values before the
        /// insert.
        /// </summary>
        public string mutierer { get; set; }
        public int? mandantnr { get; set; }
    }
}
