using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// The dialog that GameManager.CreateDialog puts on the canvas: a message with one button, a yes/no
/// question, or a loading text with a spinning loader and no button.
/// </summary>
public class Dialog : MonoBehaviour {
	public Text text;
	public Button buttonOk;
	public Button buttonYes;
	public Button buttonNo;
	public Text textOk;
	public Text textYes;
	public Text textNo;
	public GameObject load;

	private UnityAction onClickYes;
	private UnityAction onClickNo;

	void Awake() {
		buttonOk.onClick.AddListener(() => { Close(); });
		buttonYes.onClick.AddListener(() => { ClickYes(); });
		buttonNo.onClick.AddListener(() => { ClickNo(); });
	}

	public void SetOneButton(string text, string okText) {
		Show(text, true, false, false);
		textOk.text = okText;
	}

	public void SetTwoButton(string text, string yesText, string noText, UnityAction onClickYes, UnityAction onClickNo) {
		Show(text, false, true, false);
		textYes.text = yesText;
		textNo.text = noText;
		this.onClickYes = onClickYes;
		this.onClickNo = onClickNo;
	}

	/// <summary>
	/// Stays until GameManager.DestroyDialog removes it.
	/// </summary>
	public void SetLoad(string text) {
		Show(text, false, false, true);
	}

	void Show(string text, bool oneButton, bool twoButtons, bool loading) {
		this.text.text = text;
		buttonOk.gameObject.SetActive(oneButton);
		buttonYes.gameObject.SetActive(twoButtons);
		buttonNo.gameObject.SetActive(twoButtons);
		load.SetActive(loading);
	}

	void ClickYes() {
		if(onClickYes != null) {
			onClickYes();
		}
		Close();
	}

	void ClickNo() {
		if(onClickNo != null) {
			onClickNo();
		}
		Close();
	}

	void Close() {
		Destroy(gameObject);
	}
}
