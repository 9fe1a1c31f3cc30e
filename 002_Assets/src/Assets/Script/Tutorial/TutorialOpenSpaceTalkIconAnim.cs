using UnityEngine;

public class TutorialOpenSpaceTalkIconAnim : MonoBehaviour {
    private Vector3 StartPos;
	// Use this for initialization
	void Start () {
        StartPos = this.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
        //バウンドっぽい動き
        //三角関数はかなり適当です。

        //Sin入れる前に下に引いてるので、放物線では無いです。
        float leap = Mathf.Sin(Time.fixedTime * 3f % Mathf.PI);
        //この値をああをかけて大きくする
        float scale = leap * leap;
        // Hops from 0 to 10 units and back every π/3 s (about 1.05 s). It uses fixedTime, so it
        // moves in physics steps.
        this.transform.localPosition = StartPos + new Vector3(0 , scale * 10f, 0);
    }
}
