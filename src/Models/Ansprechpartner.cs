/*
 * Carries one row by name: dbhelper.ConvertDataTable fills each property from the column of the
 * same name in any case, and a NULL column gives null in the nullable ones.
 */
using System;

namespace BWPMModels
{
    /// <summary>
    /// Row of the table Ansprechpartner.
    /// </summary>
    public class Ansprechpartner
    {
        public int ID { get; set; }
        public int? FirmaID { get; set; }
        public string name { get; set; }
        public string vorname { get; set; }
        public string anrede { get; set; }
        public string tel { get; set; }
        public string email { get; set; }
        public bool? aktiv { get; set; }
        public DateTime? erstellt_am { get; set; }
        public DateTime? mutiert_am { get; set; }
        public string mutierer { get; set; }
    }
}
