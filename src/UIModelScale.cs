/*
 * Shrinks a whole subtree uniformly when the screen is narrower than the design aspect ratio.
 * Awake records every descendant's starting scale, including the root's, and Start applies the
 * factor once. A 16:9 design (≈1.778) on a 4:3 screen (≈1.333) gives 0.75. Wider screens keep
 * their original scales.
 */
using System.Collections.Generic;
using UnityEngine;
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UIModelScale : MonoBehaviour 
{

    public float designWidth = 1920F;        // 设计界面的宽度
    public float designHeight = 1080F;       // 设计界面的高度

    private class ScaleData
    {
        public Transform transform;
        public Vector3 beginScale = Vector3.one;
    }
    private List<ScaleData> m_list = new List<ScaleData>();

    private void Awake()
    {
        Transform[] trans = transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trans.Length; ++i)
        {
            m_list.Add(new ScaleData() { transform = trans[i], beginScale = trans[i].localScale });
        }
    }

    private void Start()
    {
        float designCmp = designWidth / designHeight;
        float screenCmp = (float)Screen.width / (float)Screen.height;

        foreach (ScaleData data in m_list)
        {
            // Skips entries whose Transform was destroyed between Awake and Start.
            if (data.transform != null )
            {
                if (screenCmp < designCmp)
                {
                    float scale = screenCmp / designCmp;
                    data.transform.localScale = data.beginScale * scale;
                }
                else
                {
                    data.transform.localScale = data.beginScale;
                }
            }
        }
    }
}
