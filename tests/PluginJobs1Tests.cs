/*
 * Checks jobs P1 to P9 by building game objects with Make, switching entries with Set and calling
 * the game's own methods, so each check passes through the loaded patches. Helpers set up the
 * common scenes: a collider overhead as cover, a player, a plant in rain, a crop that can be
 * picked. Objects are often made inactive, edited, then activated, so a patch that runs on
 * activation sees the edited values.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tweaks.Tests
{
    /// <summary>Jobs P1-P9 through the plug-in as started, each on the game's own methods.</summary>
    public class PluginJobs1Tests : PluginTest
    {
        public PluginJobs1Tests(PluginHost host) : base(host) { }

        /// <summary>
        /// The collider sits 3 units above the point, which is enough to count as cover for the
        /// beehive and plant checks.
        /// </summary>
        private GameObject Roof(Vector3 at)
        {
            GameObject roof = Make("roof", typeof(Collider));
            roof.transform.position = at + new Vector3(0f, 3f, 0f);
            return roof;
        }

        private Player Player() => Make("player", typeof(Player)).GetComponent<Player>();

        // P1
        [Fact]
        public void FireLightsAreScaledOnceAndHandheldOnlyWhenIncluded()
        {
            // Made inactive so both child lights exist before the fireplace is switched on.
            // Defaults are 1 intensity and 10 range, as the lone torch below shows, so 1.5 and 20
            // mean one scaling of ×1.5 and ×2. The flame carries both a Light and a LightFlicker,
            // yet it is still scaled only once.
            GameObject fire = Make("fire", null, false, typeof(Fireplace));
            GameObject flame = Make("flame", fire.transform, false, typeof(Light), typeof(LightFlicker));
            GameObject glow = Make("glow", fire.transform, false, typeof(Light));
            flame.SetActive(true);
            glow.SetActive(true);
            fire.SetActive(true);
            Assert.Equal(1.5f, Field<float>(flame.GetComponent<LightFlicker>(), "m_baseIntensity"));
            Assert.Equal(20f, flame.GetComponent<Light>().range);
            Assert.Equal(1.5f, glow.GetComponent<Light>().intensity);
            Assert.Equal(20f, glow.GetComponent<Light>().range);

            // A torch with no Fireplace above it keeps 1 and 10 until LightIncludeHandheld is on.
            // After that, a newly made torch gets the same 1.5 and 20.
            LightFlicker lone = Make("torch", typeof(Light), typeof(LightFlicker)).GetComponent<LightFlicker>();
            Assert.Equal(1f, Field<float>(lone, "m_baseIntensity"));
            Assert.Equal(10f, lone.GetComponent<Light>().range);
            Set("LightIncludeHandheld", true);
            lone = Make("torch", typeof(Light), typeof(LightFlicker)).GetComponent<LightFlicker>();
            Assert.Equal(1.5f, Field<float>(lone, "m_baseIntensity"));
            Assert.Equal(20f, lone.GetComponent<Light>().range);
        }

        // P2
        [Fact]
        public void NoBuildLocationAllowsBuildingWhileEnabled()
        {
            Make("altar", typeof(Location));
            Vector3 inside = new Vector3(5f, 0f, 0f);
            // The point 5 units from the altar is inside its no-build area. While the job is on,
            // the area is reported as open.
            Assert.False(Location.IsInsideNoBuildLocation(inside));
            Set("NoBuildZoneEnabled", false);
            Assert.True(Location.IsInsideNoBuildLocation(inside));
        }

        /// <summary>
        /// Sets the ghost through reflection, lets the game judge it, then reads the status the
        /// game stored.
        /// </summary>
        private static Player.PlacementStatus Place(Player player, Piece piece)
        {
            SetField(player, "m_placementGhost", piece.gameObject);
            player.UpdatePlacementGhost(false);
            return player.m_placementStatus;
        }

        /// <summary>
        /// The order is ground piece, ground only, cultivated ground only, allowed in dungeons. The
        /// expected arrays below follow this order.
        /// </summary>
        private static bool[] Flags(Piece p) => new[] { p.m_groundPiece, p.m_groundOnly, p.m_cultivatedGroundOnly, p.m_allowedInDungeons };

        // P3
        [Fact]
        public void IndoorsAForbiddenPieceCanBePlacedAndKeepsItsFlags()
        {
            Player player = Player();
            player.m_interior = true;
            Piece piece = Make("ghost", typeof(Piece)).GetComponent<Piece>();
            piece.m_groundPiece = piece.m_groundOnly = piece.m_cultivatedGroundOnly = true;
            Assert.Equal(global::Player.PlacementStatus.Valid, Place(player, piece));
            // The piece can be placed indoors, yet m_allowedInDungeons reads false afterwards. The
            // patch changes flags only for the duration of the call.
            Assert.Equal(new[] { true, true, true, false }, Flags(piece));
        }

        [Fact]
        public void GhostFlagsAreRestoredToTheirOwnValuesAfterEachCall()
        {
            Player player = Player();
            player.m_interior = true;
            Piece piece = Make("ghost", typeof(Piece)).GetComponent<Piece>();
            piece.m_groundOnly = true;
            piece.m_allowedInDungeons = true;
            // Two rounds show the flags come back to their own values on every call, not only on
            // the first one.
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal(global::Player.PlacementStatus.Valid, Place(player, piece));
                Assert.Equal(new[] { false, true, false, true }, Flags(piece));
            }
            Set("DungeonBuildEnabled", false);
            // With the job off, a ground-only piece indoors again needs ground.
            Assert.Equal(global::Player.PlacementStatus.NeedsGround, Place(player, piece));
        }

        // P4
        [Fact]
        public void ExtensionsReachTheirStationFarAndStandCloseTogether()
        {
            // Both extensions are made at the same spot, so with spacing on they do not block each
            // other at distance 1.
            StationExtension ext = Make("cutter", typeof(StationExtension), typeof(Collider)).GetComponent<StationExtension>();
            Make("tanning", typeof(StationExtension), typeof(Collider));
            Assert.Equal(50f, ext.m_maxStationDistance);
            Assert.False(ext.OtherExtensionInRange(1f));
            Set("StationSpacingEnabled", false);
            Assert.True(ext.OtherExtensionInRange(1f));
        }

        [Fact]
        public void StationDistanceOfZeroOrLessIsUnlimited()
        {
            Set("StationDistance", 0f);
            foreach (float d in new[] { 0f, -3f })
            {
                // The entry is written directly for -3 after Set gave 0. Each new extension reads
                // the current value, and any value of 0 or below gives 100000.
                PluginHost.Entry<float>("StationDistance").Value = d;
                Assert.Equal(100000f, Make("cutter", typeof(StationExtension)).GetComponent<StationExtension>().m_maxStationDistance);
            }
        }

        // P5
        [Fact]
        public void BeehiveHangsFromCeilingsAndWorksUnderARoof()
        {
            // Starts inactive so m_groundPiece can be set to true before activation. Activation
            // then clears it, which lets the hive hang from ceilings.
            GameObject go = Make("hive", null, false, typeof(Piece), typeof(Beehive));
            go.GetComponent<Piece>().m_groundPiece = true;
            go.SetActive(true);
            Assert.False(go.GetComponent<Piece>().m_groundPiece);

            Roof(go.transform.position);
            Beehive hive = go.GetComponent<Beehive>();
            Assert.True(hive.HaveFreeSpace());
            Set("BeehiveIgnoreCoverEnabled", false);
            Assert.False(hive.HaveFreeSpace());
        }

        // P6
        private Plant RainyPlant()
        {
            // m_wet on the EnvMan stands for rain in the plant checks.
            Make("env", typeof(EnvMan)).GetComponent<EnvMan>().m_wet = true;
            return Make("plant", typeof(ZNetView), typeof(Plant)).GetComponent<Plant>();
        }

        /// <summary>
        /// The plant time is stored in the ZDO as ticks.
        /// </summary>
        private static long PlantTime(Plant plant) => Field<ZNetView>(plant, "m_nview").GetZDO().GetLong(ZDOVars.s_plantTime);

        /// <summary>Seconds the plant time moved back over a tick after the given wait.</summary>
        private static double Rewound(Plant plant, float wait)
        {
            long before = PlantTime(plant);
            Time.Advance(wait);
            plant.SUpdate();
            // A positive result means the plant time moved earlier, so the plant grew as if that
            // many extra seconds had passed.
            return TimeSpan.FromTicks(before - PlantTime(plant)).TotalSeconds;
        }

        [Fact]
        public void RainRewindsAnUncoveredPlantByElapsedTimesMultiplierLessOne()
        {
            Plant plant = RainyPlant();
            Assert.Equal(0, Rewound(plant, 1f));
            // A 6 s wait gives 6 s of rewind, which is 6 × (2 − 1), so the default multiplier
            // behaves as 2.
            Assert.Equal(6, Rewound(plant, 6f), 3);
        }

        [Fact]
        public void RainGrowthKeepsItsWindowsAndSkipsCoveredPlants()
        {
            Set("RainGrowthMultiplier", 3f);
            Plant plant = RainyPlant();
            Assert.Equal(0, Rewound(plant, 1f)); // first tick only records the time
            Assert.Equal(0, Rewound(plant, 4f)); // under 5 s: nothing, and the wait goes on
            Assert.Equal(12, Rewound(plant, 2f), 3); // 6 s since the first tick, x (3 - 1)
            Assert.Equal(0, Rewound(plant, 301f)); // over 300 s: skipped, measured anew from here
            // After the skipped tick, the next 6 s wait again gives 6 × (3 − 1) = 12. Timing
            // restarts at the skipped tick.
            Assert.Equal(12, Rewound(plant, 6f), 3);

            Roof(plant.transform.position);
            // With a roof 3 units above, the plant counts as covered and rain no longer rewinds
            // it.
            Assert.Equal(0, Rewound(plant, 6f));
        }

        // P7
        /// <summary>Sums and removes the stacks dropped from the item prefab.</summary>
        private static int Dropped(GameObject item)
        {
            // Stacks are found by their clone name and destroyed, so the next pick starts counting
            // from zero.
            ItemDrop[] drops = UnityEngine.Object.FindObjectsOfType<ItemDrop>().Where(d => d.name == item.name + "(Clone)").ToArray();
            foreach (ItemDrop d in drops) UnityEngine.Object.Destroy(d.gameObject);
            return drops.Sum(d => d.m_itemData.m_stack);
        }

        /// <summary>
        /// Every crop yields 2 items. A grown crop comes from Plant.Grow, which marks its ZDO with
        /// TweaksIsCrop. An ungrown one is a plain Pickable with no mark.
        /// </summary>
        private Pickable Crop(GameObject item, bool grown)
        {
            GameObject ripe = Make("ripe", typeof(ZNetView), typeof(Pickable));
            ripe.GetComponent<Pickable>().m_itemPrefab = item;
            ripe.GetComponent<Pickable>().m_amount = 2;
            if (!grown) return ripe.GetComponent<Pickable>();
            Plant plant = Make("plant", typeof(ZNetView), typeof(Plant)).GetComponent<Plant>();
            plant.m_grownPrefab = ripe;
            GameObject crop = plant.Grow();
            Assert.True(crop.GetComponent<ZNetView>().GetZDO().GetBool("TweaksIsCrop"));
            return crop.GetComponent<Pickable>();
        }

        private static int Pick(Pickable p, GameObject item)
        {
            p.RPC_Pick(0L, 0);
            // Removes the instance that Grow created. The ungrown Pickable has no clone name and
            // is left in place.
            if (p.name.EndsWith("(Clone)")) UnityEngine.Object.Destroy(p.gameObject);
            return Dropped(item);
        }

        [Fact]
        public void GrownCropPickedNearABeehiveDropsTheBonus()
        {
            // A chance of 1 makes the bonus certain, so counts are exact.
            Set("BeehiveYieldChance", 1f);
            GameObject item = Make("barley", typeof(ItemDrop));
            GameObject hive = Make("hive", typeof(Beehive), typeof(Collider));
            hive.transform.position = new Vector3(10f, 0f, 0f);
            // A grown crop with a hive 10 units away gives 2 + 1 = 3. A crop that was not grown
            // gives 2. A hive at 30 is too far and gives 2 again.
            Assert.Equal(3, Pick(Crop(item, true), item));
            Assert.Equal(2, Pick(Crop(item, false), item));
            hive.transform.position = new Vector3(30f, 0f, 0f);
            Assert.Equal(2, Pick(Crop(item, true), item));
        }

        // P8
        private static bool Rest(Player player, float fireTimer, float dt)
        {
            // A small m_nearFireTimer counts as being by a fire, while 1000 counts as away from
            // one. InShelter must be false afterwards, because shelter applies only inside the
            // call.
            SetField(player, "m_nearFireTimer", fireTimer);
            player.UpdateEnvStatusEffects(dt);
            Assert.False(player.InShelter());
            return player.GetSEMan().HaveStatusEffect(SEMan.s_statusEffectRested);
        }

        [Fact]
        public void NearAFireRestedComesAtOnceAndShelterOnlyInsideTheCall()
        {
            Player player = Player();
            // Comfort 2 gives 420 s, and P13 shows comfort 5 gives 600 s. Both fit 300 + 60 ×
            // comfort: 300 + 2 × 60 = 420.
            player.m_comfortLevel = 2;
            Assert.True(Rest(player, 0f, 0.1f));
            Assert.Equal(420f, player.GetSEMan().GetStatusEffect(SEMan.s_statusEffectRested).m_ttl);
            // The shelter status effect stays even though InShelter reads false.
            Assert.True(player.GetSEMan().HaveStatusEffect(SEMan.s_statusEffectShelter));
        }

        [Fact]
        public void RestedWaitsForAnUnbrokenStayByTheFire()
        {
            Set("InstantRestedWaitSeconds", 1f);
            Player player = Player();
            // With a 1 s wait, 0.6 s is not enough. Stepping away resets the stay, and the next
            // 0.6 s near the fire is still short. Only the second 0.6 s, 1.2 s in all, grants
            // Rested and shelter together.
            Assert.False(Rest(player, 0f, 0.6f));
            Assert.False(Rest(player, 1000f, 0.6f)); // leaving the fire starts the wait again
            Assert.False(Rest(player, 0.1f, 0.6f));
            Assert.False(player.GetSEMan().HaveStatusEffect(SEMan.s_statusEffectShelter));
            Assert.True(Rest(player, 0.1f, 0.6f));
            Assert.True(player.GetSEMan().HaveStatusEffect(SEMan.s_statusEffectShelter));
            // Leaving the fire removes the shelter effect that came with Rested.
            Rest(player, 1000f, 0.1f);
            Assert.False(player.GetSEMan().HaveStatusEffect(SEMan.s_statusEffectShelter));
        }

        // P9
        [Fact]
        public void SmelterHoldsThreeTimesTheOreAndFuelButZeroStaysZero()
        {
            Smelter smelter = Make("smelter", typeof(Smelter)).GetComponent<Smelter>();
            // Ore and fuel are scaled ×3 on activation: 10 becomes 30 and 20 becomes 60.
            Assert.Equal(new[] { 30, 60 }, new[] { smelter.m_maxOre, smelter.m_maxFuel });
            // Made inactive so the zeros are in place before the scaling runs. 0 × 3 stays 0.
            GameObject go = Make("kiln", null, false, typeof(Smelter));
            go.GetComponent<Smelter>().m_maxOre = 0;
            go.GetComponent<Smelter>().m_maxFuel = 0;
            go.SetActive(true);
            Assert.Equal(new[] { 0, 0 }, new[] { go.GetComponent<Smelter>().m_maxOre, go.GetComponent<Smelter>().m_maxFuel });
        }
    }
}
