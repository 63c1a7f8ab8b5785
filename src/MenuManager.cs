using UnityEngine;

/// <summary>
/// Shows one menu at a time and popups above it.
/// </summary>
public class MenuManager : MonoBehaviour {

	public GameObject currentMenu;
	public bool popupOpened;

	public void ShowMenu (GameObject menu) {
		if (currentMenu != null && currentMenu != menu) {
			currentMenu.SetActive (false);
		}
		menu.SetActive (true);
		currentMenu = menu;
	}

	public void ShowPopUpMenu (GameObject popup) {
		popup.SetActive (true);
		popupOpened = true;
	}

	public void ClosePopUpMenu (GameObject popup) {
		popup.SetActive (false);
		popupOpened = false;
	}

	public void RateButtonClicked () {//take user to the store page
		Application.OpenURL ("https://store.example/app");
	}
}
