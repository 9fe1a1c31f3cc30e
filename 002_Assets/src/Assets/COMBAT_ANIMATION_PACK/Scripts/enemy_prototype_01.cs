using UnityEngine;

/// <summary>
/// Adding this to a GameObject adds no behaviour, because both callbacks are empty.
/// </summary>
public class enemy_prototype_01 : MonoBehaviour {

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}
}
