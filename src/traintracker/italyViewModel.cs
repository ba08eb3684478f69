/*
 * Holds a fixed set of Italian place and station names for display, laid out as rows of two names
 * each. The constructor fills CityPairs once. Nothing else in the class adds, removes or reorders
 * rows, so any later change must go through whoever holds the collection.
 */
namespace traintracker
{
    internal class italyViewModel
    {
        /// <summary>
        /// The collection notifies bound views when items are added or removed. This class raises
        /// no property-change event, though, so a view that is already bound will not see a new
        /// collection assigned here; change the existing collection instead.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CityPair> CityPairs { get; set; }

        public italyViewModel()
        {
            // Each row takes its first name from the earlier half of a mostly alphabetical list
            // and its second from the later half, for example Alessandria with Messina Centrale.
            // The count is odd, so the last row pairs Marsala with an empty string rather than
            // null.
            CityPairs = new System.Collections.ObjectModel.ObservableCollection<CityPair>
        {
            new CityPair("Alessandria", "Messina Centrale"),
            new CityPair("Ancona", "Milano Centrale"),
            new CityPair("Milano Cadorna", "Modena"),
            new CityPair("Aprilia", "Monza"),
            new CityPair("Arezzo", "Naples Centrale"),
            new CityPair("Asti", "Novara"),
            new CityPair("Bari", "Padova"),
            new CityPair("Barletta", "Palermo"),
            new CityPair("Bergamo", "Parma"),
            new CityPair("Bologna Centrale", "Perugia"),
            new CityPair("Bolzano-Bozen", "Pesaro"),
            new CityPair("Brescia", "Pescara"),
            new CityPair("Brindisi", "Piacenza"),
            new CityPair("Busto Arsizio", "Pisa Centrale"),
            new CityPair("Cagliari", "Pistoia"),
            new CityPair("Caserta", "Pozzuoli Solfatara"),
            new CityPair("Casoria", "Prato Centrale"),
            new CityPair("Catania Centrale", "Ravenna"),
            new CityPair("Catanzaro", "Reggio Calabria"),
            new CityPair("Cesena", "Reggio Emilia"),
            new CityPair("Cinisi-Terrasini", "Rimini"),
            new CityPair("Como San Giovanni", "Rome"),
            new CityPair("Corigliano Calabro", "Salerno"),
            new CityPair("Ferrara", "Sassari"),
            new CityPair("Fiumicino", "Sesto San Giovanni"),
            new CityPair("Florence", "Siracusa"),
            new CityPair("Foggia", "Taranto"),
            new CityPair("Forlì", "Terni"),
            new CityPair("Gela", "Torre del Greco"),
            new CityPair("Genova-piazza-principe-sotterranea", "Trento"),
            new CityPair("Giugliano-Qualiano", "Treviso Centrale"),
            new CityPair("Grosseto", "Trieste Centrale"),
            new CityPair("Guidonia-Montecelio-Sant Angelo", "Turin"),
            new CityPair("La Spezia Centrale", "Udine"),
            new CityPair("Latina", "Varese"),
            new CityPair("Lecce", "Venice"),
            new CityPair("Livorno Centrale", "Verona Porta Nuova"),
            new CityPair("Lucca", "Vicenza"),
            new CityPair("Marsala", "")
        };
        }

        /// <summary>
        /// Both names have public setters, and the constructor stores them unchecked, so null or
        /// empty names are kept as given.
        /// </summary>
        [System.Serializable]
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
