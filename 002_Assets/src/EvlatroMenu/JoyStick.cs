/*
 * Two JoystickButton subclasses that set up placement in Awake before calling the base Awake.
 * JoystickButtonRight moves itself to the bottom-right of the screen, inset from the edges.
 * TestMapJoystickButton only puts its base sprite at its current position.
 */
using UnityEngine;

public class JoystickButtonRight : JoystickButton
{
	protected override void Awake()
	{
		uiImageButton = GetComponent<UIImageButton>();
		if( uiImageButton != null ){
			Vector3 movedObjectScale = uiImageButton.target.transform.localScale;
			movedObjectScale.x *= transform.localScale.x;
			movedObjectScale.y *= transform.localScale.y;
			Vector3 buttonSize = movedObjectScale * 0.5f;
			
			float space = dragLengthMax + 20;
			// Coordinates are measured from the screen centre, and the divisions by 2 are integer
			// divisions. For example, a 1280x720 screen with dragLengthMax 100 and a half-size of
			// 40 gives x = 640 - 120 - 40 = 480 and y = -360 + 120 + 40 = -200.
			Vector3 setPos = new Vector3((Screen.width / 2) - space - buttonSize.x, -(Screen.height / 2) + space + buttonSize.y, transform.localPosition.z);
			transform.localPosition = setPos;
			
			if( baseSprite != null )
				baseSprite.transform.position = transform.position;
		}
		
		base.Awake();
	}
}

public class TestMapJoystickButton : JoystickButton
{
	protected override void Awake()
	{
		uiImageButton = GetComponent<UIImageButton>();
		if( uiImageButton != null ){
			Vector3 movedObjectScale = uiImageButton.target.transform.localScale;
			movedObjectScale.x *= transform.localScale.x;
			movedObjectScale.y *= transform.localScale.y;

			if( baseSprite != null )
				baseSprite.transform.position = transform.position;
		}
		
		base.Awake();
	}
}
