/*
 * Stores a method name and a label for an inspector button; only fields can carry the attribute.
 */
using UnityEngine;

///<summary>
///インスペクターにメソッドを呼ぶボタンを出す(描画はUnityエディタのもの)
///</summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class ButtonAttribute : PropertyAttribute
{
	public readonly string Method;
	public readonly string Label;
	
	public ButtonAttribute(string method, string label)
	{
		Method = method;
		Label = label;
	}
}
