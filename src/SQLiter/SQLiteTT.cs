/*
 * Keeps a SQLite database per game ID with two tables. OPINFO is a name-to-value store mirrored in
 * the AllOpInfo dictionary, and infos_inventory holds item counts keyed by name and level. Awake
 * sets the static Instance, opens one connection, creates missing tables and loads OPINFO into
 * memory, so GetValue reads only the dictionary, while SetValue and AddData update both. Every
 * statement runs on the single shared _command, and queries share _reader, so a reader must be
 * closed before the next statement. Inventory lookups filter on GameManager.cur_level, and
 * OnDestroy closes the reader, command and connection.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using System.Data;
using System.Collections.Generic;

namespace SQLiter
{
    public class SQLiteTT : MonoBehaviour
    {
        //for singleton
        public static SQLiteTT Instance;

        //for turning on and off debug logs from inspector
        public bool DebugMode;

        // storing opInfo in memory
        Dictionary<string, string> AllOpInfo = new Dictionary<string, string>();

        // for internal use - do not modify
        private static string _sqlDBLocation = string.Empty;

        /// <summary>
        /// The file name includes GameManager.GameID, so each game ID keeps its own database; Awake
        /// reads this field once when it builds the location.
        /// </summary>
        string SQL_DB_NAME = "infoBD" + GameManager.GameID;

        // for internal use - do not modify
        private const string SQL_TABLE_NAME = "OPINFO";
        /// <summary>
        /// Inventory rows are unique per name and level pair, so one item name can hold a separate
        /// count in each level.
        /// </summary>
        private const string SQL_TABLE_NAME_INVENTORY = "infos_inventory";
        private const string COL_NAME = "name";
        private const string COL_LEVEL = "level";
        private const string COL_SCENE = "scene";
        private const string COL_VALUE = "value";
        /// <summary>
        /// Count column of the inventory table, read back as column index 2.
        /// </summary>
        private const string COL_USETIM = "times";

        IDbConnection _connection; //similar to SqliteConnection
        IDbCommand _command; //similar to SqliteCommand
        IDataReader _reader; //similar to SqliteDataReader

        // for internal use - do not modify
        private string _sqlString;
        /// <summary>
        /// Shared by both init methods and never cleared. When SQLiteInit had to create OPINFO,
        /// SQLiteInit_Inventory also sees true, so it drops and recreates infos_inventory even if
        /// that table existed.
        /// </summary>
        private bool _createNewTavle = false;

        void Awake()
        {
            if (DebugMode)
            {
                Debug.Log("--- Awake ---");
            }

            _sqlDBLocation = "URI=file:" + Application.persistentDataPath + "/" + SQL_DB_NAME + ".db";
            // In DebugMode the database file is opened relative to the working directory instead
            // of persistentDataPath.
            if (DebugMode)
            {
                _sqlDBLocation = "URI=file:" + SQL_DB_NAME + ".db";
            }

            Debug.Log(_sqlDBLocation);
            // our singleton
            Instance = this;

            _connection = new Mono.Data.SqliteClient.SqliteConnection(_sqlDBLocation);

            // The order matters. SQLiteInit creates _command and the OPINFO table that
            // initAllOpInfo reads, and SQLiteInit_Inventory then puts in a new command on the same
            // connection, which every later statement uses.
            SQLiteInit();
            SQLiteInit_Inventory();
            initAllOpInfo();
        }

        private void initAllOpInfo()
        {
            // Rebuilds the cache from every OPINFO row, mapping column 0 (name) to column 3
            // (value). Clearing first lets DeleteAllTableInfo call it again, and because name is
            // UNIQUE, Add never meets a duplicate key.
            AllOpInfo.Clear();
            _command.CommandText = "SELECT * FROM OPINFO";
            _reader = _command.ExecuteReader();
            while (_reader.Read())
            {
                AllOpInfo.Add(_reader.GetString(0), _reader.GetString(3));
            }
            _reader.Close();
        }

        void Start()
        {
            // Keeps this object, and with it the open connection and the cache, alive across scene
            // loads.
            DontDestroyOnLoad(gameObject);
        }

        private void Test()
        {
            if (DebugMode)
            {
                Debug.Log("--- Test Invoked ---");
            }

            LoomManager.Loom.QueueOnMainThread(() =>
            {
                GetAllPlayers();
            });
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string Escape(string text)
        {
            // A quote is doubled so the value stays inside its quoted SQL literal; for example,
            // O'Neil is written as 'O''Neil'.
            return text == null ? null : text.Replace("'", "''");
        }

        /// <summary>
        /// 修改其他信息
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="value">数据</param>
        public void SetValue(string name, string value)
        {
            if (AllOpInfo.ContainsKey(name))
            {
                AllOpInfo[name] = value;
            }
            else
            {
                // UPDATE only changes rows that already exist, so a name with no row gets one from
                // AddData, with no level or scene.
                AddData(name, 0, 0, value);
                return;
            }
            // Rewrites only the value column of the row with this name; its level and scene stay
            // as they were.
            ExecuteNonQuery("UPDATE OR REPLACE " +
                           SQL_TABLE_NAME +
                           " SET " + COL_VALUE + "='" + Escape(value) + "' WHERE " + COL_NAME + "='" + Escape(name) + "'");
        }

        /// <summary>
        /// 取出其他信息
        /// </summary>
        /// <param name="name">物品的名字</param>
        /// <returns></returns>
        public string GetValue(string name)
        {
            // Reads the in-memory cache only, never the database; a name with no entry returns the
            // string "-1".
            if (AllOpInfo.ContainsKey(name))
            {
                return AllOpInfo[name];
            }
            return "-1";
        }

        /// <summary>
        /// 保存其他信息
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="level">当前等级</param>
        /// <param name="value">数据</param>
        public void AddData(string name, int level, int scene, string value)
        {
            // REPLACE swaps in the whole row for a repeated name.
            _sqlString = "INSERT OR REPLACE INTO " +
                SQL_TABLE_NAME + " (" + COL_NAME + "," + COL_LEVEL + "," + COL_SCENE + "," + COL_VALUE + ")" +
                         " VALUES ('" + Escape(name) + "'," + level + "," + scene + ",'" + Escape(value) + "');";
            
            // The cache takes the new value for new and repeated names alike, matching the row
            // left after the write.
            if (AllOpInfo.ContainsKey(name))
            {
                AllOpInfo[name] = value;
            }
            else
            {
                AllOpInfo.Add(name, value);
            }
            if (DebugMode)
            {
                Debug.Log(_sqlString);
            }

            ExecuteNonQuery(_sqlString);
        }


        /// <summary>
        /// 查看背包物品数量
        /// </summary>
        /// <param name="nameKey">物品的名字</param>
        /// <returns></returns>
        public int GetItemCount(string nameKey)
        {
            _connection.Open();
            // Matches the name and the current level from GameManager.cur_level; column 2 of the
            // row is the count. When no row matches, the result is 0, the same as for an item that
            // is not held.
            _command.CommandText = "SELECT * FROM " +
                                   SQL_TABLE_NAME_INVENTORY +
                         " WHERE " + COL_NAME + "='" + Escape(nameKey) + "' AND " + "level='" + GameManager.cur_level + "'";
            _reader = _command.ExecuteReader();
            if (_reader.Read())
            {
                int times = _reader.GetInt32(2);
                _reader.Close();
                return times;
            }
            else
            {
                _reader.Close();
                print("meiyou");
                return 0;
            }
        }

        /// <summary>
        /// 背包中使用
        /// </summary>
        /// <param name="nameKey"></param>
        public bool UseItem(string nameKey)
        {
            // Takes one from the count for this name in the current level and reports whether none
            // is left. A count of 3 becomes 2 and false is returned. A count of 1 deletes the row
            // through DeleteInfo and returns true, and so does a name with no row.
            int t = 0;
            _connection.Open();
            _command.CommandText = "SELECT * FROM " +
                                   SQL_TABLE_NAME_INVENTORY +
                         " WHERE " + COL_NAME + "='" + Escape(nameKey) + "' AND " + "level='" + GameManager.cur_level + "'";
            _reader = _command.ExecuteReader();
            if (_reader.Read())
            {
                int times = _reader.GetInt32(2);
                // The write below runs on the shared command, so its reader is closed first.
                _reader.Close();
                if (times > 1)
                {
                    t = times - 1;
                    ExecuteNonQuery("UPDATE OR REPLACE " +
                           SQL_TABLE_NAME_INVENTORY +
                           " SET " + COL_USETIM + "='" + t + "' WHERE " + COL_NAME + "='" + Escape(nameKey) + "'" + " AND " + "level='" + GameManager.cur_level + "'");
                }
                else
                {
                    DeleteInfo(nameKey);
                }
            }
            else
            {
                if (DebugMode)
                {
                    Debug.Log("QueryInt - nothing to read...");
                }
            }

            _reader.Close();
            if (t == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void DeleteInfo(string nameKey)
        {
            // Removes the name in the current level only.
            IDbDataParameter level = _command.CreateParameter();
            // The level is bound as a parameter on the shared command and cleared after the
            // statement, so later statements on _command carry no leftover parameter.
            level.ParameterName = "@level";
            level.Value = GameManager.cur_level;
            _command.Parameters.Add(level);
            ExecuteNonQuery("DELETE FROM infos_inventory WHERE name='" + Escape(nameKey) + "' AND level=@level");
            _command.Parameters.Clear();
        }

        /// <summary>
        /// 保存背包物品
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="level">当前等级</param>
        /// <param name="times">数量</param>
        public void Add_inventoryItem(string name, int level, int times)
        {
            // REPLACE overwrites the count for a name in that level; other levels keep theirs.
            _sqlString = "INSERT OR REPLACE INTO " +
                SQL_TABLE_NAME_INVENTORY + " (" + COL_NAME + "," + COL_LEVEL + "," + COL_USETIM + ")" +
                         " VALUES ('" + Escape(name) + "'," + level + "," + times + ");";
            if (DebugMode)
            {
                Debug.Log(_sqlString);
            }

            ExecuteNonQuery(_sqlString);
        }



        public void DeleteInfo(string nameKey, string column)
        {
            // Deletes every OPINFO row whose level or scene equals nameKey, picked by column being
            // "level" or "scene"; any other column value deletes nothing.
            switch (column)
            {
                case COL_LEVEL:
                    ExecuteNonQuery("DELETE FROM " +
                                    SQL_TABLE_NAME +
                                    " WHERE " + COL_LEVEL + "='" + Escape(nameKey) + "'");
                    break;
                case COL_SCENE:
                    ExecuteNonQuery("DELETE FROM " +
                                    SQL_TABLE_NAME +
                                    " WHERE " + COL_SCENE + "='" + Escape(nameKey) + "'");
                    break;
            }

        }



        void OnDestroy()
        {
            SQLiteClose();
        }

        /// <summary>
        /// Creates the shared command, opens the connection and sets WAL journaling and synchronous
        /// ON, logging the values read back in DebugMode, before it checks sqlite_master for
        /// OPINFO.
        /// </summary>
        void SQLiteInit()
        {
            _command = _connection.CreateCommand();
            _connection.Open();

            _command.CommandText = "PRAGMA journal_mode = WAL;";
            _command.ExecuteNonQuery();
            _command.CommandText = "PRAGMA journal_mode";
            _reader = _command.ExecuteReader(); //收听数据
            if (DebugMode && _reader.Read())
            {
                Debug.Log("SQLiter - WAL value is: " + _reader.GetString(0));
            }
            _reader.Close();

            _command.CommandText = "PRAGMA synchronous = ON";
            _command.ExecuteNonQuery();
            _command.CommandText = "PRAGMA synchronous";
            _reader = _command.ExecuteReader();
            if (DebugMode && _reader.Read())
            {
                Debug.Log("SQLiter - synchronous value is: " + _reader.GetInt32(0));
            }
            _reader.Close();

            _command.CommandText = "SELECT name FROM sqlite_master WHERE name='OPINFO'";
            _reader = _command.ExecuteReader();
            // If sqlite_master has no row with this name, the table does not exist yet.
            if (!_reader.Read())
            {
                Debug.Log("SQLiter - Could not find SQLite table OPINFO");
                _createNewTavle = true; //os create new db
            }

            _reader.Close();

            if (_createNewTavle)
            {
                //use this to reset table during testing!
                Debug.Log("SQLiter - Creating new SQLite table OPINFO");
                _command.CommandText = "DROP TABLE IF EXISTS " + SQL_TABLE_NAME;
                _command.ExecuteNonQuery();

                // Because name is UNIQUE, INSERT OR REPLACE in AddData replaces rows by name, and
                // a cache reload never sees the same name twice.
                _sqlString = "CREATE TABLE IF NOT EXISTS " + SQL_TABLE_NAME + " ("
                             + COL_NAME + " TEXT UNIQUE, "
                             + COL_LEVEL + " INTEGER, "
                             + COL_SCENE + " INTEGER, "
                             + COL_VALUE + " TEXT)";

                _command.CommandText = _sqlString;
                _command.ExecuteNonQuery();
            }
            else
            {
                if (DebugMode)
                {
                    Debug.Log("SQLiter - SQLite table OPINFO was found");
                }
            }
        }

        void SQLiteInit_Inventory()
        {
            Debug.Log("SQLiter - Opening SQLite Connection");
            // Puts in a new command on the same connection; every later statement in the class
            // runs on this one.
            _command = _connection.CreateCommand();
            _connection.Open();

            _command.CommandText = "PRAGMA journal_mode = WAL;";
            _command.ExecuteNonQuery();
            _command.CommandText = "PRAGMA journal_mode";
            _reader = _command.ExecuteReader(); //收听数据
            if (DebugMode && _reader.Read())
            {
                Debug.Log("SQLiter - WAL value is: " + _reader.GetString(0));
            }
            _reader.Close();

            // synchronous is set for the whole connection, so it stays ON as OPINFO needs.
            _command.CommandText = "PRAGMA synchronous = ON";
            _command.ExecuteNonQuery();
            _command.CommandText = "PRAGMA synchronous";
            _reader = _command.ExecuteReader();
            if (DebugMode && _reader.Read())
            {
                Debug.Log("SQLiter - synchronous value is: " + _reader.GetInt32(0));
            }
            _reader.Close();

            _command.CommandText = "SELECT name FROM sqlite_master WHERE name='infos_inventory'";
            _reader = _command.ExecuteReader();
            if (!_reader.Read())
            {
                Debug.Log("SQLiter - Could not find SQLite table infos_inventory");
                _createNewTavle = true; //os create new db
            }

            _reader.Close();

            if (_createNewTavle)
            {
                //use this to reset table during testing!
                Debug.Log("SQLiter - Creating new SQLite table infos_inventory");
                _command.CommandText = "DROP TABLE IF EXISTS " + SQL_TABLE_NAME_INVENTORY;
                _command.ExecuteNonQuery();

                // The UNIQUE pair lets the name and level lookups in GetItemCount, UseItem and
                // DeleteInfo find at most one row.
                _sqlString = "CREATE TABLE IF NOT EXISTS " + SQL_TABLE_NAME_INVENTORY + " ("
                             + COL_NAME + " TEXT, "
                             + COL_LEVEL + " INTEGER, "
                             + COL_USETIM + " INTEGER, "
                             + "UNIQUE (" + COL_NAME + ", " + COL_LEVEL + "))";

                _command.CommandText = _sqlString;
                _command.ExecuteNonQuery();
            }
            else
            {
                if (DebugMode)
                {
                    Debug.Log("SQLiter - SQLite table infos_inventory was found");
                }
            }
        }

        /// <summary>
        /// 展示背包物品
        /// </summary>
        /// <returns></returns>
        public ArrayList GetAllInventory()
        {
            // Returns only the names, from column 0, of every inventory row in the current level;
            // counts have to be read with GetItemCount.
            ArrayList arr = new ArrayList();
            _connection.Open();
            _command.CommandText = "SELECT * FROM " +
                                   SQL_TABLE_NAME_INVENTORY +
                                   " WHERE " + "level='" + GameManager.cur_level + "'";
            _reader = _command.ExecuteReader();
            while (_reader.Read())
            {
                string str = _reader.GetString(0);
                arr.Add(str);
            }
            _reader.Close();
            return arr;
        }

        public void DeleteAllTableInfo(int level)
        {
            // Removes the level's rows from both tables, then reloads the cache so GetValue no
            // longer finds the removed OPINFO names.
            ExecuteNonQuery("DELETE FROM " +
                            SQL_TABLE_NAME +
                            " WHERE " + COL_LEVEL + "='" + level + "'");
            ExecuteNonQuery("DELETE FROM " +
                            SQL_TABLE_NAME_INVENTORY +
                            " WHERE " + COL_LEVEL + "='" + level + "'");
            initAllOpInfo();
        }

        public void DeleteAll()
        {
            // Empties both tables; clearing AllOpInfo directly keeps it in step with the now empty
            // OPINFO without a reload.
            ExecuteNonQuery("DELETE FROM " +
                            SQL_TABLE_NAME_INVENTORY);

            ExecuteNonQuery("DELETE FROM " +
                            SQL_TABLE_NAME);
            AllOpInfo.Clear();
        }

        public void GetAllPlayers()
        {
            // Formats each OPINFO row as name, level, scene and value on one line, reusing one
            // builder for every row; lines are logged only in DebugMode and nothing is returned.
            StringBuilder sbMsg = new StringBuilder();

            _connection.Open();
            _command.CommandText = "SELECT * FROM " +
                                   SQL_TABLE_NAME;

            _reader = _command.ExecuteReader();
            while (_reader.Read())
            {
                sbMsg.Length = 0; //clear
                sbMsg.Append(_reader.GetString(0)).Append(" ");
                sbMsg.Append(_reader.GetInt32(1)).Append(" ");
                sbMsg.Append(_reader.GetInt32(2)).Append(" ");
                sbMsg.Append(_reader.GetString(3)).Append(" ");
                sbMsg.AppendLine();
                if (DebugMode)
                {
                    Debug.Log(sbMsg.ToString());
                }
            }

            _reader.Close();
        }

        public void ExecuteNonQuery(string commandText)
        {
            // Every write runs on the shared _command and replaces its text; parameters already
            // bound on the command apply to this statement, which is how DeleteInfo passes @level.
            _connection.Open();
            _command.CommandText = commandText;
            _command.ExecuteNonQuery();
        }

        private void SQLiteClose()
        {
            // Closes in dependency order, reader then command then connection, and sets each field
            // to null so a second call skips them.
            if (_reader != null && !_reader.IsClosed) _reader.Close();
            _reader = null;

            if (_command != null) _command.Dispose();
            _command = null;

            if (_connection != null && _connection.State != ConnectionState.Closed) _connection.Close();
            _connection = null;
        }
    }
}
