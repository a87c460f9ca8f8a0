// Stand-in for Crystal's SafeArea: the rect covering the screen's safe area, kept for the components
// that align to it.
using UnityEngine;

namespace Crystal
{
    public class SafeArea : MonoBehaviour
    {
        static RectTransform safeRect;

        /// <summary>The live SafeArea's rect; one is made when the scene has none.</summary>
        public static RectTransform saferArea_rectTransfrom
        {
            get
            {
                if (safeRect == null)
                    new GameObject("SafeArea", typeof(RectTransform)).AddComponent<SafeArea>();
                return safeRect;
            }
        }

        void Awake()
        {
            safeRect = GetComponent<RectTransform>();
            Rect area = Screen.safeArea;
            var size = new Vector2(Screen.width, Screen.height);
            safeRect.anchorMin = new Vector2(area.x / size.x, area.y / size.y);
            safeRect.anchorMax = new Vector2(area.xMax / size.x, area.yMax / size.y);
        }
    }
}
