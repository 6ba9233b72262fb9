/*
 * Animates a vertical strip of digit images that scrolls upward, slows down, and then snaps to a
 * target digit. Awake wraps each child transform in a NumberTrunItem placed one interval lower per
 * index. While playing, Update moves all items up by a speed that drops by 2 every frame. When the
 * top item passes ResetY, it is recycled below the last item and shows the next digit. Once the
 * speed falls to 2 or less, positions are reset and the target digit is shown at the top.
 */
using UnityEngine;
using System.Collections.Generic;
using XLua;
/// <summary>
/// 平滑数字翻动
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class NewNumberTrunView : MonoBehaviour {

    /// <summary>
    /// 重置的Y坐标
    /// </summary>
    public float ResetY;
    /// <summary>
    /// 每个Item间隔的Y坐标
    /// </summary>
    public float IntervalY;
    /// <summary>
    /// This is the sprite name prefix. An empty value makes each item use its built-in default
    /// prefix.
    /// </summary>
    public string HeadString = string.Empty;
    public bool isPlayer;
    /// <summary>
    /// This is the distance moved per frame, reduced by 2 on every frame.
    /// </summary>
    private float currentSpeed;
    private  int showNumber;
    /// <summary>
    /// The order of this list is the top-to-bottom order, and Update rotates it as items are
    /// recycled.
    /// </summary>
    List<NumberTrunItem> childItem = new List<NumberTrunItem>();

    void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            NumberTrunItem item = new NumberTrunItem();
            // IntervalY and HeadString are read here, so they must be set before Awake runs.
            item.Init(transform.GetChild(i), IntervalY, i, HeadString);
            childItem.Add(item);
        }
	}

	void Update () {
        if (!isPlayer)
            return;
        // Starting from 20, the moves are 18, 16 and so on down to 4, which is 8 frames and 88
        // units in total. The next frame reaches 2 and stops.
        currentSpeed -= 2;
        if (currentSpeed <= 2)
        {
            ResetPosition();
            ShowNumber(showNumber);
            isPlayer = false;
        }
        else
        {
            for (int i = 0; i < childItem.Count; i++)
            {
                childItem[i].Move(currentSpeed);
            }
            // After the move, only the first item is checked, so at most one item is recycled per
            // frame.
            NumberTrunItem firstChild = childItem[0];
            if (firstChild.item.localPosition.y > ResetY)
            {
                childItem.Remove(firstChild);
                childItem.Add(firstChild);
                // Once the list has rotated, the item at Count-2 is the previous last item. The
                // recycled item goes one interval below it and shows its digit plus one, so there
                // must be at least two children.
                firstChild.MoveToTail(childItem[childItem.Count - 2]);
            }
        }
    }

    /// <summary>
    /// 开始设置数字翻转
    /// </summary>
    public void PlayMoveNumber(int number,float speed=20)
    {
        // Digits outside 0 to 9 are ignored.
        if (number < 0 || number > 9)
        {
            return;
        }
        // A speed of zero or less shows the digit at once, without animation.
        if (speed <= 0)
        {
            ResetPosition();
            ShowNumber(number);
            return;
        }
        isPlayer = true;
        currentSpeed = speed;
        showNumber = number;
    }

    /// <summary>
    /// 设置数字
    /// </summary>
    /// <param name="number"></param>
    public void ShowNumber(int number)
    {
        for (int i = 0; i < childItem.Count; i++)
        {
            // Child i shows the target plus i, wrapped into 0 to 9. For example, a target of 8
            // gives 8, 9, 0, 1 and so on.
            childItem[i].ShowNumber(childItem[i].ResetNumber(i + number));
        }
    }

    /// <summary>
    /// 重置位置
    /// </summary>
    public void ResetPosition()
    {
        for (int i = 0; i < childItem.Count; i++)
        {
            childItem[i].ResetPosition(i);
        }
    }
}

/// <summary>
/// 数字对象
/// </summary>
class NumberTrunItem
{
    /// <summary>
    /// 数字节点
    /// </summary>
    public Transform item;

    /// <summary>
    /// 显示数字图片
    /// </summary>
    public SImage numberImage;

    /// <summary>
    /// 数字
    /// </summary>
    public int number;
    /// <summary>
    /// 前缀
    /// </summary>
    private string photoHeadStr = string.Empty;
    /// <summary>
    /// 每个数字间距Y
    /// </summary>
    private float intervalY;

    public void Init(Transform trans,float intervalY,int index,string headStr)
    {
        item = trans;
        this.intervalY = intervalY;
        // Each child must have a descendant named "Image" with an SImage.
        numberImage = trans.FindChild("Image").GetComponent<SImage>();

        if (string.IsNullOrEmpty(headStr))
        {
            photoHeadStr = "zhandouli_";
        }
        else
        {
            photoHeadStr = headStr;
        }
        ResetPosition(index);
    }

    /// <summary>
    /// Item i sits i intervals below zero on the y axis, while its x is kept.
    /// </summary>
    public void ResetPosition(int index)
    {
        item.localPosition = new Vector3(item.localPosition.x, intervalY * index * -1, 0);
    }
    public void ShowNumber(int number)
    {
        this.number = number;
        // The sprite name is the prefix followed by the digit.
        numberImage.SetSpriteName(string.Format("{0}{1}",photoHeadStr, number));
    }

    public bool Move(float y)
    {
        item.localPosition = new Vector3(item.localPosition.x, item.localPosition.y + y, 0);
        return true;
    }

    public void MoveToTail(NumberTrunItem tail)
    {
        item.localPosition = new Vector3(item.localPosition.x, tail.item.localPosition.y - intervalY, 0);
        ShowNumber(ResetNumber(tail.number+1));
    }
    /// <summary>
    /// Only one subtraction is done, so inputs from 0 to 19 map into 0 to 9.
    /// </summary>
    public int ResetNumber(int number)
    {
        if (number > 9)
            number -= 10;
        return number;
    }
}
