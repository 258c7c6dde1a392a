// Stand-in for the Unity engine: the host's pointer click on a UI object (what the input module does for a mouse click).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		// Pointer down, up and click, each sent like Unity's ExecuteHierarchy: to the enabled handlers on
		// the object, or on its nearest ancestor that has one. The object also becomes EventSystem.current's
		// selected object. Nothing happens when it is not active in the hierarchy. An exception thrown by a
		// handler is logged, as Unity does, and the click goes on.
		public static void Click(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return;
			EventSystem es = EventSystem.current;
			if (es != null) es.SetSelectedGameObject(go);
			PointerEventData data = new PointerEventData(es);
			data.position = Input.mousePosition;
			data.pointerCurrentRaycast = new RaycastResult { gameObject = go };
			Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
			Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
			Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
		}

		static void Send<T>(GameObject go, Action<T> call) where T : class
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				bool found = false;
				foreach (T h in t.gameObject.GetComponents<T>())
				{
					Behaviour b = h as Behaviour;
					if ((object)b != null && (b == null || !b.enabled || !b.gameObject.activeInHierarchy)) continue;
					found = true;
					try { call(h); }
					catch (Exception e) { Debug.LogException(e); }
				}
				if (found) return;
			}
		}
	}
}
