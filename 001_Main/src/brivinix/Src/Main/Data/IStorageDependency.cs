using System;

namespace brivinix.Src.Main.Data
{
    public interface IStorageDependency
    {

        String GetFilePath(String ID, String Type);
		void StoreFileByteArray(byte[] inputArray, String ID, String Type);
        String GetDBFilePath(String ID);
        String GetBaseUrl();
    }
}
