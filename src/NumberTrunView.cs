/*
 * Spins ten digit transforms, named 0 to 9, upward and then snaps them so a chosen digit rests at
 * originY. StartNumberTurn sets the target and the duration. Each Update then recycles the highest
 * digit that is past MaxY to below the lowest one, and on every IntervalTime tick raises all
 * digits by currentSpeed. When the elapsed time exceeds the duration, MoveComplete lays all ten
 * digits out around the target and fires the one-shot TurnComplete callback.
 */
using UnityEngine;
using XLua;

/// <summary>
/// 数字翻动完成的回掉
/// </summary>
public delegate void TurnComplete();

/// <summary>
/// 数字翻转
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class NumberTurnView : MonoBehaviour
{
    /// <summary>
    /// 0～9数字数量
    /// </summary>
    public const int NUMBER_COUNT = 10;

    /// <summary>
    /// 开始翻转速度
    /// </summary>
    public float StartSpeed = 20;

    /// <summary>
    /// 时间间隔
    /// </summary>
    public float IntervalTime = 0.01f;

    /// <summary>
    /// 每次移动的Y坐标
    /// </summary>
    public float IntervalY = 37;

    /// <summary>
    /// 原始Y坐标
    /// </summary>
    public float originY;

    /// <summary>
    /// 数字集合
    /// </summary>
    private Transform[] numberAry = new Transform[NUMBER_COUNT];

    /// <summary>
    /// 当前速度
    /// </summary>
    private float currentSpeed = 60;

    /// <summary>
    ///播放中
    /// </summary>
    private bool isPlay;

    /// <summary>
    /// 时间间隔经过时间
    /// </summary>
    private float passTime;

    /// <summary>
    /// 翻动所用时间
    /// </summary>
    private float allPassTime;

    /// <summary>
    /// 翻动总时间
    /// </summary>
    private float allTime;

    /// <summary>
    /// 当前数字
    /// </summary>
    private int currentNumberIndex;

    /// <summary>
    /// 最大Y坐标
    /// </summary>
    private float MaxY;

    /// <summary>
    /// This callback is invoked once per completion and then cleared, so it must be assigned again
    /// for each turn.
    /// </summary>
    public TurnComplete TurnComplete;

    /// <summary>
    /// 启动和初始化
    /// </summary>
    void Awake()
    {
        // The children must be named "0" to "9", so that array index equals digit value.
        for (int i = 0; i < NUMBER_COUNT; i++)
        {
            numberAry[i] = transform.FindChild(i.ToString());
        }
        currentNumberIndex = 0;
        // A digit whose y is above this line, one interval above originY, becomes a candidate for
        // recycling to the bottom.
        MaxY = originY + 1 * IntervalY;
    }


    /// <summary>
    /// 物理循环
    /// </summary>
    void Update()
    {
        if (!isPlay)
            return;
        // Recycling runs every frame, before the movement tick, and moves at most one digit per
        // frame.
        balanceNumbers();
        passTime += Time.deltaTime;
        allPassTime += Time.deltaTime;
        // Completion is checked before the movement tick, so the last partial interval does not
        // move the digits.
        if (allPassTime > allTime)
        {
            MoveComplete();
        }
        else if (passTime > IntervalTime)
        {
            // The interval timer is reset instead of being reduced by IntervalTime, so the
            // leftover time is discarded and ticks can run slightly slower than IntervalTime.
            passTime = 0;
            MoveNumbers();

            // Once more than a third of allTime has passed, the speed is set to StartSpeed.
            if (allPassTime * 3 > allTime)
            {
                currentSpeed = StartSpeed;
            }
            else if (allPassTime * 2 > allTime)
            {
                currentSpeed = StartSpeed / 2;
            }
            else if (allPassTime > allTime)
            {
                MoveComplete();

            }
        }
    }

    /// <summary>
    /// 开始翻转
    /// </summary>
    /// <param name="value">数字</param>
    /// <param name="time">时间</param>
    public void StartNumberTurn(int value, float time)
    {
        // Only a single digit can be shown, so anything else is logged and ignored.
        if (value < 0 || value > 9)
        {
            Debug.LogError("not support number.");
            return;
        }
        currentNumberIndex = value;
        // A time of zero or less snaps straight to the final layout, which also fires
        // TurnComplete.
        if (time <= 0)
        {
            MoveComplete();
            return;
        }
        // The timers are not cleared here. They are zeroed by the previous MoveComplete.
        isPlay = true;
        currentSpeed = StartSpeed;
        allTime = time;
    }

    /// <summary>
    /// 移动
    /// </summary>
    private void MoveNumbers()
    {
        for (int i = 0; i < NUMBER_COUNT; i++)
        {
            Vector3 v = numberAry[i].localPosition;
            float vy = v.y + currentSpeed;
            numberAry[i].localPosition = new Vector3(v.x, vy, v.z);
        }
    }

    /// <summary>
    /// 平衡数字
    /// </summary>
    private void balanceNumbers()
    {
        // The lowest y among all ten digits becomes the point to stack below.
        float minY = float.MaxValue;
        for (int i = 0; i < NUMBER_COUNT; i++)
        {
            if (numberAry[i].localPosition.y < minY)
            {
                minY = numberAry[i].localPosition.y;
            }
        }
        float maxY = float.MinValue;
        int maxIndex = -1;
        for (int i = 0; i < NUMBER_COUNT; i++)
        {
            Vector3 v = numberAry[i].localPosition;
            // Of the digits above MaxY, only the highest one is picked.
            if (v.y > MaxY)
            {
                if (v.y > maxY)
                {
                    maxY = v.y;
                    maxIndex = i;
                }
            }
        }
        if (maxIndex >= 0)
        {
            // The picked digit is placed one interval below the lowest digit, which keeps the
            // strip continuous.
            numberAry[maxIndex].localPosition = new Vector3(numberAry[maxIndex].localPosition.x, minY - IntervalY, numberAry[maxIndex].localPosition.z);
        }
    }

    /// <summary>
    /// 翻动完成
    /// </summary>
    public void MoveComplete()
    {
        // This is the final layout. The target sits at originY, the next four digits go below it,
        // and the other five are stacked above.
        int index = 0;
        for (int i = 0; i < 5; i++)
        {
            // For a target of 7, digits 7, 8, 9, 0 and 1 go to originY minus 0 to 4 intervals.
            index = formatIndex(currentNumberIndex + i);
            Vector3 v = numberAry[index].localPosition;

            numberAry[index].localPosition = new Vector3(v.x, originY - i * IntervalY, v.z);
        }
        // This is the digit after the last one placed below. For target 7 it is 2.
        index = formatIndex(index + 1);
        for (int i = 0; i < 5; i++)
        {
            int indexOff = formatIndex(index + i);
            Vector3 v = numberAry[indexOff].localPosition;
            // Continuing the example, digits 2 to 6 go to originY plus 5 down to plus 1 intervals,
            // so digit 6 sits directly above the target.
            numberAry[indexOff].localPosition = new Vector3(v.x, originY + (5 - i) * IntervalY, v.z);
        }
        isPlay = false;
        passTime = 0;
        allPassTime = 0;
        if (TurnComplete != null)
        {
            TurnComplete();
            // The callback is cleared after it is invoked, so a later completion does not fire it
            // again.
            TurnComplete = null;
        }
    }

    private int formatIndex(int index)
    {
        // Only one subtraction is done. The largest input from MoveComplete is 13, which maps to
        // 3.
        if (index > 9)
            index -= NUMBER_COUNT;
        return index;
    }
}
