/*
 * Switches from editing to playing by turning editorRoot off and playRoot on; Instance holds the
 * last awakened one.
 */
using UnityEngine;

public class ModeSwitcher : MonoBehaviour
{
    public static ModeSwitcher Instance;

    [SerializeField] GameObject editorRoot;
    [SerializeField] GameObject playRoot;

    void Awake()
    {
        Instance = this;
    }

    public void SetPlayMode()
    {
        editorRoot.SetActive(false);
        playRoot.SetActive(true);
    }
}
