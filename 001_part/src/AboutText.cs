/*
 * On first enable only, formats the localized about text into this object's UILabel.
 */
using UnityEngine;

public class AboutText : MonoBehaviour {

	bool m_initialized;

	private void OnEnable() {
		if ( m_initialized )
			return;

		m_initialized = true;
		UILabel label = GetComponent<UILabel>();
		label.text = string.Format(Localization.instance.Get("STR_ABOUT_TEXT"), "1.6.1", "(MP)");
	}
}
