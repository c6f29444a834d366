using UnityEngine;

///<summary>
///ショップ
///</summary>
public class MenuShop : MonoBehaviour
{
	public GameObject UI;
	
	///<summary>ショップを表示しているか</summary>
	public bool Active
	{
		get { return UI.activeSelf; }
	}
}
