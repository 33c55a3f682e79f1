/*
 * German interface texts kept as public static fields, so any screen can read them by name.
 * Because they are fields rather than constants, they can be reassigned at runtime.
 */
namespace brivinix.Main.Presentation.UIElements
{
    public class Strings
    {
        /// <summary>
        /// Names for the point-of-interest categories, matching the business subclasses, and for
        /// the service, sight, map, imprint, ferry and news screens; ferries have both a singular
        /// and a plural form.
        /// </summary>
        public static string Accommodation = "Unterkünfte";
        public static string Catering = "Gastronomie";
        public static string Nature = "Natur";
        public static string Culture = "Kultur";
        public static string Gusto = "Lebensart";
        public static string Event = "Veranstaltungen";
        public static string Service = "Radservice";
        public static string Sight = "Sehenswürdigkeiten";
        public static string Map = "Karte";
        public static string Imprint = "Impressum";
        public static string Ferries = "Fähre";
        public static string Ferries_Plural = "Fähren";
        public static string News = "Neuigkeiten und Baustellen";

        /// <summary>
        /// Filter screen labels. DistanceFilterMax reads as 100 km or more, which matches
        /// DistanceManager.MaxFilterDistance of 100000 meters.
        /// </summary>
        public static string MainCategory = "Kategorie";
        public static string Section = "Streckenabschnitt";
        public static string SubCategory = "Unterkategorie";
        public static string All = "Alle";
        public static string Apply = "Anwenden";
        public static string DistanceFilterMax = "≥100 km";
        public static string Filter = "Filtern";

        /// <summary>
        /// Captions for three sort orders: by date, by distance and alphabetical.
        /// </summary>
        public static string POIDateSorting = "nach Datum";
        public static string POIDistanceSorting = "nach Entfernung";
        public static string POIAlphabeticalSorting = "alphabetisch";


        /// <summary>
        /// SectionToArrow has a space on each side, so it can be placed between two section names
        /// as it is.
        /// </summary>
        public static string SectionToArrow = " › ";
        public static string Yes = "ja";
        public static string No = "nein";
        public static string Ok = "Ok";
        public static string Cancel = "abbrechen";
        public static string NoEntries = "Leider sind keine Einträge in dieser Kategorie.";
        public static string ShowMore = "mehr Anzeigen";
        public static string SectionShort = "Abschnitt";
        public static string NoPageAndInternetAvailable = "Die Seite kann momentan nicht geladen werden, bitte versuchen Sie es später erneut.";

        /// <summary>
        /// Texts for the alert that lists times when a section may have restrictions or
        /// construction work.
        /// </summary>
        public static string CurrentAlert = "Aktuelle Hinweise";
        public static string NewsSelectionAlertViewDescription = "Zu folgenden Zeiten kann es zu Einschränkungen oder Baustellen auf dem Abschnitt kommen.";
        public static string DateFrom = "Ab dem";
        public static string DateOn = "Am";
    }
}
