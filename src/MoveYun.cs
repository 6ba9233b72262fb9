/*
 * Slides this object 200 units in the chosen direction while fading it from alpha 1 to 0, then
 * deactivates it. TweenPlay builds the start and end positions from the current anchored position
 * of m_myPos, and drives the SimpleTween component on the same object, if there is one.
 * OnTweenComplete is subscribed to the tween's finish event and is removed again in OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 云框滑动
/// </summary>
public class MoveYun : MonoBehaviour {
    public MoveYun.MoveType m_moveType = MoveYun.MoveType.UP;
    public RectTransform m_myPos;

    /// <summary>
    /// These are the absolute positions given to the tween, and they are rebuilt on each play.
    /// </summary>
    List<Vector2> ListPos = new List<Vector2>();
    /// <summary>
    /// The alpha keyframes go from fully opaque to fully transparent.
    /// </summary>
    private List<float> alphaList = new List<float>() { 1, 0 };
    /// <summary>
    /// 移动类型
    /// </summary>
    public enum MoveType
    {
        UP = 1,
        Dowm = 2,
        Left = 3,
        Right = 4
    }
    private SimpleTween tween;
    void Awake()
    {

    }

	void Start () {
        
    }

    /// <summary>
    /// Returns offsets relative to the start: zero, then 200 units along the chosen direction. An
    /// unlisted value yields an empty list.
    /// </summary>
    List<Vector2> GetLastPos() {
        List<Vector2> tempList = new List<Vector2>();

        switch (m_moveType)
        {
            case MoveType.UP:
                tempList = new List<Vector2> { new Vector2(0, 0), new Vector2(0, 200) };
                break;
            case MoveType.Dowm:
                tempList = new List<Vector2> { new Vector2(0, 0), new Vector2(0, -200) };
                break;
            case MoveType.Left:
                tempList = new List<Vector2> { new Vector2(0, 0), new Vector2(-200, 0) };
                break;
            case MoveType.Right:
                tempList = new List<Vector2> { new Vector2(0, 0), new Vector2(200, 0) };
                break;
            default:
                break;
        }
        return tempList;
    }

    /// <summary>
    /// The whole object is hidden once the tween finishes.
    /// </summary>
    void OnTweenComplete() {
        this.transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// 滑动
    /// </summary>
    public void TweenPlay()
    {
        ListPos.Clear();
        List<Vector2> arrList = GetLastPos();
        for (var i = 0; i < arrList.Count; i++)
        {
            // Each offset is added to the current anchored position. For example, a start at (10,
            // 50) with UP gives (10, 50) and then (10, 250).
            var pos = new Vector2(m_myPos.anchoredPosition.x + arrList[i].x, m_myPos.anchoredPosition.y + arrList[i].y);
            ListPos.Add(pos);
        }

        // If the object has no SimpleTween, nothing is played and the object stays active.
        tween = this.GetComponent<SimpleTween>();
        if (tween != null)
        {
            tween.onFinish.AddListener(OnTweenComplete);
            tween.SetTweenPosition(ListPos);
            tween.SetTweenAlpha(alphaList);
            tween.Play();
        }
    }
    void OnDisable()
    {
        if (tween != null) {
            tween.onFinish.RemoveListener(OnTweenComplete);
        }
    }

    void Update () {
        
    }
} 
