/*
 * Drives runs from the start screen through crash, continue and game over, and reads the per-frame
 * state that show prints for the car, camera, traffic, coins, road and panels. Speed, CarZ and
 * CarX pull numbers out of the Car_N line with regexes, and Number and Line both take the first
 * match in the last output. The seed argument sets RANDOM_SEED for the launch, and tests that need
 * a coin or the magnet in the car's path depend on it. Crash steers hard right into the road edge
 * for a second, then waits 2.1 s for the continue panel.
 */
using Xunit;

/// <summary>Jobs of a run: modes, driving, brake, coins, magnet, traffic, siren, road, crash and after.</summary>
public class RunTests
{
    /// <summary>
    /// Car_\d matches whichever car was chosen; group 1 is the printed speed.
    /// </summary>
    static float Speed(Game game) => game.Number(@"Car_\d: speed ([\d.]+)");
    /// <summary>
    /// Group 1 is the third coordinate of the position printed after the speed.
    /// </summary>
    static float CarZ(Game game) => game.Number(@"Car_\d: speed [\d.]+ at \([-\d.]+, [-\d.]+, ([-\d.]+)\)");
    static float CarX(Game game) => game.Number(@"Car_\d: speed [\d.]+ at \(([-\d.]+),");

    /// <summary>Steers into the right edge and waits for the continue panel.</summary>
    static void Crash(Game game) => game.Do("tilt 1", "wait 1", "tilt 0", "wait 2.1");

    [Fact]
    public void Normal_run_counts_down_opens_the_gates_and_drives_under_the_players_hands()
    {
        using var game = new Game();
        game.Show("click Game_Controller_1.Close_Country_Panel", "click Game_Controller.Start_Game", "click Game_Controller.Play_Game",
            "click Game_Controller.Normal_Mode_0", "wait 0.5");
        // Half a second after the mode is chosen the countdown reads 3; it then drops by one each
        // second.
        Assert.Equal(("3", "Game_Play_Design"), (game.Line("Counter"), game.Line("panels")));
        game.Show("wait 1");
        Assert.Equal("2", game.Line("Counter"));
        game.Show("wait 1");
        Assert.Equal("1", game.Line("Counter"));
        game.Show("wait 3");
        // After 5.5 s in all the countdown is over and the gates read 269 91.
        Assert.Equal("269 91", game.Line("Gates"));
        Assert.Matches(@"^0:00:\d\d$", game.Line("Time"));
        // Ten trees are printed as name x/z, each x at plus or minus 12.0.
        Assert.Matches(@"^(Tree -?12\.0/\d+ ?){10}$", game.Line("Trees"));

        // touch holds the accelerator, and the game prints the rear lights turning on.
        game.Show("touch", "wait 2");
        Assert.Contains("rear lights on", game.Output);
        Assert.True(Speed(game) > 45);
        Assert.True(game.Number(@"Blue_Bar: width (\d+)") > 100);
        // The camera sits 24 behind the car along z; precision 1 compares to one decimal place.
        Assert.Equal(CarZ(game) - 24, game.Number(@"Main_Camera at \([-\d.]+, [\d.]+, ([\d.]+)\)"), 1);
        Assert.True(int.Parse(game.Line("Score")) > int.Parse(game.Line("Distance")));
        // The speed readout is the integer part of the car's speed.
        Assert.Equal(((int)Speed(game)).ToString(), game.Line("Speed"));

        game.Show("release", "tilt 0.1", "wait 0.5", "tilt 0");
        Assert.DoesNotContain("rear lights on", game.Output);
        // Tilting 0.1 for 0.5 s moves the car to x = 0.1 × 0.4 × 25 = 1.00, compared to two
        // decimals.
        Assert.Equal(0.1f * 0.4f * 25, CarX(game), 2);
    }

    [Fact]
    public void Speeds_rise_to_the_cars_max_coast_to_its_min_and_both_rise_by_10_every_20_seconds()
    {
        // Car_2 = 1 unlocks the second car so one Next in car selection picks it.
        using var game = new Game(prefs: new { first = 1, Car_2 = 1 });
        game.Do("click Game_Controller_1.Close_Country_Panel", "click Game_Controller.Start_Game", "click Game_Controller_1.Next",
            "click Game_Controller.Play_Game", "click Game_Controller.Normal_Mode_0", "wait 5.5");
        // Car 2 accelerates by 0.2 a step up to its max of 160 and coasts by 0.2 to its min of 75;
        // 20 s into the run both have risen by 10.
        game.Show();
        float start = Speed(game);
        game.Show("touch", "wait 1");
        // If speed rises 0.2 a step and by 10 in a second, 50 steps run each second.
        Assert.Equal(start + 10, Speed(game), 1);
        Assert.Contains("rear lights on Rear_2_", game.Output);
        game.Show("wait 13");
        // The expected 160.2 is one last 0.2 step above the max of 160 named above.
        Assert.Equal(160.2f, Speed(game), 1);
        game.Show("release", "wait 5");
        // Five seconds of coasting at 50 steps of 0.2 a second takes off 50: 160.2 − 50 = 110.2.
        Assert.Equal(110.2f, Speed(game), 1);
        game.Show("wait 6");
        // Six more seconds would take off 60, but speed stops at 85, the min of 75 plus the 10
        // gained.
        Assert.Equal(85f, Speed(game), 1);
    }

    [Fact]
    public void Mist_run_has_the_night_sky_the_second_camera_and_mist_trees()
    {
        using var game = new Game();
        game.Drive("Mist_Mode_0");
        Assert.Contains("Night_Sky", game.Output);
        Assert.Contains("Camera2 at", game.Output);
        // A mist run prints Camera2 and no Main_Camera line.
        Assert.DoesNotContain("Main_Camera at", game.Output);
        Assert.Matches(@"^(Mist_Tree -?12\.0/\d+ ?){10}$", game.Line("Trees"));
    }

    [Fact]
    public void Brake_slows_to_the_cars_floor_drains_its_bar_and_refills_after_release()
    {
        using var game = new Game();
        game.Drive();
        // Braking 6 s later stops at 60, above the 55 reached right after the countdown in the
        // next test.
        game.Show("wait 6", "click Game_Controller_1.Break_On", "wait 1");
        Assert.Equal(60f, Speed(game), 0);
        Assert.Equal(0.3f, game.Number(@"Brake_Bar: fill ([\d.]+)"), 1);
        game.Show("click Game_Controller_1.Break_Off", "wait 0.5");
        // From 0.3 to 0.65 in 0.5 s is a refill of 0.7 a second.
        Assert.Equal(0.65f, game.Number(@"Brake_Bar: fill ([\d.]+)"), 1);
    }

    [Fact]
    public void Brake_floor_is_55_and_50_for_the_fifth_car()
    {
        using (var first = new Game())
        {
            first.Drive();
            first.Show("click Game_Controller_1.Break_On", "wait 0.1");
            Assert.Equal(55f, Speed(first), 0);
        }
        using var fifth = new Game(prefs: new { first = 1, Car_5 = 1 });
        fifth.Do("click Game_Controller_1.Close_Country_Panel", "click Game_Controller.Start_Game");
        // Four Next clicks move from the first car to the fifth.
        for (int i = 0; i < 4; i++) fifth.Do("click Game_Controller_1.Next");
        fifth.Do("click Game_Controller.Play_Game", "click Game_Controller.Normal_Mode_0", "wait 5.5");
        fifth.Show("click Game_Controller_1.Break_On", "wait 0.1");
        Assert.Equal(50f, Speed(fifth), 0);
    }

    [Fact]
    public void A_coin_driven_through_gives_50_and_is_laid_again_further_on()
    {
        // Seed 3 places a coin in the straight path of a car held at full speed.
        using var game = new Game(seed: 3);
        game.Drive();
        game.Show("touch", "wait 4");
        Assert.Equal("+50", game.Line("Plus_50_Sign"));
        float z = CarZ(game);
        // Coins print as x/z; every one lies ahead of car z − 15, so the one driven through was
        // laid again further on.
        Assert.All(game.Line("Coins").Split(' '), c => Assert.True(float.Parse(c.Split('/')[1]) > z - 15));
        Crash(game);
        game.Show("click Game_Over.No_Thanxs_Button", "wait 0.6");
        // Result_Coins equals the saved total because this launch started from zero coins.
        Assert.Equal(game.Prefs()["Total_Coin"], game.Line("Result_Coins"));
        Assert.Equal(0, int.Parse(game.Line("Result_Coins")) % 50);
        Assert.True(int.Parse(game.Line("Result_Coins")) >= 50);
    }

    [Fact]
    public void The_magnet_counts_down_15_seconds_pulls_near_coins_and_is_laid_further_ahead()
    {
        using var game = new Game(seed: 8);
        game.Drive();
        game.Do("touch");
        // Polls up to 60 times 0.5 s for the magnet to be picked up.
        for (int i = 0; i < 60 && game.Line("Magnet_Time") == null; i++) game.Show("wait 0.5");
        Assert.Equal("15", game.Line("Magnet_Time"));
        // Once picked up, the magnet is printed as x/z with z beyond 2700.
        Assert.True(game.Number(@"Magnet: [-\d.]+/(\d+)") > 2700);
        game.Show("wait 1.7");
        Assert.Equal("14", game.Line("Magnet_Time"));
        float x = CarX(game), z = CarZ(game);
        // Coins less than 10 ahead of the car lie within 1.5 of its x, pulled in by the magnet.
        Assert.All(game.Line("Coins").Split(' ').Select(c => c.Split('/')).Where(c => float.Parse(c[1]) < z + 10),
            c => Assert.True(Math.Abs(float.Parse(c[0]) - x) < 1.5));
        game.Show("wait 14");
        // After 15.7 s in all the countdown line is gone.
        Assert.Null(game.Line("Magnet_Time"));
    }

    [Fact]
    public void Traffic_drives_at_30_and_moves_over_with_its_indicator_before_a_siren()
    {
        using var game = new Game();
        game.Drive();
        // Traffic prints as x/z, with a trailing < or > while an indicator is on; TrimEnd drops it
        // before parsing z.
        var before = game.Line("Traffic").Split(' ').Select(t => float.Parse(t.Split('/')[1].TrimEnd('<', '>'))).ToList();
        game.Show("wait 1");
        var after = game.Line("Traffic").Split(' ').Select(t => float.Parse(t.Split('/')[1].TrimEnd('<', '>'))).ToList();
        // Each traffic car moved 30 along z in the second, compared as whole numbers.
        Assert.All(before.Zip(after), p => Assert.Equal(30f, p.Second - p.First, 0));
        game.Do("touch", "click Game_Controller.Siren_Down", "click Game_Controller.Start_Siren");
        bool movedOver = false;
        // Polls up to 40 times 0.5 s for any car to show an indicator.
        for (int i = 0; i < 40 && !movedOver; i++)
        {
            game.Show("wait 0.5");
            movedOver = game.Line("Traffic").Contains('<') || game.Line("Traffic").Contains('>');
        }
        Assert.True(movedOver);
        game.Show("release", "wait 20");
        float camera = game.Number(@"Main_Camera at \([-\d.]+, [\d.]+, ([\d.]+)\)");
        // After 20 s more, every listed traffic car lies ahead of camera z − 1.
        Assert.All(game.Line("Traffic").Split(' '), t => Assert.True(float.Parse(t.Split('/')[1].TrimEnd('<', '>')) > camera - 1));
    }

    [Fact]
    public void Siren_uses_a_charge_drains_its_bar_and_stops()
    {
        using var game = new Game();
        game.Drive();
        game.Show("click Game_Controller.Siren_Down", "click Game_Controller.Start_Siren", "wait 1");
        // One charge is used, shown and saved alike: 3 becomes 2.
        Assert.Equal(("2", "2"), (game.Line("Siren_Count"), game.Prefs()["Siren"]));
        // 0.95 after 1 s is a drain of 0.05 a second, so a full bar lasts 20 s, and 1 + 18 + 1.1 =
        // 20.1 s passes that.
        Assert.Equal(0.95f, game.Number(@"Siren_Bar: fill ([\d.]+)"), 2);
        game.Show("click Game_Controller.Siren_Down", "click Game_Controller.Start_Siren", "wait 18");
        // Pressing the siren again while it runs uses no charge.
        Assert.Equal("2", game.Prefs()["Siren"]);
        game.Show("wait 1.1");
        Assert.Null(game.Line("Siren_Bar"));
        game.Show("click Game_Controller.Siren_Down", "click Game_Controller.Start_Siren");
        // A siren started after the bar is gone takes the next charge.
        Assert.Equal("1", game.Prefs()["Siren"]);
    }

    [Fact]
    public void Without_charges_the_siren_does_nothing()
    {
        using var game = new Game(prefs: new { first = 1, Siren = 0 });
        game.Drive();
        game.Show("click Game_Controller.Siren_Down", "click Game_Controller.Start_Siren", "wait 0.5");
        Assert.Null(game.Line("Siren_Bar"));
        Assert.Equal(("0", "0"), (game.Line("Siren_Count"), game.Prefs()["Siren"]));
    }

    [Fact]
    public void Road_comes_round_with_tunnels_and_new_tracks_and_warns_near_an_edge()
    {
        using var game = new Game();
        game.Drive();
        game.Show("touch", "wait 16");
        // Road pieces print as name x/z; after 16 s at speed the first track's pieces stand at
        // these z values.
        Assert.Equal("Track_1_0 0.0/1570 Track_1_1 0.0/1035", game.Line("Road"));
        game.Show("tilt 0.5", "wait 0.5", "tilt 0");
        // Near an edge the red alert panel shows, and steering back to the middle clears it.
        Assert.Contains("Red_Alert", game.Line("panels"));
        game.Show("tilt -0.5", "wait 0.5", "tilt 0");
        Assert.DoesNotContain("Red_Alert", game.Line("panels"));
        // Polls up to 60 s for the first tunnel and up to 150 s more for the second.
        for (int i = 0; i < 60 && !game.Output.Contains("Tunnel_1"); i++) game.Show("wait 1");
        Assert.Matches(@"Track_2_0 0\.0/\d+ Track_2_1 0\.0/\d+ Tunnel_1", game.Line("Road"));
        for (int i = 0; i < 150 && !game.Output.Contains("Tunnel_2"); i++) game.Show("wait 1");
        Assert.Matches(@"Track_3_0 0\.0/\d+ Track_3_1 0\.0/\d+ Tunnel_1 0\.0/\d+ Tunnel_2", game.Line("Road"));
        // By the second tunnel the first track's pieces are gone.
        Assert.DoesNotContain("Track_1", game.Line("Road"));
    }

    [Fact]
    public void Crash_stops_the_camera_offers_a_continue_and_goes_to_game_over_when_it_runs_out()
    {
        using var game = new Game();
        game.Drive();
        game.Show("tilt 1", "wait 1", "tilt 0");
        // The game prints this message when the car hits the road edge.
        Assert.Contains("Car Road sathe", game.Output);
        string camera = game.Line("Main_Camera at");
        game.Show("wait 1.5");
        Assert.Equal("Game_Play_Design, Continue_panel", game.Line("panels"));
        // The camera line is unchanged 1.5 s after the crash, so it stopped with the car.
        Assert.Equal(camera, game.Line("Main_Camera at"));
        game.Show("wait 2.5");
        // The continue bar drains while the panel waits; when it is spent the run goes to game
        // over.
        Assert.Equal(0.6f, game.Number(@"Continue_Bar: fill ([\d.]+)"), 1);
        game.Show("wait 3.5");
        Assert.Equal("GameOver_panel", game.Line("panels"));
    }

    [Fact]
    public void Crash_into_traffic_ends_the_run()
    {
        using var game = new Game();
        game.Drive();
        // A short steer left puts the car in a traffic lane, then touch speeds it into a car
        // ahead.
        game.Do("tilt -1", "wait 0.1", "tilt 0", "touch");
        // Polls up to 30 s for the collision message.
        for (int i = 0; i < 30 && !game.Output.Contains("Collide With the Other Car"); i++) game.Do("wait 1");
        game.Show("wait 2.1");
        Assert.Contains("Continue_panel", game.Line("panels"));
    }

    [Fact]
    public void Continue_restarts_10_behind_the_crash_at_most_twice_a_run()
    {
        // Online so the video that pays for a continue can load.
        using var game = new Game(online: true);
        game.Drive();
        for (int i = 0; i < 2; i++)
        {
            game.Show("tilt 1", "wait 1", "tilt 0");
            float crashZ = CarZ(game);
            // 2.1 s for the panel, then continue; 0.8 s later the countdown is back at 3.
            game.Show("wait 2.1", "click Game_Over.Continue_Button", "wait 0.8");
            Assert.Equal("3", game.Line("Counter"));
            Assert.Equal(0f, CarX(game), 1);
            // The car restarts in the middle of the road, 10 behind where it crashed.
            Assert.Equal(crashZ - 10, CarZ(game), 1);
            game.Do("wait 5");
        }
        // After two continues the third crash offers none, and 0.6 s later game over shows.
        Crash(game);
        game.Show("wait 0.6");
        Assert.Equal("GameOver_panel", game.Line("panels"));
    }

    [Fact]
    public void A_video_closed_before_its_reward_goes_to_game_over()
    {
        using var game = new Game(online: true);
        game.Drive();
        Crash(game);
        // Set after the crash and before the click, so this video closes before paying.
        game.Set("GoogleMobileAds.Api.RewardBasedVideoAd", "CloseBeforeReward", true);
        game.Show("click Game_Over.Continue_Button", "wait 0.6");
        Assert.Equal("GameOver_panel", game.Line("panels"));
    }

    [Fact]
    public void Continue_offline_shows_no_connection_and_closing_it_goes_to_game_over()
    {
        using var game = new Game();
        game.Drive();
        Crash(game);
        game.Show("click Game_Over.Continue_Button", "wait 0.02");
        Assert.Contains("No_Connection_Panel", game.Line("panels"));
        // Closing the no-connection panel leads on to game over.
        game.Show("click GoogleMobileAdsDemoScript.Close_No_Connection_Panel", "wait 0.6");
        Assert.Equal("GameOver_panel", game.Line("panels"));
    }

    [Fact]
    public void Game_over_shows_the_run_and_saves_score_best_coins_and_minutes()
    {
        // The given best is far above any run, so it must be kept; the other totals are added to.
        using var game = new Game(prefs: new { first = 1, Score = 1000, High_Score = 999999, Total_Coin = 7, Total_minite = 3 });
        game.Drive();
        // 65 s of driving makes the run pass a minute, so Result_Time begins with 1 and
        // Total_minite rises from 3 to 4.
        game.Do("touch", "wait 65", "release");
        Crash(game);
        // The second No_Thanxs click must not raise an exception.
        game.Show("click Game_Over.No_Thanxs_Button", "click Game_Over.No_Thanxs_Button", "wait 0.6");
        Assert.DoesNotContain("Exception", game.Output);
        int score = int.Parse(game.Line("Result_Score"));
        Assert.Matches(@"^1 : \d\d : \d\d$", game.Line("Result_Time"));
        Assert.Equal("999999", game.Line("Result_Best"));
        var prefs = game.Prefs();
        Assert.Equal((1000 + score).ToString(), prefs["Score"]);
        Assert.Equal("999999", prefs["High_Score"]);
        Assert.Equal((7 + int.Parse(game.Line("Result_Coins"))).ToString(), prefs["Total_Coin"]);
        Assert.Equal("4", prefs["Total_minite"]);
        // Offline no score is sent to the board.
        Assert.DoesNotContain("Leaderboard", game.Output);
    }

    [Fact]
    public void Retry_restarts_the_same_mode_with_the_road_reset_and_home_returns_to_the_menu()
    {
        using var game = new Game();
        game.Drive("Mist_Mode_0");
        game.Do("touch", "wait 10", "release");
        Crash(game);
        game.Do("click Game_Over.No_Thanxs_Button", "wait 0.6");
        game.Show("click Game_Over.Retry_Button", "wait 1.2");
        // 1.2 s after Retry game over still shows; by 1.7 s the run has restarted.
        Assert.Equal("GameOver_panel", game.Line("panels"));
        game.Show("wait 0.5");
        Assert.Equal(("Game_Play_Design", "3"), (game.Line("panels"), game.Line("Counter")));
        Assert.Contains("Night_Sky", game.Output);
        // The road is back at its start position, with Track_1_0 at 500.
        Assert.Equal("Track_1_0 0.0/500 Track_1_1 0.0/1035", game.Line("Road"));
        // The car starts again at z 60.
        Assert.Equal(60f, CarZ(game), 0);
        game.Do("wait 5");
        Crash(game);
        game.Do("click Game_Over.No_Thanxs_Button", "wait 0.6");
        game.Show("click Game_Over.Home_Button");
        Assert.Equal("Start_Panel", game.Line("panels"));
        // At home no Car_1 line is printed.
        Assert.Null(game.Line("Car_1"));
    }

    [Fact]
    public void Pause_stops_time_resume_goes_on_and_exit_saves_the_run_and_goes_home()
    {
        using var game = new Game();
        game.Drive();
        game.Show("wait 1", "key Escape");
        Assert.Contains("Pause_Panel", game.Line("panels"));
        string distance = game.Line("Distance");
        game.Show("wait 2");
        // While paused the distance does not change.
        Assert.Equal(distance, game.Line("Distance"));
        game.Show("click Back_Controller.Resume_From_Game", "wait 1");
        Assert.DoesNotContain("Pause_Panel", game.Line("panels"));
        Assert.NotEqual(distance, game.Line("Distance"));
        game.Show("key Escape");
        int score = int.Parse(game.Line("Score"));
        // Exiting from the pause panel saves the run's score both as Score and as High_Score,
        // since this launch had none saved.
        game.Show("click Back_Controller.Exti_From_Game");
        Assert.Equal("Start_Panel", game.Line("panels"));
        Assert.Equal((score.ToString(), score.ToString()), (game.Prefs()["Score"], game.Prefs()["High_Score"]));
    }
}
