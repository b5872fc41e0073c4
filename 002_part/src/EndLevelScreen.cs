/*
 * Drives the end-of-level results panel. Init fills the coin, kill and time labels from Globals
 * and from the NextLevel on the _portal object; ShowVictory or ShowDefeat then set the title,
 * layout, music, analytics and ad requests. On victory it advances the saved level and world
 * position, hides every star and starts AnimateStars, which plays each earned star's tweeners 1.5
 * seconds apart; animationDone then lights that star's glow and particle effect. Start must run
 * before ButtonPress, which uses the cached Globals to load the next level.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EndLevelScreen : MonoBehaviour
{
    public UILabel title;
    public GameObject summaryGO;
    public UILabel coinLabel;
    public UILabel killsLabel;
    public UILabel timeLabel;
    public GameObject freeCoinsButton;
    public GameObject freeCoinsButtonCollider;
    public UISprite[] summaryGlows;
    public GameObject starsGO;
    public UISprite[] stars;
    public UISprite[] starGlows;
    public GameObject effectsCamera;
    public ParticleSystem[] starEffects;
    private GameObject globalsTarget;
    private Globals globals;

    /// <summary>
    /// stars, starGlows and starEffects are indexed together, so the last two need at least as many
    /// entries as stars.
    /// </summary>
    public EndLevelScreen()
    {
        summaryGlows = new UISprite[2];
        stars = new UISprite[Constants.MAX_STARS];
        starGlows = new UISprite[Constants.MAX_STARS];
        starEffects = new ParticleSystem[Constants.MAX_STARS];
    }

    public virtual void Start()
    {
        globalsTarget = GameObject.Find("_Main Camera");
        globals = (Globals)globalsTarget.GetComponent(typeof(Globals));
    }

    public virtual void Init()
    {
        coinLabel.text = Globals.levelGold.ToString();
        killsLabel.text = Globals.levelKills.ToString();
        NextLevel nextLevel = (NextLevel)GameObject.Find("_portal").GetComponent(typeof(NextLevel));
        // Drops fractional seconds before formatting; for example 83.9 becomes 83.
        int completionTime = (int)nextLevel.finalCompletionTime;
        timeLabel.text = Constants.TimeToString((float)completionTime);
    }

    public virtual void ShowVictory(int levelStars)
    {
        Init();
        int levelIndex = PlayerPrefs.GetInt("lastLevelIndex");
        int worldIndex = PlayerPrefs.GetInt("lastWorldIndex");
        int highestUnlockedWorld = PlayerPrefs.GetInt("highestUnlockedWorld", 0);
        // Index 7 counts as a world's last level. For example, world 1 level 7 moves to world 2
        // level 0 only if worldIndex is below 4 and world 2 is unlocked; otherwise the saved
        // position stays on that level.
        if (levelIndex == 7)
        {
            if (worldIndex < 4 && worldIndex + 1 <= highestUnlockedWorld)
            {
                levelIndex = 0;
                worldIndex++;
            }
        }
        else
        {
            levelIndex++;
        }

        PlayerPrefs.SetInt("lastLevelIndex", levelIndex);
        PlayerPrefs.SetInt("lastWorldIndex", worldIndex);
        ChallengeManager.instance.AddCount(levelStars, 6);
        title.text = Localization.instance.Get("STR_VICTORY");
        // Every star starts invisible; AnimateStars plays tweeners only for the first levelStars
        // of them.
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].alpha = 0f;
            starGlows[i].alpha = 0f;
        }

        // Victory keeps the summary at local y 12, while defeat hides the stars and moves it to y
        // 80.
        summaryGO.transform.localPosition = new Vector3(summaryGO.transform.localPosition.x, 12, summaryGO.transform.localPosition.z);
        StartCoroutine_Auto(AnimateStars(levelStars));
        EasyAnalytics.Instance.sendEventWith(Constants.ANALYTICS_CAT_LEVEL, Constants.ANALYTICS_ACT_LEVEL_COMPLETED, PlayerPrefs.GetString("lastloadedlevel"), (long)levelStars, true);
        // These three levels request the rating placement; any other victory requests the win
        // promo.
        if (PlayerPrefs.GetString("lastloadedlevel") == "world 0 level 2" || PlayerPrefs.GetString("lastloadedlevel") == "world 0 level 4" || PlayerPrefs.GetString("lastloadedlevel") == "world 0 level 7")
        {
            PlayHavenPlugin.instance.Request(Constants.PLAYHAVEN_RATE_GAME);
        }
        else
        {
            PlayHavenPlugin.instance.Request(Constants.PLAYHAVEN_PROMO_WIN);
        }

        Globals.ChangeMusic(MUSIC_TYPE.VICTORY);
        freeCoinsButton.SetActive(true);
        freeCoinsButtonCollider.SetActive(true);
        // Persists the level and world indices written above.
        PlayerPrefs.Save();
    }

    public virtual void ShowDefeat()
    {
        Init();
        title.text = Localization.instance.Get("STR_DEFEAT");
        starsGO.SetActiveRecursively(false);
        for (int i = 0; i < summaryGlows.Length; i++)
        {
            summaryGlows[i].alpha = 0f;
        }

        summaryGO.transform.localPosition = new Vector3(summaryGO.transform.localPosition.x, 80, summaryGO.transform.localPosition.z);
        EasyAnalytics.Instance.sendEventWith(Constants.ANALYTICS_CAT_LEVEL, Constants.ANALYTICS_ACT_LEVEL_FAILED, PlayerPrefs.GetString("lastloadedlevel"), 1L, true);
        PlayHavenPlugin.instance.Request(Constants.PLAYHAVEN_PROMO_LOSE);
        Globals.ChangeMusic(MUSIC_TYPE.DEFEAT);
        freeCoinsButton.SetActive(false);
        freeCoinsButtonCollider.SetActive(false);
        // Defeat checks challenge progress at once; victory waits until AnimateStars has finished.
        ChallengeManager.instance.CheckProgress();
    }

    public virtual void Update()
    {
    }

    public virtual IEnumerator AnimateStars(int levelStars)
    {
        // Turns the effects camera on if needed; ButtonPress turns it off again.
        if (!effectsCamera.active)
        {
            effectsCamera.SetActive(true);
        }

        int i = 0;
        // levelStars must not exceed stars.Length, since stars[i] is read directly. With 3 stars,
        // challenge progress is checked after about 4.5 seconds.
        while (i < levelStars)
        {
            Component[] tweeners = stars[i].GetComponents(typeof(UITweener));
            for (int j = 0; j < tweeners.Length; j++)
            {
                ((UITweener)tweeners[j]).Play(true);
            }
            yield return new WaitForSeconds(1.5f);
            i++;
        }

        ChallengeManager.instance.CheckProgress();
    }

    /// <summary>
    /// Finds the star index by matching the given tweener's GameObject against the stars, then
    /// shows that star's glow and plays its effect.
    /// </summary>
    public virtual void animationDone(UITweener star)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            if (star.gameObject == stars[i].gameObject)
            {
                starGlows[i].alpha = 1f;
                starEffects[i].Play();
            }
        }
    }

    public virtual void ButtonPress()
    {
        effectsCamera.SetActive(false);
        StartCoroutine_Auto(globals.NextLevel());
    }

    /// <summary>
    /// Formats minutes and seconds only and drops whole hours, so 3725 seconds shows as 02:05.
    /// </summary>
    public virtual string TimeToString(float time)
    {
        TimeSpan span = TimeSpan.FromSeconds(time);
        return string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
    }
}
