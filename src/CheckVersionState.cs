/// <summary>
/// Starting state whose Enter switches straight to the login state.
/// </summary>
[XLua.Hotfix]
public class CheckVersionState : IState
{
    public void Enter()
    {
        StateControllerManager.ChangeState(StateEnum.LOGIN);
    }

    public void Exit()
    {
    }
}
