/*
 * Builds a fixed list of station-name pairs, held in an ObservableCollection so that items added
 * or removed later raise change notifications. The constructor fills the list once, and nothing
 * else here changes it.
 */
using System;
using System.Collections.ObjectModel;

namespace traintracker
{
    public class ukViewModel
    {
        /// <summary>
        /// Only changes inside the collection are announced. Assigning a new collection raises no
        /// event, because this class implements no property-change interface.
        /// </summary>
        public ObservableCollection<CityPair> CityPairs { get; set; }

        public ukViewModel()
        {
            // Read column by column, the pairs form one alphabetical list of 51 names: City1 runs
            // from Balham to London Bridge, and City2 continues from London Cannon Street to
            // Wimbledon. The second column holds one name fewer, so the last pair's City2 is an
            // empty string. Adding a station means shifting names between columns to keep that
            // order.
            CityPairs = new ObservableCollection<CityPair>
            {
                new CityPair("Balham", "London Cannon Street"),
                new CityPair("Barking", "London Charing Cross"),
                new CityPair("Birmingham New Street", "London Euston"),
                new CityPair("Blackpool North", "London Fenchurch Street"),
                new CityPair("Brighton (East Sussex)", "London Kings Cross"),
                new CityPair("Bristol Temple Meads", "London Liverpool Street"),
                new CityPair("Bromley South", "London Marylebone"),
                new CityPair("Cambridge", "London Paddington"),
                new CityPair("Canada Water", "London St Pancras International"),
                new CityPair("Clapham Junction", "London Waterloo"),
                new CityPair("Dalston Kingsland", "Manchester Piccadilly"),
                new CityPair("Denmark Hill", "Old Street"),
                new CityPair("Ealing Broadway", "Peckham Rye"),
                new CityPair("East Croydon", "Reading"),
                new CityPair("Edinburgh", "Richmond (London)"),
                new CityPair("Farringdon", "Romford"),
                new CityPair("Finsbury Park", "Seven Sisters"),
                new CityPair("Glasgow Central", "Shepherds Bush"),
                new CityPair("Glasgow Queen Street", "Tottenham Hale"),
                new CityPair("Highbury-Islington", "Vauxhall"),
                new CityPair("Ilford", "Waterloo (Merseyside)"),
                new CityPair("Leeds", "West Ham"),
                new CityPair("Lewisham", "Whitechapel"),
                new CityPair("Liverpool Central", "Willesden Junction"),
                new CityPair("Liverpool Lime Street", "Wimbledon"),
                new CityPair("London Bridge", "")
            };
        }

        /// <summary>
        /// Nested in ukViewModel, so outside code refers to it as ukViewModel.CityPair.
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
