using System;
using UnityEngine;
using GameCore;

public class PushNotification : MonoBehaviour 
{
    private static PushNotification instance = null;

    public static PushNotification Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject instanceObj = new GameObject("PushNotification");
                instance = instanceObj.AddComponent<PushNotification>();
            }
            return instance;
        }
    }

    bool isEnabled = false;

    string msg_notLogInThree = "You haven't played for three days, we are missing you!";
    string msg_notLogInSeven = "You haven't played for several days, we are missing you!";
    string msg_drinkTrunk    = "The Drink has arrived, go and claim your free stamina!";
    string msg_staminaFull   = "Your stamina is full, it's time to get your team on the court!";

    public void SetEnabled(bool _enable)
    {
        isEnabled = _enable;
    }

    private void Add(int notifyID, string alterBody, DateTime fireDate)
    {
		KNPlatform.KNSetLocalNotification(new KNPlatformLocalNotificationItem{
			Message	= alterBody,//本地通知内容
			Interval = (long)(fireDate-DateTime.Now).TotalSeconds,//本次通知距离现在的秒数
			NotifyId = notifyID,//通知ID
			Title = NLocalizer.get_single().get_info(9000015),//桌面提示栏标题
			BarMessage = NLocalizer.get_single().get_info(9000015) + " Message",//桌面提示栏内容
			CallbackParams = "It is a callback"//预留的参数
		} , null);
        Debug.Log("Add local notification, fire date: " + fireDate);
    }

    void Awake()
    {
        GameObject.DontDestroyOnLoad(gameObject);
        KNPlatform.KNCancelAllLocalNotification();
        msg_notLogInThree = NLocalizer.get_single().get_element(9000037).get_info();
        msg_notLogInSeven = NLocalizer.get_single().get_element(9000038).get_info();
        msg_drinkTrunk = NLocalizer.get_single().get_element(9000039).get_info();
        msg_staminaFull = NLocalizer.get_single().get_element(9000040).get_info();
    }

    void OnApplicationPause(bool pauseState)
    {
#if !UNITY_EDITOR
        if (pauseState == true)
        {
            if (isEnabled == true)
            {
				KNPlatform.KNCancelAllLocalNotification();
                Add(998, msg_notLogInThree, DateTime.Now.AddDays(3));
                for (int i = 1; i <= 10; i++)
                {
                    Add(997, msg_notLogInSeven, DateTime.Now.AddDays(7 * i));
                }

                DateTime freeCoinsDate0 = DateTime.Today.AddHours(12.0);
                DateTime freeCoinsDate1 = DateTime.Today.AddHours(18.0);
                DateTime freeCoinsDate2 = DateTime.Today.AddHours(36.0);
                DateTime freeCoinsDate3 = DateTime.Today.AddHours(60.0);

                DateTime dateTimeNow = DateTime.Now;

                if (dateTimeNow < freeCoinsDate0)
                {
                    Add(996, msg_drinkTrunk, freeCoinsDate0);
                }
                else if (dateTimeNow < freeCoinsDate1)
                {
                    Add(995, msg_drinkTrunk, freeCoinsDate1);
                }

                Add(994, msg_drinkTrunk, freeCoinsDate2);
                Add(993, msg_drinkTrunk, freeCoinsDate3);

				NetworkFrame.SytemConfigList config = NewStaticData.Instance.SystemConfig;

				if (config != null)
				{
	                float currentEnergy = GameInfo.Bank.en;
	                float maxEnergy = GameInfo.MAXENGRY;

	                if (currentEnergy < maxEnergy * 0.8f)
	                {
	                    double recoveryTimeLength = (maxEnergy - currentEnergy) / config.data.energy_restore;
	                    Add(992, msg_staminaFull, DateTime.Now.AddSeconds(recoveryTimeLength));
	                }
				}
            }
        }
        else
        {
            KNPlatform.KNCancelAllLocalNotification();
        }
#endif
    }
};
