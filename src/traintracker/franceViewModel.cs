/*
 * Supplies a fixed table of paired place names for display. Constructing franceViewModel fills
 * CityPairs with CityPair rows, and a view bound to CityPairs reads City1 and City2 from each row.
 * Every instance builds its own new collection with the same rows in the listed order, and nothing
 * else in the class adds or removes rows.
 */
using System.Collections.ObjectModel;
using System;

namespace traintracker
{
    public class franceViewModel
    {
        /// <summary>
        /// ObservableCollection raises change notifications when rows are added, removed or moved,
        /// so a bound list follows those edits. Assigning a whole new collection through this
        /// setter raises nothing, because the class sends no property-change notice of its own.
        /// </summary>
        public ObservableCollection<CityPair> CityPairs { get; set; }

        public franceViewModel()
        {
            // Names are stored exactly as typed, including case and accents, so 'Besancon' and
            // 'Besançon' are different strings. A name that appears twice, such as 'Brest', gives
            // two separate rows. The spaces that line up the columns lie outside the quotes and
            // are not part of any name. Index 0 holds City1 'Aix-en-Provence' and City2
            // 'Issy-les-moulineaux'.
            CityPairs = new ObservableCollection<CityPair>
            {
                new CityPair("Aix-en-Provence", "Issy-les-moulineaux"),
                new CityPair("Amiens"         , "Ivry-sur-Seine"),
                new CityPair("Angers"         , "Le Havre"),
                new CityPair("Annecy"         , "Le Mans"),
                new CityPair("Antibes"        , "Lille"),
                new CityPair("Argenteuil"     , "Limoges"),
                new CityPair("Asnieres-sur-Seine"   , "Lyon"),
                new CityPair("Aubervilliers"  , "Lyon Part Dieu"),
                new CityPair("Aulnay-sous-Bois", "Lyon Saint-Exupery TGV"),
                new CityPair("Avignon"        , "Marseille"),
                new CityPair("Besancon"       , "Merignac Arlac"),
                new CityPair("Beziers"        , "Metz"),
                new CityPair("Bordeaux"       , "Mérignac"),
                new CityPair("Billancourt"    , "Montpellier"),
                new CityPair("Brest"          , "Montreuil"),
                new CityPair("Caen"           , "Mulhouse"),
                new CityPair("Calais"         , "Nancy"),
                new CityPair("Cannes"         , "Nanterre"),
                new CityPair("Champigny-sur-Yonne"       , "Nantes"),
                new CityPair("Cherbourg"      , "Nice"),
                new CityPair("Clermont-Ferrand", "Nîmes"),
                new CityPair("Besançon"         , "Orleans"),
                new CityPair("Brest"          , "Paris"),
                new CityPair("Beziers"        , "paris Austerlitz"),
                new CityPair("Bordeaux"       , "Paris-gare-de-lest"),
                new CityPair("Boulogne-Billancourt", "Paris-Gare-de-Lyon"),
                new CityPair("Caen"           , "Paris-gare-du-nord"),
                new CityPair("Calais"         , "Paris-Gare-Montparnasse"),
                new CityPair("Cannes"         , "Paris-Gare-St-Lazare"),
                new CityPair("Champigny-sur-Marne"     , "Pau Ville"),
                new CityPair("Cherbourg"      , "Perpignan"),
                new CityPair("Poitiers"        , "Reims"),
                new CityPair("Rennes"         , "Roubaix"),
                new CityPair("Rouen"          , "Rueil-malmaison-ratp"),
                new CityPair("Saint-Denis"         , "Saint-Denis"),
                new CityPair("Saint-etienne Bellevue"       , "Saint-maur"),
                new CityPair("Clermont-Ferrand"     , "Saint-Paul"),
                new CityPair("Colombes"  , "Saint-Pierre-d Albigny"),
                new CityPair("Courbevoie"        , "Strasbourg"),
                new CityPair("Creteil"        , "Toulon"),
                new CityPair("Dijon"          , "Toulouse"),
                new CityPair("Drancy"         , "Tourcoing"),
                new CityPair("Dunkerque"      , "Tours"),
                new CityPair("Fort-de-France"         , "Valence"),
                new CityPair("Grenoble"       , "Versailles"),
                new CityPair("La Rochelle"         , "Villeurbanne"),
            };
        }
        /// <summary>
        /// Because it is nested, its full name is franceViewModel.CityPair, which is a different
        /// type from germanViewModel.CityPair, so rows cannot be shared between the two
        /// collections. [Serializable] lets runtime serializers that honour the attribute store its
        /// two string properties.
        /// </summary>
        [Serializable]
        public class CityPair
        {
            public string City1 { get; set; }
            public string City2 { get; set; }

            /// <summary>
            /// Both arguments are kept unchanged, and null is stored as given because nothing here
            /// checks the values.
            /// </summary>
            public CityPair(string c1, string c2)
            {
                City1 = c1;
                City2 = c2;
            }
        }
    }
}
