/*
 * On any collider entering, reports its zoneId to the classroom content, then destroys the
 * kurasameDefender object and its own game object.
 */
using UnityEngine;

public class TutorialClassroomZoneChecker : MonoBehaviour {
    [SerializeField]
    private TutorialClassroomContent Content;
    [SerializeField]
    private int zoneId;
    [SerializeField]
    private GameObject kurasameDefender;

    // Use this for initialization
    void Start()
    {
               
    }

    void OnTriggerEnter(Collider other)
    {
        Content.EnterZone(zoneId);
        Destroy(kurasameDefender);
        Destroy(gameObject);

    }

    // Update is called once per frame
    void Update()
    {

    }
}
