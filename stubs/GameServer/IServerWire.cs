// The stand-in game server: the protocol layer. Each method returns the bytes to send, framed.
// Property values are (declared index, value) pairs and record rows hold one value per column,
// typed by the declared tables (byte, short, int, long, float, double or string).
using System.Collections.Generic;
using RenteRen;

namespace StandInServer
{
    public interface IServerWire
    {
        /// <summary>Takes received bytes; returns the messages completed by them.</summary>
        List<ClientMessage> Feed(byte[] buf, int count);

        byte[] LoginSuccess(IList<RoleInfo> roles);
        byte[] DeclareProperties(IList<LSPropertyEntry> props);
        byte[] DeclareRecords(IList<LSRecordTableEntry> records);
        byte[] EnterScene(long playerId, int sceneConfig, IList<KeyValuePair<int, object>> props);
        byte[] AddObject(long id, int config, float[] pos, IList<KeyValuePair<int, object>> props, bool compress);
        byte[] RemoveObject(long id);
        byte[] SetSceneProperties(IList<KeyValuePair<int, object>> props);
        byte[] SetObjectProperties(ObjectIDTypes type, long id, IList<KeyValuePair<int, object>> props);
        byte[] CreateView(int view, int capacity, int config, IList<KeyValuePair<int, object>> props);
        byte[] DeleteView(int view);
        byte[] SetViewProperties(int view, IList<KeyValuePair<int, object>> props);
        byte[] ViewAdd(int view, int index, int config, IList<KeyValuePair<int, object>> props, bool compress);
        byte[] ViewRemove(int view, int index);
        byte[] ViewChange(int view, int from, int to);
        byte[] RecordAddRow(ObjectIDTypes type, long id, int record, int row, IList<object[]> rows, bool compress);
        byte[] RecordRemoveRow(ObjectIDTypes type, long id, int record, int row);
        byte[] RecordSetValue(ObjectIDTypes type, long id, int record, int row, int col, object value);
        byte[] RecordClear(ObjectIDTypes type, long id, int record);
        /// <summary>A server custom message: args[0] is the SERVER_CUSTOM_MESSAGE_ENUM value.</summary>
        byte[] Custom(IList<object> args, bool compress);
        byte[] ErrorCode(int code);
        /// <summary>Engine relocate: pos is x, y, z, o.</summary>
        byte[] Relocate(long id, float[] pos);
        /// <summary>Engine moves, each {long id, float[] dest (x, y, z, o), MotionMode}; multi sends
        /// them as one MultiMove.</summary>
        byte[] Move(IList<object[]> moves, bool multi, bool compress);
    }
}
