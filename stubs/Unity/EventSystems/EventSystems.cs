// Stand-in for the engine: UnityEngine.EventSystems; no UI raycasting, so nothing is found under the pointer.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        static EventSystem() => Engine.Resetting += () => current = null;
        void OnEnable() => current = this;
        void OnDisable() { if (current == this) current = null; }
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();
        public bool IsPointerOverGameObject() => false;
    }

    public class PointerEventData
    {
        /// <summary>
        /// The event system given here is not kept, unlike Unity's PointerEventData, which stores
        /// it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
