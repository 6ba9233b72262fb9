/*
 * Splits a non-negative integer into its decimal digits and sizes a horizontal looping scroll view
 * to the number of digits. PlayMoveNumber stores the digits, the speed and the immediate flag, and
 * sets the playing flag. Update clears that flag once numberChild is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using XLua;
/// <summary>
/// 数字循环滑动父级
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class NewNumberTrunViewParent:MonoBehaviour
{
    /// <summary>
    /// Holds one entry per decimal digit, most significant digit first.
    /// </summary>
    private int[] numberList;//翻转数字集合
    private bool trunImmediate;//是否平滑数字
    private bool isPlaying;
    private float trunSpeed = 20;
    public LoopHorizontalScrollView ScrollView;
    List<NewNumberTrunView> numberChild = new List<NewNumberTrunView>();
    void Start () {

        if (ScrollView != null)
        {
            // The show handler is registered here, so cells shown before Start do not reach it.
            ScrollView.ItemShowHandler = OnItemShowHandle;
        }
        Debug.Log(trunImmediate);
        Debug.Log(trunSpeed);
    }
    void OnItemShowHandle(LoopViewPoolCell cell,int index)
    {
    }


    void Update () {
        if (!isPlaying)
            return;
        if (numberChild == null || numberChild.Count <= 0)
            isPlaying = false;
    }

    /// <summary>
    /// 翻动数字
    /// </summary>
    /// <param name="number">数字</param>
    /// <param name="immediate">是否立即完成</param>
    public void PlayMoveNumber(int number,bool immediate=false,float speed=20)
    {
        trunSpeed = speed;
        trunImmediate = immediate;
        numberChild.Clear();
        isPlaying = true;
        // The digits come from the decimal string, so 305 becomes 3, 0 and 5. The scroll view is
        // then resumed with that many items.
        string strNumber = number.ToString();
        //格式化数组
        numberList = new int[strNumber.Length];
        for (int i = 0; i < strNumber.Length; i++)
        {
            numberList[i] = GameConvert.IntConvert(strNumber[i].ToString());
        }
        //摄者大小
        ScrollView.Resume(strNumber.Length);
    }
}
