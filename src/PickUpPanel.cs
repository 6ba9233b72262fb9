using UnityEngine;

/// <summary>
/// The pick-up prompt for the nearest resource box or item in reach (CanPickBox): SetVisbale shows the
/// "pickUp" child when pickUpGoIsVisible, labelled with the box text or the item's name.
/// </summary>
public class PickUpPanel : UIBase
{
    public bool pickUpGoIsVisible;
    private ResourceBoxManager.ResourceBox m_box;
    private GameObject m_pickUp;

    public ResourceBoxManager.ResourceBox CanPickBox
    {
        get { return m_box; }
        set { m_box = value; }
    }

    protected override void Init()
    {
        m_pickUp = GetTargetGameObject("pickUp");
    }

    public void SetVisbale()
    {
        bool show = pickUpGoIsVisible && m_box != null;
        SetActive(m_pickUp, show);
        if (show)
        {
            SetText(m_pickUp.transform, "Text", m_box.IsBox ? GameItemUtil.GetLanguage("public_41") : GameItemUtil.GetItemName(m_box.ItemID));
        }
    }
}
