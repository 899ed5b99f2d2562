/*
 * Starts the game's scene outside any device, then lets a person drive it from the console.
 * BuildScene adds the components, and Main runs frames on the main thread using the real time
 * elapsed. A background thread only moves typed lines into a thread-safe queue. The frame loop
 * then hands each line to CarryOut, so all game code runs on one thread and only between frames.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// The host's part: builds the scene, runs a frame about every 20 ms, and carries out the lines
/// typed on standard input between two frames, as the game's buttons would.
/// </summary>
public class Program
{
    public static void BuildScene()
    {
        // Engine.Add runs each Awake at once and leaves Start for the first Engine.Frame, so every
        // static instance below is set before any component's Start runs.
        Engine.Add<MessageWindow>();
        Engine.Add<GameInterface>();
        Engine.Add<GameContext>();
        Engine.Add<AdmobAds>();
        Engine.Add<SocialAndroid>();
        Engine.Add<StoreClass>();
    }

    public static void Main()
    {
        BuildScene();
        BlockingCollection<string> typed = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                typed.Add(line);
            }
            // End of input (ReadLine gives null) queues a quit, so piping a finished file into the
            // program also ends the frame loop.
            typed.Add("quit");
        });
        // A background thread does not keep the process alive, so returning from Main ends the
        // program even while ReadLine still blocks.
        reader.IsBackground = true;
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        while (true)
        {
            double now = clock.Elapsed.TotalSeconds;
            // Frame gets the seconds since the previous frame, including the 20 ms sleep and any
            // time spent on commands (0.52 - 0.50 passes 0.02). This keeps Time.time close to the
            // wall clock, and the first call passes about zero.
            Engine.Frame((float)(now - last));
            last = now;
            string line;
            // TryTake never blocks, so every line queued so far is carried out in typed order
            // before the next frame.
            while (typed.TryTake(out line))
            {
                if (!CarryOut(line))
                {
                    return;
                }
            }
            Thread.Sleep(20);
        }
    }

    /// <summary>
    /// Carries out one typed line; false when the program ends.
    /// </summary>
    static bool CarryOut(string line)
    {
        // Splitting and joining again collapses repeated, leading and trailing spaces, so "
        // banner   show " matches "banner show". Matching stays case-sensitive.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = string.Join(" ", words);
        int number = 0;
        int type = 0;
        if (command == "quit")
        {
            return false;
        }
        else if (command == "reward")
        {
            // Prints what ShowAdMobRewardVideo returns and then the balance, so a paid reward
            // shows up as a changed coin count.
            Console.WriteLine(AdmobAds.admobAds.ShowAdMobRewardVideo());
            Console.WriteLine("coins: " + GameInterface.gameInterface.coins);
        }
        else if (command == "banner")
            AdmobAds.admobAds.showBanner();
        else if (command == "banner show")
            AdmobAds.admobAds.displayAdmobBanner();
        else if (command == "banner hide")
            AdmobAds.admobAds.hideAdmobBanner();
        else if (command == "interstitial")
            Console.WriteLine(AdmobAds.admobAds.showAdMobInterstitial(() => Console.WriteLine("continue")));
        else if (command == "interstitial only")
            Console.WriteLine(AdmobAds.admobAds.showAdMobInterstitialOnly(() => Console.WriteLine("continue")));
        else if (command == "close")
            InterstitialAd.CloseOnScreen();
        else if (command == "load")
        {
            AdmobAds.admobAds.loadAdmob();
            Console.WriteLine(AdmobAds.admobAds.CheckInterstitialLoaded());
        }
        else if (command == "signin")
            SocialAndroid.socialAndroid.SignIn();
        else if (words.Length == 3 && words[0] == "leaderboard" && int.TryParse(words[1], out number) && int.TryParse(words[2], out type))
            SocialAndroid.socialAndroid.ShowLeaderboardsRequested(number, type);
        else if (words.Length == 2 && words[0] == "achievements" && int.TryParse(words[1], out number))
            SocialAndroid.socialAndroid.ShowAchievementsRequested(number);
        else if (words.Length == 2 && words[0] == "buy")
            StoreClass.storeClass.DoIapPurchase(words[1]);
        else
            Console.WriteLine("can't read: " + line);
        // Unknown lines are reported but keep the program running; only "quit" returns false.
        return true;
    }
}
