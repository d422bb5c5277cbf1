// Replacement of SQL Server CE (System.Data.SqlServerCe) on SQLite: the parameters of a command.
using System.Collections.Generic;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// The parameters of a <see cref="SqlCeCommand"/>, found by name.
    /// </summary>
    public class SqlCeParameterCollection
    {
        private readonly List<SqlCeParameter> list_ = new List<SqlCeParameter>();

        internal SqlCeParameterCollection()
        {
        }

        /// <summary>
        /// The parameter of that name (e.g. "@Title"), compared without regard to case.
        /// </summary>
        /// <exception cref="IndexOutOfRangeException">No parameter has that name.</exception>
        public SqlCeParameter this[string name]
        {
            get
            {
                foreach (SqlCeParameter p in list_)
                {
                    if (string.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return p;
                    }
                }
                throw new IndexOutOfRangeException("No parameter named " + name + ".");
            }
        }

        /// <summary>
        /// Adds a parameter and returns it.
        /// </summary>
        public SqlCeParameter Add(SqlCeParameter parameter)
        {
            list_.Add(parameter);
            return parameter;
        }

        /// <summary>
        /// Removes all parameters.
        /// </summary>
        public void Clear()
        {
            list_.Clear();
        }

        /// <summary>The parameters in the order they were added.</summary>
        internal IEnumerable<SqlCeParameter> Items
        {
            get { return list_; }
        }
    }
}
