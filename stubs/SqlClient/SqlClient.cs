// Stand-in for System.Data.SqlClient, the SQL Server provider (no SQL Server can be had here).
// Only the members this code calls, each handed on to MariaDB through MySqlConnector: the
// connection string passes through, a stored procedure is called by name, '@' parameters bind
// by name and output parameters come back in Value.
using System;
using MySqlConnector;

namespace System.Data.SqlClient
{
    /// <summary>
    /// These classes are internal here, while SqlClient's are public, so only this assembly can use
    /// them.
    /// </summary>
    internal class SqlConnection : IDisposable
    {
        internal readonly MySqlConnection Inner;

        public SqlConnection(string connectionString)
        {
            Inner = new MySqlConnection(connectionString);
        }

        public ConnectionState State
        {
            get { return Inner.State; }
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    internal class SqlCommand : IDisposable
    {
        internal readonly MySqlCommand Inner;

        public SqlCommand(string commandText, SqlConnection connection)
        {
            Inner = new MySqlCommand(commandText, connection.Inner);
        }

        public CommandType CommandType
        {
            get { return Inner.CommandType; }
            set { Inner.CommandType = value; }
        }

        public SqlParameterCollection Parameters
        {
            get { return new SqlParameterCollection(Inner.Parameters); }
        }

        public int ExecuteNonQuery()
        {
            return Inner.ExecuteNonQuery();
        }

        public SqlDataReader ExecuteReader()
        {
            return new SqlDataReader(Inner.ExecuteReader());
        }

        public SqlDataReader ExecuteReader(CommandBehavior behavior)
        {
            return new SqlDataReader(Inner.ExecuteReader(behavior));
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    internal class SqlParameterCollection
    {
        private readonly MySqlParameterCollection inner;

        internal SqlParameterCollection(MySqlParameterCollection inner)
        {
            this.inner = inner;
        }

        public SqlParameter this[string parameterName]
        {
            get { return new SqlParameter(inner[parameterName]); }
        }

        public SqlParameter Add(SqlParameter value)
        {
            inner.Add(value.Inner);
            return value;
        }

        public void Clear()
        {
            inner.Clear();
        }
    }

    internal class SqlParameter
    {
        internal readonly MySqlParameter Inner;

        internal SqlParameter(MySqlParameter inner)
        {
            Inner = inner;
        }

        public SqlParameter(string parameterName, object value)
            : this(new MySqlParameter(parameterName, value))
        {
        }

        /// <summary>
        /// The callers pass SqlDbType.Int alone, for output parameters.
        /// </summary>
        public SqlParameter(string parameterName, SqlDbType dbType)
            : this(new MySqlParameter(parameterName, MySqlDbType.Int32))
        {
        }

        public ParameterDirection Direction
        {
            get { return Inner.Direction; }
            set { Inner.Direction = value; }
        }

        /// <summary>
        /// Value can only be read here, while SqlClient's SqlParameter also lets it be set; input
        /// values go in through the constructor alone.
        /// </summary>
        public object Value
        {
            get { return Inner.Value; }
        }
    }

    internal class SqlDataReader : IDisposable
    {
        private readonly MySqlDataReader inner;

        internal SqlDataReader(MySqlDataReader inner)
        {
            this.inner = inner;
        }

        public object this[int i]
        {
            get { return inner[i]; }
        }

        public object this[string name]
        {
            get { return inner[name]; }
        }

        public bool Read()
        {
            return inner.Read();
        }

        public void Dispose()
        {
            inner.Dispose();
        }
    }

    internal class SqlDataAdapter : IDisposable
    {
        private readonly SqlCommand selectCommand;

        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection)
        {
            selectCommand = new SqlCommand(selectCommandText, selectConnection);
        }

        public SqlCommand SelectCommand
        {
            get { return selectCommand; }
        }

        public int Fill(DataTable dataTable)
        {
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(selectCommand.Inner))
            {
                return adapter.Fill(dataTable);
            }
        }

        public void Dispose()
        {
            selectCommand.Dispose();
        }
    }
}
