/*
 * Keeps robot store rows from the exported XML in a dictionary keyed by ID, filled row by row on
 * load and cleared on unload.
 */
using System.Collections.Generic;

public class store_robot_info
{
	public int ID;
	public int SilverCoinBuyID;
	public int GoldCoinBuyID;
	public int KnifeLinkID;
	public int GunLinkID;
	public int GunBuyID;
	public int GunBuyID_2;
	public int BombLinkID;
	public int BombBuyID;
	public int BombBuyID_2;
}

public class StoreRobotCfgLoader : ConfigLoaderBase
{
	Dictionary<int, store_robot_info> m_data = new Dictionary<int, store_robot_info>();

	protected override void OnLoad()
	{
		if(!ReadConfig<store_robot_info>("Exported/store_robot_info.xml", OnReadRow, "config.bundle"))
			return;//end
	}

	void OnReadRow(store_robot_info row)
	{
		m_data[row.ID] = row;
	}

	protected override void OnUnload()
	{
		m_data.Clear();
	}

	public store_robot_info GetValue(int id)
	{
		// An unknown ID yields null without logging, because ContainsKey guards the indexer.
		return m_data.ContainsKey(id) ? m_data[id] : null;
	}
}
