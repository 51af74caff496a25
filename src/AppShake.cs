/*
 * Makes the handheld device vibrate once, through Unity's Handheld.Vibrate.
 */
using UnityEngine;

public class AppShake : Singleton<AppShake>
{
   public void Shake()
    {
        Handheld.Vibrate();
    }

}
