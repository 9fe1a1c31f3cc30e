/*
 * A menu button whose face is a background sprite plus either a text sprite or a UILabel.
 * ButtonInit and ButtonLabelInit are one-shot and share blEffectiveInit, so only the first call of
 * either kind applies. Both give the background exactly the collider's width and height.
 * ButtonInit sizes the text sprite from its atlas entry, with limits taken from the collider.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class MenuButtonSetterSprite : MenuButtonSetterSimple
{
	[SerializeField]
	private UISprite spriteBG;

	[SerializeField]
	private UISprite spriteText;

	[SerializeField]
	private UILabel labelText;

	internal bool blEffectiveInit;

	internal void ButtonInit(string textName, string bgName)
	{
		if (this.blEffectiveInit)
		{
			return;
		}
		// Collider dimensions are truncated to int before being used as pixel sizes.
		int x = (int)base.BoxColliderSize.x;
		int y = (int)base.BoxColliderSize.y;
		this.ChangeSpriteTexture(this.spriteText, textName);
		this.ChangeSpriteTexture(this.spriteBG, bgName, x, y);
		this.blEffectiveInit = true;
	}

	internal void ButtonLabelInit(string text, string bgName)
	{
		if (this.blEffectiveInit)
		{
			return;
		}
		int x = (int)base.BoxColliderSize.x;
		int y = (int)base.BoxColliderSize.y;
		this.spriteText.gameObject.SetActive(false);
		this.labelText.text = text;
		this.ChangeSpriteTexture(this.spriteBG, bgName, x, y);
		this.blEffectiveInit = true;
	}

	/// <summary>
	/// Applies the name through the two-argument overload, then forces the given size, overriding
	/// whatever size that overload computed. The UISpriteSetter's stored size is updated as well.
	/// </summary>
	private bool ChangeSpriteTexture(UISprite sprite, string texName, int w, int h)
	{
		bool result = this.ChangeSpriteTexture(sprite, texName);
		UISpriteSetter component = sprite.GetComponent<UISpriteSetter>();
		if (component != null)
		{
			component.SpriteWidth = w;
			component.SpriteHeight = h;
		}
		this.SetWH(sprite, w, h);
		return result;
	}

	private bool ChangeSpriteTexture(UISprite sprite, string texName)
	{
		bool result = false;
		UISpriteSetter component = sprite.GetComponent<UISpriteSetter>();
		if (component != null)
		{
			component.SpriteName = texName;
		}
		if (sprite != null && texName != null)
		{
			sprite.spriteName = texName;
			UISpriteData uISpriteData = null;
			if (sprite.atlas != null)
			{
				uISpriteData = sprite.atlas.GetSprite(texName);
			}
			if (uISpriteData != null)
			{
				int num = uISpriteData.width;
				int num2 = uISpriteData.height;
				int num3 = (int)base.BoxColliderSize.x;
				int num4 = (int)base.BoxColliderSize.y;
				// For the two TakeOverDialog text sprites, width is fixed to 60% of the collider
				// width and height scales to keep the aspect ratio. Example: with a 200-wide
				// collider and a 150x40 sprite, the result is 120 wide and 40*120/150 = 32 high.
				if (texName == TakeOverDialog.SpriteLabel[TakeOverDialog.SpriteType.TextDecide] || texName == TakeOverDialog.SpriteLabel[TakeOverDialog.SpriteType.TextRetry])
				{
					num = (int)((double)num3 * 0.6);
					num2 = (int)((float)num2 * ((float)num / (float)uISpriteData.width));
				}
				else if ((double)num > (double)num3 * 0.7)
				{
					// A sprite wider than 70% of the collider gets 70% of the collider's width and
					// height, without keeping its aspect. Example: a 200x80 collider and a 180x50
					// sprite give 140x56.
					num = (int)((double)num3 * 0.7);
					num2 = (int)((double)num4 * 0.7);
				}
				else if (component != null)
				{
					// Otherwise the native size is scaled by the setter's ratio; without a setter,
					// the atlas size is used as is.
					float spriteScaleRatio = component.SpriteScaleRatio;
					num = (int)((float)num * spriteScaleRatio);
					num2 = (int)((float)num2 * spriteScaleRatio);
				}
				this.SetWH(sprite, num, num2);
				// True only when the atlas holds a sprite of that name; in every other case the
				// widget size is left unchanged.
				result = true;
			}
		}
		return result;
	}

	private void SetWH(UIWidget widget, int w, int h)
	{
		widget.width = w;
		widget.height = h;
	}
}
