/*
 * Fits a pillar's child meshes to the pillar's vertical scale once, at start. The caps undo the
 * parent's Y scale so they keep their size, and the center takes the height they give up. Each
 * part's UVs are rewritten according to its name, and every child renderer gets the Sort value as
 * its sorting order.
 */
using UnityEngine;

public class Pillar : MonoBehaviour
{

	public int Sort;
		
	public enum Type
	{
		Top,
		Center,
		Bottom,
	}

	public Type PillarType;


	// Use this for initialization
	void Start () 
	{
		UpdateMesh();
	}
	
	// Update is called once per frame
	void Update() 
	{
	
	}
	
	
	public void OnValidate()
	{
	}


	private void UpdateMesh()
	{
		float move = 0.0f;

		for(int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			// Each child needs a grandchild named mesh. MeshFilter.mesh gives that renderer its
			// own mesh copy, so these UV edits leave the shared mesh asset alone.
			MeshFilter meshfilter = child.FindChild("mesh").GetComponent<MeshFilter>();
			Mesh mesh = meshfilter.mesh;
			float scale = 1.0f / child.parent.localScale.y;
			
			Vector3 scl = child.localScale;
			
			
			//パーツ毎のUVとスケール
			switch (child.name)
			{

			// Example: a pillar Y scale of 4 and a top scale of 0.5 give a height of 0.125 and a
			// move of 0.375. The top child must come before center in child order, or center sees
			// a move of 0.
			case "top":
					
				float height = (scl.y * scale);
				move = scl.y - height;
				scl.y = height;
				
				mesh.uv = new Vector2[]{
					
					new Vector2(0,0.95238096f),
					new Vector2(1f,1),
					new Vector2(1f,0.95238096f),
					new Vector2(0,1f)
					
				};
					break; 

			case "center":

				scl.y += move * 2;
				
				float scaleRatio = scl.y / 0.5125f;
				scaleRatio *= transform.localScale.y;
				mesh.uv = new Vector2[]{
					
					new Vector2(0f,0f),
					new Vector2(1.0f,scaleRatio),
					new Vector2(1.0f,0f),
					new Vector2(0f,scaleRatio)
					
				};
				
				// Move turns negative when the pillar's Y scale is below 1, which can push the
				// center's height below zero.
				if( scl.y < 0 )
				{
					child.gameObject.SetActive( false );
				}
				break;
			case "bottom":

					mesh.uv = new Vector2[]{
					
						new Vector2(0,0f),
						new Vector2(1,0.04761905f),
						new Vector2(1,0f),
						new Vector2(0,0.04761905f)
					
					};
					scl.y *= scale;

					break;
				case "main":


					mesh.uv = new Vector2[]{
						
						new Vector2(0f,0f),
						new Vector2(1f,transform.localScale.y),
						new Vector2(1f,0f),
						new Vector2(0,transform.localScale.y)
					};
					break;
			
			}
			
			
			 
			child.localScale = scl;
			
			//レイヤー調整
			MeshRenderer meshRenderer = meshfilter.GetComponent<MeshRenderer>();

			if(meshRenderer)
			{ 
      			meshRenderer.sortingOrder = Sort;
			}

				
		}
	}
}
