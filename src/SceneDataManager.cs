/*
 * Sets up scene-specific client behaviour in reaction to scene entry and server messages: walking
 * the main player to a target, starting instance events and their panels, question events, and
 * offline-experience results. InitManager registers every handler. MainUIReady triggers
 * EnterScene, which checks for a prepare scene or a question scene, then for an instance, meaning
 * a scene with a positive EventID. Auto-move state lives in three fields: a target position, a
 * target config ID that is looked up or caught through EntityCreated, and the entity once found.
 * Cutscenes stop the walk, and in an instance their end starts the event.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class SceneDataManager : ManagerTemplate<SceneDataManager>
{
	/// <summary>
	/// Matches the scene's QuestionType property; any other value, including 0, opens no question
	/// panel.
	/// </summary>
	internal enum QUESTION_TYPE
	{
		QUESTION_TYPE_NORMAL = 1,
		QUESTION_TYPE_GUILD
	}

	/// <summary>
	/// Vector3.zero means no position target. InitAutoMove does nothing on it, and completion and a
	/// missing player reset to it.
	/// </summary>
	private Vector3 m_autoMoveTarget;

	/// <summary>
	/// Config ID of an entity to walk to, where 0 means none. It is cleared once the entity is
	/// found, so later spawns stop matching.
	/// </summary>
	private int m_autoMoveTargetID;

	/// <summary>
	/// Entity being approached. While it is set, UpdateAutoMove checks the stop distance each
	/// frame.
	/// </summary>
	private BaseEntity m_autoMoveEntity;

	/// <summary>
	/// Rule config of the current instance, set by EnterCloneScene and null outside an instance.
	/// </summary>
	private RuleCfg m_cloneRuleCfg;

	private int m_addSkillID;

	private OfflineExp offlineExp;

	/// <summary>
	/// Last event ID from SCENE_EVENT. CheckNeedCloneInfo consumes it by resetting it to 0.
	/// </summary>
	private static int m_sceneEventID = 0;

	private Camera QueCam;

	/// <summary>
	/// ID of the HeroChallenge event just started. It is nonzero only between consecutive
	/// HeroChallenge stages, so the stage notice shows only on entering a run above stage 1.
	/// </summary>
	private int m_preCloneEventID;

	private void RegisterBoss()
	{
		GameEventManager.RegisterEvent(GameEventTypes.EntityCreated, new GameEventCallback(this.OnTargetCreated));
	}

	/// <summary>
	/// Stores the target and drops any tracked entity. With immediate set it starts moving now,
	/// except in an instance scene, where the target is only stored.
	/// </summary>
	public void SetNextStageAutoMoveTarget(Vector3 position, int configID, bool immediate)
	{
		this.m_autoMoveTarget = position;
		this.m_autoMoveTargetID = configID;
		this.m_autoMoveEntity = null;
		if (!immediate)
		{
			return;
		}
		if (MonoBehaviourSingleton<SceneDataManager>.Instance.IsFBScene(NetObjectManager.Scene))
		{
			return;
		}
		this.InitAutoMove();
	}

	/// <summary>
	/// Like SetNextStageAutoMoveTarget but without the instance check, so an immediate move also
	/// starts inside instances.
	/// </summary>
	public void StartPersonalBossMove(Vector3 position, int configID, bool immediate)
	{
		this.m_autoMoveTarget = position;
		this.m_autoMoveTargetID = configID;
		this.m_autoMoveEntity = null;
		if (!immediate)
		{
			return;
		}
		this.InitAutoMove();
	}

	/// <summary>
	/// Stops when the gap is at most the two CollideRadius values plus 2; for example, radii 0.5
	/// and 1 stop at 3.5 units. If the player is no longer auto-moving, the entity is dropped and
	/// nothing else happens.
	/// </summary>
	public void UpdateAutoMove()
	{
		if (this.m_autoMoveEntity == null)
		{
			return;
		}
		PlayerEntity mainPlayer = EntityManager.MainPlayer;
		if (!mainPlayer.IsAutoMoving)
		{
			this.m_autoMoveEntity = null;
			return;
		}
		float distance = Vector3.Distance(this.m_autoMoveEntity.Position, mainPlayer.Position);
		float radii = this.m_autoMoveEntity.NetObject.GetProperty<float>("CollideRadius", 0f) + mainPlayer.NetObject.GetProperty<float>("CollideRadius", 0f);
		if (distance > radii + 2f)
		{
			return;
		}
		mainPlayer.StopAutoMove();
		mainPlayer.RunningSmart(100001);
	}

	// Between scenes there is no main player to walk.
	private void Update()
	{
		if (EntityManager.MainPlayer != null)
		{
			this.UpdateAutoMove();
		}
	}

	/// <summary>
	/// Catches a target that did not exist when InitAutoMove ran: a created entity whose config ID
	/// matches becomes the tracked entity.
	/// </summary>
	private void OnTargetCreated(GameEventTypes eventType, params object[] args)
	{
		if (this.m_autoMoveTargetID == 0)
		{
			return;
		}
		BaseEntity baseEntity = (BaseEntity)args[0];
		if (!baseEntity.NetObject.ConfigID.Equals(this.m_autoMoveTargetID))
		{
			return;
		}
		this.SetAutoMoveEntity(baseEntity);
	}

	private void OnAutoMove(GameEventTypes eventType, params object[] args)
	{
		if (MonoBehaviourSingleton<SceneDataManager>.Instance.IsFBScene(NetObjectManager.Scene))
		{
			return;
		}
		this.InitAutoMove();
	}

	/// <summary>
	/// Prefers an existing entity with the target config ID. Otherwise it walks to the stored
	/// position, or does nothing when that position is zero. The config ID stays set when no entity
	/// is found, so OnTargetCreated can still pick it up.
	/// </summary>
	public void InitAutoMove()
	{
		if (this.m_autoMoveTargetID > 0)
		{
			this.m_autoMoveEntity = EntityManager.FindEntityByConfigID<BaseEntity>(this.m_autoMoveTargetID);
			if (this.m_autoMoveEntity != null)
			{
				this.SetAutoMoveEntity(this.m_autoMoveEntity);
				return;
			}
		}
		if (this.m_autoMoveTarget == Vector3.zero)
		{
			return;
		}
		this.StartAutoMove();
	}

	private void BreakAutoMove()
	{
		EntityManager.MainPlayer.StopAutoMove();
	}

	private void RecoverAutoMove()
	{
		this.InitAutoMove();
	}

	/// <summary>
	/// Clears the config ID so no later spawn replaces this entity. If the player is already
	/// auto-moving, that walk is kept and only the stop distance applies. Otherwise the player
	/// walks to where the entity is now.
	/// </summary>
	private void SetAutoMoveEntity(BaseEntity entity)
	{
		if (entity == null)
		{
			return;
		}
		this.m_autoMoveTargetID = 0;
		this.m_autoMoveEntity = entity;
		PlayerEntity mainPlayer = EntityManager.MainPlayer;
		if (mainPlayer.IsAutoMoving)
		{
			return;
		}
		this.m_autoMoveTarget = this.m_autoMoveEntity.Position;
		this.StartAutoMove();
	}

	/// <summary>
	/// Click-to-move is switched off before walking. On completion all three target fields are
	/// cleared. A walk that ends with complete false keeps them, so RecoverAutoMove or InitAutoMove
	/// can resume it.
	/// </summary>
	private void StartAutoMove()
	{
		if (EntityManager.MainPlayer == null)
		{
			this.m_autoMoveTarget = Vector3.zero;
			return;
		}
		InputManager.IsMoveByClickScreen = false;
		EntityManager.MainPlayer.StartAutoMove(this.m_autoMoveTarget, delegate(BaseEntity entity, bool complete)
		{
			if (complete)
			{
				this.m_autoMoveTarget = Vector3.zero;
				this.m_autoMoveTargetID = 0;
				this.m_autoMoveEntity = null;
				PlayerEntity playerEntity = entity as PlayerEntity;
				playerEntity.RunningSmart(100001);
			}
		});
	}

	private void RegisterClone()
	{
		NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLONE_TEAM_RESULT, new CustomMessageCallback(this.OnCloneTeamResult));
		NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CUT_SCENES, new CustomMessageCallback(this.OnCutScenes));
		GameEventManager.RegisterEvent(GameEventTypes.CutsceneEnd, new GameEventCallback(this.OnCutSceneEnd));
	}

	/// <summary>
	/// Auto-move is stopped first; the cutscene name is the message's first string.
	/// </summary>
	private void OnCutScenes(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
	{
		this.BreakAutoMove();
		CutsceneManager.Play(varList.ReadString(0));
	}

	/// <summary>
	/// Outside instances this does nothing. Inside one, the event starts and the server is told the
	/// cutscene is over.
	/// </summary>
	private void OnCutSceneEnd(GameEventTypes eventType, params object[] args)
	{
		if (!this.IsFBScene(NetObjectManager.Scene))
		{
			return;
		}
		this.StartCloneEvent();
		NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CUT_SCENES_OVER, new object[0]);
	}

	/// <summary>
	/// Loads the rule config from the scene's EventID. If the rule names cutscenes they play first,
	/// and OnCutSceneEnd starts the event later; otherwise the event starts now. Returns whether
	/// the scene is an instance.
	/// </summary>
	private bool EnterCloneScene(NetObject scene)
	{
		if (!this.IsFBScene(scene))
		{
			this.m_cloneRuleCfg = null;
			return false;
		}
		int eventID = scene.GetProperty<int>("EventID", 0);
		this.m_cloneRuleCfg = ConfigManager.Get<RuleConfigCfgLoader>().GetRuleCfgByID(eventID);
		string cutScenes = RuleUtils.GetCutScenes(this.m_cloneRuleCfg);
		if (string.IsNullOrEmpty(cutScenes))
		{
			this.StartCloneEvent();
		}
		else
		{
			CutsceneManager.Play(cutScenes);
		}
		return true;
	}

	/// <summary>
	/// Sets the walk target first, then opens the panel for the rule's EventDefine. HeroChallenge
	/// takes its stage from the last decimal digit of the rule ID, so 10023 gives stage 3. Arriving
	/// at a stage above 1 with no previous HeroChallenge ID shows a notice formatted with the stage
	/// and the stage below it. That branch returns before the reset below and keeps the ID; every
	/// other event type resets it to 0.
	/// </summary>
	private void StartCloneEvent()
	{
		this.CloneAutoBattle();
		int id = this.m_cloneRuleCfg.ID;
		switch ((EventDefine)GameConvert.IntConvert(this.m_cloneRuleCfg.GetProp("EventDefine"), 0))
		{
		case EventDefine.HeroChallenge:
		{
			int stage = id % 10;
			int preCloneEventID = this.m_preCloneEventID;
			this.m_preCloneEventID = id;
			if (preCloneEventID == 0 && stage > 1)
			{
				string language = GameItemUtil.GetLanguage("HeroFightPanel_1");
				string message = GameItemUtil.FormatStringByLanguage(language, new string[]
				{
					stage.ToString(),
					(stage - 1).ToString()
				});
				CommonMessagePanel commonMessagePanel = PanelManager.OpenPanel<CommonMessagePanel>("CommonMessagePanel", UILAYER.NORMAL, new object[0]);
				commonMessagePanel.Init(null, message);
			}
			return;
		}
		case EventDefine.PaoXiao:
			PanelManager.OpenPanel("BlusterTemplePanel", UILAYER.NORMAL, new object[0]);
			break;
		case EventDefine.SheiYuPVP:
			// These PVP panels are not opened in a prepare scene.
			if (!this.IsPrepareScene(NetObjectManager.Scene))
			{
				PanelManager.OpenPanel("SyzfPanel", UILAYER.NORMAL, new object[0]);
			}
			break;
		case EventDefine.PVP_ARENA:
			if (!this.IsPrepareScene(NetObjectManager.Scene))
			{
				PanelManager.OpenPanel("PVPChaosPanel", UILAYER.NORMAL, new object[0]);
			}
			break;
		case EventDefine.Trial:
			PanelManager.OpenPanel("ShiLianMiJingPanel", UILAYER.NORMAL, new object[0]);
			break;
		case EventDefine.GrardEntrance:
			PanelManager.OpenPanel("GuildSculptureUIPanel", UILAYER.NORMAL, new object[0]);
			break;
		}
		this.m_preCloneEventID = 0;
	}

	/// <summary>
	/// Battle scenes skip this. The final call passes npcConfigID, so InitAutoMove looks for that
	/// NPC before using the random position.
	/// </summary>
	private void CloneAutoBattle()
	{
		if (RuleUtils.IsBattleScene())
		{
			return;
		}
		int npcConfigID = 0;
		Vector3 randomClonePos = RuleUtils.GetRandomClonePos(this.m_cloneRuleCfg, out npcConfigID);
		NpcCfg config = ConfigManager.Get<NpcCfgLoader>().GetConfig(npcConfigID);
		if (config == null || Vector3.zero != randomClonePos)
		{
			this.SetNextStageAutoMoveTarget(randomClonePos, 0, true);
		}
		if (config != null && config.BossType == 0)
		{
			this.SetNextStageAutoMoveTarget(randomClonePos, 0, true);
		}
		this.SetNextStageAutoMoveTarget(randomClonePos, npcConfigID, true);
	}

	/// <summary>
	/// Argument 0 is the result code and argument 1 the event ID, which the confirm delegates
	/// capture. TEAM_REQUIRE offers to create a team for the event as mapped by random_event.
	/// SWITCH_SINGLE offers to accept the event alone and closes the team panel. Waiting for
	/// members shows nothing.
	/// </summary>
	private void OnCloneTeamResult(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
	{
		CLONE_TEAM_RESULT cloneTeamResult = (CLONE_TEAM_RESULT)varList.ReadInt32(0);
		int eventID = varList.ReadInt32(1);
		switch (cloneTeamResult)
		{
		case CLONE_TEAM_RESULT.CLONE_TEAM_RESULT_TEAM_REQUIRE:
		{
			CommonMessagePanel commonMessagePanel = PanelManager.OpenPanel<CommonMessagePanel>("CommonMessagePanel", UILAYER.NORMAL, new object[0]);
			string language = GameItemUtil.GetLanguage("public_39");
			commonMessagePanel.Init(delegate
			{
				int index = this.random_event(eventID);
				NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_TEAM_CREATE, new object[]
				{
					index
				});
				PanelManager.OpenPanel("TeamsPanel", UILAYER.NORMAL, new object[]
				{
					index
				});
			}, null, language);
			break;
		}
		case CLONE_TEAM_RESULT.CLONE_TEAM_WAIT_TEAM_MEMBER:
			break;
		case CLONE_TEAM_RESULT.CLONE_TEAM_SWITCH_SINGLE:
		{
			CommonMessagePanel commonMessagePanel = PanelManager.OpenPanel<CommonMessagePanel>("CommonMessagePanel", UILAYER.NORMAL, new object[0]);
			string language = GameItemUtil.GetLanguage("public_41");
			commonMessagePanel.Init(delegate
			{
				NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_EVENT_ACCEPT, new object[]
				{
					eventID
				});
				PanelManager.ClosePanel("TeamsPanel");
			}, null, language);
			break;
		}
		}
	}

	/// <summary>
	/// Reads a comma-separated ID list from system config HuanYeRandom/RandomEvent. If eventId
	/// appears anywhere in it, the first ID is returned, so the list "501,502,503" maps 503 to 501.
	/// IDs not in the list are returned unchanged.
	/// </summary>
	private int random_event(int eventId)
	{
		string systemConfig = ConfigManager.Get<SystemCfgLoader>().GetSystemConfig("HuanYeRandom", "RandomEvent");
		string[] eventIds = systemConfig.Split(new char[]
		{
			','
		});
		for (int i = 0; i < eventIds.Length; i++)
		{
			int id = GameConvert.IntConvert(eventIds[i], 0);
			if (id == eventId)
			{
				return GameConvert.IntConvert(eventIds[0], 0);
			}
		}
		return eventId;
	}

	/// <summary>
	/// A scene counts as an instance when its EventID property is positive.
	/// </summary>
	public bool IsFBScene(NetObject scene)
	{
		int eventID = scene.GetProperty<int>("EventID", 0);
		return eventID > 0;
	}

	/// <summary>
	/// Picks the skill item for the main player's Prof from the clone skill config. It stores the
	/// item's CustomArgs, converted with default 0, as the value GetAddSkillID returns.
	/// </summary>
	private void OnAddSkillEvent(int event_id)
	{
		SkillCloneCfg config = ConfigManager.Get<SkillCloneCfgLoader>().GetConfig(event_id);
		int prof = EntityManager.MainPlayer.NetObject.GetProperty<int>("Prof", 0);
		int itemByProf = config.GetItemByProf(prof);
		ItemMainCfg itemCfg = ConfigManager.Get<ItemMainCfgLoader>().GetValue(itemByProf);
		this.m_addSkillID = GameConvert.IntConvert(itemCfg.CustomArgs, 0);
	}

	public int GetAddSkillID()
	{
		return this.m_addSkillID;
	}

	private void RegisterOfflineExp()
	{
		NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_OFFLINE_GET_EXP, new CustomMessageCallback(this.OnCustommsgOfflineGetExp));
		NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_OFFLINE_GET_EXP_COMPLETE, new CustomMessageCallback(this.OnCustommsgOfflineGetExpComplete));
	}

	private void UnRegisterOfflineExp()
	{
		NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_OFFLINE_GET_EXP, new CustomMessageCallback(this.OnCustommsgOfflineGetExp));
		NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_OFFLINE_GET_EXP_COMPLETE, new CustomMessageCallback(this.OnCustommsgOfflineGetExpComplete));
	}

	/// <summary>
	/// Marks the stored offline result as used and closes its panel.
	/// </summary>
	private void OnCustommsgOfflineGetExpComplete(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
	{
		if (this.offlineExp.isValid)
		{
			this.offlineExp.isValid = false;
		}
		PanelManager.ClosePanel("HangupExpUIPanel");
	}

	/// <summary>
	/// The first int selects the layout, and the rest must be read in this order because each
	/// ReadNext advances. Layout 0 carries a name, exp, elapsed time, two coin values and a begin
	/// time, which are kept in offlineExp. Any other layout carries exp, time, one coin value and
	/// its type, and is shown without being stored.
	/// </summary>
	private void OnCustommsgOfflineGetExp(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
	{
		HangupExpUIPanel hangupExpUIPanel = PanelManager.OpenPanel<HangupExpUIPanel>("HangupExpUIPanel", UILAYER.HIGH, new object[0]);
		if (hangupExpUIPanel == null)
		{
			return;
		}
		int layout = varList.ReadNextInt32();
		if (layout == 0)
		{
			this.offlineExp.isValid = true;
			this.offlineExp.bekillName = varList.ReadNextString();
			this.offlineExp.getExp = varList.ReadNextInt64();
			this.offlineExp.passTime = varList.ReadNextInt32();
			this.offlineExp.GoldCoinValue = varList.ReadNextInt64();
			this.offlineExp.sliverCoinValue = varList.ReadNextInt64();
			this.offlineExp.beginTime = varList.ReadNextInt64();
			hangupExpUIPanel.ShowFunction1(this.offlineExp);
			return;
		}
		long getExp = varList.ReadNextInt64();
		int passTime = varList.ReadNextInt32();
		long coinValue = varList.ReadNextInt64();
		int coinType = varList.ReadNextInt32();
		hangupExpUIPanel.ShowFunction(getExp, passTime, coinValue, coinType);
	}

	private void RegisterQuestion()
	{
		NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_QUESTION_START, new CustomMessageCallback(this.OnQuestionStart));
	}

	/// <summary>
	/// Returns false when QuesStartTime is 0 or less. Before the first question, when the start
	/// time has already passed, the panel opens with a count computed as milliseconds: a start 5000
	/// before server time gives StartCount(5). Otherwise, once questions are under way or the start
	/// is still ahead, the panel opens through MiddleEnter.
	/// </summary>
	private bool EnterQuesScene(NetObject scene)
	{
		long startTime = scene.GetProperty<long>("QuesStartTime", 0L);
		if (startTime <= 0L)
		{
			return false;
		}
		int questionIndex = scene.GetProperty<int>("QuestionIndex", 0);
		long serverTime = ServerTimeManager.GetServerTime();
		SceneDataManager.QUESTION_TYPE questionType = this.GetQuestionType();
		if (questionIndex <= 0)
		{
			long untilStart = startTime - serverTime;
			if (untilStart < 0L)
			{
				if (questionType == SceneDataManager.QUESTION_TYPE.QUESTION_TYPE_GUILD)
				{
					PanelManager.OpenPanel("FactionBanquetPanel", UILAYER.NORMAL, new object[0]);
				}
				else if (questionType == SceneDataManager.QUESTION_TYPE.QUESTION_TYPE_NORMAL)
				{
					QuestionPanel questionPanel = PanelManager.OpenPanel<QuestionPanel>("QuestionPanel", UILAYER.NORMAL, new object[0]);
					questionPanel.StartCount(Mathf.Abs((int)untilStart) / 1000);
				}
				return true;
			}
		}
		if (questionType == SceneDataManager.QUESTION_TYPE.QUESTION_TYPE_GUILD)
		{
			FactionBanquetPanel factionBanquetPanel = PanelManager.OpenPanel<FactionBanquetPanel>("FactionBanquetPanel", UILAYER.NORMAL, new object[0]);
			factionBanquetPanel.MiddleEnter();
		}
		else if (questionType == SceneDataManager.QUESTION_TYPE.QUESTION_TYPE_NORMAL)
		{
			QuestionPanel questionPanel = PanelManager.OpenPanel<QuestionPanel>("QuestionPanel", UILAYER.NORMAL, new object[0]);
			questionPanel.MiddleEnter();
		}
		return true;
	}

	public bool IsQuestionScene(NetObject scene)
	{
		return scene.GetProperty<long>("QuesStartTime", 0L) > 0L;
	}

	private SceneDataManager.QUESTION_TYPE GetQuestionType()
	{
		return (SceneDataManager.QUESTION_TYPE)NetObjectManager.Scene.GetProperty<int>("QuestionType", 0);
	}

	/// <summary>
	/// Ignored only when the scene has no QuesStartTime property and no positive EventID; the first
	/// argument is the countdown.
	/// </summary>
	private void OnQuestionStart(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
	{
		if (!NetObjectManager.Scene.HasProperty("QuesStartTime") && !this.IsFBScene(NetObjectManager.Scene))
		{
			return;
		}
		int countdown = varList.ReadInt32(0);
		QuestionPanel questionPanel = PanelManager.OpenPanel<QuestionPanel>("QuestionPanel", UILAYER.NORMAL, new object[0]);
		questionPanel.StartCount(countdown);
	}

	/// <summary>
	/// Auto-move resumes on EnterScene, while the scene setup in EnterScene waits for MainUIReady.
	/// </summary>
	protected override void InitManager()
	{
		NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLONE_END, new CustomMessageCallback(this.OnCloneEnd));
		NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SCENE_EVENT, new CustomMessageCallback(this.OnSceneEvent));
		NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_TASK_COMPLETE_SUCCESS, new CustomMessageCallback(this.OnTaskCompleted));
		GameEventManager.RegisterEvent(GameEventTypes.EnterScene, new GameEventCallback(this.OnAutoMove));
		GameEventManager.RegisterEvent(GameEventTypes.MainUIReady, new GameEventCallback(this.EnterScene));
		this.RegisterBoss();
		this.RegisterClone();
		this.RegisterQuestion();
		this.RegisterOfflineExp();
	}

	private void OnTaskCompleted(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
	{
	}

	private void OnSceneEvent(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
	{
		SceneDataManager.m_sceneEventID = varList.ReadInt32(0);
	}

	/// <summary>
	/// One-shot: the stored event ID is cleared after lookup, so a repeat call returns false until
	/// another SCENE_EVENT arrives.
	/// </summary>
	public static bool CheckNeedCloneInfo()
	{
		if (SceneDataManager.m_sceneEventID == 0)
		{
			return false;
		}
		RuleCfg ruleCfgByID = ConfigManager.Get<RuleConfigCfgLoader>().GetRuleCfgByID(SceneDataManager.m_sceneEventID);
		SceneDataManager.m_sceneEventID = 0;
		return ruleCfgByID != null && RuleUtils.CheckNeedCloneInfo(ruleCfgByID);
	}

	private void OnCloneEnd(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
	{
	}

	/// <summary>
	/// The question check runs only when the scene is not a prepare scene; the instance check then
	/// runs either way. A non-instance scene resets m_preCloneEventID, so the next HeroChallenge
	/// entry counts as new.
	/// </summary>
	private void EnterScene(GameEventTypes eventType, params object[] args)
	{
		NetObject scene = NetObjectManager.Scene;
		if (this.EnterPrepareScene(scene))
		{
		}
		else if (this.EnterQuesScene(scene))
		{
		}
		if (this.EnterCloneScene(scene))
		{
			return;
		}
		this.m_preCloneEventID = 0;
	}

	private bool EnterPrepareScene(NetObject scene)
	{
		return this.IsPrepareScene(scene);
	}

	/// <summary>
	/// Only the presence of the _PrepareScene property matters, not its value.
	/// </summary>
	public bool IsPrepareScene(NetObject netObject)
	{
		return netObject.HasProperty("_PrepareScene");
	}
}
