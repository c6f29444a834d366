/*
 * Sets its Text once at start to Define.VIEWE_STAGE_NAME formatted with GameManager's Level,
 * centred.
 */
using UnityEngine;
using UnityEngine.UI;

///<summary>
///ステージ名
///</summary>
public class StageName : MonoBehaviour
{
	private Text _Text;
	
	///<summary>初期化</summary>
	private void Start()
	{
		_Text = GetComponent<Text>();
		_Text.text = string.Format(Define.VIEWE_STAGE_NAME, Singleton<GameManager>.Instance.Level);
		_Text.alignment = TextAnchor.MiddleCenter;
	}
	
	///<summary>更新</summary>
	private void Update()
	{
		
	}
}
