/*
 * Handles Klassentyp rows with a new dbhelper each call: queries convert the first dataset table
 * to Klassentyp lists. Inserts and updates map public properties onto same-named columns and then
 * save. POST returns the new ID by looking up the latest row for the same mutierer. The only
 * shared state is the database.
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
    public class KlassentypController : ControllerBase
    {
        public static List<BWPMModels.Klassentyp> GetAllData()
        {
            dbhelper dh = new dbhelper();
            dh.Get_Tabledata("Select * from Klassentyp");
            return dh.ConvertDataTable<BWPMModels.Klassentyp>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Klassentyp> GetAllAktiveData()
        {
            dbhelper dh = new dbhelper();
            // This is the same as GetAllData, but rows with aktiv other than 1 are left out.
            dh.Get_Tabledata("Select * from Klassentyp where aktiv=1");
            return dh.ConvertDataTable<BWPMModels.Klassentyp>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Klassentyp> GetByID(int ID)
        {
            dbhelper dh = new dbhelper();
            dh.Get_Tabledata("Select * from Klassentyp where id=" + ID.ToString());
            return dh.ConvertDataTable<BWPMModels.Klassentyp>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Klassentyp> GetLast()
        {
            dbhelper dh = new dbhelper();
            dh.Get_Tabledata("Select top 1 * from Klassentyp order by mutiert_am desc");
            return dh.ConvertDataTable<BWPMModels.Klassentyp>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Klassentyp> GetLastByMutierer(string Mutierer)
        {
            dbhelper dh = new dbhelper();
            // The editor name is escaped: null becomes empty, and each single quote is doubled, so
            // "A'B" is sent as 'A''B'.
            dh.Get_Tabledata("Select top 1 * from Klassentyp where mutierer='" + (Mutierer ?? "").Replace("'", "''") + "' order by mutiert_am desc");
            return dh.ConvertDataTable<BWPMModels.Klassentyp>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Klassentyp> GetbyUserSQL(string SQL)
        {
            dbhelper dh = new dbhelper();
            // The caller's SQL is used without change. Result columns must carry Klassentyp
            // property names to fill values.
            dh.Get_Tabledata(SQL);
            return dh.ConvertDataTable<BWPMModels.Klassentyp>(dh.dsdaten.Tables[0]);

        }
        public static int POST(BWPMModels.Klassentyp Klassentypdata)
        {

            dbhelper dh = new dbhelper();
            // The id -1 filter loads columns only, giving NewRow the layout needed for an insert.
            dh.Get_Tabeldata_for_Update("Select top 1 * from [Klassentyp] where id=-1");
            DataRow dr = dh.dsdaten.Tables[0].NewRow();
            // DateTime values are unboxed and re-boxed, and other values are assigned as returned.
            // If an assignment throws, that property is skipped.
            Klassentypdata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        dr[f.Name] = (DateTime)f.GetValue(Klassentypdata, null);
                    }
                    else
                    {
                        dr[f.Name] = f.GetValue(Klassentypdata, null);
                    }
                }
                catch (Exception e){string Fehler=e.Message;}

            });
            dh.dsdaten.Tables[0].Rows.Add(dr);
            dh.Update_Tabeldata();
            // The ID comes from the newest row whose mutierer matches, so mutierer and mutiert_am
            // must identify this insert. No match makes First throw.
            List<BWPMModels.Klassentyp> Result=GetLastByMutierer(Klassentypdata.mutierer);
            return Result.First().ID;

        }
        public static void PUT(BWPMModels.Klassentyp Klassentypdata)
        {

            dbhelper dh = new dbhelper();
            dh.Get_Tabeldata_for_Update("Select top 1 * from [Klassentyp] where id=" + Klassentypdata.ID.ToString());
            // An ID with no row makes Rows[0] throw IndexOutOfRangeException.
            DataRow dr = dh.dsdaten.Tables[0].Rows[0];
            Klassentypdata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        dr[f.Name] = (DateTime)f.GetValue(Klassentypdata, null);
                    }
                    else
                    {
                        dr[f.Name] = f.GetValue(Klassentypdata, null);
                    }
                }
                catch (Exception e){string Fehler=e.Message;}

            });
            dh.Update_Tabeldata();
        }
        public static void DELETE(BWPMModels.Klassentyp Klassentypdata)
        {
            dbhelper dh = new dbhelper();
            // Only Klassentypdata.ID goes into the statement, which is handed to
            // Get_Tabeldata_for_Update.
            dh.Get_Tabeldata_for_Update("delete from [Klassentyp] where id=" + Klassentypdata.ID.ToString());

        }
    }
}
