/*
 * Controls one world card in a level select that shares a single level grid between cards. It
 * reads the world number from the object's name and compares the world's star requirement from
 * DungeonManager with the total stars in the parent WorldGrid, and it checks this again every
 * frame so the card locks or unlocks as stars change. The card that matches the grid's selected
 * world fills the shared "LevelGrid" every frame, while unlocked cards that are not selected are
 * greyed. The world saved as "lastWorldIndex" is selected at start; a click only saves this world,
 * with its level index reset to 0, for later use.
 */
using UnityEngine;

public class WorldCard2 : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;
    public UIGrid levelGrid;
    public UILabel worldName;
    public UILabel totalStarsLabel;
    public WorldGrid worldGrid;
    public DungeonManager dungeonMgr;
    public GameObject dungeon;

    public int worldCount;
    public int dungeonCount;
    public int totalStars;
    public int worldIndex;

    public GameObject border;
    public GameObject background;
    public UISprite lockedSprite;
    public UILabel lockedText;
    public UISprite starSprite;
    public UISprite lockedBar;

    public bool worldUnlocked;
    public int starsNeeded;
    public int totalStarsOwned;
    private bool worldSelected;
    public int levelsUnlocked;

    private void Start()
    {
        // getting data needed to run the world card
        draggablePanel = gameObject.transform.parent.parent.GetComponent<UIDraggablePanel>();
        dungeon = GameObject.Find("Dungeon");
        dungeonMgr = dungeon.GetComponent<DungeonManager>();
        worldCount = dungeon.GetComponent<DungeonManager>().worldsTextAsset.Length - 1;
        // The second character of the object name must be a digit, for example '2' gives
        // worldIndex 1.
        worldIndex = int.Parse(name.Substring(1, 1)) - 1;
        worldGrid = gameObject.transform.parent.GetComponent<WorldGrid>();

        levelGrid = GameObject.Find("LevelGrid").GetComponent<UIGrid>();

        // check if world is locked or unlocked        
        if (dungeon.GetComponent<DungeonManager>().GetStarsNeeded(worldIndex) <= worldGrid.totalStars)
        {
            SetWorldUnlocked(true);
        }
        else
        {
            SetWorldUnlocked(false);
        }

        background.GetComponent<UISprite>().spriteName = "world" + (worldIndex + 1);
        // update states and ui components
        UpdateWorldInfo();

        // The world stored by an earlier click is reselected when the card starts; with nothing
        // stored, the card for world 0 is selected.
        int lastWorldIndex = PlayerPrefs.GetInt("lastWorldIndex", 0);
        if (worldIndex == lastWorldIndex)
        {
            SelectedCard();
        }
    }

    /// <summary>
    /// Switches the card between its two looks by changing NGUI depths: unlocked shows the star
    /// sprite and the world's star total, while locked draws the lock sprite and bar, shows how
    /// many stars are missing, darkens border and background, and turns off the click scale effect.
    /// </summary>
    private void SetWorldUnlocked(bool unlocked)
    {
        if (unlocked)
        {
            worldUnlocked = true;
            lockedSprite.depth = 0;
            lockedText.text = string.Empty;
            totalStarsLabel.GetComponent<UILabel>().text = GetTotalWorldStars().ToString("00/24");
            starSprite.depth = 7;
            lockedBar.depth = 0;
            GetComponent<UIButtonScale>().enabled = true;
        }
        else
        {
            lockedBar.depth = 6;
            worldUnlocked = false;
            lockedSprite.depth = 7;
            // The missing stars choose the text key: 30 needed with 28 owned gives 2 and the
            // plural key, while 1 missing uses the singular key; the count replaces the format
            // placeholder.
            int starsMissing = dungeon.GetComponent<DungeonManager>().GetStarsNeeded(worldIndex) - worldGrid.totalStars;
            string lockedFormat = Localization.instance.Get(starsMissing > 1 ? "STR_LOCKED_STARS" : "STR_LOCKED_STAR");

            lockedText.text = string.Format(lockedFormat, starsMissing);
            totalStarsLabel.text = string.Empty;
            starSprite.depth = 0;
            border.GetComponent<UISprite>().color = new Color(0.16f, 0.16f, 0.16f, 1.0f);
            background.GetComponent<UISprite>().color = new Color(102f / 255.0f, 102f / 255.0f, 102f / 255.0f, 1.0f);
            GetComponent<UIButtonScale>().enabled = false;
        }
    }

    /// <summary>
    /// SetWorldUnlocked is called only when the state changes, so the card's colours and text are
    /// not reset every frame.
    /// </summary>
    private void Update()
    {
        if (dungeon.GetComponent<DungeonManager>().GetStarsNeeded(worldIndex) <= worldGrid.totalStars)
        {
            if (!worldUnlocked)
            {
                SetWorldUnlocked(true);
            }
        }
        else
        {
            if (worldUnlocked)
            {
                SetWorldUnlocked(false);
            }

        }

        // Unlocked cards that are not selected get the grey colours, and the selected card refills
        // the shared grid every frame; locked cards keep the colours set when they were locked.
        if (worldGrid.selectedWorldIndex != worldIndex)
        {
            if (worldUnlocked)
            {
                border.GetComponent<UISprite>().color = new Color(153 / 255.0f, 153 / 255.0f, 153 / 255.0f, 1.0f);
                background.GetComponent<UISprite>().color = new Color(102 / 255.0f, 102 / 255.0f, 102 / 255.0f, 1.0f);
            }
        }
        else
        {
            PopulateGrid();
        }
    }

    /// <summary>
    /// A click on a locked card saves nothing; an unlocked click stores this world and resets the
    /// stored level to 0.
    /// </summary>
    void OnClick()
    {
        if (worldUnlocked)
        {
            PlayerPrefs.SetInt("lastWorldIndex", worldIndex);
            PlayerPrefs.SetInt("lastLevelIndex", 0);
            PlayerPrefs.Save();
        }
    }

    private void OnEnable()
    {

    }

    public int GetTotalWorldStars()
    {
        totalStars = 0;

        for (int i = 0; i < Constants.MAX_LEVELS; i++)
        {
            totalStars = totalStars + dungeon.GetComponent<DungeonManager>().GetLevelSave(i, worldIndex);
        }
        return totalStars;
    }

    /// <summary>
    /// Fills the shared level grid for this world: the first level is always active and each later
    /// level is active only if the level before it has stars. It counts the active levels and saves
    /// that count and the world's star total under keys built from worldIndex.
    /// </summary>
    public void PopulateGrid()
    {
        levelsUnlocked = 0;
        for (int i = 0; i < Constants.MAX_LEVELS; i++)
        {
            //levelindex 0
            if (i == 0)
            {
                levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).FindChild("Button").GetComponent<LevelButton2>().SetButtonActive();
                levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).FindChild("Button").GetComponent<LevelButton2>().AddStars(dungeon.GetComponent<DungeonManager>().GetLevelSave(i, worldIndex));
                levelsUnlocked++;
            }
            //other levels
            if (i > 0)
            {
                //if last level stars is different from 0 
                if (dungeon.GetComponent<DungeonManager>().GetLevelSave(i - 1, worldIndex) > 0)
                {
                    levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).FindChild("Button").GetComponent<LevelButton2>().SetButtonActive();
                    levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).FindChild("Button").GetComponent<LevelButton2>().AddStars(dungeon.GetComponent<DungeonManager>().GetLevelSave(i, worldIndex));
                    levelsUnlocked++;
                }

                else
                {
                    levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).FindChild("Button").GetComponent<LevelButton2>().SetButtonInactive();
                }
            }
        }
        PlayerPrefs.SetInt("world" + worldIndex + "_levelsUnlocked", levelsUnlocked);
        PlayerPrefs.SetInt("world" + worldIndex + "_stars", GetTotalWorldStars());
        PlayerPrefs.Save();
    }

    private void UpdateWorldInfo()
    {
        worldName = transform.FindChild("Card").FindChild("label_world_name").GetComponent<UILabel>();

        if (worldUnlocked)
        {
            totalStarsLabel.GetComponent<UILabel>().text = GetTotalWorldStars().ToString("00/24");
        }
        // The card's own name label is always left empty; SelectedCard writes the localized name
        // to the grid's shared label.
        worldName.text = string.Empty;
    }






    /// <summary>
    /// Only works on unlocked cards: it turns them white, tells the grid this world is selected,
    /// scrolls the panel to the card, sets the shared name label, fills the level grid and restores
    /// the saved level index.
    /// </summary>
    private void SelectedCard()
    {
        if (worldUnlocked)
        {
            worldSelected = true;
            Color color = Color.white;
            border.GetComponent<UISprite>().color = color;
            background.GetComponent<UISprite>().color = color;

            worldGrid.SelectWorld(worldIndex);

            // The target x is the card's negated x plus a quarter of the screen width, clamped to
            // -530..5: x 400 on a 1024-wide screen gives -144, while x 1000 gives -744, clamped to
            // -530.
            SpringPanel.Begin(draggablePanel.gameObject, new Vector3(Mathf.Clamp(-(transform.localPosition.x) + Screen.width / 4f, -530, 5), -112, draggablePanel.transform.localPosition.z), 5f);

            // The key adds worldIndex after a fixed "0", so world index 2 reads
            // "STR_WORLD_NAME_02".
            string localizedWorldName = Localization.instance.Get("STR_WORLD_NAME_0" + worldIndex);

            worldGrid.selectedWorldName.text = localizedWorldName;

            PopulateGrid();

            int lastLevelIndex = PlayerPrefs.GetInt("lastLevelIndex", 0);
            worldGrid.selectedLevelIndex = lastLevelIndex;

        }
    }
}
