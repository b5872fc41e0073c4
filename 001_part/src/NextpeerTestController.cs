/*
 * Test component that initializes Nextpeer with the iOS game key, logs the five dashboard
 * lifecycle events while the object is enabled, opens the dashboard on request, and tints a sprite
 * with colors chosen from a serialized array.
 */
using UnityEngine;

public class NextpeerTestController : MonoBehaviour {
    [SerializeField] private UISprite sprite;
    [SerializeField] private Color[] colors;

	// Use this for initialization
	void Start () {
        // Unity runs OnEnable before Start, so the dashboard handlers are already subscribed when
        // Init runs.
        Nextpeer.Init(Constants.NEXTPEER_GAMEKEY_IOS);
	}

    private void OnEnable()
    {
        Nextpeer.DashboardDidAppear += OnDashboardDidAppear;
        Nextpeer.DashboardDidDisappear += OnDashboardDidDisappear;
        Nextpeer.DashboardDidReturnToGame += OnDashboardDidReturnToGame;
        Nextpeer.DashboardWillAppear += OnDashboardWillAppear;
        Nextpeer.DashboardWillDisappear += OnDashboardWillDisappear;
    }

    private void OnDisable()
    {
        // Mirrors OnEnable so repeated enable and disable cycles never stack duplicate handlers.
        Nextpeer.DashboardDidAppear -= OnDashboardDidAppear;
        Nextpeer.DashboardDidDisappear -= OnDashboardDidDisappear;
        Nextpeer.DashboardDidReturnToGame -= OnDashboardDidReturnToGame;
        Nextpeer.DashboardWillAppear -= OnDashboardWillAppear;
        Nextpeer.DashboardWillDisappear -= OnDashboardWillDisappear;
    }

    private static void OnDashboardDidAppear() { print("DidAppear"); }
    private static void OnDashboardDidDisappear() { print("DidDisappear"); }
    private static void OnDashboardDidReturnToGame() { print("DidReturnToGame"); }
    private static void OnDashboardWillAppear() { print("WillAppear"); }
    private static void OnDashboardWillDisappear() { print("WillDisappear"); }

    public void Dashboard()
    {
        Nextpeer.LaunchDashboard();
    }

    public void TestButton(string name)
    {
        // The string is parsed as an index, so "2" picks colors[2]; non-numeric text throws
        // FormatException and an out-of-range number throws IndexOutOfRangeException.
        sprite.color = colors[int.Parse(name)];
    }

    public void TestButton1()
    {
        sprite.color = colors[0];
    }

    public void TestButton2()
    {
        sprite.color = colors[1];
    }

    public void TestButton3()
    {
        sprite.color = colors[2];
    }

    public void TestButton4()
    {
        // Requires at least four entries in colors.
        sprite.color = colors[3];
    }
}
