/*
 * Shows a target entity's name, level and HP. OnStart takes the entity from the first element of
 * m_data, subscribes to its NetObject's property changes and fills the texts. OnPropertyChange
 * then redraws the HP bar when HP or MaxHP changes and the level when Level changes. UnRegister
 * drops the subscription.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The info of the enemy player or boss in range (TargetSelectManager opens it with the entity):
/// its name, level and HP bar, kept up to date while the panel is open.
/// </summary>
[XLua.Hotfix]
public class TargetInfoPanel : UIBase
{
    private Text m_name;
    private Text m_level;
    private Slider m_hp;
    private Text m_hpValue;
    private NetObject m_target;

    protected override void Init()
    {
        m_name = GetTargetComponent<Text>("name");
        m_level = GetTargetComponent<Text>("level");
        m_hp = GetTargetComponent<Slider>("hp");
        m_hpValue = GetTargetComponent<Text>("hp/hp_value");
    }

    protected override void OnStart()
    {
        BaseEntity entity = m_data != null && m_data.Length > 0 ? m_data[0] as BaseEntity : null;
        // OnStart can run again with another entity, so the old handler is dropped first and the
        // previous target no longer updates the panel.
        if (m_target != null)
        {
            m_target.UnregisterPropertyChange(OnPropertyChange);
        }
        m_target = entity == null ? null : entity.NetObject;
        if (m_target == null)
        {
            return;
        }
        m_target.RegisterPropertyChange(OnPropertyChange);
        SetText(m_name, m_target.GetProperty<string>("Name", string.Empty));
        SetText(m_level, m_target.GetProperty<int>("Level", 0));
        RefreshHp();
    }

    protected override void UnRegister()
    {
        if (m_target != null)
        {
            m_target.UnregisterPropertyChange(OnPropertyChange);
            m_target = null;
        }
    }

    private void OnPropertyChange(NetObject netObj, string propName, object oldVal, object newVal)
    {
        switch (propName)
        {
            case "HP":
            case "MaxHP":
                RefreshHp();
                break;
            case "Level":
                SetText(m_level, newVal);
                break;
        }
    }

    private void RefreshHp()
    {
        long hp = m_target.GetProperty<long>("HP", 0);
        long maxHp = m_target.GetProperty<long>("MaxHP", 0);
        // For example, HP 250 of MaxHP 1000 fills the bar to 0.25, while a MaxHP of 0 or less
        // shows an empty bar instead of dividing by zero.
        SetSlider(m_hp, maxHp <= 0 ? 0f : (float)hp / maxHp);
        SetText(m_hpValue, string.Format("{0}/{1}", hp, maxHp));
    }
}
