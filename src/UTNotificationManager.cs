/*
 * A lazily created singleton that survives scene loads and schedules one daily repeating local
 * notification through UTNotifications.
 */
using UTNotifications;
using UnityEngine;

public class UTNotificationManager : MonoBehaviour {
    static UTNotificationManager _instance;

    public static UTNotificationManager Instance {
        get {
            if (_instance == null) {
                var go = new GameObject("UTNotificationManager");
                GameObject.DontDestroyOnLoad(go);
                _instance = go.AddComponent<UTNotificationManager>();
            }
            return _instance;
        }
    }

    public void Load() {
        var id = 1;
        Manager.Instance.Initialize(true, 0, false);
        Manager.Instance.SetNotificationsEnabled(true);
        // Cancelling id 1 first lets the schedule below replace any earlier one.
        Manager.Instance.CancelNotification(id);

        var title = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("notification_title");
        var content = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("notification");

        // The first delay is GetTodayLeftSecond plus 72000 (20 × 3600), so 14400 gives 86400
        // seconds. After that it repeats every LowPolyConfig.DAY_SECOND.
        int timeCOunt = (int)TimeHelper.GetTodayLeftSecond() + 20 * 3600;
        Manager.Instance.ScheduleNotificationRepeating(timeCOunt, LowPolyConfig.DAY_SECOND, title, content, id, null, "lowpoly_notification_profile");
    }

}
