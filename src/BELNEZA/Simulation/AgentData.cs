/*
 * Holds the per-agent configuration read from compact JSON keys, and builds independent copies of
 * it for the simulation. A static pool caches one deserialized template per distinct JSON string.
 * CreateAgent fetches or builds that template, copies it with Clone, sets the card ID and level on
 * the copy, and hands it to AgentUtility for level adjustment and damage-curve parsing.
 * CreateMultipleOfAgent and CreateMultiplesOfAgents repeat that call to build batches, and the
 * three attack-timing helpers turn HitSpeed into tick counts. All callers share the pool, and no
 * shown code removes entries from it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using System;

namespace BELNEZA.Simulation {
    //A class to contain all the data related to a agent.
    //This is in a plain class as multiple agents of the same type should not share the same exact data instance
    public class AgentData {
        /// <summary>
        /// Cache of templates keyed by the exact JSON text, so two strings that differ only in
        /// whitespace or key order get separate entries. A value is null when deserialization threw
        /// or the JSON was the literal null. That null stays cached, and every later CreateAgent
        /// for that string returns null.
        /// </summary>
        private static Dictionary<string,AgentData> AgentDataPool = new Dictionary<string, AgentData>();

        /// <summary>
        /// CardType, Level, Slot, SpawnX and SpawnY are JsonIgnore: they never come from the JSON
        /// and are zero on a fresh template. CreateAgent sets Level on each copy, and Clone carries
        /// all five over from its source.
        /// </summary>
        [JsonIgnore]
        public int CardType;
        [JsonIgnore]
        public int Level;
        [JsonIgnore]
        public int Slot;
        [JsonIgnore]
        public int SpawnX;
        [JsonIgnore]
        public int SpawnY;
        /// <summary>
        /// The remaining serialized fields take their JSON key from the attribute, not the field
        /// name. Renaming a C# field therefore keeps reading existing JSON, but changing a key
        /// string does not. A key missing from the JSON leaves the int at zero.
        /// </summary>
        [JsonProperty("dyo")]
        public int DistanceYOnly;
        [JsonProperty("btf")]
        public int TargetFriendly;
        [JsonProperty("bnt")]
        public int NotTargettable;
        [JsonProperty("bnf")]
        public int NotTransformable;
        [JsonProperty("bst")]
        public int Stationary;
        [JsonProperty("bsi")]
        public int SpecialIdentifier;
        [JsonProperty("bat")]
        public int AgentType;
        [JsonProperty("btg")]
        public int TargetType;
        [JsonProperty("bmv")]
        public int MoveType;
        [JsonProperty("bpt")]
        public int ProjectileType;        
        // generic util data
        [JsonProperty("bsk")]
        public int SpawnFromBase;
        [JsonProperty("bcp")]
        public int CanPush;      
        [JsonProperty("bts")]
        public int CanTargetStealth;
        [JsonProperty("hsp")]
        public int UseSelfProjectile;
        [JsonProperty("hda")]
        public int DieOnAttack;
        [JsonProperty("hao")]
        public int AttackOriginOnSelf;
        [JsonProperty("hfd")]
        public int AlwaysFacePlayer;
        [JsonProperty("hpt")]
        public int TrajectoryMultiplier;
        [JsonProperty("hde")]
        public int PrefabConfig;
        [JsonProperty("hdk")]
        public int DiagonalKnockback;
        // end     

        // move and lifetime data
        [JsonProperty("sms")]
        public int MoveSpeed;        
        [JsonProperty("scs")]
        public int ChargeMoveSpeed;
        [JsonProperty("sss")]
        public int StealthMoveSpeed;
        [JsonProperty("swt")]
        public int Weight;
        [JsonProperty("ssz")]
        public int Size;
        [JsonProperty("sbs")]
        public int BuildingSize;
        [JsonProperty("sdt")]
        public int DeployTime;
        [JsonProperty("sds")]
        public int SpawnTime;
        [JsonProperty("spt")]
        public int SpellTime;
        [JsonProperty("set")]
        public int SpellEndTime;
        [JsonProperty("sch")]
        public int ChargeTime;
        [JsonProperty("sst")]
        public int StealthTime;
        [JsonProperty("sct")]
        public int CustomTime;
        [JsonProperty("slt")]
        public int Lifetime;
        [JsonProperty("sit")]
        public int InstantLifetime;
        [JsonProperty("ssr")]
        public int ShieldRechargeTime;
        [JsonProperty("srt")]
        public int RemoveTime;
        [JsonProperty("sxt")]
        public int DestroyTime;
        [JsonProperty("swu")]
        public int WindupTime;
        [JsonProperty("seg")]
        public int EnergyGenerationTime;
        // end

        // combat data
        [JsonProperty("hhp")]
        public int Health;
        [JsonProperty("hsh")]
        public int Shield;
        [JsonProperty("hdr")]
        public int Drain;
        /// <summary>
        /// HitSpeed is the only input to the three attack-timing helpers below, which divide it by
        /// 33 to get ticks.
        /// </summary>
        [JsonProperty("hhs")]
        public int HitSpeed;
        [JsonProperty("hsi")]
        public int Sight;
        [JsonProperty("hrn")]
        public int Range;
        [JsonProperty("hsd")]
        public int SplashDiameter;
        [JsonProperty("hps")]
        public int ProjectileSpeed;
        [JsonProperty("hjm")]
        public int CanJumpRiver;
        [JsonProperty("hha")]
        public int ScanPreviousHordeAgentAttack;
        [JsonProperty("dtc")]
        public int TargetCount;
        [JsonProperty("ddt")]
        public int SeparateDamageOrders;
        [JsonProperty("dfv")]
        public int DamageFieldOfView;
        [JsonProperty("ddv")]
        public int DivideDamageForTargets;
        [JsonProperty("dbd")]
        public int Damage;
        [JsonProperty("dmd")]
        public int MaxDamage;
        [JsonProperty("dmc")]
        public int DamageMultiplierCount;
        [JsonProperty("dct")]
        public int CrownTowerDamage;         
        [JsonProperty("dcd")]
        public int ChargeDamage;
        [JsonProperty("dst")]
        public int StealthDamage;
        [JsonProperty("dcc")]
        public int ChargeCrownTowerDamage;
       
        [JsonProperty("ddd")]
        public int DeathDamage;       
        [JsonProperty("xtd")]
        public int DeathTurretDamage;
        [JsonProperty("ddi")]
        public int DeathDamageDiameter;
        [JsonProperty("dsd")]
        public int SpawnDamage;
        [JsonProperty("ytd")]
        public int SpawnTurretDamage;
        [JsonProperty("dsi")]
        public int SpawnDamageDiameter;
        [JsonProperty("hdc")]
        public int MoveDamage;
        [JsonProperty("zkf")]
        public int KnockbackForce;
        [JsonProperty("zkd")]
        public int KnockbackDecay;
        [JsonProperty("ykf")]
        public int SpawnKnockbackForce;
        [JsonProperty("ykd")]
        public int SpawnKnockbackDecay;
        [JsonProperty("xkf")]
        public int DeathKnockbackForce;
        [JsonProperty("xkd")]
        public int DeathKnockbackDecay;
        // end

        // swarm data
        [JsonProperty("gro")]
        public string GrowthFormula = string.Empty;
        /// <summary>
        /// CardID is not read from JSON; CreateAgent sets it on each copy, and Clone copies it from
        /// its source.
        /// </summary>
        [JsonIgnore]
        public string CardID = string.Empty;
        /// <summary>
        /// Every list field starts as an empty list here, so a template whose JSON omits the key
        /// still has a non-null list for Clone to AddRange from.
        /// </summary>
        [JsonProperty("wpn")]
        public List<string> SpawnUnitID = new List<string>();
        [JsonProperty("wpl")]
        public string SpawnLayout = string.Empty;
        [JsonProperty("wpc")]
        public List<int> SpawnCount = new List<int>();
        [JsonProperty("wlo")]
        public int SpawnLevelOffset;
        [JsonProperty("wdt")]
        public int SpawnActDelay;
        [JsonProperty("wdd")]
        public int SpawnDeployDelay;
        [JsonProperty("wsf")]
        public int SpawnFrequency;
        [JsonProperty("wfo")]
        public int SpawnFrameOffset;
        [JsonProperty("vpn")]
        public List<string> SpawnOnDeathUnitID = new List<string>();
        [JsonProperty("vpl")]
        public string SpawnOnDeathLayout = string.Empty;
        [JsonProperty("vpc")]
        public List<int> SpawnOnDeathCount = new List<int>();
        [JsonProperty("vlo")]
        public int SpawnOnDeathLevelOffset;
        [JsonProperty("vdt")]
        public int SpawnOnDeathActDelay;
        [JsonProperty("vdd")]
        public int SpawnOnDeathDeployDelay;
        [JsonProperty("upn")]
        public List<string> SpawnOnSpawnUnitID = new List<string>();
        [JsonProperty("upl")]
        public string SpawnOnSpawnLayout = string.Empty;
        [JsonProperty("upc")]
        public List<int> SpawnOnSpawnCount = new List<int>();
        [JsonProperty("ulo")]
        public int SpawnOnSpawnLevelOffset;        
        [JsonProperty("udt")]
        public int SpawnOnSpawnActDelay;
        [JsonProperty("udd")]
        public int SpawnOnSpawnDeployDelay;
        [JsonProperty("rpn")]
        public List<string> SpawnCustomUnitID = new List<string>();
        [JsonProperty("rpl")]
        public string SpawnCustomLayout = string.Empty;
        [JsonProperty("rpc")]
        public List<int> SpawnCustomCount = new List<int>();
        [JsonProperty("rlo")]
        public int SpawnCustomLevelOffset;        
        [JsonProperty("rdt")]
        public int SpawnCustomActDelay;
        [JsonProperty("rdd")]
        public int SpawnCustomDeployDelay;
        // end

        //leveling data
        [JsonProperty("lcm")]
        public int LevelCommon;
        [JsonProperty("lrr")]
        public int LevelRare;
        [JsonProperty("lep")]
        public int LevelEpic;
        [JsonProperty("lle")]
        public int LevelLegendary;
        // end

        //transformation
        [JsonProperty("tpn")]
        public List<string> TransformationIDs = new List<string>();
        [JsonProperty("tlo")]
        public int TransformationLevelOffset;
        [JsonProperty("tdu")]
        public int TransformationDuration;
        [JsonProperty("tdi")]
        public int TransformationDiameter;
        [JsonProperty("tsc")]
        public int TransformationSchedule;
        // end

        // status effect data
        [JsonProperty("zfd")]
        public int FreezeDuration;
        [JsonProperty("zsd")]
        public int StunDuration;
        [JsonProperty("zsl")]
        public int SlowDuration;
        [JsonProperty("zbo")]
        public int BoostDuration;
        [JsonProperty("zim")]
        public int ImmuneDuration;
        [JsonProperty("zst")]
        public int StoneDuration;

        [JsonProperty("zfdc")]
        public int FreezeDurationCombo;
        [JsonProperty("zsdc")]
        public int StunDurationCombo;
        [JsonProperty("zslc")]
        public int SlowDurationCombo;
        [JsonProperty("zboc")]
        public int BoostDurationCombo;
        [JsonProperty("zimc")]
        public int ImmuneDurationCombo;
        [JsonProperty("zstc")]
        public int StoneDurationCombo;

        [JsonProperty("yfd")]
        public int FreezeDurationOnSpawn;
        [JsonProperty("ysd")]
        public int StunDurationOnSpawn;
        [JsonProperty("ysl")]
        public int SlowDurationOnSpawn;
        [JsonProperty("ybo")]
        public int BoostDurationOnSpawn;
        [JsonProperty("yim")]
        public int ImmuneDurationOnSpawn;
        [JsonProperty("yst")]
        public int StoneDurationOnSpawn;

        [JsonProperty("xfd")]
        public int FreezeDurationOnDeath;
        [JsonProperty("xsd")]
        public int StunDurationOnDeath;
        [JsonProperty("xsl")]
        public int SlowDurationOnDeath;
        [JsonProperty("xbo")]
        public int BoostDurationOnDeath;
        [JsonProperty("xim")]
        public int ImmuneDurationOnDeath;
        [JsonProperty("xst")]
        public int StoneDurationOnDeath;
        // end

        // special behaviors
        [JsonProperty("sps")]
        public int SpecialBehaviorSpawn;        
        [JsonProperty("spa")]
        public int SpecialBehaviorAct;        
        [JsonProperty("spd")]
        public int SpecialBehaviorDeath;        
        // end

        [JsonProperty("id")]
        public string DataID = string.Empty;
        [JsonProperty("pro")]
        public string ProgramID = string.Empty;
        /// <summary>
        /// DamageCurveString is the serialized form of the curve; Clone copies its entries into the
        /// copy's own list.
        /// </summary>
        [JsonProperty("dcv")]
        public List<string> DamageCurveString = new List<string>();
        /// <summary>
        /// AttackLayout is neither serialized nor copied by Clone, so every instance returned by
        /// CreateAgent starts with an empty string here.
        /// </summary>
        [JsonIgnore]
        public string AttackLayout = string.Empty;
        /// <summary>
        /// DamageCurveValues is also skipped by Clone, so each copy begins with its own empty
        /// dictionary; CreateAgent calls AgentUtility.ParseDamageCurve on the copy after level
        /// adjustment.
        /// </summary>
        [JsonIgnore]
        public Dictionary<int,int> DamageCurveValues = new Dictionary<int, int>();

        /// <summary>
        /// Integer division truncates: HitSpeed 1000 gives 30 ticks (1000 / 33 is about 30.3), and
        /// any HitSpeed below 33 gives 0.
        /// </summary>
        public int GetAttackWaitTicks(){
            return HitSpeed / 33;
        }

        /// <summary>
        /// Returns the ticks in the first half of an attack. When HitSpeed is not a multiple of
        /// 200, 100 is added before halving, so this half is longer than the one from
        /// GetAttackEndWaitTicks. Example: HitSpeed 1100 leaves remainder 100 and becomes 1200, and
        /// 1200 / 33 / 2 is about 18.2 before FInt's IntValue converts it. HitSpeed 1000 has
        /// remainder 0 and gives about 15.2.
        /// </summary>
        public int GetAttackStartWaitTicks(){
            int waitTime = HitSpeed;
            // C#'s remainder takes the sign of HitSpeed, so a zero or negative HitSpeed never
            // enters this branch.
            if( HitSpeed % 200 > 0 ){ 
                waitTime += 100;
            }
            // The division runs in FInt rather than int, so the halving works on the fractional
            // tick count and not on one already truncated by integer division.
            return ( ( FInt )waitTime / ( FInt )33 / ( FInt )2 ).IntValue;
        }

        /// <summary>
        /// Mirror of GetAttackStartWaitTicks: the same remainder test subtracts 100 instead of
        /// adding it. For HitSpeed 1100 this gives 1000 / 33 / 2, about 15.2, against about 18.2
        /// for the start half. With a multiple of 200 such as 1000, both halves get the same value.
        /// </summary>
        public int GetAttackEndWaitTicks(){
            int waitTime = HitSpeed;
            if( HitSpeed % 200 > 0 ){ 
                waitTime -= 100;
            }
            // The two halves are computed independently of GetAttackWaitTicks, from the raw
            // HitSpeed each time.
            return ( ( FInt )waitTime / ( FInt )33 / ( FInt )2 ).IntValue;
        }

        /// <summary>
        /// Deserializes json into a new template and stores it in the pool. It returns null when
        /// json is already pooled, so it only works after a ContainsKey check, as CreateAgent does;
        /// called directly for a cached string, it gives null, not the cached template. The
        /// returned object is the pooled instance itself, so changing it alters what every later
        /// copy starts from.
        /// </summary>
        public static AgentData CreateAgentData( string json ) {
            // A null json makes Dictionary.ContainsKey throw ArgumentNullException before
            // deserialization is tried.
            if ( !AgentDataPool.ContainsKey( json ) ) {
                AgentData tempAgentData = null;                
                // Any exception from Json.NET is swallowed, leaving tempAgentData null; the
                // failure is then cached like a success.
                try {
                    tempAgentData = JsonConvert.DeserializeObject<AgentData>( json );
                }
                catch( Exception ) {
                }
                // Add runs even when deserialization failed, so a bad string is parsed once and
                // afterwards always resolves to null from the pool.
                AgentDataPool.Add( json , tempAgentData );
                
                return tempAgentData;
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// Builds one ready-to-use instance. It looks up or creates the template for json, copies
        /// it so the pooled object stays untouched, and sets CardID and Level on the copy. It then
        /// runs level adjustment and damage-curve parsing. It returns null when the template is
        /// null, since Clone passes null through and the guard skips the AgentUtility calls.
        /// </summary>
        public static AgentData CreateAgent( string cardID , int level , string json ) {
            AgentData tempAgentData = null;
            if( AgentDataPool.ContainsKey( json )) {
                tempAgentData = AgentDataPool[ json ];
            }
            else {                
                tempAgentData = CreateAgentData( json );
            }
            
            // Copying before any assignment keeps the shared template unchanged. Writing CardID or
            // Level to tempAgentData instead would carry into every later agent built from the
            // same JSON.
            AgentData finalAgentData = Clone( tempAgentData );            
            if ( finalAgentData != null ) {
                finalAgentData.CardID = cardID;
                // Level must be set before GetAgentDataForLevel, which receives the copy carrying
                // it.
                finalAgentData.Level = level;

                // The return value replaces finalAgentData, so whatever instance
                // GetAgentDataForLevel returns is the one that gets parsed and returned;
                // ParseDamageCurve runs on that result.
                finalAgentData = AgentUtility.GetAgentDataForLevel( finalAgentData );
                AgentUtility.ParseDamageCurve( finalAgentData );
            }
            return finalAgentData;
        }

        /// <summary>
        /// Calls CreateAgent count times, so each element is a separate copy that can change
        /// without affecting the others. A count of zero or less gives an empty list. If the
        /// template for json is null, the list holds count null entries.
        /// </summary>
        public static List<AgentData> CreateMultipleOfAgent( string cardID , int level , string json , int count ) {
            List<AgentData> agentDataList = new List<AgentData>();
            for ( int i = 0; i < count; i++ ) {
                agentDataList.Add( CreateAgent( cardID , level , json ) );
            }
            return agentDataList;
        }

        /// <summary>
        /// Builds agents for several JSON strings in order, pairing jsons[j] with counts[j]. When
        /// counts is shorter than jsons, the missing counts default to 1, and extra counts are
        /// ignored. Example: jsons [a, b, c] with counts [3, 0] yields three agents from a, none
        /// from b and one from c. All of them share the given cardID and level.
        /// </summary>
        public static List<AgentData> CreateMultiplesOfAgents( string cardID , int level , List<string> jsons , List<int> counts ) {            
            List<AgentData> agentDataList = new List<AgentData>();
            for ( int j = 0; j < jsons.Count; j++ ) {
                int count = 1;
                if ( counts.Count > j ) {
                    count = counts[ j ];
                }
                agentDataList.AddRange( CreateMultipleOfAgent( cardID , level , jsons[ j ] , count ) );
            }
            return agentDataList;
        }
        
        /// <summary>
        /// Makes a field-by-field copy of agentData, returning null for null input. Each list gets
        /// a fresh list filled by AddRange, so changing a copy's list never changes the source;
        /// strings and ints are plain assignments. AttackLayout and DamageCurveValues are not
        /// copied and keep their defaults. A field added to the class also needs a line here, or
        /// copies will hold its default.
        /// </summary>
        public static AgentData Clone( AgentData agentData ) {            
            if ( agentData == null ) {
                return null;
            }
            // Starting from new AgentData() gives the copy its own empty lists and dictionary,
            // which the AddRange calls below fill.
            AgentData clone = new AgentData();
            // id and logic
            clone.DataID = agentData.DataID;
            clone.GrowthFormula = agentData.GrowthFormula;
            clone.ProgramID = agentData.ProgramID;
            clone.CardID = agentData.CardID;
            clone.CardType = agentData.CardType;
            clone.Level = agentData.Level;
            clone.Slot = agentData.Slot;
            clone.SpawnX = agentData.SpawnX;
            clone.SpawnY = agentData.SpawnY;
            // special modifiers
            clone.DistanceYOnly = agentData.DistanceYOnly;
            clone.TargetFriendly = agentData.TargetFriendly;
            clone.NotTargettable = agentData.NotTargettable;
            clone.NotTransformable = agentData.NotTransformable;
            clone.Stationary = agentData.Stationary;
            clone.SpecialIdentifier = agentData.SpecialIdentifier;
            clone.AgentType = agentData.AgentType;
            clone.TargetType = agentData.TargetType;
            clone.MoveType = agentData.MoveType;
            clone.ProjectileType = agentData.ProjectileType;
            // gameplay helper
            clone.SpawnFromBase = agentData.SpawnFromBase;
            clone.CanPush = agentData.CanPush;
            clone.CanTargetStealth = agentData.CanTargetStealth;
            clone.UseSelfProjectile = agentData.UseSelfProjectile;
            clone.DieOnAttack = agentData.DieOnAttack;
            clone.AttackOriginOnSelf = agentData.AttackOriginOnSelf;
            clone.AlwaysFacePlayer = agentData.AlwaysFacePlayer;
            clone.TrajectoryMultiplier = agentData.TrajectoryMultiplier;
            clone.PrefabConfig = agentData.PrefabConfig;
            clone.DiagonalKnockback = agentData.DiagonalKnockback;
            // move and lifetime
            clone.MoveSpeed = agentData.MoveSpeed;
            clone.ChargeMoveSpeed = agentData.ChargeMoveSpeed;
            clone.StealthMoveSpeed = agentData.StealthMoveSpeed;
            clone.Weight = agentData.Weight;
            clone.Size = agentData.Size;
            clone.BuildingSize = agentData.BuildingSize;
            clone.DeployTime = agentData.DeployTime;
            clone.SpawnTime = agentData.SpawnTime;
            clone.SpellTime = agentData.SpellTime;
            clone.SpellEndTime = agentData.SpellEndTime;
            clone.ChargeTime = agentData.ChargeTime;
            clone.StealthTime = agentData.StealthTime;
            clone.CustomTime = agentData.CustomTime;
            clone.Lifetime = agentData.Lifetime;
            clone.InstantLifetime = agentData.InstantLifetime;
            clone.ShieldRechargeTime = agentData.ShieldRechargeTime;
            clone.RemoveTime = agentData.RemoveTime;
            clone.DestroyTime = agentData.DestroyTime;
            clone.WindupTime = agentData.WindupTime;
            clone.EnergyGenerationTime = agentData.EnergyGenerationTime;
            // combat
            clone.Health = agentData.Health;
            clone.Shield = agentData.Shield;
            clone.Drain = agentData.Drain;
            clone.HitSpeed = agentData.HitSpeed;
            clone.Sight = agentData.Sight;
            clone.Range = agentData.Range;
            clone.SplashDiameter = agentData.SplashDiameter;
            clone.ProjectileSpeed = agentData.ProjectileSpeed;
            clone.CanJumpRiver = agentData.CanJumpRiver;
            clone.ScanPreviousHordeAgentAttack = agentData.ScanPreviousHordeAgentAttack;
            // Copied element by element into the copy's own list, not by sharing the source list.
            clone.DamageCurveString.AddRange( agentData.DamageCurveString );
            clone.TargetCount = agentData.TargetCount;
            clone.SeparateDamageOrders = agentData.SeparateDamageOrders;
            clone.DamageFieldOfView = agentData.DamageFieldOfView;
            clone.DivideDamageForTargets = agentData.DivideDamageForTargets;
            clone.Damage = agentData.Damage;
            clone.StealthDamage = agentData.StealthDamage;
            clone.MaxDamage = agentData.MaxDamage;
            clone.DamageMultiplierCount = agentData.DamageMultiplierCount;
            clone.CrownTowerDamage = agentData.CrownTowerDamage;            
            clone.ChargeDamage = agentData.ChargeDamage;
            clone.ChargeCrownTowerDamage = agentData.ChargeCrownTowerDamage;            
            clone.DeathDamage = agentData.DeathDamage;            
            clone.DeathTurretDamage = agentData.DeathTurretDamage; 
            clone.DeathDamageDiameter = agentData.DeathDamageDiameter;
            clone.SpawnDamage = agentData.SpawnDamage;
            clone.SpawnTurretDamage = agentData.SpawnTurretDamage;
            clone.SpawnDamageDiameter = agentData.SpawnDamageDiameter;
            clone.MoveDamage = agentData.MoveDamage;
            clone.KnockbackForce = agentData.KnockbackForce;
            clone.KnockbackDecay = agentData.KnockbackDecay;
            clone.SpawnKnockbackForce = agentData.SpawnKnockbackForce;
            clone.SpawnKnockbackDecay = agentData.SpawnKnockbackDecay;
            clone.DeathKnockbackForce = agentData.DeathKnockbackForce;           
            clone.DeathKnockbackDecay = agentData.DeathKnockbackDecay;
            // swarm
            clone.SpawnUnitID.AddRange( agentData.SpawnUnitID );
            clone.SpawnLayout = agentData.SpawnLayout;
            clone.SpawnCount.AddRange( agentData.SpawnCount );
            clone.SpawnLevelOffset = agentData.SpawnLevelOffset;
            clone.SpawnActDelay = agentData.SpawnActDelay;
            clone.SpawnDeployDelay = agentData.SpawnDeployDelay;
            clone.SpawnFrequency = agentData.SpawnFrequency;
            clone.SpawnFrameOffset = agentData.SpawnFrameOffset;
            clone.SpawnOnDeathUnitID.AddRange( agentData.SpawnOnDeathUnitID );
            clone.SpawnOnDeathLayout = agentData.SpawnOnDeathLayout;
            clone.SpawnOnDeathCount.AddRange( agentData.SpawnOnDeathCount );
            clone.SpawnOnDeathLevelOffset = agentData.SpawnOnDeathLevelOffset;
            clone.SpawnOnDeathActDelay = agentData.SpawnOnDeathActDelay;
            clone.SpawnOnDeathDeployDelay = agentData.SpawnOnDeathDeployDelay;
            clone.SpawnOnSpawnUnitID.AddRange( agentData.SpawnOnSpawnUnitID );
            clone.SpawnOnSpawnLayout = agentData.SpawnOnSpawnLayout;
            clone.SpawnOnSpawnCount.AddRange( agentData.SpawnOnSpawnCount );
            clone.SpawnOnSpawnLevelOffset = agentData.SpawnOnSpawnLevelOffset;
            clone.SpawnOnSpawnActDelay = agentData.SpawnOnSpawnActDelay;
            clone.SpawnOnSpawnDeployDelay = agentData.SpawnOnSpawnDeployDelay;
            clone.SpawnCustomUnitID.AddRange( agentData.SpawnCustomUnitID );
            clone.SpawnCustomLayout = agentData.SpawnCustomLayout;
            clone.SpawnCustomCount.AddRange( agentData.SpawnCustomCount );
            clone.SpawnCustomLevelOffset = agentData.SpawnCustomLevelOffset;
            clone.SpawnCustomActDelay = agentData.SpawnCustomActDelay;
            clone.SpawnCustomDeployDelay = agentData.SpawnCustomDeployDelay;
            // leveling data
            clone.LevelCommon = agentData.LevelCommon;
            clone.LevelRare = agentData.LevelRare;
            clone.LevelEpic = agentData.LevelEpic;
            clone.LevelLegendary = agentData.LevelLegendary;
            // transformation
            clone.TransformationIDs.AddRange( agentData.TransformationIDs );
            clone.TransformationLevelOffset = agentData.TransformationLevelOffset;
            clone.TransformationDuration = agentData.TransformationDuration;
            clone.TransformationDiameter = agentData.TransformationDiameter;
            clone.TransformationSchedule = agentData.TransformationSchedule;
            // status effect data
            clone.FreezeDuration = agentData.FreezeDuration;
            clone.StunDuration = agentData.StunDuration;
            clone.SlowDuration = agentData.SlowDuration;
            clone.BoostDuration = agentData.BoostDuration;
            clone.ImmuneDuration = agentData.ImmuneDuration;
            clone.StoneDuration = agentData.StoneDuration;
            clone.FreezeDurationCombo = agentData.FreezeDurationCombo;
            clone.StunDurationCombo = agentData.StunDurationCombo;
            clone.SlowDurationCombo = agentData.SlowDurationCombo;
            clone.BoostDurationCombo = agentData.BoostDurationCombo;
            clone.ImmuneDurationCombo = agentData.ImmuneDurationCombo;
            clone.StoneDurationCombo = agentData.StoneDurationCombo;
            clone.FreezeDurationOnSpawn = agentData.FreezeDurationOnSpawn;
            clone.StunDurationOnSpawn = agentData.StunDurationOnSpawn;
            clone.SlowDurationOnSpawn = agentData.SlowDurationOnSpawn;
            clone.BoostDurationOnSpawn = agentData.BoostDurationOnSpawn;
            clone.ImmuneDurationOnSpawn = agentData.ImmuneDurationOnSpawn;
            clone.StoneDurationOnSpawn = agentData.StoneDurationOnSpawn;
            clone.FreezeDurationOnDeath = agentData.FreezeDurationOnDeath;
            clone.StunDurationOnDeath = agentData.StunDurationOnDeath;
            clone.SlowDurationOnDeath = agentData.SlowDurationOnDeath;
            clone.BoostDurationOnDeath = agentData.BoostDurationOnDeath;
            clone.ImmuneDurationOnDeath = agentData.ImmuneDurationOnDeath;
            clone.StoneDurationOnDeath = agentData.StoneDurationOnDeath;
            clone.SpecialBehaviorSpawn = agentData.SpecialBehaviorSpawn;
            clone.SpecialBehaviorAct = agentData.SpecialBehaviorAct;
            clone.SpecialBehaviorDeath = agentData.SpecialBehaviorDeath;

            // The returned copy is not added to AgentDataPool; only templates built by
            // CreateAgentData are stored there.
            return clone;
        }
    }
}
