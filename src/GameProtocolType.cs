/// <summary>
/// The wire protocol spoken with the server; gameConfigure.json's protocolType names one.
/// </summary>
public enum GameProtocolType
{
    Protobuf,
    LSProtocol,
}
