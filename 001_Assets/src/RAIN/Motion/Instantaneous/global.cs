namespace RAIN.Motion.Instantaneous
{
	using UnityEngine;
}
