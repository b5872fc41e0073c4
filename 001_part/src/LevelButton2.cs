/*
 * Drives one level-select button whose highlight follows the level selection held by the WorldGrid
 * at "01PanelWorlds/UIGrid". Each frame it compares its own zero-based index with that grid's
 * selectedLevelIndex: when they match it keeps re-selecting itself and runs a colour tween on its
 * background, otherwise it turns the background gray. SetButtonActive and SetButtonInactive switch
 * the label, lock icon and stars and set m_active, which gates both the highlight and Click. On an
 * active button the first click selects the level and a later click loads it.
 */
using UnityEngine;

public class LevelButton2 : MonoBehaviour {
	GameObject target;
	
	private string levelName;
	private string worldName;
	private int levelNumber;
	private int worldNumber;
	/// <summary>
	/// Only SetButtonActive sets this true, and SetButtonInactive sets it false; while false the
	/// button never highlights and Click does nothing.
	/// </summary>
	private bool m_active;
	public GameObject worldGrid;
	public GameObject label;
	public GameObject starsGrid;
	public GameObject starsGridBlack;
	public GameObject icon_lock;	
	public GameObject border;
	
	public GameObject background;
	
	/// <summary>
	/// One-based, while the grid's selection is zero-based: the button with levelIndex 3 matches
	/// selectedLevelIndex 2.
	/// </summary>
	public int levelIndex;
	/// <summary>
	/// Recomputed by Update every frame; Click uses it to choose between selecting the level and
	/// loading it.
	/// </summary>
	private bool selected;
	
	private Flurry analytics; // analytics
	
	private TweenColor tweenColor;
	
	// Use this for initialization
	void Start () {
		if (GameObject.Find ("Analytics") != null)
		{
			analytics = GameObject.Find ("Analytics").GetComponent<Flurry>();
		}
		// Click broadcasts "ShowStore" to this camera object after loading a level.
		target = GameObject.FindGameObjectWithTag("MainCamera");
		setLevelNumber();
		setWorldNumber();
		
		// Same match as in Update, run once at start so the grid's current selection is reasserted
		// before the first frame.
		if(levelIndex - 1 ==GameObject.Find("01PanelWorlds").transform.FindChild("UIGrid").GetComponent<WorldGrid>().selectedLevelIndex
			&& m_active){
			selected = true;
			GameObject.Find("01PanelWorlds").transform.FindChild("UIGrid").GetComponent<WorldGrid>().SelectLevel(levelIndex - 1);
		}
	}
	
	void Update(){
		
		// Fetched lazily from the background; both branches below use it, so the background must
		// carry a TweenColor.
		if(tweenColor == null){
			tweenColor = background.gameObject.GetComponent<TweenColor>();
		}

		
		// The grid is looked up by name every frame, and while this button matches, SelectLevel is
		// called again on each frame.
		if(levelIndex - 1 == GameObject.Find("01PanelWorlds").transform.FindChild("UIGrid").GetComponent<WorldGrid>().selectedLevelIndex
			&& m_active){
			selected = true;
			GameObject.Find("01PanelWorlds").transform.FindChild("UIGrid").GetComponent<WorldGrid>().SelectLevel(levelIndex - 1);
			
			tweenColor.enabled = true;
		}
		else{
			// The tween is disabled here as well, so it does not overwrite this fixed gray.
			background.GetComponent<UISprite>().color = new Color(0.56f, 0.56f, 0.56f, 1f);
			selected = false;
			tweenColor.enabled = false;
		}
	}
	
	void setLevelNumber(){
	}
	
	void setWorldNumber(){
		worldNumber = worldGrid.gameObject.GetComponent<WorldGrid>().selectedWorldIndex;
	}
	
	public void Click(){

		if(m_active){
			// Stores the zero-based index on every click of an active button, before either
			// selecting or loading.
			PlayerPrefs.SetInt("lastLevelIndex", levelIndex-1);
			PlayerPrefs.Save();
			
			// selected is not changed in this method, so a click that selects cannot also load;
			// the next Update sets selected, and a second click then loads.
			if(!selected){
				GameObject.Find("01PanelWorlds").transform.FindChild("UIGrid").GetComponent<WorldGrid>().SelectLevel(levelIndex - 1);
				
				background.gameObject.GetComponent<TweenColor>().enabled = true;
			}
			
			
			if(selected){			
				worldGrid.GetComponent<WorldGrid>().LoadLevel();
				
				// Runs only on that later click: loads through the WorldGrid, clears
				// Profile.levelHasStarted and broadcasts ShowStore.
				Profile.levelHasStarted = false;
				target.BroadcastMessage("ShowStore");
			}
		}
	}
	
	public void SetButtonInactive(){
		NGUITools.SetActive(label, false);
		NGUITools.SetActive(icon_lock, true);
		NGUITools.SetActive(starsGrid, false);
		NGUITools.SetActive(starsGridBlack, false);
		GetComponent<UIButton>().isEnabled = false;
		m_active = false;
	}
	
	public void SetButtonActive(){
		NGUITools.SetActive(label, true);
		NGUITools.SetActive(icon_lock, false);
		NGUITools.SetActive(starsGrid, true);
		NGUITools.SetActive(starsGridBlack, true);
		GetComponent<UIButton>().isEnabled = true;
		m_active = true;
	}
	
	/// <summary>
	/// Shows the first n of the three star sprites by alpha; a count outside 0–3 leaves every star
	/// as it was.
	/// </summary>
	public void AddStars(int numberOfStars){
		if(numberOfStars == 0){
			starsGrid.transform.FindChild("01Star").GetComponent<UISprite>().alpha = 0f;
			starsGrid.transform.FindChild("02Star").GetComponent<UISprite>().alpha = 0f;
			starsGrid.transform.FindChild("03Star").GetComponent<UISprite>().alpha = 0f;
		}
		if(numberOfStars == 1){
			starsGrid.transform.FindChild("01Star").GetComponent<UISprite>().alpha = 100f;
			starsGrid.transform.FindChild("02Star").GetComponent<UISprite>().alpha = 0f;
			starsGrid.transform.FindChild("03Star").GetComponent<UISprite>().alpha = 0f;
		}
		if(numberOfStars == 2){
			starsGrid.transform.FindChild("01Star").GetComponent<UISprite>().alpha = 100f;
			starsGrid.transform.FindChild("02Star").GetComponent<UISprite>().alpha = 100f;
			starsGrid.transform.FindChild("03Star").GetComponent<UISprite>().alpha = 0f;
		}
		if(numberOfStars == 3){
			starsGrid.transform.FindChild("01Star").GetComponent<UISprite>().alpha = 100f;
			starsGrid.transform.FindChild("02Star").GetComponent<UISprite>().alpha = 100f;
			starsGrid.transform.FindChild("03Star").GetComponent<UISprite>().alpha = 100f;
		}
	}
}
