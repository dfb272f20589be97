/*
 * Setters that restyle a menu button through its two assigned Image references: icon and
 * background sprite and colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class MOMenuButton : MonoBehaviour
{
	public Image icon;
	public Image backgroud;

	public void SetIconSprite(Sprite sprite)
	{
		icon.sprite = sprite;
	}
	public void SetBackgroundSprite(Sprite sprite)
	{
		backgroud.sprite = sprite;
	}
	public void SetIconColor(Color c)
	{
		icon.color = c;
	}
	public void SetBackgroundColor(Color c)
	{
		backgroud.color = c;
	}
}
