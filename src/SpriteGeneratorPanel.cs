/*
 * Builds a thumbnail list with one toggle for each input image in tileData by cloning the
 * "Template" child of spriteList, and shows the selected image's sprite in preview.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteGeneratorPanel : MonoBehaviour
{
    [SerializeField] AITileData tileData;
    [SerializeField] Transform spriteList;
    [SerializeField] Image preview;

    void Start()
    {
        InitSpriteList();
    }

    void InitSpriteList()
    {
        var template = spriteList.Find("Template").gameObject;

        // The template is hidden, so only clones appear; each clone starts inactive and is
        // activated on its own.
        template.SetActive(false);

        for (int i = 0; i < tileData.InputImages.Length; i++)
        {
            // Declared inside the loop, so each listener captures its own entry.
            var image = tileData.InputImages[i];
            var instance = Instantiate(template, spriteList);
            instance.GetComponent<Image>().sprite = image.Sprite;
            instance.GetComponent<Toggle>().onValueChanged.AddListener(
                (bool isSelected) =>
                {
                    if (isSelected)
                    {
                        preview.sprite = image.Sprite;
                    }
                }
            );
            instance.SetActive(true);
            // The first entry is switched on after its listener is added, so the preview starts on
            // the first image.
            if (i == 0)
            {
                instance.GetComponent<Toggle>().isOn = true;
            }
        }
    }
}
