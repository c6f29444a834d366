/*
 * Each frame, shows remaining and maximum life, plus a minutes:seconds countdown while life is
 * below maximum. For example 3/5 and (4:07) for 247 s, or --:-- when life is full.
 */
using UnityEngine;
using UnityEngine.UI;

///<summary>
///残りライフ表示
///</summary>
public class ShowLife : MonoBehaviour
{
	public Text TextLife;
	public Text TextLifeTime;
	
	///<summary>初期化</summary>
	private void Start()
	{
	}
	
	///<summary>更新</summary>
	private void Update()
	{
		// ライフ
		TextLife.text = string.Format("{0}/{1}", Singleton<LifeManager>.Instance.Life, Singleton<LifeManager>.Instance.LifeMax);
		
		if (Singleton<LifeManager>.Instance.Life < Singleton<LifeManager>.Instance.LifeMax)
		{
			TextLifeTime.text = string.Format("({0}:{1:00})", Singleton<LifeManager>.Instance.LifeRestSec / 60, Singleton<LifeManager>.Instance.LifeRestSec % 60);
		}
		else
		{
			TextLifeTime.text = "--:--";
		}
	}
}
