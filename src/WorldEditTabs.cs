/*
 * Switches the world editor between its world setting, object collection and generator panels.
 * Opening one of these disables its own tab and hides the other two, and each close button hides
 * its panel and re-enables its tab. The create panel opens and closes on its own without touching
 * the others, and the play tab hands off to ModeSwitcher. Start opens world settings and hides the
 * create panel before adding any listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldEditTabs : MonoBehaviour
{
	[SerializeField] Button worldSettingTab;
	[SerializeField] Button playTab;
	[SerializeField] Button createTab;
	[SerializeField] Button generatorTab;
	[SerializeField] Button objectCollectionTab;

	[SerializeField] GameObject worldSettingPanel;
	[SerializeField] Button worldSettingCloseButton;
	[SerializeField] GameObject objectCollectionPanel;
	[SerializeField] Button objectCollectionCloseButton;
	[SerializeField] GameObject createPanel;
	[SerializeField] Button createCloseButton;
	[SerializeField] GameObject generatorPanel;
	[SerializeField] Button generatorCloseButton;

	void Start()
	{
		ActiveWorldSetting();
		CloseCreate();
		worldSettingTab.onClick.AddListener(ActiveWorldSetting);
		// ModeSwitcher.Instance is read once here, so it must exist when Start runs; the listener
		// stays bound to that instance.
		playTab.onClick.AddListener(ModeSwitcher.Instance.SetPlayMode);
		createTab.onClick.AddListener(ActiveCreate);
		generatorTab.onClick.AddListener(ActiveGenerator);
		objectCollectionTab.onClick.AddListener(ActiveObjectCollection);
		worldSettingCloseButton.onClick.AddListener(CloseWorldSetting);
		createCloseButton.onClick.AddListener(CloseCreate);
		objectCollectionCloseButton.onClick.AddListener(CloseObjectCollection);
		generatorCloseButton.onClick.AddListener(CloseGenerator);
	}

	void ActiveWorldSetting()
	{
		worldSettingTab.interactable = false;
		worldSettingPanel.SetActive(true);

		objectCollectionTab.interactable = true;
		objectCollectionPanel.SetActive(false);

		generatorTab.interactable = true;
		generatorPanel.SetActive(false);
	}

	/// <summary>
	/// Leaves the tab panels as they are, so the create panel can show alongside one of them.
	/// </summary>
	void ActiveCreate()
	{
		createPanel.SetActive(true);
	}

	void ActiveObjectCollection()
	{
		objectCollectionTab.interactable = false;
		objectCollectionPanel.SetActive(true);

		worldSettingTab.interactable = true;
		worldSettingPanel.SetActive(false);

		generatorTab.interactable = true;
		generatorPanel.SetActive(false);
	}

	void ActiveGenerator()
	{
		generatorTab.interactable = false;
		generatorPanel.SetActive(true);

		objectCollectionTab.interactable = true;
		objectCollectionPanel.SetActive(false);

		worldSettingTab.interactable = true;
		worldSettingPanel.SetActive(false);
	}

	void CloseWorldSetting()
	{
		worldSettingTab.interactable = true;
		worldSettingPanel.SetActive(false);
	}

	void CloseCreate()
	{
		createPanel.SetActive(false);
	}

	void CloseObjectCollection()
	{
		objectCollectionTab.interactable = true;
		objectCollectionPanel.SetActive(false);
	}

	void CloseGenerator()
	{
		generatorTab.interactable = true;
		generatorPanel.SetActive(false);
	}
}
