/*
 * Drives a timed two-choice quiz panel in which the main player answers by standing inside one of
 * two areas in the scene. Server messages feed it: a refresh message fills an Answer record and
 * calls the public Init, a result message marks the right and wrong slots and refreshes the
 * top-three ranking from the scene's question_rank_personal record, and a finish message closes
 * the panel. Each frame, OnUpdate runs one of three countdowns and checks the player's distance to
 * the two area centres, sending the current choice to the server whenever it changes. MiddleEnter
 * rebuilds the same state from scene properties for a player who joins mid-round.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class QuestionPanel:UIBase
{
	[UIComponentManifest (typeof(QuestionPanelManifest))]
	public string panelData;

	QuestionPanelManifest manifest;


	QuestionRuleCfg m_curRule;
	QuestionBankCfg m_curQuestion;
	/// <summary>
	/// Seconds left to answer the current question; Init sets it and UpdateRestTime counts it down.
	/// </summary>
	float m_restTime;
	/// <summary>
	/// Seconds left in the pre-start countdown set by StartCount; while it is above zero,
	/// UpdateRestTime shows only this count and the other timers stand still.
	/// </summary>
	float m_count = 0;

	private Transform m_module1;
	private Transform m_module2;

	private Text m_countText;
	private Text m_timeText;
	private Text m_numberText;
	private Text m_questionText;

	private RectTransform m_right;
	private RectTransform m_wrong;

	private Answer answer = null;
	/// <summary>
	/// Seconds of the pause after a result, set in OnQuestionResult to the rule's IntervalTime
	/// divided by 1000 plus 0.3.
	/// </summary>
	private float m_waitTime;
	/// <summary>
	/// True only from Init until the next result; GetPlayerAnswer does nothing while it is false,
	/// so no answer is sent after the result arrives.
	/// </summary>
	private bool isAnswering = false;
	enum PlayerChoose
	{
		None,
		ChooseA,
		ChooseB,
        EnterScene,
    }
	/// <summary>
	/// Starts at EnterScene so that the first frame spent outside both areas still deselects both
	/// sides and sends a 0 answer; Init resets it for each question.
	/// </summary>
	PlayerChoose playerChoose = PlayerChoose.EnterScene;
	/// <summary>
	/// Area centres parsed from the rule in Init and checked against LocationRange every frame.
	/// </summary>
	private Vector3 m_posA;
	private Vector3 m_posB;
	private PlayerEntity player;

	protected override void Init ()
	{
		manifest = ReadManifest<QuestionPanelManifest>(panelData);

		m_module1 = transform.FindChild("module1");
		m_module2 = transform.FindChild("module2");
		m_countText = m_module1.FindChild("count").GetComponent<Text>();

		m_timeText = m_module2.FindChild("time").GetComponent<Text>();
		m_numberText = m_module2.FindChild("question_num").GetComponent<Text>();
		m_questionText = m_module2.FindChild("msg").GetComponent<Text>();

		m_right = m_module2.FindChild("question_rank/dui") as RectTransform;
		m_wrong = m_module2.FindChild("question_rank/cuo") as RectTransform;

		player = EntityManager.MainPlayer;
		// OnChooseAnswer later reads each child's sibling index as 0 for A and 1 for B, so the
		// child order must match the answerList order.
		for (int i = 0; i < manifest.Answers.childCount; i++)
		{
			var trigger = manifest.Answers.GetChild(i).GetComponent<TriggerListener>();
			SetButton(trigger, EventTriggerType.PointerClick, OnChooseAnswer);
		}
	}
	protected override void OnStart ()
	{
		InitQuestion();
		RefreshRank();
	}
	protected override void OnUpdate()
	{
		UpdateRestTime();
		GetPlayerAnswer();
	}
	protected override void Register()
	{
		NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_QUESTION_FINISH,OnQuestionFinish);
		NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_QUESTION_RESULT,OnQuestionResult);
		NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_QUESTION_PRIZE,OnQuestionPrize);
		// RegisterQuestion adds the refresh handler; UnRegister removes the same four handlers, so
		// keep both lists in step.
		RegisterQuestion();
	}
	protected override void UnRegister()
	{
		NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_QUESTION_FINISH,OnQuestionFinish);
		NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_QUESTION_RESULT,OnQuestionResult);
		NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_QUESTION_PRIZE,OnQuestionPrize);
		UnregisterQuestion();
	}
	protected override void Destroy()
	{

	}

	/// <summary>
	/// Sets up one question. It looks up the question, then its rule by the question's Type, and
	/// closes the panel if either config is missing. It then resets the highlights, the result
	/// marks and the choice state. A restTime of -100 means no time was given, so AskTime / 1000 is
	/// used (15000 gives 15 seconds); MiddleEnter passes the time already left instead.
	/// </summary>
	public void Init(int number,int questionID, float restTime = -100)
	{
		StartQuestion();

		string format = GameItemUtil.GetLanguage("QuestionPanel_1");
		m_numberText.text = GameItemUtil.FormatStringByLanguage(format,number.ToString());
		
		m_curQuestion = ConfigManager.Get<QuestionBankCfgLoader>().GetConfig(questionID);
		if(m_curQuestion == null)
		{
			PanelManager.ClosePanel("QuestionPanel");
			return;
		}
		m_curRule = ConfigManager.Get<QuestionRuleCfgLoader>().GetConfig(m_curQuestion.Type);
		if(m_curRule == null)
		{
			PanelManager.ClosePanel("QuestionPanel");
			return;
		}
		m_posA = GetLocation(m_curRule.LocationA);
		m_posB = GetLocation(m_curRule.LocationB);
		m_questionText.text = GameItemUtil.GetLanguage(m_curQuestion.QuestionText);
		m_restTime = restTime == -100 ? m_curRule.AskTime / 1000 : restTime;
		m_timeText.gameObject.SetActive(true);
		m_right.gameObject.SetActive(false);
		m_wrong.gameObject.SetActive(false);
		playerChoose = PlayerChoose.EnterScene;
		isAnswering = true;
	}

	/// <summary>
	/// Fills each answer slot's label: a value of 1 shows AnswerA and anything else shows AnswerB.
	/// For answerList [2,1], slot 0 shows AnswerB and slot 1 shows AnswerA. It reads m_curQuestion,
	/// so it must run after Init.
	/// </summary>
	private void RandomQuestions(List<int> answerList)
	{
		for (int i = 0; i < answerList.Count; i++)
		{
			var node = manifest.Answers.GetChild(i);
			var label = node.GetComponentInChildren<Text>();
			if (answerList[i] == 1)
			{		
				SetText(label, GameItemUtil.GetLanguage(m_curQuestion.AnswerA));
			}
			else
			{
				SetText(label, GameItemUtil.GetLanguage(m_curQuestion.AnswerB));
			}
		}
	}

	/// <summary>
	/// Runs one countdown per frame: the pre-start count while m_count is positive; otherwise the
	/// answer time; and once that reaches zero, the pause before the next question.
	/// </summary>
	void UpdateRestTime()
	{
		if (m_count > 0)
		{
			m_count -= Time.deltaTime;

			string format = GameItemUtil.GetLanguage("QuestionPanel_6");
			m_countText.text = GameItemUtil.FormatStringByLanguage(format,((int)m_count).ToString());
		}
		else
		{
			if (m_restTime <= 0)
			{
				m_waitTime -= Time.deltaTime;
				// Stops updating the text once the pause is over or the question number has
				// reached the rule's QuestionNum, so no next-question countdown shows after the
				// last question.
				if (m_waitTime <= 0 || answer.number >= m_curRule.QuestionNum)
				{
					return;
				}
				
				m_timeText.text = GameItemUtil.GetLanguageThenFormat("QuestionPanel_9", ((int)m_waitTime).ToString());
			}
			else
			{
				m_restTime -= Time.deltaTime;

				string format = GameItemUtil.GetLanguage("QuestionPanel_5");
				m_timeText.text = GameItemUtil.FormatStringByLanguage(format,((int)m_restTime).ToString());
			}
		}
	}

	void GetPlayerAnswer()
	{
		// Init ran when the panel was first made, maybe before this scene's player arrived.
		player = EntityManager.MainPlayer;
		if (isAnswering == false || player == null)
			return;
		// Area A is tested first, so a player standing where the two areas overlap counts as A.
		if (Vector3.Distance(player.transform.position, m_posA) <= m_curRule.LocationRange)
		{
			if (playerChoose != PlayerChoose.ChooseA)
			{
				playerChoose = PlayerChoose.ChooseA;
				manifest.left.DoSelect();
				manifest.right.DoDeselect();
				// Sent only when the choice changes, with answerList[0], the value shown in slot
				// 0.
				NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_QUESTION_ANSWERED,m_curQuestion.ID,answer.answerList[0]);
			}
		}
		else if (Vector3.Distance(player.transform.position, m_posB) <= m_curRule.LocationRange)
		{
			if (playerChoose != PlayerChoose.ChooseB)
			{
				manifest.right.DoSelect();
				manifest.left.DoDeselect();
				playerChoose = PlayerChoose.ChooseB;
				NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_QUESTION_ANSWERED,m_curQuestion.ID,answer.answerList[1]);
			}
		}
		else
		{
			// Leaving both areas, or the first frame after Init, clears the highlights and sends 0
			// for no choice; while the choice is already None, nothing is sent.
			if (playerChoose == PlayerChoose.ChooseA || playerChoose == PlayerChoose.ChooseB || playerChoose == PlayerChoose.EnterScene)
			{
				manifest.right.DoDeselect();
				manifest.left.DoDeselect();
				playerChoose = PlayerChoose.None;
				NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_QUESTION_ANSWERED,m_curQuestion.ID,0);
			}
		}
	}

	private void OnChooseAnswer(EventTriggerType type, GameObject go)
	{
		// Slot 0 maps to area A and slot 1 to area B in MoveToArea.
		int answer = go.transform.GetSiblingIndex();
		MoveToArea(answer);
		// Highlights only if the player already stands in the area; otherwise GetPlayerAnswer
		// highlights the side on arrival.
		if (playerChoose == PlayerChoose.ChooseA)
		{
			manifest.left.DoSelect();
		}
		else if(playerChoose == PlayerChoose.ChooseB)
		{
			manifest.right.DoSelect();
		}
	}

	private void MoveToArea(int answer)
	{
		// An empty LocationA means the rule has no areas, so the player is not moved.
		if (string.IsNullOrEmpty(m_curRule.LocationA))
		{
			return;
		}
		// A local, not the m_posA field. The area centre used for answer detection does not change
		// here.
		Vector3 target;
		switch (answer)
		{
			case 0:
				if(!AnalysePosition(m_curRule.LocationA,out target))
					return;
				break;
			case 1:
				if(!AnalysePosition(m_curRule.LocationB,out target))
					return;
				break;
			default:
				return;
		}
		PlayerEntity player = EntityManager.MainPlayer;
		Vector3 cur_pos = player.Position;
		var distance = Vector3.Distance(cur_pos, target);

		// Stops the player if they are already within the area radius less 0.3, so a tap on the
		// current side keeps them in place.
		if (distance <= m_curRule.LocationRange - 0.3f)
		{
			player.StopMove();
			return;
		}
		// Picks a random point within radius LocationRange - 0.3 of the centre on the x-z plane.
		// With a range of 2 and an angle of 0, the offset is up to 1.7 along x, so the destination
		// stays inside the detection range with a margin.
		float angle = UnityEngine.Random.Range(0, 2 * Mathf.PI);
		var range = UnityEngine.Random.Range(0, m_curRule.LocationRange - 0.3f);
		target.x = target.x + range* Mathf.Cos(angle);
		target.z = target.z + range* Mathf.Sin(angle);
		player.MoveTo(target);
	}

	/// <summary>
	/// Parses "x,y,z" into a vector and returns false for an empty string or for any count of parts
	/// other than three, leaving output at zero.
	/// </summary>
	private bool AnalysePosition(string input,out Vector3 output)
	{
		output = Vector3.zero;
		if (string.IsNullOrEmpty(input))
		{
			return false;
		}
		string[] coordinates = input.Split(',');
		if (coordinates.Length != 3)
		{
			return false;
		}
		output.x = GameConvert.FloatConvert(coordinates[0],0);
		output.y = GameConvert.FloatConvert(coordinates[1],0);
		output.z = GameConvert.FloatConvert(coordinates[2],0);
		return true;
	}
	private void OnQuestionFinish(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
	{
		PanelManager.ClosePanel("QuestionPanel");
	}

	private void OnQuestionResult(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
	{
		// Ends answering so GetPlayerAnswer stops sending, then starts the pause timer and reads
		// the correct answer value from the message.
		isAnswering = false;
		RefreshRank();
		m_waitTime = m_curRule.IntervalTime / 1000 + 0.3f;
		var result = varList.ReadInt32(0);
		if (answer == null)
		{
			return;
		}
		// The slot whose answer value equals the result gets the right mark and every other slot
		// gets the wrong mark; each mark is a single object that is re-parented and centred on its
		// slot.
		for (int i = 0; i < manifest.Answers.childCount; i++)
		{
			if (answer.answerList[i] == result)
			{
				m_right.SetParent(manifest.Answers.GetChild(i));
				m_right.localPosition = Vector3.zero;
				m_right.gameObject.SetActive(true);
			}
			else
			{
				m_wrong.SetParent(manifest.Answers.GetChild(i));
				m_wrong.localPosition = Vector3.zero;
				m_wrong.gameObject.SetActive(true);
			}
		}
		manifest.right.disabled = true;
		manifest.left.disabled = true;
		// Stays 0 when the player was in neither area, and then no correct or wrong message is
		// shown.
		int player_choose = 0;
		if (playerChoose == PlayerChoose.ChooseA)
		{
			player_choose = answer.answerList[0];
			manifest.left.DoSelect();
		}
		else if (playerChoose == PlayerChoose.ChooseB)
		{
			player_choose = answer.answerList[1];
			manifest.right.DoSelect();
		}
		if (player_choose == 0)
		{
			return;
		}
		if (player_choose == result)
		{
			GameItemUtil.ShowSystemMessageByLanguage("Answer_correct");
		}
		else
		{
			GameItemUtil.ShowSystemMessageByLanguage("Answer_wrong");
		}
		
	}
	private void OnQuestionPrize(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
	{

	}
	/// <summary>
	/// Returns column 4 of the main player's row in the personal rank record, matched by RGuid, or
	/// 0 when there are no rows or no match.
	/// </summary>
	private long GetAchieveExp()
	{
		var scene = NetObjectManager.Scene;
		var row = scene.GetRecordRowNum(QuestionRankPersonal);
		if (row == 0)
			return 0;
		var mainPlayer = NetObjectManager.MainPlayer;
		var mainRGuid = mainPlayer.GetProperty<long>("RGuid");
		for (int i = 0; i < row; i++)
		{
			var guid = GameConvert.LongConvert(scene.GetRecordValue(QuestionRankPersonal, i, 0), 0);
			if (guid != mainRGuid)
				continue;
			return GameConvert.LongConvert(scene.GetRecordValue(QuestionRankPersonal, i, 4), 0);
		}
		return 0;
	}
	/// <summary>
	/// Hides module1, which holds the pre-start count, and shows module2 with the question;
	/// resetting m_count stops the pre-start countdown.
	/// </summary>
	private void StartQuestion()
	{
		m_count = 0;
		m_module1.gameObject.SetActive(false);
		m_module2.gameObject.SetActive(true);
	}
	/// <summary>
	/// Does not switch modules; UpdateRestTime only rewrites the count text while this value is
	/// positive.
	/// </summary>
	public void StartCount(float time)
	{
		m_count = time;
	}
	private GameObject m_questionRank;
	private void InitQuestion()
	{
		m_questionRank = m_module2.FindChild("question_rank").gameObject;
	}

	void RegisterQuestion()
	{
		NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_QUESTION_REFRESH, OnQuestionRefresh);
	}

	void UnregisterQuestion()
	{
		NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_QUESTION_REFRESH, OnQuestionRefresh);
	}
	private void OnQuestionRefresh(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
	{
		// The message carries the question number, the question ID and the two answer values, in
		// that order. Init runs before RandomQuestions because the labels read m_curQuestion, and
		// the buttons that OnQuestionResult disabled are enabled again here.
		answer = new Answer();
		answer.answerList = new List<int>();
		
		answer.number = varList.ReadInt32(0);
		answer.questionId = varList.ReadInt32(1);
		answer.answerList.Add(varList.ReadInt32(2));
		answer.answerList.Add(varList.ReadInt32(3));
		
		Init(answer.number, answer.questionId);
		RandomQuestions(answer.answerList);
		manifest.right.disabled = false;
		manifest.left.disabled = false;
	}

	class Answer
	{
		public int number;
		public int questionId;
		public List<int> answerList;
	}

	const string QuestionRankPersonal = "question_rank_personal";
	/// <summary>
	/// 刷新
	/// </summary>
	private void RefreshRank()
	{
		var scene = NetObjectManager.Scene;
		/* 列：0角色guid、1角色名字、2真实积分、3竞猜积分、4物品积分0总积分 */
		var row = scene.GetRecordRowNum(QuestionRankPersonal);
		// With no rows, the rank block is not activated and the self fields keep their old values.
		if (row == 0)
			return;

		var rank = m_questionRank.transform.FindChild("rank");
		m_questionRank.SetActive(true);
		//排行3个
		var tagedRow = Mathf.Min(row, 3);
		// Row i-1 fills the child named i, so rank needs children "1", "2" and "3"; with two rows,
		// only "1" and "2" change.
		for (var i = 1; i <= tagedRow; i++)
		{
			/* 1角色名字、2真实积分 */
			var name = scene.GetRecordValue(QuestionRankPersonal, i - 1, 1).ToString();
			var integral = GameConvert.IntConvert(scene.GetRecordValue(QuestionRankPersonal, i - 1, 2));
			/* 名次 */
			var row_tra = rank.FindChild(i.ToString());
			row_tra.FindChild("name").GetComponent<Text>().text = name;
			row_tra.FindChild("integral").GetComponent<Text>().text = integral.ToString();
		}
		/* 自己排名和积分 */
		var mainPlayer = NetObjectManager.MainPlayer;
		var mainRGuid = mainPlayer.GetProperty<long>("RGuid");
		/* 自己 */
		for (var i = 0; i < row; i++)
		{
			// Finds the main player's row by RGuid in column 0; if there is no such row, the self
			// fields stay as they were.
			var guid = GameConvert.LongConvert(scene.GetRecordValue(QuestionRankPersonal, i, 0));
			if (guid != mainRGuid)
				continue;
			var integral = GameConvert.IntConvert(scene.GetRecordValue(QuestionRankPersonal, i, 2));
			SetText(m_questionRank.transform, "self/integral/value", integral);
			//排名从1开始
			SetText(m_questionRank.transform, "self/ranking/value", (i + 1));
			break;
		}
	}

	/// <summary>
	/// Like AnalysePosition, but returns a zero vector instead of false when the string does not
	/// have three parts.
	/// </summary>
	private Vector3 GetLocation(string str)
	{
		Vector3 pos;
		pos = new Vector3();
		string[] coordinates = str.Split(',');
		if (coordinates.Length == 3)
		{
			pos = new Vector3(GameConvert.FloatConvert(coordinates[0],0), GameConvert.FloatConvert(coordinates[1],0), GameConvert.FloatConvert(coordinates[2],0));
			return pos;
		}
		return pos;
	}

	private void OnQuestionStart(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
	{
		int time = varList.ReadInt32(0);
		StartCount(time);
	}

	public void OnQuestionQuit(EventTriggerType type, GameObject go)
	{
		NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_QUESTION_QUIT);
	}

	public void MiddleEnter()
	{
		// Restores state for a player who enters while the event runs. A QuestionIndex of 0 or
		// less means no question has started, and the count becomes the gap to QuesStartTime in
		// seconds (a start 30000 ahead gives 30); Mathf.Abs keeps it positive.
		var scene = NetObjectManager.Scene;
		var index = scene.GetProperty<int>("QuestionIndex");
		var startTime = scene.GetProperty<long>("QuesStartTime");
		var serverTime = ServerTimeManager.GetServerTime();
		if (index <= 0)
		{
			var leftTime = (startTime - serverTime) / 1000;
			StartCount(Mathf.Abs((int)leftTime));
		}
		else
		{
			var type = scene.GetProperty<int>("QuestionType");
			m_curRule = ConfigManager.Get<QuestionRuleCfgLoader>().GetConfig(type);


			// Answer time left is AskTime minus the time elapsed since the question started: 15000
			// - 5000 gives 10 seconds.
			var deltaTime = serverTime - startTime;
			var showTime = (m_curRule.AskTime - deltaTime) / 1000;
			
			answer = new Answer();
			answer.answerList = new List<int>();
			answer.questionId = scene.GetProperty<int>("QuestionID");
			answer.number = index;
			// QuestionAnswers packs both answer values as two decimal digits, so 21 gives [2, 1].
			var result = scene.GetProperty<int>("QuestionAnswers");
			answer.answerList.Add(result / 10);
			answer.answerList.Add(result % 10);
			
			Init(index, answer.questionId,showTime);
			RandomQuestions(answer.answerList);
		}
	}
}
