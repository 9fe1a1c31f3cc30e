/*
 * Pressing down, but not releasing, sends OnClickConcentrationButton to the parent GameObject,
 * whose components handle the press.
 */
using UnityEngine;

internal class ConcentrationButton : CombatUI
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    internal virtual void OnPress(bool isDown)
    {
        if ( isDown )
        {
            this.transform.parent.gameObject.SendMessage("OnClickConcentrationButton");
        }
    }
}
