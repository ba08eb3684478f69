/*
 * Holds the list of station-name pairs offered to the user, in an ObservableCollection that the
 * constructor fills.
 */
using System;
using System.Collections.ObjectModel;


namespace traintracker
{
    class swissViewModel
    {
        /// <summary>
        /// The setter is public, but the class implements no property-change interface. Assigning a
        /// new collection therefore raises no notification; only adding to or removing from the
        /// existing collection raises change events.
        /// </summary>
        public ObservableCollection<CityPair> CityPairs { get; set; }
        public swissViewModel() //Constructor
        {
            //Hardcoded list of available city pairs
            CityPairs = new ObservableCollection<CityPair>
            {
                new CityPair("Baden", "Neuchâtel"),
                new CityPair("Basel SBB", "Bellinzona"),
                new CityPair("Bellinzona", "Rapperswil"),
                new CityPair("Bern", "Generoso Vetta"),
                new CityPair("Biel/Bienne", "Schaffhausen"),
                new CityPair("Brig", "Solothurn"),
                new CityPair("Brugg", "St. Gallen"),
                new CityPair("Bülach", "Stettbach"),
                new CityPair("Burghalden", "Thalwil"),
                new CityPair("Chur", "Thun"),
                new CityPair("Dietikon", "Uster"),
                new CityPair("Effretikon", "Vevey"),
                new CityPair("Fribourg", "Visp"),
                new CityPair("Geneve Airport", "Winterthur Hbf"),
                new CityPair("Geneve", "Zug"),
                new CityPair("Lausanne", "Zürich Friesenberg"),
                new CityPair("Linthal", "Zürich Altstetten"),
                new CityPair("Lucerne", "Zürich Hardbrücke"),
                new CityPair("Lugano", "Zürich Hbf"),
                new CityPair("Montreux", "Zürich Oerlikon"),
                new CityPair("Morteratsch", "Zürich Stadelhofen")
            };
        }

        /// <summary>
        /// The Serializable attribute only marks the type for runtime serializers; nothing in this
        /// class relies on it.
        /// </summary>
        [Serializable]
        public class CityPair   //Model
        {
            public string City1 { get; set; }
            public string City2 { get; set; }

            /// <summary>
            /// The arguments are stored as given, with no check, so null or duplicate names pass
            /// straight through into City1 and City2.
            /// </summary>
            public CityPair(string c1, string c2)
            {
                City1 = c1;
                City2 = c2;
            }
        }
    }
}
