using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Owns the activities. Created at start-up: it takes the service's area id and the activity
/// files' address from the client settings (fully_aid, activity_url), has NewActivityVersionManage
/// check the activity list and download what changed, then makes one activity per entry of the
/// saved list, of the template its XML settings name (activity_template_&lt;ModelStyle&gt;), and
/// tells ActivityUpdateEvent listeners.
/// </summary>
public class NewActivityManage : MonoBehaviourSingleton<NewActivityManage>
{
    public event ActivityUpdateCallBack ActivityUpdateEvent;

    private Dictionary<int, INewActvity> m_activities = new Dictionary<int, INewActvity>();

    private Dictionary<int, INewActivityXmlLoader> m_settings = new Dictionary<int, INewActivityXmlLoader>();

    protected override void OnCreateInstance()
    {
        ServiceInfo service = Singleton<ServiceInfo>.Instance;
        service.fully_aid = GameInfoManager.GetAttibute("fully_aid");
        service.activity_url = GameInfoManager.GetAttibute("activity_url");

        NewActivityVersionManage update = NewActivityVersionManage.Instance;
        update.CheckUpdateEvent += OnCheckUpdate;
        update.UpdateErrorEvent += OnUpdateError;
        update.UpdateStateEvent += OnUpdateState;
        update.Init();
        update.CheckUpdate();
    }

    public INewActvity GetActivity(int activityId)
    {
        INewActvity activity;
        m_activities.TryGetValue(activityId, out activity);
        return activity;
    }

    public INewActivityXmlLoader GetActivitySettings(int activityId)
    {
        INewActivityXmlLoader settings;
        m_settings.TryGetValue(activityId, out settings);
        return settings;
    }

    private void OnCheckUpdate(bool isNeedUpdate)
    {
        if (isNeedUpdate)
        {
            NewActivityVersionManage.Instance.StartUpdateActivity();
            Debug.LogFormat("活动列表有更新，下载{0}个活动文件", NewActivityVersionManage.Instance.TotalNumber);
            return;
        }
        NewActivityVersionManage.Instance.IsUpdate = false;
        LoadActivities();
    }

    private void OnUpdateState()
    {
        NewActivityVersionManage update = NewActivityVersionManage.Instance;
        if (update.UpdateNumber < update.TotalNumber)
        {
            return;
        }
        // The list is saved only once every file on it is, so a broken download is fetched again.
        update.SavePloyMenuFile();
        update.IsUpdate = false;
        Debug.LogFormat("活动文件已保存到{0}", PloyMenuLoader.LocalFolder);
        LoadActivities();
    }

    private void OnUpdateError()
    {
        Debug.LogError("活动更新失败，使用本地活动列表。");
        NewActivityVersionManage.Instance.IsUpdate = false;
        LoadActivities();
    }

    /// <summary>
    /// Makes the activities on the saved list (the downloaded copy, else the app's); an activity
    /// already there is replaced. Its data and status come from the main player's records when
    /// there is one.
    /// </summary>
    private void LoadActivities()
    {
        PloyMenuLoader menu = ConfigManager.Get<PloyMenuLoader>();
        if (!menu.LoadXML(PloyMenuLoader.ployMenuFilePath, false))
        {
            menu.LoadXML(PloyMenuLoader.ployMenuFilePath, true);
        }
        foreach (string id in menu.GetActivityIds())
        {
            INewActivityXmlLoader settings = LoadSettings(id);
            if (settings == null)
            {
                continue;
            }
            Type template = Type.GetType("activity_template_" + settings.ModelStyle);
            if (template == null)
            {
                Debug.LogErrorFormat("活动{0}没有模板{1}", id, settings.ModelStyle);
                continue;
            }
            int activityId = GameConvert.IntConvert(id);
            string data = string.Empty;
            int status = (int)NewActivityStatus.NewActivityStatus_Init;
            if (NetObjectManager.MainPlayer != null)
            {
                data = INewActvity.GetMainActivityData(activityId);
                INewActvity.ActivityOpenInfo openInfo = INewActvity.GetOpenInfo(activityId);
                if (openInfo != null)
                {
                    status = openInfo.status;
                }
            }
            int subType = settings.SubActivityS.Count > 0 ? settings.SubActivityS[0] : (int)NewSubActivityType.NewActivityType_None;
            INewActvity activity = (INewActvity)Activator.CreateInstance(template);
            activity.Initilize(activityId, settings.ModelStyle, subType, activityId, data, 0, 0, status);

            INewActvity old;
            ActivityUpdateType updateType = ActivityUpdateType.ActivityUpdateType_Add;
            if (m_activities.TryGetValue(activityId, out old))
            {
                old.UnInitilize();
                updateType = ActivityUpdateType.ActivityUpdateType_Update;
            }
            m_activities[activityId] = activity;
            m_settings[activityId] = settings;
            Debug.LogFormat("活动{0} {1}: {2}", activityId, template.Name, settings.MenuName);
            if (ActivityUpdateEvent != null)
            {
                ActivityUpdateEvent(updateType, activity, activityId);
            }
        }
    }

    /// <summary>
    /// The activity's XML settings: the downloaded file, else the app's copy (Exported/ploy/ in
    /// config.bundle) for an activity the check found up to date; null (logged) when neither is there.
    /// </summary>
    private INewActivityXmlLoader LoadSettings(string id)
    {
        XmlDocument doc = null;
        string path = string.Format("{0}/{1}.xml", PloyMenuLoader.LocalFolder, id);
        if (File.Exists(path))
        {
            try
            {
                doc = new XmlDocument();
                doc.Load(path);
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("活动配置文件无效: {0} {1}", path, e.Message);
                doc = null;
            }
        }
        if (doc == null)
        {
            doc = ConfigManager.GetDocument("Exported/ploy/" + id + ".xml", "config.bundle");
        }
        if (doc == null || doc.DocumentElement == null)
        {
            Debug.LogErrorFormat("活动{0}没有配置文件", id);
            return null;
        }
        NewActivityXmlLoader settings = new NewActivityXmlLoader();
        settings.Load(doc, id);
        return settings;
    }
}
