/*
 * Buffers a mount-riding request: each update sends the ride-mount message with the key from the
 * first argument, adding a source id and field when at least three arguments are given, then
 * completes.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BehaviorBufferHorse : BehaviorBufferBase
{

    public override bool OnEntry(params object[] args)
    {
        if (!base.OnEntry(args))
        {
            return false;
        }
        return true;
    }

    public override void OnExecute(params object[] args)
    {
        base.OnExecute();

        //在技能过程中
        if (Owner.SkillVaild)
        {
            return;
        }
        if (args.Length < 1)
        {
            return;
        }
        int facadeKey = GameConvert.IntConvert(args[0], 0);
        if (args.Length >=3)
        {
            // need transfer entity.
            int sourceId = GameConvert.IntConvert(args[1], 0);
            string sourceField = args[2].ToString();
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_RIDE_MOUNT, facadeKey, sourceId, sourceField);
        }
        else
        {
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_RIDE_MOUNT, facadeKey);
        }
        UseComplete();
    }
}
