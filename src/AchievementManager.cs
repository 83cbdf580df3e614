/*
 * Unlocks Google Play Games achievements in response to game events, through one lazily created
 * shared instance. Each public method is a hook for one event: single-step achievements check the
 * signed-in state, ask GooglePlayGameManager whether the ID is unlocked, and if not report
 * progress 100. Counter methods first increment an ObscuredInt and save it with ObscuredPrefs,
 * then pick the highest threshold band the count has reached and report that band's achievement.
 * Tiered methods also report progress 0 for the next tier's ID, so tiers are reported in a fixed
 * low-to-high chain. Timer hooks keep per-instance flags instead of saved counters.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// Plain class, not a MonoBehaviour, so it has no Unity lifecycle and is reached only through
/// Instance.
/// </summary>
public class AchievementManager 
{
    /// <summary>
    /// Backing store for Instance; stays null until the first access and then holds the one object
    /// every caller shares.
    /// </summary>
    static AchievementManager Getinstance = null;
    /// <summary>
    /// One flag per StayStage threshold. Each is set the first time its band is handled and is
    /// never cleared here or saved, so each band fires at most once per instance.
    /// </summary>
    bool stey5min = false;
    bool stey10min = false;
    bool stey20min = false;
    bool stey30min = false;
    bool stey60min = false;
    bool stey120min = false;
    /// <summary>
    /// Per-instance flags for blockGolem's 5 and 10 thresholds, with the same once-only rule as the
    /// stay flags.
    /// </summary>
    bool meet5sec = false;
    bool meet10sec = false;
    
    /// <summary>
    /// Counters in the anti-cheat library's ObscuredInt type. ++ and comparisons with int literals
    /// work through its implicit int conversions. Each counter method writes its counter to
    /// ObscuredPrefs under its own key after every increment. The fields are public and start at 0
    /// here, so any restored value must be assigned from outside before the first increment.
    /// </summary>
    public ObscuredInt showOpening = 0;
    public ObscuredInt usePen = 0;
    public ObscuredInt damagedCount = 0;
    public ObscuredInt failToJump = 0;
    public ObscuredInt useFireAltar = 0;
    public ObscuredInt randomCount = 0;
    public ObscuredInt evaluateCount = 0;
    public ObscuredInt mapEditorRegist = 0;
    public ObscuredInt mapEditorRandom = 0;
    public ObscuredInt mapEditorVote = 0;
    public ObscuredInt mapEditorClear = 0;

    /// <summary>
    /// Lazy singleton accessor. The first read creates the instance, and every later read returns
    /// that same object, so all counters and flags are shared by every caller.
    /// </summary>
    public static AchievementManager Instance
    {
        get
        {
            if ( Getinstance == null )
            {
                Getinstance = new AchievementManager();
            }
            return Getinstance;
        }
    }

    /// <summary>
    /// One-shot pattern used by most hooks here. Nothing is reported unless a local user is signed
    /// in. LoadAchievement is then consulted so an already unlocked ID is not reported again.
    /// Calling it repeatedly is harmless but repeats the lookup each time.
    /// </summary>
    public void ShowCreadit()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Bg").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Bg", 100);
    }

    /// <summary>
    /// Counts calls and reports its achievement once the count reaches 5. The count is saved on
    /// every call, including calls made while signed out.
    /// </summary>
    public void ShowOpening()
    {
        // Incremented before saving, so the stored value already includes this call. For example,
        // the fifth call stores 5 and meets the threshold in the same call.
        showOpening++;
        ObscuredPrefs.SetInt("ShowOpening", showOpening);
        // Both conditions must hold. Calls before the fifth only save the count. Any call from the
        // fifth on while signed in triggers the unlock check.
        if ( showOpening >= 5 && Social.localUser.authenticated == true)
            if (GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Bw").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Bw", 100);
            else if (showOpening < 5)
            {
                showOpening = 5;
                ObscuredPrefs.SetInt("ShowOpening", showOpening);
            }
            
    }

    /// <summary>
    /// Five-band counter with thresholds 30, 100, 300, 500 and 1000. The count is saved every call
    /// whether or not a user is signed in.
    /// </summary>
    public void UsePen()
    {
        // Increment and save come before the band checks, so the bands test the updated total.
        usePen++;
        ObscuredPrefs.SetInt("UsePen", usePen);
        // Bands are tested from the highest down, so exactly one band handles a call. For example,
        // a count of 312 skips 1000 and 500 and lands in the 300 band, reporting only that band's
        // ID.
        if ( usePen >= 1000 )
        {
            if ( Social.localUser.authenticated == true )
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_DA").IsUnlocked == false)
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_DA", 100);
                else if (usePen < 1000)
                {
                    usePen = 1000;
                    ObscuredPrefs.SetInt("UsePen", usePen);
                }
        }
        else if ( usePen >= 500 )
        {
            // Every call whose count lies in 500..999 re-enters this band and repeats the
            // LoadAchievement check. A report happens only while the ID reads as not unlocked.
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Cw").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Cw", 100);
                    // After the 500 tier is reported at 100, the top tier's ID gets progress 0.
                    // Each lower band does the same for the next band up, forming the chain 30 to
                    // 100 to 300 to 500 to 1000.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_DA", 0);
                }
                else if (usePen < 500)
                {
                    usePen = 500;
                    ObscuredPrefs.SetInt("UsePen", usePen);
                }
        }
        else if ( usePen >= 300 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Cg").IsUnlocked == false)
                {
                    // Same band step for 300..499: report this tier, then report 0 for the 500
                    // tier's ID.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Cg", 100);
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Cw", 0);
                }
                else if (usePen < 300)
                {
                    usePen = 300;
                    ObscuredPrefs.SetInt("UsePen", usePen);
                }
        }
        else if ( usePen >= 100 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_CQ").IsUnlocked == false)
                {
                    // Band 100..299: reports this tier and sends 0 for the 300 tier's ID.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_CQ", 100);
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Cg", 0);
                }
                else if (usePen < 100)
                {
                    usePen = 100;
                    ObscuredPrefs.SetInt("UsePen", usePen);
                }
        }
        else if ( usePen >= 30 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_CA").IsUnlocked == false)
                {
                    // Lowest band, 30..99. Counts below 30 match no band and only save the
                    // counter.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_CA", 100);
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_CQ", 0);
                }
                else if (usePen < 30)
                {
                    usePen = 30;
                    ObscuredPrefs.SetInt("UsePen", usePen);
                }
        }
    }

    /// <summary>
    /// Three-band counter with thresholds 10, 30 and 100, following the same save-then-pick-band
    /// pattern as UsePen.
    /// </summary>
    public void DamagedCount()
    {
        damagedCount++;
        ObscuredPrefs.SetInt("DamagedCount", damagedCount);
        // Highest band first. For example, a count of 45 skips the 100 band and is handled by the
        // 30 band.
        if ( damagedCount >= 100 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_EQ").IsUnlocked == false)
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_EQ", 100);
                else if (damagedCount < 100)
                {
                    damagedCount = 100;
                    ObscuredPrefs.SetInt("DamagedCount", damagedCount);
                }
        }
        else if ( damagedCount >= 30 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Dw").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Dw", 100);
                    // When the 30 tier is reported, the 100 tier's ID receives progress 0 in the
                    // same call.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_EQ", 0);
                }
                else if (damagedCount < 30)
                {
                    damagedCount = 30;
                    ObscuredPrefs.SetInt("DamagedCount", damagedCount);
                }
        }
        else if ( damagedCount >= 10 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Dg").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Dg", 100);
                    // Lowest band, 10..29. It reports this tier and sends 0 to the 30 tier's ID.
                    // Counts 1..9 only save.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Dw", 0);
                }
                else if (damagedCount < 10)
                {
                    damagedCount = 10;
                    ObscuredPrefs.SetInt("DamagedCount", damagedCount);
                }
        }
    }

    /// <summary>
    /// Four-band counter with thresholds 5, 10, 50 and 100. Each call adds one and saves before the
    /// band test.
    /// </summary>
    public void FailToJump()
    {
        failToJump++;
        ObscuredPrefs.SetInt("FailToJump", failToJump);
        // Only one band runs per call. Bands are contiguous ranges and the count rises by one per
        // call, so signed-in play passes through every band in order.
        if ( failToJump >= 100 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_FA").IsUnlocked == false)
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_FA", 100);
                else if (failToJump < 100)
                {
                    failToJump = 100;
                    ObscuredPrefs.SetInt("FailToJump", failToJump);
                }
        }
        else if ( failToJump >= 50 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Ew").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Ew", 100);
                    // Reaching 50 reports that tier and sends 0 to the 100 tier's ID.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_FA", 0);
                }
                else if (failToJump < 50)
                {
                    failToJump = 50;
                    ObscuredPrefs.SetInt("FailToJump", failToJump);
                }
        }
        else if ( failToJump >= 10 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Eg").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Eg", 100);
                    // Band 10..49 reports its tier and then 0 for the 50 tier.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Ew", 0);
                }
                else if (failToJump < 10)
                {
                    failToJump = 10;
                    ObscuredPrefs.SetInt("FailToJump", failToJump);
                }
        }
        else if ( failToJump >= 5 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_EA").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_EA", 100);
                    // Lowest band, 5..9, which starts the chain by sending 0 to the 10 tier's ID.
                    // A count that passes a whole band while signed out never reports that band's
                    // ID. For example, signing in first at 12 reports the 10 tier but not the 5
                    // tier.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Eg", 0);
                }
                else if (failToJump < 5)
                {
                    failToJump = 5;
                    ObscuredPrefs.SetInt("FailToJump", failToJump);
                }
        }
    }

    /// <summary>
    /// Three-band counter with thresholds 10, 30 and 50, saved under the UseFireAltar key.
    /// </summary>
    public void UseFireAltar()
    {
        useFireAltar++;
        ObscuredPrefs.SetInt("UseFireAltar", useFireAltar);
        // For example, a count of 30 goes to the 30 band. It reports that tier and sends 0 to the
        // 50 tier's ID.
        if ( useFireAltar >= 50 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Fw").IsUnlocked == false)
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Fw", 100);
                else if (useFireAltar < 50)
                {
                    useFireAltar = 50;
                    ObscuredPrefs.SetInt("UseFireAltar", useFireAltar);
                }
        }
        else if ( useFireAltar >= 30 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Fg").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Fg", 100);
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Fw", 0);
                }
                else if (useFireAltar < 30)
                {
                    useFireAltar = 30;
                    ObscuredPrefs.SetInt("UseFireAltar", useFireAltar);
                }
        }
        else if ( useFireAltar >= 10 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_FQ").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_FQ", 100);
                    // Band 10..29 reports its tier and sends 0 for the 30 tier.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Fg", 0);
                }
                else if (useFireAltar < 10)
                {
                    useFireAltar = 10;
                    ObscuredPrefs.SetInt("UseFireAltar", useFireAltar);
                }
        }
    }

    /// <summary>
    /// One-shot hook, reported only when signed in and not yet unlocked. No local state is kept.
    /// </summary>
    public void DieOnSlowTile()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_GA").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_GA", 100);
    }

    /// <summary>
    /// One-shot hook with no counter. Whatever counts toward the number must happen before the
    /// call.
    /// </summary>
    public void Touch10()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_GQ").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_GQ", 100);
    }

    /// <summary>
    /// One-shot hook, paired with MaxZoomOut below but reporting a different ID.
    /// </summary>
    public void MaxZoomIn()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Gg").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Gg", 100);
    }

    /// <summary>
    /// One-shot hook, independent of MaxZoomIn. Either can unlock without the other.
    /// </summary>
    public void MaxZoomOut()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Gw").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Gw", 100);
    }

    /// <summary>
    /// One-shot hook with the same signed-in and not-unlocked guard.
    /// </summary>
    public void Focusing()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_HA").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_HA", 100);
    }

    /// <summary>
    /// One-shot hook. This method keeps no door count; it only reports when called.
    /// </summary>
    public void Open3Door()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_HQ").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_HQ", 100);
    }

    /// <summary>
    /// One-shot hook reporting a single ID, with no local state.
    /// </summary>
    public void SoundMute()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Hg").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Hg", 100);
    }

    /// <summary>
    /// Handles timer thresholds at 300, 600, 1200, 1800, 3600 and 7200. The thresholds are compared
    /// directly with the value passed in, and only the highest not-yet-handled band runs per call.
    /// </summary>
    public void StayStage(float timer)
    {
        // Example: the first call with 7300 handles only the 7200 band. A second call with 7300
        // skips it because its flag is set and handles 3600. Each further call steps one band
        // lower. Calls that rise gradually from 0 instead handle the bands upward in order.
        if (timer >= 7200 && stey120min == false)
        {
            // The flag is set before the sign-in check. A band reached while signed out is marked
            // done and is not retried for this instance.
            stey120min = true;
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_JA").IsUnlocked == false)
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_JA", 100);
        }
        else if (timer >=3600 && stey60min == false)
        {
            stey60min = true;
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Iw").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Iw", 100);
                    // Reaching the 3600 band reports its ID and sends 0 to the 7200 band's ID.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_JA", 0);
                }
        }
        else if (timer >= 1800 && stey30min == false)
        {
            stey30min = true;
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Ig").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Ig", 100);
                    // The 1800 band reports its ID and sends 0 to the 3600 band's ID.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Iw", 0);
                }
        }
        else if (timer >= 1200 && stey20min == false)
        {
            stey20min = true;
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_IQ").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_IQ", 100);
                    // The 1200 band reports its ID and sends 0 to the 1800 band's ID.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Ig", 0);
                }
        }
        else if (timer >= 600 && stey10min == false)
        {
            stey10min = true;
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_IA").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_IA", 100);
                    // The 600 band reports its ID and sends 0 to the 1200 band's ID.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_IQ", 0);
                }
        }
        else if (timer >= 300 && stey5min == false)
        {
            // Lowest band. A timer below 300, or a call after every reached band's flag is set,
            // does nothing.
            stey5min = true;
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Hw").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Hw", 100);
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_IA", 0);
                }
        }
    }

    /// <summary>
    /// One of six one-shot hooks for the Enter methods. Each reports its own ID, and they do not
    /// depend on each other.
    /// </summary>
    public void EnterGrass()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_JQ").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_JQ", 100);
    }

    /// <summary>
    /// One-shot Enter hook with the same signed-in and not-unlocked guard.
    /// </summary>
    public void EnterDesert()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Jg").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Jg", 100);
    }

    /// <summary>
    /// One-shot Enter hook reporting its own ID.
    /// </summary>
    public void EnterJungle()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Jw").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Jw", 100);
    }

    /// <summary>
    /// One-shot Enter hook reporting its own ID.
    /// </summary>
    public void EnterLava()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_KA").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_KA", 100);
    }

    /// <summary>
    /// One-shot Enter hook reporting its own ID.
    /// </summary>
    public void EnterIce()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_KQ").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_KQ", 100);
    }

    /// <summary>
    /// Last of the Enter hooks. Same guard, and its own ID.
    /// </summary>
    public void EnterChaos()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Kg").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Kg", 100);
    }

    /// <summary>
    /// Two-threshold timer hook, at 5 and 10, using the once-only flags. Like StayStage, it handles
    /// one band per call, highest first.
    /// </summary>
    public void blockGolem(float timer)
    {
        // Example: the first call with 12 handles only the 10 band. A later call with 12 finds
        // that flag set and handles the 5 band.
        if (timer >= 10 && meet10sec == false)
        {
            meet10sec = true;
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_LA").IsUnlocked == false)
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_LA", 100);
        }
        else if (timer >= 5 && meet5sec == false)
        {
            // Flag first, then the signed-in check, so a signed-out call still uses up this band.
            meet5sec = true;
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Kw").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Kw", 100);
                    // The 5 band sends 0 to the 10 band's ID after reporting its own.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_LA", 0);
                }
        }
    }

    /// <summary>
    /// First step of a three-method chain, Grass0, Grass1 and Grass2. Each step reports its own ID
    /// and sends 0 to the next step's ID.
    /// </summary>
    public void ClearGrass0()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_LQ").IsUnlocked == false)
            {
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_LQ", 100);
                // Sent only in the same call as the 100 report, so a step that is already unlocked
                // no longer touches the next ID.
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Lg", 0);
            }
    }

    /// <summary>
    /// Middle step. It reports its own ID and sends 0 to the last step's ID.
    /// </summary>
    public void ClearGrass1()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Lg").IsUnlocked == false)
            {
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Lg", 100);
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Lw", 0);
            }
    }

    /// <summary>
    /// End of the chain, with no follow-on ID.
    /// </summary>
    public void ClearGrass2()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Lw").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Lw", 100);
    }

    /// <summary>
    /// Desert chain, with the same three-step pattern as the Grass methods. This step sends 0 to
    /// the middle step's ID.
    /// </summary>
    public void ClearDesert0()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_MA").IsUnlocked == false)
            {
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_MA", 100);
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_MQ", 0);
            }
    }

    /// <summary>
    /// Middle Desert step. It reports its ID and sends 0 to the final step's ID.
    /// </summary>
    public void ClearDesert1()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_MQ").IsUnlocked == false)
            {
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_MQ", 100);
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Mg", 0);
            }
    }

    /// <summary>
    /// Final Desert step, which reports its ID only.
    /// </summary>
    public void ClearDesert2()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Mg").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Mg", 100);
    }

    /// <summary>
    /// Jungle chain start. It reports its ID and sends 0 to the next step's ID.
    /// </summary>
    public void ClearJungle0()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Mw").IsUnlocked == false)
            {
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Mw", 100);
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_NA", 0);
            }
    }

    /// <summary>
    /// Middle Jungle step, passing 0 to the last step's ID.
    /// </summary>
    public void ClearJungle1()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_NA").IsUnlocked == false)
            {
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_NA", 100);
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_NQ", 0);
            }
    }

    /// <summary>
    /// Final Jungle step, with no follow-on ID.
    /// </summary>
    public void ClearJungle2()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_NQ").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_NQ", 100);
    }

    /// <summary>
    /// Lava chain start, following the same step pattern.
    /// </summary>
    public void ClearLava0()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Ng").IsUnlocked == false)
            {
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Ng", 100);
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Nw", 0);
            }
    }

    /// <summary>
    /// Middle Lava step, passing 0 to the last step's ID.
    /// </summary>
    public void ClearLava1()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Nw").IsUnlocked == false)
            {
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Nw", 100);
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_OA", 0);
            }
    }

    /// <summary>
    /// Final Lava step, with no follow-on ID.
    /// </summary>
    public void ClearLava2()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_OA").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_OA", 100);
    }

    /// <summary>
    /// Ice chain start, following the same step pattern.
    /// </summary>
    public void ClearIce0()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_OQ").IsUnlocked == false)
            {
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_OQ", 100);
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Og", 0);
            }
    }

    /// <summary>
    /// Middle Ice step, passing 0 to the last step's ID.
    /// </summary>
    public void ClearIce1()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Og").IsUnlocked == false)
            {
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Og", 100);
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Ow", 0);
            }
    }

    /// <summary>
    /// Final Ice step, with no follow-on ID.
    /// </summary>
    public void ClearIce2()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Ow").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Ow", 100);
    }

    /// <summary>
    /// Chaos chain start, following the same step pattern.
    /// </summary>
    public void ClearChaos0()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_PA").IsUnlocked == false)
            {
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_PA", 100);
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_PQ", 0);
            }
    }

    /// <summary>
    /// Middle Chaos step, passing 0 to the last step's ID.
    /// </summary>
    public void ClearChaos1()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_PQ").IsUnlocked == false)
            {
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_PQ", 100);
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Pg", 0);
            }
    }

    /// <summary>
    /// Final Chaos step, with no follow-on ID.
    /// </summary>
    public void ClearChaos2()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Pg").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Pg", 100);
    }

    /// <summary>
    /// Difficulty chain, Easy, Normal and Hard, with the same step pattern as the area chains. Each
    /// method acts alone, so calling ClearHard does not report the Easy or Normal IDs.
    /// </summary>
    public void ClearEasy()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_QA").IsUnlocked == false)
            {
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_QA", 100);
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_QQ", 0);
            }
    }

    /// <summary>
    /// Middle difficulty step. It reports its ID and sends 0 to the Hard ID.
    /// </summary>
    public void ClearNormal()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_QQ").IsUnlocked == false)
            {
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_QQ", 100);
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Qg", 0);
            }
    }

    /// <summary>
    /// Last difficulty step, which reports its ID only.
    /// </summary>
    public void ClearHard()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Qg").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Qg", 100);
    }

    /// <summary>
    /// One-shot hook with no local state.
    /// </summary>
    public void ChargedMember()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Pw").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Pw", 100);
    }

    /// <summary>
    /// One-shot hook, guarded by sign-in and the unlocked check.
    /// </summary>
    public void FindWhiteHole()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_RA").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_RA", 100);
    }

    /// <summary>
    /// One-shot hook, guarded by sign-in and the unlocked check.
    /// </summary>
    public void TouchMainCharacter()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_RQ").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_RQ", 100);
    }

    /// <summary>
    /// One-shot hook. The amount is not checked here, so the caller must decide when the condition
    /// is met.
    /// </summary>
    public void Crystal5000Over()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Ug").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Ug", 100);
    }

    /// <summary>
    /// One-shot hook with the same guard.
    /// </summary>
    public void VisitHomePage()
    {
        if (Social.localUser.authenticated == true)
            if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Uw").IsUnlocked == false)
                GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Uw", 100);
    }

    /// <summary>
    /// Three-band counter with thresholds 1, 5 and 10. The first call already reaches the lowest
    /// band.
    /// </summary>
    public void MapEditorRegistMap()
    {
        mapEditorRegist++;
        ObscuredPrefs.SetInt("MapEditorRegist", mapEditorRegist );
        // Highest band first. For example, a count of 7 is handled by the 5 band, which reports
        // its ID and sends 0 to the 10 band's ID.
        if ( mapEditorRegist >= 10 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_SA").IsUnlocked == false)
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_SA", 100);
            else if (mapEditorRegist < 10)
                {
                    mapEditorRegist = 10;
                    ObscuredPrefs.SetInt("MapEditorRegist", mapEditorRegist);
                }
        }
        else if ( mapEditorRegist >= 5 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Rw").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Rw", 100);
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_SA", 0);
                }
                else if (mapEditorRegist < 5)
                {
                    mapEditorRegist = 5;
                    ObscuredPrefs.SetInt("MapEditorRegist", mapEditorRegist);
                }
        }
        else if ( mapEditorRegist >= 1 )
        {
            // Band 1..4. The very first registration reports this ID and sends 0 to the 5 band's
            // ID.
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Rg").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Rg", 100);
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Rw", 0);
                }
                else if (mapEditorRegist < 1)
                {
                    mapEditorRegist = 1;
                    ObscuredPrefs.SetInt("MapEditorRegist", mapEditorRegist);
                }
        }
    }

    /// <summary>
    /// Three-band counter with thresholds 10, 100 and 1000, saved under the MapEditorRandom key
    /// after each increment.
    /// </summary>
    public void MapEditorRandom()
    {
        mapEditorRandom++;
        ObscuredPrefs.SetInt("MapEditorRandom", mapEditorRandom);
        // Counts 1..9 match no band. For example, 150 lands in the 100 band.
        if ( mapEditorRandom >= 1000 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Sw").IsUnlocked == false)
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Sw", 100);
            else if (mapEditorRandom < 1000)
                {
                    mapEditorRandom = 1000;
                    ObscuredPrefs.SetInt("MapEditorRandom", mapEditorRandom);
                }
        }
        else if ( mapEditorRandom >= 100 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Sg").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Sg", 100);
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Sw", 0);
                }
                else if (mapEditorRandom < 100)
                {
                    mapEditorRandom = 100;
                    ObscuredPrefs.SetInt("MapEditorRandom", mapEditorRandom);
                }
        }
        else if ( mapEditorRandom >= 10 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_SQ").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_SQ", 100);
                    // Band 10..99 reports its ID and sends 0 to the 100 band's ID.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Sg", 0);
                }
                else if (mapEditorRandom < 10)
                {
                    mapEditorRandom = 10;
                    ObscuredPrefs.SetInt("MapEditorRandom", mapEditorRandom);
                }
        }
    }

    /// <summary>
    /// Three-band counter with thresholds 5, 50 and 500, using the same save-then-pick-band flow.
    /// </summary>
    public void MapEditorVote()
    {
        mapEditorVote++;
        ObscuredPrefs.SetInt("MapEditorVote", mapEditorVote );
        // Example: a count of 60 skips 500 and is handled by the 50 band. That band reports its ID
        // and sends 0 to the 500 band's ID.
        if ( mapEditorVote >= 500 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Tg").IsUnlocked == false)
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Tg", 100);
            else if (mapEditorVote < 500)
                {
                    mapEditorVote = 500;
                    ObscuredPrefs.SetInt("MapEditorVote", mapEditorVote);
                }
        }
        else if ( mapEditorVote >= 50 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_TQ").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_TQ", 100);
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Tg", 0);
                }
                else if (mapEditorVote < 50)
                {
                    mapEditorVote = 50;
                    ObscuredPrefs.SetInt("MapEditorVote", mapEditorVote);
                }
        }
        else if ( mapEditorVote >= 5 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_TA").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_TA", 100);
                    // Lowest band, 5..49. Counts 1..4 only save.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_TQ", 0);
                }
                else if (mapEditorVote < 5)
                {
                    mapEditorVote = 5;
                    ObscuredPrefs.SetInt("MapEditorVote", mapEditorVote);
                }
        }
    }

    /// <summary>
    /// Three-band counter with thresholds 2, 20 and 200. The first call only saves a count of 1.
    /// </summary>
    public void MapEditorClear()
    {
        mapEditorClear++;
        ObscuredPrefs.SetInt("MapEditorClear", mapEditorClear );
        // Example: a count of 25 lands in the 20 band. It reports that ID and sends 0 to the 200
        // band's ID.
        if ( mapEditorClear >= 200 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_UQ").IsUnlocked == false)
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_UQ", 100);
            else if (mapEditorClear < 200)
                {
                    mapEditorClear = 200;
                    ObscuredPrefs.SetInt("MapEditorClear", mapEditorClear);
                }
        }
        else if ( mapEditorClear >= 20 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_UA").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_UA", 100);
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_UQ", 0);
                }
                else if (mapEditorClear < 20)
                {
                    mapEditorClear = 20;
                    ObscuredPrefs.SetInt("MapEditorClear", mapEditorClear);
                }
        }
        else if ( mapEditorClear >= 2 )
        {
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Tw").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Tw", 100);
                    // Band 2..19 reports its ID and sends 0 to the 20 band's ID.
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_UA", 0);
                }
                else if (mapEditorClear < 2)
                {
                    mapEditorClear = 2;
                    ObscuredPrefs.SetInt("MapEditorClear", mapEditorClear);
                }
        }
    }

    /// <summary>
    /// Checks User.Instance.GetMapTier against tiers 1 through 6. Unlike the counter methods, these
    /// are separate ifs rather than else-ifs, so one call handles every tier up to the current one.
    /// </summary>
    public void Tier()
    {
        // Example: at tier 3, the first three blocks run in order. The tier-2 ID receives 0 from
        // the first block and then 100 from the second, and the tier-4 ID ends the call with 0.
        if (User.Instance.GetMapTier() >= 1)
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_VA").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_VA", 100);
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_VQ", 0);
                }

        // GetMapTier is called again in each block rather than once. Each block reads the tier as
        // it is at that moment.
        if (User.Instance.GetMapTier() >= 2)
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_VQ").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_VQ", 100);
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Vg", 0);
                }

        if (User.Instance.GetMapTier() >= 3)
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Vg").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Vg", 100);
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Vw", 0);
                }

        if (User.Instance.GetMapTier() >= 4)
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_Vw").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_Vw", 100);
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_WA", 0);
                }

        if (User.Instance.GetMapTier() >= 5)
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_WA").IsUnlocked == false)
                {
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_WA", 100);
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_WQ", 0);
                }

        // Top tier. It reports its own ID only, with no next ID to send 0 to.
        if (User.Instance.GetMapTier() >= 6)
            if (Social.localUser.authenticated == true)
                if ( GooglePlayGameManager.Instance.LoadAchievement("ACHIEVEMENT_ID_WQ").IsUnlocked == false)
                    GooglePlayGameManager.Instance.AchievementReportProgress("ACHIEVEMENT_ID_WQ", 100);
    }
}
