using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace privaLia.Global
{
    /// <summary>
    ///     Utilities for the TableCommander in the config gui
    /// </summary>
    public class TableCommanderUtils
    {
        /// <summary>
        ///     Checks if a developer is logged in at any table
        /// </summary>
        /// <returns></returns>
        public static Boolean IsDevLoggedIn(TableCommander tblCommander)
        {
            // A null commander counts as nobody logged in. The tables list itself must not be null
            // here, unlike in GetAllTables.
            if (tblCommander == null)
            {
                return false;
            }

            foreach (Settings.SoccerTable table in tblCommander.tables)
            {
                // One table with the developer flag is enough. webTables are not checked.
                if (table.safetyBools.isDeveloper)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///     Checks if a admin is logged in at any table
        /// </summary>
        /// <returns></returns>
        public static Boolean IsAdminLoggedIn(TableCommander tblCommander)
        {
            // Same rule as IsDevLoggedIn: any local table with the admin flag gives true, and
            // webTables are not consulted.
            if (tblCommander == null)
            {
                return false;
            }

            foreach (Settings.SoccerTable table in tblCommander.tables)
            {
                if (table.safetyBools.isAdmin)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// true if it is more than one table connected with already loaded soundsamples
        /// </summary>
        /// <returns></returns>
        public static Boolean CheckIfMultitableSounds(TableCommander tblCommander)
        {
            // Needs at least two tables, local and web together, whose sound package has a file
            // path. Example: one local table and one web table, each with a loaded package, give
            // true. A single table gives false.
            if (tblCommander == null)
            {
                return false;
            }

            // soundActivate is nullable. When it is null or false, the count below decides on its
            // own.
            if (tblCommander.globalSettings.soundActivate != null)
            {
                if ((bool)tblCommander.globalSettings.soundActivate && tblCommander.tables.Count + tblCommander.webTables.Count <= 1)
                {
                    //if only one table is connected and no soundpackage for web clients was initialized, sounds need to be disabled.
                    return false;
                }
            }

            // Counts across both lists and returns as soon as the second loaded package is found.
            int soundPackages = 0;
            foreach (Settings.SoccerTable table in tblCommander.tables)
            {
                if (table.soundPackage != null && table.soundPackage.filePath != null)
                {
                    soundPackages++;
                    if (soundPackages > 1)
                        return true;
                }
            }
            //If no soundpackage with loaded files is existent for all table controller
            //Then check if it is existent in a webtable. 
            foreach (Settings.SoccerTable webTable in tblCommander.webTables)
            {
                if (webTable.soundPackage != null && webTable.soundPackage.filePath != null)
                {
                    soundPackages++;
                    if (soundPackages > 1)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks all tables and webtables if one table with the given firmwareId exists
        /// </summary>
        /// <param name="firmwareId">The firmwareId to search for</param>
        /// <param name="tblCommander">the tableCommander instance</param>
        /// <param name="searchInLocaleTables">if set to true search in table controller</param>
        /// <param name="searchInWebTables">if set to true search in web tables</param>
        /// <returns></returns>
        public static Boolean TableExists(TableCommander tblCommander, int firmwareId, Boolean searchInLocaleTables, Boolean searchInWebTables)
        {
            if (tblCommander == null)
            {
                return false;
            }

            // Local tables are checked before web tables. With both flags false the result is
            // always false.
            if (searchInLocaleTables)
            {
                foreach (Settings.SoccerTable table in tblCommander.tables)
                {
                    if (firmwareId.Equals(table.kickerNo))
                    {
                        return true;
                    }
                }
            }
            if (searchInWebTables)
            {
                foreach (Settings.SoccerTable table in tblCommander.webTables)
                {
                    if (firmwareId.Equals(table.kickerNo))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Performs a find operation with the given table firmware id
        /// </summary>
        /// <param name="tblCommander"></param>
        /// <param name="firmwareId"></param>
        /// <returns>Null if table not exists else a pointer to the found table</returns>
        public static Settings.SoccerTable GetTableByFirmwareId(TableCommander tblCommander, int firmwareId)
        {
            if (tblCommander == null)
            {
                return null;
            }

            // Local tables win: if a web table shares the firmware id, the local one is returned.
            foreach (Settings.SoccerTable table in tblCommander.tables)
            {
                if (firmwareId.Equals(table.kickerNo))
                {
                    return table;
                }
            }

            foreach (Settings.SoccerTable table in tblCommander.webTables)
            {
                if (firmwareId.Equals(table.kickerNo))
                {
                    return table;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the IDs of all Tables
        /// </summary>
        /// <param name="tblCommander"></param>
        /// <param name="localTables">copy first group of all tables</param>
        /// <param name="webTables">copy second group of all tables</param>
        /// <returns>A copy of a list with all Table IDs</returns>
        public static List<int> GetAllTableIds(TableCommander tblCommander, Boolean localTables, Boolean webTables)
        {
            // The list is created before the null check, so callers always get a list. It is empty
            // when the commander is null or both flags are false. Ids are appended local first,
            // and duplicates are kept.
            List<int> allTableIds = new List<int>();
            if (tblCommander == null)
            {
                return allTableIds;
            }

            // & evaluates both operands. With two plain booleans the result equals that of &&.
            if (tblCommander.tables != null & localTables)
            {
                foreach (Settings.SoccerTable table in tblCommander.tables)
                {
                    allTableIds.Add(table.kickerNo);
                }
            }

            if (tblCommander.webTables != null & webTables)
            {
                foreach (Settings.SoccerTable table in tblCommander.webTables)
                {
                    allTableIds.Add(table.kickerNo);
                }
            }
            return allTableIds;
        }

        /// <summary>
        /// Returns all Tables
        /// </summary>
        /// <param name="tblCommander"></param>
        /// <param name="localTables">copy first group of all tables</param>
        /// <param name="webTables">copy second group of all tables</param>
        /// <returns>A new collection with all Tables</returns>
        public static ObservableCollection<Settings.SoccerTable> GetAllTables(TableCommander tblCommander, Boolean localTables, Boolean webTables)
        {
            // The collection is new but holds the same table objects as the commander, so changes
            // to a table show in both. Adding to or removing from it does not change the
            // commander's lists.
            ObservableCollection<Settings.SoccerTable> allTables = new ObservableCollection<Settings.SoccerTable>();
            if (tblCommander == null)
            {
                return allTables;
            }

            if (tblCommander.tables != null & localTables)
            {
                foreach (Settings.SoccerTable table in tblCommander.tables)
                {
                    allTables.Add(table);
                }
            }

            if (tblCommander.webTables != null & webTables)
            {
                foreach (Settings.SoccerTable table in tblCommander.webTables)
                {
                    allTables.Add(table);
                }
            }
            return allTables;
        }

        /// <summary>
        /// Returns the object of a table with a specific name or null
        /// </summary>
        /// <param name="tblCommander"></param>
        /// <param name="tableName">name of table to find</param>
        /// <returns>table or null</returns>
        public static Settings.SoccerTable GetTableByName(TableCommander tblCommander, String tableName)
        {
            if (tblCommander == null)
            {
                return null;
            }

            // Names are compared with string.Equals, which is ordinal and case-sensitive. The
            // first local match wins before web tables are searched. tables, webTables and every
            // kickerNameString must be non-null here.
            Settings.SoccerTable tableFound = tblCommander.tables.Where(x => x.kickerNameString.Equals(tableName)).FirstOrDefault();
            if (tableFound == null)
            {
                tableFound = tblCommander.webTables.Where(x => x.kickerNameString.Equals(tableName)).FirstOrDefault();
            }
            return tableFound;
        }
    }
}
