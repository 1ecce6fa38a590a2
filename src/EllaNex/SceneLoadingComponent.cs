/*
 * Loads the scene named in sceneLoading through CUtils.LoadScene whenever LoadScene is called.
 */
using UnityEngine;

  namespace EllaNex{
public class SceneLoadingComponent : MonoBehaviour {
	public string sceneLoading;
	// Use this for initialization
	void Start () {
		
	}
	public void LoadScene(){
		CUtils.LoadScene (sceneLoading,true);
	}
}
}
