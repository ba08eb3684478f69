using System;
using System.Collections.ObjectModel;

namespace trainTracker
{
    internal class austriaViewModel
    {
        public ObservableCollection<CityPair> CityPairs { get; set; }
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
