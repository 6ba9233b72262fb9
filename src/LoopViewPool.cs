/*
 * Keeps one stack of reusable item cells and one stack per child prefab index, each created on
 * first use. Fetch pops a live cell and reactivates it. Otherwise it instantiates the prefab under
 * the pool and sets its cached references, then Init and OnStart, which run only on creation. Put
 * hides a cell, moves it back under the pool and pushes it once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of list cells. Items are made from the UI prefab "prefabName", child cells from
/// "childPrefabNames[index]" (both loaded through PanelManager). A new cell is parented under the
/// pool, gets pool set and Init then OnStart run once; returned cells are hidden under the pool and reused.
/// </summary>
public class LoopViewPool : MonoBehaviour
{
    public string prefabName;
    public string[] childPrefabNames;

    private readonly Stack<LoopViewPoolCell> m_items = new Stack<LoopViewPoolCell>();
    private readonly Dictionary<int, Stack<LoopViewPoolCell>> m_children = new Dictionary<int, Stack<LoopViewPoolCell>>();

    public T FetchItem<T>() where T : LoopViewPoolCell
    {
        // The as-cast returns null when the cell is not a T.
        return Fetch(m_items, prefabName) as T;
    }

    public void PutItem(GameObject go)
    {
        // Objects without a LoopViewPoolCell are not pooled.
        LoopViewPoolCell cell = go == null ? null : go.GetComponent<LoopViewPoolCell>();
        if (cell != null)
        {
            Put(m_items, cell);
        }
    }

    /// <summary>
    /// T is not used; this behaves like PutItem(go).
    /// </summary>
    public void PutItem<T>(GameObject go) where T : LoopViewPoolCell
    {
        PutItem(go);
    }

    public T FetchChild<T>(int index) where T : LoopViewPoolCell
    {
        // An index outside childPrefabNames logs an error and returns null.
        if (childPrefabNames == null || index < 0 || index >= childPrefabNames.Length)
        {
            Debug.LogErrorFormat("{0}: no child prefab {1}", name, index);
            return null;
        }
        return Fetch(GetChildStack(index), childPrefabNames[index]) as T;
    }

    public void PutChild(LoopViewPoolCell cell, int index)
    {
        if (cell != null)
        {
            Put(GetChildStack(index), cell);
        }
    }

    private Stack<LoopViewPoolCell> GetChildStack(int index)
    {
        Stack<LoopViewPoolCell> stack;
        if (!m_children.TryGetValue(index, out stack))
        {
            stack = new Stack<LoopViewPoolCell>();
            m_children[index] = stack;
        }
        return stack;
    }

    private LoopViewPoolCell Fetch(Stack<LoopViewPoolCell> stack, string prefab)
    {
        // Destroyed cells compare equal to null in Unity, so they are popped and skipped.
        while (stack.Count > 0)
        {
            LoopViewPoolCell pooled = stack.Pop();
            if (pooled != null)
            {
                pooled.cacheObejct.SetActive(true);
                return pooled;
            }
        }
        // Returns null when the prefab fails to load. InstantiateNextItem then returns null and
        // the scroll view stops adding rows.
        GameObject template = PanelManager.LoadPrefab(prefab);
        if (template == null)
        {
            return null;
        }
        GameObject go = Object.Instantiate(template, transform, false);
        go.name = template.name;
        go.SetActive(true);
        LoopViewPoolCell cell = go.GetComponent<LoopViewPoolCell>();
        // A prefab without a cell component is destroyed rather than pooled.
        if (cell == null)
        {
            Debug.LogErrorFormat("UI prefab {0} has no LoopViewPoolCell", prefab);
            Destroy(go);
            return null;
        }
        cell.pool = this;
        cell.cacheObejct = go;
        cell.cacheTransform = go.transform;
        cell.cacheRectTransform = go.GetComponent<RectTransform>();
        cell.cacheLayoutElement = go.GetComponent<UnityEngine.UI.LayoutElement>();
        // Reused cells skip Init and OnStart, so handlers reset them themselves, as OnChatShow
        // does with cell.Reset.
        cell.Init();
        cell.OnStart();
        return cell;
    }

    private void Put(Stack<LoopViewPoolCell> stack, LoopViewPoolCell cell)
    {
        // A cell put twice is pushed only once, so it cannot be fetched for two rows.
        if (stack.Contains(cell))
        {
            return;
        }
        cell.cacheObejct.SetActive(false);
        // false keeps the cell's local layout values when it moves back under the pool.
        cell.cacheTransform.SetParent(transform, false);
        stack.Push(cell);
    }
}
