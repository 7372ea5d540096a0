/*
 * STAND-IN for Microsoft SQL Server and its client library System.Data.SqlClient, which these
 * machines lack. It holds only the classes and members that the project's code calls and hands the
 * work on to SQLite through Mono's Mono.Data.Sqlite.
 *
 * One database is one SQLite file. The connection string's Data Source names the folder on this
 * machine that holds the databases, Initial Catalog names the database (the file <name>.mdf in that
 * folder) and master is the folder itself. CREATE DATABASE creates the file; with an
 * ON (NAME=..., FILENAME=...) clause the file lies where FILENAME says and <name>.location in the
 * folder holds that path, so the catalog name still finds it. Foreign keys are enforced, as SQL
 * Server does. The T-SQL that the project sends is translated for SQLite by Translate, and engine
 * errors surface as SqlException.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlTypes;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlException : DbException
    {
        internal SqlException(string message, Exception inner = null) : base(message, inner) { }
    }

    public sealed class SqlConnectionStringBuilder : DbConnectionStringBuilder
    {
        // SQL Server's synonyms are kept under the keywords that it writes back.
        static readonly string[,] synonyms = { { "Server", "Data Source" }, { "Address", "Data Source" },
            { "Network Address", "Data Source" }, { "Database", "Initial Catalog" } };

        public SqlConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
            object v;
            for (int i = 0; i < synonyms.GetLength(0); i++)
                if (TryGetValue(synonyms[i, 0], out v))
                {
                    Remove(synonyms[i, 0]);
                    this[synonyms[i, 1]] = v;
                }
        }

        public string DataSource { get { return get("Data Source"); } }
        public string InitialCatalog { get { return get("Initial Catalog"); } set { this["Initial Catalog"] = value; } }

        string get(string key)
        {
            object v;
            return TryGetValue(key, out v) ? v.ToString() : "";
        }
    }

    public sealed class SqlConnection : IDisposable
    {
        internal SqliteConnection Inner;
        readonly string folder, catalog;

        static SqlConnection()
        {
            SqliteFunction.RegisterFunction(typeof(LeftFunction));
            SqliteFunction.RegisterFunction(typeof(RightFunction));
        }

        public SqlConnection(string connectionString)
        {
            var b = new SqlConnectionStringBuilder(connectionString);
            folder = b.DataSource;
            catalog = b.InitialCatalog;
        }

        /// <summary>
        /// An empty catalog or master opens a fresh in-memory SQLite database that is lost on
        /// Dispose, whereas SqlClient would connect to the server's master database.
        /// </summary>
        public void Open()
        {
            string file = ":memory:";
            if (catalog != "" && !catalog.Equals("master", StringComparison.OrdinalIgnoreCase))
            {
                file = dataFile(catalog);
                if (!File.Exists(file))
                    throw new SqlException("Cannot open database \"" + catalog + "\" requested by the login. The login failed.");
            }
            Inner = new SqliteConnection("Data Source=" + file + ";Version=3");
            Inner.Open();
            using (var c = new SqliteCommand("PRAGMA foreign_keys = ON", Inner))
                c.ExecuteNonQuery();
        }

        public SqlTransaction BeginTransaction()
        {
            return new SqlTransaction(Inner.BeginTransaction());
        }

        public void Dispose()
        {
            if (Inner != null)
                Inner.Dispose();
            Inner = null;
        }

        string dataFile(string name)
        {
            string location = Path.Combine(folder, name + ".location");
            return File.Exists(location) ? File.ReadAllText(location) : Path.Combine(folder, name + ".mdf");
        }

        internal void CreateDatabase(string name, string fileName)
        {
            string location = Path.Combine(folder, name + ".location"), mdf = Path.Combine(folder, name + ".mdf");
            if (File.Exists(location) || File.Exists(mdf))
                throw new SqlException("Database '" + name + "' already exists. Choose a different database name.");
            string file = string.IsNullOrEmpty(fileName) ? mdf : Path.GetFullPath(fileName);
            if (File.Exists(file))
                throw new SqlException("Cannot create file '" + file + "' because it already exists.");
            try
            {
                File.WriteAllBytes(file, new byte[0]); // an empty file is an empty SQLite database
                if (file != mdf)
                    File.WriteAllText(location, file);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new SqlException("CREATE DATABASE failed: " + e.Message, e);
            }
        }
    }

    public sealed class SqlTransaction : IDisposable
    {
        readonly SqliteTransaction inner;

        internal SqlTransaction(SqliteTransaction t) { inner = t; }

        public void Commit() { SqlCommand.Run(() => { inner.Commit(); return 0; }); }
        public void Rollback() { SqlCommand.Run(() => { inner.Rollback(); return 0; }); }
        public void Dispose() { inner.Dispose(); }
    }

    public sealed class SqlParameter
    {
        public SqlParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public SqlParameter(string parameterName, SqlDbType dbType)
        {
            ParameterName = parameterName;
            SqlDbType = dbType;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }
        public SqlDbType SqlDbType { get; set; }
        public bool IsNullable { get; set; }
    }

    public sealed class SqlParameterCollection : IEnumerable<SqlParameter>
    {
        readonly List<SqlParameter> list = new List<SqlParameter>();

        public SqlParameter Add(SqlParameter value)
        {
            list.Add(value);
            return value;
        }

        public SqlParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqlParameter(parameterName, value));
        }

        public void AddRange(SqlParameter[] values) { list.AddRange(values); }

        public IEnumerator<SqlParameter> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    public sealed class SqlCommand : IDisposable
    {
        static readonly Regex createDatabase = new Regex(@"^\s*CREATE\s+DATABASE\s+\[((?:[^\]]|\]\])*)\]" +
            @"(?:\s+ON\s*\(\s*NAME\s*=\s*'(?:[^']|'')*'\s*,\s*FILENAME\s*=\s*'((?:[^']|'')*)'\s*\))?", RegexOptions.IgnoreCase);
        static readonly Regex literal = new Regex("'(?:[^']|'')*'");
        // T-SQL that the project sends, and what SQLite takes in its place; applied outside string literals.
        static readonly string[][] rules = {
            new[] { @"\[dbo\]\.", "" },
            new[] { @",?\s*CONSTRAINT\s+\[\w+\]\s+PRIMARY\s+KEY\s+CLUSTERED\s*\([^)]*\)(\s*WITH\s*\([^)]*\))?", "" },
            new[] { @"\[int\]\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)", "INTEGER PRIMARY KEY AUTOINCREMENT" },
            new[] { @"\s+ON\s+\[PRIMARY\]", "" },
            new[] { @"\[(int|smallint|varchar|char|datetime|money|decimal|bit)\]", "$1" },
            new[] { @"FOREIGN\s+KEY\s+REFERENCES", "REFERENCES" },
            new[] { @"\bgetdate\(\)", "datetime('now','localtime')" },
            new[] { @"\bSCOPE_IDENTITY\(\)", "last_insert_rowid()" },
            new[] { @"\blen\(", "length(" },
            new[] { @"\b(left|right)\s*\(", "tsql_$1(" },
            new[] { @"\bConvert\(\s*varchar\s*,\s*([\w.]+)\s*,\s*101\s*\)", "strftime('%m/%d/%Y', $1)" },
        };

        readonly string text;
        readonly SqlConnection con;

        public SqlCommand(string cmdText, SqlConnection connection)
        {
            text = cmdText;
            con = connection;
        }

        // SQLite's transaction spans its connection, so the command joins it without being handed it.
        public SqlCommand(string cmdText, SqlConnection connection, SqlTransaction transaction) : this(cmdText, connection) { }

        public SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

        public int ExecuteNonQuery()
        {
            Match m = createDatabase.Match(text);
            if (!m.Success)
                return execute(c => c.ExecuteNonQuery());
            // The ON clause's logical NAME is matched but then dropped, and no log file is
            // created. SQL Server would use that name for the data file.
            con.CreateDatabase(m.Groups[1].Value.Replace("]]", "]"), m.Groups[2].Value.Replace("''", "'"));
            return -1;
        }

        public object ExecuteScalar() { return execute(c => c.ExecuteScalar()); }

        public SqlDataReader ExecuteReader()
        {
            SqliteCommand c = prepare();
            return Run(() => new SqlDataReader(c, c.ExecuteReader()));
        }

        /// <summary>
        /// Does nothing in this stub, because each execution creates and disposes its own SQLite
        /// command. SqlClient's Dispose releases the command's resources.
        /// </summary>
        public void Dispose() { }

        internal int Fill(DataSet dataSet, string srcTable)
        {
            // SqlDataAdapter.Fill opens a closed connection and closes it again afterward. Here
            // the connection is opened and left open.
            if (con.Inner == null)
                con.Open();
            return execute(c => new SqliteDataAdapter(c).Fill(dataSet, srcTable));
        }

        internal static T Run<T>(Func<T> f)
        {
            try { return f(); }
            catch (SqliteException e) { throw new SqlException(e.Message, e); }
        }

        T execute<T>(Func<SqliteCommand, T> f)
        {
            using (SqliteCommand c = prepare())
                return Run(() => f(c));
        }

        SqliteCommand prepare()
        {
            var c = new SqliteCommand(Translate(text), con.Inner);
            // Only each parameter's name and value reach SQLite. SqlDbType and IsNullable are
            // ignored, whereas SqlClient types the parameter by its SqlDbType.
            foreach (SqlParameter p in Parameters)
            {
                object v = p.Value ?? DBNull.Value;
                c.Parameters.AddWithValue(p.ParameterName, v is char ? v.ToString() : v);
            }
            return c;
        }

        internal static string Translate(string sql)
        {
            var sb = new StringBuilder();
            int at = 0;
            foreach (Match m in literal.Matches(sql))
            {
                sb.Append(translateCode(sql.Substring(at, m.Index - at), at > 0, true)).Append(m.Value);
                at = m.Index + m.Length;
            }
            return sb.Append(translateCode(sql.Substring(at), at > 0, false)).ToString();
        }

        // A '+' beside a string literal joins strings, which SQLite writes '||'.
        static string translateCode(string code, bool afterLiteral, bool beforeLiteral)
        {
            foreach (string[] r in rules)
                code = Regex.Replace(code, r[0], r[1], RegexOptions.IgnoreCase);
            if (afterLiteral)
                code = Regex.Replace(code, @"^\s*\+", " ||");
            if (beforeLiteral)
                code = Regex.Replace(code, @"\+\s*$", "|| ");
            return code;
        }
    }

    /// <summary>
    /// Reads rows with the CLR types that SQL Server gives for each declared column type.
    /// </summary>
    public sealed class SqlDataReader : IDisposable
    {
        readonly SqliteCommand cmd;
        readonly SqliteDataReader rd;

        internal SqlDataReader(SqliteCommand c, SqliteDataReader r)
        {
            cmd = c;
            rd = r;
        }

        public bool HasRows { get { return rd.HasRows; } }
        public bool Read() { return SqlCommand.Run(() => rd.Read()); }
        public object this[string name] { get { return this[GetOrdinal(name)]; } }

        public object this[int i]
        {
            get
            {
                object v = rd.GetValue(i);
                if (v is DBNull)
                    return v;
                string type = (rd.GetDataTypeName(i) ?? "").ToLowerInvariant().Split('(')[0].Trim();
                switch (type)
                {
                    case "int": case "integer": case "smallint": return Convert.ToInt32(v);
                    case "money": case "decimal": return Convert.ToDecimal(v);
                    case "datetime": return v is DateTime ? v : DateTime.Parse(v.ToString());
                    case "bit": return Convert.ToBoolean(v);
                    case "char": case "varchar": return v.ToString();
                    default: return v;
                }
            }
        }

        public int GetOrdinal(string name)
        {
            for (int i = 0; i < rd.FieldCount; i++)
                if (string.Equals(rd.GetName(i), name, StringComparison.OrdinalIgnoreCase))
                    return i;
            throw new IndexOutOfRangeException(name);
        }

        public bool IsDBNull(int i) { return rd.IsDBNull(i); }
        public int GetInt32(int i) { return (int)this[i]; }
        public string GetString(int i) { return (string)this[i]; }
        public decimal GetDecimal(int i) { return (decimal)this[i]; }
        public DateTime GetDateTime(int i) { return (DateTime)this[i]; }
        public SqlMoney GetSqlMoney(int i) { return new SqlMoney(GetDecimal(i)); }

        public void Dispose()
        {
            rd.Dispose();
            cmd.Dispose();
        }
    }

    public sealed class SqlDataAdapter
    {
        readonly SqlCommand cmd;

        public SqlDataAdapter(SqlCommand selectCommand) { cmd = selectCommand; }

        public int Fill(DataSet dataSet, string srcTable) { return cmd.Fill(dataSet, srcTable); }
    }

    // SQL Server's left and right; SQLite reads those names as the keywords of LEFT and RIGHT JOIN.
    [SqliteFunction(Name = "tsql_left", Arguments = 2, FuncType = FunctionType.Scalar)]
    sealed class LeftFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            string s = args[0] as string;
            return s == null ? null : s.Substring(0, Math.Min(s.Length, Convert.ToInt32(args[1])));
        }
    }

    [SqliteFunction(Name = "tsql_right", Arguments = 2, FuncType = FunctionType.Scalar)]
    sealed class RightFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            string s = args[0] as string;
            return s == null ? null : s.Substring(Math.Max(0, s.Length - Convert.ToInt32(args[1])));
        }
    }
}
