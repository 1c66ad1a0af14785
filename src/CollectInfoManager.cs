/*
 * Forwards analytics events to a Java-side object by method name. Each public method passes its
 * Java method name and arguments through Send, which drops the call when CallJavaManager has no
 * Content object.
 */
using UnityEngine;

/// <summary>
/// 统计事件，交给安卓端上报（没有安卓端时不做任何事）
/// </summary>
public static class CollectInfoManager
{
    private static void Send(string method, params object[] args)
    {
        // Content is looked up on every call, so events sent while it is null are dropped rather
        // than queued.
        AndroidJavaObject content = CallJavaManager.Instance.Content;
        if (content != null)
            content.Call(method, args);
    }

    /// <summary>
    /// Each wrapper fixes the Java method name in a string literal, so that literal, not the C#
    /// method name, decides which method is called.
    /// </summary>
    public static void OrdinaryEvent(string eventId, bool flag) { Send("OrdinaryEvent", eventId, flag); }
    /// <summary>
    /// The (object) cast keeps the string array as one argument. Without it, C# would take the
    /// string[] as the params array itself and send each string as a separate argument.
    /// </summary>
    public static void LevelStart(string[] info) { Send("LevelStart", (object)info); }
    public static void LevelComplete(string[] info) { Send("LevelComplete", (object)info); }
    public static void TaskSuccess(string taskId) { Send("TaskSuccess", taskId); }
    public static void AchievementSuccess(string id) { Send("AchievementSuccess", id); }
    public static void DailySuccess(string id) { Send("DailySuccess", id); }
    public static void Click_GiftIAP(string talkingDataId) { Send("Click_GiftIAP", talkingDataId); }
    public static void Finish_GiftIAP(string talkingDataId) { Send("Finish_GiftIAP", talkingDataId); }
    public static void BuyAmmoSuccess(string weaponId) { Send("BuyAmmoSuccess", weaponId); }
    public static void BuyWeaponSuccess(string name) { Send("BuyWeaponSuccess", name); }
    public static void UnlockWeaponSuccess(string name) { Send("UnlockWeaponSuccess", name); }
    public static void BuyRoleSuccess(string[] info) { Send("BuyRoleSuccess", (object)info); }
    public static void UnlockRoleSuccess(string[] info) { Send("UnlockRoleSuccess", (object)info); }
    public static void BuyMechSuccess(string[] info) { Send("BuyMechSuccess", (object)info); }
    public static void RoleUpgradeSuccess(string[] info) { Send("RoleUpgradeSuccess", (object)info); }
    public static void MechUpgradeSuccess(string[] info) { Send("MechUpgradeSuccess", (object)info); }
    public static void GetRoleDNA(string[] info) { Send("GetRoleDNA", (object)info); }
    public static void GetWeaponPart(string[] info) { Send("GetWeaponPart", (object)info); }
    public static void BuyRoleDNA(string[] info) { Send("BuyRoleDNA", (object)info); }
    public static void BuyWeaponPart(string[] info) { Send("BuyWeaponPart", (object)info); }
    public static void CollectUnlockRole(string[] info) { Send("CollectUnlockRole", (object)info); }
}
