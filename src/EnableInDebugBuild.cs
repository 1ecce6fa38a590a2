/*
 * Keeps this object active only in debug builds or the editor.
 */
using UnityEngine;

public class EnableInDebugBuild : MonoBehaviour {

	void Awake () {
		gameObject.SetActive(Debug.isDebugBuild || Application.isEditor);
	}
}
