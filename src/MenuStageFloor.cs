/*
 * Shows one floor of the stage list: its label, a text color by clear state, a lock, and a
 * thumbnail loaded on request. Index ties the floor to its stage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

///<summary>
///ステージ選択の1階分
///</summary>
public class MenuStageFloor : MonoBehaviour
{
	public SceneMenu Menu;
	public int Index;
	
	public Text Text;
	public Button Button;
	public GameObject Lock;
	public Image Thumbnail;
	
	///<summary>クリア済みの階の文字色</summary>
	private static readonly Color COLOR_CLEAR = new Color(1f, 0.8f, 0f);
	///<summary>未クリアの階の文字色</summary>
	private static readonly Color COLOR_NOT_CLEAR = Color.white;
	
	///<summary>サムネイルを読み込んだか</summary>
	public bool IsLoadThumbnail { get; private set; }
	
	///<summary>テキスト</summary>
	public void SetText(string text)
	{
		Text.text = text;
	}
	
	///<summary>文字色(クリア済みかどうか)</summary>
	public void SetTextColor(SaveManager.StageData data)
	{
		// Index is zero-based, so with ClearLevel 3 the floors 0, 1 and 2 get the clear color.
		Text.color = Index < data.ClearLevel ? COLOR_CLEAR : COLOR_NOT_CLEAR;
	}
	
	///<summary>ボタン有効</summary>
	public void SetButtonEnable(bool enable)
	{
		Button.interactable = enable;
	}
	
	///<summary>鍵(解除されていない階に鍵を表示)</summary>
	public void SetUnlock(bool unlock)
	{
		Lock.SetActive(!unlock);
	}
	
	///<summary>タッチしたとき</summary>
	public void SetButtonAction(UnityAction action)
	{
		// Adds rather than replaces, so each call stacks another listener.
		Button.onClick.AddListener(action);
	}
	
	///<summary>ダミー(空白)</summary>
	public void SetDummy()
	{
		// Leaves a blank slot with every visible part hidden.
		Text.text = string.Empty;
		Button.gameObject.SetActive(false);
		Lock.SetActive(false);
		Thumbnail.gameObject.SetActive(false);
	}
	
	///<summary>サムネイル読み込み</summary>
	public void SetThumbnail()
	{
		// Resource names are one-based, so Index 0 loads Thumbnail/1; the flag is set even if
		// nothing was found.
		Thumbnail.sprite = Resources.Load<Sprite>(string.Format("Thumbnail/{0}", Index + 1));
		IsLoadThumbnail = true;
	}
}
