/*
 * Reads the device type, system language and network reachability once on Awake and stores
 * matching values in the GameSettings statics. It builds a text summary in log along the way.
 */
using UnityEngine;

public class StartUp : MonoBehaviour
{
    void Awake()
    {
        string log = "";

        log += "Set up project\n" + "  Device Type: ";
        // Only handheld devices are treated as touch; desktop, console and unknown types all map
        // to DESKTOP_DEVICE.
        if (SystemInfo.deviceType == UnityEngine.DeviceType.Desktop)
        {
            GameSettings.GameDeviceType = GameSettings.DeviceType.DESKTOP_DEVICE;
            log += "Mouse";
        }
        else if (SystemInfo.deviceType == UnityEngine.DeviceType.Handheld)
        {
            GameSettings.GameDeviceType = GameSettings.DeviceType.TACTILE_DEVICE;
            log += "Touch";
        }
        else
        {
            GameSettings.GameDeviceType = GameSettings.DeviceType.DESKTOP_DEVICE;
            log += "Mouse";
        }

        log += "\n" + " Language: ";

        // Only the five exact members below match, so a value such as
        // SystemLanguage.ChineseSimplified does not hit the Chinese case.
        SystemLanguage lan = Application.systemLanguage;

        // Languages outside these five leave GameLanguage unchanged, which is SPANISH by default
        // unless it was set earlier.
        switch (lan)
        {
            case SystemLanguage.Spanish:
                GameSettings.GameLanguage = GameSettings.Language.SPANISH;
                log += "Spanish";
                break;
            case SystemLanguage.English:
                GameSettings.GameLanguage = GameSettings.Language.ENGLISH;
                log += "English";
                break;
            case SystemLanguage.Japanese:
                GameSettings.GameLanguage = GameSettings.Language.JAPANESE;
                log += "Japanese";
                break;
            case SystemLanguage.Chinese:
                GameSettings.GameLanguage = GameSettings.Language.CHINESE;
                log += "Chinese";
                break;
            case SystemLanguage.Korean:
                GameSettings.GameLanguage = GameSettings.Language.KOREAN;
                log += "Korean";
                break;
        }
        log += "\n" + " Internet Connection: ";

        // Carrier data matches neither test, so GameConnectionType keeps its previous value,
        // NO_CONNECTION by default, and log ends without a connection type.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            log += "Wifi or Cable";
            GameSettings.GameConnectionType = GameSettings.ConnectionType.DSL_LAN_CONNECTION;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            log += "No internet";
            GameSettings.GameConnectionType = GameSettings.ConnectionType.NO_CONNECTION;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

}
