/// <summary>
/// Groups localized UI text into one class per screen or data table, and each class reads its
/// values from the shared Language.listId lookup by fixed keys. The research and unit classes build
/// ordered JSONArrays on the first read of each property and keep them in a private field, so every
/// later read returns the same array instance. Entries in those arrays sit at parallel positions,
/// so one index selects matching entries across a class's arrays. The dialog and screen classes
/// instead expose string properties that look up and cast one entry on every read. Language.listId
/// must be filled before the first read of an array property, because whatever it holds then is
/// what the cache keeps.
/// </summary>
public class XResearches {

    /// <summary>
    /// Cache for Name. It stays null until Name is first read, then holds the 75-entry array for
    /// the life of the object.
    /// </summary>
    private SimpleJson.JSONArray _Name;
    /// <summary>
    /// Cache for Description_tech, filled the same way. Its 75 entries line up by index with those
    /// in _Name.
    /// </summary>
    private SimpleJson.JSONArray _Description_tech; 

    /// <summary>
    /// Empty constructor. The arrays are built by the property getters, not here, so creating an
    /// instance does no lookups.
    /// </summary>
    public XResearches() {}

    /// <summary>
    /// Built on first access in three runs: 34 keys id0 through id33, then 29 keys id1217 through
    /// id1245, then 12 keys id6152 through id6163, for 75 entries in that order. Index 34, for
    /// example, holds the value of id1217 because the first run fills positions 0 to 33.
    /// </summary>
    public SimpleJson.JSONArray Name {
        
        get {
            
            // Once built, the same array instance is handed back. A caller that adds or changes
            // entries alters it for every later reader, and a key rebound in Language.listId after
            // this point is not seen here.
            if( _Name != null ) {
                
                return _Name;
                
            }
            
            _Name = new SimpleJson.JSONArray();
            // Add appends, so insertion order fixes each entry's index. Inserting or removing a
            // line here shifts every later index and breaks its pairing with the same index in
            // Description_tech.
            _Name.Add( Language.listId[ "id0" ] );
_Name.Add( Language.listId[ "id1" ] );
_Name.Add( Language.listId[ "id2" ] );
_Name.Add( Language.listId[ "id3" ] );
_Name.Add( Language.listId[ "id4" ] );
_Name.Add( Language.listId[ "id5" ] );
_Name.Add( Language.listId[ "id6" ] );
_Name.Add( Language.listId[ "id7" ] );
_Name.Add( Language.listId[ "id8" ] );
_Name.Add( Language.listId[ "id9" ] );
_Name.Add( Language.listId[ "id10" ] );
_Name.Add( Language.listId[ "id11" ] );
_Name.Add( Language.listId[ "id12" ] );
_Name.Add( Language.listId[ "id13" ] );
_Name.Add( Language.listId[ "id14" ] );
_Name.Add( Language.listId[ "id15" ] );
_Name.Add( Language.listId[ "id16" ] );
_Name.Add( Language.listId[ "id17" ] );
_Name.Add( Language.listId[ "id18" ] );
_Name.Add( Language.listId[ "id19" ] );
_Name.Add( Language.listId[ "id20" ] );
_Name.Add( Language.listId[ "id21" ] );
_Name.Add( Language.listId[ "id22" ] );
_Name.Add( Language.listId[ "id23" ] );
_Name.Add( Language.listId[ "id24" ] );
_Name.Add( Language.listId[ "id25" ] );
_Name.Add( Language.listId[ "id26" ] );
_Name.Add( Language.listId[ "id27" ] );
_Name.Add( Language.listId[ "id28" ] );
_Name.Add( Language.listId[ "id29" ] );
_Name.Add( Language.listId[ "id30" ] );
_Name.Add( Language.listId[ "id31" ] );
_Name.Add( Language.listId[ "id32" ] );
_Name.Add( Language.listId[ "id33" ] );
// The second run starts at index 34, and its 29 entries occupy indices 34 to 62.
_Name.Add( Language.listId[ "id1217" ] );
_Name.Add( Language.listId[ "id1218" ] );
_Name.Add( Language.listId[ "id1219" ] );
_Name.Add( Language.listId[ "id1220" ] );
_Name.Add( Language.listId[ "id1221" ] );
_Name.Add( Language.listId[ "id1222" ] );
_Name.Add( Language.listId[ "id1223" ] );
_Name.Add( Language.listId[ "id1224" ] );
_Name.Add( Language.listId[ "id1225" ] );
_Name.Add( Language.listId[ "id1226" ] );
_Name.Add( Language.listId[ "id1227" ] );
_Name.Add( Language.listId[ "id1228" ] );
_Name.Add( Language.listId[ "id1229" ] );
_Name.Add( Language.listId[ "id1230" ] );
_Name.Add( Language.listId[ "id1231" ] );
_Name.Add( Language.listId[ "id1232" ] );
_Name.Add( Language.listId[ "id1233" ] );
_Name.Add( Language.listId[ "id1234" ] );
_Name.Add( Language.listId[ "id1235" ] );
_Name.Add( Language.listId[ "id1236" ] );
_Name.Add( Language.listId[ "id1237" ] );
_Name.Add( Language.listId[ "id1238" ] );
_Name.Add( Language.listId[ "id1239" ] );
_Name.Add( Language.listId[ "id1240" ] );
_Name.Add( Language.listId[ "id1241" ] );
_Name.Add( Language.listId[ "id1242" ] );
_Name.Add( Language.listId[ "id1243" ] );
_Name.Add( Language.listId[ "id1244" ] );
_Name.Add( Language.listId[ "id1245" ] );
// The third run occupies indices 63 to 74. id6152 lands at index 63 and pairs with id6164 at the
// same index in Description_tech.
_Name.Add( Language.listId[ "id6152" ] );
_Name.Add( Language.listId[ "id6153" ] );
_Name.Add( Language.listId[ "id6154" ] );
_Name.Add( Language.listId[ "id6155" ] );
_Name.Add( Language.listId[ "id6156" ] );
_Name.Add( Language.listId[ "id6157" ] );
_Name.Add( Language.listId[ "id6158" ] );
_Name.Add( Language.listId[ "id6159" ] );
_Name.Add( Language.listId[ "id6160" ] );
_Name.Add( Language.listId[ "id6161" ] );
_Name.Add( Language.listId[ "id6162" ] );
_Name.Add( Language.listId[ "id6163" ] );

            return _Name;
            
        }
        
    }

    /// <summary>
    /// Built the same way as Name, from id233 through id266 (34 keys), id1246 through id1274 (29)
    /// and id6164 through id6175 (12), for 75 entries. Index i sits beside index i of Name, so
    /// index 0 pairs id233 with id0.
    /// </summary>
    public SimpleJson.JSONArray Description_tech {
        
        get {
            
            // Whether to build is decided only by a null check on the field. Nothing in this class
            // resets the field, so the array is built at most once per instance.
            if( _Description_tech != null ) {
                
                return _Description_tech;
                
            }
            
            _Description_tech = new SimpleJson.JSONArray();
            _Description_tech.Add( Language.listId[ "id233" ] );
_Description_tech.Add( Language.listId[ "id234" ] );
_Description_tech.Add( Language.listId[ "id235" ] );
_Description_tech.Add( Language.listId[ "id236" ] );
_Description_tech.Add( Language.listId[ "id237" ] );
_Description_tech.Add( Language.listId[ "id238" ] );
_Description_tech.Add( Language.listId[ "id239" ] );
_Description_tech.Add( Language.listId[ "id240" ] );
_Description_tech.Add( Language.listId[ "id241" ] );
_Description_tech.Add( Language.listId[ "id242" ] );
_Description_tech.Add( Language.listId[ "id243" ] );
_Description_tech.Add( Language.listId[ "id244" ] );
_Description_tech.Add( Language.listId[ "id245" ] );
_Description_tech.Add( Language.listId[ "id246" ] );
_Description_tech.Add( Language.listId[ "id247" ] );
_Description_tech.Add( Language.listId[ "id248" ] );
_Description_tech.Add( Language.listId[ "id249" ] );
_Description_tech.Add( Language.listId[ "id250" ] );
_Description_tech.Add( Language.listId[ "id251" ] );
_Description_tech.Add( Language.listId[ "id252" ] );
_Description_tech.Add( Language.listId[ "id253" ] );
_Description_tech.Add( Language.listId[ "id254" ] );
_Description_tech.Add( Language.listId[ "id255" ] );
_Description_tech.Add( Language.listId[ "id256" ] );
_Description_tech.Add( Language.listId[ "id257" ] );
_Description_tech.Add( Language.listId[ "id258" ] );
_Description_tech.Add( Language.listId[ "id259" ] );
_Description_tech.Add( Language.listId[ "id260" ] );
_Description_tech.Add( Language.listId[ "id261" ] );
_Description_tech.Add( Language.listId[ "id262" ] );
_Description_tech.Add( Language.listId[ "id263" ] );
_Description_tech.Add( Language.listId[ "id264" ] );
_Description_tech.Add( Language.listId[ "id265" ] );
_Description_tech.Add( Language.listId[ "id266" ] );
// The second run fills indices 34 to 62, in step with id1217 through id1245 in Name.
_Description_tech.Add( Language.listId[ "id1246" ] );
_Description_tech.Add( Language.listId[ "id1247" ] );
_Description_tech.Add( Language.listId[ "id1248" ] );
_Description_tech.Add( Language.listId[ "id1249" ] );
_Description_tech.Add( Language.listId[ "id1250" ] );
_Description_tech.Add( Language.listId[ "id1251" ] );
_Description_tech.Add( Language.listId[ "id1252" ] );
_Description_tech.Add( Language.listId[ "id1253" ] );
_Description_tech.Add( Language.listId[ "id1254" ] );
_Description_tech.Add( Language.listId[ "id1255" ] );
_Description_tech.Add( Language.listId[ "id1256" ] );
_Description_tech.Add( Language.listId[ "id1257" ] );
_Description_tech.Add( Language.listId[ "id1258" ] );
_Description_tech.Add( Language.listId[ "id1259" ] );
_Description_tech.Add( Language.listId[ "id1260" ] );
_Description_tech.Add( Language.listId[ "id1261" ] );
_Description_tech.Add( Language.listId[ "id1262" ] );
_Description_tech.Add( Language.listId[ "id1263" ] );
_Description_tech.Add( Language.listId[ "id1264" ] );
_Description_tech.Add( Language.listId[ "id1265" ] );
_Description_tech.Add( Language.listId[ "id1266" ] );
_Description_tech.Add( Language.listId[ "id1267" ] );
_Description_tech.Add( Language.listId[ "id1268" ] );
_Description_tech.Add( Language.listId[ "id1269" ] );
_Description_tech.Add( Language.listId[ "id1270" ] );
_Description_tech.Add( Language.listId[ "id1271" ] );
_Description_tech.Add( Language.listId[ "id1272" ] );
_Description_tech.Add( Language.listId[ "id1273" ] );
_Description_tech.Add( Language.listId[ "id1274" ] );
// The third run fills indices 63 to 74. The last entry, id6175, sits at index 74 beside id6163 in
// Name.
_Description_tech.Add( Language.listId[ "id6164" ] );
_Description_tech.Add( Language.listId[ "id6165" ] );
_Description_tech.Add( Language.listId[ "id6166" ] );
_Description_tech.Add( Language.listId[ "id6167" ] );
_Description_tech.Add( Language.listId[ "id6168" ] );
_Description_tech.Add( Language.listId[ "id6169" ] );
_Description_tech.Add( Language.listId[ "id6170" ] );
_Description_tech.Add( Language.listId[ "id6171" ] );
_Description_tech.Add( Language.listId[ "id6172" ] );
_Description_tech.Add( Language.listId[ "id6173" ] );
_Description_tech.Add( Language.listId[ "id6174" ] );
_Description_tech.Add( Language.listId[ "id6175" ] );
			
			return _Description_tech;
			
		}
		
	} 

} 

/// <summary>
/// Fifteen read-only string properties, none with a backing field. Every read indexes
/// Language.listId with its fixed key and casts the result to string, so a changed entry shows up
/// on the next read. Keys do not follow property order: Tab_Info uses id2384 and Tab_Reinforcements
/// uses id2385, while HeroIsMissing and NoReinforcements come from the separate keys id216 and
/// id1795.
/// </summary>
public class XEmbassy_Dialog {

    public XEmbassy_Dialog() {}

    public string HeroIsMissing {

        get {

            return ( string )Language.listId[ "id216" ];

        }

    }

    public string TotalNumberOfForcesInReinforcements {

        get {

            return ( string )Language.listId[ "id2389" ];

        }

    }

    public string ForcesInReinforcements {

        get {

            return ( string )Language.listId[ "id2395" ];

        }

    }

    public string Tab_ReadyForOnslaught {

        get {

            // Tab_ReadyForOnslaught and TotalForcesReadyForOnslaught use the neighbouring keys
            // id6247 and id6248, apart from the id238x–id239x block used by most of this class.
            return ( string )Language.listId[ "id6247" ];

        }

    }

    public string Connected_Win_Name {

        get {

            return ( string )Language.listId[ "id2390" ];

        }

    }

    public string Warriors {

        get {

            return ( string )Language.listId[ "id2388" ];

        }

    }

    public string Player {

        get {

            return ( string )Language.listId[ "id2387" ];

        }

    }

    public string Tab_Reinforcements {

        get {

            return ( string )Language.listId[ "id2385" ];

        }

    }

    public string MembersOfReinforcement {

        get {

            return ( string )Language.listId[ "id2394" ];

        }

    }

    public string NoReinforcements {

        get {

            return ( string )Language.listId[ "id1795" ];

        }

    }

    public string City {

        get {

            return ( string )Language.listId[ "id2391" ];

        }

    }

    public string Tab_Info {

        get {

            return ( string )Language.listId[ "id2384" ];

        }

    }

    public string Hero {

        get {

            return ( string )Language.listId[ "id2392" ];

        }

    }

    public string TotalForcesReadyForOnslaught {

        get {

            return ( string )Language.listId[ "id6248" ];

        }

    }

    public string Power {

        get {

            return ( string )Language.listId[ "id2386" ];

        }

    }

} 

/// <summary>
/// Three parallel arrays, Name, Description_short and Description_full, each built lazily with 25
/// entries. Each is filled in three runs of 17, 2 and 6 keys, so the same index selects matching
/// entries in all three.
/// </summary>
public class XUnits {

    /// <summary>
    /// Each cache field stays null until its own property is first read. The three are filled
    /// independently, so reading Name alone never builds the description arrays.
    /// </summary>
    private SimpleJson.JSONArray _Description_short;
    private SimpleJson.JSONArray _Name;
    private SimpleJson.JSONArray _Description_full; 

    /// <summary>
    /// Empty constructor. No lookups happen until a property is read.
    /// </summary>
    public XUnits() {}

    /// <summary>
    /// Keys id182 through id198 (17), then id1025 and id1026 (2), then id6140 through id6145 (6),
    /// giving 25 entries. Index 17 holds id1025, which matches id1024 in Name and id1028 in
    /// Description_full.
    /// </summary>
    public SimpleJson.JSONArray Description_short {
        
        get {
            
            if( _Description_short != null ) {
                
                // Later reads return this same shared instance, so any change a caller makes to it
                // is seen by every other reader.
                return _Description_short;
                
            }
            
            _Description_short = new SimpleJson.JSONArray();
            _Description_short.Add( Language.listId[ "id182" ] );
_Description_short.Add( Language.listId[ "id183" ] );
_Description_short.Add( Language.listId[ "id184" ] );
_Description_short.Add( Language.listId[ "id185" ] );
_Description_short.Add( Language.listId[ "id186" ] );
_Description_short.Add( Language.listId[ "id187" ] );
_Description_short.Add( Language.listId[ "id188" ] );
_Description_short.Add( Language.listId[ "id189" ] );
_Description_short.Add( Language.listId[ "id190" ] );
_Description_short.Add( Language.listId[ "id191" ] );
_Description_short.Add( Language.listId[ "id192" ] );
_Description_short.Add( Language.listId[ "id193" ] );
_Description_short.Add( Language.listId[ "id194" ] );
_Description_short.Add( Language.listId[ "id195" ] );
_Description_short.Add( Language.listId[ "id196" ] );
_Description_short.Add( Language.listId[ "id197" ] );
_Description_short.Add( Language.listId[ "id198" ] );
// These two keys fill indices 17 and 18.
_Description_short.Add( Language.listId[ "id1025" ] );
_Description_short.Add( Language.listId[ "id1026" ] );
// The last run fills indices 19 to 24.
_Description_short.Add( Language.listId[ "id6140" ] );
_Description_short.Add( Language.listId[ "id6141" ] );
_Description_short.Add( Language.listId[ "id6142" ] );
_Description_short.Add( Language.listId[ "id6143" ] );
_Description_short.Add( Language.listId[ "id6144" ] );
_Description_short.Add( Language.listId[ "id6145" ] );
			
			return _Description_short;
			
		}
		
	}

    /// <summary>
    /// Keys id72 through id88 fill indices 0 to 16, id1024 and id1027 fill 17 and 18, and id6146
    /// through id6151 fill 19 to 24. The second run does not use id1025 and id1026, which
    /// Description_short uses, so index 18 here holds id1027.
    /// </summary>
    public SimpleJson.JSONArray Name {
        
        get {
            
            if( _Name != null ) {
                
                return _Name;
                
            }
            
            _Name = new SimpleJson.JSONArray();
            _Name.Add( Language.listId[ "id72" ] );
_Name.Add( Language.listId[ "id73" ] );
_Name.Add( Language.listId[ "id74" ] );
_Name.Add( Language.listId[ "id75" ] );
_Name.Add( Language.listId[ "id76" ] );
_Name.Add( Language.listId[ "id77" ] );
_Name.Add( Language.listId[ "id78" ] );
_Name.Add( Language.listId[ "id79" ] );
_Name.Add( Language.listId[ "id80" ] );
_Name.Add( Language.listId[ "id81" ] );
_Name.Add( Language.listId[ "id82" ] );
_Name.Add( Language.listId[ "id83" ] );
_Name.Add( Language.listId[ "id84" ] );
_Name.Add( Language.listId[ "id85" ] );
_Name.Add( Language.listId[ "id86" ] );
_Name.Add( Language.listId[ "id87" ] );
_Name.Add( Language.listId[ "id88" ] );
_Name.Add( Language.listId[ "id1024" ] );
_Name.Add( Language.listId[ "id1027" ] );
_Name.Add( Language.listId[ "id6146" ] );
_Name.Add( Language.listId[ "id6147" ] );
_Name.Add( Language.listId[ "id6148" ] );
_Name.Add( Language.listId[ "id6149" ] );
_Name.Add( Language.listId[ "id6150" ] );
_Name.Add( Language.listId[ "id6151" ] );

            return _Name;
            
        }
        
    }

    /// <summary>
    /// Keys id165 through id181 fill indices 0 to 16, id1028 and id1029 fill 17 and 18, and id6134
    /// through id6139 fill 19 to 24. The first run ends at id181, one key below id182, where
    /// Description_short begins.
    /// </summary>
    public SimpleJson.JSONArray Description_full {
        
        get {
            
            if( _Description_full != null ) {
                
                return _Description_full;
                
            }
            
            // As in the other getters, the new array is stored in the field and, once filled,
            // returned as the shared instance for all later reads.
            _Description_full = new SimpleJson.JSONArray();
            _Description_full.Add( Language.listId[ "id165" ] );
_Description_full.Add( Language.listId[ "id166" ] );
_Description_full.Add( Language.listId[ "id167" ] );
_Description_full.Add( Language.listId[ "id168" ] );
_Description_full.Add( Language.listId[ "id169" ] );
_Description_full.Add( Language.listId[ "id170" ] );
_Description_full.Add( Language.listId[ "id171" ] );
_Description_full.Add( Language.listId[ "id172" ] );
_Description_full.Add( Language.listId[ "id173" ] );
_Description_full.Add( Language.listId[ "id174" ] );
_Description_full.Add( Language.listId[ "id175" ] );
_Description_full.Add( Language.listId[ "id176" ] );
_Description_full.Add( Language.listId[ "id177" ] );
_Description_full.Add( Language.listId[ "id178" ] );
_Description_full.Add( Language.listId[ "id179" ] );
_Description_full.Add( Language.listId[ "id180" ] );
_Description_full.Add( Language.listId[ "id181" ] );
_Description_full.Add( Language.listId[ "id1028" ] );
_Description_full.Add( Language.listId[ "id1029" ] );
// This run's keys are numbered below those of Description_short (id6140) and Name (id6146), but it
// still fills indices 19 to 24. Position, not key number, is what matches entries across the three
// arrays.
_Description_full.Add( Language.listId[ "id6134" ] );
_Description_full.Add( Language.listId[ "id6135" ] );
_Description_full.Add( Language.listId[ "id6136" ] );
_Description_full.Add( Language.listId[ "id6137" ] );
_Description_full.Add( Language.listId[ "id6138" ] );
_Description_full.Add( Language.listId[ "id6139" ] );

			return _Description_full;
			
		}
		
	} 

} 

/// <summary>
/// Two uncached string lookups, id2159 for Win_Name and id2160 for Position, read from
/// Language.listId on every access.
/// </summary>
public class XAlliance_PlayerIn_TransferPower_Screen {

    public XAlliance_PlayerIn_TransferPower_Screen() {}

    public string Win_Name {

        get {

            return ( string )Language.listId[ "id2159" ];

        }

    }

    public string Position {

        get {

            return ( string )Language.listId[ "id2160" ];

        }

    }

} 

/// <summary>
/// Forty-two label properties, each an uncached lookup and cast, so the class holds no field state.
/// Most keys lie in id2688 through id2718, and the six per-kind Lost labels use id2819 through
/// id2824. The rest come from id1793, id2554, id2884, id2910 and id2911.
/// </summary>
public class XStronghold_Statistics_Common_Screen {

    public XStronghold_Statistics_Common_Screen() {}

    /// <summary>
    /// For cavalry, infantrymen, marksmen, killers, siege and spies, the Trained,
    /// Recovered…InInfirmary and DestroyedOfEnemy labels use three consecutive keys. Cavalry, for
    /// example, uses id2703, id2704 and id2705. Warriors is the exception, with id2691 and id2695
    /// and no DestroyedOfEnemy label.
    /// </summary>
    public string TrainedCavalry {

        get {

            return ( string )Language.listId[ "id2703" ];

        }

    }

    public string Wins {

        get {

            return ( string )Language.listId[ "id2692" ];

        }

    }

    public string Level {

        get {

            return ( string )Language.listId[ "id2911" ];

        }

    }

    public string DestroyedOfEnemyCavalry {

        get {

            return ( string )Language.listId[ "id2705" ];

        }

    }

    public string DistanceTraveledByArmyKm {

        get {

            return ( string )Language.listId[ "id2715" ];

        }

    }

    public string LostKillers {

        get {

            return ( string )Language.listId[ "id2822" ];

        }

    }

    public string TrainedInfantrymen {

        get {

            return ( string )Language.listId[ "id2697" ];

        }

    }

    public string LostSpies {

        get {

            return ( string )Language.listId[ "id2824" ];

        }

    }

    public string TrainedWarriors {

        get {

            return ( string )Language.listId[ "id2691" ];

        }

    }

    public string RatioKillsLosses {

        get {

            return ( string )Language.listId[ "id2690" ];

        }

    }

    public string Experience {

        get {

            return ( string )Language.listId[ "id2910" ];

        }

    }

    public string UnsuccessfulAttacks {

        get {

            return ( string )Language.listId[ "id2718" ];

        }

    }

    public string RecoveredSpiesInInfirmary {

        get {

            return ( string )Language.listId[ "id2713" ];

        }

    }

    public string TrainedSiege {

        get {

            return ( string )Language.listId[ "id2709" ];

        }

    }

    public string RecoveredCavalryInInfirmary {

        get {

            return ( string )Language.listId[ "id2704" ];

        }

    }

    public string RecoveredSiegeInInfirmary {

        get {

            return ( string )Language.listId[ "id2710" ];

        }

    }

    public string TrainedSpies {

        get {

            return ( string )Language.listId[ "id2712" ];

        }

    }

    public string LostSiege {

        get {

            return ( string )Language.listId[ "id2823" ];

        }

    }

    public string TotalAttacks {

        get {

            return ( string )Language.listId[ "id2716" ];

        }

    }

    public string LostInfantrymen {

        get {

            return ( string )Language.listId[ "id2819" ];

        }

    }

    /// <summary>
    /// Only this label comes from a key below id2000. Every other key in this class is id2554 or
    /// higher.
    /// </summary>
    public string SkillN {

        get {

            return ( string )Language.listId[ "id1793" ];

        }

    }

    public string RatioWinsDefeats {

        get {

            return ( string )Language.listId[ "id2694" ];

        }

    }

    public string RecoveredWarriorsInInfirmary {

        get {

            return ( string )Language.listId[ "id2695" ];

        }

    }

    public string DestroyedOfEnemyInfantrymen {

        get {

            return ( string )Language.listId[ "id2699" ];

        }

    }

    public string TrainedKillers {

        get {

            return ( string )Language.listId[ "id2706" ];

        }

    }

    public string DestroyedOfEnemySiege {

        get {

            return ( string )Language.listId[ "id2711" ];

        }

    }

    public string DestroyedEnemyForces {

        get {

            return ( string )Language.listId[ "id2688" ];

        }

    }

    public string MaxSizeOfTroop {

        get {

            return ( string )Language.listId[ "id2696" ];

        }

    }

    public string TrainedMarksmen {

        get {

            return ( string )Language.listId[ "id2700" ];

        }

    }

    public string LostForces {

        get {

            return ( string )Language.listId[ "id2689" ];

        }

    }

    public string Defeats {

        get {

            return ( string )Language.listId[ "id2693" ];

        }

    }

    public string RecoveredInfantrymenInInfirmary {

        get {

            return ( string )Language.listId[ "id2698" ];

        }

    }

    public string DestroyedOfEnemyKillers {

        get {

            return ( string )Language.listId[ "id2708" ];

        }

    }

    public string TotalBattles {

        get {

            return ( string )Language.listId[ "id2884" ];

        }

    }

    public string RecoveredMarksmenInInfirmary {

        get {

            return ( string )Language.listId[ "id2701" ];

        }

    }

    public string RecoveredKillersInInfirmary {

        get {

            return ( string )Language.listId[ "id2707" ];

        }

    }

    public string DestroyedOfEnemyMarksmen {

        get {

            return ( string )Language.listId[ "id2702" ];

        }

    }

    public string LostCavalry {

        get {

            return ( string )Language.listId[ "id2821" ];

        }

    }

    /// <summary>
    /// Uses id2554, outside the id2688 through id2718 block where the other ratio labels get their
    /// keys: RatioKillsLosses uses id2690 and RatioWinsDefeats uses id2694.
    /// </summary>
    public string RatioOfSuccessfulUnsuccessfulAttacks {

        get {

            return ( string )Language.listId[ "id2554" ];

        }

    }

    public string SuccessfulAttacks {

        get {

            return ( string )Language.listId[ "id2717" ];

        }

    }

    public string LostMarksmen {

        get {

            return ( string )Language.listId[ "id2820" ];

        }

    }

    /// <summary>
    /// Like every other property in this class, it has no cache. Its key is looked up only when the
    /// label is read, so nothing touches Language.listId when the object is constructed.
    /// </summary>
    public string DestroyedOfEnemySpies {

        get {

            return ( string )Language.listId[ "id2714" ];

        }

    }

} 
