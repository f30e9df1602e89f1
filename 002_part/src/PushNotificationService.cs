/*
 * Registers a user's push token with the notification service. registerUser returns early when
 * there is no token or when the platform is neither ios nor android, maps the platform to a
 * provider name, and keeps the request in a static field. Any outcome of the request clears its
 * listeners and the field.
 */
using System;

[Serializable]
public class PushNotificationService
{
    [NonSerialized]
    private const string userUrl = "http://api.notify.example/api/tennis/notification/user";

    [NonSerialized]
    private static JsonRequest registerUserRequest;

    public PushNotificationService()
        :
        base()
    {
    }

    public static void registerUser(string userId, string pushId, string language)
    {
        // Without a push token there is nothing to register.
        if (String.IsNullOrEmpty(pushId))
        {
            return;
        }
        string platform = null;
        // Example: ios maps to apple and android maps to google; any other platform returns
        // without a request.
        if (AppConfig.platform == "ios")
        {
            platform = "apple";
        }
        else if (AppConfig.platform == "android")
        {
            platform = "google";
        }
        else
        {
            return;
        }
        // The static field holds the latest request until one of its callbacks clears it.
        PushNotificationService.registerUserRequest = new JsonRequest();
        PushNotificationService.registerUserRequest.jsonRequestComplete.add(PushNotificationService.registerUserComplete);
        PushNotificationService.registerUserRequest.jsonRequestFailed.add(PushNotificationService.registerUserFailed);
        // Both failure signals share one handler, and, like success, it only cleans up; the
        // response data is not used.
        PushNotificationService.registerUserRequest.jsonRequestSTFailed.add(PushNotificationService.registerUserFailed);
        Server.registerPushNotification(userId, pushId, platform, "com.garteno.sticktennistour", language, PushNotificationService.registerUserRequest);
    }

    private static void registerUserComplete(object data)
    {
        PushNotificationService.removeAllListeners();
    }

    private static void registerUserFailed(object data)
    {
        PushNotificationService.removeAllListeners();
    }

    private static void removeAllListeners()
    {
        // Empties all three signals before dropping the request.
        PushNotificationService.registerUserRequest.jsonRequestComplete.removeAll();
        PushNotificationService.registerUserRequest.jsonRequestFailed.removeAll();
        PushNotificationService.registerUserRequest.jsonRequestSTFailed.removeAll();
        PushNotificationService.registerUserRequest = null;
    }
}
