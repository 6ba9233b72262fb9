/*
 * Parses each row's comma-separated DropID string into an int array and stores it with the row's
 * Language text, both under the row ID. GetDrops and GetLanguage read these back and give null for
 * an unknown ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DropShowLoader : ConfigLoaderBase
{
    private Dictionary<int, int[]> m_configs = new Dictionary<int, int[]>();

    private Dictionary<int, string> m_dropLangaugeDic = new Dictionary<int, string>();

    protected override void OnLoad()
    {
        this.ReadConfig<DropShowCfg>("Exported/dropshow_cfg.xml", new Action<DropShowCfg>(this.ReadRow), "config.bundle");
    }

    private void ReadRow(DropShowCfg row)
    {
        int[] dropIds;
        // The string "101,102" yields the two-element array {101, 102}.
        string[] parts = row.DropID.Split(new char[]
        {
            ','
        });
        int count = parts.Length;
        dropIds = new int[count];
        for (int i = 0; i < count; i++)
        {
            dropIds[i] = GameConvert.IntConvert(parts[i], 0);
        }
        // Add throws on a repeated row ID before the language entry is written, so both maps keep
        // the same set of keys.
        this.m_configs.Add(row.ID, dropIds);
        this.m_dropLangaugeDic.Add(row.ID, row.Language);

    }


    protected override void OnUnload()
    {
        this.m_configs.Clear();
        this.m_dropLangaugeDic.Clear();
    }

    public int[] GetDrops(int ID)
    {
        int[] result;
        this.m_configs.TryGetValue(ID, out result);
        return result;
    }

    public string GetLanguage(int ID)
    {
        string result;
        this.m_dropLangaugeDic.TryGetValue(ID, out result);
        return result;
    }
}
