/*
 * Scales its object uniformly to one of the scaleLevels sizes, either instantly or tweened with
 * LeanTween over dynamicTime, or at start ping-pongs it endlessly toward baseScale times
 * scaleFactor (12 × 1.2 = 14.4 by default).
 */
using UnityEngine;
using UnityEngine.Events;

public class DarkScaler : MonoBehaviour {
	public bool loopAtStart;
	public float baseScale = 12;
	public int baseID = 1;
	public float[] scaleLevels = new float[]{ 0f, 12f, 15f, 20f };
	public float dynamicTime = 1;
	public float scaleFactor = 1.2f;

	void Start(){
		if (loopAtStart) SetLoop ();
	}

	[EditorButton]
	void SetLoop(){
		LeanTween.scale (this.gameObject, new Vector3(baseScale*scaleFactor, baseScale*scaleFactor, baseScale*scaleFactor), dynamicTime).setLoopPingPong(-1);
		
	}

	[EditorButton]
	void SetLevelScale(int id = 0, bool dynamic = false){
		// Out-of-range ids snap to the nearest level, e.g. 7 with four levels becomes 3 (scale
		// 20).
		id = Mathf.Clamp (id, 0, scaleLevels.Length - 1);
		Scale (scaleLevels [id], dynamic);
	}

	[EditorButton]
	void Set0(){
		Scale (scaleLevels [0], true);
	}

	[EditorButton]
	void SetBase(){
		Scale (scaleLevels [baseID], true);
	}

	[EditorButton]
	void SetLast(){
		Scale (scaleLevels [scaleLevels.Length-1], true);
	}

	void Scale(float value, bool dynamic = false){
		if (dynamic) {
			LeanTween.scale (this.gameObject, new Vector3 (value, value, value), dynamicTime);
		} else {
			transform.localScale = new Vector3 (value, value, value);
		}

	}

}
