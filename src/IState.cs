/// <summary>
/// One state of the game's state machine. StateControllerManager calls Exit on the state it
/// leaves before Enter on the state it switches to.
/// </summary>
public interface IState
{
    void Enter();
    void Exit();
}
