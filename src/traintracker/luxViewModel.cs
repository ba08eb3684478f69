/*
 * Holds a fixed list of 31 pairs of place names in a collection that a view can bind to. The
 * constructor fills it once, and nothing here changes it afterwards.
 */
using System;
using System.Collections.ObjectModel;

namespace traintracker;
internal class luxViewModel {


    /// <summary>
    /// ObservableCollection tells bindings when items are added or removed. The class does not
    /// implement INotifyPropertyChanged, so assigning a new collection through the setter does not
    /// update a view.
    /// </summary>
    public ObservableCollection<CityPair> CityPairs { get; set; }

    public luxViewModel() {
        // Read down the first column and then down the second, the names run in alphabetical
        // order. Each row puts two unrelated names side by side.
        CityPairs = new ObservableCollection<CityPair> {
        new("Belval-Rédange ", "Lintgen"),
        new("Belval-Université", "Lorentzweiler"),
        new("Belvaux-Soleuvre", "Luxembourg"),
        new("Berchem", "Mamer"),
        new("Bertrange-Strassen", "Mamer Lycée"),
        new("Bettembourg", "Manternach"),
        new("Betzdorf", "Maulusmühle, Cliärrwer Strooss"),
        new("Capellen", "Merkholtz"),
        new("Cents-Hamm", "Mersch"),
        new("Clervaux", "Mertert"),
        new("Colmar-Berg", "Michelau"),
        new("Cruchten", "Munsbach"),
        new("Diekirch", "Niederkorn"),
        new("Differdange", "Noertzange"),
        new("Dippach-Reckange", "Oberkorn"),
        new("Dommeldange", "Oetrange"),
        new("Drauffelt", "Paradiso"),
        new("Dudelange-Burange", "Pétange"),
        new("Dudelange-Centre", "Roodt"),
        new("Dudelange-Usines", "Rumelange"),
        new("Dudelange-Ville", "Sandweiler-Contern"),
        new("Esch-sur-Alzette", "Schieren"),
        new("Ettelbruck", "Schifflange"),
        new("Goebelsmuhle", "Schouweiler"),
        new("Heisdorf", "Tétange"),
        new("Hollerich", "Troisvierges"),
        new("Kautenbach", "Walferdange"),
        new("Kayl", "Wasserbillig"),
        new("Kleinbettingen", "Wecker"),
        new("Lamadelaine", "Wiltz"),
        new("Leudelange", "Wilwerwiltz"),
    };
    }
    /// <summary>
    /// Marks the nested pair type for runtime serialization.
    /// </summary>
    [Serializable]
    public class CityPair {
        public string? City1 { get; set; }
        public string? City2 { get; set; }

        /// <summary>
        /// Stores both names exactly as given, trailing spaces included.
        /// </summary>
        public CityPair(string c1, string c2) {
            City1 = c1;
            City2 = c2;
        }
    }
}
