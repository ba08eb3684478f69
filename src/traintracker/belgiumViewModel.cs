/*
 * Builds a fixed collection of eight Belgian station-name pairs in the constructor and exposes it
 * through CityPairs for binding, with each CityPair giving the two names of one row.
 */
using System;
using System.Collections.ObjectModel;

namespace traintracker
{
    /// <summary>
    /// Fixed list of the country's major stations, laid out in two columns per row.
    /// </summary>
    public class belgiumViewModel
    {
        public ObservableCollection<CityPair> CityPairs { get; set; }

        public belgiumViewModel()
        {
            // The list order is the row order, so the first row pairs Brussels-Central with
            // Leuven. Each entry takes exactly two names, so stations are added in twos.
            CityPairs = new ObservableCollection<CityPair>
            {
                new CityPair("Brussels-Central", "Leuven"),
                new CityPair("Brussels-North", "Liège-Guillemins"),
                new CityPair("Brussels-South", "Mechelen"),
                new CityPair("Antwerp-Central", "Namur"),
                new CityPair("Bruges", "Ostend"),
                new CityPair("Charleroi-South", "Hasselt"),
                new CityPair("Ghent-Sint-Pieters", "Kortrijk"),
                new CityPair("Brussels Airport-Zaventem", "Mons"),
            };
        }

        /// <summary>
        /// Because it is nested here, this is a distinct type from hollandViewModel.CityPair, even
        /// though the two have the same members.
        /// </summary>
        [Serializable]
        public class CityPair
        {
            public string City1 { get; set; }
            public string City2 { get; set; }
            public CityPair(string c1, string c2)
            {
                City1 = c1;
                City2 = c2;
            }
        }
    }
}
