/*
 * Loads store rows from the exported XML into a dictionary keyed by ID and answers lookups by ID,
 * by item or by shop type. OnLoad passes OnReadRow as the per-row callback, and OnUnload empties
 * the dictionary, so queries only see rows read since the last load.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class StoreCfg
{
	public int ID;
	public int ShopType;
	public int ItemID;
	public int Number;
	public int SellValue;
	public int DayLimit;
	public int MoreSellValue;
	public int VIPType;
	public int CapitalType;
	public int WeekLimit;
	public int Discount;
	public int VIPLevel;
	public int Bind;
	public int MaxNum;
	public int HotSell;
	public int SortID;
}

public class StoreCfgLoader : ConfigLoaderBase
{
	Dictionary<int, StoreCfg> m_data = new Dictionary<int, StoreCfg>();

	protected override void OnLoad()
	{
		if(!ReadConfig<StoreCfg>("Exported/store_cfg.xml", OnReadRow, "config.bundle"))
			return;//end
	}

	void OnReadRow(StoreCfg row)
	{
		// Indexer assignment lets a later row with the same ID replace the earlier one instead of
		// throwing.
		m_data[row.ID] = row;
	}

	protected override void OnUnload()
	{
		m_data.Clear();
	}

	public StoreCfg GetValue(int storeId)
	{
		StoreCfg data = null;
		if (!m_data.TryGetValue(storeId, out data))
		{
			UnityEngine.Debug.LogErrorFormat("Failed to get skill main config value {0}", storeId);
			return null;
		}
		return data;
	}

	public StoreCfg GetValueWithItemID(int itemID)
	{
		StoreCfg data = null;
		Dictionary<int, StoreCfg>.Enumerator iter = m_data.GetEnumerator();
		// Linear scan that returns the first row whose ItemID matches, in dictionary enumeration
		// order, or null if none does.
		while (iter.MoveNext())
		{
			if (iter.Current.Value.ItemID == itemID)
			{
				data = iter.Current.Value;
				break;
			}
		}
		return data;
	}

	public IEnumerable<int> GetKeys()
	{
		return m_data.Keys;
	}

	public List<StoreCfg> GetStoreCfgs(int storeType)
	{
		List<StoreCfg> data = new List<StoreCfg>();
		Dictionary<int, StoreCfg>.Enumerator iter = m_data.GetEnumerator();
		while (iter.MoveNext())
		{
			StoreCfg cfg = iter.Current.Value;
			if (cfg.ShopType == storeType)
			{
				data.Add(cfg);
			}
		}
		if (data.Count > 0)
		{
			// Sorts ascending by SortID, so SortIDs 3,1,2 come back as 1,2,3; List.Sort is not
			// stable, so rows with equal SortID have no fixed order.
			data.Sort(SortStore);
		}
		return data;
	}

	private int SortStore(StoreCfg cfg1, StoreCfg cfg2)
	{
		if (cfg1.SortID < cfg2.SortID)
			return -1;
		else if (cfg1.SortID > cfg2.SortID)
			return 1;
		return 0;
	}
}
