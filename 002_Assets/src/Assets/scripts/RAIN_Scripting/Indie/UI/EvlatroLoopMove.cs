using UnityEngine;

internal class EvlatroLoopMove : MonoBehaviour {
    
    /// <summary> ループ式移動の対象ゲームオブジェクト </summary>
    [SerializeField] private GameObject TargetGameObject;

    /// <summary> 初期座標から、どれだけ移動するか </summary>
    [SerializeField] private Vector3 MovePos;

    /// <summary> 移動時間（秒） </summary>
    [SerializeField] private float MoveTime = 1.0f;

    [SerializeField] private string easeType = "easeOutBack";
	
	// Use this for initialization
	private void Start () {
        Vector3 basePos = TargetGameObject.transform.position;

        // The target moves once, from its world position at Start by MovePos. easeType takes an
        // iTween ease name.
        iTween.MoveTo(TargetGameObject,  iTween.Hash("position", (basePos + MovePos), "time", MoveTime, "easetype", easeType));
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
}
