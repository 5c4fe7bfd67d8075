using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sits on each level button of the selection scene; the button is named after its level's scene.
/// </summary>
public class GetName : MonoBehaviour {

	public static string _currentObj;

	// Button tap: Loading opens the stored level.
	void OnClick () {
		_currentObj = gameObject.name;
		SceneManager.LoadSceneAsync ("1_loading");
	}
}
