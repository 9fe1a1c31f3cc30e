using UnityEngine;

/// <summary> ゾーンチェッカー </summary>
class TutorialZoneChecker : MonoBehaviour {

    [SerializeField]
    internal TutorialOpenSpaceSeqManager SeqManager;
    [SerializeField]
    private TutorialOpenSpaceSeqManager.SeqState TargetState;

    // Use this for initialization
    void Start()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // Any collider triggers this. The state is set first so the sequence runs that step.
        SeqManager.state = TargetState;
        SeqManager.CheckStateAndProcessSeq();
        // Requires a BoxCollider on this object. Disabling it makes the zone fire once.
        this.GetComponent<BoxCollider>().enabled = false;
    }


    // Update is called once per frame
    void Update()
    {

    }
}
