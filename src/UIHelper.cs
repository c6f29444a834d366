/*
 * Static UI helpers: a shared UI-shown flag and an Escape-release check.
 */
using UnityEngine;

public class UIHelper : Object {
	
	public static bool IsShowUI { get; set; }
	
	public static bool OnBackKey()
	{
		if (Input.GetKeyUp(KeyCode.Escape)) {	//Backキーが押されていたら
			return true;
		}
		
		return false;
	}
}
