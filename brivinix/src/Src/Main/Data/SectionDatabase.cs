/*
 * Opens a Section database and adds a SectionPoint table and the SectionSectionPoint join table,
 * which links section IDs to section point IDs. Each table is created by waiting on the async
 * call.
 */
using brivinix.Src.Main.Business;
using SQLiteNetExtensionsAsync.Extensions;
using SQLiteNetExtensions.Attributes;

namespace brivinix.Src.Main.Data
{
	public class SectionDatabase : GeneralDatabase<Section>
	{
		public SectionDatabase (string ID) {
			this.CreateDB (ID);
		}

		public void CreateDB(string ID) {
			base.CreateDB (ID);

			Database.CreateTableAsync<SectionSectionPoint> ().Wait ();
			Database.CreateTableAsync<SectionPoint> ().Wait ();
		}
	}

	public class SectionSectionPoint
	{
		[ForeignKey(typeof(Section))]
		public string SectionID { get; set; }
		[ForeignKey(typeof(SectionPoint))]
		public string SectionPointID { get; set; }
	}
}
