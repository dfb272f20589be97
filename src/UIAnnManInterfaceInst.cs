/*
 * Gives UI events parameterless or single-argument methods that each pass the call on to the
 * AnnotationManagerMk2 singleton. StartDraw, EndEdit and Hide pass true as their flag.
 */
using UnityEngine;

public class UIAnnManInterfaceInst : MonoBehaviour
{

	public void AddText()
	{
		AnnotationManagerMk2.instance.AddText();
	}

	public void StartErase()
	{
		AnnotationManagerMk2.instance.StartErase();
	}

	public void StartDraw()
	{
		AnnotationManagerMk2.instance.StartDraw(true);
	}

	public void StopDraw()
	{
		AnnotationManagerMk2.instance.StopDraw();
	}

	public void SetColour(string code)
	{
		AnnotationManagerMk2.instance.SetColour(code);
	}

	public void SetWidth(float width)
	{
		AnnotationManagerMk2.instance.SetWidth(width);
	}

	public void StartEdit()
	{
		AnnotationManagerMk2.instance.StartEdit();
	}

	public void EndEdit()
	{
		AnnotationManagerMk2.instance.EndEdit(true);
	}

	public void Show()
	{
		AnnotationManagerMk2.instance.Show();
	}

	public void Hide()
	{
		AnnotationManagerMk2.instance.Hide(true);
	}

	public void DestroyAnnotation()
	{
		AnnotationManagerMk2.instance.DestroyAnnotation();
	}
}
