/*
 * Holds a fixed set of German place-name pairs for binding. The constructor builds CityPairs, and
 * each CityPair row exposes City1 and City2 for a view to show side by side. Each instance gets
 * its own freshly built collection, and the class never changes it after construction.
 */
using System.Collections.ObjectModel;
using System;

namespace traintracker
{
    public class germanViewModel
    {
        /// <summary>
        /// A bound view follows rows added to or removed from this ObservableCollection. Replacing
        /// the collection through the setter sends no notification, since the class does not raise
        /// property-change events.
        /// </summary>
        public ObservableCollection<CityPair> CityPairs { get; set; }

        public germanViewModel()
        {
            // The 35 rows sit at indices 0 to 34. Index 0 pairs 'Berlin schoneberg' with 'Hannover
            // Hbf', and index 34 pairs 'Hanau Hbf' with 'Wurzburg Hbf'. Names keep their written
            // spelling and case, so a case-sensitive search for 'Frankfurt main hbf' would not
            // find 'Frankfurt Main Hbf'.
            CityPairs = new ObservableCollection<CityPair>
            {
                new CityPair("Berlin schoneberg"  , "Hannover Hbf"),
                new CityPair("Berlin schoneweide" , "Heidelberg Hbf"),
                new CityPair("Berlin sudkreuz"    , "Jena Paradies"),
                new CityPair("Berlin warschauer strasse"   , "Jena West"),
                new CityPair("Berlin zoologischer garten"     , "Karlsruhe Hbf"),
                new CityPair("Berlin gesundbrunnen"     , "Kiel Hbf"),
                new CityPair("Berlin Lichtenberg"    , "Koblenz Hbf"),  
                new CityPair("Bielefeld Hbf"               , "Koln Hbf"),
                new CityPair("Bremen Hbf"                 , "Leipzig Hbf"),
                new CityPair("Darmstadt Hbf"              , "Lubeck Hbf"),
                new CityPair("Dortmund Hbf"               , "Magdeburg Hbf"),  
                new CityPair("Dresden Hbf"                , "Mainz Hbf"),  
                new CityPair("Duisburg Hbf"               , "Mannheim Hbf"),
                new CityPair("Dusseldorf Hbf"             , "Munchen Hbf"),
                new CityPair("Eberswalde Hbf"             , "Munchen Karlsplatz"),
                new CityPair("Erfurt Hbf"                 , "Munchen Marienplatz"),
                new CityPair("Essen Hbf"                 , "Munchen Ost"),
                new CityPair("Frankfurt Hochst"            , "Munchen pasing"),
                new CityPair("Frankfurt main sud"          , "Munchen hackerbrucke"),
                new CityPair("Frankfurt m konstablerwache" , "Munchen isartor"),   
                new CityPair("Frankfurt m flughafen fernbf", "Munchen rosenheimer platz"),  
                new CityPair("Frankfurt Main Hbf"          , "Munster westf hbf"),     
                new CityPair("Freiburg breisgau hbf"       , "Nurnberg Hbf"),
                new CityPair("Fulda"                       , "Pforzheim Hbf"),
                new CityPair("Gelsenkirchen Hbf"           , "Potsdam Hbf"),
                new CityPair("Gera Hbf"                    , "Saarbrucken Hbf"),
                new CityPair("Giessen"                     , "Schwerin Hbf"),    
                new CityPair("Hagen Hbf"                   , "Solingen Hbf"),
                new CityPair("Halle saale hbf"             , "Stuttgart Hbf"),
                new CityPair("Hamburg airport"             , "Stuttgart Stadtmitte"),
                new CityPair("Hamburg Harburg"             , "Tubingen Hbf"),
                new CityPair("Hamburg Hbf"                 , "Ulm Hbf"),    
                new CityPair("Hamburg Jungfernstieg"       , "Wiesbaden Hbf"), 
                new CityPair("Hamburg altona s"            , "Worms Hbf"),      
                new CityPair("Hanau Hbf"                   , "Wurzburg Hbf"),    
            };
        }

        /// <summary>
        /// This is a separate type from franceViewModel.CityPair even though it has the same shape,
        /// so rows cannot be moved between the two view models' collections.
        /// </summary>
        [Serializable]
        public class CityPair
        {
            public string City1 { get; set; }
            public string City2 { get; set; }

            /// <summary>
            /// Stores both arguments as given. Null or empty names are accepted, because no value
            /// is checked here.
            /// </summary>
            public CityPair(string c1, string c2)
            {
                City1 = c1;
                City2 = c2;
            }
        }
    }
}
