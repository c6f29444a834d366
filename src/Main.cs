using UnityEngine;


public class Main : MonoBehaviour {



	// Use this for initialization
	void Awake () 
	{
		// Runs in Awake so the penalty callback is queued before LifeManager.Start invokes it.
		Singleton<LifeManager>.Instance.SetCheckPenalty ();
	}
	
	// Use this for initialization
	void Start () 
	{

	}
	
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
