/*
 * Platform storage service giving file paths by ID and type, byte storage, a database path and the
 * base URL for local pages.
 */
using System;
using System.Threading.Tasks;

namespace brivinix.Src.Main.Data
{
    public interface IStorageDependency
    {

        String GetFilePath(String ID, String Type);
		Task StoreFileByteArray(byte[] inputArray, String ID, String Type);
        String GetDBFilePath(String ID);
        String GetBaseUrl();
    }
}
