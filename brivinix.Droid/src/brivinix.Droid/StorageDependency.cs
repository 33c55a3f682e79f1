/*
 * Stores and locates files in the app's personal folder for shared code. Paths are built by
 * appending Type directly to ID, so Type needs its own dot: ID "42" with Type ".pdf" gives 42.pdf
 * in that folder. StoreFileByteArray and GetFilePath build the same path, so a stored file can be
 * found again.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using brivinix.Src.Main.Data;
using Java.IO;

[assembly: Xamarin.Forms.Dependency(typeof(brivinix.Droid.StorageDependency))]
namespace brivinix.Droid
{
    public class StorageDependency : IStorageDependency
    {
        public StorageDependency()
        {
        }



        /// <summary>
        /// Erzeugt aus einem Byte[] eine Datei abhängig vom Typ
        /// </summary>
        /// <param name="inputArray">Byte Array aus Datenbank</param>
        /// <param name="ID">ID der Datei</param>
        /// <param name="Type">Dateierweiterung</param>
        public async Task StoreFileByteArray(byte[] inputArray, string ID, string Type)
        {
            string personalPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string FileName = Path.Combine(personalPath, ID + Type);

            // A FileOutputStream opened without append replaces any existing file of that name;
            // the using block closes it after the write completes.
            using (var fileoutput = new FileOutputStream(FileName))
            {
                await fileoutput.WriteAsync(inputArray);
            }

        }

        public string GetFilePath(string ID, string Type)
        {
            string personalPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string FileName = Path.Combine(personalPath, ID + Type);
            return FileName;
        }

        public string GetDBFilePath(string ID)
        {
            string personalPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Database files use ID alone, with no extension appended.
            return Path.Combine(personalPath, ID);
        }

        public string GetBaseUrl()
        {
            // Base URL for content in the app package's assets folder.
            return "file:///android_asset/";
        }
    }
}
