using Google.Protobuf;

/// <summary>
/// Frames protobuf messages on the socket: FeedData takes received bytes in chunks of any size,
/// Serialize writes one message with its 5-byte header into dest and returns the byte count.
/// </summary>
public interface IProtocolAdapter
{
    void FeedData(byte[] buf, int offset, int count);
    int Serialize(byte[] dest, IMessage msg);
}
