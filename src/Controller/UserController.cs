/*
 * Reads all User rows and saves one User through dbhelper. savedata loads the row with the
 * object's ID, copies each public property into the column of the same name and writes the result
 * back with Update_Tabeldata, inserting when no row was found.
 */
using BlazorApp.Helper;
using BWPMModels;
using Microsoft.AspNetCore.Mvc;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BlazorApp.Controller
{
    public class UserController : ControllerBase
    {
        #region GET All User 
        public static List<User> GetAllData()
        {
            dbhelper uu = new dbhelper();
            // MariaDbSql turns [User] into `User`, so the table name reaches MariaDB quoted.
            uu.Get_Tabledata("Select * from [User]", false, true);
            return uu.ConvertDataTable<User>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region Save: a new ID inserts, an existing one updates
        public static void savedata(User Userdata)
        {
            dbhelper uu = new dbhelper();
            uu.Get_Tabeldata_for_Update("Select top 1 * from [User] where id=@id", false, true, new MySqlParameter("@id", Userdata.ID));
            var tabelle = uu.dsdaten.Tables[0];
            var row = tabelle.Rows.Count == 0 ? tabelle.NewRow() : tabelle.Rows[0];

            Userdata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    row[f.Name] = f.GetValue(Userdata, null);
                }
                catch (Exception ex)
                {
                    var Fehler = ex.Message;
                }
            });

            // A row from NewRow stays Detached until it is added, and adding it makes
            // Update_Tabeldata emit an INSERT. A loaded row stays in the table and gets an UPDATE.
            if (row.RowState == DataRowState.Detached)
            {
                tabelle.Rows.Add(row);
            }
            uu.Update_Tabeldata();
        }
        #endregion
    }
}
