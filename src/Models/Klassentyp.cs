/*
 * Carries one row by property name for dbhelper.ConvertDataTable; aktiv, the dates and mandantID
 * are nullable, so NULL columns give null.
 */
using System;

namespace BWPMModels
{
    /// <summary>
    /// Row of the table Klassentyp.
    /// </summary>
    public class Klassentyp
    {
        public int ID { get; set; }
        public string bezeichnung { get; set; }
        public bool? aktiv { get; set; }
        public DateTime? erstellt_am { get; set; }
        public DateTime? mutiert_am { get; set; }
        public string mutierer { get; set; }
        public int? mandantID { get; set; }
    }
}
