// Working replacement of SQLiteNetExtensions (synchronous many-to-many read/write/delete) on sqlite-net-pcl.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    /// <summary>
    /// Only [ManyToMany] properties are read, written and deleted here, unlike the real library,
    /// which also handles one-to-one, one-to-many, many-to-one and text-blob relationships.
    /// </summary>
    public static class WriteReadOperations
    {
        public static T GetWithChildren<T>(this SQLiteConnection conn, object pk, bool recursive = false) where T : new()
        {
            T element = conn.Get<T>(pk);
            LoadChildren(conn, element, recursive, new Dictionary<(Type, object), object>());
            return element;
        }

        public static List<T> GetAllWithChildren<T>(this SQLiteConnection conn, Expression<Func<T, bool>> filter = null, bool recursive = false) where T : new()
        {
            TableQuery<T> query = conn.Table<T>();
            List<T> elements = filter == null ? query.ToList() : query.Where(filter).ToList();
            var loaded = new Dictionary<(Type, object), object>();
            foreach (T element in elements)
            {
                LoadChildren(conn, element, recursive, loaded);
            }
            return elements;
        }

        public static void InsertOrReplaceWithChildren(this SQLiteConnection conn, object element, bool recursive = false)
        {
            Save(conn, element, recursive, new HashSet<(Type, object)>());
        }

        public static void Delete(this SQLiteConnection conn, object element, bool recursive)
        {
            Remove(conn, element, recursive, new HashSet<(Type, object)>());
        }

        private static void LoadChildren(SQLiteConnection conn, object element, bool recursive, Dictionary<(Type, object), object> loaded)
        {
            if (element == null)
            {
                return;
            }
            object key = KeyOf(conn, element);
            loaded[(element.GetType(), key)] = element;
            foreach (Relationship rel in Relationship.Of(conn, element.GetType()))
            {
                var children = new List<object>();
                foreach (object childKey in rel.ReadChildKeys(conn, key))
                {
                    object child;
                    if (!loaded.TryGetValue((rel.ChildType, childKey), out child))
                    {
                        child = conn.Find(childKey, rel.ChildMapping);
                        if (child == null)
                        {
                            continue;
                        }
                        if (recursive && rel.Cascades(CascadeOperation.CascadeRead))
                        {
                            LoadChildren(conn, child, recursive, loaded);
                        }
                        else
                        {
                            loaded[(rel.ChildType, childKey)] = child;
                        }
                    }
                    children.Add(child);
                }
                rel.Property.SetValue(element, rel.MakeCollection(children));
            }
        }

        private static void Save(SQLiteConnection conn, object element, bool recursive, HashSet<(Type, object)> saved)
        {
            if (element == null)
            {
                return;
            }
            object key = KeyOf(conn, element);
            if (!saved.Add((element.GetType(), key)))
            {
                return;
            }
            conn.InsertOrReplace(element);

            // Several relationships may share one intermediate table: clear the parent's rows once, then
            // write the rows of every relationship without duplicates.
            var cleared = new HashSet<string>();
            var written = new HashSet<(string, object)>();
            foreach (Relationship rel in Relationship.Of(conn, element.GetType()))
            {
                List<object> children = rel.ChildrenOf(element);
                if (recursive && rel.Cascades(CascadeOperation.CascadeInsert))
                {
                    foreach (object child in children)
                    {
                        Save(conn, child, recursive, saved);
                    }
                }
                if (cleared.Add(rel.ParentSlot))
                {
                    rel.DeleteRows(conn, key);
                }
                foreach (object child in children)
                {
                    object childKey = KeyOf(conn, child);
                    if (written.Add((rel.ParentSlot + "|" + rel.ChildColumn.Name, childKey)))
                    {
                        rel.InsertRow(conn, key, childKey);
                    }
                }
            }
        }

        private static void Remove(SQLiteConnection conn, object element, bool recursive, HashSet<(Type, object)> removed)
        {
            if (element == null)
            {
                return;
            }
            object key = KeyOf(conn, element);
            if (!removed.Add((element.GetType(), key)))
            {
                return;
            }
            foreach (Relationship rel in Relationship.Of(conn, element.GetType()))
            {
                if (recursive && rel.Cascades(CascadeOperation.CascadeDelete))
                {
                    foreach (object childKey in rel.ReadChildKeys(conn, key))
                    {
                        Remove(conn, conn.Find(childKey, rel.ChildMapping), recursive, removed);
                    }
                }
                rel.DeleteRows(conn, key);
            }
            conn.Delete(element);
        }

        private static object KeyOf(SQLiteConnection conn, object element)
        {
            TableMapping mapping = conn.GetMapping(element.GetType());
            if (mapping.PK == null)
            {
                throw new InvalidOperationException("Type " + mapping.MappedType.Name + " has no [PrimaryKey].");
            }
            return mapping.PK.GetValue(element);
        }

        // One [ManyToMany] property of a parent type, resolved against sqlite-net's mappings.
        private class Relationship
        {
            public PropertyInfo Property;
            public ManyToManyAttribute Attribute;
            public Type ChildType;
            public TableMapping ChildMapping;
            public TableMapping Intermediate;
            public TableMapping.Column ParentColumn;
            public TableMapping.Column ChildColumn;

            public string ParentSlot
            {
                get { return Intermediate.TableName + "|" + ParentColumn.Name; }
            }

            public static List<Relationship> Of(SQLiteConnection conn, Type type)
            {
                var result = new List<Relationship>();
                var names = new HashSet<string>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        ManyToManyAttribute attr = p.GetCustomAttribute<ManyToManyAttribute>(true);
                        if (names.Add(p.Name) && attr != null)
                        {
                            result.Add(Create(conn, type, p, attr));
                        }
                    }
                }
                return result;
            }

            private static Relationship Create(SQLiteConnection conn, Type parentType, PropertyInfo p, ManyToManyAttribute attr)
            {
                var rel = new Relationship { Property = p, Attribute = attr };
                // Only a generic collection such as List<T> works for a [ManyToMany] property
                // here, unlike the real library, which also takes arrays.
                rel.ChildType = p.PropertyType.GetGenericArguments().FirstOrDefault();
                if (rel.ChildType == null)
                {
                    throw new NotSupportedException("[ManyToMany] property " + p.Name + " must be a List<T>.");
                }
                rel.ChildMapping = conn.GetMapping(rel.ChildType);
                rel.Intermediate = conn.GetMapping(attr.IntermediateType);
                foreach (TableMapping.Column column in rel.Intermediate.Columns)
                {
                    ForeignKeyAttribute fk = column.PropertyInfo?.GetCustomAttribute<ForeignKeyAttribute>(true);
                    if (fk == null)
                    {
                        continue;
                    }
                    if (rel.ParentColumn == null && fk.ForeignType.IsAssignableFrom(parentType))
                    {
                        rel.ParentColumn = column;
                    }
                    else if (rel.ChildColumn == null && fk.ForeignType.IsAssignableFrom(rel.ChildType))
                    {
                        rel.ChildColumn = column;
                    }
                }
                if (rel.ParentColumn == null || rel.ChildColumn == null)
                {
                    throw new InvalidOperationException("Intermediate type " + attr.IntermediateType.Name + " needs [ForeignKey] properties for "
                        + parentType.Name + " and " + rel.ChildType.Name + ".");
                }
                return rel;
            }

            public bool Cascades(CascadeOperation operation)
            {
                return (Attribute.CascadeOperations & operation) == operation;
            }

            public List<object> ChildrenOf(object element)
            {
                var items = Property.GetValue(element) as IEnumerable;
                return items == null ? new List<object>() : items.Cast<object>().Where(c => c != null).ToList();
            }

            public object MakeCollection(List<object> children)
            {
                var list = (IList)Activator.CreateInstance(Property.PropertyType);
                foreach (object child in children)
                {
                    list.Add(child);
                }
                return list;
            }

            public List<object> ReadChildKeys(SQLiteConnection conn, object parentKey)
            {
                string sql = "select * from \"" + Intermediate.TableName + "\" where \"" + ParentColumn.Name + "\" = ? order by rowid";
                return conn.Query(Intermediate, sql, parentKey).Select(row => ChildColumn.GetValue(row)).ToList();
            }

            public void DeleteRows(SQLiteConnection conn, object parentKey)
            {
                conn.Execute("delete from \"" + Intermediate.TableName + "\" where \"" + ParentColumn.Name + "\" = ?", parentKey);
            }

            public void InsertRow(SQLiteConnection conn, object parentKey, object childKey)
            {
                conn.Execute("insert into \"" + Intermediate.TableName + "\" (\"" + ParentColumn.Name + "\", \"" + ChildColumn.Name + "\") values (?, ?)",
                    parentKey, childKey);
            }
        }
    }
}
