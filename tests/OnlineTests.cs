using Xunit;

/// <summary>Jobs that reach the stand-in internet: leaderboard, more games, the promotion feed.</summary>
public class OnlineTests
{
    [Fact]
    public void Leaderboard_offline_shows_the_loader_then_no_connection()
    {
        using var game = new Game();
        game.Show("click Game_Controller_1.Close_Country_Panel", "click Game_Controller.Leader_Board_Show");
        // Right after the click the loader is shown; 0.02 s later the failed request has replaced
        // it with the no-connection panel.
        Assert.Contains("Loader", game.Line("panels"));
        game.Show("wait 0.02");
        Assert.Equal("Start_Panel, No_Connection_Panel", game.Line("panels"));
    }

    [Fact]
    public void Leaderboard_online_signs_in_and_shows_the_best_reported_score()
    {
        using var game = new Game(online: true);
        game.Do("click Game_Controller_1.Close_Country_Panel", "click Game_Controller.Leader_Board_Show", "wait 0.02");
        // The board id is printed as it stands; the player has no score before any run.
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: player 0", game.Output);
        game.Drive();
        // Steers into the edge, waits for the continue panel, refuses it and waits for game over,
        // which saves High_Score.
        game.Do("tilt 1", "wait 1", "tilt 0", "wait 2.1", "click Game_Over.No_Thanxs_Button", "wait 0.6");
        string best = game.Prefs()["High_Score"];
        Assert.NotEqual("0", best);
        game.Do("click Game_Over.Home_Button", "click Game_Controller.Leader_Board_Show", "wait 0.02");
        // The board now shows the saved best, so the run's score was reported.
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: player " + best, game.Output);
    }

    [Fact]
    public void Refused_sign_in_shows_the_authentication_panel()
    {
        using var game = new Game(online: true);
        // Must be set before the click, since the sign-in is tried on that click.
        game.Set("GooglePlayGames.PlayGamesPlatform", "RefuseSignIn", true);
        game.Show("click Game_Controller_1.Close_Country_Panel", "click Game_Controller.Leader_Board_Show", "wait 0.02");
        Assert.Equal("Start_Panel, Authentication", game.Line("panels"));
        Assert.DoesNotContain("Leaderboard YOUR", game.Output);
    }

    [Fact]
    public void More_games_opens_the_store_page_only_online()
    {
        using (var online = new Game(online: true))
        {
            online.Do("click Game_Controller.More_Game", "wait 0.02");
            // Only the start of the store address is checked.
            Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=", online.Output);
        }
        using var offline = new Game();
        offline.Do("click Game_Controller.More_Game", "wait 0.02");
        Assert.DoesNotContain("OpenURL", offline.Output);
    }

    [Fact]
    public void Promotion_feed_saves_links_and_images_online_and_nothing_offline()
    {
        using (var offline = new Game())
        {
            offline.Do("wait 0.2");
            // Offline the feed saves no Status and writes no image file.
            Assert.False(offline.Prefs().ContainsKey("Status"));
            Assert.False(File.Exists(Path.Combine(offline.Data, "texture0")));
        }
        string data;
        using (var game = new Game(online: true))
        {
            data = game.Data;
            game.Do("wait 0.2");
            var prefs = game.Prefs();
            // Two links and two images are counted, and the ad is marked ready.
            Assert.Equal(("1", "1", "2", "2"), (prefs["Status"], prefs["HaveAd"], prefs["more_applinks_len"], prefs["totalcount"]));
            // The entry with an empty image is skipped: links and images alike are numbered 0, 1.
            Assert.EndsWith("com.example.one", prefs["Applink0"]);
            Assert.EndsWith("com.example.two", prefs["Applink1"]);
            Assert.False(prefs.ContainsKey("Applink2"));
            Assert.EndsWith("com.example.four", prefs["MoreAppLink1"]);
            // The saved texture0 is byte for byte the served file; its name holds a space, which
            // the stub WWW unescapes before reading the file.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Game.Www, "apps-api.example", "images", "promo one.jpg")),
                File.ReadAllBytes(Path.Combine(game.Data, "texture0")));
            Assert.True(File.Exists(Path.Combine(game.Data, "texture1")));
        }
        using (var again = new Game(online: true, data: data))
        {
            again.Do("wait 0.2");
            // A second online launch on the same data leaves the count at 2 rather than adding to
            // it.
            Assert.Equal("2", again.Prefs()["totalcount"]);
        }
        // The second image cannot be fetched: the first is kept, the ad is not marked ready.
        string www = Directory.CreateTempSubdirectory("racing-www").FullName;
        // Copies the whole served tree except promo_two.jpg into a new folder.
        foreach (string file in Directory.GetFiles(Game.Www, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith("promo_two.jpg")))
        {
            string copy = Path.Combine(www, Path.GetRelativePath(Game.Www, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        // The www argument points WWW_ROOT at the copy, and this launch gets a fresh Data folder.
        using var failed = new Game(www: www);
        failed.Do("wait 0.2");
        Assert.Equal("1", failed.Prefs()["totalcount"]);
        Assert.False(failed.Prefs().ContainsKey("HaveAd"));
        Assert.False(File.Exists(Path.Combine(failed.Data, "texture1")));
    }

    [Fact]
    public void A_saved_promotion_image_shows_at_the_next_start_and_escape_hides_it()
    {
        string data;
        using (var first = new Game(online: true))
        {
            data = first.Data;
            first.Show("wait 0.2");
            // The image is not shown at the launch that downloads it.
            Assert.DoesNotContain("Offline_Ad", first.Line("panels"));
        }
        using var later = new Game(data: data);
        later.Show();
        // The next launch is offline but shows the ad from the image saved earlier.
        Assert.Contains("Offline_Ad", later.Line("panels"));
        // Escape hides it once the flag panel is closed.
        later.Show("click Game_Controller_1.Close_Country_Panel", "key Escape");
        Assert.DoesNotContain("Offline_Ad", later.Line("panels"));
    }
}
