// Replacement of SQL Server CE (System.Data.SqlServerCe) on SQLite: a named parameter (@Name) of a
// command, with the SQL Server type its value is converted to.
using System.Globalization;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A parameter of a <see cref="SqlCeCommand"/>.
    /// </summary>
    public class SqlCeParameter
    {
        /// <summary>
        /// Creates a parameter.
        /// </summary>
        /// <param name="name">Name as written in the SQL text, e.g. "@Title".</param>
        /// <param name="type">Int, Float, Bit or NVarChar.</param>
        public SqlCeParameter(string name, SqlDbType type)
            : this(name, type, 0)
        {
        }

        /// <summary>
        /// Creates a parameter with a size (characters for NVarChar; SQLite does not limit the length, so it is not kept).
        /// </summary>
        public SqlCeParameter(string name, SqlDbType type, int size)
        {
            ParameterName = name;
            SqlDbType = type;
        }

        /// <summary>Name as written in the SQL text, e.g. "@Title".</summary>
        public string ParameterName { get; private set; }

        /// <summary>SQL Server type of the value.</summary>
        public SqlDbType SqlDbType { get; private set; }

        /// <summary>The value; null and DBNull.Value both stand for NULL.</summary>
        public object Value { get; set; }

        /// <summary>Whether NULL may be given (kept only; SQLite checks NOT NULL itself).</summary>
        public bool IsNullable { get; set; }

        /// <summary>
        /// The value as SQLite gets it: Int as Int32, Float as Double, Bit as 1 or 0,
        /// NVarChar as String, null as DBNull.
        /// </summary>
        internal object SqliteValue
        {
            get
            {
                if (Value == null || Value == DBNull.Value)
                {
                    return DBNull.Value;
                }
                switch (SqlDbType)
                {
                    case SqlDbType.Int:
                        return Convert.ToInt32(Value, CultureInfo.InvariantCulture);
                    case SqlDbType.Float:
                        return Convert.ToDouble(Value, CultureInfo.InvariantCulture);
                    case SqlDbType.Bit:
                        return Convert.ToBoolean(Value, CultureInfo.InvariantCulture) ? 1 : 0;
                    case SqlDbType.NVarChar:
                        return Convert.ToString(Value, CultureInfo.InvariantCulture);
                    default:
                        return Value;
                }
            }
        }
    }
}
