/*
 * A base class for pooled list cells that caches its own components on Awake and can host nested
 * child cells taken from the same pool. GetChild fetches a child from pool, pins it to the
 * top-left of this cell and records it in childcells. Reset walks that list depth-first, returns
 * every child to the pool under the index it was fetched with, and then empties the list. The pool
 * field must be assigned before either method is used.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
/// <summary>
/// Loop list view item cell.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public abstract class LoopViewPoolCell :MonoBehaviour{
    /// <summary>
    /// This is the pool that child cells are fetched from and returned to.
    /// </summary>
    [HideInInspector]
    public LoopViewPool pool;
    [HideInInspector]
    public RectTransform cacheRectTransform;
    [HideInInspector]
    public GameObject cacheObejct;
    [HideInInspector]
    public Transform cacheTransform;
    [HideInInspector]
    public LayoutElement cacheLayoutElement;

    public abstract void Init();//初始化

   
    /// <summary>
    /// Children are kept here so that Reset can return them to the pool.
    /// </summary>
    [HideInInspector]
    public List<LoopViewPoolCell> childcells= new List<LoopViewPoolCell>();//子节点列表
    /// <summary>
    /// The index a cell was fetched with from the pool. It stays -1 until GetChild sets it.
    /// </summary>
    [HideInInspector]
    public int childindex = -1;//子节点位?

    private void Awake()
    {
        cacheRectTransform = GetComponent<RectTransform>();
        cacheLayoutElement = GetComponent<LayoutElement>();
        cacheObejct = gameObject;
        cacheTransform = transform;
    }
    // Use this for initialization
    public virtual void OnStart () {

    }
    public virtual void Reset()
    {
        if (childcells.Count > 0)
        {
            foreach (var child in childcells)
            {
               child.Reset();
                // Each child is reset first, so grandchildren go back to the pool before their
                // parent.
                pool.PutChild(child, child.childindex);
            }

        }
        childcells.Clear();
    }

    /// <summary>
    /// 清单调用
    /// </summary>
    protected T ReadManifest<T>(string jsondata)
    {
        return PanelManager.ReadManifest<T>(jsondata, cacheTransform);
    }
    /// <summary>
    /// 取子类
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public virtual T GetChild<T>(int index) where T : LoopViewPoolCell
    {
        // The child is activated and its anchors and pivot are set to the top-left corner of this
        // cell, with zero offset and unit scale.
        T node = pool.FetchChild<T>(index);
        node.childindex = index;
        node.cacheObejct.SetActive(true);
        node.cacheRectTransform.anchorMax = Vector2.up;
        node.cacheRectTransform.anchorMin = Vector2.up;
        node.cacheRectTransform.pivot = Vector2.up;
        node.cacheRectTransform.anchoredPosition = Vector2.zero;
        node.cacheRectTransform.localScale = Vector3.one;
        // worldPositionStays is false, so the anchored values set above stay as they are in this
        // cell's space.
        node.cacheTransform.SetParent(cacheTransform, false);
        childcells.Add(node);
        return node;
    }
}
