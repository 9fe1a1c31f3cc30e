// Stand-in for PostEffectsBaseCS (the base class of Unity's Standard Assets image effects, C# edition; not
// rebuilt): an image effect on a camera, which the game only switches on and off (enabled). Renders nothing.
using UnityEngine;

public class PostEffectsBaseCS : MonoBehaviour
{
}
