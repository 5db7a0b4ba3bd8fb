/*
 * Drives Main_Menu's store by clicking named UI objects, then checks labels, dialogs, PlayerPrefs
 * and Unibiller balances. Tests seed crystals or PlayerPrefs purchase records where needed, then
 * open the store. Real-money purchases complete only through Unibiller.CompletePurchaseForTest
 * followed by one frame, so a click on its own shows what an unpaid purchase does. The last two
 * tests go on from the store to the social panel and the Facebook button.
 */
using UnityEngine;
using Xunit;

/// <summary>Main_Menu's store, charms for crystals, cosmetics, sign-in and Facebook.</summary>
public class StoreTests : GameTest
{
    /// <summary>
    /// Currency id used by every Unibiller balance call here.
    /// </summary>
    const string Crystals = "Cloud Crystals";

    /// <summary>
    /// Reloads Main_Menu and opens the store; a non-null subPanel names the store button to click
    /// next, and null stops at the store's top level.
    /// </summary>
    static void OpenStore(string subPanel = null)
    {
        Load("Main_Menu");
        Click("Button_Store");
        if (subPanel != null)
        {
            Click(subPanel);
        }
    }

    /// <summary>
    /// A fresh store shows 3 checkpoint, 2 slow-time and 2 second-chance charms, and the other
    /// tests count from these values. The medium pack turns 50 crystals into 650, so it adds 600.
    /// </summary>
    [Fact]
    public void StoreShowsBalancesSellsPacksAndRestores()
    {
        Unibiller.CreditBalance(Crystals, 50);
        PlayerPrefs.SetInt("unibill.purchases.all_cosmetics", 1); // bought earlier: the biller's own record
        Load("Main_Menu");
        Load("Game_Scene"); // a round trip: only the last store answers, with its prices
        OpenStore();
        Assert.Equal("x 50", Text("Label_Crystals"));
        Click("Button_Consumables");
        Assert.Equal("x 3", Text("Label_CheckpointCharms"));
        Assert.Equal("x 2", Text("Label_SlowTimeCharms"));
        Assert.Equal("x 2", Text("Label_SecondChanceCharms"));
        Click("Button_Back_Consumables");

        Click("Button_Currency");
        Assert.Equal("$3.99", Text("Label_Price_Med"));
        Click("Button_Crystals_Med");
        // The click only starts the purchase; completing it and running a frame lets the game
        // handle it before the balance and dialog are read.
        Unibiller.CompletePurchaseForTest("crystals_med");
        Application.RunFrames(1);
        Assert.Equal(650, Unibiller.GetCurrencyBalance(Crystals));
        Assert.Equal(Localization.Get("purchase_complete"), Text("Dialog_Title"));
        Assert.Equal(Localization.Get("purchase_complete_msg").Replace("%amount", "650"), Text("Dialog_Content"));
        Assert.Empty(DialogLogic.dialogQueue);
        Click("Button_Back_Currency");
        Assert.Equal("x 650", Text("Label_Crystals"));

        // Restore acts on the records seeded above: all_cosmetics unlocks cosmetics, endless stays
        // locked without a record, and exactly one restored dialog is queued.
        Click("Button_Restore");
        Assert.Equal(1, PlayerPrefs.GetInt("HAS_UNLOCKED_ALL_COSMETICS"));
        Assert.True(CosmeticManager.IsUnlocked("Cape"));
        Assert.Equal(0, PlayerPrefs.GetInt("IS_ENDLESS_UNLOCKED"));
        Assert.Single(DialogLogic.dialogQueue, d => d.title == Localization.Get("restored"));
        Assert.DoesNotContain(DialogLogic.dialogQueue, d => d.title == Localization.Get("cosmetic_unlocked"));
    }

    /// <summary>
    /// Started but uncompleted purchases change nothing: no crystals arrive, Buy All stays, Cape
    /// stays locked, and accepting the endless offer logs a failure and leaves the lock in place.
    /// </summary>
    [Fact]
    public void UnpaidPurchasesUnlockAndCreditNothing()
    {
        OpenStore("Button_Currency");
        Click("Button_Crystals_VLrg");
        Assert.Equal(0, Unibiller.GetCurrencyBalance(Crystals));
        Click("Button_Back_Currency");
        Click("Button_Cosmetics");
        // Dismisses the dialog that opening cosmetics shows here; the cosmetics test sets
        // PREF_COSMETICINFO_SHOWN and never clicks it.
        Click("Dialog_OK");
        Click("Button_BuyAll");
        Assert.True(Active("Button_BuyAll"));
        Assert.False(CosmeticManager.IsUnlocked("Cape"));
        Click("Stage_Endless");
        Assert.Equal(Localization.Get("endless_locked"), Text("Dialog_Title"));
        Click("Dialog_Yes");
        Assert.Contains("Purchase failed: endless_level", Log);
        Assert.Equal(0, PlayerPrefs.GetInt("IS_ENDLESS_UNLOCKED"));
        Assert.True(Active("Lock_Endless"));
        Assert.False(Active("DialogBox"));

        Click("Button_Back_Cosmetics");
        Click("Button_Restore");
        Assert.Equal(Localization.Get("restored"), Text("Dialog_Title"));
        Assert.Equal(0, PlayerPrefs.GetInt("IS_ENDLESS_UNLOCKED"));
        Assert.False(CosmeticManager.IsUnlocked("Cape"));

        // Completing the failed endless purchase later still unlocks the stage and queues its
        // message.
        Unibiller.CompletePurchaseForTest("endless_level");
        Application.RunFrames(1);
        Assert.Contains(DialogLogic.dialogQueue, d => d.content == Localization.Get("endless_purchase_msg"));
        Assert.Equal(1, PlayerPrefs.GetInt("IS_ENDLESS_UNLOCKED"));
        Assert.False(Active("Lock_Endless"));
    }

    /// <summary>
    /// Starting from 25 crystals, a checkpoint at 10 and a slow-time charm leave 5, so the
    /// slow-time charm also costs 10. TOKEN_TIME holds the new slow-time count.
    /// </summary>
    [Fact]
    public void CharmsBoughtWithCrystals()
    {
        Unibiller.CreditBalance(Crystals, 25);
        OpenStore("Button_Consumables");
        Assert.Equal("10 crystals", Text("Label_CostCheckpoint"));
        Click("Button_BuyCheckpoint");
        Assert.Equal("x 4", Text("Label_CheckpointCharms"));
        Click("Button_BuySlowTime");
        Assert.Equal("x 3", Text("Label_SlowTimeCharms"));
        Assert.Equal(5, Unibiller.GetCurrencyBalance(Crystals));
        Assert.Equal(3, PlayerPrefs.GetInt("TOKEN_TIME"));
        Click("Button_Back_Consumables");
        Assert.Equal("x 5", Text("Label_Crystals"));
    }

    /// <summary>
    /// 15 crystals is too few for a second-chance charm but enough for a checkpoint at 10, which
    /// leaves 5.
    /// </summary>
    [Fact]
    public void TooFewCrystalsOfferTheStoreAndSpendNothing()
    {
        Unibiller.CreditBalance(Crystals, 15);
        OpenStore("Button_Consumables");
        Click("Button_BuySecondChance");
        Assert.Equal(Localization.Get("insufficent_Crystals"), Text("Dialog_Title"));
        Click("Dialog_No");
        Assert.True(Active("Panel_Consumables"));
        Assert.Equal("x 2", Text("Label_SecondChanceCharms"));
        Assert.Equal(15, Unibiller.GetCurrencyBalance(Crystals));

        PlayerPrefs.SetInt("unibill.purchases.endless_level", 1); // bought earlier: unlocked without asking
        Click("Stage_Endless");
        Assert.False(Active("Lock_Endless"));
        // With endless already owned, Yes opens the currency panel and starts no endless purchase;
        // the charm count and balance stay the same.
        Click("Button_BuySecondChance");
        Click("Dialog_Yes");
        Assert.True(Active("Panel_Currency"));
        Assert.DoesNotContain("Purchasing Endless Level", Log);
        Assert.Equal(2, PlayerPrefs.GetInt("TOKEN_SECONDCHANCE"));
        Assert.Equal(15, Unibiller.GetCurrencyBalance(Crystals));

        Click("Button_Back_Currency");
        Click("Button_Consumables");
        Click("Button_BuyCheckpoint");
        Assert.Equal("x 4", Text("Label_CheckpointCharms"));
        Assert.Equal(5, Unibiller.GetCurrencyBalance(Crystals));
    }

    /// <summary>
    /// City_Cap is unlocked by its pref and Party_Hat is not, so the hat leaves the head empty. The
    /// cap is worn and saved. After all_cosmetics, face and back items go on without replacing the
    /// head.
    /// </summary>
    [Fact]
    public void CosmeticsWornWhenUnlockedAndAllCanBeBought()
    {
        PlayerPrefs.SetInt("COSM_UNLOCKED_City_Cap", 1);
        PlayerPrefs.SetInt("PREF_COSMETICINFO_SHOWN", 1);
        OpenStore("Button_Cosmetics");
        MonsterCosmetics monster = Find("Monster").GetComponent<MonsterCosmetics>();
        Click("Cosmetic_Party_Hat");
        Assert.Null(monster.currentHead.sprite);
        Click("Cosmetic_City_Cap");
        Assert.Equal("City_Cap", PlayerPrefs.GetString("COSM_HEAD_ITEM"));
        Assert.Equal("City_Cap", monster.currentHead.sprite.name);

        Unibiller.CompletePurchaseForTest("all_cosmetics");
        Application.RunFrames(1);
        Assert.False(Active("Button_BuyAll"));
        Assert.Equal(Localization.Get("cosmetic_unlocked"), Text("Dialog_Title"));
        Click("Cosmetic_Moustache");
        Click("Cosmetic_Cape");
        Assert.Equal("Moustache", monster.currentFace.sprite.name);
        Assert.Equal("Cape", monster.currentBack.sprite.name);
        Assert.Equal("City_Cap", monster.currentHead.sprite.name);
    }

    /// <summary>
    /// Expects setup to leave the player signed in to Play Games; each button is checked only
    /// through the log.
    /// </summary>
    [Fact]
    public void SignedInPlayerSeesAchievementsAndLeaderboards()
    {
        OpenStore();
        Assert.IsType<GooglePlayGames.PlayGamesPlatform>(Social.Active);
        Assert.True(Social.localUser.authenticated);
        Click("Button_Back_Store");
        Click("Button_Social");
        Click("Button_ShareGame");
        Assert.Contains("Share: Cloud Bounce | " + Localization.Get("comejoin"), Log);
        Click("Button_Achievements");
        Assert.Contains("ACHIEVEMENT_SHARE_SCORE_ID 1", Log);
        Click("Button_Leaderboards");
        Assert.Contains("Leaderboards:", Log);
    }

    [Fact]
    public void FacebookLoginInviteLogoutAndScoreShared()
    {
        // Logging out and then reloading makes the button start in its login state.
        SA_Singleton<SPFacebook>.instance.Logout();
        Load("Main_Menu");
        Assert.Equal(Localization.Get("fb_login"), Text("Label_Facebook"));
        Click("Button_Facebook");
        Assert.Equal("Welcome Player!\n Tap To Logout", Text("Label_Facebook"));
        Click("Button_Social");
        Click("Button_InviteFriends");
        Assert.Contains("Facebook: app request sent: " + Localization.Get("comejoin"), Log);
        Click("Button_Back_Social");

        // A finished run submits its total score, and the end dialogs share it to Facebook and
        // through a share intent.
        StartStage();
        FallOff();
        int score = Character.GetTotalScore();
        Assert.Equal(score, SA_Singleton<SPFacebook>.instance.submittedScore);
        Click("Dialog_Facebook");
        Assert.Contains("Share to Facebook: I just got a score of " + score + "!", Log);
        Click("Dialog_ShareIntent");
        Assert.Contains("Share: #cloudbounce: New Highscore! | I just got a score of " + score + "!", Log);

        // After a reload the label uses fb_logout with the first name filled in.
        Load("Main_Menu");
        Assert.Equal(Localization.Get("fb_logout").Replace("%fb_first", "Player"), Text("Label_Facebook"));
        Click("Button_Facebook");
        Assert.Equal(Localization.Get("fb_login"), Text("Label_Facebook"));
    }
}
