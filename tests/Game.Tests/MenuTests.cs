/*
 * These tests drive the main menu the way a player would: they seed or save a player record, start
 * the game, send click, hold and wait commands, and then check the drawn labels, buttons, textures
 * and toggles along with the player record read back through Saved. Each test covers one menu job:
 * the daily reward, the mission map, upgrades, options, spell slots, point packs, the exit prompt
 * and the intro animation. Several tests go from the menu into a level and back, so the menu's
 * writes to the saved record must already be in place when a level or a second start reads it.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The jobs of the menu, scene 0.</summary>
    public class MenuTests : GameTest
    {
        /// <summary>
        /// Clicks the centre of the first drawn element whose kind and text both match; First
        /// throws if nothing matches, so a missing element fails the test at this point.
        /// </summary>
        void ClickOn(string kind, string text)
        {
            var rect = Engine.Draws.First(d => d.Kind == kind && d.Text == text).Rect;
            // Invariant formatting keeps the decimal point a dot under any culture. For example, a
            // rect at x 100 with width 50 is clicked at x 125.
            Run(FormattableString.Invariant($"click {rect.x + rect.width / 2} {rect.y + rect.height / 2}"));
        }

        /// <summary>
        /// The reward is added to the saved points at start: 1000 becomes 3000. The later restart
        /// on the same day must not add it again.
        /// </summary>
        [Fact]
        public void M1_the_first_start_of_a_day_gives_the_daily_reward_once()
        {
            new PlayerInformation { Points = 1000, NormalAttackBonus = 12 }.Save();
            Start();
            Assert.Contains("Daily reward: 2000", Drawn("Label"));
            Assert.Equal(3000, Saved.Points);
            Assert.Equal(DateTime.Now.Date, Saved.LastLoginDate.Date);
            Run("click OK");
            Assert.DoesNotContain("Daily reward: 2000", Drawn("Label"));

            Run("click UPGRADES");
            ClickOn("Texture", "NormalAttack");
            Run("click UPGRADE");
            // 3000 minus 986 means the upgrade from rank 12 cost 2014 points.
            Assert.Contains("Points:  986", Drawn("Label"));

            // This starts the game a second time with the same saved record. Because the last
            // login is already today, no second reward appears and the points stay at 986.
            Commands.Start(1280, 720, 1);
            Assert.DoesNotContain("Daily reward: 2000", Drawn("Label"));
            Assert.Equal(986, Saved.Points);
        }

        [Fact]
        public void M2_missions_show_as_done_open_or_locked_and_an_open_one_loads_its_level()
        {
            // Missions 1 and 2 are recorded as done, so mission 3 is the first one not done.
            var player = new PlayerInformation();
            player.Missions.Add(new PlayerMission { MissionID = 1 });
            player.Missions.Add(new PlayerMission { MissionID = 2 });
            Start(player);
            Run("click START");
            Assert.Contains("Graveyard", Drawn("Button"));
            // One campaign button is drawn with empty text, while the name Dark forest is never
            // drawn.
            Assert.Contains("", Drawn("Button"));
            Assert.DoesNotContain("Dark forest", Drawn("Button"));

            Run("click Graveyard");
            // Inside Graveyard the first three missions are open: the two done ones plus the next
            // one. The 7 padlocks are the locked rest, and the 2 Completed marks belong to
            // missions 1 and 2.
            Assert.Equal(new[] { "BACK", "1", "2", "3" }, Drawn("Button").Take(4));
            Assert.Equal(7, Drawn("Button").Count(t => t == "Padlock"));
            Assert.Equal(2, Drawn("Texture").Count(t => t == "Completed"));
            Run("click BACK");
            Assert.Contains("Graveyard", Drawn("Button"));

            Run("click Graveyard", "click 3");
            // Opening mission 3 loads scene 3, and that level shows its goal text.
            Assert.Equal(3, Application.loadedLevel);
            Assert.Contains("Hold the line: kill the zombies.", Drawn("Label"));
        }

        [Fact]
        public void M2_a_campaign_of_more_than_18_missions_shows_them_18_a_page()
        {
            Start(new PlayerInformation());
            // Reflection reaches the menu's private campaign list so the first campaign can be
            // grown without a separate data file.
            var campaigns = (System.Collections.Generic.List<CampaignXML>)typeof(MainMenu)
                .GetField("campaigns", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(GameObject.Find("MainMenu").GetComponent<MainMenu>());
            // ToList takes a snapshot first, so the list gains exactly one copy of its own
            // missions and ends up twice as long.
            campaigns[0].Missions.AddRange(campaigns[0].Missions.ToList());
            Run("click START", "click Graveyard");
            var arrows = new[] { "BACK", "LeftArrow", "RightArrow" };
            // The first page holds 18 mission buttons, not counting BACK and the arrows.
            Assert.Equal(18, Drawn("Button").Count(t => !arrows.Contains(t)));
            Run("click RightArrow");
            // The second page holds the two missions left over after the first 18, both locked,
            // and offers only the way back.
            Assert.Equal(new[] { "BACK", "LeftArrow", "Padlock", "Padlock" }, Drawn("Button"));
        }

        [Fact]
        public void M3_an_upgrade_shows_its_rank_and_price_and_spends_the_points()
        {
            var player = new PlayerInformation();
            player.Effects.Add(new PlayerSpecialEffect { SpecialEffectID = 1 });
            Start(player);
            Run("click UPGRADES");
            // A fresh player shows 2500 points. Only the two upgrades not tied to a spell have
            // prices, and four locked spell entries show padlocks.
            Assert.Equal(new[] { "Normal attack", "Hit points", "Points:  2500" }, Drawn("Label").Where(t => !t.StartsWith("Price")));
            Assert.Equal(new[] { "Price: 800", "Price: 2000" }, Drawn("Label").Where(t => t.StartsWith("Price")));
            Assert.Equal(4, Drawn("Button").Count(t => t == "Padlock"));

            ClickOn("Texture", "NormalAttack");
            Assert.Contains("Normal attack - current rank 0", Drawn("Label"));
            Assert.Contains("Every point increase your normal attack damage", Drawn("Label"));
            Assert.Contains("Maximum rank is 30", Drawn("Label"));
            Run("click UPGRADE");
            Assert.Equal(1, Saved.NormalAttackBonus);
            // Buying rank 1 costs the listed 800 points: 2500 minus 800 leaves 1700.
            Assert.Equal(1700, Saved.Points);
            // 864 is 800 raised by 8 percent, the price for the next rank.
            Assert.Contains("Price: 864", Drawn("Label"));

            Run("click RightArrow");
            // The next page lists the owned spell (effect 1) under the name Fireball.
            Assert.Equal(new[] { "Fireball", "Fireball" }, Drawn("Label").Where(t => t.StartsWith("Fire")));
        }

        [Fact]
        public void M3_an_upgrade_beyond_the_points_or_the_maximum_rank_is_not_offered()
        {
            // Rank 30 is the asserted maximum for the normal attack, and 100 points are too few
            // for the hit points upgrade.
            Start(new PlayerInformation { Points = 100, NormalAttackBonus = 30 });
            Run("click UPGRADES");
            Assert.Contains("MAXIMUM", Drawn("Label"));
            ClickOn("Texture", "heart");
            Assert.Contains("Not enough points", Drawn("Label"));
            Assert.DoesNotContain("UPGRADE", Drawn("Button"));
            Run("click BACK");
            ClickOn("Texture", "NormalAttack");
            Assert.Contains("Maximum rank", Drawn("Label"));
            Assert.DoesNotContain("UPGRADE", Drawn("Button"));
        }

        [Fact]
        public void M4_options_are_saved_and_apply_in_a_level()
        {
            Start();
            Run("click OPTIONS", "click Sounds", "click Background", "click Joystick display", "click Enemy counter");
            // Each click flips one toggle. The first three end off and the enemy counter ends on,
            // so the first three started on and the last one started off.
            Assert.Equal(new bool?[] { false, false, false, true }, Engine.Draws.Where(d => d.Kind == "Toggle").Select(d => d.On));
            var saved = Saved;
            Assert.False(saved.IsSound || saved.IsBackGround || saved.IsJoystickGUI);
            Assert.True(saved.IsEnemyCounter);

            Engine.LoadLevel(1);
            // The level waits 2.5 seconds before its START button can be clicked.
            Run("wait 2.5", "click START");
            Assert.DoesNotContain(Engine.Objects, o => o.tag == "BACKGROUND");
            // With the joystick display off, the texture named cara is not drawn.
            Assert.DoesNotContain("cara", Drawn("Texture"));
            WalkTo(9);
            // With the counter on, the label reports 2 enemies after walking to x 9.
            Assert.Contains("Enemies: 2", Drawn("Label"));
            // With sound off, no line starting with "sound " appears in the output.
            Assert.DoesNotContain("sound ", Output);
        }

        [Fact]
        public void M5_spells_are_assigned_to_slots_and_cleared()
        {
            // Two slots are open and slot 1 (index 0) already holds effect 1.
            var player = new PlayerInformation { SpecialEffectSlot = 2 };
            player.Effects.Add(new PlayerSpecialEffect { SpecialEffectID = 1 });
            player.Effects.Add(new PlayerSpecialEffect { SpecialEffectID = 2 });
            player.SelectedEffects.Add(new PlayerSelectedEffect { Index = 0, SpecialEffectID = 1 });
            Start(player);
            Run("click START", "click SPELLS");
            Assert.Contains("Slot 1 - Fireball", Drawn("Label"));
            Assert.Contains("HolyMissile", Drawn("Button"));

            // The right arrow moves to slot 2, which is empty. Clicking a spell button assigns
            // that spell to the slot being shown.
            Run("click RightArrow");
            Assert.Contains("Not assigned yet", Drawn("Label"));
            Run("click HolyMissile");
            Assert.Contains("Slot 2 - Holy missile", Drawn("Label"));
            Assert.Contains(Saved.SelectedEffects, e => e.Index == 1 && e.SpecialEffectID == 2);

            // Clicking the slot's texture clears the slot, and the entry for index 1 is removed
            // from the saved record.
            ClickOn("Texture", "HolyMissile");
            Assert.Contains("Not assigned yet", Drawn("Label"));
            Assert.DoesNotContain(Saved.SelectedEffects, e => e.Index == 1);
        }

        [Fact]
        public void M5_in_a_level_each_spell_keeps_its_slot_when_another_slot_is_cleared()
        {
            // Slot index 0 holds effect 2 and index 1 holds effect 1. Clearing index 0 must leave
            // the Fireball at index 1, which G then fires.
            var player = new PlayerInformation { SpecialEffectSlot = 3 };
            foreach (var id in new[] { 1, 2, 3 })
                player.Effects.Add(new PlayerSpecialEffect { SpecialEffectID = id });
            player.SelectedEffects.Add(new PlayerSelectedEffect { Index = 0, SpecialEffectID = 2 });
            player.SelectedEffects.Add(new PlayerSelectedEffect { Index = 1, SpecialEffectID = 1 });
            Start(player);
            Run("click START", "click SPELLS");
            ClickOn("Texture", "HolyMissile");
            Play(1);
            Run("hold G 0.1", "wait 0.2");
            Assert.Contains(Engine.Objects, o => o.name == "Fireball(Clone)");

            Start();
            // After a restart the cleared first slot takes ArcaneMissile, which T fires, while the
            // Fireball keeps its place in the other slot.
            Run("click START", "click SPELLS", "click ArcaneMissile");
            Play(1);
            Run("hold T 0.1", "wait 0.2");
            Assert.Contains(Engine.Objects, o => o.name == "ArcaneMissile(Clone)");
            Assert.Contains("Fireball", Drawn("Texture"));
            Assert.Contains("75", Drawn("Label"));

            Start();
            // In this phase the Fireball slot is cleared and the third slot gets HolyMissile,
            // which B fires.
            Run("click START", "click SPELLS", "click RightArrow");
            ClickOn("Texture", "Fireball");
            Run("click RightArrow", "click HolyMissile");
            Play(1);
            Run("hold B 0.1", "wait 0.2");
            Assert.Contains(Engine.Objects, o => o.name == "HolyMissile(Clone)");
        }

        [Fact]
        public void M6_a_points_pack_is_answered_not_paid_and_grants_nothing()
        {
            Start(new PlayerInformation());
            Run("click BUY POINTS");
            Assert.Contains("GoldCoins", Drawn("Button"));
            Run("click BronzeCoins", "wait 0.5");
            // The purchase answer is CANCELED, so the points stay at 2500 and the player is not
            // marked as paid.
            Assert.Contains("purchase bronzecoins: CANCELED", Output);
            Assert.Equal(2500, Saved.Points);
            Assert.False(Saved.IsPaid);
            Run("click BACK");
            Assert.Contains("BUY POINTS", Drawn("Button"));
        }

        [Fact]
        public void M6_a_paid_answer_adds_the_pack_and_shows_the_upgrades()
        {
            Start(new PlayerInformation());
            Run("click BUY POINTS", "click BronzeCoins", "wait 0.2");
            var receiver = GameObject.Find("UnityGameObjectReceiver").GetComponent<UnityGameObjectReceiver>();
            // Queueing a PURCHASED answer on the receiver stands for the store's reply. It is read
            // after the next wait.
            receiver.Bought.Add(new PurchaseInfo { productId = "bronzecoins", purchaseState = "PURCHASED" });
            Run("wait 0.2");
            // The bronze pack adds 30000: 2500 becomes 32500. The upgrades screen then shows the
            // new total.
            Assert.Equal(32500, Saved.Points);
            Assert.True(Saved.IsPaid);
            Assert.Contains("Points:  32500", Drawn("Label"));
        }

        [Fact]
        public void M7_escape_asks_before_the_game_quits()
        {
            Start(new PlayerInformation());
            Run("hold Escape 0.1");
            Assert.Contains("Do you want exit game?", Drawn("Label"));
            Run("click NO");
            Assert.Contains("START", Drawn("Button"));
            Assert.False(Engine.QuitRequested);
            Run("hold Escape 0.1", "click YES");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void M8_the_intro_ninja_cycles_its_clips_over_a_full_screen_background()
        {
            Start(new PlayerInformation());
            // The inset is centred on the 1280 by 720 screen: half the width and height are taken
            // off each edge.
            Assert.Equal(new Rect(-640, -360, 1280, 720), GameObject.Find("Background").GetComponent<GUITexture>().pixelInset);
            var ninja = GameObject.Find("Ninja").GetComponent<Animation>();
            var clips = new[] { "idle1", "action1", "idle2", "action5", "idle3", "action6", "action4" };
            var seen = new System.Collections.Generic.List<string>();
            for (int frame = 0; frame < 450; frame++)
            {
                // This takes the first clip in array order that is playing. Only a change of clip
                // is recorded, so a clip that plays over many frames is counted once.
                var playing = clips.FirstOrDefault(ninja.IsPlaying);
                if (playing != null && playing != seen.LastOrDefault())
                    seen.Add(playing);
                Engine.Step();
            }
            // After all seven clips the ninja goes back to idle3 and then idle1. The test checks
            // only the first nine changes.
            Assert.Equal(new[] { "idle1", "action1", "idle2", "action5", "idle3", "action6", "action4", "idle3", "idle1" }, seen.Take(9));
        }
    }
}
