/*
 * Wraps a sqlite-net async connection that stores one entity type T, using SQLite-Net-Extensions
 * calls that also load and save related child objects. CreateDB must run first, because it opens
 * the connection and creates T's table, and every other method uses that connection.
 */
using SQLite;
using SQLiteNetExtensionsAsync.Extensions;
using System.Threading.Tasks;
using System.Collections.Generic;
using brivinix.Main.Business;

namespace brivinix.Src.Main.Data
{
    public class GeneralDatabase<T> where T : GeneralObject, new()
    {
        /// <summary>
        /// Because this property is static in a generic class, all instances with the same T share
        /// one connection, and each CreateDB call replaces it for all of them.
        /// </summary>
        protected static SQLiteAsyncConnection Database
        {
            get;
            set;
        }

        protected string databasePath
        {
            get;
            set;
        }

        public GeneralDatabase()
        {
        }

        public void CreateDB(string ID)
        {
            Database = new SQLiteAsyncConnection(ID);
            this.databasePath = ID;
            // Blocks until the table exists, so that later calls can rely on it.
            Database.CreateTableAsync<T>().Wait();
        }

        public Task<List<T>> GetItemsAsync()
        {
            return Database.GetAllWithChildrenAsync<T>(null, true);
        }

        public Task<T> GetItemAsync(string ID)
        {
            return Database.GetWithChildrenAsync<T>(ID, true);
        }

        public Task SaveItemAsync(T item)
        {
            return Database.InsertOrReplaceWithChildrenAsync(item, true);
        }

        public Task SaveItemAsyncWithChildren(T item)
        {
            return Database.InsertOrReplaceWithChildrenAsync(item, true);
        }

        public Task UpdateItemAsync(T item)
        {
            // Uses a plain sqlite-net update, so only this row is written and its children are
            // not.
            return Database.UpdateAsync(item);
        }

        public Task DeleteItemAsync(T item)
        {
            return Database.DeleteAsync(item, true);
        }
    }
}
