/*
 * Defines a built-in table of Luxembourg stops. Each entry has a display name, a second text key
 * and a location string made of @-separated fields. The table is a public array field built with
 * each luxDepArrRequestHeader instance, and callers read entries by index or by searching
 * stationName. Nothing here looks entries up, parses the keys or validates them. Several entries
 * hold empty strings for one or both keys, so a caller building a request from an entry must
 * handle an empty value.
 */
namespace traintracker
{
    /// <summary>
    /// Carries no behaviour of its own; its only member of note is the stop table, which is rebuilt
    /// for every instance rather than shared.
    /// </summary>
    public class luxDepArrRequestHeader
    {
        /// <summary>
        /// Entries are ordered mostly alphabetically by stationName, so inserting a stop shifts
        /// every later index, and any index kept elsewhere would then point at a different stop.
        /// The field is public and not readonly, so any holder can replace the array or overwrite
        /// entries. The display name can differ from the O= name inside the location string, as
        /// with Goebelsmuhle against Goebelsmühle or Tétange against Tetange. Matching one against
        /// the other therefore needs accent-insensitive comparison.
        /// </summary>
        public LuxStations[] luxStations = new LuxStations[]
        {
              new LuxStations( "Belval-Rédange",          "#9571002", "A=1@O=Belval-Rédange@X=5924188@Y=49502850@U=83@L=009460001@B=1@p=1725524385@"),
              new LuxStations( "Belval-Université",       "#9460001", "A=1@O=Belval-Université@X=5945897@Y=49499802@U=83@L=009460002@B=1@p=1725524385@"),
              new LuxStations( "Belvaux-Soleuvre",        "#9460002", "A=1@O=Belvaux-Soleuvre@X=5925860@Y=49515066@U=83@L=008270150@B=1@" ),
              new LuxStations( "Berchem", "", ""),
              new LuxStations( "Bertrange-Strassen",      "Bertrange-Strassen", "A=1@O=Bertrange-Strassen@X=6059368@Y=49613093@U=83@L=009066001@B=1@p=1725524385@"),
              new LuxStations( "Bettembourg",             "Bertrange-Strassen#9066001", "A=1@O=Bettembourg@X=6101428@Y=49516459@U=83@L=000000045@B=1@p=1725524385@"),
              new LuxStations( "Betzdorf",                "Bettembourg#45", "A=1@O=Betzdorf@X=6348668@Y=49688962@U=83@L=009832002@B=1@p=1725524385@" ),
              new LuxStations( "Capellen",                "Betzdorf#9832002", "A=1@O=Capellen@X=5982384@Y=49638497@U=83@L=009325001@B=1@p=1725524385@" ),
              new LuxStations( "Cents-Hamm",              "Capellen#9325001", "A=1@O=Cents-Hamm@X=6165980@Y=49615017@U=83@L=008270280@B=1@p=1725524385@" ),
              new LuxStations( "Clervaux",                "Cents-Hamm#8270280", "A=1@O=Clervaux@X=6024768@Y=50061745@U=83@L=000000148@B=1@p=1725524385@" ),
              new LuxStations( "Colmar-Berg",             "Belval-Rédange#9460001", "A=1@O=Colmar-Berg@X=6100880@Y=49815072@U=83@L=000000149@B=1@p=1725542574@" ),
              new LuxStations( "Cruchten",                "Colmar-Berg#149", "A=1@O=Cruchten@X=6120108@Y=49796383@U=83@L=000000062@B=1@p=1725542574@" ),
              new LuxStations( "Diekirch",                "Cruchten#62", "A=1@O=Diekirch@X=6154069@Y=49864737@U=83@L=009233001@B=1@p=1725542574@"),
              new LuxStations( "Differdange",             "Bertrange-Strassen#9066001", "A=1@O=Differdange@X=5891413@Y=49522293@U=83@L=000000150@B=1@p=1725542574@"),
              new LuxStations( "Dippach-Reckange",        "Differdange#150", "A=1@O=Dippach-Reckange@X=5995032@Y=49572570@U=83@L=000000151@B=1@p=1725542574@"),
              new LuxStations( "Dommeldange",             "", "A=1@O=Dommeldange@X=6136711@Y=49633957@U=83@L=009453001@B=1@p=1725542574@"),
              new LuxStations( "Drauffelt",               "Dommeldange#9453001", "A=1@O=Drauffelt@X=6007185@Y=50016898@U=83@L=009746001@B=1@p=1725542574@"),
              new LuxStations( "Dudelange-Burange",       "Drauffelt#9746001", "A=1@O=Dudelange-Burange@X=6086192@Y=49492413@U=83@L=000000152@B=1@p=1725542574@"),
              new LuxStations( "Dudelange-Centre",        "Dudelange-Burange#152", "A=1@O=Dudelange-Centre@X=6082254@Y=49479235@U=83@L=009441002@B=1@p=1725542574@"),
              new LuxStations( "Dudelange-Usines",        "Dudelange-Centre#9441002", "A=1@O=Dudelange-Usines@X=6079477@Y=49472844@U=83@L=009481002@B=1@p=1725542574@"),
              new LuxStations( "Dudelange-Ville",         "Dudelange-Usines#9481002", "A=1@O=Dudelange-Ville@X=6083090@Y=49483676@U=83@L=008200613@B=1@p=1725542574@"),
              new LuxStations( "Esch-sur-Alzette",        "Dudelange-Ville#8200613", "A=1@O=Esch-sur-Alzette@X=5985584@Y=49493959@U=83@L=009170001@B=1@p=1725542574@"),
              new LuxStations( "Ettelbruck",              "Esch-sur-Alzette#9170001", "A=1@O=Ettelbruck@X=6106157@Y=49847298@U=83@L=009258199@B=1@p=1725542574@"),
              new LuxStations( "Goebelsmuhle",            "Ettelbruck%239258199", "A=1@O=Goebelsmühle@X=6053381@Y=49921190@U=83@L=009864131@B=1@p=1725542574@"),
              new LuxStations( "Heisdorf",                "Hollerich#9217068", "A=1@O=Heisdorf@X=6139399@Y=49674813@U=83@L=009200112@B=1@p=1725610705@"),
              new LuxStations( "Hollerich",               "Goebelsmühle#9864131", "A=1@O=Hollerich@X=6120863@Y=49595394@U=83@L=009217068@B=1@p=1725542574@"),
              new LuxStations( "Kautenbach",              "Heisdorf#9200112", "A=1@O=Kautenbach@X=6022269@Y=49948688@U=83@L=009863790@B=1@p=1725610705@"),
              new LuxStations( "Kayl",                    "Kautenbach#9863790", "A=1@O=Kayl@X=6035304@Y=49485905@U=83@L=009270640@B=1@p=1725610705@"),
              new LuxStations( "Kleinbettingen",          "Luxembourg#9217081", "A=1@O=Kleinbettingen@X=5916143@Y=49643962@U=83@L=009863518@B=1@p=1725610705@"),
              new LuxStations( "Lamadelaine",             "Kleinbettingen#9863518", "A=1@O=Lamadelaine@X=5860787@Y=49553387@U=83@L=009200143@B=1@p=1725610705@"),
              new LuxStations( "Leudelange",              "Lamadelaine#9200143", "A=1@O=Leudelange@X=6059476@Y=49587294@U=83@L=009270650@B=1@p=1725610705@"),
              new LuxStations( "Lintgen",                 "Lintgen#9270660", ""),
              new LuxStations( "Lorentzweiler",           "Lintgen#9270660", "A=1@O=Lorentzweiler@X=6140415@Y=49698464@U=83@L=009863472@B=1@p=1725610705@"),
              new LuxStations( "Luxembourg",              "Luxembourg,+Gare+Centrale+routiere+(Luxembourg)#161601", "A=1@O=Luxembourg@X=6134203@Y=49600068@U=83@L=009217081@B=1@p=1725610705@"),
              new LuxStations( "Mamer",                   "", "A=1@O=Mamer@X=6020031@Y=49625903@U=83@L=009270680@B=1@p=1725610705@"),
              new LuxStations( "Mamer Lycée", "", ""),
              new LuxStations( "Manternach",              "Mamer-Lycée#9865755", "A=1@O=Manternach@X=6423260@Y=49706509@U=83@L=009863612@B=1@p=1725610705@"),
              new LuxStations( "Maulusmühle, Cliärrwer Strooss", "Maulusmuehle,+Gare#110722005", "A=1@O=Maulusmühle,+Cliärrwer+Strooss@X=6027249@Y=50093935@U=83@L=110722004@B=1@p=1725610705@"),
              new LuxStations( "Merkholtz", "", ""),
              new LuxStations( "Mersch",                  "Merkholtz#9863787", "A=1@O=Merkholtz@X=5981566@Y=49956832@U=83@L=009863787@B=1@p=1725610705@"),
              new LuxStations( "Mertert",                 "Merkholtz#9863787", "A=1@O=Mertert@X=6478885@Y=49703201@U=83@L=009270720@B=1@p=1725610705@"),
              new LuxStations( "Michelau",                "Mertert#9270720", "A=1@O=Michelau@X=6092268@Y=49896748@U=83@L=009270730@B=1@p=1725610705@"),
              new LuxStations( "Munsbach",                "Niederkorn#8270790", "A=1@O=Munsbach@X=6268484@Y=49630559@U=83@L=009270780@B=1@p=1725610705@"),
              new LuxStations( "Niederkorn",              "Noertzange#9863494", "A=1@O=Niederkorn@X=5893984@Y=49536811@U=83@L=008270790@B=1@p=1725610705@"),
              new LuxStations( "Noertzange",              "Merkholtz#9863787", "A=1@O=Noertzange@X=6050567@Y=49508126@U=83@L=009863494@B=1@p=1725610705@"),
              new LuxStations( "Oberkorn",                "Oberkorn%239571002", "A=1@O=Oberkorn@U=83@L=009571002@B=1@p=1725524385@"),
              new LuxStations( "Oetrange",                "Paradiso#9271143", "A=1@O=Oetrange@X=6258101@Y=49602846@U=83@L=009863118@B=1@p=1725610705@" ),
              new LuxStations( "Paradiso", "", ""),
              new LuxStations( "Pétange",                 "Roodt#9864574", "A=1@O=Pétange@X=5878909@Y=49554241@U=83@L=009864294@B=1@p=1725610705@"),
              new LuxStations( "Roodt",                   "Rumelange#9863233", "A=1@O=Roodt@X=6303110@Y=49666732@U=83@L=009864574@B=1@p=1725610705@"),
              new LuxStations( "Rumelange", "", ""),
              new LuxStations( "Sandweiler-Contern",      "Schieren#9270950", "A=1@O=Sandweiler-Contern@X=6212957@Y=49598935@U=83@L=009270930@B=1@p=1725610705@"),
              new LuxStations( "Schieren",                "Schifflange%239200630", "A=1@O=Schieren@X=6095118@Y=49829850@U=83@L=009270950@B=1@p=1725610705@"),
              new LuxStations( "Schifflange",             "Schouweiler#9270960", "A=1@O=Schifflange@X=6009747@Y=49506454@U=83@L=009200630@B=1@p=1725610705@"),
              new LuxStations( "Schouweiler",             "Tetange#8271010", "A=1@O=Schouweiler@X=5959749@Y=49573685@U=83@L=009270960@B=1@p=1725610705@"),
              new LuxStations( "Tétange",                 "Troisvierges#9864753", "A=1@O=Tetange@X=6034980@Y=49477383@U=83@L=008271010@B=1@p=1725610705@"),
              new LuxStations( "Troisvierges",            "Walferdange#9217143", "A=1@O=Troisvierges@X=5990879@Y=50119249@U=83@L=009864753@B=1@p=1725610705@&disableEquivs=1"),
              new LuxStations( "Walferdange",             "", "A=1@O=Walferdange@X=6136154@Y=49660907@U=83@L=009217143@B=1@p=1725610705@"),
              new LuxStations( "Wasserbillig",            "Wecker#9863597", "A=1@O=Wasserbillig@X=6499228@Y=49712847@U=83@L=009863586@B=1@p=1725610705@"),
              new LuxStations( "Wecker",                  "Wiltz#9865781", "A=1@O=Wecker@X=6386512@Y=49699893@U=83@L=009863597@B=1@p=1725610705@"),
              new LuxStations( "Wiltz", "", ""),
              new LuxStations( "Wilwerwiltz",              "Lorentzweiler#9863472", "A=1@O=Wilwerwiltz@X=6000542@Y=49988456@U=83@L=009865774@B=1@p=1725610705@")
        };
        

        /// <summary>
        /// Serializable marks the type for runtime serializers. The three values are plain strings
        /// with public setters and get no parsing or validation.
        /// </summary>
        [System.Serializable]
        public class LuxStations
        {
            /// <summary>
            /// Human-readable name used to pick an entry. It is the only value filled in for every
            /// entry, and it may contain accents, commas and spaces.
            /// </summary>
            public string stationName { get; set; }
            /// <summary>
            /// Most filled entries use the form name#number, as in Bettembourg#45. The first few
            /// hold only #number, one holds a bare name with no number, a few write the separator
            /// percent-encoded as %23, and one holds a longer name with + in place of spaces. Code
            /// splitting on '#' must allow for all of these forms and for an empty value.
            /// </summary>
            public string stationId { get; set; }
            /// <summary>
            /// Location string of @-separated key=value fields, with O= carrying the stop name
            /// (spaces written as +) and L= a numeric code. Entries do not all have the same
            /// fields: one lacks the X= and Y= fields, one has an extra &amp;-joined parameter
            /// after its final @, and some are empty. Code should therefore read fields by key
            /// rather than by position.
            /// </summary>
            public string REQ0JourneyStopsSID { get; set;  }

            /// <summary>
            /// Arguments come in the order name, id, location string and are stored without
            /// trimming or checks. All three are strings, so swapping two of them would still
            /// compile and go unnoticed.
            /// </summary>
            public LuxStations(string name,  string id, string journeyStopsSid)
            {
                this.stationName = name;
                this.stationId = id;
                this.REQ0JourneyStopsSID = journeyStopsSid;
            }
        }    

              
    }
}
