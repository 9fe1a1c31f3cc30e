/*
 * Default result content: StartMenu ends at once and ReqClose does nothing unless overridden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
class HomeAdditionalContentResultBase : AdditionalContentAdapterForNGUI {
	internal virtual IEnumerator StartMenu() { yield break; }
	internal virtual void ReqClose() {}
}
