using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Parallax background: while active, each layer slides left at its own speed and, when it has
/// moved a whole width, jumps back by that width so it repeats without a seam.
/// </summary>
public class ScrollerLayered : MonoBehaviour
{
    [System.Serializable]
    public class ScrollerLayer
    {
        public Transform layerTransform;
        public float speed;
        /// <summary>
        /// Zero keeps the layer from wrapping.
        /// </summary>
        public float width;
    }

    [Header("Scroller Settings")]
    public bool isActive;
    public List<ScrollerLayer> scrollerLayers = new List<ScrollerLayer>();

    void Update()
    {
        if (!isActive)
            return;

        foreach (ScrollerLayer scrollerLayer in scrollerLayers)
        {
            Vector3 position = scrollerLayer.layerTransform.localPosition;
            position.x -= scrollerLayer.speed * Time.deltaTime;

            if (scrollerLayer.width > 0f && position.x <= -scrollerLayer.width)
            {
                position.x += scrollerLayer.width;
            }

            scrollerLayer.layerTransform.localPosition = position;
        }
    }
}
