/*
 * Shows two kinds of server system messages, both arriving through ShowSysMessage, which Register
 * attaches to the network manager. Tip messages are written into a child slot of manifest.system,
 * and OnUpdate hides each of the three manifest text slots once it has been active for two
 * seconds, timing them in m_sysTimerDic. Broadcast messages queue in m_stringTips and play one at
 * a time through m_tipsTween. The tween's finish callback starts the next broadcast or hides the
 * strip.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using System.Collections.Generic;
using XLua;
[Hotfix]
public class SystemMessagePanel : UIBase
{
	[UIComponentManifestAttribute (typeof(SystemMessagePanelManifest))]
	public string panelData;
	
	SystemMessagePanelManifest manifest;
	struct MessageItem
	{
		public Text txtSystem;
		public GameObject parent;
	}

	/// <summary>
	/// Seconds each of the three text slots has been active; Init seeds it, UpdateTime adds to it
	/// and resets it.
	/// </summary>
	Dictionary<GameObject,float> m_sysTimerDic = new Dictionary<GameObject, float>();
	Queue<string> m_stringList = new Queue<string>();
	Queue<string> m_stringTips = new Queue<string>();

	protected override void Init ()
	{
		manifest = ReadManifest<SystemMessagePanelManifest> (panelData);

		m_sysTimerDic.Add(manifest.m_systemText0.gameObject,0);
		m_sysTimerDic.Add(manifest.m_systemText1.gameObject,0);
		m_sysTimerDic.Add(manifest.m_systemText2.gameObject,0);
	}

	public void ShowSystemMessage(string message)
	{
		// Messages wait here only when the queue already holds some; with an empty queue the
		// message is shown at once in a slot.
		if(m_stringList.Count > 0)
		{
			m_stringList.Enqueue(message);
		}
		else
		{
			GameObject go = GetMessageText();
			m_sysTimerDic[go] = 0;
			ShowSystem(go,message);
		}
	}

	/// <summary>
	/// Moving the slot last makes it draw on top, and it leaves the earliest-shown slot drifting
	/// toward index 0.
	/// </summary>
	void ShowSystem(GameObject go,string message)
	{
		go.SetActive(true);
		SetText(go.transform,"Text",message);
		go.transform.SetAsLastSibling();

		if(m_stringList.Count > 0)
		{
			GameObject nextSlot = GetMessageText();
			m_sysTimerDic[go] = 0;

			string nextMessage = m_stringList.Dequeue();
			ShowSystem(nextSlot,nextMessage);
		}
	}

	GameObject GetMessageText()
	{
		GameObject go = null;
		for(int i = 0;i < manifest.system.childCount;i++)
		{
			GameObject child = manifest.system.GetChild(i).gameObject;
			if(child.activeInHierarchy)
			{
				continue;
			}
			go = child;
		}
		
		// The loop keeps overwriting go, so the result is the last inactive child; with every slot
		// busy, child 0 is reused, and system must have at least one child or GetChild throws.
		if(go == null)
			go = manifest.system.GetChild(0).gameObject;

		return go;
	}

	protected override void OnUpdate ()
	{
		UpdateTime(manifest.m_systemText0.gameObject);
		UpdateTime(manifest.m_systemText1.gameObject);
		UpdateTime(manifest.m_systemText2.gameObject);
	}

	void UpdateTime(GameObject go)
	{
		if(go.activeSelf)
		{
			m_sysTimerDic[go] += Time.deltaTime;
			// Hides the slot after two seconds, about 120 frames at 60 fps, and zeroes its timer
			// for the next message.
			if(m_sysTimerDic[go] >= 2)
			{
				go.SetActive(false);
				m_sysTimerDic[go] = 0;
			}
		}
	}

	protected override void Register ()
	{
		NetworkManager.RegisterServerCustom (SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SYSINFO, ShowSysMessage);
		// Without this listener the strip stays active after the first tween, and since a
		// broadcast only starts scrolling while the strip is inactive, later broadcasts would just
		// pile up in the queue.
		manifest.m_tipsTween.onFinish.AddListener(OnTweenCompelete);
	}

	protected override void UnRegister ()
	{
		NetworkManager.UnregisterServerCustom (SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SYSINFO, ShowSysMessage);
		manifest.m_tipsTween.onFinish.RemoveListener(OnTweenCompelete);
	}

	//系统消息类型
	public void ShowSysMessage(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
	{
		int sysMsgType = varList.ReadInt32 (0);
		if (sysMsgType == (int)SysMsgType.SYS_MSG_TYPE_TIP)//消息弹出
		{
			// Index 1 holds the language key; when no translation is found, the raw key is shown
			// and an error is logged.
			string key = varList.ReadString (1);
			int length = varList.Length;
			if (length <= 2)
			{
				string language = GameItemUtil.GetLanguage (key);//获取配置中语言
				if (string.IsNullOrEmpty (language))
				{
					ShowSystemMessage (key);
					Debug.LogError ("not found language:" + key);
				}
				else
				{
					ShowSystemMessage (language);
				}
			}
			else
			{
				// Values from index 2 on are format arguments, each translated when an entry
				// exists and passed raw otherwise; a payload of length 4 fills param[0] from index
				// 2 and param[1] from index 3.
				string[] param = new string[length - 2];
				for (int i = 2; i < length; i++)
				{
					string lang = GameItemUtil.GetLanguage (varList.ReadString (i));
					if (string.IsNullOrEmpty (lang))//获取配置中语言
					{
						param[i - 2] = varList.ReadString (i);
					}
					else
					{
						param[i - 2] = lang;
					}
				}

				string language = GameItemUtil.GetLanguageThenFormat (key, param);
				if (string.IsNullOrEmpty (language))
				{
					ShowSystemMessage (key);
					Debug.LogError ("not found language:" + key);
				}
				else
				{
					ShowSystemMessage (language);
				}
			}
		}
		else if (sysMsgType == (int)SysMsgType.SYS_MSG_TYPE_BROADCAST)//滚动消息广播区
		{
			string key = varList.ReadString (1);
			int length = varList.Length;

			string language = null;
			if (length <= 2)
			{
				language = GameItemUtil.GetLanguageThenFormat (key);
			}
			else
			{
				string[] param = new string[length - 2];
				for (int i = 2; i < length; i++)
				{
					string lang = GameItemUtil.GetLanguage (varList.ReadString (i));
					if (string.IsNullOrEmpty (lang))//获取配置中语言
					{
						param[i - 2] = varList.ReadString (i);
					}
					else
					{
						param[i - 2] = lang;
					}
				}
				language = GameItemUtil.GetLanguageThenFormat (key, param);
			}

			// Unlike a tip, a broadcast with no text is dropped without a log.
			if (string.IsNullOrEmpty (language))
			{
				return;
			}
			m_stringTips.Enqueue (language);
			if (!manifest.m_tips.gameObject.activeSelf)
			{
				StarScrolling ();
			}
		}
	}
	void StarScrolling()
	{
		string text = m_stringTips.Dequeue ();
		manifest.m_tips.gameObject.SetActive (true);
		// The same text transform is reused for every queued message, so it is put back at its
		// local origin each time.
		manifest.m_tipsTextTransform.localPosition = Vector3.zero;
		SetText (manifest.m_tipsText, text);
		manifest.m_tipsTween.Play ();
	}
	void OnTweenCompelete()
	{
		if (m_stringTips.Count > 0)
		{
			StarScrolling ();
		}
		else
		{
			manifest.m_tips.gameObject.SetActive (false);
		}
	}
}
