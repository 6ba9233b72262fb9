/// <summary>
/// The friend operation, the first argument of CLIENT_CUSTOMMSG_FRIEND.
/// </summary>
public enum E_FRIEND_OP_TYPE
{
    E_FRIEND_OP_SEARCH_ROLES = 0,       // players around (reply SERVER_CUSTOMMSG_AROUND_PLAYER_RESULT)
    E_FRIEND_OP_SEARCH_BY_NAME = 1,     // find by name (reply SERVER_CUSTOMMSG_SEARCH_RESULT)
    E_FRIEND_OP_BE_ADD = 2,             // ask the named player to be friends
    E_FRIEND_OP_AGREE = 3,              // accept the named player's request
    E_FRIEND_OP_REFUSE = 4,             // refuse the named player's request
}
