/*
 * Shows one world's card in a level select: it reads the world number from the object's name,
 * labels the card with the world name from DungeonManager, and fills its own level grid with
 * buttons and stars. A level button is active when it is the first one or when the level before it
 * has at least one saved star. PopulateGrid runs again every frame from Update, and each run
 * stores the world's star total in PlayerPrefs and writes it on the card.
 */
using UnityEngine;

public class WorldCard : MonoBehaviour
{
    public GameObject buttonUnlocked;
    public GameObject buttonLocked;
    public UIDraggablePanel draggablePanel;
    public UIGrid levelGrid;
    public UILabel worldName;
    public UISprite lockedSprite;
    public DungeonManager dungeonMgr;
    public GameObject dungeon;

    public int worldCount;
    public int dungeonCount;
    public int totalStars;
    public int worldIndex;

    private void Start()
    {
        draggablePanel = gameObject.transform.parent.parent.GetComponent<UIDraggablePanel>();
        dungeon = GameObject.Find("Dungeon");
        dungeonMgr = dungeon.GetComponent<DungeonManager>();
        worldCount = dungeon.GetComponent<DungeonManager>().worldsTextAsset.Length;
        // The second character of the object name must be one digit: a name whose second character
        // is '3' gives worldIndex 2, and a non-digit makes int.Parse throw a FormatException.
        worldIndex = int.Parse(name.Substring(1, 1)) - 1;
        levelGrid = transform.FindChild("Card").FindChild("Grid_level").GetComponent<UIGrid>();

        UpdateWorldInfo();
        PopulateGrid();
    }

    /// <summary>
    /// The grid is refilled every frame, so star changes in the save show up on the next frame.
    /// </summary>
    private void Update()
    {
        PopulateGrid();
    }

    private void OnEnable()
    {

    }

    public int GetTotalWorldStars()
    {
        totalStars = 0;

        // Adds the saved stars of levels 0 to MAX_LEVELS-1 of this world.
        for (int i = 0; i < Constants.MAX_LEVELS; i++)
        {
            totalStars = totalStars + dungeon.GetComponent<DungeonManager>().GetLevelSave(i, worldIndex);
        }
        return totalStars;
    }

    public void PopulateGrid()
    {
        for (int i = 0; i < Constants.MAX_LEVELS; i++)
        {
            //levelindex 0
            if(i == 0)
            {
                // Buttons are found by name, built from the level number: for i = 0 the child is
                // "01.levelButton_01" and its label reads "01".
                levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).FindChild("Label").GetComponent<UILabel>().text = "0" + (i + 1);
                levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).GetComponent<LevelButton>().SetButtonActive();
                levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).GetComponent<LevelButton>().AddStars(dungeon.GetComponent<DungeonManager>().GetLevelSave(i, worldIndex));

            }
            //other levels
            if (i > 0)
            {
                //if last level stars is different from 0 
                if (dungeon.GetComponent<DungeonManager>().GetLevelSave(i - 1, worldIndex) > 0)
                {
                    levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).FindChild("Label").GetComponent<UILabel>().text = "0" + (i + 1);
                    levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).GetComponent<LevelButton>().SetButtonActive();
                    levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).GetComponent<LevelButton>().AddStars(dungeon.GetComponent<DungeonManager>().GetLevelSave(i, worldIndex));
                }

                else
                {
                    levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).GetComponent<LevelButton>().SetButtonInactive();
                }
            }
        }

        PlayerPrefs.SetInt("world" + worldIndex + "_stars", GetTotalWorldStars());
        PlayerPrefs.Save();
        // The custom format pads the total to two digits and adds the literal text "/24", so a
        // total of 5 is shown as "05/24".
        transform.FindChild("Card").FindChild("label_level_stars").GetComponent<UILabel>().text = GetTotalWorldStars().ToString("00/24");
    }

    private void UpdateWorldInfo()
    {
        worldName = transform.FindChild("Card").FindChild("label_world_name").GetComponent<UILabel>();
        worldName.text = dungeon.GetComponent<DungeonManager>().GetWorldName(worldIndex);
    }
}
