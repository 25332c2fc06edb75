/*
 * Carries one row by property name; ConvertDataTable matches in any case, so Bezeichnung,
 * capitalized unlike the other properties, still fills from a column bezeichnung.
 */
using System;

namespace BWPMModels
{
    /// <summary>
    /// Row of the table Optionen.
    /// </summary>
    public class Optionen
    {
        public int ID { get; set; }
        public int? mandantnr { get; set; }
        public string Bezeichnung { get; set; }
        public string inhalt { get; set; }
        public bool? aktiv { get; set; }
        public DateTime? erstellt_am { get; set; }
        public DateTime? mutiert_am { get; set; }
        public string mutierer { get; set; }
    }
}
