/*
 * Runs the world select screen. Start looks up the dungeon manager, adds one card per world to a
 * grid, totals saved stars and shows an ad. On the first Update it checks challenges, records star
 * and three-star counts as achievements, and unlocks worlds whose star requirement the total
 * meets, showing a popup for a new unlock. Select calls keep the chosen world and level and
 * refresh the requirement label, and LoadLevel builds that dungeon, resets the level state and
 * sends analytics.
 */
using UnityEngine;


public class WorldGrid : MonoBehaviour
{
    GameObject dungeon;
    DungeonManager dManager;

    int worldCount;
    GameObject newCard;

    public GameObject card;
    public GameObject grid;

    public int selectedWorldIndex = 0;
    public int selectedLevelIndex = 0;

    private int lastHighestUnlockedWorld;

    public int highestUnlockedWorld = 0;
    public int totalStars = 0;

    public UILabel selectedWorldName;
    public UILabel selectedWorld3StarsReq;

    public GameObject target;
    Flurry analytics;

    /// <summary>
    /// False until the first Update has run its one-time progress pass, after which it stays true.
    /// </summary>
    bool checkHighestUnlockedWorld;

    // Use this for initialization
    void Start()
    {

        dungeon = GameObject.Find("Dungeon");
        dManager = dungeon.GetComponent<DungeonManager>();
        // One less than the number of world text assets, and it bounds the card, star and unlock
        // loops.
        worldCount = dManager.worldsTextAsset.Length - 1;
        target = GameObject.FindGameObjectWithTag("MainCamera");
		
		if( GameObject.Find("Analytics") != null )
		{
            analytics = GameObject.Find("Analytics").GetComponent<Flurry>();
		}
		
        PopulateWorlds();

        checkHighestUnlockedWorld = false;

        CalculateTotalStars();

        // With more than one star, a stored totalMatches below 2 is raised to 2, for example 0
        // becomes 2.
        if (totalStars > 1)
        {
            if (PlayerPrefs.GetInt("totalMatches", 0) < 2)
            {
                PlayerPrefs.SetInt("totalMatches", 2);
                PlayerPrefs.Save();
            }
        }

        AdsManager.ShowAds(Constants.PLAYHAVEN_END_GAME_WIN);
    }

    void OnEnable()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Runs once per screen load, on the first frame after Start.
        if (!checkHighestUnlockedWorld)
        {

            ChallengeManager.instance.CheckProgress();

            CalculateTotalStars();

            AchievementsManager.instance.SetKey("TotalStarsCount", totalStars, true, true);

            int total3stars = GetThreeStars();
            AchievementsManager.instance.SetKey("ThreeStarsCount", total3stars, true, true);

            SetHighestUnlockedWorld();

            AchievementsManager.instance.Save();

            checkHighestUnlockedWorld = true;


        }
        
    }

    /// <summary>
    /// Adds the per-world star counts for worlds 0 to worldCount minus 1, and stores and saves the
    /// sum.
    /// </summary>
    public void CalculateTotalStars()
    {

        totalStars = 0;

        for (int i = 0; i < worldCount; i++)
        {
            totalStars += PlayerPrefs.GetInt("world" + i + "_stars");
        }

        PlayerPrefs.SetInt("totalStars", totalStars);
        PlayerPrefs.Save();

    }

    /// <summary>
    /// Counts the levels whose save value is exactly 3, over Constants.MAX_WORLDS by
    /// Constants.MAX_LEVELS rather than worldCount.
    /// </summary>
    public int GetThreeStars()
    {

        int total3stars = 0;
        int totalWorlds = Constants.MAX_WORLDS;
        int totalLevelsPerWorld = Constants.MAX_LEVELS;

        for (int w = 0; w < totalWorlds; w++)
        {

            for (int l = 0; l < totalLevelsPerWorld; l++)
            {
                total3stars += (dManager.GetLevelSave(l, w) == 3) ? 1 : 0;
            }
        }


        return total3stars;

    }

	void PopulateWorlds()
    {
        for (int i = 0; i < worldCount; i++)
        {
            newCard = NGUITools.AddChild(grid, card);
            // The index is placed after a fixed "0", so i = 0 gives "01.WorldCard" and i = 9 gives
            // "010.WorldCard".
            newCard.name = "0" + (i + 1) + ".WorldCard";
        }

        grid.GetComponent<UIGrid>().Reposition();

        // The parent's x is set to 0 once the cards are laid out; y and z are kept.
        Vector3 parentPosition = transform.parent.transform.localPosition;
        parentPosition.x = 0;
        transform.parent.transform.localPosition = parentPosition;
    }

    /// <summary>
    /// Takes the highest world index whose star requirement the total meets and that is above the
    /// current value, so the value is never lowered. If worlds 0, 1 and 2 need 0, 10 and 30 stars,
    /// a total of 12 gives 1.
    /// </summary>
    private void SetHighestUnlockedWorld()
    {

        lastHighestUnlockedWorld = PlayerPrefs.GetInt("highestUnlockedWorld", 0);

        for (int i = 0; i < worldCount; i++)
        {

            if (dungeon.GetComponent<DungeonManager>().GetStarsNeeded(i) <= totalStars && i > highestUnlockedWorld)
            {
                highestUnlockedWorld = i;
            }

        }

        // The popup appears only when the result is above the stored value, so a world already
        // unlocked is not announced again.
        if (lastHighestUnlockedWorld < highestUnlockedWorld)
        {
            Localization localization = Localization.instance;
            PopUpManager popup = PopUpManager.GetInstance();

            string message = string.Format(localization.Get("STR_UNLOCKED_WORLD_TOOLTIP"), localization.Get("STR_WORLD_NAME_0" + highestUnlockedWorld));

            popup.Show(localization.Get("STR_UNLOCKED_WORLD_TITLE"), message, PopUpManager.PopUpButtons.Ok, null, null, 0);
        }

        PlayerPrefs.SetInt("highestUnlockedWorld", highestUnlockedWorld);

    }

    private void SetWorldCount()
    {
        PlayerPrefs.SetInt("worlds", worldCount);
        PlayerPrefs.Save();
    }

    public void SelectWorld(int index)
    {
        selectedWorldIndex = index;

        // A new world always starts at level 0, which also refreshes the label.
        SelectLevel(0);
    }

    public void SelectLevel(int index)
    {
        selectedLevelIndex = index;

        UpdateReqLabel(selectedWorldIndex, index);
    }

    private void UpdateReqLabel(int worldIndex, int levelIndex)
    {

        // The level's completion time goes into the three-star requirement text.
        int levelTime = dungeon.GetComponent<DungeonManager>().GetCompletionTime(worldIndex, levelIndex);

        selectedWorld3StarsReq.text = string.Format(Localization.instance.Get("STR_3_STARS_REQ"), Constants.TimeToString((float)levelTime));

    }



    public void LoadLevel()
    {
        GameObject dungeonObject = GameObject.Find("Dungeon");		

        // Both indices are set on the manager before GenerateRuntimeDungeon, chests and item slots
        // are handled after it, and the store is shown last.
        dungeonObject.GetComponent<DungeonManager>().setIndexOfDungeon(selectedLevelIndex);
        dungeonObject.GetComponent<DungeonManager>().setIndexOfWorld(selectedWorldIndex);
        dungeonObject.GetComponent<csRuntimeGenerator>().GenerateRuntimeDungeon();
        
        target.SendMessage("DungeonSetEnemiesPrefabs");
        target.SendMessage("ResetLevelMetrics");
        
        dungeonObject.GetComponent<DungeonManager>().SetChests();
        GameObject.Find("ItemSlots").GetComponent<ItemSlots>().NewGameStarted();

        EasyAnalytics.Instance.sendEventWith(Constants.ANALYTICS_CAT_LEVEL, Constants.ANALYTICS_ACT_LEVEL_CHOSEN, 
        	"world " + selectedWorldIndex + " level " + selectedLevelIndex, 1, true);

        string lastLoadedLevel = "world " + selectedWorldIndex + " level " + selectedLevelIndex;
        PlayerPrefs.SetString("lastloadedlevel", lastLoadedLevel);

        if( analytics != null )
        {
            analytics.AddData(Constants.FLURRY_LEVEL_CHOSEN, "world " + selectedWorldIndex + " level " + selectedLevelIndex);
            analytics.SendData(Constants.FLURRY_START_LEVEL);
        }

        target.BroadcastMessage("ShowStore");
    }

    public void LoadLevelButton()
    {
        // Cleared before LoadLevel runs.
        Profile.levelHasStarted = false;
        LoadLevel();
    }
}
