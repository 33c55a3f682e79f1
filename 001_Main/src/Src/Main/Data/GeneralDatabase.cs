using SQLite;
using SQLiteNetExtensionsAsync.Extensions;
using System.Threading.Tasks;
using System.Collections.Generic;
using brivinix.Main.Business;

namespace brivinix.Src.Main.Data
{
    public class GeneralDatabase<T> where T : GeneralObject, new()
    {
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
            GeneralDatabase<T>.Database = new SQLiteAsyncConnection(ID);
            this.databasePath = ID;
            GeneralDatabase<T>.Database.CreateTableAsync<T>().Wait();
        }

        public Task<List<T>> GetItemsAsync()
        {
            return GeneralDatabase<T>.Database.GetAllWithChildrenAsync<T>(null, true);
        }

        public Task<T> GetItemAsync(string ID)
        {
            return GeneralDatabase<T>.Database.GetWithChildrenAsync<T>(ID, true);
        }

        public Task SaveItemAsync(T item)
        {
            return GeneralDatabase<T>.Database.InsertOrReplaceWithChildrenAsync(item, true);
        }

        public Task SaveItemAsyncWithChildren(T item)
        {
            return GeneralDatabase<T>.Database.InsertOrReplaceWithChildrenAsync(item, true);
        }

        public Task UpdateItemAsync(T item)
        {
            return GeneralDatabase<T>.Database.UpdateAsync(item);
        }

        public Task DeleteItemAsync(T item)
        {
            return GeneralDatabase<T>.Database.DeleteAsync(item, true);
        }
    }
}
