/*
 * Checks game rules by running a game instance through a Driver helper. Each test builds its own
 * Driver in a using block, reads and writes fields and calls methods by their string names,
 * advances a set number of frames with Frames, and then asserts on the fields. The stage tests
 * first call JobTests.LoadStage on a Driver built from JobTests.Save3.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ShadowMapping;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void SetKeys_and_CheckKeys_map_the_nineteen_codes_both_ways()
    {
        using (var d = new Driver())
        {
            // Round-trips each code from 0 to 18: SetKeys turns a code into a key, and CheckKeys
            // must turn that key back into the same code.
            for (int code = 0; code < 19; code++)
                Assert.Equal(code, d.Call("CheckKeys", d.Call("SetKeys", code)));
            // Codes past 18 are checked one at a time: 100 gives F9, 99 gives A, and CheckKeys
            // answers 99 for F5.
            Assert.Equal(Keys.F9, d.Call("SetKeys", 100));
            Assert.Equal(Keys.A, d.Call("SetKeys", 99));
            Assert.Equal(99, d.Call("CheckKeys", Keys.F5));
        }
    }

    [Fact]
    public void Stage_clears_only_when_every_target_count_is_reached()
    {
        using (var d = new Driver())
        {
            // With only comp_target1 raised to 2, three frames still leave clear_screen at 0.
            d.NewGame();
            d.Set("comp_target1", 2);
            d.Frames(3);
            Assert.Equal(0, d.Get<int>("clear_screen"));

            // clear_target is handled as a plain object and its fields are set by reflection, so
            // the test needs no compile-time access to its type. It is then passed back with Set.
            object target = d.Get<object>("clear_target");
            target.GetType().GetField("target_count").SetValue(target, 2);
            target.GetType().GetField("teki_count2").SetValue(target, 1);
            d.Set("clear_target", target);
            // comp_target1 at 3 now meets target_count 2, but comp_target2 is still short of
            // teki_count2 1, so the stage must not clear yet.
            d.Set("comp_target1", 3);
            d.Frames(3);
            Assert.Equal(0, d.Get<int>("clear_screen"));

            // Once comp_target2 reaches 1, both counts are met and clear_screen turns to 1.
            d.Set("comp_target2", 1);
            d.Frames(3);
            Assert.Equal(1, d.Get<int>("clear_screen"));
        }
    }

    [Fact]
    public void Stage_3_spawns_stop_at_the_caps_of_the_live_counts()
    {
        using (var d = new Driver(JobTests.Save3))
        {
            JobTests.LoadStage(d, 3);
            // The fixed set alone (22) is past the cap of 20.
            Assert.Equal(19, d.Get<int>("teki_ground_totalcount"));
            Assert.Equal(3, d.Get<int>("teki_hikou_totalcount"));
            // Hiding every enemy of types 5 and 6 and running one frame drops the ground count
            // from 19 to 8, so both of those types count as ground.
            foreach (int type in new[] { 5, 6 })
                foreach (int e in d.Enemies(type))
                    d.Get<bool[]>("teki_show")[e] = false;
            d.Frames(1);
            Assert.Equal(8, d.Get<int>("teki_ground_totalcount"));

            // Each pass forces encount_timer to 6000 and then checks both caps: at most 6 hikou,
            // and at most 20 hikou and ground together.
            for (int i = 0; i < 40; i++)
            {
                d.Set("encount_timer", 6000f);
                d.Frames(2);
                int hikou = d.Get<int>("teki_hikou_totalcount");
                Assert.True(hikou <= 6 && hikou + d.Get<int>("teki_ground_totalcount") <= 20);
            }
            // After 40 forced rounds, the hikou count has filled its cap of 6.
            Assert.Equal(6, d.Get<int>("teki_hikou_totalcount"));
        }
    }

    [Fact]
    public void Items_expire_after_ten_seconds_but_the_1UP_stays()
    {
        using (var d = new Driver())
        {
            d.NewGame();
            float[] show = d.Get<float[]>("powerup_show");
            int[] kind = d.Get<int[]>("powerup_syurui");
            Assert.Equal(4, kind[0]);
            // Both timers sit 10 short of 10000, a margin the three frames are expected to pass.
            show[0] = 9990f;
            show[1] = 9990f;
            d.Frames(3);
            // Slot 1 expires, so its timer and its kind both reset to 0.
            Assert.Equal(0f, show[1]);
            Assert.Equal(0, kind[1]);
            // Slot 0 is not cleared. Its timer is restarted to a value in (0, 1000], and it keeps
            // kind 4.
            Assert.InRange(show[0], 0.001f, 1000f);
            Assert.Equal(4, kind[0]);
        }
    }

    [Fact]
    public void Pickups_apply_their_kind_within_its_limits()
    {
        using (var d = new Driver())
        {
            d.NewGame();
            // Take places item slot 2 on the player with a just-started timer and the given kind,
            // runs two frames, and requires the pickup to empty the slot.
            void Take(int kind)
            {
                d.Get<Vector3[]>("powerup_pos")[2] = d.Player;
                d.Get<float[]>("powerup_show")[2] = 0.001f;
                d.Get<int[]>("powerup_syurui")[2] = kind;
                d.Frames(2);
                Assert.Equal(0f, d.Get<float[]>("powerup_show")[2]);
            }
            Take(1);
            Assert.Equal(11, d.Get<int>("shot_powerup"));
            Take(2);
            Assert.Equal(22, d.Get<int>("shot_powerup"));
            // Starting from hp 2, two kind-3 pickups leave hp at 3, which shows the cap.
            d.Set("hp", 2);
            Take(3);
            Take(3);
            Assert.Equal(3, d.Get<int>("hp"));
            // Kind 4 adds a life, bringing zanki to 5, and starts the 1UP display with a nonzero
            // timer and position.
            Take(4);
            Assert.Equal(5, d.Get<int>("zanki"));
            Assert.NotEqual(0f, d.Get<float>("show_get1up"));
            Assert.NotEqual(Vector2.Zero, d.Get<Vector2>("get1up_pos"));
            // Starting from sgu 1, two kind-5 pickups leave it at 2.
            d.Set("sgu", 1);
            Take(5);
            Take(5);
            Assert.Equal(2, d.Get<int>("sgu"));
        }
    }

    [Fact]
    public void A_flyer_turns_from_a_wall_within_its_own_range_not_slot_0s()
    {
        using (var d = new Driver(JobTests.Save3))
        {
            JobTests.LoadStage(d, 3);
            // The first type-1 enemy has a range of 180, while slot 0 has 60. A wall at 120
            // therefore only causes a turn if the enemy's own slot is read.
            int e = d.Enemies(1)[0];
            float[] range = d.Get<float[]>("teki_intersection");
            Assert.Equal((60f, 180f), (range[0], range[e]));
            d.Get<float[]>("teki_nowmoving")[e] = 1000f;
            d.Get<float[]>("teki_kinshi_time")[e] = 0f;
            Vector3 muki = d.Get<Vector3[]>("teki_muki")[e];
            // right and up extend 200 from the centre, so the triangle is wide enough to cross the
            // line of sight.
            Vector3 right = Vector3.Cross(muki, Vector3.Up) * 200f, up = Vector3.Up * 200f;
            // The wall stands 120 ahead of the sight point: beyond 60, within 180.
            Vector3 c = d.Get<Vector3[]>("teki_pos")[e] + muki * 110f + new Vector3(0f, 15f, 0f);
            // Model 0's Vertices entry is replaced with this single triangle.
            var tag = (System.Collections.Generic.Dictionary<string, object>)d.Get<Model[]>("models")[0].Tag;
            tag["Vertices"] = new[] { c - right - up, c + right - up, c + up };
            d.Frames(1);
            // A turn shows as teki_moveptn 2, and teki_kinshi_time changes from the 0 it was
            // given.
            Assert.Equal(2, d.Get<int[]>("teki_moveptn")[e]);
            Assert.NotEqual(0f, d.Get<float[]>("teki_kinshi_time")[e]);
        }
    }

    [Fact]
    public void Music_resumes_after_a_pause_and_a_sound_stops_by_its_name()
    {
        using (var d = new Driver())
        {
            var player = d.Get<ShadowMappingGame.Player>("player");
            player.PlayBGM("bgm_main");
            // The private bgm cue is read by reflection so its state can be checked directly.
            var music = (Cue)typeof(ShadowMappingGame.Player).GetField("bgm", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player);
            // IsStopped turns true on a stop only; the 50 ms placeholder ending leaves it false.
            player.PauseBGM();
            player.ResumeBGM();
            // Pausing and resuming the whole player after the BGM pair must also leave the music
            // running.
            player.Pause();
            player.Resume();
            Assert.False(music.IsStopped);
            // A sound started by name with PlaySE is stopped by passing the same name to StopSE.
            Cue sound = player.PlaySE("bgm_pinch");
            player.StopSE("bgm_pinch");
            Assert.True(sound.IsStopped);
        }
    }
}
