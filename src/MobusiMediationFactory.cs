/*
 * Picks the platform object for the running player: the iOS or Android implementation, or null on
 * any other platform.
 */
using UnityEngine;

public class MobusiMediationFactory
{
    public static MobusiMediationObject InitMediationObjects()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        { 
            return new MobusiMediationIOS();
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            return new MobusiMediationAndroid();
        }

        return null;
    }
}
