// Plain stand-in for Unity, written here: the 3D side's steps of the player loop (OnMouse* messages, OnTrigger*/OnCollision*
// messages between overlapping colliders, camera render messages, animation, audio and particle time).
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class PlayerLoop
	{
		static GameObject s_MouseOver, s_MouseDown;
		// Pairs of colliders touching at the last physics step, and whether they touch as triggers.
		static Dictionary<(Collider, Collider), bool> s_Contacts = new Dictionary<(Collider, Collider), bool>();

		static partial void Reset3D()
		{
			s_MouseOver = s_MouseDown = null;
			s_Contacts.Clear();
			Shader.s_Found.Clear();
			RenderSettings.ResetState();
			RenderTexture.active = null;
		}

		static void Send3D(GameObject go, string message, object value = null)
		{
			if (go == null || !go.activeInHierarchy) return;
			if (value == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			else go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}

		// Button 0 over the nearest collider under the mouse, seen through Camera.main.
		static partial void ProcessMouseMessages()
		{
			GameObject over = null;
			Camera cam = Camera.main;
			if (cam != null)
			{
				RaycastHit hit;
				if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, cam.cullingMask & Physics.DefaultRaycastLayers))
					over = hit.collider.gameObject;
			}
			if (s_MouseOver != over)
			{
				Send3D(s_MouseOver, "OnMouseExit");
				s_MouseOver = over;
				Send3D(over, "OnMouseEnter");
			}
			Send3D(over, "OnMouseOver");
			if (Input.GetMouseButtonDown(0) && over != null)
			{
				s_MouseDown = over;
				Send3D(over, "OnMouseDown");
			}
			else if (s_MouseDown != null && Input.GetMouseButton(0)) Send3D(s_MouseDown, "OnMouseDrag");
			if (Input.GetMouseButtonUp(0) && s_MouseDown != null)
			{
				GameObject down = s_MouseDown;
				s_MouseDown = null;
				Send3D(down, "OnMouseUp");
				if (down == over) Send3D(down, "OnMouseUpAsButton");
			}
		}

		// Enter/Stay/Exit to both objects of each pair of colliders whose bounds overlap, one of them with a Rigidbody;
		// trigger messages when either is a trigger, else collision messages.
		static partial void ProcessPhysicsMessages()
		{
			var colliders = new List<Collider>();
			var bodies = new List<Rigidbody>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.InWorld) { colliders.Add(c); bodies.Add(c.attachedRigidbody); }
			var now = new Dictionary<(Collider, Collider), bool>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j] || !a.bounds.Intersects(b.bounds)) continue;
					now[(a, b)] = a.isTrigger || b.isTrigger;
				}
			foreach (var kv in now)
				PairMessage(kv.Key.Item1, kv.Key.Item2, kv.Value, s_Contacts.ContainsKey(kv.Key) ? "Stay" : "Enter");
			foreach (var kv in s_Contacts)
				if (!now.ContainsKey(kv.Key)) PairMessage(kv.Key.Item1, kv.Key.Item2, kv.Value, "Exit");
			s_Contacts = now;
		}

		static void PairMessage(Collider a, Collider b, bool trigger, string phase)
		{
			if (trigger)
			{
				if (a != null && b != null) Send3D(a.gameObject, "OnTrigger" + phase, b);
				if (a != null && b != null) Send3D(b.gameObject, "OnTrigger" + phase, a);
				return;
			}
			if (a != null && b != null) Send3D(a.gameObject, "OnCollision" + phase, Contact(b, a));
			if (a != null && b != null) Send3D(b.gameObject, "OnCollision" + phase, Contact(a, b));
		}

		// What `self` is told about touching `other`: one contact at the middle of the overlap.
		static Collision Contact(Collider other, Collider self)
		{
			Bounds o = other.bounds, s = self.bounds;
			Vector3 lo = Vector3.Max(o.min, s.min), hi = Vector3.Min(o.max, s.max);
			var point = new ContactPoint { point = (lo + hi) * 0.5f, normal = (s.center - o.center).normalized };
			return new Collision { m_Collider = other, m_Contacts = new[] { point } };
		}

		// Each enabled camera on an active object, lowest depth first, tells its behaviours OnPreRender, OnPostRender, then
		// OnRenderImage(source, destination): nothing is drawn, so source is a blank target of the camera's size (active
		// meanwhile) and destination the camera's targetTexture (null: the screen).
		static partial void RenderCameras()
		{
			foreach (Camera c in System.Linq.Enumerable.OrderBy(Camera.allCameras, c => c.depth))
			{
				if (c == null || !c.gameObject.activeInHierarchy) continue;
				// While the camera renders, its target (null for the screen) is the active render texture.
				RenderTexture was = RenderTexture.active;
				RenderTexture.active = c.targetTexture;
				Send3D(c.gameObject, "OnPreRender");
				Send3D(c.gameObject, "OnPostRender");
				RenderTexture.active = was;
				RenderTexture source = new RenderTexture(c.pixelWidth, c.pixelHeight, 24);
				foreach (MonoBehaviour mb in c.GetComponents<MonoBehaviour>())
				{
					if (mb == null || !mb.enabled || !mb.m_Started) continue;
					System.Reflection.MethodInfo m = null;
					for (System.Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
						m = t.GetMethod("OnRenderImage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, new[] { typeof(RenderTexture), typeof(RenderTexture) }, null);
					if (m == null) continue;
					RenderTexture.active = source;
					try { m.Invoke(mb, new object[] { source, c.targetTexture }); }
					catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
				}
				RenderTexture.active = was;
			}
		}

		static partial void AdvanceAnimation()
		{
			float dt = Time.deltaTime;
			foreach (Animation a in Object.FindObjectsOfType<Animation>()) if (a.enabled) a.Advance(dt);
			foreach (Animator a in Object.FindObjectsOfType<Animator>()) if (a.enabled) a.Update(dt);
			foreach (AudioSource s in Object.FindObjectsOfType<AudioSource>()) if (s.enabled) s.Advance(dt);
			foreach (ParticleSystem p in Object.FindObjectsOfType<ParticleSystem>()) p.Advance(dt);
		}
	}
}
