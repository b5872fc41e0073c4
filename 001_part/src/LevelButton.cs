/*
 * Sets up one button on a level-select screen and starts a dungeon when an unlocked button is
 * clicked. Start finds the main camera as the message target and reads the level and world numbers
 * from single characters of object names. SetButtonActive and SetButtonInactive switch the lock
 * visuals and the m_active flag that OnClick checks, and AddStars shows a star rating from 0 to 3.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {
	
	private GameObject target;
	private string levelName;
	private string worldName;
	
	private int levelNumber;
	private int worldNumber;

	public GameObject label;
	public GameObject starsGrid;
	public GameObject starsGridBlack;
	public GameObject background_unlocked;
	public GameObject icon_lock;
	/// <summary>
	/// Starts false, so clicks do nothing until SetButtonActive is called.
	/// </summary>
	private bool m_active = false;

	void Start () {
	
		target = GameObject.FindGameObjectWithTag("MainCamera");
		
		transform.GetComponent<UIButtonMessage>().target = target;
		transform.GetComponent<UIButton>().isEnabled = true;

		setLevelNumber ();
		setWorldNumber ();
}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void setLevelNumber(){
		// Takes the second character of this object's name as a one-digit number, so only levels 0
		// to 9 can be read, and a non-digit makes int.Parse throw.
		levelName = (string.Empty + name.Substring(1, 1));
		levelNumber = int.Parse(levelName);
	}

	private void setWorldNumber(){
		// The world digit comes from the second character of the great-grandparent's name, so the
		// button must sit three levels below a world object.
		worldName = (string.Empty + transform.parent.parent.parent.name.Substring(1,1));
		worldNumber = int.Parse(worldName);
	}
			
	void OnClick () {
		if(m_active){
			GameObject dungeonParent = GameObject.Find("Dungeon");	
			// The digits are 1-based and are passed as 0-based indices. For example, world digit 2
			// and level digit 3 give world index 1 and level index 2.
			dungeonParent.GetComponent<DungeonManager>().setIndexOfDungeon(levelNumber-1);
			dungeonParent.GetComponent<DungeonManager>().setIndexOfWorld(worldNumber-1);
			dungeonParent.GetComponent<csRuntimeGenerator>().GenerateRuntimeDungeon();
			target.SendMessage("DungeonSetEnemiesPrefabs");
			dungeonParent.GetComponent<DungeonManager>().SetChests();
			
			EasyAnalytics.Instance.sendEventWith(Constants.ANALYTICS_CAT_LEVEL, 
				Constants.ANALYTICS_ACT_LEVEL_CHOSEN, "world " + (worldNumber-1) + " level " + (levelNumber-1), 1, true);
			
			// Stores the same 0-based text sent to analytics, for example "world 1 level 2".
			PlayerPrefs.SetString("lastloadedlevel", ("world " + (worldNumber-1) + " level " + (levelNumber-1)));
		}
	}

	public void SetButtonInactive()
	{
		NGUITools.SetActive(label, false);
		NGUITools.SetActive(background_unlocked, false);
		NGUITools.SetActive(starsGrid, false);
		NGUITools.SetActive(starsGridBlack, false);
		NGUITools.SetActive(icon_lock, true);
		// An empty function name and m_active set to false together leave a locked button with no
		// click effect.
		transform.GetComponent<UIButtonMessage> ().functionName = string.Empty;
		m_active = false;
		}

	public void SetButtonActive()
	{
		NGUITools.SetActive(label, true);
		NGUITools.SetActive(background_unlocked, true);
		NGUITools.SetActive(starsGrid, true);
		NGUITools.SetActive(starsGridBlack, true);
		NGUITools.SetActive(icon_lock, false);
		transform.GetComponent<UIButtonMessage> ().functionName = "ShowStore";
		m_active = true;
	}

		/// <summary>
		/// Only values 0 to 3 change anything; any other count leaves the stars as they were. Only
		/// starsGrid is changed; starsGridBlack is left untouched.
		/// </summary>
		public void AddStars(int numberOfStars)
	{
		// ZERO STARS EARNED
		
		if (numberOfStars == 0)
		{
			
			starsGrid.transform.FindChild("01Star").GetComponent<UISprite>().alpha = 0;
			starsGrid.transform.FindChild("02Star").GetComponent<UISprite>().alpha = 0;
			starsGrid.transform.FindChild("03Star").GetComponent<UISprite>().alpha = 0;
		}
		
		// ONE STAR EARNED
				
		if (numberOfStars == 1)
		{
			starsGrid.transform.FindChild("01Star").GetComponent<UISprite>().alpha = 100;
			starsGrid.transform.FindChild("02Star").GetComponent<UISprite>().alpha = 0;
			starsGrid.transform.FindChild("03Star").GetComponent<UISprite>().alpha = 0;
		}
		
		// TWO STARS EARNED
		
		if (numberOfStars == 2)
		{
			starsGrid.transform.FindChild("01Star").GetComponent<UISprite>().alpha = 100;
			starsGrid.transform.FindChild("02Star").GetComponent<UISprite>().alpha = 100;
			starsGrid.transform.FindChild("03Star").GetComponent<UISprite>().alpha = 0;
		}
		
		// THREE STARS EARNED
		
		if (numberOfStars == 3)
		{
			starsGrid.transform.FindChild("01Star").GetComponent<UISprite>().alpha = 100;
			starsGrid.transform.FindChild("02Star").GetComponent<UISprite>().alpha = 100;
			starsGrid.transform.FindChild("03Star").GetComponent<UISprite>().alpha = 100;			
		}
	}
}
