using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Head-top labels of players: one label (a copy of the "label" child) per object, showing its name
/// and grade, with its guild's name on a second line; refreshed when those properties change.
/// </summary>
public class ModelTopPanel : UIBase
{
    private GameObject m_template;
    private readonly Dictionary<long, GameObject> m_labels = new Dictionary<long, GameObject>();

    protected override void Init()
    {
        m_template = GetTargetGameObject("label");
        SetActive(m_template, false);
    }

    public void PlayerChangeNameOrGradeID(NetObject netObj)
    {
        Refresh(netObj);
    }

    public void PlayerChangeGuild(NetObject netObj)
    {
        Refresh(netObj);
    }

    private int m_reloadSkillID;

    /// <summary>
    /// The main player's weapon is reloading with skill skillId: its label shows "dtp_reload"
    /// until that skill is over.
    /// </summary>
    public void GetWwaponBulletInfo(int skillId)
    {
        m_reloadSkillID = skillId;
        Refresh(NetObjectManager.MainPlayer);
    }

    protected override void OnUpdate()
    {
        BaseEntity player = EntityManager.MainPlayer;
        if (m_reloadSkillID != 0 && (player == null || !player.BelongSkill(m_reloadSkillID)))
        {
            m_reloadSkillID = 0;
            Refresh(NetObjectManager.MainPlayer);
        }
    }

    private void Refresh(NetObject netObj)
    {
        if (netObj == null || m_template == null)
        {
            return;
        }
        GameObject label;
        if (!m_labels.TryGetValue(netObj.ID, out label) || label == null)
        {
            label = (GameObject)Instantiate(m_template, cacheTransform, false);
            label.name = "label_" + netObj.ID;
            label.SetActive(true);
            m_labels[netObj.ID] = label;
        }
        string text = GameConvert.StringConvert(netObj.GetProperty<object>("Name", string.Empty));
        int grade = GameConvert.IntConvert(netObj.GetProperty<object>("GradeID", 0));
        if (grade > 0)
        {
            text += " " + grade;
        }
        string guild = GameConvert.StringConvert(netObj.GetProperty<object>("GuildName", string.Empty));
        if (!string.IsNullOrEmpty(guild))
        {
            text += "\n" + guild;
        }
        if (m_reloadSkillID != 0 && netObj == NetObjectManager.MainPlayer)
        {
            text += "\n" + GetLanguageText("dtp_reload");
        }
        SetText(label.GetComponent<Text>(), text);
    }
}
