// Stand-in for the Unity engine (no engine runs here): the host's UI input (Player.Click, PointerEnter, PointerExit),
// what the EventSystem would do on a real pointer.
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Player
    {
        /// <summary>
        /// Clicks a UI element: a Button runs its onClick, a Toggle flips isOn. Only an element whose GameObject is active
        /// in the hierarchy, that is enabled and interactable, takes the click. Returns whether it did.
        /// </summary>
        public static bool Click(Selectable ui)
        {
            if (ui == null || !ui.isActiveAndEnabled || !ui.interactable) return false;
            if (ui is Button button)
            {
                button.onClick.Invoke();
                return true;
            }
            if (ui is Toggle toggle)
            {
                toggle.isOn = !toggle.isOn;
                return true;
            }
            return false;
        }

        /// <summary>The pointer enters ui: OnPointerEnter on each of its active, enabled IPointerEnterHandler components.</summary>
        public static void PointerEnter(GameObject ui)
        {
            foreach (var component in Receivers(ui))
                if (component is IPointerEnterHandler handler)
                    handler.OnPointerEnter(new PointerEventData());
        }

        /// <summary>The pointer leaves ui: OnPointerExit on each of its active, enabled IPointerExitHandler components.</summary>
        public static void PointerExit(GameObject ui)
        {
            foreach (var component in Receivers(ui))
                if (component is IPointerExitHandler handler)
                    handler.OnPointerExit(new PointerEventData());
        }

        // As the EventSystem sends events: only to an active GameObject, and only to behaviours that are enabled.
        static Component[] Receivers(GameObject ui)
        {
            if (ui == null || !ui.activeInHierarchy) return new Component[0];
            var components = ui.GetComponents<Component>();
            for (int i = 0; i < components.Length; i++)
                if (components[i] is Behaviour behaviour && !behaviour.enabled)
                    components[i] = null;
            return components;
        }
    }
}
