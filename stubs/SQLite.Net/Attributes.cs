// Stands in for the mapping attributes of SQLite.Net-PCL (SQLite.Net.Attributes), which no
// package registry serves. SQLiteConnection in this folder reads them.
using System;

namespace SQLite.Net.Attributes
{
    /// <summary>
    /// The table a class is stored in; without it the class name is used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public string Name { get; set; }

        public TableAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// The column a property is stored in; without it the property name is used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public string Name { get; set; }

        public ColumnAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// Puts the column in the index Name, at position Order; properties naming the same index
    /// make one composite index. A unique index is the row's key for replace and delete.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class IndexedAttribute : Attribute
    {
        public string Name { get; set; }
        public int Order { get; set; }
        public bool Unique { get; set; }
    }
}
