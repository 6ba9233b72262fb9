/*
 * Hands out pooled icon objects by asset name and recycles them. GetSprite reuses a pooled object
 * whose assetName matches, or creates a new one, and lists it as active without loading it, so the
 * caller still calls LoadAsset. Each frame Update ticks the active objects and passes expired ones
 * to ProcessExpiredSprite, which keeps them in the pool while it holds fewer than SPRITE_POOL_SIZE
 * entries. The ExitScene event destroys every active and pooled object.
 */
using System.Collections.Generic;
using UnityEngine;

public class IconManager : ManagerTemplate<IconManager>
{
    /// <summary>
    /// Pool cap: with 12 objects pooled, an expired one is appended, making 13; at 30 the expired
    /// one is not added.
    /// </summary>
    public static int SPRITE_POOL_SIZE = 30;
    private static LinkedList<IconObject> pool = new LinkedList<IconObject>();
    private static LinkedList<IconObject> activeSprites = new LinkedList<IconObject>();
    private static IconCfgLoader iconCfgLoader;
    
    protected override void InitManager()
    {
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, Clear);
    }
    
    /// <summary>
    /// 动态生成的sprite也要走配表加载
    /// </summary>
    private void Start()
    {
        // iconCfgLoader is set only here, so GetBundlePath needs this component's Start to have
        // run first.
        iconCfgLoader = ConfigManager.Get<IconCfgLoader>();
    }

    public static string GetBundlePath(string assetName)
    {
        // A bundle name of "icons" gives "ui/texture/icons.bundle". An unmapped asset logs an
        // error and returns null, and SpriteObject and TextureObject then destroy themselves.
        string bundleName = iconCfgLoader.GetBundleName(assetName);
        if (bundleName == null)
        {
            Debug.LogErrorFormat("{0}该资源没有bundle资源！", assetName);
            return null;
        }
        return string.Format("ui/texture/{0}.bundle", bundleName);
    }

    private static void Clear(GameEventTypes eventType, params object[] args)
    {
        // Destroy marks each object expired and unloads its bundle before the object is unlinked.
        while (activeSprites.Count > 0)
        {
            IconObject spriteObj = activeSprites.First.Value;
            spriteObj.Destroy();
            activeSprites.RemoveFirst();
        }
        while (pool.Count > 0)
        {
            IconObject spriteObj = pool.First.Value;
            spriteObj.Destroy();
            pool.RemoveFirst();
        }
        pool.Clear();
        activeSprites.Clear();
    }

    private void Update()
    {
        if (activeSprites.Count == 0)
            return;

        LinkedListNode<IconObject> curNode = activeSprites.First;
        for (int i = 0; i < activeSprites.Count; i++)
        {
            LinkedListNode<IconObject> nextNode = curNode.Next; // 采用这种形式，是因为当前节点后续可能会被移除活跃链表的

            // Update runs before the Expired check, so an object can expire during its own tick
            // and be pooled in the same frame.
            curNode.Value.Update();
            if (curNode.Value.Expired)
            {
                ProcessExpiredSprite(curNode.Value);
                activeSprites.Remove(curNode);
            }

            curNode = nextNode;
        }
    }

    public static T GetSprite<T>(string assetName) where T : IconObject
    {
        T spriteObj = FetchSpriteObject<T>(assetName);
        if (spriteObj == null)
        {
            return null;
        }

        activeSprites.AddLast(spriteObj);
        return spriteObj;
    }

    #region pooled & active sprites
    private static T FetchSpriteObject<T>(string assetName) where T : IconObject
    {
        T spriteObj = FetchFromPool<T>(assetName);
        if (spriteObj == null)
        {
            spriteObj = CreateSpriteObject<T>(assetName);
        }
        return spriteObj;
    }

    private static T FetchFromPool<T>(string assetName) where T : IconObject
    {
        LinkedListNode<IconObject> curNode = pool.First;
        int poolSize = pool.Count;
        for (int i = 0; i < poolSize; i++)
        {
            LinkedListNode<IconObject> nextNode = curNode.Next;
            // Only the first pooled object with an equal asset name is taken, and it is unlinked
            // so a later fetch cannot return it again.
            if (curNode.Value.assetName == assetName)
            {
                pool.Remove(curNode);
                return curNode.Value as T;
            }
            curNode = nextNode;
        }
        return null;
    }

    private static T CreateSpriteObject<T>(string assetName) where T : IconObject
    {
        // Activator needs T to have a public parameterless constructor; assetName is set here, but
        // nothing is loaded yet.
        T spriteObj = System.Activator.CreateInstance<T>();
        spriteObj.assetName = assetName;
        return spriteObj;
    }

    private static void ProcessExpiredSprite(IconObject spriteObj)
    {
        if (pool.Count < SPRITE_POOL_SIZE)
        {
            pool.AddLast(spriteObj);
        }
        else
        {
            LinkedListNode<IconObject> firstNode = pool.First;
            pool.RemoveFirst();
            firstNode.Value.Destroy();
        }
    }
    #endregion
}
