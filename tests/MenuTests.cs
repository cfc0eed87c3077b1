/*
 * Drives the menus through Game and checks the state the host prints. Each test types commands
 * such as click, key and wait, then Show appends show, so Line can read fields such as panels,
 * Menu and Volume from that last output, and Prefs lists the saved keys. Tests of what is kept
 * across launches take Data from the first Game before disposing it and pass it to a second Game,
 * which then reads the same PlayerPrefs.json; Dispose unloads the context but leaves that folder
 * in place.
 */
using Xunit;

/// <summary>Jobs of the menus: splash, launches, flags, home menu, settings, help, achievements, back key.</summary>
public class MenuTests
{
    [Fact]
    public void Splash_loads_the_main_scene_with_start_and_flag_panels()
    {
        using var game = new Game();
        // Output still holds what the constructor printed, and [\s\S]* lets the match run across
        // lines, so Splash must be printed before Main.
        Assert.Matches("Scene: Splash[\\s\\S]*Scene: Main", game.Output);
        game.Show();
        // Open panels are printed comma-separated; on a first launch the flag panel is open beside
        // the start panel.
        Assert.Equal("Start_Panel, Country_Panel", game.Line("panels"));
    }

    [Fact]
    public void First_launch_seeds_the_saved_data_and_a_later_launch_keeps_it()
    {
        // Kept outside the using block so the later launch can be pointed at the same saved data.
        string data;
        using (var first = new Game())
        {
            data = first.Data;
            var prefs = first.Prefs();
            Assert.Equal("1", prefs["first"]);
            Assert.Equal("3", prefs["Siren"]);
            Assert.Equal("0", prefs["Total_Coin"]);
            Assert.Equal(("1", "1"), (prefs["music"], prefs["volume"]));
            Assert.All(new[] { "Car_2", "Car_3", "Car_4", "Car_5" }, k => Assert.Equal("0", prefs[k]));
            // Range(1, 13) covers achiv_1 through achiv_13, each seeded as the text false.
            Assert.All(Enumerable.Range(1, 13), i => Assert.Equal("false", prefs["achiv_" + i]));
            // Do without show, only to change the saved music flag before this launch ends.
            first.Do("click Game_Controller.Settings", "click Game_Controller.Music_On_Off");
        }
        using var later = new Game(data: data);
        // One toggle of Music_On_Off turned the seeded 1 into 0, and the later launch did not
        // reseed it; Siren keeps its seeded 3.
        Assert.Equal("0", later.Prefs()["music"]);
        Assert.Equal("3", later.Prefs()["Siren"]);
    }

    [Fact]
    public void Chosen_flag_is_highlighted_alone_saved_and_restored()
    {
        string data;
        using (var game = new Game())
        {
            data = game.Data;
            // The first click names a flag by its path; Output covers the whole Show, so it only
            // has to contain the refusal somewhere, and flag 3 must still be the chosen one.
            game.Show("click Game_Controller_1.Country_Select Country_Panel/Scroll/Viewport/Content/3", "click Game_Controller_1.Country_Select");
            Assert.Contains("Cannot read the command", game.Output);
            Assert.Equal("Flag_3, highlighted 3", game.Line("Flag"));
            Assert.Equal("3", game.Prefs()["Flag_num"]);
            game.Show("click Game_Controller_1.Close_Country_Panel");
            Assert.Equal("Start_Panel", game.Line("panels"));
        }
        using var later = new Game(data: data);
        later.Show();
        Assert.Equal("Flag_3, highlighted 3", later.Line("Flag"));
    }

    [Fact]
    public void Home_menu_opens_on_the_first_tap_and_car_selection_on_the_second()
    {
        using var game = new Game();
        game.Show("click Game_Controller.Open_Start");
        // Before the flag panel is closed the tap does nothing; the expected text ends in a space
        // because nothing is marked and Line keeps all that follows "Menu: ".
        Assert.Equal("closed, marked ", game.Line("Menu"));
        // The 0.8 s wait lets the menu finish opening.
        game.Show("click Game_Controller_1.Close_Country_Panel", "click Game_Controller.Open_Start", "wait 0.8");
        Assert.Equal("open, marked Start_Game", game.Line("Menu"));
        game.Show("click Game_Controller.Help_Down");
        Assert.Equal("open, marked Help", game.Line("Menu"));
        // With the menu already open, this tap goes to car selection even though the mark has
        // moved to Help.
        game.Show("click Game_Controller.Open_Start");
        Assert.Equal("Stage_Panel", game.Line("panels"));
    }

    [Fact]
    public void Settings_mute_and_unmute_music_and_sounds_and_are_restored()
    {
        string data;
        using (var game = new Game())
        {
            data = game.Data;
            game.Show("click Game_Controller.Settings", "click Game_Controller.Music_On_Off", "click Game_Controller.Volume_On_Off");
            Assert.Contains("Setting_Panel", game.Line("panels"));
            // Eight sound volumes are printed, all zero once sounds are muted.
            Assert.Equal("music 0.00, sounds 0.00 0.00 0.00 0.00 0.00 0.00 0.00 0.00, settings show Music Off Volume Off", game.Line("Volume"));
            game.Show("click Game_Controller.Volume_On_Off");
            // Unmuting gives each sound its own level back, while music stays off.
            Assert.StartsWith("music 0.00, sounds 1.00 0.20 0.50 0.15 0.35 1.00 1.00 1.00", game.Line("Volume"));
            // Mutes sounds again and closes settings so the later launch starts from both off.
            game.Do("click Game_Controller.Volume_On_Off", "click Game_Controller.Settings");
        }
        using var later = new Game(data: data);
        later.Show("click Game_Controller.Settings");
        Assert.Equal("music 0.00, sounds 0.00 0.00 0.00 0.00 0.00 0.00 0.00 0.00, settings show Music Off Volume Off", later.Line("Volume"));
        later.Show("click Game_Controller.Music_On_Off");
        // Turning music back on restores 0.80.
        Assert.StartsWith("music 0.80", later.Line("Volume"));
    }

    [Fact]
    public void Help_opens_and_closes_after_the_animation()
    {
        using var game = new Game();
        game.Show("click Game_Controller.Help");
        Assert.Contains("Help_Panel", game.Line("panels"));
        // At 0.3 s the closing help panel is still listed; by 0.36 s it is gone.
        game.Show("click Game_Controller.Help_Close", "wait 0.3");
        Assert.Contains("Help_Panel", game.Line("panels"));
        game.Show("wait 0.06");
        Assert.DoesNotContain("Help_Panel", game.Line("panels"));
        // The back key closes help as well.
        game.Show("click Game_Controller.Help", "key Escape", "wait 0.4");
        Assert.DoesNotContain("Help_Panel", game.Line("panels"));
    }

    [Fact]
    public void Achievements_show_the_goals_reached_from_the_saved_totals()
    {
        // The anonymous object is serialized to JSON, so counts are saved as numbers and achiv_13
        // as text, as the game's own string values are.
        using var game = new Game(prefs: new { first = 1, Score = 60000, Total_minite = 30, Car_3 = 1, Car_5 = 0, achiv_13 = "true" });
        game.Show("click Game_Controller_1.Close_Country_Panel", "click Game_Controller.Achivement");
        // These goals are derived from the given totals; 13 is already marked true in the seeded
        // data.
        Assert.Equal("1 2 6 7 11 13", game.Line("Achievements reached"));
        Assert.Equal("true", game.Prefs()["achiv_7"]);
        // GetValueOrDefault lets achiv_8 be missing as well as false.
        Assert.NotEqual("true", game.Prefs().GetValueOrDefault("achiv_8"));
        // The panel is still listed 0.38 s after the back key and gone 0.04 s later.
        game.Show("key Escape", "wait 0.38");
        Assert.Contains("Achivement_Panel", game.Line("panels"));
        game.Show("wait 0.04");
        Assert.DoesNotContain("Achivement_Panel", game.Line("panels"));
    }

    [Fact]
    public void Achievements_stay_closed_while_settings_are_open()
    {
        using var game = new Game();
        game.Show("click Game_Controller.Settings", "click Game_Controller.Achivement");
        // The achievements click is ignored while the settings panel is open.
        Assert.DoesNotContain("Achivement_Panel", game.Line("panels"));
    }

    [Fact]
    public void Back_key_closes_settings_then_asks_to_exit_and_yes_quits()
    {
        using var game = new Game();
        game.Show("click Game_Controller_1.Close_Country_Panel", "click Game_Controller.Settings", "key Escape");
        // The first back key closes settings.
        Assert.Equal("Start_Panel", game.Line("panels"));
        game.Show("key Escape");
        // With nothing left to close, the back key opens the exit panel, and a second press closes
        // it.
        Assert.Equal("Start_Panel, Exit_Panel", game.Line("panels"));
        game.Show("key Escape");
        Assert.Equal("Start_Panel", game.Line("panels"));
        game.Show("key Escape", "click Back_Controller.No_Exit");
        Assert.Equal("Start_Panel", game.Line("panels"));
        // No_Exit closes the panel without setting the host's Quit.
        Assert.False(game.Quit);
        game.Do("key Escape", "click Back_Controller.Yes_Exit");
        Assert.True(game.Quit);
    }

    [Fact]
    public void Showroom_car_turns_in_car_selection()
    {
        using var game = new Game();
        game.Show("click Game_Controller_1.Close_Country_Panel", "click Game_Controller.Start_Game", "wait 1");
        // The showroom car's rotation is printed as Euler angles; after the 1 s wait it has turned
        // 40 about y.
        Assert.Equal("(0.00, 40.00, 0.00)", game.Line("Display_Car_1 turned"));
    }
}
