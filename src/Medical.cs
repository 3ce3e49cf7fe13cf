/*
 * ApplyDamage sets player life to 100, broadcasts message, sound and data-refresh events, then
 * destroys this object.
 */
using UnityEngine;

public class Medical : MonoBehaviour
{
    public void ApplyDamage()
    {
        Messenger<string>.Broadcast("showKillEnemyMsg", GameData.addBlood);
        Player.lifeValue = 100;
        Messenger.Broadcast("DrinkMedkitSound");
        Messenger.Broadcast("updatePlayData");
        DestroyObject(gameObject);

    }

}
