/*
 * Review prompt panel. OnOpen shows it with the given text and sets the shared UI flag, and the
 * back key or OnClose hides it again. OnOpenReview marks the review as done in the save data and
 * closes the panel before opening the review page for Define.APP_ID.
 */
using UnityEngine;
using UnityEngine.UI;

///<summary>
///レビュー
///</summary>
public class Review : MonoBehaviour
{
	public GameObject UI;
	public Text Comment;
	
	///<summary>初期化</summary>
	private void Start()
	{
	}
	
	///<summary>更新</summary>
	private void Update()
	{
		// 戻るキー
		if (UIHelper.OnBackKey() && UI.activeSelf)
		{
			OnClose();
		}
	}
	
	///<summary>開く</summary>
	public void OnOpen(string text)
	{
		UI.SetActive(true);
		Comment.text = text;
		UIHelper.IsShowUI = true;
	}
	
	///<summary>閉じる</summary>
	public void OnClose()
	{
		UI.SetActive(false);
		UIHelper.IsShowUI = false;
	}
	
	///<summary>レビューを書く</summary>
	public void OnOpenReview()
	{
		// レビュー済み
		Singleton<SaveManager>.Instance.Config.IsReview = true;
		Singleton<SaveManager>.Instance.Save();
		
		// 閉じる
		OnClose();
		
		Plugins.ShowReviewPage(Define.APP_ID);
	}
	
	public bool Active
	{
		get { return UI.activeSelf; }
	}
}
