/*
 * Carries one row by name for dbhelper.ConvertDataTable. Each column but ID is nullable, so NULL
 * gives null there, while a NULL ID would leave 0.
 */
using System;

namespace BWPMModels
{
    /// <summary>
    /// Row of the table Beruf.
    /// </summary>
    public class Beruf
    {
        public int ID { get; set; }
        public string bezeichnung { get; set; }
        public int? lehrjahre { get; set; }
        public string anmerkung { get; set; }
        public string beschreibung { get; set; }
        public int? klasseNr { get; set; }
        public bool? aktiv { get; set; }
        public DateTime? erstellt_am { get; set; }
        public DateTime? mutiert_am { get; set; }
        public string mutierer { get; set; }
        public int? mandantnr { get; set; }
    }
}
