using System;

namespace Sql2Cs
{
    /// <summary>
    /// Mutable holder around a single value; Id fixes the type to a 64-bit integer.
    /// </summary>
    public class Variant<T>
    {
        public Variant(T val)
        {
            m_val = val;
        }
        public T Value { get { return m_val; } set { m_val = value; } }
        /// <summary>True when the column holds SQL NULL; Value is then meaningless.</summary>
        public bool IsNull { get; set; }

        private T m_val;
    }

    public class Id : Variant<Int64>
    {
        public Id(Int64 val) : base(val) { }
    }
}
