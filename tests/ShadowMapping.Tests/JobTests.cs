/*
 * Drives the real game through Driver: each test starts it with optional save files, steps frames
 * and presses the keys the game reads. Private fields are read and poked by name through
 * reflection. Helpers place enemies and set their lives or timers directly, so a hit or a bullet
 * happens within a few frames. Each press holds a key for two frames and then waits for the game's
 * input timer to reach zero, so presses take effect one at a time, in order.
 */
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ShadowMapping;
using Xunit;

/// <summary>One test for each of the player's jobs, driven through the program's own input.</summary>
public class JobTests
{
    /// <summary>
    /// Field order as the tests read it back: high score 12345, highest stage 3, eight best scores,
    /// eight best times, then the sound and music volumes 7 and 6. That is 20 fields in all.
    /// </summary>
    internal const string Save3 = "12345|3|100|200|300|0|0|0|0|0|11|22|33|0|0|0|0|0|7|6";

    /// <summary>Places an enemy of the type ahead of the player and lets it fire at once.</summary>
    internal static int EnemyFiresAhead(Driver d, int type)
    {
        // Takes the first live enemy of the type; this throws if there is none. Placing it 300
        // units ahead on the floor keeps it within the 600-unit firing range. Filling its wait to
        // the max lets the next update that adds frame time fire at once.
        int e = d.Enemies(type)[0];
        d.Get<Vector3[]>("teki_pos")[e] = new Vector3(0, Driver.FLOOR, 300);
        d.Get<float[]>("teki_shoot_waittime")[e] = d.Get<float[]>("teki_shoot_waittimemax")[e];
        return e;
    }

    /// <summary>Sets the targets ahead of the player with one life left, and shoots once.</summary>
    internal static void ShootAllTargets(Driver d)
    {
        // Targets are type 2 in teki_no. All are stacked 150 units ahead with one life, so hits
        // from the single press of fire end them, and the helper then waits for clear_screen 1.
        foreach (int e in d.Enemies(2))
        {
            d.Get<Vector3[]>("teki_pos")[e] = new Vector3(0, Driver.FLOOR, 150);
            d.Get<int[]>("teki_life")[e] = 1;
        }
        d.Press(Keys.Space);
        d.Until(() => d.Get<int>("clear_screen") == 1);
    }

    /// <summary>Stage select (LOAD) up to the stage, then play.</summary>
    internal static void LoadStage(Driver d, int stage)
    {
        // N opens the menu, two S presses reach the third row and N opens the stage list,
        // title_screen 4. There each S moves one stage down from stage 1; for example, stage 3
        // takes two presses.
        d.ToTitle();
        d.Press(Keys.N);
        d.Press(Keys.S);
        d.Press(Keys.S);
        d.Press(Keys.N);
        Assert.Equal(4, d.Get<int>("title_screen"));
        for (int i = 1; i < stage; i++) d.Press(Keys.S);
        d.Press(Keys.N);
        d.Until(() => d.Get<bool>("main_screen") && d.Get<float>("ready_screen") == 0f);
        Assert.Equal(stage, d.Get<int>("stage"));
    }

    [Fact]
    public void Start_shows_the_logo_then_reads_the_saved_scores_options_and_keys()
    {
        // Both save files are written before the game is created, so the game must read them
        // during startup.
        using (var d = new Driver(Save3, "8|6|0|3|13|10|5|4|15|12|"))
        {
            // After 30 frames the maker logo is still showing, so the logo comes before the title.
            d.Frames(30);
            Assert.True(d.Get<float>("maker_logo_life") > 0f);
            d.ToTitle();
            Assert.Equal(1, d.Get<int>("title_screen"));
            Assert.Equal(12345, d.Get<int>("high"));
            Assert.Equal(3, d.Get<int>("highstage"));
            Assert.Equal(new[] { 100, 200, 300, 0, 0, 0, 0, 0 }, d.Get<int[]>("bestscore"));
            Assert.Equal(new[] { 11, 22, 33, 0, 0, 0, 0, 0 }, d.Get<int[]>("besttime"));
            Assert.Equal(7, d.Get<int>("option_vol"));
            Assert.Equal(6, d.Get<int>("option_bgm_vol"));
            // The music player's volume is the music setting times 0.2: a setting of 6 gives 1.2.
            Assert.Equal(6 * 0.2f, d.Get<ShadowMappingGame.Player>("player").GetVolume(), 3);
            Assert.Equal(Keys.X, d.Get<Keys>("keyW"));
            Assert.Equal(Keys.F1, d.Get<Keys>("keyStart"));
        }
    }

    [Fact]
    public void New_game_from_the_title_menu_reaches_stage_1_play()
    {
        using (var d = new Driver())
        {
            d.NewGame();
            Assert.Equal(0, d.Get<int>("title_screen"));
            Assert.Equal(1, d.Get<int>("stage"));
            Assert.Equal(0, d.Get<int>("tuto"));
            // Stage 1 starts with three targets (type 2) and three type 5 enemies, the kind the
            // later tests shoot and are shot by.
            Assert.Equal(3, d.Enemies(2).Count);
            Assert.Equal(3, d.Enemies(5).Count);
        }
    }

    [Fact]
    public void Options_change_both_volumes_at_once_and_leaving_writes_them()
    {
        using (var d = new Driver())
        {
            d.ToTitle();
            d.Press(Keys.N);
            // Three S presses reach the fourth row, the options screen, title_screen 3.
            for (int i = 0; i < 3; i++) d.Press(Keys.S);
            d.Press(Keys.N);
            Assert.Equal(3, d.Get<int>("title_screen"));
            d.Press(Keys.D);
            d.Press(Keys.S);
            d.Press(Keys.D);
            d.Press(Keys.D);
            Assert.Equal(6 * 0.2f, d.Get<ShadowMappingGame.Player>("player").GetVolume(), 3);
            // Changing options writes nothing. Only leaving with M, which returns to the menu
            // (title_screen 2), writes the save, with the two volumes as its last fields.
            Assert.Null(d.ReadSave("savedata"));
            d.Press(Keys.M);
            Assert.Equal(2, d.Get<int>("title_screen"));
            string[] fields = d.ReadSave("savedata").Split('|');
            Assert.Equal(20, fields.Length);
            Assert.Equal(new[] { "5", "6" }, fields.Skip(18));
        }
    }

    [Fact]
    public void Key_config_binds_a_free_key_and_closes_only_when_every_row_is_bound()
    {
        using (var d = new Driver())
        {
            d.ToTitle();
            // F5 on the title opens the key config.
            d.Press(Keys.F5);
            Assert.True(d.Get<bool>("keyconfig"));
            // Back and Cancel, still bound, neither quit nor open the manual here (IExplore.exe is
            // not on the tests' PATH, so starting it would throw).
            d.Press(Keys.Escape);
            // MonoGame keeps the exit request in a private field of its platform object; 0 here
            // means Escape asked for no exit.
            object platform = typeof(Game).GetField("Platform", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(d.Game);
            Assert.Equal(0, platform.GetType().GetField("_isExiting", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(platform));
            d.Press(Keys.M);
            d.Press(Keys.F9);
            d.Press(Keys.F5);
            // F5 neither closes the key config nor writes the key file at this point, as the test
            // title says happens while a row is unbound.
            Assert.True(d.Get<bool>("keyconfig"));
            Assert.Null(d.ReadSave("keyconfig"));
            d.Press(Keys.S);
            // keyW reads F9 after the S press. X then binds it, after which F5 closes the config
            // and writes ten values, each followed by a bar.
            Assert.Equal(Keys.F9, d.Get<Keys>("keyW"));
            d.Press(Keys.X);
            Assert.Equal(Keys.X, d.Get<Keys>("keyW"));
            d.Press(Keys.F5);
            Assert.False(d.Get<bool>("keyconfig"));
            Assert.Equal("8|6|0|3|13|10|5|4|15|12|", d.ReadSave("keyconfig"));
        }
    }

    [Fact]
    public void Tutorial_step_passes_with_the_move_it_names()
    {
        using (var d = new Driver())
        {
            d.StartFromMenu(0);
            // The step is checked once tuto_time reaches exactly 1000 ms, when tuto is 1.
            d.Until(() => d.Get<float>("tuto_time") == 1000f);
            Assert.Equal(1, d.Get<int>("tuto"));
            // Up and W are held together until the step passes; the player must by then have moved
            // toward +Z.
            d.Hold(Keys.Up, Keys.W);
            d.Until(() => d.Get<int>("tuto") == 2);
            Assert.True(d.Player.Z > 0);
        }
    }

    [Fact]
    public void Play_a_shot_that_reaches_an_enemy_lowers_its_life_and_raises_the_score()
    {
        using (var d = new Driver())
        {
            d.NewGame();
            // One hit on a type 5 enemy 150 units ahead drops its life to 1, adds 50 to the score
            // and shows an explosion slot.
            int e = d.Enemies(5)[0];
            d.Get<Vector3[]>("teki_pos")[e] = new Vector3(0, Driver.FLOOR, 150);
            d.Press(Keys.Space);
            d.Until(() => d.Get<int[]>("teki_life")[e] == 1);
            Assert.Equal(50, d.Get<int>("score"));
            Assert.Contains(true, d.Get<bool[]>("explosion_show"));
            // In a jump the held fire key gives only the ground shot.
            d.Until(() => d.Get<float>("shoot_waittime") == 0f);
            // Shift is held alone for one frame before fire. The test then expects only
            // shoot_waittime_b to start while shoot_waittime stays at 0.
            d.Hold(Keys.LeftShift);
            d.Frames(1);
            d.Hold(Keys.Space);
            d.Until(() => d.Get<float>("shoot_waittime_b") != 0f);
            Assert.Equal(0f, d.Get<float>("shoot_waittime"));
        }
    }

    [Fact]
    public void Play_an_enemy_walks_toward_the_player_and_its_bullet_lowers_hp()
    {
        using (var d = new Driver())
        {
            d.NewGame();
            int e = EnemyFiresAhead(d, 5);
            // Because the wait was filled to its max, one frame is enough for a bullet slot to
            // show. The test then waits for hp 2 and checks that the enemy walked closer than the
            // 300 it was placed at.
            d.Frames(1);
            Assert.Contains(true, d.Get<bool[]>("teki_tama_show"));
            d.Until(() => d.Get<int>("hp") == 2);
            Assert.True(d.Get<Vector3[]>("teki_pos")[e].Z < 300);
        }
    }

    [Fact]
    public void Pickup_driving_into_the_support_unit_takes_it()
    {
        using (var d = new Driver())
        {
            d.NewGame();
            // On stage 1, item slot 1 holds the support unit (kind 5). Driving forward reaches it,
            // sgu becomes 1 and the slot is emptied.
            Assert.Equal(5, d.Get<int[]>("powerup_syurui")[1]);
            d.Hold(Keys.Up, Keys.W);
            d.Until(() => d.Get<int>("sgu") == 1);
            Assert.Equal(0f, d.Get<float[]>("powerup_show")[1]);
        }
    }

    [Fact]
    public void Pause_resumes_with_F1_and_TITLE_writes_the_save_and_returns_to_the_title()
    {
        using (var d = new Driver())
        {
            d.NewGame();
            d.Press(Keys.F1);
            Assert.True(d.Get<bool>("paused"));
            // Each F1 is pressed only after pausetime has run out; the test checks that each such
            // press toggles the pause.
            d.Until(() => d.Get<float>("pausetime") <= 0f);
            d.Press(Keys.F1);
            Assert.False(d.Get<bool>("paused"));
            d.Until(() => d.Get<float>("pausetime") <= 0f);
            d.Press(Keys.F1);
            // Escape while paused leads back to the title menu and writes the 20-field save.
            d.Press(Keys.Escape);
            Assert.Equal(1, d.Get<int>("title_screen"));
            Assert.False(d.Get<bool>("main_screen"));
            Assert.Equal(20, d.ReadSave("savedata").Split('|').Length);
        }
    }

    [Fact]
    public void Stage_clear_gives_the_bonus_and_leads_to_stage_2()
    {
        using (var d = new Driver())
        {
            d.NewGame();
            ShootAllTargets(d);
            // After the clear the score is at least 20000.
            Assert.True(d.Get<int>("score") >= 20000);
            // Stage 2 together with clear_screen 0 marks the next stage as begun. Two more frames
            // are stepped before its three targets are counted.
            d.Until(() => d.Get<int>("stage") == 2 && d.Get<int>("clear_screen") == 0);
            Assert.Equal(2, d.Get<int>("highstage"));
            d.Frames(2);
            Assert.Equal(3, d.Enemies(2).Count);
        }
    }

    [Fact]
    public void Losing_the_last_life_gives_game_over_and_RETRY_restarts_the_stage()
    {
        using (var d = new Driver())
        {
            d.NewGame();
            // With no lives in reserve and hp 1, the next hit is fatal. gameover then counts up in
            // ms, and up to 1200 frames are allowed for it to pass 2000.
            d.Set("zanki", 0);
            d.Set("hp", 1);
            EnemyFiresAhead(d, 5);
            d.Until(() => d.Get<float>("miss") != 0f);
            d.Until(() => d.Get<float>("gameover") > 2000f, 1200);
            Assert.Equal(20, d.ReadSave("savedata").Split('|').Length);
            d.Press(Keys.N);
            Assert.Equal(0f, d.Get<float>("gameover"));
            Assert.Equal(1, d.Get<int>("stage"));
            // RETRY restarts stage 1 with zanki 4 and hp 3, although zanki was 0 before the miss.
            Assert.Equal(4, d.Get<int>("zanki"));
            Assert.Equal(3, d.Get<int>("hp"));
            d.Frames(2);
            Assert.Equal(3, d.Enemies(2).Count);
        }
    }

    [Fact]
    public void Clearing_stage_3_shows_the_ending_and_N_returns_to_the_title()
    {
        // The save with highest stage 3 is given so that LoadStage can choose stage 3 from the
        // list.
        using (var d = new Driver(Save3))
        {
            LoadStage(d, 3);
            ShootAllTargets(d);
            d.Until(() => d.Get<bool>("ending_screen"));
            Assert.Equal(3, d.Get<int>("stage"));
            Assert.NotNull(d.ReadSave("savedata"));
            // N is pressed only after cleartime passes 5500 ms. The game then leaves the ending
            // for the title with stage reset to 1.
            d.Until(() => d.Get<float>("cleartime") > 5500f);
            d.Press(Keys.N);
            Assert.False(d.Get<bool>("ending_screen"));
            Assert.Equal(1, d.Get<int>("title_screen"));
            Assert.Equal(1, d.Get<int>("stage"));
        }
    }
}
