/*
 * Checks the main menu and the services around it: the save file, the loading path into a level,
 * level select, sound, the shop, the rating prompt, ads, pause and quitting. Store, ad, URL and
 * quit effects are checked through the lines that Count finds in the captured console output.
 * Persistence is checked by changing fields in memory and calling Save.Load to read the file back.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void J1_SaveLoadAndDeleteKeepProgressAndRefuseForeignTypes()
    {
        Load("MainMenu");
        Save.level = 4;
        Save.passedLevel[2] = true;
        Save.eliteGiant = Save.noAds = true;
        Save.canRateGame1 = false;
        // The fields are then scrambled in memory, so the values after Load can only have come
        // from the file; canRateGame2, never set here, must also come back true.
        Save.Save();
        Save.level = 1;
        Save.passedLevel = new bool[3];
        Save.eliteGiant = Save.noAds = Save.canRateGame1 = false;
        Save.Load();
        Assert.Equal((4, true, true, true, false, true), (Save.level, Save.passedLevel[2], Save.eliteGiant, Save.noAds, Save.canRateGame1, Save.canRateGame2));

        string path = Application.persistentDataPath + "/playerInfo.dat";
        // A file holding another serialized type is refused with a SerializationException.
        using (FileStream file = File.Create(path)) new BinaryFormatter().Serialize(file, new System.Collections.Generic.List<int> { 4 });
        Assert.Throws<SerializationException>(() => Save.Load());

        // Delete removes the file, and a Load with no file leaves the in-memory level at 4.
        Save.Delete();
        Assert.False(File.Exists(path));
        Save.Load();
        Assert.Equal(4, Save.level);
    }

    [Fact]
    public void J2_StartBattleGoesThroughTheLoadingSceneToTheSavedLevel()
    {
        Load("MainMenu");
        Save.level = 3;
        Engine.Frame();
        // The button text picks up the saved level after one frame.
        Assert.Equal("START BATTLE 3", Find<MenuButtons>().BattleText.text);

        Find<MenuButtons>().LoadLevel();
        RunUntil(() => Scene == "LoadingScene");
        Slider slider = Find<LoadingScreenControl>().slider;
        Assert.True(Find<LoadingScreenControl>().loadingScreenObj.activeSelf);
        // The loading slider must be full by the time Level3 is active.
        RunUntil(() => Scene == "Level3");
        Assert.Equal(1, slider.value);
    }

    [Fact]
    public void J3_LevelSelectShowsPassedLevelsAndLoadsOnlyThose()
    {
        Load("MainMenu");
        MenuButtons menu = Find<MenuButtons>();
        Assert.False(menu.LevelMenuUI.activeSelf);
        menu.LevelsMenuOnOff();
        Assert.True(menu.LevelMenuUI.activeSelf);
        // With level 1 passed, its button turns green and the next one red.
        Save.passedLevel[0] = true;
        Play(0.1f);
        Transform buttons = menu.LevelMenuUI.transform;
        Assert.Equal((Color)new Color32(75, 164, 73, 255), buttons.GetChild(0).GetComponent<Button>().colors.normalColor);
        Assert.Equal((Color)new Color32(142, 54, 68, 255), buttons.GetChild(1).GetComponent<Button>().colors.normalColor);

        // Level 2 stays locked: a second of play later, the menu is still active, while level 1
        // loads.
        menu.LoadAnotherLevel(2);
        Play(1);
        Assert.Equal("MainMenu", Scene);
        menu.LoadAnotherLevel(1);
        RunUntil(() => Scene == "Level1");
    }

    [Fact]
    public void J4_SoundSwitchTurnsTheGameSoundOffAndOn()
    {
        Load("MainMenu");
        MenuButtons menu = Find<MenuButtons>();
        menu.AudioSwitch();
        Engine.Frame();
        // The first switch turns the setting, its icon and the listener volume off, and the second
        // turns the icon and volume back on.
        Assert.False(GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameSettings>().audioLevel);
        Assert.False(menu.audioOn.activeSelf);
        Assert.Equal(0, AudioListener.volume);
        menu.AudioSwitch();
        Engine.Frame();
        Assert.True(menu.audioOn.activeSelf);
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void J5_ShopDescriptionsToggleAndOnlyACompletedPurchaseUnlocks()
    {
        Load("MainMenu");
        MenuButtons menu = Find<MenuButtons>();
        menu.GiantDescription();
        Assert.True(menu.giantText.activeSelf);
        // Opening one description closes the other, and a second call closes the one that is open.
        menu.NoAdsDescription();
        Assert.True(menu.noAdsText.activeSelf);
        Assert.False(menu.giantText.activeSelf);
        menu.NoAdsDescription();
        Assert.False(menu.noAdsText.activeSelf);

        Find<ButtonBehaviour>().BuyGiant();
        Find<ButtonBehaviour>().BuyNoAds();
        // Both buy buttons log a failed purchase and unlock nothing.
        Assert.Equal(2, Count("OnPurchaseFailed"));
        Assert.False(Save.eliteGiant || Save.noAds);

        Purchaser purchaser = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Purchaser>();
        purchaser.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("giant", ProductType.NonConsumable))));
        purchaser.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("noads", ProductType.NonConsumable))));
        // After completed purchases for giant and noads, both unlocks are cleared in memory, so
        // Load must restore them from the file.
        Save.eliteGiant = Save.noAds = false;
        Save.Load();
        Assert.True(Save.eliteGiant && Save.noAds);
    }

    [Fact]
    public void J6_RatePromptShowsOnceAtLevelsNineAndThirteen()
    {
        Load("MainMenu");
        GameObject prompt = GameObject.FindGameObjectWithTag("GameManager").GetComponent<RateGame>().rateGameUI;
        Assert.False(prompt.activeSelf);
        // Reaching level 9 shows the prompt on the next frame; RateGame hides it and opens a URL
        // once.
        Save.level = 9;
        Engine.Frame();
        Assert.True(prompt.activeSelf);
        Find<MenuButtons>().RateGame();
        Assert.False(prompt.activeSelf);
        Assert.Equal(1, Count("OpenURL"));

        Load("MainMenu");
        Save.level = 13;
        Engine.Frame();
        prompt = GameObject.FindGameObjectWithTag("GameManager").GetComponent<RateGame>().rateGameUI;
        Assert.True(prompt.activeSelf);
        // Declining at level 13 keeps the prompt hidden on the next menu load and clears both
        // saved rate flags.
        Find<MenuButtons>().NotRateGame();
        Load("MainMenu");
        Assert.False(GameObject.FindGameObjectWithTag("GameManager").GetComponent<RateGame>().rateGameUI.activeSelf);
        Save.Load();
        Assert.False(Save.canRateGame1 || Save.canRateGame2);
    }

    [Fact]
    public void J7_AdsShowOnLoadsAfterStartupUnlessBoughtAndTheRewardFillsMana()
    {
        Load("MainMenu");
        Find<MenuButtons>().LoadLevel();
        RunUntil(() => Scene == "Level1");
        // The first interstitial comes on entering Level1 from the menu and each later menu load
        // adds one, until noAds is set.
        Play(5);
        Assert.Equal(1, Count("Ad shown: interstitial"));
        Load("MainMenu");
        Play(2);
        Assert.Equal(2, Count("Ad shown: interstitial"));
        Save.noAds = true;
        Load("MainMenu");
        Play(2);
        Assert.Equal(2, Count("Ad shown: interstitial"));

        AdManager ads = GameObject.FindGameObjectWithTag("GameManager").GetComponent<AdManager>();
        ads.ShowBanner();
        ads.RemoveBanner();
        Assert.Equal((1, 1), (Count("Ad shown: banner"), Count("Ad removed: banner")));

        // The rewarded video sets up full mana for the next level, which then starts at 100 with
        // the flag cleared.
        Find<ButtonBehaviour>().StartFullMana();
        Assert.Equal(1, Count("Ad shown: rewarded video"));
        Load("Level2");
        Assert.Equal(100, Find<StickmanSpawner>().curMana);
        Assert.False(GameObject.FindGameObjectWithTag("GameManager").GetComponent<WarExtras>().fullMana);
    }

    [Fact]
    public void J7_NoAdOnTheFirstMenuWithinFiveSeconds()
    {
        // Two quick menu loads and 2 seconds of play show no ad at all.
        Load("MainMenu");
        Load("MainMenu");
        Play(2);
        Assert.Equal(0, Count("Ad shown"));
    }

    [Fact]
    public void J8_PauseStopsTimeAndLeadsBackToTheMenu()
    {
        Load("MainMenu");
        Load("Level2");
        PauseMenu pause = Find<PauseMenu>();
        // Pausing sets the time scale to 0, and Escape over two frames resumes at 1 and hides the
        // pause menu.
        pause.PauseGame();
        Engine.Frame();
        Assert.True(pause.pauseMenu.activeSelf);
        Assert.False(pause.gameMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Input.keysDown.Add(KeyCode.Escape);
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.False(pause.pauseMenu.activeSelf);
        pause.GoMainMenu();
        Engine.Frame();
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void J9_EscapeInTheMenuQuits()
    {
        Load("MainMenu");
        Assert.Equal(0, Count("Application.Quit"));
        // Escape in the main menu quits the application on the next frame.
        Input.keysDown.Add(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal(1, Count("Application.Quit"));
    }
}
