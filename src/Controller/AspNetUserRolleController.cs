/*
 * Reads and writes rows of the AspNetUserRolle table, creating a new dbhelper for each call and
 * converting the first table of its dsdaten into AspNetUserRolle objects. Rows are matched on a
 * quoted id. POST and PUT copy public properties onto same-named columns by reflection, then save
 * with Update_Tabeldata. PUTPassword is the odd one out: it works on the AspNetUsers table and
 * changes just the PasswordHash column of one user row. No method returns the key of an inserted
 * row.
 */
using BlazorApp.Helper;
using BWPMModels;
using Dapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace BlazorApp.Controller
{
    public class AspNetUserRolleController : ControllerBase
    {        
        #region GET All AspNetUserRolle 
        public static List<AspNetUserRolle> GetAllData()
        {
            dbhelper uu = new dbhelper();
            // No filter is applied, so every row of the table is returned.
            uu.Get_Tabledata($"Select * from AspNetUserRolle", false, true);
            return uu.ConvertDataTable<AspNetUserRolle>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET AspNetUserRolle by ID
        public static List<AspNetUserRolle> GetByID(int ID)
        {
            dbhelper uu = new dbhelper();
            // The int is quoted, so the filter reads id='7'; the list is empty when nothing
            // matches.
            uu.Get_Tabledata($"Select * from AspNetUserRolle where id='" + ID.ToString() + "'", false, true);
            return uu.ConvertDataTable<AspNetUserRolle>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET Last AspNetUserRolle 
        public static List<AspNetUserRolle> GetLast()
        {
            dbhelper uu = new dbhelper();
            // Takes the row with the latest mutiert_am; an empty table gives an empty list.
            uu.Get_Tabledata("Select top 1 * from AspNetUserRolle order by mutiert_am desc", false, true);
            return uu.ConvertDataTable<AspNetUserRolle>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET Last AspNetUserRolle By Mutierer
        public static List<AspNetUserRolle> GetLastByMutierer(string Mutierer)
        {
            dbhelper uu = new dbhelper();
            // Quotes are doubled, e.g. ab'c becomes 'ab''c'; a null Mutierer becomes mutierer=''.
            uu.Get_Tabledata($"Select top 1 * from AspNetUserRolle where mutierer='{Mutierer?.Replace("'", "''")}' order by mutiert_am desc", false, true);
            return uu.ConvertDataTable<AspNetUserRolle>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET By SQL
        public static List<AspNetUserRolle> GetbyUserSQL(string SQL)
        {
            dbhelper uu = new dbhelper();
            // Sends the caller's SQL unchanged and converts whatever columns come back.
            uu.Get_Tabledata(SQL, false, true);
            return uu.ConvertDataTable<AspNetUserRolle>(uu.dsdaten.Tables[0]);
        }
        #endregion


        #region POST
        public static void POST(AspNetUserRolle AspNetUserRolledata)
        {
            dbhelper uu = new dbhelper();
            // Read only for its columns; the new row comes from NewRow, and id='-1' selects no row
            // unless one has that id.
            uu.Get_Tabeldata_for_Update($"Select top 1 * from [AspNetUserRolle] where id='-1'", false, true);
            var tabelle = uu.dsdaten.Tables[0];
            var row = tabelle.NewRow();

            // A property with no matching column, or a value the column refuses, throws inside the
            // try and is skipped.
            AspNetUserRolledata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        row[f.Name] = (DateTime)f.GetValue(AspNetUserRolledata, null);
                    }
                    else
                    {
                        row[f.Name] = f.GetValue(AspNetUserRolledata, null);
                    }
                }
                catch(Exception ex)
                {
                    var Fehler = ex.Message;
                }

            });


            tabelle.Rows.Add(row);
            // Writes the new row; its key is not read back.
            uu.Update_Tabeldata();



        }

        #endregion

        #region PUT
        public static void PUT(AspNetUserRolle AspNetUserRolledata)
        {
            dbhelper uu = new dbhelper();
            // A null Id turns into id='', since the null result of Convert.ToString is dropped by
            // the null-conditional and interpolates as empty.
            uu.Get_Tabeldata_for_Update($"Select top 1 * from [AspNetUserRolle] where id='{Convert.ToString(AspNetUserRolledata.Id)?.Replace("'", "''")}'", false, true);
            var tabelle = uu.dsdaten.Tables[0];
            // Throws IndexOutOfRangeException when no row has this Id.
            var row = tabelle.Rows[0];

            AspNetUserRolledata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        row[f.Name] = (DateTime)f.GetValue(AspNetUserRolledata, null);
                    }
                    else
                    {
                        row[f.Name] = f.GetValue(AspNetUserRolledata, null);
                    }
                }
                catch(Exception ex)
                {
                    var Fehler = ex.Message;
                }
            });


            uu.Update_Tabeldata();
        }
        #endregion

        #region PUT Passwort
        /// <summary>
        /// Loads the AspNetUsers row by Id and assigns only PasswordHash, so every other user
        /// column keeps its stored value.
        /// </summary>
        public static void PUTPassword(AspNetUsers aspNetUser)
        {
            dbhelper uu = new dbhelper();
            uu.Get_Tabeldata_for_Update($"Select top 1 * from [AspNetUsers] where id='{Convert.ToString(aspNetUser.Id)?.Replace("'", "''")}'", false, true);
            var tabelle = uu.dsdaten.Tables[0];
            // Throws IndexOutOfRangeException when no user has this Id, and in that case nothing
            // is saved.
            var row = tabelle.Rows[0];

            // The value is stored exactly as passed in; nothing here computes or checks the hash.
            row["PasswordHash"] = aspNetUser.PasswordHash;


            uu.Update_Tabeldata();
        }
        #endregion

        #region DELETE
        public static void DELETE(AspNetUserRolle AspNetUserRolledata)
        {
            dbhelper uu = new dbhelper();
            // Deletes by quoted id, with the same quote doubling as PUT.
            uu.Get_Tabeldata_for_Update($"delete from [AspNetUserRolle] where id='{Convert.ToString(AspNetUserRolledata.Id)?.Replace("'", "''")}'", false, true);

        }
        #endregion



    }
}
