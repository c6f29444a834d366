using UnityEngine;
using System;
using System.Collections.Generic;


public class SceneData : ScriptableObject
{
	/// <summary>
	/// One entry per scene, pairing an ID with its scene name.
	/// </summary>
	[Serializable]
	public class Data
	{
		/// <summary>
		/// シーンID
		/// </summary>
		public int	  Id;
		
		
		/// <summary>
		/// シーン名
		/// </summary>
		public string Name;
	}


	
	/// <summary>
	/// リスト
	/// </summary>
	public List<Data> List = new List<Data>();

}
