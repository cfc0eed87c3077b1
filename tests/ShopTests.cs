/*
 * Drives a Game harness through car selection and buying, and checks both the visible panel text
 * and the stored values. AtCarSelection builds a game, seeded with stored values, and clicks
 * through to the car panel. Show appears to run steps and then refresh what Line reads, while Do
 * only runs steps, so a bare Show() follows a run of Do calls before Line is read. Prefs reads the
 * stored values directly, with no Show needed.
 */
using Xunit;

/// <summary>Jobs of car selection and buying: cars, sirens, coin packs, the video, the mode panel.</summary>
public class ShopTests
{
    /// <summary>
    /// Each property of prefs seeds one stored value. Online decides whether the store and video
    /// reach a network.
    /// </summary>
    static Game AtCarSelection(object prefs = null, bool online = false)
    {
        var game = new Game(online, prefs: prefs);
        // The country panel must be closed first, and Start_Game then lands on Stage_Panel with
        // car 1 showing.
        game.Show("click Game_Controller_1.Close_Country_Panel", "click Game_Controller.Start_Game");
        return game;
    }

    [Fact]
    public void Car_selection_shows_coins_sirens_prices_and_locks_within_both_ends()
    {
        using var game = AtCarSelection();
        // Car 1 is owned from the start, so its panel has no Price or Buy.
        Assert.Equal("Coins Car_Card_1 Next Play Sirens Add_Siren Back", game.Line("Stage_Panel"));
        // A fresh game starts with 0 coins and 3 sirens.
        Assert.Equal(("0", "3"), (game.Line("Total_Coin"), game.Line("Siren_Total")));
        string[] prices = { "100000", "500000", "1200000", "2000000" };
        // Each Next moves to cars 2 to 5 in turn, and each of them is locked, showing its price
        // and Buy.
        foreach (string price in prices)
        {
            game.Show("click Game_Controller_1.Next");
            Assert.Equal(price, game.Line("Price"));
            Assert.Contains("Price Buy", game.Line("Stage_Panel"));
        }
        // On car 5 Next is hidden, and the next click checks that a stray Next still leaves car 5
        // showing.
        Assert.DoesNotContain("Next", game.Line("Stage_Panel"));
        game.Show("click Game_Controller_1.Next");
        Assert.Contains("Car_Card_5", game.Line("Stage_Panel"));
        // Five Prev clicks from car 5 are one more than reaching car 1 needs, which tests that the
        // lower end holds.
        for (int i = 0; i < 5; i++) game.Do("click Game_Controller_1.Prev");
        game.Show();
        Assert.Equal("Coins Car_Card_1 Next Play Sirens Add_Siren Back", game.Line("Stage_Panel"));
        game.Show("click Back_Controller.Back_From_Stage_Panel_F");
        Assert.Equal("Start_Panel", game.Line("panels"));
    }

    [Fact]
    public void Last_car_played_shows_its_true_price_on_entering_car_selection()
    {
        // Car_5 = 0 keeps the last car locked, so its price must show when the panel opens on it.
        using var game = AtCarSelection(new { first = 1, Car_5 = 0 });
        for (int i = 0; i < 4; i++) game.Do("click Game_Controller_1.Next");
        // Next moves the remembered car too, so car selection opens on it again.
        game.Do("click Back_Controller.Back_From_Stage_Panel_F");
        game.Show("click Game_Controller.Start_Game");
        Assert.Equal("2000000", game.Line("Price"));
    }

    [Fact]
    public void Buying_a_car_takes_its_price_and_unlocks_it_or_opens_the_store()
    {
        // With 250000 coins, car 2 at 100000 leaves 150000, which is less than car 3's price of
        // 500000.
        using var game = AtCarSelection(new { first = 1, Total_Coin = 250000, Car_3 = 0 });
        game.Show("click Game_Controller_1.Next", "click Game_Controller_1.Buy_Car");
        Assert.DoesNotContain("Buy", game.Line("Stage_Panel"));
        Assert.Equal("150000", game.Line("Total_Coin"));
        Assert.Equal(("1", "150000"), (game.Prefs()["Car_2"], game.Prefs()["Total_Coin"]));
        // Buying a car that is already owned must take no further coins.
        game.Do("click Game_Controller_1.Buy_Car");
        Assert.Equal("150000", game.Prefs()["Total_Coin"]);
        // Car 3 costs 500000 against 150000 left, so the store opens and nothing is stored as
        // bought.
        game.Show("click Game_Controller_1.Next", "click Game_Controller_1.Buy_Car");
        Assert.Contains("Store_Panel", game.Line("panels"));
        Assert.Equal(("0", "150000"), (game.Prefs()["Car_3"], game.Prefs()["Total_Coin"]));
    }

    [Fact]
    public void Each_car_is_bought_at_exactly_its_price()
    {
        // 3800000 equals 100000 + 500000 + 1200000 + 2000000, so the balance ends at exactly 0
        // after the fourth buy.
        using var game = AtCarSelection(new { first = 1, Total_Coin = 3800000 });
        int left = 3800000;
        int[] prices = { 100000, 500000, 1200000, 2000000 };
        for (int car = 2; car <= 5; car++)
        {
            game.Do("click Game_Controller_1.Next", "click Game_Controller_1.Buy_Car");
            left -= prices[car - 2];
            Assert.Equal(("1", left.ToString()), (game.Prefs()["Car_" + car], game.Prefs()["Total_Coin"]));
        }
    }

    [Fact]
    public void A_siren_costs_4000_coins_and_too_few_open_the_store()
    {
        // The first siren takes 7999 to 3999, and the second needs 4000, which is one coin more
        // than is left.
        using var game = AtCarSelection(new { first = 1, Total_Coin = 7999, Siren = 3 });
        game.Show("click Game_Controller_1.Add_Siren_F");
        Assert.Equal(("3999", "4", "4"), (game.Line("Total_Coin"), game.Line("Siren_Total"), game.Prefs()["Siren"]));
        game.Show("click Game_Controller_1.Add_Siren_F");
        Assert.Contains("Store_Panel", game.Line("panels"));
        Assert.Equal(("3999", "4"), (game.Prefs()["Total_Coin"], game.Prefs()["Siren"]));
    }

    [Fact]
    public void Store_offline_shows_no_connection_and_online_answers_unpaid()
    {
        using (var offline = AtCarSelection())
        {
            // The short wait lets the purchase attempt finish before the panels are read.
            offline.Show("click Game_Controller_1.Open_Store", "click CompleteProject.Purchaser.BuyConsumable", "wait 0.02");
            Assert.Contains("No_Connection_Panel", offline.Line("panels"));
            // The 0.3 s wait covers the store's closing before its absence is checked.
            offline.Show("click Game_Controller_1.Close_Store", "wait 0.3");
            Assert.DoesNotContain("Store_Panel", offline.Line("panels"));
        }
        using var online = AtCarSelection(online: true);
        online.Do("click Game_Controller_1.Open_Store", "click CompleteProject.Purchaser.BuyConsumable4", "wait 0.02");
        Assert.Contains("OnPurchaseFailed", online.Output);
        Assert.Equal("0", online.Prefs()["Total_Coin"]);
    }

    [Fact]
    public void Paid_coin_packs_add_their_coins_and_show_the_total()
    {
        using var game = AtCarSelection(online: true);
        game.Do("click Game_Controller_1.Open_Store");
        int total = 0;
        string[] buttons = { "BuyConsumable", "BuyConsumable1", "BuyConsumable2", "BuyConsumable3", "BuyConsumable4" };
        int[] coins = { 5000, 10000, 50000, 100000, 200000 };
        for (int i = 0; i < 5; i++)
        {
            // The flag is set again before every click, so each of the five packs is paid.
            game.Set("UnityEngine.Purchasing.UnityPurchasing", "PayNextPurchase", true);
            game.Show("click CompleteProject.Purchaser." + buttons[i], "wait 0.02");
            total += coins[i];
            Assert.Equal(total.ToString(), game.Line("Total_Coin"));
        }
        // The running total is 5000 + 10000 + 50000 + 100000 + 200000 = 365000.
        Assert.Equal("365000", game.Prefs()["Total_Coin"]);
    }

    [Fact]
    public void A_video_gives_2000_coins_online_and_no_connection_offline()
    {
        using (var online = AtCarSelection(new { first = 1, Total_Coin = 100 }, online: true))
        {
            // The 2000-coin reward on top of 100 gives 2100, both on screen and in the stored
            // value.
            online.Show("click GoogleMobileAdsDemoScript.ShowRewardBasedVideo", "wait 0.02");
            Assert.Equal(("2100", "2100"), (online.Line("Total_Coin"), online.Prefs()["Total_Coin"]));
        }
        using var offline = AtCarSelection();
        offline.Show("click GoogleMobileAdsDemoScript.ShowRewardBasedVideo", "wait 0.02");
        Assert.Contains("No_Connection_Panel", offline.Line("panels"));
        // Closing the no-connection panel must return to Stage_Panel alone, with no coins added.
        offline.Show("click GoogleMobileAdsDemoScript.Close_No_Connection_Panel");
        Assert.Equal("Stage_Panel", offline.Line("panels"));
        Assert.Equal("0", offline.Prefs()["Total_Coin"]);
    }

    [Fact]
    public void A_locked_car_warns_and_an_owned_car_opens_the_modes()
    {
        using var game = AtCarSelection(new { first = 1, Car_2 = 1 });
        // Only Car_2 is seeded as owned, so car 3 is locked and Play_Game warns.
        game.Show("click Game_Controller_1.Next", "click Game_Controller_1.Next", "click Game_Controller.Play_Game");
        Assert.Contains("Warning_Panel", game.Line("panels"));
        game.Show("click Game_Controller_1.Prev", "click Game_Controller.Play_Game");
        Assert.Equal("Level_Mode_panel", game.Line("panels"));
        // The back step takes between 0.28 s and 0.32 s: the mode panel is still up after 0.28 s
        // and gone after a further 0.04 s.
        game.Show("click Back_Controller.Back_From_Level_Mode_Panel_F", "wait 0.28");
        Assert.Equal("Level_Mode_panel", game.Line("panels"));
        game.Show("wait 0.04");
        Assert.Equal("Stage_Panel", game.Line("panels"));
        Assert.Contains("Car_Card_2", game.Line("Stage_Panel"));
    }
}
