using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Manages connecting settings options to the ui and settings tabs to the ui.
public class MenuManager : MonoBehaviour
{
	public Transform SettingsContainer;
	public Transform SectionTabs;
	public Slider ContainerScrollbar;
	public Slider SliderTabScrollbar;

	// The prefabs for each option
	public GameObject SliderOption;
	public GameObject DropdownOption;
	public GameObject ButtonOption;
	public GameObject ToggleOption;
	public GameObject TextOption;
	public GameObject SectionTab;

	public float optionSpacing = 52f;

	// All the options that are currently displayed

	List<GameObject> options = new List<GameObject>();
	// All the section's tabs that are being displayed at the top
	List<GameObject> sectionTabs = new List<GameObject>();

	public void SayHi()
	{
		print("Menu manager says: Hi!");
	}
	// Load the given sections and load all options in the first tab
	public void LoadMenu(SettingsMenu menu)
	{
		DestroyOptions();
		DestroyTabs();

		// Tab buttons are spaced 60 units apart, starting at -206.6.
		for (int i = 0; i < menu.sections.Count; i++)
		{
			LoadSectionTabButton(menu.sections[i], i);
		}
		// Expects at least one section. An empty list throws here.
		LoadOptions(menu.sections[0]);
	}
	// Loads a section tab that wil load the tab when pressed
	public void LoadSectionTabButton(SettingsSection section, int i)
	{
		GameObject newPrefab = Instantiate(SectionTab);
		newPrefab.transform.SetParent(SectionTabs);
		newPrefab.transform.localScale = new Vector3(1, 1, 1);
		newPrefab.transform.localPosition = new Vector2(-206.60001f + (i * 60), 0);
		newPrefab.GetComponent<Button>().onClick.AddListener(() => LoadOptions(section));
		newPrefab.GetComponentInChildren<Text>().text = section.name;
		sectionTabs.Add(newPrefab);
	}
	// Loads the options of a certain section
	public void LoadOptions(SettingsSection section)
	{
		// Remove the old options
		DestroyOptions();

		// Load all the new options
		for (int i = 0; i < section.options.Count; i++)
		{
			GameObject newPrefab = null;
			SettingsOption option = section.options[i];
			// Populate each option with its given function as a callback.

			if (option is SettingsSlider) // Type checking
			{
				newPrefab = Instantiate(SliderOption);
				SettingsSlider sliderOpt = option as SettingsSlider; // For access to specific properties/functions

				// Applies the stored value after the listener is attached, so setting it fires
				// onChange with that value once.
				newPrefab.GetComponentInChildren<Slider>().onValueChanged.AddListener((value) => sliderOpt.onChange(value));
				sliderOpt.connectedSlider = newPrefab.GetComponentInChildren<Slider>();
				sliderOpt.connectedSlider.value = sliderOpt.onStart();
			}
			else if (option is SettingsButton)
			{
				newPrefab = Instantiate(ButtonOption);
				SettingsButton buttonOpt = option as SettingsButton;

				newPrefab.GetComponentInChildren<Button>().onClick.AddListener(() => buttonOpt.function.DynamicInvoke());
				buttonOpt.connectedButton = newPrefab.GetComponentInChildren<Button>();
			}
			else if (option is SettingsToggle)
			{
				newPrefab = Instantiate(ToggleOption);
				SettingsToggle toggleOpt = option as SettingsToggle;

				newPrefab.GetComponentInChildren<Toggle>().onValueChanged.AddListener((value) => toggleOpt.onChange.DynamicInvoke(value));
				toggleOpt.connectedToggle = newPrefab.GetComponentInChildren<Toggle>();
				toggleOpt.connectedToggle.isOn = toggleOpt.onStart();
			}
			else if (option is SettingsTextInput)
			{
				newPrefab = Instantiate(TextOption);
				SettingsTextInput textOpt = option as SettingsTextInput;

				newPrefab.GetComponentInChildren<TMP_InputField>().onValueChanged.AddListener((value) => textOpt.onChange.DynamicInvoke(value));
				textOpt.connectedField = newPrefab.GetComponentInChildren<TMP_InputField>();
				textOpt.connectedField.text = textOpt.onStart();
			}
			else if (option is SettingsChoice)
			{
				newPrefab = Instantiate(DropdownOption);
				SettingsChoice choiceOpt = option as SettingsChoice;

				newPrefab.GetComponentInChildren<TMP_Dropdown>().onValueChanged.AddListener((value) => choiceOpt.onChange.DynamicInvoke(value));
				choiceOpt.connectedDropdown = newPrefab.GetComponentInChildren<TMP_Dropdown>();

				// The selection is applied at the end of the frame, after AddOptions below has
				// filled the list. Otherwise the index could be out of range or clamped.
				StartCoroutine(SetDropdownValueWait(choiceOpt.connectedDropdown, choiceOpt.onStart()));

				List<TMP_Dropdown.OptionData> data = new List<TMP_Dropdown.OptionData>();
				for (int x = 0; x < choiceOpt.choices.Count; x++)
				{
					TMP_Dropdown.OptionData optionData = new TMP_Dropdown.OptionData();
					optionData.text = choiceOpt.choices[x];
					data.Add(optionData);
				}

				choiceOpt.connectedDropdown.AddOptions(data);
			}

			// Set the name of newely instances prefab to the given name; an input field's own texts keep its value
			foreach (TMP_Text eachText in newPrefab.GetComponentsInChildren<TMP_Text>())
			{
				if (eachText.GetComponentInParent<TMP_InputField>() == null) eachText.text = option.name;
			}
			foreach (Text eachText in newPrefab.GetComponentsInChildren<Text>())
			{
				eachText.text = option.name;
			}
			newPrefab.transform.SetParent(SettingsContainer);
			newPrefab.transform.localScale = new Vector3(1, 1, 1);
			// Option i sits optionSpacing lower than the one before it. With 52, option 2 has y =
			// -12.21 - 104 = -116.21.
			newPrefab.GetComponent<RectTransform>().anchoredPosition = new Vector3(228.12f, -12.21f - (i * optionSpacing));
			options.Add(newPrefab);
		}
	}
	// Removes all the currently loaded options
	public void DestroyOptions()
	{
		// Iterates over a copy, because removing items while enumerating the list itself would
		// throw.
		foreach (GameObject i in options.ToList<GameObject>())
		{
			Destroy(i);
			options.Remove(i);
		}
	}
	// Removes all the currently loaded tabs
	public void DestroyTabs()
	{
		foreach (GameObject i in sectionTabs.ToList<GameObject>())
		{
			Destroy(i);
			sectionTabs.Remove(i);
		}
	}
	// Updates the positions of all options as the scrollbar moves
	public void ScrollbarUpdate(Slider slider)
	{
		float newVisualPosition = slider.value;
		// The first multiplier is the different between the height of the first prefab and the last
		newVisualPosition *= Mathf.Floor(options.Count / 3) * ((optionSpacing + 37.199997f)); // Magic number 37.199997 is the height of the prefab
		for (int i = 0; i < options.Count; i++)
		{
			// Offset the position of each element by the position of the scrollbar
			options[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(228.12f, -12.21f - (i * optionSpacing) + newVisualPosition);
		}
	}
	public void ScrollbarUpdateSections()
	{
		print("Scrollbar Update Sections");
	}
	public IEnumerator SetDropdownValueWait(TMP_Dropdown dropdown, int changeTo)
	{
		// Waits one frame so the dropdown's options are in place before the value is set.
		yield return new WaitForEndOfFrame();
		dropdown.value = changeTo;
	}
}
