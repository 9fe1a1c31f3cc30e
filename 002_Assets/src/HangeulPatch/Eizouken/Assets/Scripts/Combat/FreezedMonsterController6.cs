/*
 * Holds two GameObject arrays, card_disp and card_pos, set in the inspector.
 */
using UnityEngine;

internal class m_card : MonoBehaviour
{
	[SerializeField]
	internal GameObject[] card_disp;

	[SerializeField]
	internal GameObject[] card_pos;
}
