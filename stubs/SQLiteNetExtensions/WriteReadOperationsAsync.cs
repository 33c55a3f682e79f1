// Working replacement of SQLiteNetExtensions.Async (async many-to-many read/write/delete) on sqlite-net-pcl.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace SQLiteNetExtensionsAsync.Extensions
{
    public static class WriteReadOperationsAsync
    {
        public static Task<List<T>> GetAllWithChildrenAsync<T>(this SQLiteAsyncConnection conn, Expression<Func<T, bool>> filter = null, bool recursive = false) where T : new()
        {
            return Run(conn, c => c.GetAllWithChildren(filter, recursive));
        }

        public static Task<T> GetWithChildrenAsync<T>(this SQLiteAsyncConnection conn, object pk, bool recursive = false) where T : new()
        {
            return Run(conn, c => c.GetWithChildren<T>(pk, recursive));
        }

        public static Task InsertOrReplaceWithChildrenAsync(this SQLiteAsyncConnection conn, object element, bool recursive = false)
        {
            return conn.RunInTransactionAsync(c => c.InsertOrReplaceWithChildren(element, recursive));
        }

        public static Task DeleteAsync(this SQLiteAsyncConnection conn, object element, bool recursive)
        {
            return conn.RunInTransactionAsync(c => c.Delete(element, recursive));
        }

        // Runs the synchronous operation on sqlite-net's locked connection, in one transaction.
        private static async Task<TResult> Run<TResult>(SQLiteAsyncConnection conn, Func<SQLiteConnection, TResult> operation)
        {
            TResult result = default(TResult);
            await conn.RunInTransactionAsync(c => { result = operation(c); }).ConfigureAwait(false);
            return result;
        }
    }
}
