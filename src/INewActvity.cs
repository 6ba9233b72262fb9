/*
 * Holds one activity's runtime state and reads its server-side rows from the main player's record
 * tables. Initilize copies the IDs, type codes, data string, step counts and status into private
 * fields, then calls the subclass OnInitialize hook. UnInitilize forwards to the UnInitialize
 * hook. The two static lookups scan a table row by row and compare its activity ID column with the
 * requested ID. They then read other columns of the first matching row, using the indexes in the
 * private enums.
 */
using UnityEngine;
using System;

public abstract class INewActvity
{
    public static string NewActivityRec = "NewActivityRec";

    private enum NewActOpen_Col
    {
        /// <summary>
        /// Values run 0 to 5 and are used as column indexes into the NewActivityRec table, so their
        /// order must match its columns.
        /// </summary>
        NewActOpen_ActivityID = 0,
        NewActOpen_OpenType,
        NewActOpen_StartTime,
        NewActOpen_EndTime,
        NewActOpen_PickUpTime,
        NewActOpen_Status
    }

    private enum NewActOpened_Col
    {
        /// <summary>
        /// Column indexes 0 to 4 into the "NewActOpened" table; only the ID and data columns are
        /// read here.
        /// </summary>
        NewActOpened_ActivityID = 0,
        NewActOpened_ServerID,
        NewActOpened_ScenceID,
        NewActOpened_Data,
        NewActOpened_Satus,
    }

    public class ActivityOpenInfo
    {
        public DateTime startTime;
        public DateTime endTime;
        public DateTime GetAwardTime;
        public int OpenType;
        public int status;
    }


    private NewActivityType             _mainType   = NewActivityType.NewActivityType_None;
    private NewSubActivityType          _subType    = NewSubActivityType.NewActivityType_None;
    private int                         _activityId;
    private int                         _activityKey;       // 表键值
    private string                      _activityData = string.Empty;

    private int _cur_step = 0;
    private int _total_step = 0;
    /// <summary>
    /// Status stays at Init until Initilize overwrites it.
    /// </summary>
    private NewActivityStatus           _status     = NewActivityStatus.NewActivityStatus_Init;

    // 初始化
    public void Initilize( int activityID, int activityType, int subactivityType, int key, string data ,
        int cur_step,int total_step,int status)
    {
        _activityId         = activityID;
        // Integer codes are cast to the enums without range checks, so an unknown code keeps its
        // raw number.
        _mainType           = ( NewActivityType )activityType;
        _subType            = ( NewSubActivityType )subactivityType;
        _activityKey        = key;
        _activityData = data;

        _cur_step = cur_step;
        _total_step = total_step;
        _status = ( NewActivityStatus )status;
        // Runs last so the subclass hook sees every field already set.
        OnInitialize();
    }

    /// <summary>
    /// Public entry that only forwards to the subclass teardown hook.
    /// </summary>
    public void UnInitilize()
    {
        UnInitialize();
    }

    protected abstract void OnInitialize();
    protected abstract void UnInitialize();

    // 属性
    public virtual string GetDataStr()
    {
        return _activityData;
    }

    public virtual object[] GetData()
    {
        // Wraps the data string in a one-element array; subclasses can override this to return
        // other values.
        return new object[]{_activityData};
    }
    public static string GetMainActivityData(int curActivityID)
    {
        int num = NetObjectManager.MainPlayer.GetRecordRowNum("NewActOpened");
        int activitygID = 0;
        for (int i = 0; i < num; i++)
        {
            activitygID = GameConvert.IntConvert(NetObjectManager.MainPlayer.GetRecordValue("NewActOpened",i,(int)NewActOpened_Col.NewActOpened_ActivityID));
            if (activitygID == curActivityID)
            {
                // Only the first row with a matching ID is used; later duplicates are ignored.
                return GameConvert.StringConvert(NetObjectManager.MainPlayer.GetRecordValue("NewActOpened", i, (int)NewActOpened_Col.NewActOpened_Data));
            }
        }
        // Returns an empty string when no row matches or the table has no rows.
        return string.Empty;
    }

    public static INewActvity.ActivityOpenInfo GetOpenInfo(int curActivityId)
    {
        int num = NetObjectManager.MainPlayer.GetRecordRowNum(NewActivityRec);
        ActivityOpenInfo info = null;
        int activitygID = 0;
        for (int i = 0; i < num; i++)
        {
            activitygID = GameConvert.IntConvert(NetObjectManager.MainPlayer.GetRecordValue(NewActivityRec,i,(int)NewActOpen_Col.NewActOpen_ActivityID));
            if (activitygID == curActivityId)
            {
                info = new ActivityOpenInfo();
                // Start, end and pick-up times are stored as doubles and converted through
                // ServerTimeManager.
                info.startTime = ServerTimeManager.ConvertDoubleToDateTime(GameConvert.DoubleConvert(
                    NetObjectManager.MainPlayer.GetRecordValue(NewActivityRec, i, (int)NewActOpen_Col.NewActOpen_StartTime)));

                info.endTime = ServerTimeManager.ConvertDoubleToDateTime(GameConvert.DoubleConvert(
                    NetObjectManager.MainPlayer.GetRecordValue(NewActivityRec, i, (int)NewActOpen_Col.NewActOpen_EndTime)));

                info.GetAwardTime = ServerTimeManager.ConvertDoubleToDateTime(GameConvert.DoubleConvert(
                    NetObjectManager.MainPlayer.GetRecordValue(NewActivityRec, i, (int)NewActOpen_Col.NewActOpen_PickUpTime)));

                info.OpenType = GameConvert.IntConvert(NetObjectManager.MainPlayer.GetRecordValue(
                    NewActivityRec, i, (int)NewActOpen_Col.NewActOpen_OpenType));

                info.status = GameConvert.IntConvert(NetObjectManager.MainPlayer.GetRecordValue(
                    NewActivityRec, i, (int)NewActOpen_Col.NewActOpen_Status));

                return info;
            }
        }
        // Still null here when no row matches, so callers must check before reading fields.
        return info;
    }
    public NewActivityType MainType
    {
        get{ return _mainType; }
        set{ _mainType = value; }
    }
    public NewSubActivityType SubType
    {
        get{ return _subType; }
        set{ _subType = value; }
    }
    public int ActivityID
    {
        get { return _activityId; }
        set { _activityId = value; }
    }
    public int ActivityKey
    {
        get { return _activityKey;  }
        set { _activityKey = value; }
    }
    public string ActivityData
    {
        get{ return _activityData; }
        set{ _activityData = value; }
    }
    public int Cur_step
    {
        get { return _cur_step; }
        set { _cur_step = value; }
    }

    public int Total_step
    {
        get { return _total_step; }
        set { _total_step = value; }
    }
    public NewActivityStatus Status
    {
        get { return _status;       }
        set { _status = value;      }
    }

    public virtual int SubActivityID
    {
        // Defaults to the table key; subclasses can override this mapping.
        get { return ActivityKey; }
    }
}
