/*
 * Carries one company row by property name, the way dbhelper.ConvertDataTable maps it, so each
 * spelling, ansprechperon_vorname included, must match its column.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace BWPMModels
{
    /// <summary>
    /// Row of the table Firma: one company per user (userid).
    /// </summary>
    public class Firma
    {
        public int ID { get; set; }
        /// <summary>
        /// A string, like AspNetUsers.Id.
        /// </summary>
        public string userid { get; set; }
        /// <summary>
        /// Takes effect only where DataAnnotations validation runs, such as a form's validator;
        /// ConvertDataTable ignores it.
        /// </summary>
        [Required]
        public string nameZ1 { get; set; }
        public string nameZ2 { get; set; }
        public string strasse { get; set; }
        public string plz { get; set; }
        public string ort { get; set; }
        public string tel { get; set; }
        public string mail { get; set; }
        public string web { get; set; }
        public string bemerkung { get; set; }
        /// <summary>
        /// An int here, while Ansprechpartner.anrede is a string.
        /// </summary>
        public int? anrede { get; set; }
        public string ansprechperson_name { get; set; }
        public string ansprechperon_vorname { get; set; }
        public string briefanrede { get; set; }
        public string handy { get; set; }
        public string ausbildungsstandort { get; set; }
        public string ausbildungsbemerkung { get; set; }
        public bool? aktiv { get; set; }
        public DateTime? erstellt_am { get; set; }
        public DateTime? mutiert_am { get; set; }
        public string mutierer { get; set; }
    }
}
