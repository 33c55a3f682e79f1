// Working replacement of SQLiteNetExtensions (relationship attributes) on sqlite-net-pcl.
using System;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    [Flags]
    public enum CascadeOperation
    {
        None = 0,
        CascadeRead = 1,
        CascadeInsert = 2,
        CascadeDelete = 4,
        All = CascadeRead | CascadeInsert | CascadeDelete
    }

    // Derives from IgnoreAttribute so that sqlite-net makes no column for the relationship property.
    [AttributeUsage(AttributeTargets.Property)]
    public class ManyToManyAttribute : IgnoreAttribute
    {
        public ManyToManyAttribute(Type intermediateType)
        {
            IntermediateType = intermediateType;
        }

        public Type IntermediateType { get; private set; }

        public CascadeOperation CascadeOperations { get; set; }
    }

    // Marks a column of an intermediate table as holding the primary key of ForeignType (indexed).
    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : IndexedAttribute
    {
        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }

        public Type ForeignType { get; private set; }
    }
}
