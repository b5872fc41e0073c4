using UnityEngine;
using System.Collections;

/// <summary>
/// The message shown over the game: ShowText shows it for a while, StopText hides it at once.
/// </summary>
public class TextOverlay : MonoBehaviour
{
	public UILabel label;
	int shown;

	public IEnumerator ShowText(string text, float duration)
	{
		int mine = ++shown;
		label.text = text;
		label.gameObject.SetActive(true);
		yield return new WaitForSeconds(duration);
		if (mine == shown) {
			StopText();
		}
	}

	public void StopText()
	{
		shown++;
		label.text = string.Empty;
		label.gameObject.SetActive(false);
	}
}
