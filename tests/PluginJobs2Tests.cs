/*
 * Checks jobs P10 to P17 through the loaded plug-in. These are hover-text extras, four food slots
 * and their HUD, the crafting roof rule, rested time, day length, food regen, crafting from nearby
 * chests, and the bulk-feeding shortcut. Helpers build items named after their shared name, chests
 * along the x axis with the player at the origin, and requirement arrays. They read counts through
 * the game's HaveRequirementItems, HaveRequirements and SetupRequirement, so one setup is checked
 * for recipes, for building and for the shown text.
 */
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tweaks.Tests
{
    /// <summary>Plug-in jobs P10-P17 through the loaded plug-in, and the rules they rest on.</summary>
    public class PluginJobs2Tests : PluginTest
    {
        public PluginJobs2Tests(PluginHost host) : base(host) { }

        private Player NewPlayer() => Make("player", typeof(Player)).GetComponent<Player>();

        private static ZDO Zdo(Component c) => c.GetComponent<ZNetView>().GetZDO();

        private ItemDrop Drop(string name, int maxQuality = 1)
        {
            // The shared name is set to the prefab name, so requirements, inventory counts and
            // hover texts all match by that string.
            var drop = Make(name, typeof(ItemDrop)).GetComponent<ItemDrop>();
            drop.m_itemData.m_shared.m_name = name;
            drop.m_itemData.m_shared.m_maxQuality = maxQuality;
            return drop;
        }

        /// <summary>An accessible chest on the x axis, the player standing at the origin.</summary>
        private Container Chest(float x, params ItemDrop.ItemData[] items)
        {
            var chest = Make("chest", typeof(ZNetView), typeof(Container), typeof(Collider)).GetComponent<Container>();
            chest.transform.position = new Vector3(x, 0f, 0f);
            foreach (ItemDrop.ItemData item in items) chest.GetInventory().AddItem(item);
            return chest;
        }

        /// <summary>
        /// -1 is passed when no quality is given. The quality tests pass 1 to count only that
        /// quality.
        /// </summary>
        private static int Count(Inventory inv, string name, int quality = -1) => inv.CountItems(name, quality);

        private static Piece.Requirement[] Needs(ItemDrop item, int amount) => new[] { new Piece.Requirement { m_resItem = item, m_amount = amount } };

        /// <summary>
        /// The third argument asks about quality 1. The throwaway Recipe carries only the
        /// requirements.
        /// </summary>
        private static bool HaveItems(Player p, Piece.Requirement[] reqs) => p.HaveRequirementItems(new Recipe { m_resources = reqs }, false, 1);

        private bool CanBuild(Player p, Piece.Requirement[] reqs)
        {
            var piece = Make("piece", typeof(Piece)).GetComponent<Piece>();
            piece.m_resources = reqs;
            return p.HaveRequirements(piece, Player.RequirementMode.CanBuild);
        }

        /// <summary>
        /// A child named res_amount holds a TMP text, which SetupRequirement fills. The text reads
        /// required/available, as in "5/2" when 5 are needed and 2 are counted.
        /// </summary>
        private string Shown(Player p, Piece.Requirement req)
        {
            GameObject element = Make("requirement");
            var text = Make("res_amount", element.transform, true, typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
            InventoryGui.SetupRequirement(element.transform, req, p, true, 1);
            return text.text;
        }

        [Fact]
        public void P10_HoverTextsGetTheirExtraLines()
        {
            var smelter = Make("smelter", typeof(Smelter)).GetComponent<Smelter>();
            var queue = Field<List<string>>(smelter, "m_queue");
            queue.AddRange(new[] { "$ore", "$ore", "$ore" });
            SetField(smelter, "m_bakeTimer", 10f);
            // Three ore with 10 s already baked fits 30 s per product. The next is done in 30 − 10
            // = 20 s and all three in 20 + 2 × 30 = 80 s, shown as 1 min 20 s.
            Assert.Equal($"$piece_smelter (3/{smelter.m_maxOre})\n다음 완성 20초 · 전체 완료 1분 20초 (3개)", smelter.OnHoverAddOre());
            queue.Add("$ore");
            SetField(smelter, "m_fuel", 5f);
            smelter.m_fuelPerProduct = 2;
            // Fuel 5 with 2 per product processes 2 of the 4 queued ore. The full queue needs 4 ×
            // 2 = 8 fuel, which leaves 3 short.
            Assert.Equal($"$piece_smelter (5/{smelter.m_maxFuel})\n남은 연료로 2개 처리 가능 (연료 3개 부족)", smelter.OnHoverAddFuel());

            var fermenter = Make("fermenter", typeof(ZNetView), typeof(Fermenter)).GetComponent<Fermenter>();
            Zdo(fermenter).Set(ZDOVars.s_content, "$item_mead");
            // Started 400 s ago with 2000 s (33 min 20 s) left, which fits a 2400 s ferment.
            Zdo(fermenter).Set(ZDOVars.s_startTime, ZNet.instance.GetTime().AddSeconds(-400).Ticks);
            Assert.Equal("$piece_fermenter ( Fermenting )\n완성까지 33분 20초", fermenter.GetHoverText());

            var fire = Make("fire", typeof(ZNetView), typeof(Fireplace)).GetComponent<Fireplace>();
            fire.m_secPerFuel = 100f;
            Zdo(fire).Set(ZDOVars.s_fuel, 2.5f);
            // 2.5 fuel at 100 s each leaves 250 s, shown as 4 min 10 s.
            Assert.Equal("$piece_fire ( $piece_fire_fuel 3/10 )\n연료 4분 10초 남음", fire.GetHoverText());

            var hive = Make("hive", typeof(ZNetView), typeof(Beehive)).GetComponent<Beehive>();
            Zdo(hive).Set(ZDOVars.s_product, 900f);
            Assert.Equal("$piece_beehive ( 0/4 )\n다음 꿀까지 5분 0초", hive.GetHoverText());
            Zdo(hive).Set(ZDOVars.s_level, 4);
            // At level 4 of 4 the countdown line is replaced by the full notice.
            Assert.Equal("$piece_beehive ( 4/4 )\n가득참", hive.GetHoverText());

            var cook = Make("cooking station", typeof(ZNetView), typeof(CookingStation)).GetComponent<CookingStation>();
            cook.m_slots = new[] { Make("slot0").transform, Make("slot1").transform, Make("slot2").transform };
            cook.m_conversion.Add(new CookingStation.ItemConversion { m_from = Drop("$item_meat") });
            cook.m_useFuel = true;
            Zdo(cook).Set("slot0", "$item_meat");
            Zdo(cook).Set("slot0_time", 4f);
            Zdo(cook).Set("slot2", "$item_meat");
            Zdo(cook).Set("slot2_time", 12f);
            Zdo(cook).Set(ZDOVars.s_fuel, 2.5f);
            // slot0 at 4 s shows 6 s to go. slot2 at 12 s is past done and gets the burn warning.
            // Empty slot1 adds no line, and fuel follows last.
            Assert.Equal("$piece_cookingstation\n$item_meat: 완성까지 6초\n$item_meat: 곧 탐! 경고\n연료 3/10", cook.GetHoverText());
        }

        [Fact]
        public void P11_FourFoodsFitAndAFullStomachReplacesTheMostDepleted()
        {
            Player player = NewPlayer();
            ItemDrop.ItemData[] foods = "abcde".Select(c =>
            {
                ItemDrop.ItemData food = Item("$p11_food_" + c);
                // Food e gives 20 health and the others 10, so replacing a food shows up as a
                // change in max health.
                food.m_shared.m_food = c == 'e' ? 20f : 10f;
                food.m_shared.m_foodBurnTime = 1000f;
                food.m_dropPrefab = Make("food_" + c);
                return food;
            }).ToArray();
            Dictionary<string, float> eaten = Game.instance.GetPlayerProfile().m_foodEaten;

            for (int i = 0; i < 4; i++) Assert.True(player.EatFood(foods[i]));
            Assert.Equal(4, player.GetFoods().Count);
            // Four foods of 10 give 65, and swapping one of them for the 20-health food gives 75.
            // Each meal adds 1 to the profile's eaten count.
            Assert.Equal(65f, player.GetMaxHealth());
            Assert.Equal(1f, eaten["$p11_food_d"]);

            // Eating a fifth food fails with the "is full" message. Eating a held, fresh food
            // fails with the "no more" message instead.
            Assert.False(player.CanEat(foods[4], true));
            Assert.Equal("$msg_isfull", player.m_lastMessage);
            Assert.False(player.EatFood(foods[4]));
            Assert.False(player.CanEat(foods[0], true));
            Assert.Equal("$msg_nomore", player.m_lastMessage);
            Assert.False(player.EatFood(foods[0]));

            List<Player.Food> held = player.GetFoods();
            // held[2] at 300 s is the most used up, so food e takes its place with a full 1000 s.
            // At 400 s, b may then be eaten again: its time resets and its count rises to 2.
            held[1].m_time = 400f;
            held[2].m_time = 300f;
            Assert.True(player.EatFood(foods[4]));
            Assert.Same(foods[4], held[2].m_item);
            Assert.Equal(1000f, held[2].m_time);
            Assert.Equal(75f, player.GetMaxHealth());
            Assert.True(player.EatFood(foods[1]));
            Assert.Equal(1000f, held[1].m_time);
            Assert.Equal(2f, eaten["$p11_food_b"]);
            Assert.Equal(4, held.Count);
        }

        [Fact]
        public void P11_HudClonesTheLastFoodSlotUpToFour()
        {
            var hud = Make("hud", typeof(Hud)).GetComponent<Hud>();
            Assert.Equal(4, hud.m_foodBars.Length);
            Assert.Equal(4, hud.m_foodIcons.Length);
            Assert.Equal(4, hud.m_foodTime.Length);
            // The fourth slot is cloned from the last existing one. It is placed 120 units along x
            // in its own new parent under the same grandparent, with its bar at (0, -30).
            Assert.Equal(new Vector2(0f, -30f), hud.m_foodBars[3].rectTransform.anchoredPosition);
            var slot = (RectTransform)hud.m_foodIcons[3].transform.parent;
            Assert.Equal(new Vector2(120f, 0f), slot.anchoredPosition);
            Assert.Same(slot, hud.m_foodTime[3].transform.parent);
            Assert.NotSame(hud.m_foodIcons[2].transform.parent, slot);
            Assert.Same(hud.m_foodIcons[2].transform.parent.parent, slot.parent);
        }

        [Fact]
        public void P12_CraftingStationStartClearsTheRoofRequirement()
        {
            var station = Make("workbench", typeof(CraftingStation)).GetComponent<CraftingStation>();
            // Start is invoked by reflection through Traverse, since the test cannot call it
            // directly.
            Traverse.Create(station).Method("Start").GetValue();
            Assert.False(station.m_craftRequireRoof);
        }

        [Fact]
        public void P13_RestedLastsBaseDurationPlusComfortShare()
        {
            Player player = NewPlayer();
            player.m_comfortLevel = 5;
            // Comfort 5 with the defaults gives 600 s. With base 100 and 20 per comfort, Setup
            // gives 100 + 5 × 20 = 200.
            Assert.Equal(600f, player.GetSEMan().AddStatusEffect(SEMan.s_statusEffectRested).m_ttl);
            Set("RestedBaseDuration", 100f);
            Set("RestedDurationPerComfort", 20f);
            var rested = new SE_Rested();
            rested.Setup(player);
            Assert.Equal(200f, rested.m_ttl);
        }

        [Fact]
        public void P14_EnvManAwakeSetsTheDayLength()
        {
            Set("DayLengthSeconds", 1800.9f);
            // The seconds are cut to a whole number: 1800.9 becomes 1800.
            Assert.Equal(1800L, Make("env", typeof(EnvMan)).GetComponent<EnvMan>().m_dayLengthSec);
        }

        [Fact]
        public void P15_FoodRegenHealsATenthEachSecondAndNeverInALump()
        {
            Player player = NewPlayer();
            ItemDrop.ItemData meat = Item("$p15_meat"), berries = Item("$p15_berries");
            meat.m_shared.m_foodRegen = 4f;
            berries.m_shared.m_foodRegen = 2f;
            player.GetFoods().Add(new Player.Food { m_item = meat, m_time = 1000f, m_health = 100f });
            player.GetFoods().Add(new Player.Food { m_item = berries, m_time = 1000f });
            player.GetSEMan().AddStatusEffect("regen").m_healthRegenMultiplier = 1.5f;
            // The first update with health at its maximum is followed by a second at 10 health.
            // Neither adds a lump of health.
            player.UpdateFood(0f, true);
            player.m_health = 10f;
            player.UpdateFood(0f, true);
            Assert.Equal(10f, player.m_health);
            for (int s = 1; s <= 20; s++)
            {
                player.UpdateFood(1f, false);
                // Each second heals a tenth of the regen sum times the multiplier: 0.1 × (4 + 2) ×
                // 1.5 = 0.9, so 20 s brings 10 to 28.
                Assert.Equal(10.0 + 0.9 * s, player.m_health, 3);
            }
        }

        [Fact]
        public void P16_CraftingCountsAndTakesWoodFromANearbyChest()
        {
            Player player = NewPlayer();
            Piece.Requirement[] five = Needs(Drop("$wood"), 5);
            player.GetInventory().AddItem(Item("$wood", 2));
            Container chest = Chest(5f, Item("$wood", 3));

            // 2 in the inventory plus 3 in the chest 5 units away meets the need for 5. Consuming
            // takes both.
            Assert.True(HaveItems(player, five));
            Assert.True(CanBuild(player, five));
            Assert.Equal("5/5", Shown(player, five[0]));
            player.ConsumeResources(five, 1);
            Assert.Equal(0, Count(player.GetInventory(), "$wood"));
            Assert.Equal(0, Count(chest.GetInventory(), "$wood"));
        }

        [Fact]
        public void P16_ChestsInUseGuardedLockedOrFarAreNeitherCountedNorTaken()
        {
            Player player = NewPlayer();
            Piece.Requirement[] five = Needs(Drop("$wood"), 5);
            player.GetInventory().AddItem(Item("$wood", 2));
            // Each excluded chest shows one rule: one is in use, one sits under a ward of radius
            // 1, one is private with another creator, and one is 26 units away.
            Container inUse = Chest(4f, Item("$wood", 3));
            inUse.SetInUse(true);
            Container guarded = Chest(8f, Item("$wood", 3));
            var ward = Make("ward", typeof(PrivateArea)).GetComponent<PrivateArea>();
            ward.transform.position = guarded.transform.position;
            ward.m_radius = 1f;
            Container locked = Chest(12f, Item("$wood", 3));
            locked.m_private = true;
            locked.m_creator = 2L;
            Container far = Chest(26f, Item("$wood", 3));

            Assert.False(HaveItems(player, five));
            Assert.False(CanBuild(player, five));
            // Only the player's 2 are counted, so 5 are needed against 2 available. Consuming then
            // takes just those 2.
            Assert.Equal("5/2", Shown(player, five[0]));
            player.ConsumeResources(five, 1);
            Assert.Equal(0, Count(player.GetInventory(), "$wood"));
            Assert.All(new[] { inUse, guarded, locked, far }, c => Assert.Equal(3, Count(c.GetInventory(), "$wood")));

            // Beyond Radius but within Radius + 5: not counted, yet consumption reaches it.
            Container margin = Chest(23f, Item("$wood", 3));
            player.GetInventory().AddItem(Item("$wood", 2));
            // The 2 new wood plus the chest at 23, which is not counted, fall short of 5.
            // Consuming still takes 2 from the player and 3 from that chest, while the chest at 26
            // keeps its 3.
            Assert.False(HaveItems(player, five));
            player.ConsumeResources(five, 1);
            Assert.Equal(0, Count(margin.GetInventory(), "$wood"));
            Assert.Equal(0, Count(player.GetInventory(), "$wood"));
            Assert.Equal(3, Count(far.GetInventory(), "$wood"));
        }

        [Fact]
        public void P16_RecipesCountTheBestSingleQualityPiecesEveryQuality()
        {
            Player player = NewPlayer();
            ItemDrop wood = Drop("$wood", 3);
            player.GetInventory().AddItem(Item("$wood", 3, 1));
            Container chest = Chest(5f, Item("$wood", 4, 2));

            // Recipes count only the best single quality: 3 at quality 1 against 4 at quality 2,
            // so 4 pass and 5 fail. Building counts every quality, 3 + 4 = 7, so 7 pass and 8
            // fail, and the shown text is 5/7.
            Assert.False(HaveItems(player, Needs(wood, 5)));
            Assert.True(HaveItems(player, Needs(wood, 4)));
            Assert.True(CanBuild(player, Needs(wood, 7)));
            Assert.False(CanBuild(player, Needs(wood, 8)));
            Assert.Equal("5/7", Shown(player, Needs(wood, 5)[0]));

            // Consuming at quality 2 takes the chest's 4 and leaves the player's 3 at quality 1.
            player.ConsumeResources(Needs(wood, 4), 1, 2);
            Assert.Equal(3, Count(player.GetInventory(), "$wood", 1));
            Assert.Equal(0, Count(chest.GetInventory(), "$wood"));
        }

        [Fact]
        public void P16_TheChestSnapshotIsRescannedAfterAConsumption()
        {
            Player player = NewPlayer();
            ItemDrop wood = Drop("$wood");
            player.GetInventory().AddItem(Item("$wood", 2));
            Chest(5f, Item("$wood", 3));
            Assert.True(HaveItems(player, Needs(wood, 5)));

            Chest(6f, Item("$wood", 5));
            // The chest added later is not seen, so only 2 + 3 = 5 are counted.
            Assert.False(HaveItems(player, Needs(wood, 10)));   // the snapshot taken above is still used
            // A consumption makes the next count scan the chests again.
            player.ConsumeResources(Needs(wood, 1), 1);
            Assert.True(HaveItems(player, Needs(wood, 9)));     // 1 + 3 + 5 after the rescan
        }

        private Smelter NewSmelter()
        {
            // Switches, conversion and fuel item are set before activation. The limits of 5 and 4
            // are set afterwards, so the ×3 scaling on activation does not apply to them.
            GameObject go = Make("smelter", null, false, typeof(Smelter));
            var smelter = go.GetComponent<Smelter>();
            smelter.m_addOreSwitch = Make("ore switch", typeof(Switch)).GetComponent<Switch>();
            smelter.m_addWoodSwitch = Make("fuel switch", typeof(Switch)).GetComponent<Switch>();
            smelter.m_conversion.Add(new Smelter.ItemConversion { m_from = Drop("$ore") });
            smelter.m_fuelItem = Drop("$coal");
            go.SetActive(true);
            smelter.m_maxOre = 5;
            smelter.m_maxFuel = 4;
            return smelter;
        }

        private static void PressShortcut()
        {
            // Releasing first makes each call a fresh press of LeftShift then E, the shortcut
            // written as E + LeftShift.
            ReleaseShortcut();
            Input.Press(KeyCode.LeftShift);
            Input.Press(KeyCode.E);
        }

        private static void ReleaseShortcut()
        {
            Input.Release(KeyCode.LeftShift);
            Input.Release(KeyCode.E);
        }

        [Fact]
        public void P17_ShortcutOnAHoveredSwitchFeedsOreThenFuelFromInventoryAndChests()
        {
            Player player = NewPlayer();
            Player.m_localPlayer = player;
            Smelter smelter = NewSmelter();
            player.GetInventory().AddItem(Item("$ore", 2));
            player.GetInventory().AddItem(Item("$coal", 1));
            Container chest = Chest(5f, Item("$ore", 10), Item("$coal", 10));
            try
            {
                // The hover line lists the matching item with its inventory and chest counts.
                Assert.Contains("\n[<color=yellow><b>E + LeftShift</b></color>] 일괄 투입: $ore (인벤 2 + 상자 10)", smelter.OnHoverAddOre());
                PressShortcut();
                player.Update();
                // Inventory goes first. The player's 2 ore and 3 from the chest fill the limit of
                // 5, which leaves 7 in the chest.
                Assert.Equal(5, Field<List<string>>(smelter, "m_queue").Count);
                Assert.Equal("일괄 투입 완료: 5개", player.m_lastMessage);
                Assert.Equal(7, Count(chest.GetInventory(), "$ore"));
                Assert.Equal(0, Count(player.GetInventory(), "$ore"));

                // A new hover 0.05 s later lets the same key press feed fuel. The player's 1 coal
                // and 3 from the chest fill the limit of 4.
                Time.Advance(0.05f);
                Assert.Contains("] 일괄 투입: $coal (인벤 1 + 상자 10)", smelter.OnHoverAddFuel());
                PressShortcut();
                player.Update();
                Assert.Equal(4f, Field<float>(smelter, "m_fuel"));
                Assert.Equal("일괄 투입 완료: 4개", player.m_lastMessage);
                Assert.Equal(7, Count(chest.GetInventory(), "$coal"));
            }
            finally { ReleaseShortcut(); }
        }

        [Fact]
        public void P17_OnlyAFreshHoverAndTheLocalPlayerFeedAndFeedingStopsWhenFull()
        {
            Player player = NewPlayer(), other = NewPlayer();
            Player.m_localPlayer = player;
            Smelter smelter = NewSmelter();
            player.GetInventory().AddItem(Item("$ore", 10));
            other.GetInventory().AddItem(Item("$ore", 10));
            List<string> queue = Field<List<string>>(smelter, "m_queue");
            try
            {
                smelter.OnHoverAddOre();
                // 0.25 s after the hover is too late, so nothing is fed and no message is set.
                Time.Advance(0.25f);
                PressShortcut();
                player.Update();
                Assert.Empty(queue);
                Assert.Null(player.m_lastMessage);

                smelter.OnHoverAddOre();
                // Another player's Update feeds nothing. Only Player.m_localPlayer triggers
                // feeding.
                other.Update();
                Assert.Empty(queue);
                player.Update();
                Assert.Equal(5, queue.Count);
                // Five of the player's ten ore fill the limit of 5.
                Assert.Equal(5, Count(player.GetInventory(), "$ore"));

                player.m_lastMessage = null;
                Time.Advance(0.05f);
                // A full smelter offers no bulk-feed line, and pressing the shortcut adds nothing
                // and sets no message.
                Assert.DoesNotContain("일괄 투입", smelter.OnHoverAddOre());
                PressShortcut();
                player.Update();
                Assert.Equal(5, queue.Count);
                Assert.Null(player.m_lastMessage);
            }
            finally { ReleaseShortcut(); }
        }
    }
}
