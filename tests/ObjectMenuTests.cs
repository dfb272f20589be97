/*
 * Drives each per-object menu behaviour through a scene built in code and checks what it does to
 * the UI and to the objects. Each fact calls World.Reset, builds solids with Solid and Child
 * (usually inside World.Lesson with the camera rig), then clicks objects, columns, submenus and
 * buttons through World.Click. Between steps it advances time with PlayerLoop.RunFrames so that
 * fades and scale animations finish. Column, Submenu and Buttons find the UI by name on
 * World.Canvas, and OpenSubmenu chains the clicks in the order selection, column, submenu. State
 * is shared through World.Canvas and the MCam instance.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Per-object menus: the menu column of the object the camera rig selects, highlight colours, transparency through the
// material stack, cut view and the legacy SelectableObject, view modes, and the info window.
public class ObjectMenuTests
{
	// ---- 1. the menu column ----

	[Fact]
	public void SelectingAnObjectFadesInItsMenuColumnAndSelectingAnotherClosesIt()
	{
		World.Reset();
		GameObject prism = null, pyramid = null;
		// The lesson runs 60 frames after the build so that the behaviours have set up their
		// columns before anything is clicked; the column starts hidden.
		MCam mcam = World.Lesson(() =>
		{
			prism = Solid("Prism", new Vector3(-1.5f, 0, 0), "prism");
			prism.AddComponent<MOHighlight>();
			prism.AddComponent<MOAlphaControl>().addAlphablesAutomatically = true;
			prism.AddComponent<MOShowCutted>();
			prism.SetActive(true);
			pyramid = Solid("Pyramid", new Vector3(1.5f, 0, 0), "pyramid");
			pyramid.AddComponent<MOHighlight>();
			pyramid.SetActive(true);
		}, rig: true, frames: 60);
		// The column exists before any selection and is only inactive.
		Transform column = Column(prism);
		Assert.False(column.gameObject.activeSelf);

		World.Click(prism);
		Assert.Same(prism, mcam.targetObject);
		// The column fades in through its CanvasGroup rather than appearing at once.
		CanvasGroup fade = column.GetComponent<CanvasGroup>();
		Assert.True(column.gameObject.activeSelf);
		PlayerLoop.RunFrames(5);
		// After 5 frames the fade is only part way, and after 20 frames in all it has reached full
		// alpha.
		Assert.InRange(fade.alpha, 0.01f, 0.5f);
		PlayerLoop.RunFrames(15);
		Assert.Equal(1f, fade.alpha);
		// The visible name comes from MODisplayName's term lookup ("prism" in ObjectTerms), not
		// from the GameObject's name.
		Assert.Equal("Prisma", column.Find("ObjectName").GetComponent<Text>().text);
		// The three submenus match the prism's three behaviours: highlight, alpha control and cut
		// view.
		Assert.Equal(3, column.Find("MenusHolder").childCount);
		// The menu icon's screen position is compared within one decimal place.
		Assert.Equal(399f, World.ScreenCenter(column.Find("MenuIcon").gameObject).x - 25f, 1);

		// The column opens its submenus; a submenu opens its buttons and closes the one open before.
		World.Click(column.gameObject);
		PlayerLoop.RunFrames(20);
		Assert.Equal(Vector3.one, Submenu(prism, 0).localScale);
		World.Click(Submenu(prism, 0).gameObject);
		PlayerLoop.RunFrames(20);
		// The highlight submenu holds five buttons, and the last one is the "More" button used
		// later for the colour picker.
		Assert.Equal(5, Buttons(prism, 0).childCount);
		Assert.Equal(Vector3.one, Buttons(prism, 0).GetChild(4).localScale);
		World.Click(Submenu(prism, 1).gameObject);
		PlayerLoop.RunFrames(20);
		// Opening the alpha submenu switches off the highlight submenu's buttons, so only one
		// submenu is open at a time.
		Assert.False(Buttons(prism, 0).gameObject.activeSelf);
		Assert.Equal(new[] { "Show_Alpha", "Show_Opaque" }, World.Names(Buttons(prism, 1)));

		World.Click(pyramid);
		PlayerLoop.RunFrames(20);
		Assert.Same(pyramid, mcam.targetObject);
		// Selecting the pyramid closes the prism's column; the pyramid's column opens with its own
		// translated name.
		Assert.False(column.gameObject.activeSelf);
		Assert.True(Column(pyramid).gameObject.activeSelf);
		Assert.Equal("Pirâmide", Column(pyramid).Find("ObjectName").GetComponent<Text>().text);
	}

	[Fact]
	public void MenuColumnRules()
	{
		World.Reset();
		GameObject named = null, prism = null, pyramid = null;
		MCam mcam = World.Lesson(() =>
		{
			// A name only: the column shows it and can't open.
			named = Solid("Named", new Vector3(-2, 0, 0), "prism");
			named.SetActive(true);
			// A behaviour that is not interactable adds no submenu but still works.
			prism = Solid("Prism", Vector3.zero, "prism");
			// With interactable false, the highlight adds no submenu entry, yet Highlight still
			// works when called from code.
			prism.AddComponent<MOHighlight>().interactable = false;
			prism.AddComponent<MOShowCutted>();
			prism.SetActive(true);
			pyramid = Solid("Pyramid", new Vector3(2, 0, 0), "pyramid");
			pyramid.AddComponent<MOShowCutted>();
			pyramid.SetActive(true);
		}, rig: true, frames: 60);
		World.Click(named);
		PlayerLoop.RunFrames(20);
		Transform column = Column(named);
		Assert.True(column.gameObject.activeSelf);
		Assert.False(column.Find("MenuIcon").gameObject.activeSelf);
		Assert.False(column.GetComponent<Toggle>().interactable);

		World.Click(prism);
		PlayerLoop.RunFrames(20);
		// The only submenu left comes from MOShowCutted, named after the object with a running
		// index.
		Assert.Equal(new[] { "Prism - ObjectMenu(1)" }, World.Names(Column(prism).Find("MenusHolder")));
		prism.GetComponent<MOHighlight>().Highlight(Color.red);
		Assert.True(prism.transform.Find("Highlight").gameObject.activeSelf);

		// A menu opened another way (a second camera's target) closes the open one: one menu at a time.
		pyramid.GetComponent<MOMenuManager>().Selected(mcam);
		PlayerLoop.RunFrames(20);
		Assert.Same(prism, mcam.targetObject);
		Assert.False(Column(prism).gameObject.activeSelf);
		Assert.True(Column(pyramid).gameObject.activeSelf);

		// Switching the object off closes its column at once, and a submenu reopened while the column was shrinking
		// is closed too: opening the column again shows it without its buttons.
		World.Click(Column(pyramid).gameObject);
		PlayerLoop.RunFrames(20);
		World.Click(Submenu(pyramid, 0).gameObject);
		World.Click(Column(pyramid).gameObject);
		PlayerLoop.RunFrames(2);
		World.Click(Submenu(pyramid, 0).gameObject);
		PlayerLoop.RunFrames(40);
		// Deactivating the object hides the column and zeroes its fade alpha in the same frame,
		// with no frames run.
		pyramid.SetActive(false);
		Assert.False(Column(pyramid).gameObject.activeSelf);
		Assert.Equal(0f, Column(pyramid).GetComponent<CanvasGroup>().alpha);
		// After reactivation and reselection, the reopened column must not bring back the
		// submenu's buttons.
		pyramid.SetActive(true);
		pyramid.GetComponent<MOMenuManager>().Selected(mcam);
		PlayerLoop.RunFrames(20);
		World.Click(Column(pyramid).gameObject);
		PlayerLoop.RunFrames(20);
		Assert.False(Buttons(pyramid, 0).gameObject.activeSelf);
	}

	// ---- 2. highlight ----

	[Fact]
	public void HighlightButtonsColourTheObjectAndMoreOpensTheColourPicker()
	{
		World.Reset();
		GameObject prism = null, pyramid = null;
		World.Lesson(() =>
		{
			prism = Solid("Prism", new Vector3(-1.5f, 0, 0), "prism");
			prism.AddComponent<MOHighlight>();
			prism.SetActive(true);
			pyramid = Solid("Pyramid", new Vector3(1.5f, 0, 0), "pyramid");
			pyramid.AddComponent<MOHighlightMesh>();
			pyramid.SetActive(true);
		}, rig: true, frames: 60);
		// Highlight is an inactive child that MOHighlight switches on with its colour.
		GameObject highlight = prism.transform.Find("Highlight").gameObject;
		OpenSubmenu(prism, 0);
		// Button 0 applies blue, and clicking it again with the same colour switches the highlight
		// off.
		World.Click(Buttons(prism, 0).GetChild(0).gameObject);
		Assert.True(highlight.activeSelf);
		Assert.Equal(Color.blue, highlight.GetComponent<Renderer>().material.color);
		// The colour is written both to the main colour and to the shader's _OutlineColor
		// property.
		Assert.Equal(Color.blue, highlight.GetComponent<Renderer>().material.GetColor("_OutlineColor"));
		World.Click(Buttons(prism, 0).GetChild(0).gameObject);
		Assert.False(highlight.activeSelf);

		// "More": the picker's colour applies; OK closes it and "More" shows the same picker again.
		World.Click(Buttons(prism, 0).GetChild(4).gameObject);
		Transform picker = World.Canvas.Find("Highlight_Color_Picker");
		Assert.True(picker.gameObject.activeSelf);
		// The picker is given 2 frames before its buttons are clicked.
		PlayerLoop.RunFrames(2);
		World.Click(picker.Find("ColorPickerButtons/ColorBtnOrange").gameObject);
		// Orange reads as red 1, green 128/255 and blue 0.
		Assert.Equal(new Color(1f, 128f / 255f, 0f), highlight.GetComponent<Renderer>().material.color);
		World.Click(picker.Find("OKBtn").gameObject);
		Assert.False(picker.gameObject.activeSelf);
		World.Click(Buttons(prism, 0).GetChild(4).gameObject);
		// "More" reuses the same picker object on the canvas instead of creating a new one.
		Assert.Same(picker, World.Canvas.Find("Highlight_Color_Picker"));
		Assert.True(picker.gameObject.activeSelf);
		World.Click(picker.Find("CancelBtn").gameObject);
		Assert.False(picker.gameObject.activeSelf);

		// MOHighlightMesh tints through the material stack of the meshes; the same colour again takes it off.
		Renderer mesh = pyramid.transform.Find("Mesh").GetComponent<Renderer>();
		OpenSubmenu(pyramid, 0);
		// Button 3 on the pyramid's highlight submenu is green.
		World.Click(Buttons(pyramid, 0).GetChild(3).gameObject);
		Assert.Equal(Color.green, mesh.sharedMaterial.color);
		// The tint swaps the mesh's shared material for one on the unlit diffuse shader; a second
		// click restores the Standard material and its colour.
		Assert.Equal("Custom/UnlitDiffuse", mesh.sharedMaterial.shader.name);
		World.Click(Buttons(pyramid, 0).GetChild(3).gameObject);
		AssertPlain(mesh);
	}

	[Fact]
	public void HighlightTakesHexColoursAndKeepsTheMaterialsAlpha()
	{
		World.Reset();
		// No lesson or rig here: the solid is used without selection, by calling the behaviour
		// directly.
		GameObject prism = Solid("Prism", Vector3.zero, "prism");
		Renderer glass = prism.transform.Find("Highlight").GetComponent<Renderer>();
		// The glass alpha is set before MOHighlight is added, so the behaviour sees 0.4 when it
		// starts.
		glass.sharedMaterial.color = new Color(1, 1, 1, 0.4f);
		MOHighlight mo = prism.AddComponent<MOHighlight>();
		prism.SetActive(true);

		mo.Highlight("#FF8000");
		// "#FF8000" gives red 1, green 128/255 and blue 0, while the alpha stays at the material's
		// 0.4.
		Assert.Equal(new Color(1f, 128f / 255f, 0f, 0.4f), glass.material.color);
		// Eight digits carry the alpha, which keepAlpha leaves to the material.
		mo.Highlight("00ff0080");
		Assert.Equal(new Color(0f, 1f, 0f, 0.4f), glass.material.color);
		// A colour that can't be read reapplies the current one, which takes the highlight off.
		mo.Highlight("zz");
		Assert.False(glass.gameObject.activeSelf);
		// ToggleHighlight turns the last colour back on after the failed parse took it off.
		mo.ToggleHighlight();
		Assert.True(glass.gameObject.activeSelf);

		// With keepAlpha off, the colour's own alpha of 1 replaces the material's 0.4.
		mo.keepAlpha = false;
		mo.Highlight(Color.red);
		Assert.Equal(Color.red, glass.material.color);
	}

	// ---- 3. transparency ----

	[Fact]
	public void TransparencySwitchesThroughTheMaterialStackAndRemovingAChangeReplaysTheOthers()
	{
		World.Reset();
		GameObject prism = null;
		World.Lesson(() =>
		{
			prism = Solid("Prism", Vector3.zero, "prism");
			// The -5 push on the mesh's render queue must also carry over to the material the
			// transparency swaps in.
			prism.transform.Find("Mesh").gameObject.AddComponent<AlterMaterialRenderQueue>().pushBackInQueueBy = -5;
			prism.AddComponent<MOAlphaControl>().addAlphablesAutomatically = true;
			prism.AddComponent<MOHighlightMesh>();
			prism.SetActive(true);
		}, rig: true, frames: 60);
		Renderer mesh = prism.transform.Find("Mesh").GetComponent<Renderer>();
		OpenSubmenu(prism, 0);
		// The first alpha button uses the ObjectCutted sprite from StyleManager.
		Assert.Same(StyleManager.GetResource<Sprite>("ObjectCutted"), Buttons(prism, 0).GetChild(0).GetComponent<MOMenuButton>().icon.sprite);
		GameObject transparent = Buttons(prism, 0).GetChild(0).gameObject, opaque = Buttons(prism, 0).GetChild(1).gameObject;
		World.Click(transparent);
		// Transparency keeps the mesh's Steel colour and only sets alpha to 0.5, on the unlit
		// transparent shader.
		Assert.Equal(new Color(Steel.r, Steel.g, Steel.b, 0.5f), mesh.sharedMaterial.color);
		Assert.Equal("Custom/UnlitTransparent", mesh.sharedMaterial.shader.name);
		Assert.Equal(1995, mesh.sharedMaterial.renderQueue);
		World.Click(opaque);
		AssertPlain(mesh);
		// Clicking the transparent button twice toggles it off again, back to the plain material.
		World.Click(transparent);
		World.Click(transparent);
		AssertPlain(mesh);
		// Switching transparency back on again gives the same render queue of 1995.
		World.Click(transparent);
		Assert.Equal(1995, mesh.sharedMaterial.renderQueue);

		// Tinted over the transparent material: the tint keeps its alpha. Taking the transparency off replays the tint
		// opaque; tinting, then making transparent, then taking the tint off replays the transparency over the plain colour.
		prism.GetComponent<MOHighlightMesh>().Highlight(Color.green);
		Assert.Equal(new Color(0, 1, 0, 0.5f), mesh.sharedMaterial.color);
		World.Click(opaque);
		Assert.Equal(Color.green, mesh.sharedMaterial.color);
		Assert.Equal("Custom/UnlitDiffuse", mesh.sharedMaterial.shader.name);
		World.Click(transparent);
		Assert.Equal(new Color(0, 1, 0, 0.5f), mesh.sharedMaterial.color);
		prism.GetComponent<MOHighlightMesh>().Unhighlight();
		Assert.Equal(new Color(Steel.r, Steel.g, Steel.b, 0.5f), mesh.sharedMaterial.color);
		World.Click(opaque);
		AssertPlain(mesh);
	}

	// The mesh's own material: its colour on its shader.
	static void AssertPlain(Renderer mesh)
	{
		// Checks the shader as well as the colour, because a swapped material could carry the same
		// colour on another shader.
		Assert.Equal("Standard", mesh.sharedMaterial.shader.name);
		Assert.Equal(Steel, mesh.sharedMaterial.color);
	}

	// ---- 4. cut view, showing parts, the legacy SelectableObject ----

	[Fact]
	public void CutViewSwitchesTheCuttedPartsAgainstTheWholeOnes()
	{
		World.Reset();
		GameObject prism = null;
		World.Lesson(() =>
		{
			prism = Solid("Prism", Vector3.zero, "prism");
			// WholeFaces is an extra whole part with a renderer that the cut view must hide along
			// with Mesh.
			Child(prism, "WholeFaces", true, Color.white);
			prism.AddComponent<MOShowCutted>();
			prism.SetActive(true);
		}, rig: true, frames: 60);
		GameObject mesh = prism.transform.Find("Mesh").gameObject, faces = prism.transform.Find("WholeFaces").gameObject;
		GameObject cutted = prism.transform.Find("Cutted").gameObject;
		OpenSubmenu(prism, 0);
		// The cut-view submenu has two buttons: cut first, whole second.
		Assert.Equal(new[] { "Show_Cutted", "Show_Whole" }, World.Names(Buttons(prism, 0)));
		World.Click(Buttons(prism, 0).GetChild(0).gameObject);
		Assert.True(cutted.activeSelf);
		Assert.False(mesh.activeSelf || faces.activeSelf);
		Assert.True(prism.GetComponent<MOShowCutted>().isCutted);
		World.Click(Buttons(prism, 0).GetChild(1).gameObject);
		Assert.False(cutted.activeSelf);
		Assert.True(mesh.activeSelf && faces.activeSelf);
		// ToggleShowingCutted flips from the whole view back to the cut one without the menu.
		prism.GetComponent<MOShowCutted>().ToggleShowingCutted();
		Assert.True(cutted.activeSelf);
	}

	[Fact]
	public void ToggleActiveShowsAndHidesTheMeshCuttedAndHighlightParts()
	{
		World.Reset();
		GameObject prism = Solid("Prism", Vector3.zero, "prism");
		// Label has no renderer and must not be among the parts that are toggled.
		GameObject label = Child(prism, "Label", false);
		// The renderer InnerMesh sits under Group, so without ignoreGroups it is not picked up.
		Child(Child(prism, "Group", false), "InnerMesh", true, Color.white);
		// startsOn false hides the collected parts when the object is enabled.
		prism.AddComponent<MOToggleActive>().startsOn = false;
		prism.SetActive(true);
		MOToggleActive parts = prism.GetComponent<MOToggleActive>();
		// The parts list keeps child order: Mesh, Cutted, Highlight.
		Assert.Equal(new[] { "Mesh", "Cutted", "Highlight" }, parts.togglingObjects.ConvertAll(g => g.name));
		Assert.False(prism.transform.Find("Mesh").gameObject.activeSelf);
		parts.Show();
		// Show switches on every collected part, including Cutted, which started inactive.
		Assert.True(prism.transform.Find("Mesh").gameObject.activeSelf && prism.transform.Find("Cutted").gameObject.activeSelf);
		parts.Hide();
		Assert.False(prism.transform.Find("Highlight").gameObject.activeSelf);
		Assert.True(label.activeSelf);

		// ignoreGroups takes the parts at any depth.
		GameObject other = Solid("Other", Vector3.zero, "prism");
		Child(Child(other, "Group", false), "InnerMesh", true, Color.white);
		MOToggleActive deep = other.AddComponent<MOToggleActive>();
		deep.ignoreGroups = true;
		other.SetActive(true);
		// With ignoreGroups, the nested InnerMesh joins the list.
		Assert.Contains("InnerMesh", deep.togglingObjects.ConvertAll(g => g.name));
		// With startsOn left unset, enabling the object switches its parts on, so Cutted, created
		// inactive, comes up.
		Assert.True(other.transform.Find("Cutted").gameObject.activeSelf);
	}

	[Fact]
	public void SelectableObjectHighlightsShowsTransparentOrInDetailThroughItsHitboxes()
	{
		World.Reset();
		// The manager's object carries the UniqueLessonManager name, and it records each
		// cross-section change.
		LessonManager manager = new GameObject("UniqueLessonManager").AddComponent<LessonManager>();
		GameObject cell = new GameObject("Cell");
		// The cell stays inactive while its parts and setups are filled in, so SelectableObject
		// starts with them all in place.
		cell.SetActive(false);
		GameObject hitbox = Child(cell, "Hitbox", false);
		hitbox.AddComponent<BoxCollider>();
		Renderer outer = Child(cell, "Membrane", true, Steel).GetComponent<Renderer>();
		GameObject inner = Child(cell, "Nucleus", true, Color.white);
		inner.SetActive(false);
		GameObject glow = Child(cell, "Highlight", true, new Color(1, 1, 1, 0.3f));
		glow.SetActive(false);
		GameObject part = Child(cell, "Part", false);
		part.SetActive(false);
		GameObject partGlow = Child(part, "Highlight", true, Color.white);
		partGlow.SetActive(false);
		// The nested Part has its own SelectableObject and its own Highlight, and the cell's
		// highlight reaches it.
		part.AddComponent<SelectableObject>();
		part.SetActive(true);
		SelectableObject sel = cell.AddComponent<SelectableObject>();
		sel.hitboxes.Add(hitbox);
		Material alpha = new Material(Shader.Find("Custom/UnlitTransparent")) { color = new Color(1, 1, 1, 0.5f) };
		sel.transparencySetup = new TransparencySetup { alphableObjects = new[] { new AlphableObject { alphaMaterial = alpha, solidMaterial = outer.sharedMaterial, objectsToSwitchMaterials = new[] { outer } } } };
		sel.detailSetup = new DetailSetup { objectsToHide = new[] { outer }, objectsToActivate = new[] { inner } };
		cell.SetActive(true);
		// Activating the cell gives its hitbox a HitboxScript pointing back to the cell's
		// SelectableObject.
		Assert.Same(sel, hitbox.GetComponent<HitboxScript>().sel);

		// A colour name is accepted; the glow keeps its material alpha of 0.3, and the last colour
		// is stored as six hex digits.
		sel.Highlight(true, "blue");
		Assert.True(sel.IsHighlighted());
		Assert.Equal(new Color(0, 0, 1, 0.3f), glow.GetComponent<Renderer>().material.color);
		Assert.True(partGlow.activeSelf);
		Assert.Equal("0000FF", sel.GetLastHighlightColor());
		// Turning off still records the given colour as the last one.
		sel.Highlight(false, "00FF00");
		Assert.False(glow.activeSelf || partGlow.activeSelf);
		Assert.Equal("00FF00", sel.GetLastHighlightColor());
		// With canHighlight false, a highlight request leaves the glow off.
		sel.canHighlight = false;
		sel.Highlight(true, "red");
		Assert.False(glow.activeSelf);

		// Transparency and detail are off until the object allows them.
		sel.SetTransparent(true);
		sel.ShowDetail(true);
		Assert.False(sel.IsTransparent() || sel.IsShowingDetail());
		sel.canAlpha = sel.canShowDetail = true;
		sel.SetTransparent(true);
		Assert.True(sel.IsTransparent());
		// The transparent shader comes from alphaMaterial, and the alpha of 0.5 comes from that
		// material.
		Assert.Equal("Custom/UnlitTransparent", outer.material.shader.name);
		Assert.Equal(0.5f, outer.material.color.a);
		// Turning transparency off restores solidMaterial, the membrane's original Steel material.
		sel.SetTransparent(false);
		Assert.Equal(Steel, outer.material.color);

		// The second ShowDetail(true) is a repeat and adds no second "Cell True" to the manager's
		// list.
		sel.ShowDetail(true);
		sel.ShowDetail(true);
		// Detail disables the outer renderer instead of deactivating its object, and activates the
		// inner part.
		Assert.False(outer.enabled);
		Assert.True(inner.activeSelf);
		sel.ShowDetail(false);
		Assert.True(outer.enabled);
		Assert.False(inner.activeSelf);
		Assert.Equal(new[] { "Cell True", "Cell False" }, manager.crossSections);
	}

	// ---- 5. view modes ----

	[Fact]
	public void ViewModeButtonsSwitchTheViewsAndSelectTheirTarget()
	{
		World.Reset();
		GameObject solid = null, father = null, edges = null, faces = null, detail = null;
		MCam mcam = World.Lesson(() =>
		{
			solid = Solid("Solid", Vector3.zero, "prism");
			detail = Solid("Detail", new Vector3(0, 1, 0), "pyramid");
			// Detail is parented under the solid with its world position kept, so it stays at y =
			// 1.
			detail.transform.SetParent(solid.transform, true);
			detail.SetActive(true);
			father = Child(solid, "Views", false);
			// The views' father starts inactive; MOViewMode must switch it on.
			father.SetActive(false);
			edges = Child(father, "Edges", false);
			faces = Child(father, "Faces", false);
			MOViewMode views = solid.AddComponent<MOViewMode>();
			views.fatherObject = father;
			// View 0 selects the solid and shows edges; view 1 selects the detail and shows faces.
			views.views.Add(new ViewMode { ToSelect = solid, otherActives = new List<GameObject> { edges } });
			views.views.Add(new ViewMode { ToSelect = detail, otherActives = new List<GameObject> { faces } });
			solid.SetActive(true);
		}, rig: true, frames: 60);
		// The father object is switched on and the first view is shown, its target selected.
		Assert.True(father.activeSelf);
		Assert.Same(solid, mcam.targetObject);
		Assert.True(edges.activeSelf);
		Assert.False(faces.activeSelf);

		OpenSubmenu(solid, 0);
		Transform second = Buttons(solid, 0).GetChild(1);
		// The second view button uses the ShowView2 sprite, so button icons follow the view index.
		Assert.Same(StyleManager.GetResource<Sprite>("ShowView2"), second.GetComponent<Image>().sprite);
		// Choosing view 1 retargets the camera, and the columns follow that selection.
		World.Click(second.gameObject);
		Assert.Same(detail, mcam.targetObject);
		Assert.True(faces.activeSelf);
		Assert.False(edges.activeSelf);
		PlayerLoop.RunFrames(20);
		Assert.False(Column(solid).gameObject.activeSelf);
		Assert.True(Column(detail).gameObject.activeSelf);

		// ShowMode does the same as a button, from code.
		solid.GetComponent<MOViewMode>().ShowMode(0);
		Assert.Same(solid, mcam.targetObject);
		Assert.True(edges.activeSelf);
		Assert.False(faces.activeSelf);
	}

	// ---- 6. the info window ----

	[Fact]
	public void InfoWindowShowsTheMarkupItemsAndItsControlsReachTheObject()
	{
		World.Reset();
		// On a device with a decimal comma, as the app's Brazilian users have, until the slider's start value is read.
		CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
		GameObject prism = null, hat = null, cone = null;
		Heard target = null;
		World.Lesson(() =>
		{
			target = new GameObject("Target").AddComponent<Heard>();
			cone = Solid("Cone", new Vector3(3, 0, 0), "prism");
			// The cone's panel uses the same markup but has no listener behaviour, unlike the
			// prism.
			MOInfoPanel plain = cone.AddComponent<MOInfoPanel>();
			plain.objectID = "InfoDemo";
			plain.messageTarget = target.gameObject;
			cone.SetActive(true);
			prism = Solid("Prism", Vector3.zero, "prism");
			hat = Child(prism, "Hat", false);
			MOInfoPanel info = prism.AddComponent<MOInfoPanel>();
			info.objectID = "InfoDemo";
			info.messageTarget = target.gameObject;
			// The listener behaviour links the markup's controls to the prism: rotation, the Hat
			// child and the T key.
			prism.AddComponent<MOInfoPanelListenerUser>();
			prism.SetActive(true);
		}, rig: true, frames: 60);
		World.Click(prism);
		PlayerLoop.RunFrames(20);
		World.Click(Column(prism).gameObject);
		PlayerLoop.RunFrames(20);
		// Submenu 0 of an info panel opens the shared MOInfoWindow instead of showing buttons.
		World.Click(Submenu(prism, 0).gameObject);
		Transform window = World.Canvas.Find("MOInfoWindow");
		Assert.True(window.gameObject.activeSelf);
		Assert.Equal("Sobre este objeto", window.Find("TitleText").GetComponent<Text>().text);
		Transform holder = window.Find("ContentHolder");
		// Eight items from the InfoDemo markup, in markup order, including one blank spacer.
		Assert.Equal(new[] { "PrismBtnInfo", "PrismTextInfo", "PrismSliderInfo", "PrismBtnInfo", "PrismBtnInfo", "Blank(Clone)", "PrismCheckInfo", "PrismTextInfo" }, World.Names(holder));
		Assert.Equal("O objeto", holder.GetChild(0).GetComponentInChildren<Text>().text);
		Assert.Same(StyleManager.GetResource<Sprite>("IconObject"), holder.GetChild(0).GetComponentInChildren<Image>().sprite);
		Assert.Equal("Gire o objeto com o controle deslizante ou com os botões.", holder.GetChild(1).GetComponent<Text>().text);
		// Item 3 is the button that turns by +15°.
		Assert.Equal("+15°", holder.GetChild(3).GetComponentInChildren<Text>().text);
		Assert.Equal("Chapeu ligado!", holder.GetChild(7).GetComponent<Text>().text);
		Slider slider = holder.GetChild(2).GetComponent<Slider>();
		Toggle check = holder.GetChild(6).GetComponent<Toggle>();
		Assert.Equal(0.5f, slider.value);
		// Set back to invariant after the slider is read, so that a float turned into text below,
		// such as "slider 0.75", uses a dot.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Assert.True(check.isOn);
		// Start value 0.5 is half a turn, 180°, so forward points back.
		Assert.True(Vector3.Distance(prism.transform.forward, Vector3.back) < 1e-4f);

		// The slider turns the object (a full turn from 0 to 1) and sends its message with the value.
		slider.value = 0.75f;
		// 0.75 is three quarters of a turn, 270°, which leaves forward pointing left.
		Assert.True(Vector3.Distance(prism.transform.forward, Vector3.left) < 1e-4f, prism.transform.forward.ToString());
		World.Click(check.gameObject);
		Assert.False(hat.activeSelf);
		Assert.Equal("Chapeu desligado!", holder.GetChild(7).GetComponent<Text>().text);
		World.Click(holder.GetChild(3).gameObject);
		// +15° is 15/360 = 1/24 of a turn, so the slider moves from 0.75 to about 0.7917.
		Assert.Equal(0.75f + 1f / 24f, slider.value, 4);
		// Each control also sends its message to the target, in the order used: slider, checkbox,
		// then button.
		Assert.Equal(new[] { "slider 0.75", "checkbox False", "button" }, target.messages);

		// The T key puts the hat back and ticks the box; the close button hides the window and resets the menu's toggle.
		World.Key(KeyCode.T);
		Assert.True(hat.activeSelf);
		Assert.True(check.isOn);
		Assert.Equal("Chapeu ligado!", holder.GetChild(7).GetComponent<Text>().text);
		World.Click(window.Find("CloseBtn").gameObject);
		Assert.False(window.gameObject.activeSelf);
		// Closing through the window also clears the submenu's toggle, so the menu does not show
		// the panel as open.
		Assert.False(Submenu(prism, 0).GetComponent<Toggle>().isOn);

		// With no listener registered, the markup's messages are still sent.
		OpenSubmenu(cone, 0);
		World.Click(holder.GetChild(3).gameObject);
		Assert.Equal(new[] { "slider 0.75", "checkbox False", "button", "button" }, target.messages);
	}

	[Fact]
	public void InfoPanelsShareOneWindowAndAPanelWithoutTextsDisablesItself()
	{
		World.Reset();
		GameObject prism = null, pyramid = null, cube = null;
		World.Lesson(() =>
		{
			prism = Solid("Prism", new Vector3(-1.5f, 0, 0), "prism");
			prism.AddComponent<MOInfoPanel>().objectID = "InfoDemo";
			prism.SetActive(true);
			pyramid = Solid("Pyramid", new Vector3(1.5f, 0, 0), "pyramid");
			pyramid.AddComponent<MOInfoPanel>().objectID = "InfoDemo";
			pyramid.SetActive(true);
			cube = Solid("Cube", new Vector3(0, 1.5f, 0), "prism");
			cube.AddComponent<MOInfoPanel>().objectID = "NoSuchObject";
			cube.SetActive(true);
		}, rig: true, frames: 60);
		// NoSuchObject gives no texts, so the panel disables itself, adds no submenu and ignores
		// ToggleOn.
		Assert.False(cube.GetComponent<MOInfoPanel>().enabled);
		Assert.Equal(0, Column(cube).Find("MenusHolder").childCount);
		cube.GetComponent<MOInfoPanel>().ToggleOn();
		// Unity's overloaded == is used for the missing window.
		Assert.True(World.Canvas.Find("MOInfoWindow") == null);

		MOInfoPanel first = prism.GetComponent<MOInfoPanel>(), second = pyramid.GetComponent<MOInfoPanel>();
		first.ToggleOn();
		Transform holder = World.Canvas.Find("MOInfoWindow/ContentHolder");
		// Each panel adds its own 8 items to the shared holder, which then has 16 after the
		// second, with only the current panel's 8 active.
		Assert.Equal(8, holder.childCount);
		second.ToggleOn();
		Assert.Equal(16, holder.childCount);
		int shown = 0;
		foreach (Transform item in holder)
			if (item.gameObject.activeSelf) shown++;
		Assert.Equal(8, shown);
		// GetContentById looks only among its own panel's items, so the first panel's slider is
		// hidden while the second is shown.
		Assert.False(first.GetContentById("Rotation").gameObject.activeSelf);
		Assert.True(second.GetContentById("Rotation").gameObject.activeSelf);
		Assert.Null(second.GetContentById("Nothing"));
		Assert.Equal("InfoDemo", MOInfoWindowManager.GetCurrWindowID());
		// A hidden panel's slider can still be set by id.
		first.SetSliderValue("Rotation", 0.2f);
		Assert.Equal(0.2f, first.GetContentById("Rotation").GetComponent<Slider>().value);
		second.ToggleOff();
		Assert.False(World.Canvas.Find("MOInfoWindow").gameObject.activeSelf);
		// ToggleOff hides the shared window and clears the current window id to an empty string.
		Assert.Equal("", MOInfoWindowManager.GetCurrWindowID());
	}

	// ---- the scene ----

	// The light grey-blue of the solids' meshes.
	static readonly Color Steel = new Color(0.2f, 0.4f, 0.6f);

	// An object's menu column on the overlay canvas, one of its submenus, and that submenu's buttons.
	static Transform Column(GameObject obj) { return World.Canvas.Find(obj.name + " Menus"); }
	/// <summary>
	/// Submenus are indexed by child order under MenusHolder, the order their behaviours added
	/// them.
	/// </summary>
	static Transform Submenu(GameObject obj, int i) { return Column(obj).Find("MenusHolder").GetChild(i); }
	static Transform Buttons(GameObject obj, int i) { return Submenu(obj, i).Find("ButtonsHolder"); }

	// Selects the object with a click (when it is not selected), opens its column and one of its submenus.
	static void OpenSubmenu(GameObject obj, int i)
	{
		// Clicks only when needed, since a click on an already selected object or open column
		// could change its state.
		if (MCam.GetInstance().targetObject != obj)
		{
			World.Click(obj);
			// 20 frames lets the fade and scale animations finish before the next click.
			PlayerLoop.RunFrames(20);
		}
		if (!Column(obj).Find("MenusHolder").gameObject.activeSelf)
		{
			World.Click(Column(obj).gameObject);
			PlayerLoop.RunFrames(20);
		}
		World.Click(Submenu(obj, i).gameObject);
		PlayerLoop.RunFrames(20);
	}

	// A selectable solid as a scene holds it, left inactive for its menu behaviours: World.Selectable, MODisplayName, and the children the behaviours look for: "Mesh", an inactive
	// "Cutted" and an inactive "Highlight", each with a renderer.
	static GameObject Solid(string name, Vector3 position, string term)
	{
		// World.Selectable makes the object clickable; the display name's term decides the
		// column's title.
		GameObject go = World.Selectable(name, position, new Vector3(0, 0, -4)).gameObject;
		MODisplayName display = go.AddComponent<MODisplayName>();
		display.termDictionary = "ObjectTerms";
		display.termID = term;
		Child(go, "Mesh", true, Steel);
		Child(go, "Cutted", true, Color.white).SetActive(false);
		Child(go, "Highlight", true, Color.white).SetActive(false);
		return go;
	}

	/// <summary>
	/// Each renderer gets its own new Material, so changes to sharedMaterial stay on that one
	/// child; the default colour is clear black.
	/// </summary>
	static GameObject Child(GameObject parent, string name, bool renderer, Color color = default(Color))
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		if (renderer)
		{
			go.AddComponent<MeshFilter>();
			// The Standard shader is what AssertPlain expects to return after every material swap
			// is undone.
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { color = color };
		}
		return go;
	}

	// Stands for the object an info panel sends its messages to.
	class Heard : MonoBehaviour
	{
		public List<string> messages = new List<string>();
		/// <summary>
		/// The method names are the ones the InfoDemo markup names as messages, and each call is
		/// logged with its argument.
		/// </summary>
		void SomeSliderMessage(float v) { messages.Add("slider " + v); }
		void SomeCheckboxMessage(bool v) { messages.Add("checkbox " + v); }
		void SomeBtnMessage() { messages.Add("button"); }
	}

	// Stands for a lesson's own manager, which hears of cross sections shown or hidden.
	class LessonManager : UniqueLessonManager
	{
		public List<string> crossSections = new List<string>();
		/// <summary>
		/// Logs the object's name and the shown flag, in call order.
		/// </summary>
		public override void CrossSectionHasChanged(SelectableObject obj, bool show) { crossSections.Add(obj.name + " " + show); }
	}
}
