/*
 * Shows or hides a UI arrow sprite and pulses its alpha every frame.
 */
using UnityEngine;

/// <summary> オープンスペース矢印 </summary>
class TutorialOpenSpaceArrow : MonoBehaviour
{
    [SerializeField]
    private UISprite arrow;

    internal void show()
    {
        arrow.gameObject.SetActive(true);
    }

    internal void hide()
    {
        arrow.gameObject.SetActive( false );
    }

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	
    void Update()
    {
        // Alpha swings between 0.15 and 0.65, with a period of π seconds.
        arrow.alpha = 0.4f + Mathf.Sin(Time.time * 2f) / 4f;
    }
}
