/*
 * Carries one row for ZeitenController, which copies properties to same-named columns;
 * GetAllAktiveData filters by aktiv and sorts by reihenfolge, and POST finds new IDs by mutierer
 * and mutiert_am.
 */
using System;

namespace BWPMModels
{
    /// <summary>
    /// Row of the table Zeiten.
    /// </summary>
    public class Zeiten
    {
        public int ID { get; set; }
        public string bezeichnung { get; set; }
        public string beschreibung { get; set; }
        public int? reihenfolge { get; set; }
        public bool? aktiv { get; set; }
        public bool? oeffentlich { get; set; }
        public DateTime? erstellt_am { get; set; }
        public DateTime? mutiert_am { get; set; }
        public string mutierer { get; set; }
        public int? mandantnr { get; set; }
    }
}
