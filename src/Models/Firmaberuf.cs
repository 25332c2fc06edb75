/*
 * Carries one row by property name for dbhelper.ConvertDataTable, which matches
 * case-insensitively, so firmaID also takes a column named FirmaID.
 */
using System;

namespace BWPMModels
{
    /// <summary>
    /// Row of the table Firmaberuf.
    /// </summary>
    public class Firmaberuf
    {
        public int ID { get; set; }
        /// <summary>
        /// The ...ID properties below ID are int?, so a NULL column gives null instead of the 0
        /// that ID would keep.
        /// </summary>
        public int? firmaID { get; set; }
        public int? berufID { get; set; }
        public int? ansprechpartnerID { get; set; }
        public int? zeitID { get; set; }
        public int? klassetypID { get; set; }
        public int? anzahl { get; set; }
        public string bemerkung { get; set; }
        public string schuelerbemerkung { get; set; }
        public string standortbemerkung { get; set; }
        public int? minzuteilung { get; set; }
        public bool? aktiv { get; set; }
        public DateTime? erstellt_am { get; set; }
        public DateTime? mutiert_am { get; set; }
        public string mutierer { get; set; }
    }
}
