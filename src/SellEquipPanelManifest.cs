/*
 * A plain holder for the scroll list, the count text and the three trigger references that a panel
 * reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class SellEquipPanelManifest
{
 	public LoopVerticalScrollView m_scroll = null;
	public Text m_sellCount = null;
	public UnityEngine.EventSystems.TriggerListener m_settting = null;
	public UnityEngine.EventSystems.TriggerListener m_sellItem = null;
	public UnityEngine.EventSystems.TriggerListener m_exit = null;
	
}
