/*
 * Keeps a networked object's state: named properties in a string-keyed table and records, which
 * are tables of rows and columns, in two row stores. Static declaration tables, filled by
 * DeclareProperties and DeclareRecords for either the Protobuf or the LS protocol, map the numeric
 * indexes that arrive from the server to names and column types. Server updates by index go into
 * the server record store, and the string-keyed methods edit the client record store. Reads check
 * the client store first, then the server store, then EntityDefaultPropManager defaults. Each
 * change runs the callbacks registered for that record or for properties.
 */
using RenteRen;
using System;
using System.Collections.Generic;

public class NetObject
{
    /// <summary>
    /// Destination and source of the one pair set up by CopyRecordsChange; shared by all instances,
    /// so a later call replaces the pair for every callback already registered.
    /// </summary>
    private static NetObject curDst;
    private static NetObject curSrc;
    /// <summary>
    /// Protobuf property declarations, in the order the server indexes them; the name map beside it
    /// gives each name's position in this list.
    /// </summary>
    private static List<DeclarePropertyEntry> s_propIndexingTable = new List<DeclarePropertyEntry>();
    private static Dictionary<string, int> s_propNameIndexingTable = new Dictionary<string, int>();
    /// <summary>
    /// LS-protocol property declarations, indexed by the property index read from a message in
    /// SetProperites.
    /// </summary>
    private static List<LSPropertyEntry> ls_propIndexingTable = new List<LSPropertyEntry>();
    private static Dictionary<string, int> ls_propNameIndexingTable = new Dictionary<string, int>();
    /// <summary>
    /// Protobuf record declarations. The name index map on the next line is also rebuilt by the LS
    /// overload of DeclareRecords, so it holds positions for whichever record list was declared
    /// last.
    /// </summary>
    private static List<DeclareRecordTableEntry> s_recordTable = new List<DeclareRecordTableEntry>();
    private static Dictionary<string, int> s_recordNameIndexingTable = new Dictionary<string, int>();
    private static List<LSRecordTableEntry> ls_recordTable = new List<LSRecordTableEntry>();
    /// <summary>
    /// Rows written from the server by record index, keyed by record name; a row slot may be null
    /// when a later row was written first.
    /// </summary>
    private Dictionary<string, List<List<object>>> records;
    /// <summary>
    /// Rows written locally through the string-keyed methods; record reads look here before
    /// records, so a client record hides a server record of the same name.
    /// </summary>
    private Dictionary<string, List<List<object>>> clientRecords;
    /// <summary>
    /// Cache of the "REC_" plus record name keys built by GetClientRecordName, shared by all
    /// instances.
    /// </summary>
    private static Dictionary<string, string> ClientRecordNameDic = new Dictionary<string, string>();
    private Dictionary<string, List<NetObjectRecordChangeCallback>> recordChangeCallbacks;
    /// <summary>
    /// Names of client records changed since their last OnClientRecordRefreshed; created on first
    /// use.
    /// </summary>
    private List<string> changedClientRecords;
    private Dictionary<string, object> propTable;
    private List<NetObjectPropChangeCallback> propChangeCallbacks;
    private long objectID;
    private int configID;

    /// <summary>
    /// The record and property dictionaries are made here; the callback collections stay null until
    /// something is registered or changed.
    /// </summary>
    public NetObject()
    {
        this.records = new Dictionary<string, List<List<object>>>();
        this.clientRecords = new Dictionary<string, List<List<object>>>();
        this.propTable = new Dictionary<string, object>();
    }

    public NetObject(long objID)
    {
        this.records = new Dictionary<string, List<List<object>>>();
        this.clientRecords = new Dictionary<string, List<List<object>>>();
        this.propTable = new Dictionary<string, object>();
        this.objectID = objID;
    }

    public NetObject(long objID, int configID)
    {
        this.records = new Dictionary<string, List<List<object>>>();
        this.clientRecords = new Dictionary<string, List<List<object>>>();
        this.propTable = new Dictionary<string, object>();
        this.objectID = objID;
        this.configID = configID;
    }

    public NetObject(int configID)
    {
        this.records = new Dictionary<string, List<List<object>>>();
        this.clientRecords = new Dictionary<string, List<List<object>>>();
        this.propTable = new Dictionary<string, object>();
        this.configID = configID;
    }

    /// <summary>
    /// Copies each entry so later changes to the caller's list do not reach the table. A name that
    /// appears twice maps to its last position, but both entries stay in the list.
    /// </summary>
    public static void DeclareProperties(IList<DeclarePropertyEntry> propEntries)
    {
        s_propIndexingTable.Clear();
        s_propNameIndexingTable.Clear();
        for (int i = 0; i < propEntries.Count; i++)
        {
            DeclarePropertyEntry item = propEntries[i].Clone();
            s_propIndexingTable.Add(item);
            s_propNameIndexingTable[propEntries[i].PropName] = i;
        }
        s_propIndexingTable.TrimExcess();
    }

    public static VarListDataTypes GetPropertyType(int index)
    {
        // Throws from the List indexer when index is out of range; unlike GetProperty(int), there
        // is no bounds check here.
        return s_propIndexingTable[index].PropType;
    }

    public static void DeclareProperties(IList<LSPropertyEntry> propEntries)
    {
        ls_propIndexingTable.Clear();
        ls_propNameIndexingTable.Clear();
        for (int i = 0; i < propEntries.Count; i++)
        {
            LSPropertyEntry item = propEntries[i].Clone();
            ls_propIndexingTable.Add(item);
            ls_propNameIndexingTable[propEntries[i].PropName] = i;
        }
        ls_propIndexingTable.TrimExcess();
    }

    /// <summary>
    /// Returns null for an index past the end, which SetProperites(NetReceiver, int) uses to detect
    /// an unknown property. A negative index still throws.
    /// </summary>
    public static LSPropertyEntry GetProperty(int index)
    {
        if (index >= ls_propIndexingTable.Count)
        {
            return null;
        }
        return ls_propIndexingTable[index];
    }

    /// <summary>
    /// Replaces the Protobuf record declarations and rebuilds the shared name index from their
    /// positions.
    /// </summary>
    public static void DeclareRecords(IList<DeclareRecordTableEntry> recEntries)
    {
        s_recordTable.Clear();
        s_recordNameIndexingTable.Clear();
        for (int i = 0; i < recEntries.Count; i++)
        {
            DeclareRecordTableEntry item = recEntries[i].Clone();
            s_recordTable.Add(item);
            s_recordNameIndexingTable[recEntries[i].RecordName] = i;
        }
        s_recordTable.TrimExcess();
    }

    /// <summary>
    /// Returns Unknown instead of throwing for a record or column outside the declared ranges;
    /// VarListUtil.ToObject receives that value when data names a column beyond the declaration.
    /// </summary>
    public static VarListDataTypes GetRecordColType(int recIndex, int colIndex)
    {
        if ((recIndex < 0) || (recIndex >= s_recordTable.Count))
        {
            return VarListDataTypes.Unknown;
        }
        DeclareRecordTableEntry entry = s_recordTable[recIndex];
        if ((colIndex < 0) || (colIndex >= entry.ColTypes.Count))
        {
            return VarListDataTypes.Unknown;
        }
        return entry.ColTypes[colIndex];
    }

    /// <summary>
    /// Rebuilds the same name index that the Protobuf overload uses, so after this call
    /// SetRecordValueFromServer and GetRecordColumnNum(string) resolve names to positions in
    /// ls_recordTable.
    /// </summary>
    public static void DeclareRecords(IList<LSRecordTableEntry> recEntries)
    {
        ls_recordTable.Clear();
        s_recordNameIndexingTable.Clear();
        for (int i = 0; i < recEntries.Count; i++)
        {
            LSRecordTableEntry item = recEntries[i].Clone();
            ls_recordTable.Add(item);
            s_recordNameIndexingTable[recEntries[i].RecordName] = i;
        }
        ls_recordTable.TrimExcess();
    }

    public static int GetRecordColumnNum(int recIndex, bool isls = false)
    {
        // The protocol is chosen by NetworkManager.ProtocolType, not by the isls argument.
        return NetworkManager.ProtocolType == GameProtocolType.Protobuf ? s_recordTable[recIndex].Columns : ls_recordTable[recIndex].ColumnCount;
    }

    /// <summary>
    /// Replaces all of dst's properties with src's entries; the values are shared, not duplicated,
    /// so a reference-type value is the same object in both.
    /// </summary>
    public static void CopyProperties(NetObject dst, NetObject src)
    {
        dst.propTable.Clear();
        foreach (KeyValuePair<string, object> pair in src.propTable)
        {
            dst.propTable[pair.Key] = pair.Value;
        }
    }

    /// <summary>
    /// Rebuilds both of dst's record stores from src, giving dst new row lists that hold the same
    /// cell values.
    /// </summary>
    public static void CopyRecords(NetObject dst, NetObject src)
    {
        CopyRecordDictionary(dst.records, src.records);
        CopyRecordDictionary(dst.clientRecords, src.clientRecords);
    }

    /// <summary>
    /// After this call, each change to src that fires a record callback makes OnRecordChange copy
    /// all of src's records into dst. RegisterAllRecordChange adds the callback only to records
    /// that already have a callback list, so other records of src do not trigger a copy.
    /// </summary>
    public static void CopyRecordsChange(NetObject dst, NetObject src)
    {
        curDst = dst;
        curSrc = src;
        src.RegisterAllRecordChange(new NetObjectRecordChangeCallback(NetObject.OnRecordChange));
    }

    /// <summary>
    /// Clears dst first, then copies each record row by row. A record whose list is null in src is
    /// skipped and is not present in dst afterwards. A null row is not skipped: the inner foreach
    /// would throw on it.
    /// </summary>
    private static void CopyRecordDictionary(Dictionary<string, List<List<object>>> dst, Dictionary<string, List<List<object>>> src)
    {
        dst.Clear();
        foreach (KeyValuePair<string, List<List<object>>> pair in src)
        {
            List<List<object>> rows = new List<List<object>>();
            if (pair.Value == null)
            {
                continue;
            }
            foreach (List<object> srcRow in pair.Value)
            {
                List<object> rowCopy = new List<object>();
                foreach (object value in srcRow)
                {
                    rowCopy.Add(value);
                }
                rows.Add(rowCopy);
            }
            dst[pair.Key] = rows;
        }
    }

    /// <summary>
    /// Ignores which record, row or change type fired and copies the whole record state again from
    /// curSrc to curDst.
    /// </summary>
    private static void OnRecordChange(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
    {
        if ((curDst != null) && (curSrc != null))
        {
            CopyRecords(curDst, curSrc);
        }
    }

    /// <summary>
    /// Fires ClientRefresh callbacks, with row and column -1, only when the record was marked
    /// changed since the last refresh, and clears that mark first. A second call for the same name
    /// with no change in between does nothing.
    /// </summary>
    public void OnClientRecordRefreshed(string clientRecName)
    {
        if (this.changedClientRecords == null)
        {
            return;
        }
        int index = this.changedClientRecords.IndexOf(clientRecName);
        if (index != -1)
        {
            this.changedClientRecords.RemoveAt(index);
            if (this.recordChangeCallbacks != null)
            {
                List<NetObjectRecordChangeCallback> list = null;
                this.recordChangeCallbacks.TryGetValue(clientRecName, out list);
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        list[i](this, clientRecName, NetObjectRecordChangeTypes.ClientRefresh, -1, -1, null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks a client record as changed. A name is stored once however many edits it has, so one
    /// refresh clears it.
    /// </summary>
    private void AddChangedClientRecord(string recName)
    {
        if (this.changedClientRecords == null)
        {
            this.changedClientRecords = new List<string>();
        }
        if (this.changedClientRecords.IndexOf(recName) == -1)
        {
            this.changedClientRecords.Add(recName);
        }
    }

    /// <summary>
    /// Pads the client record with null rows up to rowIndex and then inserts, so rows at or after
    /// rowIndex move down one. Example: with 2 rows and rowIndex 4, two null rows are added to
    /// reach 4 rows and the new row becomes row 4. The row is a new list holding data's items.
    /// </summary>
    public void AddRecordRow(string recName, int rowIndex, IList<object> data)
    {
        List<List<object>> list;
        List<object> item;
        if (!this.clientRecords.TryGetValue(recName, out list))
        {
            list = new List<List<object>>();
            this.clientRecords.Add(recName, list);
        }
        this.AddChangedClientRecord(recName);
        // Padding is what lets Insert accept an index beyond the current count; Insert would throw
        // without it.
        for (int i = list.Count; i < rowIndex; i++)
        {
            list.Add(null);
        }
        item = new List<object>(data);
        list.Insert(rowIndex, item);
        if (this.recordChangeCallbacks != null)
        {
            List<NetObjectRecordChangeCallback> callbacks = null;
            this.recordChangeCallbacks.TryGetValue(recName, out callbacks);
            if (callbacks != null)
            {
                for (int j = 0; j < callbacks.Count; j++)
                {
                    callbacks[j](this, recName, NetObjectRecordChangeTypes.AddRow, rowIndex, -1, null);
                }
            }
        }
    }

    /// <summary>
    /// Always appends, whatever rows exist; the new row's index is the old row count. It reads
    /// count values from varList, starting at index. Unlike the overload above, it also replaces a
    /// stored null list.
    /// </summary>
    public void AddRecordRow(string recName, QuickVarList varList, int index, int count)
    {
        List<List<object>> list;
        List<object> item;
        if (!this.clientRecords.TryGetValue(recName, out list))
        {
            list = new List<List<object>>();
            this.clientRecords.Add(recName, list);
        }
        else if (list == null)
        {
            list = new List<List<object>>();
            this.clientRecords[recName] = list;
        }
        this.AddChangedClientRecord(recName);

        int rowIndex = list.Count;
        item = new List<object>();
        for (int j = index; j < (index + count); j++)
        {
            item.Add(varList.ReadObject(j));
        }
        list.Add(item);

        if (this.recordChangeCallbacks != null)
        {
            List<NetObjectRecordChangeCallback> callbacks = null;
            this.recordChangeCallbacks.TryGetValue(recName, out callbacks);
            if (callbacks != null)
            {
                for (int k = 0; k < callbacks.Count; k++)
                {
                    callbacks[k](this, recName, NetObjectRecordChangeTypes.AddRow, rowIndex, -1, null);
                }
            }
        }
    }

    /// <summary>
    /// Overwrites row columns 0 to count-1 with varList entries index to index+count-1; for
    /// example, index 5 and count 3 write entries 5, 6 and 7 into columns 0, 1 and 2. It returns
    /// false if the record or row is missing. It does not mark the record as changed for
    /// OnClientRecordRefreshed.
    /// </summary>
    public bool SetRecordRow(string recName, int rowIndex, QuickVarList varList, int index, int count)
    {
        List<List<object>> list;
        if (!this.clientRecords.TryGetValue(recName, out list))
        {
            return false;
        }
        if (list.Count <= rowIndex)
        {
            return false;
        }
        // The row must already have at least count columns, or the assignment below throws. A null
        // row throws as well.
        List<object> row = list[rowIndex];
        for (int i = index; i < index + count; i++)
        {
            row[i - index] = varList.ReadObject(i);
        }
        if (this.recordChangeCallbacks != null)
        {
            List<NetObjectRecordChangeCallback> callbacks = null;
            this.recordChangeCallbacks.TryGetValue(recName, out callbacks);
            if (callbacks != null)
            {
                for (int j = 0; j < callbacks.Count; j++)
                {
                    callbacks[j](this, recName, NetObjectRecordChangeTypes.SetValue, rowIndex, -1, null);
                }
            }
        }
        // The single SetValue callback carries column -1 and a null old value, because several
        // columns may have changed.
        return true;
    }

    /// <summary>
    /// Reads rowCount rows from a flat list that holds Columns values per row, converting each with
    /// that column's declared type. Example: Columns 3 and rowCount 2 need 6 values; row rowIndex
    /// takes data 0 to 2 and row rowIndex+1 takes data 3 to 5. The rows are inserted from rowIndex,
    /// moving later rows down.
    /// </summary>
    public void AddRecordRow(int recordIndex, int rowIndex, int rowCount, IList<VarData> data)
    {
        DeclareRecordTableEntry item = s_recordTable[recordIndex];
        string recName = item.RecordName;
        List<List<object>> list;
        if (!this.records.TryGetValue(recName, out list))
        {
            list = new List<List<object>>(rowIndex + rowCount);
            this.records.Add(recName, list);
        }
        for (int i = list.Count; i < rowIndex; i++)
        {
            list.Add(null);
        }
        // The product is computed as long so that a large rowCount times Columns cannot overflow
        // int and slip past the length check. The null padding above has already been added when
        // this check returns.
        if ((rowIndex < 0) || (rowCount < 0) || ((long)rowCount * item.Columns > data.Count))
        {
            return;
        }
        int dataIndex = 0;
        for (int j = rowIndex; j < (rowIndex + rowCount); j++)
        {
            List<object> row = new List<object>(item.Columns);
            for (int k = 0; k < item.Columns; k++)
            {
                row.Add(VarListUtil.ToObject(data[dataIndex++], GetRecordColType(recordIndex, k)));
            }
            list.Insert(j, row);
        }
        // A callback fires once per added row and callback, with the row index each row received.
        list.TrimExcess();
        if (this.recordChangeCallbacks != null)
        {
            List<NetObjectRecordChangeCallback> callbacks = null;
            this.recordChangeCallbacks.TryGetValue(recName, out callbacks);
            if (callbacks != null)
            {
                for (int n = 0; n < callbacks.Count; n++)
                {
                    for (int m = 0; m < rowCount; m++)
                    {
                        callbacks[n](this, recName, NetObjectRecordChangeTypes.AddRow, rowIndex + m, -1, null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads each cell straight from the message in row-major order, using the column type bytes as
    /// SC_DATA_TYPE_ENUM. The message must hold rowCount times ColumnCount values of those types,
    /// because nothing here checks its length.
    /// </summary>
    public void AddRecordRow(int recordIndex, int rowIndex, int rowCount, NetReceiver msg)
    {
        LSRecordTableEntry item = ls_recordTable[recordIndex];
        string recName = item.RecordName;
        // Checked before the record entry is created, so negative arguments leave records
        // untouched.
        if ((rowIndex < 0) || (rowCount < 0))
        {
            return;
        }
        List<List<object>> list;
        if (!this.records.TryGetValue(recName, out list))
        {
            list = new List<List<object>>(rowIndex + rowCount);
            this.records.Add(recName, list);
        }
        for (int i = list.Count; i < rowIndex; i++)
        {
            list.Add(null);
        }
        for (int j = rowIndex; j < (rowIndex + rowCount); j++)
        {
            List<object> row = new List<object>(item.ColumnCount);
            for (int k = 0; k < item.ColumnCount; k++)
            {
                row.Add(LSNetDefine.ReadData((SC_DATA_TYPE_ENUM)item.ColumnTypes[k], msg));
            }
            list.Insert(j, row);
        }
        list.TrimExcess();
        if (this.recordChangeCallbacks != null)
        {
            List<NetObjectRecordChangeCallback> callbacks = null;
            this.recordChangeCallbacks.TryGetValue(recName, out callbacks);
            if (callbacks != null)
            {
                for (int n = 0; n < callbacks.Count; n++)
                {
                    for (int m = 0; m < rowCount; m++)
                    {
                        callbacks[n](this, recName, NetObjectRecordChangeTypes.AddRow, rowIndex + m, -1, null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes a client row and passes the removed row to the callbacks as the old value. An index
    /// out of range makes the List indexer throw.
    /// </summary>
    public void RemoveRecordRow(string recName, int rowIndex)
    {
        List<List<object>> list;
        if (!this.clientRecords.TryGetValue(recName, out list))
        {
            return;
        }
        this.AddChangedClientRecord(recName);
        // The row is taken before RemoveAt so callbacks can still see its contents.
        List<object> row = list[rowIndex];
        list.RemoveAt(rowIndex);
        if (this.recordChangeCallbacks != null)
        {
            List<NetObjectRecordChangeCallback> callbacks = null;
            this.recordChangeCallbacks.TryGetValue(recName, out callbacks);
            if (callbacks != null)
            {
                for (int i = 0; i < callbacks.Count; i++)
                {
                    callbacks[i](this, recName, NetObjectRecordChangeTypes.RemoveRow, rowIndex, -1, row);
                }
            }
        }
    }

    /// <summary>
    /// Takes the record name from the table of the active protocol, ignores a missing record or an
    /// out-of-range row, and passes the removed row to the callbacks as the old value.
    /// </summary>
    public void RemoveRecordRow(int recordIndex, int rowIndex)
    {
        string recordName = string.Empty;
        switch (NetworkManager.ProtocolType)
        {
            case GameProtocolType.Protobuf:
                recordName = s_recordTable[recordIndex].RecordName;
                break;
            case GameProtocolType.LSProtocol:
                recordName = ls_recordTable[recordIndex].RecordName;
                break;
        }
        List<List<object>> list;
        if (!this.records.TryGetValue(recordName, out list))
        {
            return;
        }
        if ((rowIndex < 0) || (rowIndex >= list.Count))
        {
            return;
        }
        List<object> row = list[rowIndex];
        list.RemoveAt(rowIndex);
        if (this.recordChangeCallbacks != null)
        {
            List<NetObjectRecordChangeCallback> callbacks = null;
            this.recordChangeCallbacks.TryGetValue(recordName, out callbacks);
            if (callbacks != null)
            {
                for (int i = 0; i < callbacks.Count; i++)
                {
                    callbacks[i](this, recordName, NetObjectRecordChangeTypes.RemoveRow, rowIndex, -1, row);
                }
            }
        }
    }

    /// <summary>
    /// Converts the value with the declared column type, then uses the shared write path that pads
    /// rows and checks the column range.
    /// </summary>
    public void SetRecordValue(int recordIndex, SetRecordEntry setRecEntry)
    {
        DeclareRecordTableEntry entry = s_recordTable[recordIndex];
        string recordName = entry.RecordName;
        object val = VarListUtil.ToObject(setRecEntry.PropValue, GetRecordColType(recordIndex, setRecEntry.Column));
        this.SetRecordValueFromServer(recordName, setRecEntry.Row, setRecEntry.Column, val);
    }

    /// <summary>
    /// The message holds a ushort entry count, then for each entry a ushort row, a byte column and
    /// a value whose encoding depends on that column's type. Reading stops at the count or at the
    /// end of the message.
    /// </summary>
    public void SetRecordValue(int recordIndex, NetReceiver msg)
    {
        int count = msg.ReadUInt16();
        LSRecordTableEntry entry = ls_recordTable[recordIndex];
        string recordName = entry.RecordName;
        byte[] columnTypes = entry.ColumnTypes;
        for (int i = 0; (i < count) && !msg.IsEnd(); i++)
        {
            ushort row = msg.ReadUInt16();
            byte column = msg.ReadByte();
            // Without a valid column the value's type is unknown and its length cannot be read, so
            // the rest of the message is abandoned instead of being read out of step.
            if (column >= columnTypes.Length)
            {
                break;
            }
            object val = LSNetDefine.ReadData((SC_DATA_TYPE_ENUM)columnTypes[column], msg);
            this.SetRecordValueFromServer(recordName, row, column, val);
        }
    }

    /// <summary>
    /// Removes the whole client record. Only when it existed is it marked changed and are Clear
    /// callbacks fired, with row and column -1.
    /// </summary>
    public void ClearRecord(string recName)
    {
        if (!this.clientRecords.Remove(recName))
        {
            return;
        }
        this.AddChangedClientRecord(recName);
        if (this.recordChangeCallbacks != null)
        {
            List<NetObjectRecordChangeCallback> list = null;
            this.recordChangeCallbacks.TryGetValue(recName, out list);
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    list[i](this, recName, NetObjectRecordChangeTypes.Clear, -1, -1, null);
                }
            }
        }
    }

    /// <summary>
    /// Removes the server record named by the active protocol's table. Callbacks fire even if no
    /// rows were stored under that name.
    /// </summary>
    public void ClearRecord(int recordIndex)
    {
        string recordName = string.Empty;
        switch (NetworkManager.ProtocolType)
        {
            case GameProtocolType.Protobuf:
                recordName = s_recordTable[recordIndex].RecordName;
                break;

            case GameProtocolType.LSProtocol:
                recordName = ls_recordTable[recordIndex].RecordName;
                break;
        }
        if (string.IsNullOrEmpty(recordName))
        {
            return;
        }
        this.records.Remove(recordName);
        if (this.recordChangeCallbacks != null)
        {
            List<NetObjectRecordChangeCallback> list = null;
            this.recordChangeCallbacks.TryGetValue(recordName, out list);
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    list[i](this, recordName, NetObjectRecordChangeTypes.Clear, -1, -1, null);
                }
            }
        }
    }

    /// <summary>
    /// Grows the client record so the cell exists, then sets it. Example: on an empty record, row 3
    /// and col 2 add four null rows, row 3 becomes three nulls, and column 2 is set; the callbacks
    /// get null as the old value. There is no upper bound on row or col, and a negative value
    /// throws.
    /// </summary>
    public void SetRecordValue(string recName, int row, int col, object val)
    {
        List<List<object>> list;
        List<object> rowValues;
        if (!this.clientRecords.TryGetValue(recName, out list))
        {
            list = new List<List<object>>();
            this.clientRecords.Add(recName, list);
        }
        this.AddChangedClientRecord(recName);
        for (int i = list.Count; i < (row + 1); i++)
        {
            list.Add(null);
        }
        rowValues = list[row];
        if (rowValues == null)
        {
            rowValues = new List<object>();

            for (int j = 0; j <= col; j++)
            {
                rowValues.Add(null);
            }
            list[row] = rowValues;
        }
        else
        {
            int count = rowValues.Count;
            if (count <= col)
            {
                for (int j = count; j <= col; j++)
                {
                    rowValues.Add(null);
                }
            }
        }
        object oldValue = rowValues[col];
        rowValues[col] = val;

        if (this.recordChangeCallbacks != null)
        {
            List<NetObjectRecordChangeCallback> callbacks = null;
            this.recordChangeCallbacks.TryGetValue(recName, out callbacks);
            if (callbacks != null)
            {
                for (int k = 0; k < callbacks.Count; k++)
                {
                    callbacks[k](this, recName, NetObjectRecordChangeTypes.SetValue, row, col, oldValue);
                }
            }
        }
    }

    /// <summary>
    /// Shared by both protocols' server writes. The name goes through the shared name index to a
    /// position in the active protocol's table; a name not in that index makes the Dictionary
    /// indexer throw KeyNotFoundException.
    /// </summary>
    private void SetRecordValueFromServer(string recordName, int row, int col, object val)
    {
        int key = s_recordNameIndexingTable[recordName];
        string tableRecordName = string.Empty;
        int columnCount = 0;
        switch (NetworkManager.ProtocolType)
        {
            case GameProtocolType.Protobuf:
                tableRecordName = s_recordTable[key].RecordName;
                columnCount = s_recordTable[key].Columns;
                break;

            case GameProtocolType.LSProtocol:
                tableRecordName = ls_recordTable[key].RecordName;
                columnCount = ls_recordTable[key].ColumnCount;
                break;
        }
        // A column at or past the declared count is dropped without a callback.
        if ((row < 0) || (col < 0) || (col >= columnCount))
        {
            return;
        }
        List<List<object>> list;
        if (!this.records.TryGetValue(tableRecordName, out list))
        {
            list = new List<List<object>>();
            this.records.Add(tableRecordName, list);
        }
        for (int i = list.Count; i < (row + 1); i++)
        {
            list.Add(null);
        }
        List<object> rowValues = list[row];
        if (rowValues == null)
        {
            // A new row is created full width, with columnCount null cells, so any declared column
            // can be set later.
            rowValues = new List<object>(columnCount);
            for (int j = 0; j < columnCount; j++)
            {
                rowValues.Add(null);
            }
            list[row] = rowValues;
        }
        // A row that already exists but is shorter than the declaration, for example one inserted
        // from a shorter list, is left unchanged.
        if (col >= rowValues.Count)
        {
            return;
        }
        object oldValue = rowValues[col];
        rowValues[col] = val;

        if (this.recordChangeCallbacks != null)
        {
            List<NetObjectRecordChangeCallback> callbacks = null;
            this.recordChangeCallbacks.TryGetValue(tableRecordName, out callbacks);
            if (callbacks != null)
            {
                for (int k = 0; k < callbacks.Count; k++)
                {
                    callbacks[k](this, tableRecordName, NetObjectRecordChangeTypes.SetValue, row, col, oldValue);
                }
            }
        }
    }

    /// <summary>
    /// Looks in the client store, then the server store, and then asks EntityDefaultPropManager for
    /// a default record selected by the integer property "REC_" plus the record name, which
    /// defaults to 0. Any range miss or null row returns null instead of throwing.
    /// </summary>
    public object GetRecordValue(string recordName, int row, int col)
    {
        List<List<object>> list;
        if (!((this.clientRecords.TryGetValue(recordName, out list) || this.records.TryGetValue(recordName, out list))))
        {
            // This GetProperty call stores its result in propTable, so the first lookup of a
            // missing record also adds the "REC_" property to the object.
            list = EntityDefaultPropManager.GetDefaultRecord(recordName, GetProperty<int>(GetClientRecordName(recordName), 0));
        }
        if (list == null)
        {
            return null;
        }
        if ((row < 0) || (row >= list.Count))
        {
            return null;
        }
        if (list[row] == null)
        {
            return null;
        }
        if ((col < 0) || (col >= list[row].Count))
        {
            return null;
        }
        return list[row][col];
    }

    /// <summary>
    /// The caller supplies the list to fill. It is cleared before the lookup, so on any false
    /// result after the null check it is empty. The cells are added to the caller's list; they are
    /// the same values as in the record.
    /// </summary>
    public bool GetRecordRow(string recordName, int row, ref List<object> rowValues)
    {
        if (rowValues == null)
        {
            return false;
        }
        rowValues.Clear();
        List<List<object>> list;
        if (!((this.clientRecords.TryGetValue(recordName, out list) || this.records.TryGetValue(recordName, out list))))
        {
            list = EntityDefaultPropManager.GetDefaultRecord(recordName, GetProperty<int>(GetClientRecordName(recordName), 0));
        }
        if (list == null)
        {
            return false;
        }
        if ((row < 0) || (row >= list.Count))
        {
            return false;
        }
        if (list[row] == null)
        {
            return false;
        }
        rowValues.Capacity = list[row].Count;
        rowValues.AddRange(list[row]);
        return true;
    }

    /// <summary>
    /// Uses the same lookup order and default as GetRecordValue; a missing record with no default
    /// counts as 0 rows, and null row slots count as rows.
    /// </summary>
    public int GetRecordRowNum(string recordName)
    {
        List<List<object>> list;
        if (!((this.clientRecords.TryGetValue(recordName, out list) || this.records.TryGetValue(recordName, out list))))
        {
            list = EntityDefaultPropManager.GetDefaultRecord(recordName, GetProperty<int>(GetClientRecordName(recordName), 0));
        }
        if (list == null)
        {
            return 0;
        }
        return list.Count;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a name missing from the shared name index.
    /// </summary>
    public int GetRecordColumnNum(string recName)
    {
        int recIndex = s_recordNameIndexingTable[recName];
        return GetRecordColumnNum(recIndex);
    }

    /// <summary>
    /// The same callback can be added twice and then runs twice per change; the dictionary and
    /// per-record list are made on first registration.
    /// </summary>
    public void RegisterRecordChange(string recordName, NetObjectRecordChangeCallback callback)
    {
        if (this.recordChangeCallbacks == null)
        {
            this.recordChangeCallbacks = new Dictionary<string, List<NetObjectRecordChangeCallback>>();
        }
        List<NetObjectRecordChangeCallback> list = null;
        if (!this.recordChangeCallbacks.TryGetValue(recordName, out list))
        {
            list = new List<NetObjectRecordChangeCallback>(5);
            this.recordChangeCallbacks[recordName] = list;
        }
        list.Add(callback);
    }

    /// <summary>
    /// List.Remove takes out only the first matching delegate, so a callback registered twice stays
    /// registered once.
    /// </summary>
    public void UnregisterRecordChange(string recordName, NetObjectRecordChangeCallback callback)
    {
        if (this.recordChangeCallbacks == null)
        {
            return;
        }
        List<NetObjectRecordChangeCallback> list = null;
        this.recordChangeCallbacks.TryGetValue(recordName, out list);
        if (list != null)
        {
            list.Remove(callback);
        }
    }

    /// <summary>
    /// Adds the callback only to records that already have a callback list; a record registered
    /// later does not get it, and nothing happens when no callback was ever registered.
    /// </summary>
    public void RegisterAllRecordChange(NetObjectRecordChangeCallback callback)
    {
        if (this.recordChangeCallbacks != null)
        {
            foreach (List<NetObjectRecordChangeCallback> list in this.recordChangeCallbacks.Values)
            {
                list.Add(callback);
            }
        }
    }

    /// <summary>
    /// Builds each name once and reuses it afterwards; for a record "Bag" the key is "REC_Bag".
    /// </summary>
    private static string GetClientRecordName(string recordName)
    {
        if (!ClientRecordNameDic.ContainsKey(recordName))
        {
            ClientRecordNameDic.Add(recordName, string.Format("REC_{0}", recordName));
        }
        return ClientRecordNameDic[recordName];
    }

    public long ID
    {
        get
        {
            return this.objectID;
        }
    }

    public int ConfigID
    {
        get
        {
            return this.configID;
        }
    }

    public void SetConfigID(int cfgID)
    {
        this.configID = cfgID;
    }

    /// <summary>
    /// Each entry's index selects the Protobuf declaration that gives the property name and the
    /// type used to convert the raw value; an index out of range throws.
    /// </summary>
    public void SetProperites(IList<SetPropertyEntry> setPropEntries)
    {
        int count = setPropEntries.Count;
        for (int i = 0; i < count; i++)
        {
            SetPropertyEntry entry = setPropEntries[i];
            int propIndex = entry.PropIndex;
            string propName = s_propIndexingTable[propIndex].PropName;
            object val = VarListUtil.ToObject(entry.PropValue, GetPropertyType(propIndex));
            this.SetProperty(propName, val);
        }
    }

    public void SetProperites(IList<LSPropertyEntry> setPropEntries)
    {
        int count = setPropEntries.Count;
        for (int i = 0; i < count; i++)
        {
            LSPropertyEntry entry = setPropEntries[i];
            this.SetProperty(entry.PropName, entry.PropType);
        }
    }

    /// <summary>
    /// Reads up to propCount pairs of a ushort property index and a typed value. An unknown index
    /// is logged and the loop goes on to read the next index. A value that ReadData returns as null
    /// is logged and ends the whole call, leaving any later properties unread.
    /// </summary>
    public void SetProperites(NetReceiver msg, int propCount)
    {
        for (int i = 0; (i < propCount) && !msg.IsEnd(); i++)
        {
            ushort propIndex = msg.ReadUInt16();
            LSPropertyEntry entry = GetProperty(propIndex);
            if (entry == null)
            {
                UnityEngine.Debug.LogError(string.Format("Property index:{0} not found", propIndex));
            }
            else
            {
                object val = LSNetDefine.ReadData((SC_DATA_TYPE_ENUM)entry.PropType, msg);
                if (val == null)
                {
                    UnityEngine.Debug.LogError(string.Format("_RefreshProperty prop:{0} type not define:{1}", entry.PropName, (SC_DATA_TYPE_ENUM)entry.PropType));
                    return;
                }
                this.SetProperty(entry.PropName, val);
            }
        }
    }

    /// <summary>
    /// val must not be null, since its type is read first. A new key gives the callbacks a default
    /// old value: a zeroed instance for value types, such as 0 for an int, and null for reference
    /// types.
    /// </summary>
    public void SetProperty(string key, object val)
    {
        Type type = val.GetType();
        object oldValue = null;
        if (!this.propTable.TryGetValue(key, out oldValue))
        {
            this.propTable[key] = val;
            if (this.propChangeCallbacks != null)
            {
                oldValue = type.IsValueType ? Activator.CreateInstance(type) : null;
                int count = this.propChangeCallbacks.Count;
                for (int i = 0; i < count; i++)
                {
                    this.propChangeCallbacks[i](this, key, oldValue, val);
                }
            }
        }
        else if (oldValue != val)
        {
            this.propTable[key] = val;
            if (this.propChangeCallbacks != null)
            {
                for (int j = 0; j < this.propChangeCallbacks.Count; j++)
                {
                    this.propChangeCallbacks[j](this, key, oldValue, val);
                }
            }
        }
    }

    /// <summary>
    /// Logs an error and returns null when the key is missing; unlike GetProperty, it neither reads
    /// defaults nor stores anything.
    /// </summary>
    public object GetPropertyUnsafe(string key)
    {
        object value = null;
        if (!this.propTable.TryGetValue(key, out value))
        {
            UnityEngine.Debug.LogErrorFormat("NetObject does not have property {0}", new object[] { key });
            return null;
        }
        return value;
    }

    /// <summary>
    /// Reports string for a missing key or a stored null.
    /// </summary>
    public Type GetPropertyType(string key)
    {
        object propertyUnsafe = this.GetPropertyUnsafe(key);
        if (propertyUnsafe == null)
        {
            return typeof(string);
        }
        return propertyUnsafe.GetType();
    }

    /// <summary>
    /// On a miss, stores the config default when there is one, otherwise stores defaultVal, so a
    /// later HasProperty returns true for this key. The cast unboxes, so a stored int read as long
    /// throws InvalidCastException.
    /// </summary>
    public T GetProperty<T>(string key, T defaultVal = default(T))
    {
        object value = null;
        if (!this.propTable.TryGetValue(key, out value))
        {
            value = EntityDefaultPropManager.GetDefaultProperty(this.configID, key);
            if (value != null)
            {
                this.propTable[key] = value;
                return (T)value;
            }
            this.propTable[key] = defaultVal;
            return defaultVal;
        }
        return (T)value;
    }

    /// <summary>
    /// Like GetProperty, a config default found here is stored in propTable, so the check can add
    /// the property.
    /// </summary>
    public bool HasProperty(string key)
    {
        if (this.propTable.ContainsKey(key))
        {
            return true;
        }
        object value = EntityDefaultPropManager.GetDefaultProperty(this.configID, key);
        if (value != null)
        {
            this.propTable[key] = value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Property callbacks run for every key; duplicates are allowed and each copy runs on every
    /// change.
    /// </summary>
    public void RegisterPropertyChange(NetObjectPropChangeCallback callback)
    {
        if (this.propChangeCallbacks == null)
        {
            this.propChangeCallbacks = new List<NetObjectPropChangeCallback>(5);
        }
        this.propChangeCallbacks.Add(callback);
    }

    public void UnregisterPropertyChange(NetObjectPropChangeCallback callback)
    {
        if (this.propChangeCallbacks != null)
        {
            this.propChangeCallbacks.Remove(callback);
        }
    }
}
