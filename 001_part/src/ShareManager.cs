using UnityEngine;
using System.IO;

public class ShareManager : MonoBehaviour {

	#region "Attributes"
	public static ShareManager instance;
	#endregion

	#region "Monobehaviour native functions"
	void Start () {
		DontDestroyOnLoad(this);
		instance = this;
		Destroy(gameObject.GetComponent<Diffusion>());
	}
	#endregion
	
	#region "Main methods"
	public void ListFiles() {
		Debug.Log ("ListFiles - start");
		var dir = new DirectoryInfo(Application.streamingAssetsPath);
		var files = dir.GetFiles("*.*");
		foreach (var file in files)
		{
			Debug.Log(string.Format("size: {0} , file: {1}",file.Length,file.FullName));
		}
		
		Debug.Log ("ListFiles - end");
	}
	
	public void ShowShare() {
		var url = Constants.URL_IOS;
		var filePath =  "file://" + Application.streamingAssetsPath + "/dd_img.jpeg";

		#if UNITY_ANDROID
		Share(Localization.instance.Get("STR_SHARE_MESSAGE"), url, filePath);
		#endif
		
		#if UNITY_IOS
		Share(Localization.instance.Get("STR_SHARE_MESSAGE"), url, filePath);
		#endif
	}

	public void Share(string message, string url = null, string filePath = null) {
	}
	#endregion
}
