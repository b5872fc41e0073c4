/*
 * Drives the store screen by switching between an item panel and a skill panel. Each Show method
 * records the current panel, toggles the two panel objects, highlights one category button and
 * moves the side fades, and the item variants also scroll the "01PanelItems" list to a section
 * through StoreScroll. The saved "paused" flag decides whether the back button is shown, and
 * NextButton uses the same flag and the current panel to step from items to skills or to send
 * "ResumeGame" to the "_Main Camera" object. Constants flags for the build remove the gems button,
 * the free gold button or selected offers before the screen is used.
 */
using UnityEngine;

public class Store : MonoBehaviour
{
    /// <summary>
    /// Which panel is showing; NextButton branches on it, so every Show method sets it before doing
    /// anything else.
    /// </summary>
    private enum shopState
    {
        ItemShop,
        SkillShop
    };

    // variables
    public GameObject itemStore;
    public GameObject skillStore;
    private TutorialController tutorialCtrl;
    private StoreSkill storeSkill;
    /// <summary>
    /// Found by name in Start and used only by NextButton, which sends it the ResumeGame message.
    /// </summary>
    private GameObject globalsTarget;
    public Transform buttonsGrid;
    public GameObject ButtonShop; //<---- Shop category buttons.
    public GameObject ButtonSkills;
    public GameObject ButtonPotions;
    public GameObject ButtonElements;
    public GameObject ButtonArmor;
    public GameObject ButtonWeapons;
    public GameObject ButtonPermanentEquipment;
    public GameObject ButtonCurrency;
    public GameObject ButtonGems;
    public GameObject freeGoldButton;
    public GameObject backButton;
    public GameObject fadeRight;
    public GameObject fadeLeft;
    public GameObject freeGems;
    public GameObject[] inGameHUD;

    private shopState currentState;
    /// <summary>
    /// Slots 0 to 6 always hold the same category buttons and slot 7 holds ButtonGems unless
    /// OI_VERSION is set, in which case it stays null; ButtonShop and freeGoldButton are never in
    /// it, and every loop over it skips null slots.
    /// </summary>
    private GameObject[] StoreButtons = new GameObject[8]; //<--- button array for check-up

    public GameObject[] notInLordario;
    public UIGrid itemsGrid;
    
    private void Awake()
    {
        // The gems button is hidden before the grid is laid out, and Reposition closes the gap it
        // would leave among the remaining category buttons.
        if(Constants.OI_VERSION)
        {
            ButtonGems.SetActive(false);
            buttonsGrid.GetComponent<UIGrid>().Reposition();
        }
    }

    // initialization
    void Start()
    {
        // GetButtonsArray has to fill StoreButtons first, because CheckButtonScale scales the
        // buttons through that array.
        GetButtonsArray();
        CheckButtonScale();

        globalsTarget = GameObject.Find("_Main Camera");
        // get objects and components
        storeSkill = skillStore.GetComponent<StoreSkill>();
        tutorialCtrl = GameObject.Find("Tutorial").GetComponent<TutorialController>();
        // In the GOLD and GEMS purchase builds the free gold button is found by its object name
        // and destroyed; if no object has that name, nothing happens.
        if(Constants.IAP_VERSION == Constants.IAP_VERSIONS.GOLD || Constants.IAP_VERSION == Constants.IAP_VERSIONS.GEMS)
        {
            if(GameObject.Find("ButtonFreeGold") != null)
            {
                DestroyImmediate(GameObject.Find("ButtonFreeGold"));
            }
        }
        freeGems.SetActive(false);

        // Offers listed in notInLordario are destroyed for the LORDARIO edition, and the item grid
        // is repositioned so the remaining items close up.
        if(Constants.IAP_VERSION == Constants.IAP_VERSIONS.LORDARIO)
        {
            foreach(GameObject offer in notInLordario)
            {
                DestroyImmediate(offer);
            }
            itemsGrid.Reposition();
        }

        // Each time the store starts it clears the paused flag and shows the back button; the Show
        // methods later hide the button again while "paused" is 1.
        PlayerPrefs.SetInt("paused", 0);
        backButton.SetActive(true);

        // On a first game (no FIRST_GAME_KEY saved yet) the store opens straight on the skill
        // panel.
        if (PlayerPrefs.GetInt(Constants.FIRST_GAME_KEY, 0) == 0)
        {
            ShowSkillStore();
        }
    }

    /// <summary>
    /// Compacts the category bar on narrow screens: when the camera aspect is at most
    /// ASPECT_RATIO_3_4, the grid cell width drops to 61, the bar moves to y -13 and each listed
    /// button is scaled to 0.6. Wider screens keep the layout from the scene.
    /// </summary>
    public void CheckButtonScale()
    {
        UnityEngine.Vector4 clipRange = GameObject.Find("01PanelItems").GetComponent<UIPanel>().clipRange;
        clipRange.Set(GameObject.Find("01PanelItems").GetComponent<UIPanel>().clipRange.x, 0, GameObject.Find("01PanelItems").GetComponent<UIPanel>().clipRange.z, GameObject.Find("01PanelItems").GetComponent<UIPanel>().clipRange.w);
        
        float aspect = GameObject.Find("_Main Camera").GetComponent<Camera>().aspect;

        float buttonScale = 0.6F;

        if(aspect <= Constants.ASPECT_RATIO_3_4)
        {               
            buttonsGrid.GetComponent<UIGrid>().cellWidth = 61F;
            buttonsGrid.GetComponent<UIGrid>().Reposition();

            buttonsGrid.localPosition = new Vector2(buttonsGrid.localPosition.x, -13F);

            for (int i = 0; i < StoreButtons.Length; i++)
            {
                if (StoreButtons[i] != null)
                {
                    StoreButtons[i].transform.localScale = new Vector3(buttonScale, buttonScale, 1);
                }
            }
        }
       
    }

    /// <summary>
    /// Shows the skill panel, highlights the skills button and refreshes the skill detail panel;
    /// the fades get their skill-panel offset.
    /// </summary>
    public void ShowSkillStore()
    {
        currentState = shopState.SkillShop;
        itemStore.SetActive(false);
        skillStore.SetActive(true);
        SetButtonActive(ButtonSkills);
        storeSkill.ShowDetailSkillPanel();
        ActivateFade(false);
        // While "paused" is 1 the back button is hidden, so in that state the store is left
        // through NextButton.
        if (PlayerPrefs.GetInt("paused") == 1)
        {
            Debug.Log("paused");
            backButton.SetActive(false);
        }
        else
        { 
            backButton.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the item panel with the potions button highlighted and then shows tutorial step 9 if a
    /// TutorialController was found.
    /// </summary>
    public void ShowItemStore(bool fromGame)
    {
        ActivateFade(true);
        currentState = shopState.ItemShop;
        itemStore.SetActive(true);
        skillStore.SetActive(false);
        SetButtonActive(ButtonPotions);
        // The list only snaps to its sequence position once TUTORIAL_KEY is past 8; before that
        // the scroll position is left as it is.
        if (PlayerPrefs.GetInt(Constants.TUTORIAL_KEY, 0) > 8)
        {
            GameObject.Find("01PanelItems").GetComponent<StoreScroll>().SnapToSequence(fromGame);
        }
        if (PlayerPrefs.GetInt("paused") == 1)
        {
            backButton.SetActive(false);
        }
        else
        { 
            backButton.SetActive(true);
        }
        if (tutorialCtrl != null)
        {
            tutorialCtrl.ShowTutorial(9);
        }
    }

    /// <summary>
    /// Each ShowItemStoreAndSnapTo method does the same panel switch as ShowItemStore and then
    /// highlights its own category button and scrolls the item list to the matching section; none
    /// of them show the tutorial or check TUTORIAL_KEY.
    /// </summary>
    public void ShowItemStoreAndSnapToElements()
    {
        ActivateFade(true);
        currentState = shopState.ItemShop;
        itemStore.SetActive(true);
        skillStore.SetActive(false);
        SetButtonActive(ButtonElements);
        GameObject.Find("01PanelItems").GetComponent<StoreScroll>().SnapToElements();
        if (PlayerPrefs.GetInt("paused") == 1)
        {
            Debug.Log("paused");
            backButton.SetActive(false);
        }
        else
        {
            backButton.SetActive(true);
        }
    }

    public void ShowItemStoreAndSnapToPermanent()
    {
        ActivateFade(true);
        currentState = shopState.ItemShop;
        itemStore.SetActive(true);
        skillStore.SetActive(false);
        SetButtonActive(ButtonPermanentEquipment);
        GameObject.Find("01PanelItems").GetComponent<StoreScroll>().SnapToPermanentItems();
        if (PlayerPrefs.GetInt("paused") == 1)
        {
            Debug.Log("paused");
            backButton.SetActive(false);
        }
        else
        {
            backButton.SetActive(true);
        }
    }

    public void ShowItemStoreAndSnapToWeapons()
    {
        ActivateFade(true);
        currentState = shopState.ItemShop;
        itemStore.SetActive(true);
        skillStore.SetActive(false);
        SetButtonActive(ButtonWeapons);
        GameObject.Find("01PanelItems").GetComponent<StoreScroll>().SnapToWeapons();
        if (PlayerPrefs.GetInt("paused") == 1)
        {
            Debug.Log("paused");
            backButton.SetActive(false);
        }
        else
        {
            backButton.SetActive(true);
        }
    }

    public void ShowItemStoreAndSnapToArmor()
    {
        ActivateFade(true);
        currentState = shopState.ItemShop;
        itemStore.SetActive(true);
        skillStore.SetActive(false);
        SetButtonActive(ButtonArmor);
        GameObject.Find("01PanelItems").GetComponent<StoreScroll>().SnapToArmor();
        if (PlayerPrefs.GetInt("paused") == 1)
        {
            Debug.Log("paused");
            backButton.SetActive(false);
        }
        else
        {
            backButton.SetActive(true);
        }
    }          
    public void ShowItemStoreAndSnapToPotions()
    {
        ActivateFade(true);
        currentState = shopState.ItemShop;
        itemStore.SetActive(true);
        skillStore.SetActive(false);
        SetButtonActive(ButtonPotions);
        GameObject.Find("01PanelItems").GetComponent<StoreScroll>().SnapToPotions();
        if (PlayerPrefs.GetInt("paused") == 1)
        {
            Debug.Log("paused");
            backButton.SetActive(false);
        }
        else
        { 
            backButton.SetActive(true);
        }
    }

    /// <summary>
    /// ButtonShop is not in StoreButtons, so unless a listed button shares its name, every listed
    /// category button is disabled here.
    /// </summary>
    public void ShowItemStoreAndSnapToGold()
    {
        ActivateFade(true);
        currentState = shopState.ItemShop;
        itemStore.SetActive(true);
        skillStore.SetActive(false);
        SetButtonActive(ButtonShop);
        GameObject.Find("01PanelItems").GetComponent<StoreScroll>().SnapToGold();
        if (PlayerPrefs.GetInt("paused") == 1)
        {
            Debug.Log("paused");
            backButton.SetActive(false);
        }
        else
        {
            backButton.SetActive(true);
        }
    }

    public void ShowItemStoreAndSnapToGem()
    {
        ActivateFade(true);
        currentState = shopState.ItemShop;
        itemStore.SetActive(true);
        skillStore.SetActive(false);
        // In an OI_VERSION build ButtonGems has been hidden and left out of StoreButtons, so this
        // call disables all listed buttons.
        SetButtonActive(ButtonGems);
        GameObject.Find("01PanelItems").GetComponent<StoreScroll>().SnapToGem();
        if (PlayerPrefs.GetInt("paused") == 1)
        {
            Debug.Log("paused");
            backButton.SetActive(false);
        }
        else
        {
            backButton.SetActive(true);
        }
    }

    /// <summary>
    /// Rebuilds StoreButtons, then enables the button whose object name equals the given button's
    /// name and disables the others. Matching is by name, not by reference, so two buttons with the
    /// same name would both be enabled.
    /// </summary>
    private void SetButtonActive(GameObject button)
    {
        GetButtonsArray();

        for (int i = 0; i < StoreButtons.Length; i++)
        {
            if (StoreButtons[i] != null)
            {
                if (StoreButtons[i].name != button.name)
                {
                    StoreButtons[i].GetComponent<UIButtonState>().SetEnable(false);
                }
                else
                {
                    StoreButtons[i].GetComponent<UIButtonState>().SetEnable(true);
                }
            }
        }
    }

    /// <summary>
    /// Moves the store forward. On the item panel with the game paused it resumes the game and
    /// clears the flag; without a pause it opens the skill panel. From the skill panel it always
    /// resumes the game, marks the level as started and clears the flag.
    /// </summary>
    private void NextButton()
    {
        switch (currentState)
        {
            case shopState.ItemShop:
                if (PlayerPrefs.GetInt("paused") == 1)
                {
                    globalsTarget.SendMessage("ResumeGame");
                    PlayerPrefs.SetInt("paused", 0);
                }
                else
                {
                    ShowSkillStore();
                }
                break;
            case shopState.SkillShop:
                globalsTarget.SendMessage("ResumeGame");
                Profile.levelHasStarted = true;
                PlayerPrefs.SetInt("paused", 0);
                break;
        }
    }

    /// <summary>
    /// Refills the button array from the inspector fields on every call; in OI_VERSION builds slot
    /// 7 is never written and keeps its previous value.
    /// </summary>
    private void GetButtonsArray()
    {
        StoreButtons[0] = ButtonPotions;
        StoreButtons[1] = ButtonElements;
        StoreButtons[2] = ButtonWeapons;
        StoreButtons[3] = ButtonArmor;
        StoreButtons[4] = ButtonPermanentEquipment;
        StoreButtons[5] = ButtonCurrency;
        StoreButtons[6] = ButtonSkills;
        if(!Constants.OI_VERSION)
        {
            StoreButtons[7] = ButtonGems;
        } 
    }

    /// <summary>
    /// The item panel uses a vertical relative anchor offset of 0 for both fades, and the skill
    /// panel uses 10, which moves them away from that position.
    /// </summary>
    private void ActivateFade(bool activated)
    {
        if(activated)
        {
            fadeRight.GetComponent<UIAnchor>().relativeOffset.y = 0;
            fadeLeft.GetComponent<UIAnchor>().relativeOffset.y = 0;
        }
        else
        {
            fadeRight.GetComponent<UIAnchor>().relativeOffset.y = 10;
            fadeLeft.GetComponent<UIAnchor>().relativeOffset.y = 10;
        }
    }

    private void NextpeerDashboard()
    {
        Nextpeer.LaunchDashboard();
    }
}
