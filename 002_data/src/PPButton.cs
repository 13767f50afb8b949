/*
 * Extends Unity's Button so that on every state transition the target graphic's Image sprite and
 * the child label's color follow the state. Disabled shows m_DisabledSprite with the disabled text
 * color, and every other state clears the sprite and uses the enabled text color.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Button", 30)]
public class PPButton : Button {

	[SerializeField] public Sprite m_DisabledSprite;

	private Text m_ButtonText;
	[SerializeField] public Color m_TextEnabledColor = Color.black;
	[SerializeField] public Color m_TextDisabledColor = Color.white;


	protected override void Awake() {
		base.Awake();
		GetText();
	}

	protected override void DoStateTransition(SelectionState state, bool instant) {
		base.DoStateTransition(state, instant);
		GetText();
		Image image = targetGraphic.GetComponent<Image>();

		switch (state) {
			case SelectionState.Disabled:
				image.sprite = m_DisabledSprite;
				m_ButtonText.color = m_TextDisabledColor;
				break;
			default:
				image.sprite = null;
				m_ButtonText.color = m_TextEnabledColor;
				break;
		}
	}

	protected void GetText() {
		if (m_ButtonText == null) {
			m_ButtonText = GetComponentInChildren<Text>();
		}
	}
}
