/*
 * Runs a guild banquet screen that has a timed quiz and a one-time drink purchase. Init reads the
 * manifest and wires the buttons. OnStart fills the player count, experience bonus, finish time
 * and drinking stats from the scene object. Register subscribes to the server's quiz refresh,
 * result and finish messages and to scene property and record changes. Each refresh shuffles the
 * four answers into slots and records them in m_answerDic, which answer clicks and result messages
 * both read. OnUpdate runs two countdowns: one for the current question and one for the whole
 * quiz, which then counts down to scene close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class FactionBanquetPanel : UIBase
{
    /// <summary>
    /// Serialized manifest data that Init parses into manifest; the attribute binds it to
    /// FactionBanquetPanelManifest.
    /// </summary>
    [UIComponentManifest(typeof(FactionBanquetPanelManifest))]
    public string panelData;
    private FactionBanquetPanelManifest manifest;

    /// <summary>
    /// Rule config for the current question, looked up from the question's Type each time a
    /// question is refreshed.
    /// </summary>
    private QuestionRuleCfg m_curRule;
    /// <summary>
    /// Stays null until RefreshQuestion receives a positive question ID, and OnQuestion relies on
    /// that null to refuse opening the quiz view.
    /// </summary>
    private QuestionBankCfg m_curQuestion;

    /// <summary>
    /// Seconds left on the current question, counted down by Time.deltaTime in UpdateRestTime; zero
    /// or below hides the countdown.
    /// </summary>
    private float m_restTime;
    /// <summary>
    /// Server-time value at which the whole quiz ends, set by SetFinishTime; it is divided by 1000
    /// when compared with server time.
    /// </summary>
    private long m_finishTime;

    /// <summary>
    /// Used only to read SellValue for the price shown in the drink confirmation dialog.
    /// </summary>
    private const int WINE_STORE_ID = 2005;                             //问答小店酒水的StoreToken

    /// <summary>
    /// Maps a slot index (child index under manifest.Answers) to the answer placed there; it stays
    /// empty until the first question, so OnChooseAnswer ignores clicks until then.
    /// </summary>
    private Dictionary<int, Answer> m_answerDic = new Dictionary<int, Answer>();
    /// <summary>
    /// Read once in Init from the scene's FinishTime; OnPropertyChanged does not update it.
    /// </summary>
    private long m_sceneCloseTime;

    protected override void Init()
    {
        // Must run before anything else, because every later call goes through manifest.
        manifest = this.ReadManifest<FactionBanquetPanelManifest>(panelData);

        SetButton(manifest.questionBtn, EventTriggerType.PointerClick, OnQuestion); //开启问答界面
        SetButton(manifest.drinkBtn, EventTriggerType.PointerClick, OnDrink);       //喝酒按钮
        SetButton(manifest.questionExitBtn,EventTriggerType.PointerClick, OnQuestionExit);  //退出问答界面

        // Every answer child gets the same handler, and OnChooseAnswer tells them apart by sibling
        // index, so the child order must match the slot keys that RandomQuestions assigns.
        for (int i = 0; i < manifest.Answers.childCount; ++i)   //四个选项
        {
            TriggerListener listener = manifest.Answers.GetChild(i).GetComponent<TriggerListener>();
            SetButton(listener, EventTriggerType.PointerClick, OnChooseAnswer);
        }

        m_sceneCloseTime = NetObjectManager.Scene.GetProperty<long>("FinishTime", 0);
    }

    //开启问答界面
    private void OnQuestion(EventTriggerType type, GameObject go)
    {
        // Only RefreshQuestion sets m_curQuestion, and only for a positive ID, so before the first
        // question the button shows a message instead of opening the view.
        if (m_curQuestion == null)
        {
            GameItemUtil.ShowSystemMessageByLanguage("FactionBanquetPanel_4");
            return;
        }

        SetObjectActive(manifest.questionGo.gameObject, true);
    }

    //退出问答界面
    private void OnQuestionExit(EventTriggerType type, GameObject go)
    {
        SetObjectActive(manifest.questionGo.gameObject, false);
    }

    protected override void OnStart()
    {
        // Fills the panel from current scene state; later changes arrive through the handlers in
        // Register.
        InitData();
        InitDrinkingData();
    }

    protected override void OnUpdate()
    {
        UpdateRestTime();           //问答结束到问答页面自动关闭的倒计时
        UpdateTotalRestTime();      //问答开启到结束的倒计时 
    }

    protected override void Register()
    {
        // Each subscription here must be removed with the same delegate in UnRegister, or the
        // handlers keep firing after the panel is gone.
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_QUESTION_REFRESH, OnQuestionRefresh);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_QUESTION_FINISH, OnQuestionFinish);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_QUESTION_RESULT, OnQuestionResult);

        NetObjectManager.Scene.RegisterPropertyChange(OnPropertyChanged);
        // This fires for every row of the drinking record; OnDrinkingRecChanged filters to the
        // main player's row.
        NetObjectManager.Scene.RegisterRecordChange(QUESTION_DRINKING_REC_PTR, OnDrinkingRecChanged);
    }

    protected override void UnRegister()
    {
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_QUESTION_REFRESH, OnQuestionRefresh);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_QUESTION_FINISH, OnQuestionFinish);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_QUESTION_RESULT, OnQuestionResult);

        NetObjectManager.Scene.UnregisterPropertyChange(OnPropertyChanged);
        NetObjectManager.Scene.UnregisterRecordChange(QUESTION_DRINKING_REC_PTR, OnDrinkingRecChanged);
    }

    protected override void Destroy()
    {
    }

    /// <summary>
    /// 初始化Panel数据，包括人数和饮酒次数
    /// </summary>
    private void InitData()
    {
        NetObject scene = NetObjectManager.Scene;
        int palyerCount = scene.GetProperty<int>("PlayerCount", 0);
        SetText(manifest.playerCountText, palyerCount);
        int expBouns = NetObjectManager.Scene.GetProperty<int>("ExpBonusRate", 0);
        // Integer division drops the remainder: 2550 gives 25 in expAddText and 125 in
        // expAddText2.
        SetText(manifest.expAddText2, expBouns / 100 + 100);
        SetText(manifest.expAddText, expBouns / 100);

        SetFinishTime();

    }

    /// <summary>
    /// 计算该场次问答的结束时间
    /// </summary>
    private void SetFinishTime()
    {
        // The finish time is derived from the guild question rule: (AskTime + IntervalTime) per
        // question, multiplied by the number of rounds still to run.
        int questionIndex = NetObjectManager.Scene.GetProperty<int>("QuestionIndex", 0);
        int questionId = NetObjectManager.Scene.GetProperty<int>("QuestionID", 0);
        // Index 0 with a live question means the first round has just begun, so every round is
        // still ahead.
        if (questionIndex <= 0 && questionId > 0)   //意味着刚开始
        {
            QuestionRuleCfg cfg = ConfigManager.Get<QuestionRuleCfgLoader>().GetConfig((int)SceneDataManager.QUESTION_TYPE.QUESTION_TYPE_GUILD);
            long startTime = NetObjectManager.Scene.GetProperty<long>("QuesStartTime", 0);
            // Example: with AskTime 20000, IntervalTime 10000 and QuestionNum 10, the finish time
            // is startTime + 300000.
            m_finishTime = startTime + (cfg.AskTime + cfg.IntervalTime) * cfg.QuestionNum;
        }
        else
        {
            QuestionRuleCfg cfg = ConfigManager.Get<QuestionRuleCfgLoader>().GetConfig((int)SceneDataManager.QUESTION_TYPE.QUESTION_TYPE_GUILD);
            long startTime = NetObjectManager.Scene.GetProperty<long>("QuesStartTime", 0);
            if (questionId <= 0)                    //所有问答完成
            {
                // With no live question the current round is not counted; index 10 of 10 gives
                // startTime + 0, so the quiz reads as finished.
                m_finishTime = startTime + (cfg.AskTime + cfg.IntervalTime) * (cfg.QuestionNum - questionIndex);
            }
            else
            {
                // A live question counts its own round too; with index 3 of 10 and a 30000 round,
                // the finish time is startTime + 8 × 30000.
                m_finishTime = startTime + (cfg.AskTime + cfg.IntervalTime) * (cfg.QuestionNum - questionIndex + 1);
            }
        }

        // When no time remains, the status view is swapped for the finish view; OnQuestionFinish
        // makes the same switch when the server message arrives.
        bool isFinished = (m_finishTime - ServerTimeManager.GetServerTime()) / 1000.0f <= 0;
        SetObjectActive(manifest.statueView.gameObject, !isFinished);
        SetObjectActive(manifest.finishView.gameObject, isFinished);
    }

    /// <summary>
    /// 更新问答页面的倒计时，如果为结束，就是页面自动关闭的倒计时
    /// </summary>
    private void UpdateTotalRestTime()
    {
        // Recomputed every frame from server time, so it needs no stored countdown.
        float second = (m_finishTime - ServerTimeManager.GetServerTime()) / 1000.0f;
        if (second <= 0)            //问答结束
        {
            float closeSec = (m_sceneCloseTime - ServerTimeManager.GetServerTime()) / 1000.0f;
            // Clamped so that the close countdown shows zero rather than a negative time once the
            // close time has passed.
            closeSec = Mathf.Max(0, closeSec);
            string timeStr = GameItemUtil.TimeFloatParseString(closeSec);
            SetText(manifest.CloseTimeText, GameItemUtil.GetLanguageThenFormat("FactionBanquetPanel_text_16", timeStr));
        }
        else
        {
            string str = GameItemUtil.TimeFloatParseString(second);
            SetText(manifest.totalTime, str);
        }
    }

    /// <summary>
    /// Only PlayerCount and ExpBonusRate are handled; other scene properties fall through the
    /// switch.
    /// </summary>
    private void OnPropertyChanged(NetObject netObj, string propName, object oldVal, object newVal)
    {
        switch (propName)
        {
            case "PlayerCount":
                SetText(manifest.playerCountText, newVal);
                break;
            case "ExpBonusRate":
                // Uses the same bonus display formula as InitData, so the two views stay
                // consistent.
                int expBouns = GameConvert.IntConvert(newVal);
                SetText(manifest.expAddText2, expBouns / 100 + 100);
                SetText(manifest.expAddText, expBouns / 100);
                break;
        }
    }

    /// <summary>
    /// 问答刷新，每个问答开始的时候会发一次
    /// </summary>
    private void OnQuestionRefresh(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        // Slot 0 holds the round number and slot 1 the question ID.
        int number = varList.ReadInt32(0);
        int questionID = varList.ReadInt32(1);
        RefreshQuestion(number, questionID);
    }

    /// <summary>
    /// 刷新问答题库
    /// </summary>
    /// <param name="number">当前的问答是第几轮</param>
    /// <param name="questionID">问答ID</param>
    /// <param name="restTime">问答剩余时间，传入-100表示该数值无效</param>
    private void RefreshQuestion(int number, int questionID, long restTime = -100)
    {
        // A non-positive ID leaves the previous question, timer and answer map untouched.
        if (questionID <= 0)
        {
            return;
        }
        m_curQuestion = ConfigManager.Get<QuestionBankCfgLoader>().GetConfig(questionID);
        m_curRule = ConfigManager.Get<QuestionRuleCfgLoader>().GetConfig(m_curQuestion.Type);
        // -100 means no time was supplied, so the full AskTime is used (15000 / 1000 gives 15
        // seconds); MiddleEnter passes the time actually left.
        m_restTime = restTime == -100 ? m_curRule.AskTime / 1000 : restTime;

        SetObjectActive(manifest.restTime.gameObject, true);    //倒计时对象
        SetText(manifest.index, GameItemUtil.GetLanguageThenFormat("QuestionPanel_1", number.ToString()));
        SetText(manifest.question, GameItemUtil.GetLanguage(m_curQuestion.QuestionText));
        // IDs 1 to 4 stand for answers A to D; these IDs, not slot positions, are sent to the
        // server and returned in results.
        List<Answer> answerList = new List<Answer>
        {
            new Answer(1,m_curQuestion.AnswerA),
            new Answer(2,m_curQuestion.AnswerB),
            new Answer(3,m_curQuestion.AnswerC),
            new Answer(4,m_curQuestion.AnswerD),
        };
        // RandomQuestions consumes the list and leaves answerList empty.
        RandomQuestions(answerList);

        // The right and wrong markers are shared objects reused each round, so they are hidden
        // before a new question is shown.
        SetObjectActive(manifest.rightGo.gameObject, false);
        SetObjectActive(manifest.wrongGo.gameObject, false);
        SetObjectActive(manifest.selectGo.gameObject, false);

        string str = string.Format("{0}/{1}", number, m_curRule.QuestionNum);
        SetText(manifest.questionSechdule, str);
        // Clears the previous round's selected answer in the listener group.
        manifest.listenerGroup.selectedTrigger = null;
    }

    /// <summary>
    /// 将答案随机到四个位置
    /// </summary>
    private void RandomQuestions(List<Answer> answerList)
    {
        // Cleared first because Dictionary.Add throws on a key left over from the previous
        // question.
        m_answerDic.Clear();
        int choice = 0;
        while (answerList.Count > 0)
        {
            int len = answerList.Count;
            // Unity's int Random.Range excludes its maximum, so the index is within [0, len). Each
            // pick is removed, so every answer lands in exactly one slot, filling slots 0 to 3 in
            // order. Answers needs at least four children.
            int randIndex = Random.Range(0, len);

            Transform answer = manifest.Answers.GetChild(choice);
            Answer tempAnswer = answerList[randIndex];
            answerList.RemoveAt(randIndex);
            // includeInactive is true, so the label is found even when it is hidden.
            Text text = answer.GetComponentInChildren<Text>(true);
            SetText(text, GameItemUtil.GetLanguage(tempAnswer.language));
            m_answerDic.Add(choice++, tempAnswer);
        }
    }

    /// <summary>
    /// X秒后自动退出UI界面
    /// </summary>
    private void UpdateRestTime()
    {
        // Once time runs out the countdown stays hidden until the next RefreshQuestion makes it
        // visible again.
        if (m_restTime <= 0)
        {
            SetObjectActive(manifest.restTime.gameObject, false);
            return;
        }
        m_restTime -= Time.deltaTime;
        // The cast truncates, so 4.7 seconds displays as 4.
        string str = GameItemUtil.GetLanguageThenFormat("QuestionPanel_5", ((int)m_restTime).ToString());
        SetText(manifest.restTime, str);

        str = GameItemUtil.GetLanguageThenFormat("FactionBanquetPanel_3", ((int)m_restTime).ToString());
        SetText(manifest.restTime2, str);
    }
    
    /// <summary>
    /// 问答结果
    /// </summary>
    private void OnQuestionResult(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        SetObjectActive(manifest.selectGo.gameObject, false);
        SetObjectActive(manifest.restTime.gameObject, false);
        int answerId = varList.ReadInt32(0);
        int result = varList.ReadInt32(1);

        // Converts the server's answer ID (1 to 4) back to the slot where this client shuffled it.
        int answerIndex = GetAnswerIndex(answerId);
        Transform answer = manifest.Answers.GetChild(answerIndex);
        // A result of 0 means wrong; any other value means correct.
        Transform resultGo = result == 0 ? manifest.wrongGo : manifest.rightGo;        //显示对错标识
        string str = result == 0 ? "Answer_wrong" : "Answer_correct";                   //显示对/错
        GameItemUtil.ShowSystemMessageByLanguage(str);
        // The single shared marker is moved under the chosen slot and recentred, so it shows on
        // top of that answer.
        resultGo.SetParent(answer);
        resultGo.localPosition = Vector3.zero;
        resultGo.gameObject.SetActive(true);
    }

    /// <summary>
    /// 选择答案
    /// </summary>
    private void OnChooseAnswer(EventTriggerType type, GameObject go)
    {
        if (m_answerDic.Count == 0)
        {
            return;
        }
        // The sibling index matches the slot key assigned in RandomQuestions.
        int index = go.transform.GetSiblingIndex();

        Answer answer = m_answerDic[index];

        // Sends the answer's original ID rather than its slot, so the server never needs to know
        // the client-side shuffle.
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_QUESTION_ANSWERED, m_curQuestion.ID, answer.answer);
    }

    /// <summary>
    /// 获取正确答案是处于第几个位置
    /// </summary>
    /// <param name="answer"></param>
    private int GetAnswerIndex(int answer)
    {
        // Linear scan over at most four entries; it returns the first slot holding the answer ID,
        // or -1 if no slot does.
        var e = m_answerDic.GetEnumerator();
        while (e.MoveNext())
        {
            var answerID = e.Current.Value.answer;
            if (answerID.Equals(answer))
            {
                return e.Current.Key;
            }
        }

        return -1;
    }

    private void OnQuestionFinish(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        // Closes the quiz view and shows the finish view without waiting for the timer.
        SetObjectActive(manifest.questionGo.gameObject, false);                    //关闭问答区间
        SetObjectActive(manifest.statueView.gameObject, false);
        SetObjectActive(manifest.finishView.gameObject, true);
    }

    /// <summary>
    /// 中途加入时刷新Panel显示信息
    /// </summary>
    public void MiddleEnter()
    {
        // Refreshes a player who joins partway through a round, using scene properties instead of
        // a refresh message.
        NetObject scene = NetObjectManager.Scene;
        //本次问答的题数
        int questionIndex = scene.GetProperty<int>("QuestionIndex", 0);
        //本次问答开启的时间
        long startTime = scene.GetProperty<long>("QuesStartTime", 0);
        long curTime = ServerTimeManager.GetServerTime();
        int questionID = scene.GetProperty<int>("QuestionID", 0);
        int questionType = scene.GetProperty<int>("QuestionType", 0);
        // Uses the scene's QuestionType rule, whereas SetFinishTime always uses the guild rule.
        QuestionRuleCfg cfg = ConfigManager.Get<QuestionRuleCfgLoader>().GetConfig(questionType);

        //计算本场问答已结束的时间
        long timePass = curTime - startTime;
        //计算剩余时间
        long leftSec = (cfg.AskTime - timePass) / 1000;

        // Example: AskTime 20000 and 5000 elapsed give 15 seconds; if more than AskTime has
        // passed, leftSec is negative and UpdateRestTime hides the countdown. With no live
        // question, RefreshQuestion returns early.
        RefreshQuestion(questionIndex, questionID, leftSec);

        // Runs after the refresh so that the status and finish views match the state at the moment
        // of joining.
        SetFinishTime();
    }


    /// <summary>
    /// 喝酒
    /// 喝酒容器，其中RGuid区分玩家，Count代表喝酒的次数，Exp代表获取的经验
    /// </summary>
    enum QUESTION_DRINKING_REC
    {
        QUESTION_DRINKING_REC_RGUID = 0,        //玩家RGUID,long
        QUESTION_DRINKING_REC_COUNT = 1,        //喝酒次数
        QUESTION_DRINKING_REC_EXP = 2,          //总计经验
    }
    /// <summary>
    /// Record name used both for lookups and for the change subscription in Register.
    /// </summary>
    private const string QUESTION_DRINKING_REC_PTR = "question_drinking_rec";

    private void OnDrink(EventTriggerType type, GameObject go)
    {
        // Scans the drinking record for a row with this player's RGuid; a match means they have
        // already drunk, so no purchase is offered.
        long rGuid = NetObjectManager.MainPlayer.GetProperty<long>("RGuid", 0);

        // 检查是否喝过酒
        int totalCount = NetObjectManager.Scene.GetRecordRowNum(QUESTION_DRINKING_REC_PTR);
        for (int i = 0; i < totalCount; i++)
        {
            long recRGuid = GameConvert.LongConvert(NetObjectManager.Scene.GetRecordValue(QUESTION_DRINKING_REC_PTR, i, (int)QUESTION_DRINKING_REC.QUESTION_DRINKING_REC_RGUID));
            if (recRGuid == rGuid)
            {
                GameItemUtil.ShowSystemMessageByLanguage("FactionBanquetPanel_2");
                return;
            }
        }

        // The price only appears in the prompt; the request sends no price or item, so the server
        // decides the outcome.
        int price = ConfigManager.Get<StoreCfgLoader>().GetValue(WINE_STORE_ID).SellValue;
        string text = GameItemUtil.GetLanguageThenFormat("FactionBanquetPanel_1", price.ToString());
        CommonMessagePanel panel = PanelManager.OpenPanel<CommonMessagePanel>("CommonMessagePanel", UILAYER.NORMAL);
        // The request is sent only from the confirm callback; the cancel callback is null.
        panel.Init(() =>
        {
            // 发起喝酒请求
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_QUESTION_GUILD_DRINKING);
        }, null, text);
    }

    private void InitDrinkingData()
    {
        // 查询自己是否喝过酒，初始化喝酒次数和经验
        NetObject scene = NetObjectManager.Scene;
        // If the player has no row yet, the count and experience texts keep their current values.
        int totalCount = scene.GetRecordRowNum(QUESTION_DRINKING_REC_PTR);
        long rGuid = NetObjectManager.MainPlayer.GetProperty<long>("RGuid", 0);
        for (int i = 0; i < totalCount; i++)
        {
            long recRGuid = GameConvert.LongConvert(scene.GetRecordValue(QUESTION_DRINKING_REC_PTR, i, (int)QUESTION_DRINKING_REC.QUESTION_DRINKING_REC_RGUID));
            if (rGuid.Equals(recRGuid))
            {
                int count = GameConvert.IntConvert(scene.GetRecordValue(QUESTION_DRINKING_REC_PTR, i, (int)QUESTION_DRINKING_REC.QUESTION_DRINKING_REC_COUNT));
                long exp = GameConvert.LongConvert(scene.GetRecordValue(QUESTION_DRINKING_REC_PTR, i, (int)QUESTION_DRINKING_REC.QUESTION_DRINKING_REC_EXP));
                SetText(manifest.drinkCountText, count);
                SetText(manifest.expText, exp);
                // Stops at the first row whose RGUID matches.
                break;
            }
        }
    }

    private void OnDrinkingRecChanged(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
    {
        // Reads the changed row's owner and ignores rows that belong to other players.
        long recRGuid = GameConvert.LongConvert(netObj.GetRecordValue(recordName, row, (int)QUESTION_DRINKING_REC.QUESTION_DRINKING_REC_RGUID));
        long rGuid = NetObjectManager.MainPlayer.GetProperty<long>("RGuid", 0);
        if (!recRGuid.Equals(rGuid))
        {
            return;
        }

        int count = GameConvert.IntConvert(netObj.GetRecordValue(recordName, row, (int)QUESTION_DRINKING_REC.QUESTION_DRINKING_REC_COUNT));
        long exp = GameConvert.LongConvert(netObj.GetRecordValue(recordName, row, (int)QUESTION_DRINKING_REC.QUESTION_DRINKING_REC_EXP));
        SetText(manifest.drinkCountText, count);
        SetText(manifest.expText, exp);
    }

    /// <summary>
    /// Pairs an answer ID (1 to 4) with the language key that GetLanguage resolves for the slot
    /// label.
    /// </summary>
    struct Answer
    {
        public int answer;
        public string language;
        public Answer(int _answer,string _language)
        {
            answer = _answer;
            language = _language;
        }
    }
}
