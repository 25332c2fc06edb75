/*
 * Carries one row for UserController; ID and usertype are plain ints, so ConvertDataTable leaves 0
 * for a NULL column.
 */
using System;

namespace BWPMModels
{
    /// <summary>
    /// Row of the table User.
    /// </summary>
    public class User
    {
        public int ID { get; set; }
        public int usertype { get; set; }
        public string username { get; set; }
        public string passwort { get; set; }
        public string email { get; set; }
        public bool? aktiv { get; set; }
        public DateTime? mutiert_am { get; set; }
    }
}
