using UnityEngine;

public class TutorialUiTapAnim : MonoBehaviour {
    private Vector3 startPos;
	// Use this for initialization
	void Start () {
        startPos = this.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
        // Sways ±15 units sideways and repeats about every 2.1 s (2π/3).
        this.transform.localPosition = startPos + new Vector3(Mathf.Sin(Time.time * 3f) * 15f, 0, 0);
	}
}
