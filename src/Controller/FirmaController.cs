/*
 * Loads and stores Firma rows through a new dbhelper per call, and maps query results to Firma
 * lists by column name. GetByUserID can create a missing company: it calls POST and then repeats
 * its own query. POST copies properties onto a new row, saves it, and reads the ID back through
 * GetLastByMutierer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Mvc;

using BlazorApp.Helper;
using System.Data;


namespace BlazorApp.Controller
{
    public class FirmaController : ControllerBase
    {
        public static List<BWPMModels.Firma> GetAllData()
        {
            dbhelper dh = new dbhelper();
            dh.Get_Tabledata("Select * from Firma");
            return dh.ConvertDataTable<BWPMModels.Firma>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Firma> GetByID(int ID)
        {
            dbhelper dh = new dbhelper();
            dh.Get_Tabledata("Select * from Firma where id=" + ID.ToString());
            return dh.ConvertDataTable<BWPMModels.Firma>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Firma> GetLast()
        {
            dbhelper dh = new dbhelper();
            dh.Get_Tabledata("Select top 1 * from Firma order by mutiert_am desc");
            return dh.ConvertDataTable<BWPMModels.Firma>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Firma> GetLastByMutierer(string Mutierer)
        {
            dbhelper dh = new dbhelper();
            // Escaping turns null into an empty string and doubles single quotes, so "A'B" is sent
            // as 'A''B'.
            dh.Get_Tabledata("Select top 1 * from Firma where mutierer='" + (Mutierer ?? "").Replace("'", "''") + "' order by mutiert_am desc");
            return dh.ConvertDataTable<BWPMModels.Firma>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Firma> GetbyUserSQL(string SQL)
        {
            dbhelper dh = new dbhelper();
            // The caller's statement is executed as written. Its column names decide which Firma
            // properties get values.
            dh.Get_Tabledata(SQL);
            return dh.ConvertDataTable<BWPMModels.Firma>(dh.dsdaten.Tables[0]);

        }
        public static List<BWPMModels.Firma> GetByUserID(string UserID)
        {
            dbhelper dh = new dbhelper();
            // The same quote doubling applies to UserID here.
            dh.Get_Tabledata("Select * from Firma where userid='" + (UserID ?? "").Replace("'", "''") + "'");
            if (dh.dsdaten.Tables[0].Rows.Count == 0)
            {
                // When no company row exists yet, a minimal active one is built with UserID as
                // both userid and mutierer. POST's read-back then finds it as the newest row by
                // that editor.
                BWPMModels.Firma f = new BWPMModels.Firma();
                f.aktiv=true;
                f.erstellt_am=DateTime.Now;
                f.mutierer=UserID;
                f.mutiert_am=DateTime.Now;
                f.userid=UserID;
                POST(f);
                // The query is repeated so the returned list holds the newly inserted row instead
                // of the empty first result.
                dh.Get_Tabledata("Select * from Firma where userid='" + (UserID ?? "").Replace("'", "''") + "'");

            }
            return dh.ConvertDataTable<BWPMModels.Firma>(dh.dsdaten.Tables[0]);
        }

        public static int POST(BWPMModels.Firma Firmadata)
        {

            dbhelper dh = new dbhelper();
            // No row is expected for id -1, so this load supplies only the columns that NewRow
            // needs.
            dh.Get_Tabeldata_for_Update("Select top 1 * from [Firma] where id=-1");
            DataRow dr = dh.dsdaten.Tables[0].NewRow();
            // Properties are matched to columns by name. A failed assignment is caught and only
            // that property is left out.
            Firmadata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        dr[f.Name] = (DateTime)f.GetValue(Firmadata, null);
                    }
                    else
                    {
                        dr[f.Name] = f.GetValue(Firmadata, null);
                    }
                }
                catch (Exception e){string Fehler=e.Message;}

            });
            dh.dsdaten.Tables[0].Rows.Add(dr);
            dh.Update_Tabeldata();
            // This relies on the new row being the latest by mutiert_am for its mutierer; an empty
            // result makes First throw.
            List<BWPMModels.Firma> Result=GetLastByMutierer(Firmadata.mutierer);
            return Result.First().ID;

        }
        public static void PUT(BWPMModels.Firma Firmadata)
        {

            dbhelper dh = new dbhelper();
            dh.Get_Tabeldata_for_Update("Select top 1 * from [Firma] where id=" + Firmadata.ID.ToString());
            // This throws IndexOutOfRangeException when the ID matches no row.
            DataRow dr = dh.dsdaten.Tables[0].Rows[0];
            Firmadata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        dr[f.Name] = (DateTime)f.GetValue(Firmadata, null);
                    }
                    else
                    {
                        dr[f.Name] = f.GetValue(Firmadata, null);
                    }
                }
                catch (Exception e){string Fehler=e.Message;}

            });
            dh.Update_Tabeldata();
        }
        public static void DELETE(BWPMModels.Firma Firmadata)
        {
            dbhelper dh = new dbhelper();
            // The statement is built from Firmadata.ID alone and passed as the helper's query.
            dh.Get_Tabeldata_for_Update("delete from [Firma] where id=" + Firmadata.ID.ToString());

        }
    }
}
