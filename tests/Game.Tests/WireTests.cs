/*
 * Exercises the client wire layer end to end: messages built with NetSender are framed, fed to
 * LSProtocolAdapter in odd chunks, whole, compressed or oversized, and checked as NetReceiver
 * reads inside GameEventManager handlers. Tests that expect an event register a handler, pump
 * frames with FrameUntil until it has run, and unregister in finally. RuleReader tests decode
 * hand-built byte records straight into a QuickVarList and compare the flat value layout. Protobuf
 * messages are round-tripped through their parsers, and GameSocket is driven against a loopback
 * TcpListener through connect, exchange, a cut-off frame, disconnect and reconnect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Google.Protobuf;
using RenteRen;

// The wire layer: LS framing and codec, compressed frames, tagged var lists, protobuf messages,
// the client socket. Events used here (LoginQueue, Idle, MultiMove) have no handlers in the game.
[Collection("Config")]
public class WireTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the event manager singleton is created before
    /// that test registers any handler.
    /// </summary>
    public WireTests()
    {
        MonoBehaviourSingleton<GameEventManager>.CreateInstance();
    }

    // Runs frames until the handler has seen its event (queued events are dispatched per frame).
    private static void FrameUntil(Func<bool> done)
    {
        // Gives up after 500 passes, roughly 2.5 seconds of sleeps plus frame time, and the assert
        // below then fails the test instead of hanging.
        for (int i = 0; i < 500 && !done(); i++)
        {
            StandIn.Player.Frame(0.02f);
            // Sleeps only while the condition is still false, so a wait that is already met
            // returns at once.
            if (!done()) System.Threading.Thread.Sleep(5);
        }
        Assert.True(done());
    }

    /// <summary>
    /// Finishes the frame with Transfer and copies only the first GetBufferLength bytes of
    /// GetBuffer, giving an array that holds exactly the framed message.
    /// </summary>
    private static byte[] Framed(NetSender sender)
    {
        sender.Transfer();
        byte[] bytes = new byte[sender.GetBufferLength()];
        Array.Copy(sender.GetBuffer(), bytes, bytes.Length);
        return bytes;
    }

    [Fact]
    public void SentMessageCutIntoOddChunksRaisesItsEventWithTheValuesReadBack()
    {
        NetSender s = LSProtocolAdapter.FetchSender();
        s.WriteInt8(139);                       // opcode: EngineLoginQueue
        s.WriteInt32(0x11EE22EE);               // 0xEE bytes travel escaped
        s.WriteString("héllo");
        s.WriteStringNoLen("abc");
        s.WriteInt64(-5);
        s.WriteFloat(1.5f);
        s.WriteUInt16(0xEEEE);
        // WriteArg puts a type tag before the value: the handler reads tag 4 then the int 7, and
        // tag 2 then the byte 3, as the expected list shows.
        s.WriteArg(7);
        s.WriteArg((byte)3);
        // These values each carry an explicit SC_DATA_TYPE_ENUM tag byte, so the handler's loop
        // can decode them with LSNetDefine.ReadData until IsEnd.
        s.WriteInt8((byte)SC_DATA_TYPE_ENUM.SC_TYPE_DOUBLE);
        s.WriteDouble(2.25);
        s.WriteInt8((byte)SC_DATA_TYPE_ENUM.SC_TYPE_STRING);
        s.WriteString("xyz");
        s.WriteInt8((byte)SC_DATA_TYPE_ENUM.SC_TYPE_OBJECT);
        s.WriteInt64(1L << 40);
        byte[] frame = Framed(s);
        // Two copies back to back check that the adapter starts the second frame cleanly once the
        // first ends, producing two identical events.
        byte[] twice = new byte[frame.Length * 2];
        frame.CopyTo(twice, 0);
        frame.CopyTo(twice, frame.Length);

        var got = new List<List<object>>();
        GameEventCallback cb = (t, args) =>
        {
            NetReceiver r = (NetReceiver)args[0];
            // r.ID holds the opcode 139, and the reads after it must follow the write order
            // exactly.
            var v = new List<object> { r.ID, r.ReadInt32(), r.ReadString(), r.ReadStringNoLen(), r.ReadInt64(),
                r.ReadFloat(), r.ReadUInt16(), r.ReadByte(), r.ReadInt32(), r.ReadByte(), r.ReadByte() };
            while (!r.IsEnd()) v.Add(LSNetDefine.ReadData((SC_DATA_TYPE_ENUM)r.ReadByte(), r));
            r.Dispose();
            lock (got) got.Add(v);
        };
        GameEventManager.RegisterEvent(GameEventTypes.EngineLoginQueue, cb);
        try
        {
            var adapter = new LSProtocolAdapter();
            // Sizes cycle 1, 2, 3, 5, 7, 11 so escaped 0xEE bytes and the frame end fall at varied
            // offsets in the chunks; the last chunk is clipped to what remains.
            int[] cuts = { 1, 2, 3, 5, 7, 11 };
            for (int pos = 0, k = 0; pos < twice.Length; k++)
            {
                int n = Math.Min(cuts[k % cuts.Length], twice.Length - pos);
                byte[] chunk = new byte[n];
                Array.Copy(twice, pos, chunk, 0, n);
                adapter.FeedData(chunk, n);
                pos += n;
            }
            FrameUntil(() => { lock (got) return got.Count == 2; });
        }
        finally
        {
            // Unregistering in finally keeps this handler from firing in a later test that raises
            // the same event.
            GameEventManager.UnregisterEvent(GameEventTypes.EngineLoginQueue, cb);
        }
        var expected = new List<object> { 139, 0x11EE22EE, "héllo", "abc", -5L, 1.5f, (ushort)0xEEEE, (byte)4, 7, (byte)2, (byte)3,
            2.25, "xyz", 1L << 40 };
        Assert.Equal(expected, got[0]);
        Assert.Equal(expected, got[1]);
    }

    [Fact]
    public void CompressedFrameIsUnpackedBeforeItsEventIsRaised()
    {
        byte[] body = new byte[3000];
        // Every fourth byte is 0xEE, which framing must escape, and the rest repeat with period
        // 17, which keeps the body compressible.
        for (int i = 0; i < body.Length; i++) body[i] = (byte)(i % 4 == 0 ? 0xEE : i % 17);
        byte[] packed = QuickLZ.compress(body, 0, body.Length);
        // The packed payload must be well under the body's size, so an event carrying all 3000
        // bytes shows decompression happened.
        Assert.True(packed.Length < body.Length / 2);

        NetSender s = LSProtocolAdapter.FetchSender();
        s.WriteInt8(205);                       // compressed EngineMultiMove
        foreach (byte b in packed) s.WriteInt8(b);
        byte[] frame = Framed(s);

        byte[] seen = null;
        GameEventCallback cb = (t, args) =>
        {
            NetReceiver r = (NetReceiver)args[0];
            // r.Length counts only the unpacked payload, without the opcode, so reading Length
            // bytes yields exactly the original body.
            var bytes = new byte[r.Length];
            for (int i = 0; i < bytes.Length; i++) bytes[i] = r.ReadByte();
            r.Dispose();
            seen = bytes;
        };
        GameEventManager.RegisterEvent(GameEventTypes.EngineMultiMove, cb);
        try
        {
            new LSProtocolAdapter().FeedData(frame, frame.Length);
            FrameUntil(() => seen != null);
        }
        finally
        {
            GameEventManager.UnregisterEvent(GameEventTypes.EngineMultiMove, cb);
        }
        Assert.Equal(body, seen);
    }

    [Fact]
    public void RuleRecordDecodesIntoTheLayoutTheRuleProcessorReads()
    {
        const int More = 32;
        var rec = new List<byte>();
        // The host object reads back as one int64 with the serial in the high 32 bits and the
        // ident in the low ones: (2 << 32) + 9.
        rec.AddRange(new byte[] { 64 | 4 | 1, 9, 2 });               // host object: ident 9, serial 2
        rec.Add((byte)MSG_NUMBER_TYPE.MSG_NUMBER_INT16); rec.AddRange(BitConverter.GetBytes((short)1001));
        // This byte reads back as flags from bits 128, 64 and 32 (true, false, true) followed by
        // the count 1 from the low bits.
        rec.Add(128 | 32 | 1);                                        // detailed targets, nested list, 1 entry
        rec.Add((byte)(More | (int)MSG_NUMBER_TYPE.MSG_NUMBER_XZ));  // nested list: point, "ab"
        // x and z travel as 16-bit words from FLOAT_TO_WORD and come back as 1.5 and -2, with y
        // left null.
        rec.AddRange(BitConverter.GetBytes(TypeConvert.FLOAT_TO_WORD(1.5f)));
        rec.AddRange(BitConverter.GetBytes(TypeConvert.FLOAT_TO_WORD(-2f)));
        // Byte 128 | 2 introduces the two-byte string "ab".
        rec.AddRange(new byte[] { 128 | 2, (byte)'a', (byte)'b' });
        rec.Add(1); rec.AddRange(BitConverter.GetBytes((ushort)7));  // entry 0 has a list: [1]
        rec.Add((byte)MSG_NUMBER_TYPE.MSG_NUMBER_INT_1);
        rec.AddRange(new byte[] { 64 | 4 | 1, 5, 3 });               // target: ident 5, serial 3
        // This byte and the int16 after it expand to six flags and the value 250 in the expected
        // layout.
        rec.Add(128 | 8 | (int)MSG_DAMAGE_TYPE.MSG_DAMAGE_INT16); rec.AddRange(BitConverter.GetBytes((short)250));

        var msg = new List<byte> { 124, (byte)(More | (int)MSG_NUMBER_TYPE.MSG_NUMBER_INT32) };
        msg.AddRange(BitConverter.GetBytes(206));
        // The record header ORs the record's byte count, 25 here, into 192; a count of 64 or more
        // would overlap the 192 bits.
        msg.Add((byte)(192 | rec.Count));
        msg.AddRange(rec);
        var reader = new NetReceiver(256, 0);
        Assert.True(reader.Init(new MemoryStream(msg.ToArray())));

        QuickVarList v = QuickVarList.Get();
        var rr = new RuleReader();
        rr.Init(reader);
        rr.ReadVarlist(v);
        // The reader must stop exactly at the message end, confirming the 25-byte record length
        // and the field widths.
        Assert.True(reader.IsEnd());

        Assert.Equal(206, v.ReadNextInt32());
        Assert.Equal((2L << 32) + 9, v.ReadNextInt64());
        Assert.Equal(1001, v.ReadNextInt32());
        Assert.Equal(new object[] { true, false, true, 1 }, new[] { v.ReadNextObject(), v.ReadNextObject(), v.ReadNextObject(), v.ReadNextObject() });
        var p = (DranenorPoint)v.ReadNextObject();
        Assert.Equal((1.5f, -2f, (float?)null), (p.x.Value, p.z.Value, p.y));
        Assert.Equal("ab", v.ReadNextString());
        // A null marks where a nested list closes: here the point-and-string list, and at the next
        // null the one-entry [1] list.
        Assert.Null(v.ReadNextObject());
        Assert.True(v.ReadNextBool());
        Assert.Equal(7, v.ReadNextInt32());
        Assert.Equal(1, v.ReadNextInt32());
        Assert.Null(v.ReadNextObject());
        Assert.Equal((3L << 32) + 5, v.ReadNextInt64());
        Assert.Equal(new object[] { true, true, false, true, false, false, 250 },
            new[] { v.ReadNextObject(), v.ReadNextObject(), v.ReadNextObject(), v.ReadNextObject(), v.ReadNextObject(), v.ReadNextObject(), v.ReadNextObject() });
        Assert.True(v.IsEnd());
        v.Dispose();
    }

    [Fact]
    public void AnEmptyRuleRecordEndsTheNestedListItCloses()
    {
        byte[] msg = { 124, 32 | (int)MSG_NUMBER_TYPE.MSG_NUMBER_INT_1,
            192 | 32 | 6, 64 | 4 | 1, 9, 2, (byte)MSG_NUMBER_TYPE.MSG_NUMBER_INT_1, 32,   // record with a nested list
            192,                                                                          // nested: empty record, last
            (byte)MSG_NUMBER_TYPE.MSG_NUMBER_INT_0 };                                     // after the record
        var reader = new NetReceiver(32, 0);
        reader.Init(new MemoryStream(msg));
        QuickVarList v = QuickVarList.Get();
        var rr = new RuleReader();
        rr.Init(reader);
        rr.ReadVarlist(v);
        var values = new List<object>();
        while (!v.IsEnd()) values.Add(v.ReadNextObject());
        v.Dispose();
        // Byte 32 inside the record reads back as false, false, true and a zero count; the bare
        // 192 record yields the null, and the INT_0 after it gives the final 0.
        Assert.Equal(new List<object> { 1, (2L << 32) + 9, 1, false, false, true, 0, null, 0 }, values);
    }

    [Fact]
    public void AFrameLongerThanItsPoolBufferIsStillDelivered()
    {
        var frame = new List<byte> { 139 };
        // Body values stay below 200, so no 0xEE occurs and the raw list is already a valid frame
        // with no escaping; the last body byte is 11999 % 200 = 199.
        for (int i = 0; i < 12000; i++) frame.Add((byte)(i % 200));
        frame.AddRange(new byte[] { 0xEE, 0xEE });
        int last = -1;
        GameEventCallback cb = (t, args) =>
        {
            NetReceiver r = (NetReceiver)args[0];
            r.Seek(r.Length - 1);
            // Stores 0 when the delivered length is not 12000, so a truncated or padded payload
            // fails the 199 check; -1 remains only until the handler runs.
            last = r.Length == 12000 ? r.ReadByte() : 0;
            r.Dispose();
        };
        GameEventManager.RegisterEvent(GameEventTypes.EngineLoginQueue, cb);
        try
        {
            new LSProtocolAdapter().FeedData(frame.ToArray(), frame.Count);
            FrameUntil(() => last >= 0);
        }
        finally
        {
            GameEventManager.UnregisterEvent(GameEventTypes.EngineLoginQueue, cb);
        }
        Assert.Equal(199, last);
    }

    [Fact]
    public void ProtobufMessagesRoundTripAndTheS2CDescriptorParses()
    {
        // The S2C descriptor must build and list 38 message types.
        Assert.Equal(38, S2CReflection.Descriptor.MessageTypes.Count);
        Assert.Equal("AddSceneObjectMsg", AddSceneObjectMsg.Descriptor.Name);

        var add = new AddSceneObjectMsg
        {
            ObjId = 1L << 33, ObjCfgId = 7, Position = new Position { X = 1, Z = -2, O = 0.5f },
            Dest = new MoveDest { X = 3, MoveSpeed = 4, Mode = MotionMode.Relocate },
        };
        add.ObjProps.Add(new SetPropertyEntry { PropIndex = 2, PropValue = new VarData { StringVal = "名字" } });
        var multi = new AddMultiSceneObjectMsg();
        multi.AddObjMsgs.Add(add);
        // Protobuf messages compare by value, so the parsed copy must match field for field,
        // including the nested position, destination and non-ASCII string.
        Assert.Equal(multi, AddMultiSceneObjectMsg.Parser.ParseFrom(multi.ToByteArray()));

        var custom = new ServerCustomMsg { CustomArgs = new VarList() };
        object[] args = { 5, "s", 1L << 40, 2.5f, 1.25, (byte)9, (short)-3 };
        foreach (object a in args) VarListUtil.WriteArg(custom.CustomArgs, a);
        // A boolean comes back from the VarList as the byte 1, not as true, which the expected
        // list accounts for.
        VarListUtil.WriteArg(custom.CustomArgs, true);
        var back = ServerCustomMsg.Parser.ParseFrom(custom.ToByteArray());
        var values = new List<object>();
        foreach (VarListItem item in back.CustomArgs.Args) values.Add(item.ToObject());
        Assert.Equal(new List<object>(args) { (byte)1 }, values);
        // A Word-typed VarData holding int -3 converts back to the short -3, keeping its sign.
        Assert.Equal(-3, (short)VarListUtil.ToObject(new VarData { IntVal = -3 }, VarListDataTypes.Word));
    }

    [Fact]
    public void GameSocketTalksToALoopbackServerAndReportsTheDisconnect()
    {
        // Port 0 lets the OS choose a free port, which is read back from LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        bool connected = false, disconnected = false, idle = false;
        GameEventCallback onConnected = (t, a) => connected = true;
        GameEventCallback onDisconnected = (t, a) => disconnected = true;
        // The idle handler counts as seen only when the payload's first int32 is 42.
        GameEventCallback onIdle = (t, a) => { idle = ((NetReceiver)a[0]).ReadInt32() == 42; ((NetReceiver)a[0]).Dispose(); };
        GameEventManager.RegisterEvent(GameEventTypes.ConnectedToServer, onConnected);
        GameEventManager.RegisterEvent(GameEventTypes.DisconnectedFromServer, onDisconnected);
        GameEventManager.RegisterEvent(GameEventTypes.EngineIdle, onIdle);
        try
        {
            var socket = new GameSocket(GameProtocolType.LSProtocol);
            NetSender toClient = new NetSender();
            toClient.WriteInt8(138);        // EngineIdle
            toClient.WriteInt32(42);
            byte[] frame = null;
            socket.Connect("127.0.0.1", port);
            using (TcpClient server = listener.AcceptTcpClient())
            {
                FrameUntil(() => connected);
                Assert.Equal(GameSocketStates.Connected, socket.State);

                frame = Framed(toClient);
                server.GetStream().Write(frame, 0, frame.Length);
                FrameUntil(() => idle);

                NetSender toServer = LSProtocolAdapter.FetchSender();
                toServer.WriteInt8(4);
                toServer.WriteString("hero");
                socket.Send(toServer);
                // The wire bytes show the framing: opcode 4, a little-endian int32 length 5
                // covering the text and its terminating zero, the text, the zero, then 0xEE 0xEE
                // closing the frame.
                var expected = new byte[] { 4, 5, 0, 0, 0, (byte)'h', (byte)'e', (byte)'r', (byte)'o', 0, 0xEE, 0xEE };
                var received = new byte[expected.Length];
                // TCP may split the reply, so reading loops until all expected bytes are in.
                for (int n = 0; n < received.Length;) n += server.GetStream().Read(received, n, received.Length - n);
                Assert.Equal(expected, received);
                // These three bytes have no closing 0xEE 0xEE, so the client holds a partial frame
                // when the using block closes the connection.
                server.GetStream().Write(new byte[] { 139, 1, 2 }, 0, 3);   // cut off by the close
            }
            FrameUntil(() => disconnected);
            Assert.Equal(GameSocketStates.Disconnected, socket.State);

            // Reconnected, the first frame arrives whole: the cut-off one was dropped.
            connected = idle = false;
            // The same listener accepts the second connection, and the frame saved from the first
            // exchange is sent again unchanged.
            socket.Connect("127.0.0.1", port);
            using (TcpClient server = listener.AcceptTcpClient())
            {
                FrameUntil(() => connected);
                server.GetStream().Write(frame, 0, frame.Length);
                FrameUntil(() => idle);
            }
        }
        finally
        {
            // Stopping the listener and unregistering run even when an assert fails, so these
            // handlers never reach later tests in the collection.
            listener.Stop();
            GameEventManager.UnregisterEvent(GameEventTypes.ConnectedToServer, onConnected);
            GameEventManager.UnregisterEvent(GameEventTypes.DisconnectedFromServer, onDisconnected);
            GameEventManager.UnregisterEvent(GameEventTypes.EngineIdle, onIdle);
        }
    }
}
