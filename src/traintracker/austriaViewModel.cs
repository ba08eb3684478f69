using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace traintracker
{
    internal class austriaViewModel
    {
        /// <summary>
        /// Add or remove items in place, since assigning a new collection raises no change notice
        /// and bound views keep the old list.
        /// </summary>
        public ObservableCollection<CityPair> CityPairs { get; set; }

        /// <summary>
        /// Each instance builds its own list, so edits in one view model never reach another.
        /// </summary>
        public austriaViewModel()
        {
            // Fixed list, kept in this order for display; an ObservableCollection lets bound views
            // see any later adds or removals.
            CityPairs = new ObservableCollection<CityPair>
            {
                new CityPair("Wien-Hbf", "Innsbruck-hbf"),
                new CityPair("Wien-Meidling", "Wien-nussdorf-bahnhof"),
                new CityPair("Wien-mitte-landstrasse", "Wien-rennweg"),
                new CityPair("Wien-Praterstern", "St-polten-hbf"),
                new CityPair("Wien-floridsdorf", "Salzburg-hbf"),
                new CityPair("Wien-haidestrasse-bahnhof", "Graz-hbf"),
                new CityPair("Linz", "")
            };
        }
        [Serializable]
        public class CityPair
        {
            public string City1 { get; set; }
            public string City2 { get; set; }

            /// <summary>
            /// c1 is the departure station and c2 the arrival; both are stored as given, unchecked.
            /// Stores both names exactly as given, with no trimming, case change or check, so an
            /// empty name stays empty.
            /// </summary>
            public CityPair(string c1, string c2)
            {
                City1 = c1;
                City2 = c2;
            }
        }
    }
}
