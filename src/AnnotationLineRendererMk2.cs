/*
 * Records freehand annotation strokes as point lists, draws each with its own LineRenderer under
 * the annotation anchor, and erases parts of them. The outer class keeps every PointSequence and
 * passes drawing, zoom, visibility, erasing and save/restore on to them; StartLine must come
 * before AddPoint. Points are stored with the view zoom removed and are scaled back around the
 * anchor when drawn. The erasers cut sequences into new PointSequence fragments and clear the
 * originals, then UpdateLines renders the fragments and drops and destroys the emptied lines.
 * InterPoint marks a hit on a segment, indexed by the segment's start point, and sorts in order
 * along the line.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AnnotationLineRendererMk2 {
	/// <summary>
	/// Sequence that AddPoint extends; set by StartLine and left on the last sequence built by
	/// Restore.
	/// </summary>
	private AnnotationLineRendererMk2.PointSequence currentLine;
	private List<PointSequence> lines = new List<PointSequence>();
	/// <summary>
	/// Parent transform and layer source for every line GameObject, and the centre about which zoom
	/// is applied.
	/// </summary>
	private AnnotationAnchor anchor;
	[System.Serializable]
	public class PointSequenceSS {
		public float width;
		public List<Vector3> points;
		public Color color;
	}
	public AnnotationLineRendererMk2 (AnnotationAnchor anchor) {
		this.anchor = anchor;
	}

	/// <summary>
	/// The new sequence joins lines while still empty, so lines can hold an empty sequence until
	/// UpdateLines or Empty removes it.
	/// </summary>
	public void StartLine (float width, Material targetMaterial) {
		currentLine = new PointSequence (width, targetMaterial, this);
		lines.Add (currentLine);
	}

	public void AddPoint (Vector3 position) {
		// Redraws the current line right away after each point.
		currentLine.AddPoint (position);
		currentLine.Update ();
	}

	public void Show () {
		foreach (var l in lines) {
			l.Show ();
		}
	}

	public void Hide () {
		foreach (var l in lines) {
			l.Hide ();
		}
	}

	public void EraseLinePlane (Vector3 start, Vector3 end, Vector3 normal, float range) {
		// A zero-length stroke gives no direction for the erase box and is ignored.
		if ((start - end).magnitude == 0) {
			return;
		}
		if ((start - end).magnitude < range) {
			Vector3 middle = (start + end) / 2f;
			Vector3 direction = (start - end);
			start = middle + direction * range / 2f;
			end = middle - direction * range / 2f;
		}

		// Corners of the erase box: each end is offset by range along normal both ways. They are
		// passed below as p1, p3, p4, p2, which walks the rectangle edge by edge: start+n, end+n,
		// end-n, start-n.
		Vector3 p1 = (start + normal * range);
		Vector3 p2 = (start - normal * range);
		Vector3 p3 = (end + normal * range);
		Vector3 p4 = (end - normal * range);

		List<PointSequence> toAdd = new List<PointSequence> ();

		// Fragments are gathered in toAdd and appended after the loop, since adding to lines while
		// enumerating it would throw.
		foreach (var l in lines) {
			toAdd.AddRange (l.RemoveOnBounds (p1, p3, p4, p2));
		}

		// Fragments shorter than range are discarded and longer ones join lines. Originals that
		// were cut now have no points, so UpdateLines removes them; it also builds the renderers
		// of the new fragments.
		foreach (var l in toAdd) {
			if (l.Length < range) {
				l.DestroyAnchor ();
			} else {
				lines.Add (l);
			}
		}

		UpdateLines ();
	}

	/// <summary>
	/// Erases along the stroke start–end to a half-width of range, with depth giving the direction
	/// in which hits are sought; lines are cut and pruned as in EraseLinePlane.
	/// </summary>
	public void EraseLinePlaneByPoints (Vector3 start, Vector3 end, Vector3 depth, float range) {
		List<PointSequence> toAdd = new List<PointSequence> ();

		foreach (var l in lines) {
			toAdd.AddRange (l.RemoveNearLine (start, end, depth, range));
		}

		foreach (var l in toAdd) {
			if (l.Length < range) {
				l.DestroyAnchor ();
			} else {
				lines.Add (l);
			}
		}

		UpdateLines ();
	}

	/// <summary>
	/// Redraws every line, then removes and destroys those with no points; the removal waits until
	/// after the loop for the same enumeration reason.
	/// </summary>
	private void UpdateLines () {
		List<PointSequence> toRemove = new List<PointSequence> ();
		foreach (var l in lines) {
			l.Update ();
			if (l.PointCount () == 0) {
				toRemove.Add (l);
				l.DestroyAnchor ();
			}
		}

		foreach (var l in toRemove) {
			lines.Remove (l);
		}
	}

	public bool Empty () {
		// Drops empty sequences in place; i-- keeps the element that slid into index i from being
		// skipped.
		for (int i = 0; i < lines.Count; i++) {
			if (lines[i].PointCount () == 0) {
				lines.RemoveAt (i);
				i--;
			}
		}

		if (lines.Count == 0) {
			return true;
		}

		return false;
	}

	public void EraseAll () {
		foreach (var l in lines) {
			l.EraseAll ();
		}
		UpdateLines ();
	}

	/// <summary>
	/// Each sequence returns its own copy of its points, so later edits do not change the snapshot.
	/// </summary>
	public List<PointSequenceSS> SaveState () {
		List<PointSequenceSS> SS = new List<PointSequenceSS> ();
		foreach (var line in lines) {
			SS.Add (line.SaveState ());
		}
		return SS;
	}

	public void Restore (List<PointSequenceSS> saveState, Material targetMaterial) {
		foreach (var line in saveState) {
			Material material = targetMaterial;
			// The shared material is reused when its colour matches; otherwise a copy carries the
			// saved colour, so each line keeps its own colour.
			if (targetMaterial.color != line.color) {
				material = new Material (targetMaterial);
				material.color = line.color;
			}
			currentLine = new PointSequence (line.width, material, this);
			// Saved points are already zoom-free and are loaded without conversion.
			currentLine.Restore (line.points);
			lines.Add (currentLine);
		}
	}

	public void SetZoom (float value) {
		foreach (var l in lines) {
			l.SetViewZoom (value);
		}
	}

	/// <summary>
	/// One stroke: a list of zoom-free points plus a LineRenderer that is created lazily on the
	/// first draw. Its erase methods return replacement fragments and can empty this sequence's
	/// points.
	/// </summary>
	public class PointSequence {
		private Transform anchor;
		public List<Vector3> points;
		private LineRenderer lineRenderer;
		private AnnotationLineRendererMk2 parent;
		private Material thisMaterial;
		private float width;
		/// <summary>
		/// Minimum distance from the last stored point that AddPoint needs before it accepts a new
		/// one.
		/// </summary>
		private float sensibility = 0.001f;

		/// <summary>
		/// Shared by all sequences so that each line GameObject gets a distinct numbered name.
		/// </summary>
		private static int count;
		/// <summary>
		/// Sum of the segment lengths added through AddPoint, in stored coordinates; the erasers
		/// compare it with range.
		/// </summary>
		private float length;
		public float Length { get { return length; } }
		/// <summary>
		/// toUpdate lets Update skip sequences that never received a point; autoUpdate makes
		/// PutPoint append the newest vertex to the renderer directly.
		/// </summary>
		private bool toUpdate;
		private bool autoUpdate;

		private float viewZoom = 1;

		public PointSequence (float width, Material targetMaterial, AnnotationLineRendererMk2 parent) {
			points = new List<Vector3> ();
			this.width = width;
			thisMaterial = targetMaterial;
			this.parent = parent;
			viewZoom = AnnotationManagerMk2.instance.GetZoom ();
		}

		private void InitRender () {
			// The count is formatted to three digits, so the eighth line is named Line007.
			GameObject anchorObject = new GameObject ("Line" + count++.ToString ("000"));
			// Copies the anchor's layer and parents the line to the anchor, so culling by layer
			// and deactivating or moving the anchor also apply to the line.
			anchorObject.layer = parent.anchor.gameObject.layer;
			anchor = anchorObject.transform;
			anchor.parent = parent.anchor.transform;

			lineRenderer = anchor.gameObject.AddComponent<LineRenderer> ();
			lineRenderer.SetWidth (width, width);
			lineRenderer.material = thisMaterial;
			lineRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			lineRenderer.receiveShadows = false;
		}

		public void AddPoint (Vector3 point) {
			if (points.Count == 0) {
				PutPoint (point);
				return;
			}
			if ((points[points.Count - 1] - point).magnitude < sensibility) {
				return;
			}
			PutPoint (point);

			// Adds the length of the new segment, measured between the last two stored points.
			int last = points.Count;
			if (last > 1) {
				length += (points[last - 2] - points[last - 1]).magnitude;
			}

			toUpdate = true;
		}

		public void Show () {
			if (anchor != null) {
				anchor.gameObject.SetActive (true);
			}
		}

		public void Hide () {
			if (anchor != null) {
				anchor.gameObject.SetActive (false);
			}
		}

		private void PutPoint (Vector3 point) {
			// Undoes the current view zoom so that the stored point does not depend on zoom.
			point = RemoveZoom (point, viewZoom);
			points.Add (point);
			toUpdate = true;
			// With autoUpdate off, drawing is left to Update; otherwise the renderer grows by one
			// vertex once two points exist.
			if (!autoUpdate) {
				return;
			}
			if (points.Count < 2) {
				return;
			}
			if (lineRenderer == null) {
				InitRender ();
			}
			lineRenderer.SetVertexCount (points.Count);
			lineRenderer.SetPosition (points.Count - 1, CalculateZoom (point, viewZoom));
		}

		public int PointCount () {
			return points.Count;
		}

		public void Update () {
			// toUpdate is set by PutPoint and Restore and is not cleared here, so once a sequence
			// has points every call rewrites all of them.
			if (!toUpdate) {
				return;
			}
			if (lineRenderer == null) {
				InitRender ();
			}
			// A single point cannot form a segment, so the renderer is given no vertices.
			if (points.Count > 1) {
				lineRenderer.SetVertexCount (points.Count);
				for (int i = 0; i < points.Count; i++) {
					lineRenderer.SetPosition (i, CalculateZoom (points[i], viewZoom));
				}
			} else {
				lineRenderer.SetVertexCount (0);
			}
		}

		/// <summary>
		/// Scales the point's offset from the anchor by zoom. Example: with the anchor at the
		/// origin and zoom 2, the stored point (1,0,0) is drawn at (2,0,0).
		/// </summary>
		private Vector3 CalculateZoom (Vector3 point, float zoom) {
			return ((point - AnchorCentre ()) * zoom) + AnchorCentre ();
		}

		/// <summary>
		/// Inverse of CalculateZoom: with the anchor at the origin and zoom 2, the input (2,0,0) is
		/// stored as (1,0,0).
		/// </summary>
		private Vector3 RemoveZoom (Vector3 point, float zoom) {
			return ((point - AnchorCentre ()) / zoom) + AnchorCentre ();
		}

		private Vector3 AnchorCentre () {
			// Read on every call, so zoom is applied around the anchor's current position.
			return parent.anchor.position;
		}

		public void SetViewZoom (float value) {
			if (viewZoom != value) {
				viewZoom = value;
				Update ();
			}
		}

		public void EraseAll () {
			// Clears the points without touching the renderer; the owner's UpdateLines then
			// removes and destroys this sequence.
			points = new List<Vector3> ();
		}

		public void DestroyAnchor () {
			if (anchor != null) {
				GameObject.Destroy (anchor.gameObject);
			}
		}

		/// <summary>
		/// Cuts a gap of width on either side of each place where the stroke p1–p2 comes near the
		/// line along depth. Returns the pieces that remain; when there are any, this sequence's
		/// points are cleared.
		/// </summary>
		public List<PointSequence> RemoveNearLine (Vector3 p1, Vector3 p2, Vector3 depth, float width) {
			List<PointSequence> added = new List<PointSequence> ();

			// Normal across the stroke, used to build a box of half-width width around p1–p2 that
			// preselects candidate segments.
			Vector3 normal = Vector3.Cross ((p2 - p1).normalized, depth.normalized);

			List<int> subset = SelectSegmentsBounds (p1 - normal * width, p2 - normal * width, p2 + normal * width, p1 + normal * width);

			Vector3 direction = p2 - p1;
			// Pivots are spaced at most width apart. Example: length 1 and width 0.3 give 4 steps
			// and 5 pivots 0.25 apart; a zero-length stroke still gives one step, with both pivots
			// at p1.
			int steps = Mathf.CeilToInt (direction.magnitude / width);

			if (steps <= 0) {
				steps = 1;
			}
			direction = direction / steps;

			List<InterPoint> interPoints = new List<InterPoint> ();

			for (int i = 0; i < steps + 1; i++) {
				Vector3 pivot = p1 + direction * i;

				interPoints.AddRange (NearPoint (pivot, depth, width, subset));
			}

			// Sorts hits by segment index, then by distance from the segment's start point.
			interPoints.Sort ();

			if (interPoints.Count == 0) {
				return added;
			}

			InterPoint low = null, high = null;

			// Minimum gap between one cut's end and the next cut's start for the stretch between
			// them to be kept; width 0.5 gives 0.05.
			float epsilon = width / 10;

			foreach (var iPoint in interPoints) {
				// low steps back from the hit by width toward the segment's start point, and high
				// steps forward toward its end point; each falls back to that endpoint when
				// Math3d.PointWithin rejects it.
				Vector3 vLow = iPoint.point - points[iPoint.idPoint];
				Vector3 vHigh = iPoint.point - points[iPoint.idPoint + 1];

				low = new InterPoint (this, iPoint.idPoint, iPoint.point - vLow.normalized * width);
				if (!Math3d.PointWithin (low.point, points[iPoint.idPoint], points[iPoint.idPoint + 1])) {
					low.point = points[iPoint.idPoint];
				}

				// Between hits, a fragment is made only from high on one segment to low on a later
				// segment; hits on the same segment leave no fragment between them.
				if (high != null) {
					if (low.idPoint != high.idPoint) {
						if ((low.point - high.point).magnitude > epsilon) {
							PointSequence PS = new PointSequence (this.width, thisMaterial, parent);
							// A viewZoom of 1 makes RemoveZoom an identity, so stored coordinates
							// are copied unchanged; the real zoom is set again before returning.
							PS.viewZoom = 1;

							PS.AddPoint (high.point);

							for (int j = high.idPoint + 1; j <= low.idPoint; j++) {
								PS.AddPoint (points[j]);
							}

							PS.AddPoint (low.point);

							added.Add (PS);
						}
					}
				} else {
					// The first hit closes the leading fragment, from point 0 to low. If low was
					// clamped to point 0, this fragment holds one point with Length 0, and the
					// callers discard it.
					PointSequence PS = new PointSequence (this.width, thisMaterial, parent);
					PS.viewZoom = 1;

					for (int j = 0; j <= low.idPoint; j++) {
						PS.AddPoint (points[j]);
					}

					PS.AddPoint (low.point);

					added.Add (PS);
				}

				high = new InterPoint (this, iPoint.idPoint, iPoint.point - vHigh.normalized * width);

				if (!Math3d.PointWithin (high.point, points[iPoint.idPoint], points[iPoint.idPoint + 1])) {
					high.point = points[iPoint.idPoint + 1];
				}
			}

			// Trailing fragment, from the last high to the end of the line.
			if (high != null) {
				PointSequence PS = new PointSequence (this.width, thisMaterial, parent);
				PS.viewZoom = 1;

				PS.AddPoint (high.point);

				for (int j = high.idPoint + 1; j < points.Count; j++) {
					PS.AddPoint (points[j]);
				}

				added.Add (PS);
			}

			// The original is emptied only when it was actually cut, so the caller's UpdateLines
			// removes it.
			if (added.Count > 0) {
				points = new List<Vector3> ();
			}

			foreach (var a in added) {
				a.viewZoom = viewZoom;
			}

			return added;
		}

		/// <summary>
		/// For each segment in subSet, calls Math3d.ClosestPointsOnTwoLines with the segment's line
		/// and the line through targetPoint along depth. It keeps the point on the segment's line
		/// when the two results are closer than dist. A null subSet means every segment, 0 to
		/// Count-2.
		/// </summary>
		public List<InterPoint> NearPoint (Vector3 targetPoint, Vector3 depth, float dist, List<int> subSet = null) {
			List<InterPoint> result = new List<InterPoint> ();

			if (subSet == null) {
				subSet = new List<int> (Enumerable.Range (0, points.Count - 1));
			}

			foreach (int i in subSet) {
				Vector3 near = Vector3.zero;
				Vector3 raySpace = Vector3.zero;

				if (!Math3d.ClosestPointsOnTwoLines (out near, out raySpace, points[i], (points[i] - points[i + 1]).normalized, targetPoint, depth.normalized)) {
					near = raySpace = (points[i] - points[i + 1]) / 2;
				}
				if ((near - raySpace).magnitude >= dist) {
					continue;
				}

				result.Add (new InterPoint (this, i, near));
			}

			return result;
		}

		/// <summary>
		/// Cuts the sequence with the quadrilateral p1–p4, whose corners are given in edge order.
		/// The pieces outside the box are returned and this sequence's points are cleared; when
		/// nothing crosses, the points are cleared only if every segment passed the preselection.
		/// </summary>
		public List<PointSequence> RemoveOnBounds (Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4) {
			List<PointSequence> added = new List<PointSequence> ();

			if (points.Count <= 1) {
				return added;
			}

			List<int> subset = SelectSegmentsBounds (p1, p2, p3, p4);

			if (subset.Count == 0) {
				return added;
			}

			// For each edge, the plane point is the edge's start and the normal is the adjacent
			// edge's direction; Intersections keeps crossings that lie within both the edge and
			// the segment.
			List<InterPoint> intersections = Intersections (p1, p2, p2 - p3, subset);
			intersections.AddRange (Intersections (p2, p3, p3 - p4, subset));
			intersections.AddRange (Intersections (p3, p4, p4 - p1, subset));
			intersections.AddRange (Intersections (p4, p1, p1 - p2, subset));
			intersections.Sort ();

			List<InterPoint> shortPoints = new List<InterPoint> ();
			// A crossing is dropped when its segment starts and ends on the same side of the box
			// and no neighbouring crossing in sorted order shares that segment; the first entry is
			// dropped only when it is the only one. The walk below toggles inside/outside at every
			// kept crossing, which such a crossing would not.
			for (int i = 0; i < intersections.Count; i++) {
				int currentId = intersections[i].idPoint;

				if (Math3d.InsideBox (points[currentId], p1, p2, p3, p4) == Math3d.InsideBox (points[currentId + 1], p1, p2, p3, p4)) {
					if (i == intersections.Count - 1) {
						if (i == 0) {
							shortPoints.Add (intersections[i]);
						} else if (currentId != intersections[i - 1].idPoint) {
							shortPoints.Add (intersections[i]);
						}
					} else if (i > 0 && currentId != intersections[i - 1].idPoint && currentId != intersections[i + 1].idPoint) {
						shortPoints.Add (intersections[i]);
					}
				}
			}
			foreach (var s in shortPoints) {
				intersections.Remove (s);
			}

			if (intersections.Count == 0) {
				if (subset.Count == points.Count - 1) {
					points = new List<Vector3> ();
				}
				return added;
			}

			// flagUnsaved is true while the walk is inside the box with no fragment open. The walk
			// starts inside only when segment 0 was preselected and point 0 lies in the box.
			bool flagUnsaved = false;

			if (subset[0] == 0) {
				flagUnsaved = Math3d.InsideBox (points[0], p1, p2, p3, p4);
			}

			PointSequence currentChanges = null;

			if (!flagUnsaved) {
				currentChanges = new PointSequence (width, thisMaterial, parent);
				currentChanges.viewZoom = 1;
				currentChanges.AddPoint (points[0]);
				added.Add (currentChanges);
			}

			// Each crossing toggles the state: leaving the box opens a fragment at the crossing,
			// and entering closes the open one with the points since the previous crossing plus
			// the crossing. Example: points 0–5 with crossings on segments 1 and 3 give the
			// fragments [0, 1, crossing] and [crossing, 4, 5].
			for (int i = 0; i < intersections.Count; i++) {
				if (flagUnsaved) {
					currentChanges = new PointSequence (width, thisMaterial, parent);
					currentChanges.viewZoom = 1;
					added.Add (currentChanges);
					currentChanges.AddPoint (intersections[i].point);
					flagUnsaved = false;
				} else {
					int startId = 0;
					if (i > 0) {
						// Points up to the previous crossing's segment start are already in an
						// earlier fragment; the first pass adds point 0 again, and the sensibility
						// check skips it.
						startId = intersections[i - 1].idPoint + 1;
					}
					for (int j = startId; j <= intersections[i].idPoint; j++) {
						currentChanges.AddPoint (points[j]);
					}
					currentChanges.AddPoint (intersections[i].point);
					flagUnsaved = true;
				}
			}

			// Still outside after the last crossing, so the open fragment takes the rest of the
			// line.
			if (!flagUnsaved) {
				for (int i = intersections[intersections.Count - 1].idPoint + 1; i < points.Count; i++) {
					currentChanges.AddPoint (points[i]);
				}
			}

			foreach (var a in added) {
				a.viewZoom = viewZoom;
			}

			points = new List<Vector3> ();

			return added;
		}

		/// <summary>
		/// For each segment, calls Math3d.LinePlaneIntersection with the segment's line, the plane
		/// point start and the normal. A result is kept only when Math3d.PointWithin accepts it
		/// against both start–end and the segment; fewer than two points give no results.
		/// </summary>
		public List<InterPoint> Intersections (Vector3 start, Vector3 end, Vector3 normal, List<int> subSet = null) {
			List<InterPoint> result = new List<InterPoint> ();

			if (points.Count < 2) {
				return result;
			}

			if (subSet == null) {
				subSet = new List<int> (Enumerable.Range (0, points.Count - 1));
			}

			foreach (int i in subSet) {
				Vector3 newPoint;
				if (!Math3d.LinePlaneIntersection (out newPoint, points[i], points[i] - points[i + 1], normal, start)) {
					continue;
				}
				if (!Math3d.PointWithin (newPoint, start, end)) {
					continue;
				}
				if (!Math3d.PointWithin (newPoint, points[i], points[i + 1])) {
					continue;
				}
				result.Add (new InterPoint (this, i, newPoint));
			}

			return result;
		}

		/// <summary>
		/// Narrows the segments through four LinesAbove passes, one per corner, each using the
		/// reversed next edge as its normal; each pass filters the previous result, and the first
		/// starts from all segments.
		/// </summary>
		public List<int> SelectSegmentsBounds (Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4) {
			List<int> result = null;
			result = LinesAbove (p1, p1 - p2, result);
			result = LinesAbove (p2, p2 - p3, result);
			result = LinesAbove (p3, p3 - p4, result);
			result = LinesAbove (p4, p4 - p1, result);

			return result;
		}

		/// <summary>
		/// Keeps a segment when either of its endpoints passes Math3d.PointAbovePlane; each index
		/// is added at most once.
		/// </summary>
		public List<int> LinesAbove (Vector3 planePoint, Vector3 planeNormal, List<int> subSet = null) {
			List<int> result = new List<int> ();

			if (points.Count < 2) {
				return result;
			}

			if (subSet == null) {
				subSet = new List<int> (Enumerable.Range (0, points.Count - 1));
			}

			foreach (int i in subSet) {
				if (Math3d.PointAbovePlane (points[i], planePoint, planeNormal)) {
					result.Add (i);
				} else if (Math3d.PointAbovePlane (points[i + 1], planePoint, planeNormal)) {
					result.Add (i);
				}
			}

			return result;
		}

		/// <summary>
		/// Finds where segments cross the plane through centre. A crossing is kept only when it
		/// lies strictly inside the segment's x and y range, and z is not checked, so a segment
		/// with equal x or equal y at both ends yields nothing.
		/// </summary>
		public List<InterPoint> IntersectionPlane (Vector3 centre, Vector3 normal, List<int> subSet = null) {
			List<InterPoint> result = new List<InterPoint> ();

			if (points.Count < 2) {
				return result;
			}

			if (subSet == null) {
				subSet = new List<int> (Enumerable.Range (0, points.Count - 1));
			}

			foreach (int i in subSet) {
				Vector3 p1 = points[i];
				Vector3 p2 = points[i + 1];

				Vector3 newPoint;

				if (!Math3d.SegmentCrossPlane (p1, p2, centre, normal)) {
					continue;
				}

				if (!Math3d.LinePlaneIntersection (out newPoint, p2, p1 - p2, normal, centre)) {
					continue;
				}

				if (newPoint.x < Mathf.Max (p2.x, p1.x) && newPoint.x > Mathf.Min (p2.x, p1.x) && newPoint.y < Mathf.Max (p2.y, p1.y) && newPoint.y > Mathf.Min (p2.y, p1.y)) {
					result.Add (new InterPoint (this, i, newPoint));
				}
			}

			return result;
		}

		public Vector3[] Points () {
			return points.ToArray ();
		}

		/// <summary>
		/// Clamps the index: on four points, index 10 returns the last point and -1 returns the
		/// first.
		/// </summary>
		public Vector3 Point (int index) {
			return points[Mathf.Clamp (index, 0, points.Count - 1)];
		}

		/// <summary>
		/// Draws the stored, zoom-free coordinates with Debug.DrawLine, not the zoomed positions
		/// the renderer shows.
		/// </summary>
		public void DebugLine (Color c) {
			if (points.Count < 2) {
				return;
			}

			Vector3 last = points[0];
			foreach (var p in points) {
				Debug.DrawLine (last, p, c);
				last = p;
			}
		}

		public void Restore (List<Vector3> points) {
			foreach (var p in points) {
				this.points.Add (p);
			}

			toUpdate = true;

			Update ();
		}

		public PointSequenceSS SaveState () {
			PointSequenceSS SS = new PointSequenceSS ();
			SS.width = this.width;
			SS.color = thisMaterial.color;

			SS.points = new List<Vector3> ();
			foreach (var p in points) {
				SS.points.Add (p);
			}

			return SS;
		}
	}

	public class InterPoint : System.IComparable<InterPoint> {
		private PointSequence parent;
		public int idPoint;
		public Vector3 point;

		public InterPoint (PointSequence parent, int id, Vector3 point) {
			idPoint = id;
			this.point = point;
			this.parent = parent;
		}

		/// <summary>
		/// Distance from the segment's start point, used to order hits on the same segment.
		/// </summary>
		public float Distance () {
			return (point - parent.Point (idPoint)).magnitude;
		}

		public Vector3 Origin () {
			return parent.Point (idPoint);
		}

		/// <summary>
		/// Orders by segment index, then by Distance, so sorting puts the hits in order along the
		/// line.
		/// </summary>
		public int CompareTo (InterPoint ip) {
			if (idPoint != ip.idPoint) {
				return idPoint.CompareTo (ip.idPoint);
			} else {
				return Distance ().CompareTo (ip.Distance ());
			}
		}

		public override string ToString () {
			return string.Format ("[InterPoint] " + idPoint + " " + point);
		}
	}
}
