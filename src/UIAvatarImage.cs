/*
 * Publishes the most recently awakened instance through the static Instance field, so other code
 * can reach its avatarImage without a scene reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAvatarImage : MonoBehaviour
{
    public static UIAvatarImage Instance;
    public Image avatarImage;
    
    void Awake()
    {
        Instance = this;
    }
}
