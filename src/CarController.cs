/*
 * A car that loses hit points on damage unless flagged as the player's, and switches to Dead at
 * zero or below. Notify messages are passed on to its spawn info.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Sniper.Core;
using jalriNor.Sniper.Messages;

public class CarController : AbsCarController
{
    public bool isPlayer = false;

    public override void WakeUp()
    {
        base.WakeUp();
    }

    public override void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages)
    {
        switchMessage.Case<int>(MessageType.OnDamage, (attack) =>
        {
            // The player's car ignores damage entirely.
            if (isPlayer == false)
            {
                propertyInfo.currentHp -= attack;
                // For example, 10 hp and an attack of 15 leave -5, so the state goes to Dead. Any
                // later hit calls ChangeState(Dead) again.
                if (propertyInfo.currentHp <= 0)
                {
                    ChangeState(CarState.Dead);
                }
            }
        }).Case(MessageType.OnNotify, () => { spawnInfo.Notify(); });

        base.Handle(source, switchMessage, messages);
    }
}
