/*
 * Slides a news banner in from the right, lets it drift briefly, then slides it out to the left
 * and deactivates it. NewsStart queues three iTween moves using delays. From 0 to 0.5 s it eases
 * to x 15; from 0.5 to 1 s it moves linearly to -15. From 1 to 1.5 s it eases out to -1400, and
 * Complete then deactivates the object.
 */
using UnityEngine;

namespace RAI_IND {
    public class AdventurePanelSightNews : MonoBehaviour {
        [SerializeField] internal UILabelSetter labelSetter;
        [SerializeField] internal UILabel label;


        private void Start() {
            //事前に画面外へ
            gameObject.transform.localPosition = new Vector3(1400f, 150f, 0f);
        }

        internal void NewsStart() {
            Vector3 tempPos = gameObject.transform.localPosition;
            // Only x is reset to the right edge, so the y set in Start is kept on repeat runs.
            tempPos.x = 1400f;
            gameObject.transform.localPosition = tempPos;
            iTween.MoveTo(gameObject, iTween.Hash(
                "x", 15f,
                "islocal", true,
                "time", .5f,
                "easetype", iTween.EaseType.easeOutQuart
                ));
            iTween.MoveTo(gameObject, iTween.Hash(
                "x", -15f,
                "islocal", true,
                "time", .5f,
                "delay", .5f,
                "easetype", iTween.EaseType.linear
                ));
            iTween.MoveTo(gameObject, iTween.Hash(
                "x", -1400f,
                "islocal", true,
                "time", .5f,
                "delay", 1f,
                "easetype", iTween.EaseType.easeOutQuart,
                "oncompletetarget", gameObject,
                "oncomplete", "Complete"
                ));
        }

        /// <summary>
        /// Called by iTween after the last move. The banner is left inactive at x -1400.
        /// </summary>
        private void Complete() {
            gameObject.SetActive(false);
        }



        private void Update() {

        }
    }
}
