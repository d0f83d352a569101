// The start, the host's part: registers the scenes, loads MainMenu, runs the frame loop and plays the main
// path as a player's taps would, printing what the game shows on the way.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const float FrameLength = 0.02f;
    static float clock;

    public static void Main()
    {
        Debug.Log("Saving to " + Application.persistentDataPath);
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Run(1);
        SaveData save = GameObject.FindGameObjectWithTag("GameManager").GetComponent<SaveData>();
        MenuButtons menu = UnityEngine.Object.FindObjectOfType<MenuButtons>();
        Debug.Log("Menu shows: " + menu.BattleText.text);
        Debug.Log("Tap: Start Battle");
        menu.LoadLevel();
        RunUntil(() => Scene.StartsWith("Level"), 10);
        Run(0.1f);
        Debug.Log("Playing " + Scene);
        if (Scene == "Level1") FollowTutorial();
        Fight();
        Run(2);
        Debug.Log("Back in " + Scene + "; saved level: " + save.level + "; menu shows: " + UnityEngine.Object.FindObjectOfType<MenuButtons>().BattleText.text);
    }

    static string Scene => SceneManager.GetActiveScene().name;
    static StickmanSpawner Spawner => UnityEngine.Object.FindObjectOfType<StickmanSpawner>();

    static void Run(float seconds)
    {
        Battle.Run(seconds, FrameLength);
        clock += seconds;
    }

    static void RunUntil(Func<bool> done, float limit)
    {
        for (float t = 0; !done() && t < limit; t += FrameLength) Run(FrameLength);
    }

    static void FollowTutorial()
    {
        Tutorial tutorial = UnityEngine.Object.FindObjectOfType<Tutorial>();
        int Step() => Array.FindIndex(tutorial.TutNum, s => s.activeSelf);
        void Say(string tap) => Debug.Log("Tutorial step " + Step() + ": " + tap);
        Say("tap the swordsman button");
        RunUntil(() => Spawner.curMana >= Spawner.stickmanMana[0], 30);
        Spawner.Spawn(0);
        Say("tap the screen");
        Input.mouseButtonsDown[0] = true;
        Run(FrameLength);
        Say("tap the TNT button");
        RunUntil(() => Spawner.curMana >= Spawner.stickmanMana[2], 30);
        Spawner.Spawn(2);
        Run(FrameLength);
        Say("tap Next (the arrow shows: " + UnityEngine.Object.FindObjectOfType<TutArrow>().tutArrow.activeSelf + ")");
        tutorial.NextTutorial();
        Say("tap Next");
        tutorial.NextTutorial();
        Say("tap Attack");
        UnityEngine.Object.FindObjectOfType<StickmanCommand>().Attack();
        Say("tap the screen");
        Input.mouseButtonsDown[0] = true;
        Run(FrameLength);
        Say("tap Next");
        tutorial.NextTutorial();
        Debug.Log("Tutorial done");
    }

    // Sends soldiers while there is room, then a TNT carrier with them, and orders Attack, until the match ends.
    // Then it waits for the menu; should the carrier that ended the match die before its banner is done, the
    // menu does not come back by itself, and it goes there through the pause menu, as a player would.
    static void Fight()
    {
        GameEndText banners = UnityEngine.Object.FindObjectOfType<GameEndText>();
        float report = clock, endedAt = -1;
        while (Scene.StartsWith("Level") && clock < 600)
        {
            StickmanSpawner spawner = Spawner;
            if (endedAt >= 0 && clock > endedAt + 7)
            {
                Debug.Log("Tap: Pause, then Main menu");
                UnityEngine.Object.FindObjectOfType<PauseMenu>().GoMainMenu();
            }
            else if (endedAt < 0 && spawner.stickNumber < 8) spawner.Spawn(spawner.stickNumber % 2);
            else if (endedAt < 0 && spawner.curMana >= spawner.stickmanMana[2] && GameObject.FindGameObjectWithTag("FriendlyTNT") == null)
            {
                spawner.Spawn(2);
                Debug.Log("Tap: TNT, then Attack");
                UnityEngine.Object.FindObjectOfType<StickmanCommand>().Attack();
            }
            if (clock >= report)
            {
                Debug.Log($"[{clock,5:0}s] mana {spawner.manaText.text}, capacity {spawner.capacityText.text}, enemies {GameObject.FindGameObjectsWithTag("Enemy").Length}");
                report += 10;
            }
            Run(0.5f);
            if (endedAt < 0 && (banners.victory.activeSelf || banners.defeat.activeSelf))
            {
                endedAt = clock;
                Debug.Log(banners.victory.activeSelf ? "VICTORY" : "DEFEAT");
            }
        }
    }
}
