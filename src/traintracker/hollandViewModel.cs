/*
 * Fills an observable collection with nine hard-coded pairs of Dutch station names once per
 * instance and exposes it as CityPairs; each CityPair carries the two names shown side by side in
 * one row.
 */
using System;
using System.Collections.ObjectModel;

namespace traintracker
{
    /// <summary>
    /// Fixed list of the country's major stations, laid out in two columns per row.
    /// </summary>
    public class hollandViewModel
    {
        public ObservableCollection<CityPair> CityPairs { get; set; }

        public hollandViewModel()
        {
            // Rows follow this order, so row one holds Amsterdam Centraal and Groningen. Each
            // entry takes exactly two names, so stations are added in twos.
            CityPairs = new ObservableCollection<CityPair>
            {
                new CityPair("Amsterdam Centraal", "Groningen"),
                new CityPair("Amsterdam Zuid", "Haarlem"),
                new CityPair("Arnhem Centraal", "Leiden Centraal"),
                new CityPair("Amersfoort Centraal", "Maastricht"),
                new CityPair("Breda", "Nijmegen"),
                new CityPair("Den Haag Centraal", "Rotterdam Centraal"),
                new CityPair("Eindhoven Centraal", "Schiphol Airport"),
                new CityPair("Enschede", "Utrecht Centraal"),
                new CityPair("Delft", "Zwolle"),
            };
        }

        /// <summary>
        /// Because it is declared inside hollandViewModel, it is not interchangeable with
        /// belgiumViewModel.CityPair, despite having the same members.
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
