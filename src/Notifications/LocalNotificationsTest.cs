using UnityEngine;

namespace Vellatix.Notifications {
public class LocalNotificationsTest : LocalNotifications {}
}
