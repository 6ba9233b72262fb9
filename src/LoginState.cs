/*
 * Drives the login screen and role selection. Enter subscribes four events, clears chat data and
 * loads the login scene; Exit unsubscribes the same four. On scene entry it finds the login
 * objects and either shows the login panel or, for a role change, hides them and sends a logout
 * message. A login success payload is parsed into roles, which either picks the role saved in
 * PlayerPrefs or opens the create or choose panel. A later change to any non-zero scene moves to
 * the world state.
 */
using System.Collections.Generic;
using UnityEngine;

[XLua.Hotfix]
public class LoginState : IState
{
    public enum LoginEnum
    {
        NormalLogin = 0,
        ChangeRole = 1,
    }

    private GameObject denglu;
    private GameObject loginCamera;
    /// <summary>
    /// Set by callers before entering this state. StartUpLoginCtr resets it to NormalLogin, so a
    /// ChangeRole request applies to one scene entry only.
    /// </summary>
    public LoginEnum loginType;

    public void Enter()
    {
        GameEventManager.RegisterEvent(GameEventTypes.EngineLoginSuccess, OnLoginSuccess);
        GameEventManager.RegisterEvent(GameEventTypes.EngineServerErrorCode, OnLoginFailed);
        GameEventManager.RegisterEvent(GameEventTypes.ChangeScene, OnChangeScene);
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnEnterScene);
        ChatModuleManager.ClearAllChatDatas();
        SceneManager.ChangeLoginScene();
    }

    public void Exit()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.EngineLoginSuccess, OnLoginSuccess);
        GameEventManager.UnregisterEvent(GameEventTypes.EngineServerErrorCode, OnLoginFailed);
        GameEventManager.UnregisterEvent(GameEventTypes.ChangeScene, OnChangeScene);
        GameEventManager.UnregisterEvent(GameEventTypes.EnterScene, OnEnterScene);
    }

    void OnLoginSuccess(GameEventTypes eventType, params object[] args)
    {
        if (denglu != null)
        {
            denglu.SetActive(false);
        }
        loginCamera.SetActive(false);
        // The payload type picks the parser: a RenteRen.LoginSuccessMsg uses the protobuf path,
        // and anything else is cast with as to NetReceiver.
        if (args[0] is RenteRen.LoginSuccessMsg)
            OnPBLoginSuccess((RenteRen.LoginSuccessMsg)args[0]);
        else
            OnLSLoginSuccess(args[0] as NetReceiver);
    }

    /// <summary>
    /// The Protobuf form of the login result: the same roles, read from the message, and the same
    /// panels and automatic choice as OnLSLoginSuccess.
    /// </summary>
    void OnPBLoginSuccess(RenteRen.LoginSuccessMsg msg)
    {
        PanelManager.ClosePanel("LoginPanel");
        if (msg.Roles.Count == 0)
        {
            PanelManager.OpenPanel("CreateRolePanel", UILAYER.NORMAL, -1, 0);
            return;
        }
        List<RoleInfo> roles = new List<RoleInfo>();
        string lastRoleName = PlayerPrefs.GetString("RoleName");
        foreach (RenteRen.RoleInfo r in msg.Roles)
        {
            roles.Add(new RoleInfo { RoleIndex = r.RoleIndex, RoleFlag = r.RoleFlag, RoleName = r.RoleName, RoleParams = r.RoleParams,
                Deleted = r.Deleted, DeleteTime = r.DeleteTime, RoleGuid = r.RoleGuid });
            // A role whose name equals the saved RoleName is chosen at once. Voice login is bound
            // with its guid, NetworkManager.ChooseRole is called, and the saved name is cleared so
            // the next login shows the choice panel. Roles after it are not listed.
            if (r.RoleName == lastRoleName)
            {
                VoiceManager.LoginBindingWithTT(new YvLoginInfo(r.RoleGuid.ToString(), r.RoleName), User.server.ToString());
                NetworkManager.ChooseRole(lastRoleName);
                PlayerPrefs.SetString("RoleName", string.Empty);
                return;
            }
        }
        PanelManager.OpenPanel("ChooseRolePanel", UILAYER.NORMAL, roles);
        PanelManager.ClosePanel("CreateRolePanel");
    }

    void OnLSLoginSuccess(NetReceiver msg)
    {
        // Eight Int32 fields come before the role count and are read only to move past them, so
        // the reads must stay in wire order.
        msg.ReadInt32();
        msg.ReadInt32();
        msg.ReadInt32();
        msg.ReadInt32();
        msg.ReadInt32();
        msg.ReadInt32();
        msg.ReadInt32();
        msg.ReadInt32();
        int roleCount = msg.ReadInt32();
        PanelManager.ClosePanel("LoginPanel");
        if (roleCount == 0)
        {
            PanelManager.OpenPanel("CreateRolePanel", UILAYER.NORMAL, -1, roleCount);
        }
        else
        {
            List<RoleInfo> roles = new List<RoleInfo>();
            string lastRoleName = PlayerPrefs.GetString("RoleName");
            for (int i = 0; i < roleCount; i++)
            {
                RoleInfo role = new RoleInfo();
                // Each role record is read in this fixed order: index, flag, name, params, deleted
                // flag as a non-zero Int32, delete time as a double, and guid as an Int64.
                role.RoleIndex = msg.ReadInt32();
                role.RoleFlag = msg.ReadInt32();
                role.RoleName = msg.ReadString();
                role.RoleParams = msg.ReadString();
                role.Deleted = msg.ReadInt32() != 0;
                role.DeleteTime = msg.ReadDouble();
                role.RoleGuid = msg.ReadInt64();
                roles.Add(role);
                // This is the same automatic choice as the protobuf path. For saved name Mage and
                // roles Hero then Mage, Hero is read, Mage matches, and no panel opens.
                if (role.RoleName == lastRoleName)
                {
                    VoiceManager.LoginBindingWithTT(new YvLoginInfo(role.RoleGuid.ToString(), role.RoleName), User.server.ToString());
                    NetworkManager.ChooseRole(lastRoleName);
                    PlayerPrefs.SetString("RoleName", string.Empty);
                    return;
                }
            }
            PanelManager.OpenPanel("ChooseRolePanel", UILAYER.NORMAL, roles);
            PanelManager.ClosePanel("CreateRolePanel");
        }
    }

    void OnLoginFailed(GameEventTypes eventType, params object[] args)
    {
        Debug.Log("��½ʧ��");
    }

    void OnChangeScene(GameEventTypes eventType, params object[] args)
    {
        // Any scene but the login scene (id 0) is the chosen role's world.
        if (GameConvert.IntConvert(args[0]) != 0)
        {
            StateControllerManager.ChangeState(StateEnum.WORLD);
        }
    }

    void OnEnterScene(GameEventTypes eventType, params object[] args)
    {
        // Looked up on every scene entry because a scene load replaces these objects;
        // StartUpLoginCtr and OnLoginSuccess use the results.
        denglu = GameObject.Find("denglu");
        loginCamera = GameObject.Find("Login Camera");
        StartUpLoginCtr();
    }

    void StartUpLoginCtr()
    {
        switch (loginType)
        {
            case LoginEnum.NormalLogin:
                if (denglu != null)
                {
                    denglu.SetActive(true);
                }
                loginCamera.SetActive(true);
                PanelManager.OpenPanel("LoginPanel", UILAYER.NORMAL);
                break;
            case LoginEnum.ChangeRole:
                if (denglu != null)
                {
                    denglu.SetActive(false);
                }
                loginCamera.SetActive(false);
                // For a role change the login panel is not shown, and the logout custom message is
                // sent instead.
                NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_LOGOUT);
                break;
        }
        loginType = LoginEnum.NormalLogin;
    }
}
