/*
 * Shows one dim icon per treasure-tagged object in the scene and fades icons in as treasures are
 * collected. Start builds the icons in a row and stores their Images in _ImageList. GetTreasure
 * raises _GetNum, and each frame Update brightens the first _GetNum icons until they are fully
 * opaque white.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TreasureIcon : MonoBehaviour {

    /// <summary>
    /// Icon i is placed at x = 60 + 105 * i, so the third icon (i = 2) sits at 270.
    /// </summary>
    private const float DEF_X = 60.0f;
    private const float DEF_WIDTH = 105.0f;

    private int _GetNum = 0;

    private List<Image> _ImageList = new List<Image>();

    // Use this for initialization
    void Start () {

        // お宝のタグのオブジェクトを探します
        GameObject[] treasures = GameObject.FindGameObjectsWithTag(Define.TAG_TREASURE);

        // アイコンプレハブ読み込み
        GameObject prefab = Resources.Load<GameObject>("Prefab/UI/treasure_icon");

        for (int i = 0; i < treasures.Length; ++i) {

            GameObject icon_obj = Instantiate(prefab);
            icon_obj.transform.SetParent(this.transform, false);

            // 座標を指定
            Vector3 pos = icon_obj.transform.localPosition;
            pos.x = DEF_X + DEF_WIDTH * i;
            icon_obj.transform.localPosition = pos;

            // 色を指定
            Image image = icon_obj.GetComponent<Image>();
            Color col = image.color;
            // Uncollected icons start black at alpha 0.2. Update later raises all four channels
            // together.
            col.r = col.g = col.b = 0.0f;
            col.a = 0.2f;
            image.color = col;

            _ImageList.Add(image);
        }
    }

    void Update() {

        // Alpha rises by deltaTime each frame, so an icon goes from 0.2 to 1.0 in about 0.8
        // seconds. Because r, g and b are set to that same value, the colour also moves from dark
        // to white.
        for(int i=0; i<_GetNum; ++i) {

            Color col = _ImageList[i].color;

            float val = col.a;

            if (val >= 1.0f) {
                continue;
            }

            val += Time.deltaTime;
            val = System.Math.Min(val, 1.0f);

            col.a = col.r = col.g = col.b = val;
            _ImageList[i].color = col;
        }
    }

    /// <summary>
    /// お宝を取ったときの処理
    /// </summary>
    public void GetTreasure() {

        ++_GetNum;
        // The clamp keeps extra pickups from pushing Update past the end of _ImageList. The sound
        // still plays on every call.
        _GetNum = System.Math.Min(_GetNum, _ImageList.Count);

        SoundManager.Instance.PlaySe(SoundManager.Se.Crystal);
    }
	
}
